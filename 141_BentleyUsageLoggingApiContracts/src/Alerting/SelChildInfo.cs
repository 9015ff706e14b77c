/*
 * Settings stored for one ultimate, product, feature string and country; GetKey derives the
 * record's id from those four values. eTag has a private setter, so only deserialization or this
 * class can set it. TimeToLive is left out of the JSON when it is null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    [DataContract]
    public class SelChildInfo
    {
        [JsonProperty("_etag", Required = Required.Default)]
        [DataMember(Name = "_etag")]
        public string eTag
        {
            get; private set;
        }

        [JsonProperty("id", Required = Required.Default)]
        [DataMember(Name = "id")]
        public string Id
        {
            // The id is computed on each read, so it follows any later change to the four key
            // fields.
            get
            {
                return GetKey(UltimateId, ProductId, FeatureString, CountryIso);
            }
            // The empty setter discards any id that arrives on input, so a stored id never
            // overrides the computed one.
            private set
            {
            }
        }

        [JsonProperty("ultID", Required = Required.Default)]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        [JsonProperty("prdid", Required = Required.Default)]
        [DataMember(Name = "prdid")]
        public int ProductId { get; set; }

        [JsonProperty("fstr", Required = Required.Default)]
        [DataMember(Name = "fstr")]
        public string FeatureString { get; set; }

        [JsonProperty("country", Required = Required.Default)]
        [DataMember(Name = "country")]
        public string CountryIso { get; set; }

        [JsonProperty("masterId", Required = Required.Default)]
        [DataMember(Name = "masterId")]
        public int MasterId { get; set; }

        [JsonProperty(PropertyName = "ttl", NullValueHandling = NullValueHandling.Ignore)]
        [DataMember(Name = "ttl")]
        public int? TimeToLive { get; set; }

        [JsonProperty("settings", Required = Required.Default)]
        [DataMember(Name = "settings")]
        public List<AlertingConfigurationSettings> Settings { get; set; }

        public static string GetKey(long ultimateId, long productId, string featureString, string countryIso)
        {
            // Joins the values with "::" and lower-cases the whole key. Example: 12, 1000, "ABC",
            // "US" gives "12::1000::abc::us"; a null feature string leaves an empty segment, as in
            // "12::1000::::us".
            return $"{ultimateId}::{productId}::{featureString}::{countryIso}".ToLower();
        }
    }
}
