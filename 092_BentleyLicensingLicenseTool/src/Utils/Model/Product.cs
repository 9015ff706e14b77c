/*
 * Row model for a product's licensing status, with labelled name, features, last version, previous
 * status and status description.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.LicenseTool.Utils.Converters;

namespace Bentley.Licensing.LicenseTool.Utils.Model
{
    public class Product
    {
        private string _featureString;

        [Display(AutoGenerateField = false)]
        public int Id { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "ProductStatus_Product")]
        public string ProductName { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "ProductStatus_FeatureString")]
        public string FeatureString
        {
            get { return _featureString; }
            // Lower-cased with the invariant culture; null stays null.
            set { _featureString = value?.ToLowerInvariant(); }
        }

        [Display(ResourceType = typeof(Properties.Resources), Name = "ProductStatus_LastVersion")]
        public string LastVersion { get; set; }

        /// <summary>
        /// Shown under the ProductStatus_Status label even though the property is named
        /// PreviousStatus.
        /// </summary>
        [Display(ResourceType = typeof(Properties.Resources), Name = "ProductStatus_Status")]
        public string PreviousStatus { get; set; }

        [Display(AutoGenerateField = false)]
        public int? DaysBeforeDisabled { get; set; }

        [Display(ResourceType = typeof(Properties.Resources), Name = "ProductStatus_StatusDesc")]
        public string StatusDescription { get; set; }
    }
}
