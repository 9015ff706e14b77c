/*
 * Holds an activation key string with its key type and site name, marked for binary, data contract
 * and Json.NET serialization alike.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [Serializable]
    [DataContract]
    public class ActivationKey
    {
        [DataMember]
        [JsonProperty]
        public string Key { get; set; }
        [DataMember]
        [JsonProperty]
        public string KeyType { get; set; }
        [DataMember]
        [JsonProperty]
        public string SiteName { get; set; }

    }
}
