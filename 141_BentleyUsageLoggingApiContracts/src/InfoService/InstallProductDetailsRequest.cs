/*
 * Identifies an installed product by product code, upgrade code and version string; unlike the
 * matching response type it has no [Serializable] attribute.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [DataContract]
    public class InstallProductDetailsRequest
    {
        [JsonProperty]
        [DataMember]
        public Guid ProductCode { get; set; }

        [JsonProperty]
        [DataMember]
        public Guid UpgradeCode { get; set; }

        [JsonProperty]
        [DataMember]
        public string Version { get; set; }
    }
}
