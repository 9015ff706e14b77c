using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Posting
{
    /// <summary>
    /// A Data Contract for providing an endpoint response for a posted usage log
    /// </summary>
    [DataContract]
    public class LogPostingResponse : ILogPostingResponse
    {
        #region Properties

        /// <summary>
        /// Indicates the status of the log posting
        /// </summary>
        [DataMember(Name = "status")]
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public LogPostingResponseStatus Status { get; set; }

        /// <summary>
        /// Message providing information about the log posting result (e.g. Exception information, 
        /// or results of processing including status or statistics.
        /// </summary>
        [DataMember(Name = "msg")]
        [JsonProperty("msg", Required = Required.Default)]
        public string Message { get; set; }

        /// <summary>
        /// Date (date element of the UTC date time) the log posting was completed (G)
        /// </summary>
        [DataMember(Name = "time")]
        [JsonProperty("time", Required = Required.Default)]
        public long TimeCompleted { get; set; }

        /// <summary>
        /// Identifier of the posting request as provided by the client
        /// </summary>
        [DataMember(Name = "reqID")]
        [JsonProperty("reqID", Required = Required.Always)]
        public Guid RequestId { get; set; }

        /// <summary>
        /// Returns a new FAILURE log posting response
        /// </summary>
        public static ILogPostingResponse Failure
        {
            // Each read builds a new instance, so a caller can change the result without affecting
            // other callers. Only Status is set; RequestId, Message and TimeCompleted keep their
            // type defaults, and RequestId is still written out because reqID is a required
            // member.
            get { return new LogPostingResponse {Status = LogPostingResponseStatus.Failure}; }
        }

        #endregion
    }
}
