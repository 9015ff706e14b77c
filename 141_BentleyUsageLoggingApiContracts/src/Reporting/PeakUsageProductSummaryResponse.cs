using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the PeakUsageProductSummary for our reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request peak usage product summary for given time period.</remarks>
    [DataContract]
    public class PeakUsageProductSummaryResponse : IPeakUsageProductSummaryResponse
    {
        /// <summary>
        /// Gets and Sets the Overage peak usage product summary
        /// </summary>
        [JsonProperty("OverageProducts")]
        [DataMember(Name = "OverageProducts")]
        public IEnumerable<PeakUsageProductSummary> OverageProducts { get; set; }

        /// <summary>
        /// Gets and Sets the Non-Overage peak usage product summary
        /// </summary>
        [JsonProperty("NonOverageProducts")]
        [DataMember(Name = "NonOverageProducts")]
        public IEnumerable<PeakUsageProductSummary> NonOverageProducts { get; set; }

        /// <summary>
        /// Initializes an empty instance of the <see cref="PeakUsageProductSummaryResponse" /> class.
        /// </summary>
        public PeakUsageProductSummaryResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeakUsageProductSummaryResponse" /> class, split into overage and non-overage products.
        /// </summary>
       /// <param name="summaryData">Peak usage product summary data</param>
        public PeakUsageProductSummaryResponse(IEnumerable<IPeakUsageProductSummary> summaryData)
        {
            // Two lists are built so that the result has both collections set, even when the input
            // is empty, and not null.
            List<PeakUsageProductSummary> overageList = new List<PeakUsageProductSummary>();
            List<PeakUsageProductSummary> nonOverageList = new List<PeakUsageProductSummary>();
            
            // The input is read once; a null input throws here, and each item is copied into the
            // concrete contract type.
            foreach (var data in summaryData)
            {
                // Each item goes into exactly one group based on IsOverage, and the input order is
                // kept. For example, items with flags true, false, true give two overage items and
                // one non-overage item.
                if (data.IsOverage)
                {
                    overageList.Add(new PeakUsageProductSummary(data));
                }
                else
                {
                    nonOverageList.Add(new PeakUsageProductSummary(data));
                }
            }
            // The lists are exposed as IEnumerable, so callers see the grouped data but cannot add
            // to it without casting.
            OverageProducts = overageList;
            NonOverageProducts = nonOverageList;
        }
    }

    /// <summary>
    /// Represents the PeakUsageProductSummary for our reporting API.
    /// </summary>
    /// <remarks>For reporting API users will request peak usage product summary for given time period.</remarks>
    [DataContract]
    public class PeakUsageProductSummary : IPeakUsageProductSummary
    {
        /// <summary>
        /// Gets or sets the ultimate id of the organization.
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
        /// Gets or sets whether the product usage is in overage.
        ///  </summary>
        [JsonProperty("IsOverage", Required = Required.Always)]
        [DataMember(Name = "IsOverage")]
        public bool IsOverage { get; set; }

        /// <summary>
        /// Default constructor for PeakUsageProductSummary
        /// </summary>
        public PeakUsageProductSummary()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PeakUsageProductSummary" /> class.
        /// </summary>
        /// <param name="other">The object to copy from.</param>
        public PeakUsageProductSummary(IPeakUsageProductSummary other)
        {
            // This copy turns a search row into the serialisable contract; a null argument throws
            // on this read.
            this.UltimateId = other.UltimateId;
            this.OrgName = other.OrgName;
            this.CountryISO = other.CountryISO;
            this.ProductId = other.ProductId;
            this.ProductName = other.ProductName;
            // FeatureString is Required.AllowNull, so a null value is written as an explicit null.
            this.FeatureString = other.FeatureString;
            // IsOverage is copied as well, so every item still carries its flag after the response
            // has grouped it.
            this.IsOverage = other.IsOverage;
        }
    }
}
