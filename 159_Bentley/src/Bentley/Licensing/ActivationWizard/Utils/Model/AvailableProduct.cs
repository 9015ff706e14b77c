using System;
using Bentley.Licensing.Client.API.V1;

namespace Bentley.Licensing.ActivationWizard.Utils.Model
{
    /// <summary>
    /// A product the wizard lists: as the service gives its entitlement, or as it was asked for, with its
    /// activation status.
    /// </summary>
    public class AvailableProduct
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string FeatureString { get; set; }

        public ActivationStatus Status { get; set; }

        public DateTime ExpirationDate { get; set; }

        public bool? Reserved { get; set; }

        public bool? AllowedOffline { get; set; }

        public Tuple<LicenseType, string> LicenseType { get; set; }

        public int Access { get; set; }
    }
}
