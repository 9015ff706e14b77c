/*
 * Reply to a request that starts a data export: the shared envelope plus an optional job id and a
 * completion time.
 */
using System;
using System.Runtime.Serialization;
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    [DataContract]
    public class InitiateDataExportResponse : ApiResponseBase<ApiResponseStatus>
    {
        [JsonProperty("jobID", Required = Required.Default)]
        [DataMember(Name = "jobID")]
        public Guid? JobId { get; set; }

        /// <summary>
        /// A long whose unit is not fixed here; it stays 0 when absent from incoming JSON.
        /// </summary>
        [JsonProperty("time", Required = Required.Default)]
        [DataMember(Name = "time")]
        public long TimeCompleted { get; set; }
    }
}
