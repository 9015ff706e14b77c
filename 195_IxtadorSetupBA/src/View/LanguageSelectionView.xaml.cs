/*
 * Language selection page whose code-behind loads its XAML and, once loaded, moves keyboard focus
 * to the last focusable element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ixtador.Setup.BA.View
{
    /// <summary>
    /// Interaction logic for LanguageSelectionView.xaml
    /// </summary>
    public partial class LanguageSelectionView : UserControl
    {
        public LanguageSelectionView()
        {
            InitializeComponent();

            this.Loaded += (sender, e) => { this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Last)); };
        }
    }
}
