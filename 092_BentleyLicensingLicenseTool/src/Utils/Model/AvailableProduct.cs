/*
 * Row model for a product offered for checkout, with each visible column labelled from a resource
 * key named after the property.
 */
using System.ComponentModel.DataAnnotations;
using Bentley.Licensing.LicenseTool.Utils.Converters;

namespace Bentley.Licensing.LicenseTool.Utils.Model
{
    public class AvailableProduct
    {
        private string _featureString;

        [Display(ResourceType = typeof(Properties.Resources), Name = "AvailableProduct_Id")]
        public int Id { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "AvailableProduct_Name")]
        public string ProductName { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "AvailableProduct_Features")]
        public string FeatureString
        {
            get { return _featureString; }
            // Stores the value lower-cased with the invariant culture, so "ABC" becomes "abc";
            // null stays null.
            set { _featureString = value?.ToLowerInvariant(); }
        }

        /// <summary>
        /// Text rather than a number because the loader puts the localized Unlimited string here
        /// when both quantities are -1.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "AvailableProduct_NumAvailable")]
        public string NumAvailable { get; set; }

        /// <summary>
        /// Holds a check mark or the empty string, as filled by the loader.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "AvailableProduct_RecentlyUsed")]
        public string RecentlyUsed { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "AvailableProduct_MaxQuantity")]
        public int MaxQuantity { get; set; }

        /// <summary>
        /// Set by the loader as UTC; DateTime.MinValue when the source text cannot be parsed.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "AvailableProduct_CheckoutMaxDate")]
        public System.DateTime CheckoutMaxDate { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "AvailableProduct_PractitionerLicenseId")]
        public System.Guid PractitionerLicenseId { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "AvailableProduct_CappedPractitioner")]
        public bool CappedPractitioner { get; set; }
    }
}
