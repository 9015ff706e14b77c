/*
 * Code-behind that only loads this control's XAML through InitializeComponent.
 */
using System.Windows.Controls;

namespace Ixtador.Setup.BA.View
{
    public partial class AppliedView : UserControl
    {
        public AppliedView()
        {
            InitializeComponent();
        }
    }
}
