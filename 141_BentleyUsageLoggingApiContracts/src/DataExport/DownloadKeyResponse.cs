/*
 * Response contract that extends ApiResponseBase with a key serialized as "sas", the URL of the
 * exported data file and an optional UTC expiry.
 */
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    [DataContract]
    public class DownloadKeyResponse : ApiResponseBase<ApiResponseStatus>
    {
        [JsonProperty("sas")]
        [DataMember(Name = "sas")]
        public string SasKey { get; set; }

        [JsonProperty()]
        [DataMember()]
        public string ExportDataFileUrl { get; set; }

        /// <summary>
        /// Nullable, so the expiry can be absent instead of defaulting to DateTime.MinValue.
        /// </summary>
        [JsonProperty()]
        [DataMember()]
        public Nullable<DateTime> ExpiresAtUtc { get; set; }
    }
}
