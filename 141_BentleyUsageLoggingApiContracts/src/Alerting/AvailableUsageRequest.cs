/*
 * Asks how much of a product's usage is still available, given an ultimate, product, feature
 * string, language, host, country and master id. Each of these is Required.Always, so Json.NET
 * rejects a payload that omits any of them or sends null for a string.
 */
using System;
using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    [DataContract]
    public class AvailableUsageRequest : IAvailableUsageRequest
    {
        [JsonProperty("ultID", Required = Required.Always)]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        [JsonProperty("prdid", Required = Required.Always)]
        [DataMember(Name = "prdid")]
        public int ProductId { get; set; }

        [JsonProperty("fstr", Required = Required.Always)]
        [DataMember(Name = "fstr")]
        public string FeatureString { get; set; }

        [JsonProperty("lng", Required = Required.Always)]
        [DataMember(Name = "lng")]
        public string Language { get; set; }

        [JsonProperty("hID", Required = Required.Always)]
        [DataMember(Name = "hID")]
        public string HostName { get; set; }

        [JsonProperty("country", Required = Required.Always)]
        [DataMember(Name = "country")]
        public string CountryIso { get; set; }

        [JsonProperty("mastid", Required = Required.Always)]
        [DataMember(Name = "mastid")]
        public int MasterId { get; set; }

        /// <summary>
        /// Optional: with Required.Default a missing or null value leaves this null, which a plain
        /// Guid could not hold.
        /// </summary>
        [JsonProperty("practitionerLicenseId", Required = Required.Default)]
        [DataMember(Name = "practitionerLicenseId")]
        public Guid? PractitionerLicenseId { get; set; }
    }
}
