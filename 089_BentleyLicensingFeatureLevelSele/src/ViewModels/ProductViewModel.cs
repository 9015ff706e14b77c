using Bentley.Licensing.Client.API.V1;
using GalaSoft.MvvmLight;

namespace Bentley.Licensing.FeatureLevelSelector.ViewModels
{
    /// <summary>
    /// One row of the selector: a product and feature level of the user's contract (or an evaluation), and what this
    /// machine knows of it (default, checked out, denied).
    /// </summary>
    public class ProductViewModel : ViewModelBase
    {
        private readonly ContractProductInfo m_cpi;
        private bool m_isSelectedDefault;
        private bool m_isCheckedOut;
        private bool m_isDenied;
        private string m_type;

        public ProductViewModel(ContractProductInfo cpi)
        {
            m_cpi = cpi;
            m_type = cpi.Type;
        }

        public int Id => m_cpi.Id;

        public int Quantity => m_cpi.Quantity;

        public string Name => m_cpi.Name;

        public string FeatureString => m_cpi.FeatureString;

        public int AccessKind => m_cpi.AccessKind;

        /// <summary>The contract gives the user a quantity of this product.</summary>
        public bool IsOwnedByUser => m_cpi.Quantity > 0;

        public string Type
        {
            get { return m_type; }
            set { m_type = value; RaisePropertyChanged(() => Type); }
        }

        public bool IsSelectedDefault
        {
            get { return m_isSelectedDefault; }
            set { m_isSelectedDefault = value; RaisePropertyChanged(() => IsSelectedDefault); }
        }

        public bool IsCheckedOut
        {
            get { return m_isCheckedOut; }
            set { m_isCheckedOut = value; RaisePropertyChanged(() => IsCheckedOut); }
        }

        public bool IsDenied
        {
            get { return m_isDenied; }
            set { m_isDenied = value; RaisePropertyChanged(() => IsDenied); }
        }
    }
}
