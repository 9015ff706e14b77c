using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    /// <summary>
    /// Wire names are short ("ultID", "orgName") and are set twice, once for Json.NET and once for
    /// the data contract; both must change together. With Required.Default, a missing member leaves
    /// null or 0, so a count of 0 may also mean absent.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EntitlementAccountSummaryResponse
    {
        /// <summary>
        /// The id of the Ultimate organization 
        /// </summary>
        [JsonProperty("ultID", Required = Required.Default)]
        [DataMember(Name = "ultID")]
        public string UltimateId { get; set; }

        /// <summary>
        /// The name of the Ultimate organization
        /// </summary>
        [JsonProperty("orgName", Required = Required.Default)]
        [DataMember(Name = "orgName")]
        public string UltimateName { get; set; }

        /// <summary>
        /// The approximate number of users in the Ultimate organization
        /// </summary>
        [JsonProperty("users", Required = Required.Default)]
        [DataMember(Name = "users")]
        public long Users { get; set; }

        /// <summary>
        /// The approximate number of entitlements in the Ultimate organization
        /// </summary>
        [JsonProperty("entitlements", Required = Required.Default)]
        [DataMember(Name = "entitlements")]
        public int Entitlements { get; set; }

        /// <summary>
        /// The number of countries represented byb user profiles in the Ultimate organization
        /// </summary>
        [JsonProperty("userProfileCountries", Required = Required.Default)]
        [DataMember(Name = "userProfileCountries")]
        public int UserProfileCountries { get; set; }
    }
}
