/*
 * Code-behind that only loads the Getting Started XAML layout and sets no DataContext itself.
 */
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views.Productivity.GettingStarted
{
    /// <summary>
    /// Interaction logic for GettingStarted.xaml
    /// </summary>
    public partial class GettingStarted : UserControl
    {
        public GettingStarted()
        {
            InitializeComponent();
        }
    }
}
