/*
 * Carries the client fail-safe settings as one body, using the same wire names for Json.NET and
 * the data-contract serializer.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.ClientSettings
{
    [DataContract]
    public class ClientFailSafeRequest
    {
        /// <summary>
        /// Json.NET throws when CFSMode, RefreshInterval, CFSOnMessage or CFSOffMessage is missing
        /// from incoming JSON; only ExpiryDate may be left out.
        /// </summary>
        [JsonProperty("CFSMode", Required = Required.Always)]
        [DataMember(Name = "CFSMode")]
        public Boolean CFSMode { get; set; }

        /// <summary>
        /// Held as a plain string, so its date format is not checked during deserialization.
        /// </summary>
        [JsonProperty("ExpiryDate", Required = Required.Default)]
        [DataMember(Name = "ExpiryDate")]
        public string ExpiryDate { get; set; }

        [JsonProperty("RefreshInterval", Required = Required.Always)]
        [DataMember(Name = "RefreshInterval")]
        public int RefreshInterval { get; set; }

        [JsonProperty("CFSOnMessage", Required = Required.Always)]
        [DataMember(Name = "CFSOnMessage")]
        public String CFSOnMessage { get; set; }

        [JsonProperty("CFSOffMessage", Required = Required.Always)]
        [DataMember(Name = "CFSOffMessage")]
        public String CFSOffMessage { get; set; }
    }
}
