/*
 * Describes an access key returned to the caller, plus the AccessKeyStatus enum it reports, with
 * matching wire names for Json.NET and DataContractSerializer. Members marked Required.Always must
 * be present and non-null when Json.NET reads or writes the object, while readOnly and expirationZ
 * may be left out.
 */
using System;
using System.Runtime.Serialization;
using ApiContracts.AccessKey;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.AccessKey
{
    [DataContract]
    public class AccessKeyResponse
    {
        [JsonProperty("imsID", Required = Required.Always)]
        [DataMember(Name = "imsID")]
        public string UserId;

        [JsonProperty("accesskey", Required = Required.Always)]
        [DataMember(Name = "accesskey")]
        public string AccessKey { get; set; }

        [JsonProperty("cSID", Required = Required.Always)]
        [DataMember(Name = "cSID")]
        public string MachineSid { get; set; }

        [JsonProperty("ultGuid", Required = Required.Always)]
        [DataMember(Name = "ultGuid")]
        public Guid UltimateIdGuid { get; set; }

        [JsonProperty("ultID", Required = Required.Always)]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        [JsonProperty("country", Required = Required.Always)]
        [DataMember(Name = "country")]
        public string CountryIso { get; set; }

        [JsonProperty("orgId", Required = Required.Always)]
        [DataMember(Name = "orgId")]
        public Guid OrganizationId { get; set; }

        /// <summary>
        /// StringEnumConverter writes the status by member name, such as "Expired", instead of its
        /// number, so renaming an AccessKeyStatus member changes the wire value.
        /// </summary>
        [JsonProperty("keyStatus", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "keyStatus")]
        public AccessKeyStatus Status { get; set; }

        /// <summary>
        /// Nullable in C#, yet Required.Always still makes Json.NET reject a missing or null value
        /// for this key.
        /// </summary>
        [JsonProperty("crossUltQuery", Required = Required.Always)]
        [DataMember(Name = "crossUltQuery")]
        public bool? CanQueryAcrossUlt;

        [JsonProperty("description", Required = Required.Always)]
        [DataMember(Name = "description")]
        public string Description;

        [JsonProperty("readOnly", Required = Required.Default)]
        [DataMember(Name = "readOnly")]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// With no Required setting, Json.NET treats this key as optional, so it may be missing or
        /// null.
        /// </summary>
        [JsonProperty("expirationZ")]
        [DataMember(Name = "expirationZ")]
        public DateTime? ExpirationZ;
    }
}

namespace ApiContracts.AccessKey
{
    /// <summary>
    /// Declared in its own namespace, which is why this file imports ApiContracts.AccessKey; values
    /// are numbered implicitly from Valid as zero.
    /// </summary>
    public enum AccessKeyStatus
    {
        Valid,
        NotFound,
        Disabled,
        Expired,
        NotInUltimate
    }
}
