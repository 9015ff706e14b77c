/*
 * Wraps a licensing contract's product record for data binding. Id, Quantity, Name and
 * FeatureString read straight through to the wrapped record, IsSelectedDefault notifies bound
 * views through ViewModelBase, and IsCheckedOut and Type are plain settable values.
 */
using GalaSoft.MvvmLight;
using Bentley.Licensing.Client.API.V1;

namespace Bentley.Licensing.LicenseTool.ViewModels
{
    public class ProductViewModel : ViewModelBase
    {
        ContractProductInfo m_cpi = null;
        bool m_isSelectedDefault = false;

        /// <summary>
        /// The record is kept, not copied, so each getter reads its current values, and a null
        /// record throws on the first read.
        /// </summary>
        public ProductViewModel(ContractProductInfo cpi)
        {
            m_cpi = cpi;
        }

        public int Id
        {
            get { return m_cpi.Id; }
        }

        public int Quantity
        {
            get { return m_cpi.Quantity; }
        }

        public string Name
        {
            get { return m_cpi.Name; }
        }

        public string FeatureString
        {
            get { return m_cpi.FeatureString; }
        }

        public bool IsSelectedDefault
        {
            get { return m_isSelectedDefault; }
            // Notifies on every set, even when the value is unchanged.
            set { m_isSelectedDefault = value; RaisePropertyChanged(() => IsSelectedDefault); }
        }

        /// <summary>The feature string as the selection dialog names it.</summary>
        public string DisplayFeatureString
        {
            get { return FeatureString; }
        }

        /// <summary>
        /// Raises no change notification, so a bound view won't pick up later assignments.
        /// </summary>
        public bool IsCheckedOut { get; set; }

        public string Type { get; set; }

    }
}
