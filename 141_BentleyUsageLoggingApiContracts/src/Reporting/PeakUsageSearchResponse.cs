using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the peak usage for our reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request peak usage for given month.</remarks>
    public class PeakUsageSearchResponse : IPeakUsageResponse
    {
        /// <summary>
        /// Gets or sets the ultimate id of the organization
        ///  </summary>
        public string UltimateId { get; set; }

        /// <summary>
        /// Gets or sets the name of the organization
        ///  </summary>
        public string OrgName { get; set; }

        /// <summary>
        /// Gets or sets the country iso of the organization
        ///  </summary>
        public string CountryISO { get; set; }

        /// <summary>
        /// Gets or sets the product id
        ///  </summary>
        public int? ProductId { get; set; }

        /// <summary>
        /// Gets or sets the name of the product
        ///  </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the product's granted feature.
        ///  </summary>
        public string FeatureString { get; set; }

        /// <summary>
        /// Gets or sets the date
        ///  </summary>
        public DateTimeOffset? UsageDate { get; set; }

        /// <summary>
        /// Gets or sets the peak usage
        ///  </summary>
        public int? PeakUsages { get; set; }

        /// <summary>
        /// Gets or sets the pooled usage
        ///  </summary>
        public int? PooledUsage { get; set; }

        /// <summary>
        /// Gets or sets the total hours
        ///  </summary>
        public int? TotalHours { get; set; }

        /// <summary>
        /// Gets or sets the total Checkouts
        ///  </summary>
        public int? Checkouts { get; set; }

        /// <summary>
        /// Gets or sets the overage
        ///  </summary>
        public int? Overage { get; set; }

        /// <summary>
        /// Gets or sets the license qty
        ///  </summary>
        public int? LicenseQty { get; set; }

        /// <summary>
        /// Gets or sets the license type
        ///  </summary>
        public string LicenseType { get; set; }
    }
}
