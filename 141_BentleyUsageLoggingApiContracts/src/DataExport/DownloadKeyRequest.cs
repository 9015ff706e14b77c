/*
 * Request contract that names an export job by its Guid, serialized as "jobID", together with an
 * UltimateId.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    [DataContract]
    public class DownloadKeyRequest
    {
        /// <summary>
        /// JSON input may omit this field, which then stays 0.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember]
        public long UltimateId { get; set; }

        [JsonProperty("jobID")]
        [DataMember(Name = "jobID")]
        public Guid JobId { get; set; }
    }
}
