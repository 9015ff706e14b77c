/*
 * Describes an access key record exchanged as JSON or through data contracts, and classifies such
 * a record against a requesting ultimate id. Every member has the same wire name for Json.NET and
 * for the data contract serializer, so both produce matching payloads. CheckAccessKeyRecordStatus
 * reads IsActive, ExpirationZ, CanQueryAcrossUlt and UltimateId from a response and returns the
 * status of the first check that fails.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.AccessKey
{
    [DataContract]
    public class AccessKeyDetailedResponse
    {
        [DataMember(Name = "accesskey")]
        [JsonProperty("accesskey", Required = Required.Always)]
        public string AccessKey
        {
            get; set;
        }
        [DataMember(Name = "cSID")]
        [JsonProperty("cSID", Required = Required.Always)]
        public string MachineSid
        {
            get; set;
        }
        [DataMember(Name = "hID")]
        [JsonProperty("hID", Required = Required.Always)]
        public string MachineName;
        [DataMember(Name = "imsID")]
        [JsonProperty("imsID", Required = Required.Always)]
        public string UserId; //ims id
        [DataMember(Name = "uID")]
        [JsonProperty("uID", Required = Required.Always)]
        public string UserName;
        [DataMember(Name = "entryDate")]
        [JsonProperty("entryDate", Required = Required.Always)]
        public DateTime EntryDate; //date entered
        /// <summary>
        /// The key must be present but may be null; a null expiry means the status check never
        /// reports Expired.
        /// </summary>
        [DataMember(Name = "expirationZ")]
        [JsonProperty("expirationZ", Required = Required.AllowNull)]
        public DateTime? ExpirationZ;
        /// <summary>
        /// CheckAccessKeyRecordStatus treats a null value the same as false, as inactive.
        /// </summary>
        [DataMember(Name = "active")]
        [JsonProperty("active", Required = Required.AllowNull)]
        public bool? IsActive;
        [DataMember(Name = "ultGuid")]
        [JsonProperty("ultGuid", Required = Required.Always)]
        public Guid UltimateIdGuid
        {
            get; set;
        }
        [DataMember(Name = "ultID")]
        [JsonProperty("ultID", Required = Required.Always)]
        public long UltimateId
        {
            get; set;
        }
        /// <summary>
        /// Unless this is true, the key may only be used with its own UltimateId.
        /// </summary>
        [DataMember(Name = "crossUltQuery")]
        [JsonProperty("crossUltQuery", Required = Required.AllowNull)]
        public bool? CanQueryAcrossUlt;
        [DataMember(Name = "description")]
        [JsonProperty("description", Required = Required.Always)]
        public string Description;
        [DataMember(Name = "country")]
        [JsonProperty("country", Required = Required.Always)]
        public string CountryIso
        {
            get; set;
        }
        [DataMember(Name = "orgId")]
        [JsonProperty("orgId", Required = Required.Always)]
        public Guid OrganizationId
        {
            get; set;
        }
        /// <summary>
        /// Required.Default makes this optional on input; a missing value leaves it false.
        /// </summary>
        [DataMember(Name = "readOnly")]
        [JsonProperty("readOnly", Required = Required.Default)]
        public bool ReadOnly
        {
            get; set;
        }
    }    

    public static class Extensions
    {
        /// <summary>
        /// The checks run in a fixed order and the first one that fails decides the result: null
        /// record, inactive, expired, then outside the ultimate. Example: an active key with no
        /// expiry, crossUltQuery null and UltimateId 5, called with 7, gives NotInUltimate; with
        /// crossUltQuery true it gives Valid.
        /// </summary>
        public static global::ApiContracts.AccessKey.AccessKeyStatus CheckAccessKeyRecordStatus(this AccessKeyDetailedResponse response, long ultimateId)
        {           
            if ( response == null )
                return global::ApiContracts.AccessKey.AccessKeyStatus.NotFound;

            if (!(response.IsActive.HasValue && response.IsActive.Value))
                return global::ApiContracts.AccessKey.AccessKeyStatus.Disabled;

            // The expiry is compared with the current UTC time, and only a strictly earlier expiry
            // counts as expired.
            if (response.ExpirationZ.HasValue && response.ExpirationZ.Value < DateTime.UtcNow)
                return global::ApiContracts.AccessKey.AccessKeyStatus.Expired;

            if (!(response.CanQueryAcrossUlt.HasValue && response.CanQueryAcrossUlt.Value) && response.UltimateId != ultimateId)
                return global::ApiContracts.AccessKey.AccessKeyStatus.NotInUltimate;

            return global::ApiContracts.AccessKey.AccessKeyStatus.Valid;
        }
    }
}
