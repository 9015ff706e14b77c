/*
 * Carries the same three identifying fields as InstallProductDetailsRequest, adding a
 * certification status and a product ID.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [Serializable]
    [DataContract]
    public class InstallProductDetailsResponse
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

        /// <summary>
        /// No converter attribute sits on this enum, so Json.NET writes it as its numeric value by
        /// default.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public CertificationStatus Status { get; set; }

        [JsonProperty]
        [DataMember]
        public int ProductId { get; set; }
    }
}
