using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the PeakUsageProductSummary for our reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request peak usage product summary for given time period.</remarks>
    public class PeakUsageProductSummarySearchResponse : IPeakUsageProductSummary
    {
        /// <summary>
        /// Gets or sets the IsOverage
        ///  </summary>
        public bool IsOverage { get; set; }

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
    }
}
