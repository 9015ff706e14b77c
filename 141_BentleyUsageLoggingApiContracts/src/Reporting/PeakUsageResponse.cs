using System;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the peak usage for our reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request peak usage for given month.</remarks>
    [DataContract]
    public class PeakUsageResponse : IPeakUsageResponse
    {
        /// <summary>
        /// Gets or sets the ultimate id of the organization
        ///  </summary>
        [JsonProperty("UltimateId", Required = Required.Always)]
        [DataMember(Name = "UltimateId")]
        public string UltimateId { get; set; }

        /// <summary>
        /// Gets or sets the name of the organization
        ///  </summary>
        [JsonProperty("OrgName", Required = Required.Always)]
        [DataMember(Name = "OrgName")]
        public string OrgName { get; set; }

        /// <summary>
        /// Gets or sets the country iso of the organization
        ///  </summary>
        [JsonProperty("CountryISO", Required = Required.Always)]
        [DataMember(Name = "CountryISO")]
        public string CountryISO { get; set; }

        /// <summary>
        /// Gets or sets the product id
        ///  </summary>
        [JsonProperty("ProductId", Required = Required.Always)]
        [DataMember(Name = "ProductId")]
        public int? ProductId { get; set; }

        /// <summary>
        /// Gets or sets the name of the product
        ///  </summary>
        [JsonProperty("ProductName", Required = Required.Always)]
        [DataMember(Name = "ProductName")]
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the product's granted feature.
        ///  </summary>
        [JsonProperty("FeatureString", Required = Required.AllowNull)]
        [DataMember(Name = "FeatureString")]
        public string FeatureString { get; set; }

        /// <summary>
        /// Gets or sets the date
        ///  </summary>
        [JsonProperty("UsageDate", Required = Required.Always)]
        [DataMember(Name = "UsageDate")]
        public DateTimeOffset? UsageDate { get; set; }

        /// <summary>
        /// Gets or sets the peak usage
        ///  </summary>
        [JsonProperty("PeakUsages")]
        [DataMember(Name = "PeakUsages")]
        public int? PeakUsages { get; set; }

        /// <summary>
        /// Gets or sets the pooled usage
        ///  </summary>
        [JsonProperty("PooledUsage")]
        [DataMember(Name = "PooledUsage")]
        public int? PooledUsage { get; set; }

        /// <summary>
        /// Gets or sets the total hours
        ///  </summary>
        [JsonProperty("TotalHours")]
        [DataMember(Name = "TotalHours")]
        public int? TotalHours { get; set; }

        /// <summary>
        /// Gets or sets the total Checkouts
        ///  </summary>
        [JsonProperty("Checkouts")]
        [DataMember(Name = "Checkouts")]
        public int? Checkouts { get; set; }

        /// <summary>
        /// Gets or sets the overage
        ///  </summary>
        [JsonProperty("Overage")]
        [DataMember(Name = "Overage")]
        public int? Overage { get; set; }

        /// <summary>
        /// Gets or sets the license qty
        ///  </summary>
        [JsonProperty("LicenseQty")]
        [DataMember(Name = "LicenseQty")]
        public int? LicenseQty { get; set; }

        /// <summary>
        /// Gets or sets the license type
        ///  </summary>
        [JsonProperty("LicenseType")]
        [DataMember(Name = "LicenseType")]
        public string LicenseType { get; set; }
        
        /// <summary>
        /// Default constructor for PeakUsageResponse
        /// </summary>
        public PeakUsageResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance Copy constructor for PeakUsageResponse.
        /// </summary>
        /// <param name="other">The object to copy from.</param>
        public PeakUsageResponse(IPeakUsageResponse other)
        {
            // Only the identity fields and UsageDate are marked Required.Always; the usage figures
            // are optional, so nulls copied into them are allowed.
            UltimateId = other.UltimateId;
            OrgName = other.OrgName;
            CountryISO = other.CountryISO;
            ProductId = other.ProductId;
            ProductName = other.ProductName;
            FeatureString = other.FeatureString;
            // UsageDate is a DateTimeOffset here, so its offset travels with it, unlike the
            // DateTime used in the hourly response.
            UsageDate = other.UsageDate;
            // PeakUsages, PooledUsage, TotalHours, Checkouts, Overage and LicenseQty are copied
            // unchanged; no relation among them, such as overage against licence quantity, is
            // computed or checked here.
            PeakUsages = other.PeakUsages;
            PooledUsage = other.PooledUsage;
            TotalHours = other.TotalHours;
            Checkouts = other.Checkouts;
            Overage = other.Overage;
            LicenseQty = other.LicenseQty;
            // LicenseType is a free-form string and is not validated against a set of values.
            LicenseType = other.LicenseType;
        }
    }
}
