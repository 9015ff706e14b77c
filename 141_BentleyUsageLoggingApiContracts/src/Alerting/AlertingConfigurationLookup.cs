using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{

    /// <summary>
    /// Represents a lookup class to get the AlertingConfiguration.
    /// </summary>
    [DataContract]
    public class AlertingConfigurationLookup
    {
        /// <summary>
        /// Gets or sets the ultimate site id.
        /// </summary>
        [JsonProperty("ultID", Required = Required.Always)]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        /// <summary>
        /// Gets or sets the country/region in ISO 3166-Alpha2.
        /// </summary>
        [JsonProperty("country", Required = Required.Default)]
        [DataMember(Name = "country")]
        public string CountryIso { get; set; }

        /// <summary>
        /// Gets the product id to refine the source/origin of an access request
        /// </summary>
        [JsonProperty("prdid", Required = Required.Default)]
        [DataMember(Name = "prdid")]
        public int ProductId { get; set; }

        /// <summary>
        /// Gets the feature string to refine the source/origin of an access request resource.
        /// </summary>
        [JsonProperty("fstr", Required = Required.Default)]
        [DataMember(Name = "fstr")]
        public string FeatureString { get; set; }
    }
}
