using System.Collections.ObjectModel;
using Bentley.Licensing.LicenseTool.Utils.Model;

namespace Bentley.Licensing.LicenseTool.Views
{
    /// <summary>The Structural Enterprise products the user owns, to choose the ones to reserve.</summary>
    public partial class StructuralEnterpriseCheckoutView
    {
        public StructuralEnterpriseCheckoutView(ObservableCollection<StructuralProduct> products)
        {
            InitializeComponent();
            DataContext = products;
        }
    }
}
