using System;
using System.Runtime.InteropServices;

namespace Bentley.Licensing.Client.API.V1
{
    /// <summary>
    /// Not exposed to COM, because it holds a generic Tuple, which COM cannot marshal.
    /// </summary>
    [ComVisible(false)]
    public class ProductInfo
    {
        /// <summary>
        /// Lowercased on set with the invariant culture, the same as in Product.
        /// </summary>
        private string _featureString;

        /// <summary>
        /// Get or Sets Users IMS unique ID
        /// </summary>
        public Guid ImsId { get; set; }

        /// <summary>
        /// Gets or Sets the Product Name
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or Sets the product ID
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// Gets or Sets the product version
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// Gets or Sets the Product Featurestring
        /// </summary>
        public string FeatureString { get { return _featureString; } set { _featureString = value?.ToLowerInvariant(); } }

        /// <summary>
        /// Gets or Sets the ExpirationDate property
        /// </summary>
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// Gets or Sets the LastUpdateTime property
        /// </summary>
        public DateTime? LastUpdateTime { get; set; }

        /// <summary>
        /// Indicates whether the license is reserved
        /// </summary>
        public bool? Reserved { get; set; }

        /// <summary>
        /// Gets or Sets the LicenseType property
        /// </summary>
        public Tuple<LicenseType, string> LicenseType { get; set; }

        /// <summary>
        /// Gets or Sets the product access
        /// </summary>
        public int Access { get; set; }

        /// <summary>
        /// Indicates whether the user is allowed to work offline
        /// </summary>
        public bool? AllowedOffline { get; set; }

        /// <summary>
        /// Gets Users first and last name
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Gets or Sets the AlertingStatus property
        /// </summary>
        public int AlertingStatus { get; set; }

        /// <summary>
        ///Gets or Sets the LastLicenseStatus property
        /// </summary>
        public LicenseStatus LastLicenseStatus { get; set; }

        /// <summary>
        /// Copied straight from the service model. Although this is a DateTime, the name says it is
        /// the offline time remaining, so check how the service fills it before using it as a date.
        /// </summary>
        public DateTime OfflineRemaining { get; set; }
    }
}
