/*
 * Row model for one checked-out license, labelled through resource keys, recording product,
 * features, version, end time, machine and practitioner details.
 */
using System;
using Bentley.Licensing.LicenseTool.Utils.Converters;
using System.ComponentModel.DataAnnotations;


namespace Bentley.Licensing.LicenseTool.Utils.Model
{
    public class CheckOut
    {
        private string _featureString;

        [Display(ResourceType = typeof(Properties.Resources), Name = "Checkout_Id")]
        public int Id { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "Checkout_Product")]
        public string ProductName { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "Checkout_Features")]
        public string FeatureString
        {
            get { return _featureString; }
            // Lower-cased with the invariant culture on assignment, like the other models in this
            // folder; null is kept.
            set { _featureString = value?.ToLowerInvariant(); }
        }

        [Display(ResourceType = typeof(Properties.Resources), Name = "Checkout_Version")]
        public string Version { get; set; }

        /// <summary>
        /// Nullable, so a checkout may have no end time.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "Checkout_EndTime")]
        public DateTime? CheckoutEndTime { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "Checkout_Machine")]
        public string CheckoutMachine { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "Checkout_CappedPractitioner")]
        public bool CappedPractitioner { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "Checkout_PractitionerId")]
        public Guid PractitionerId { get; set; }

        /// <summary>
        /// Kept as raw token text; nothing in this type parses it.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "Checkout_PolicyJwt")]
        public string PolicyJwt { get; set; }
    }
}
