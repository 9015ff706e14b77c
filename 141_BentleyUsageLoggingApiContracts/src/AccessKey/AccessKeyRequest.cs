/*
 * Defines the body for requesting an access key, with each member given the same wire name under
 * Newtonsoft.Json and DataContractSerializer so both serializers use identical keys. Every member
 * but the description is Required.Always, so Json.NET rejects a payload that omits any of them or
 * sets one to null.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.AccessKey
{
    [DataContract]
    public class AccessKeyRequest
    {
        [JsonProperty("imsID", Required = Required.Always)]
        [DataMember(Name = "imsID")]
        public string ImsUserId;

        [JsonProperty("ultID", Required = Required.Always)]
        [DataMember(Name = "ultID")]
        public long UltimateId;

        [JsonProperty("country", Required = Required.Always)]
        [DataMember(Name = "country")]
        public string CountryIso;

        [JsonProperty("hID", Required = Required.Always)]
        [DataMember(Name = "hID")]
        public string MachineName;

        [JsonProperty("cSID", Required = Required.Always)]
        [DataMember(Name = "cSID")]
        public string MachineSid;

        /// <summary>
        /// A non-nullable DateTime, so a JSON null here fails deserialization rather than producing
        /// a default date.
        /// </summary>
        [JsonProperty("expirationZ", Required = Required.Always)]
        [DataMember(Name = "expirationZ")]
        public DateTime ExpirationZ;

        [JsonProperty("active", Required = Required.Always)]
        [DataMember(Name = "active")]
        public bool IsActive;

        [JsonProperty("crossUltQuery", Required = Required.Always)]
        [DataMember(Name = "crossUltQuery")]
        public bool CanQueryAcrossUlt;

        /// <summary>
        /// Required.Default lets the description be absent or null.
        /// </summary>
        [JsonProperty("description", Required = Required.Default)]
        [DataMember(Name = "description")]
        public string Description;
    }
}
