/*
 * Request body carrying an access key and a machine SID; both are Required.Always, so Json.NET
 * rejects input where either is missing or null.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;


namespace Bentley.UsageLogging.ApiContracts.AccessKey
{
    [DataContract]
    public class AccessKeyInfoRequest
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
