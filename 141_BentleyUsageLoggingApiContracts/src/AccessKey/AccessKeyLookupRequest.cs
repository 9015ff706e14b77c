/*
 * Lookup request with the same two wire fields, accesskey and cSID, as the info request; Json.NET
 * requires both to be present and non-null.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.AccessKey
{
    [DataContract]
    public class AccessKeyLookupRequest
    {
        [JsonProperty("accesskey", Required = Required.Always)]
        [DataMember(Name = "accesskey")]
        public string AccessKey
        {
            get; set;
        }
        [JsonProperty("cSID", Required = Required.Always)]
        [DataMember(Name = "cSID")]
        public string MachineSid
        {
            get; set;
        }
    } 
}
