/*
 * Download-key reply that adds an SAS string, an export file URL and an optional expiry to the
 * shared status, message and request id.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Common
{
    [DataContract]
    public class DownloadKeyResponse : ApiResponseBase<ApiResponseStatus>
    {
        [JsonProperty("sas", Required = Required.Default)]
        [DataMember(Name = "sas")]
        public string SasKey { get; set; }

        [JsonProperty(Required = Required.Default)]
        [DataMember]
        public string ExportDataFileUrl { get; set; }

        /// <summary>
        /// Nullable, so an unknown expiry is sent as null instead of DateTime.MinValue.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember]
        public DateTime? ExpiresAtUtc { get; set; }
    }
}
