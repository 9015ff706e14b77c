/*
 * Carries changes to an existing access key, where the access key and machine SID are
 * Required.Always. The other members are nullable so a payload can hold null for them: the
 * AllowNull ones must still appear as keys, while description and readOnly may be left out
 * entirely.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.AccessKey
{
    [DataContract]
    public class AccessKeyUpdateRequest
    {
        [JsonProperty("accesskey", Required = Required.Always)]
        [DataMember(Name = "accesskey")]
        public string AccessKey { get; set; }

        [JsonProperty("cSID", Required = Required.Always)]
        [DataMember(Name = "cSID")]
        public string MachineSid { get; set; }

        /// <summary>
        /// AllowNull means Json.NET throws if the key is missing but accepts an explicit null.
        /// </summary>
        [JsonProperty("expirationZ", Required = Required.AllowNull)]
        [DataMember(Name = "expirationZ")]
        public DateTime? ExpirationZ;

        [JsonProperty("active", Required = Required.AllowNull)]
        [DataMember(Name = "active")]
        public bool? IsActive;

        [JsonProperty("crossUltQuery", Required = Required.AllowNull)]
        [DataMember(Name = "crossUltQuery")]
        public bool? CanQueryAcrossUlt;

        [JsonProperty("description", Required = Required.Default)]
        [DataMember(Name = "description")]
        public string Description;

        [JsonProperty("readOnly", Required = Required.Default)]
        [DataMember(Name = "readOnly")]
        public bool? ReadOnly;
    }
}
