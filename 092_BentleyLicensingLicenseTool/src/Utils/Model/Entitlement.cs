/*
 * Holds one entitlement row built by the loader. Every property has AutoGenerateField false, so
 * none becomes an automatic column.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Bentley.Licensing.Client.API.V1;
using Bentley.Entitlement.PolicyEntities;

namespace Bentley.Licensing.LicenseTool.Utils.Model
{
    public class Entitlement
    {
        private string _featureString;
        private DateTime _expirationDate;
        

        [Display(AutoGenerateField = false)]
        public Guid ImsId { get; set; }

        [Display(AutoGenerateField = false)]
        public string ProductName { get; set; }

        [Display(AutoGenerateField = false)]
        public int ProductId { get; set; }

        [Display(AutoGenerateField = false)]
        public string FeatureString
        {
            get { return _featureString; }
            // Lower-cased with the invariant culture; null stays null.
            set { _featureString = value?.ToLowerInvariant(); }
        }

        [Display(AutoGenerateField = false)]
        public string ProductVersion { get; set; }

        [Display(AutoGenerateField = false)]
        public DateTime ExpirationDate
        {
            // Returns MinValue only when AllowedOffline is false; null and true both return the
            // stored date, because a null bool? never equals false.
            get { return (AllowedOffline == false) ? DateTime.MinValue : _expirationDate; }
            set { _expirationDate = value; }
        }

        [Display(AutoGenerateField = false)]
        public DateTime? LastUpdateTime { get; set; }

        [Display(AutoGenerateField = false)]
        public bool? Reserved { get; set; }

        [Display(AutoGenerateField = false)]
        public bool? AllowedOffline { get; set; }

        [Display(AutoGenerateField = false)]
        public UseAlertingStatus AlertingSetting { get; set; }

        /// <summary>
        /// Pairs the enum value with display text, e.g. (Eval, "Evaluation") as set by the loader.
        /// </summary>
        [Display(AutoGenerateField = false)]
        public Tuple<LicenseType, string> LicenseType { get; set; }

        /// <summary>
        /// Set to Included by the loader for evaluation rows.
        /// </summary>
        [Display(AutoGenerateField = false)]
        public AccessKind Access { get; set; }
    }
}
