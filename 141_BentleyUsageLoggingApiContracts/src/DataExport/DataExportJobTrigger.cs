/*
 * Extends the export request with a query text and a job identifier, both of which must be present
 * and non-null when deserialized.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    [DataContract]
    public class DataExportJobTrigger : InitiateDataExportRequest
    {
        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "query")]
        public string Query { get; set; }

        [JsonProperty(Required = Required.Always)]
        [DataMember(Name = "jobID")]
        public Guid JobId { get; set; }
    }
}
