/*
 * Code-behind for the reserve-products view; it only loads its XAML layout and adds no behavior of
 * its own.
 */
using System.Windows.Controls;


namespace Bentley.Licensing.ActivationWizard.Views
{
    /// <summary>
    /// Interaction logic for ReserveProductsView.xaml
    /// </summary>
    public partial class ReserveProductsView : UserControl
    {
        public ReserveProductsView()
        {
            InitializeComponent();
        }
    }
}
