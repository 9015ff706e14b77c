using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    /// <summary>
    /// Represents a Available Usage record representing the maximum allowed concurrent usage for a product and feature.
    /// It also contains the concurrent usage counter at the time of request.
    /// </summary>
    [DataContract]
    public class AvailableUsageRecord: IAvailableUsageRecord
    {
        /// <summary>
        /// Gets or sets the country/region in ISO 3166-Alpha2.
        /// </summary>
        [JsonProperty("country")]
        [DataMember(Name = "country")]
        public string CountryIso { get; set; }

        /// <summary>
        /// Gets or sets the product Id.
        /// </summary>
        [JsonProperty("prdid", Required = Required.Always)]
        [DataMember(Name = "prdid")]
        public int ProductId { get; set; }

        /// <summary>
        /// Gets or sets the feature string.
        /// </summary>
        [JsonProperty("fstr", Required = Required.Always)]
        [DataMember(Name = "fstr")]
        public string FeatureString { get; set; }

        /// <summary>
        /// Gets or sets the concurrent usage count.
        /// </summary>
        [JsonProperty("curCnt", Required = Required.Always)]
        [DataMember(Name = "curCnt")]
        public int CurrentCount { get; set; }

        /// <summary>
        /// Gets or sets the max concurrent usage count.
        /// </summary>
        [JsonProperty("maxCnt", Required = Required.Always)]
        [DataMember(Name = "maxCnt")]
        public int MaxCount { get; set; }

        /// <summary>
        /// Gets or sets the alert mode for the official release or pilot release.
        /// </summary>
        [JsonProperty("alert", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "alert")]
        public AvailableUsageResponseAlertMode AlertMode { get; set; }
    }
}
