using System;
using System.Collections.Generic;
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    /// <summary>
    /// Represents the API response of each query definition (search string).
    /// </summary>
    [DataContract]
    public class ReportingResponse<T> : IReportingResponse<T>
    {
        /// <summary>
        /// Gets and sets the status of the request.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public ApiResponseStatus Status { get; set; }

        /// <summary>
        /// Gets and sets any status message (error message, warning message or notification) generated as a result of querying for the given request.
        /// </summary>
        [JsonProperty("msg", Required = Required.Default)]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        /// <summary>
        /// Gets and sets the query of the request.
        /// </summary>
        [JsonProperty("query", Required = Required.Default)]
        [DataMember(Name = "query")]
        public string Query { get; set; }

        /// <summary>
        /// Gets and sets the time taken to execute the query.
        /// </summary>
        [JsonProperty("time", Required = Required.Default)]
        [DataMember(Name = "time")]
        public long QueryTime { get; set; }

        /// <summary>
        /// Gets the order by column names passed in the request.
        /// </summary>
        [JsonProperty("orderby")]
        [DataMember(Name = "orderby")]
        public IEnumerable<string> OrderBy { get; set; }

        /// <summary>
        /// Gets the paging parameter "top".
        /// </summary>
        [JsonProperty("top", Required = Required.Default)]
        [DataMember(Name = "top")]
        public int RowsRequested { get; set; }

        /// <summary>
        /// Gets the paging parameter "skip".
        /// </summary>
        [JsonProperty("skip", Required = Required.Default)]
        [DataMember(Name = "skip")]
        public int RowsSkipped { get; set; }

        /// <summary>
        /// Gets the number of rows found.
        /// </summary>
        [JsonProperty("rowsReturned", Required = Required.Default)]
        [DataMember(Name = "rowsReturned")]
        public int RowsReturned { get; set; }

        /// <summary>
        /// Gets the total rows available to return.
        /// </summary>
        [JsonProperty("totalRows", Required = Required.Default)]
        [DataMember(Name = "totalRows")]
        public long? TotalRows { get; set; }

        /// <summary>
        /// Gets the value for the next value of paging parameter "skip".
        /// </summary>
        [JsonProperty("nextSkip")]
        [DataMember(Name = "nextSkip")]
        public long? NextSkip { get; set; }

        /// <summary>
        /// Gets and sets the Guid that uniquely identifies the request.
        /// </summary>
        [JsonProperty("reqID", Required = Required.Always)]
        [DataMember(Name = "reqID")]
        public Guid RequestId { get; set; }

        /// <summary>
        /// Gets and sets the query result.
        /// </summary>
        [JsonProperty("results", Required = Required.Default)]
        [DataMember(Name = "results")]
        public IEnumerable<T> QueryResults { get; set; }
    }
}
