using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Location
{
    /// <summary>
    /// A Data Contract for providing an endpoint response for an endpoint connectivity error report
    /// </summary>
    [DataContract]
    public class LogPostingConfirmationResponse : ILogPostingConfirmationResponse
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public LogPostingConfirmationResponse()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Indicates the status of the log posting
        /// </summary>
        [DataMember(Name = "status")]
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof (StringEnumConverter))]
        public LogPostingConfirmationRequestStatus Status { get; set; }

        /// <summary>
        /// Message providing information about the log posting result (e.g. Exception information, 
        /// or results of processing including status or statistics.
        /// </summary>
        [DataMember(Name = "msg")]
        [JsonProperty("msg", Required = Required.Default)]
        public string Message { get; set; }

        /// <summary>
        /// Identifier of the posting request as provided by the client
        /// </summary>
        [DataMember(Name = "reqID")]
        [JsonProperty("reqID", Required = Required.Always)]
        public Guid RequestId { get; set; }

        /// <summary>
        /// The endpoint URI.
        /// </summary>
        [DataMember(Name = "epUri")]
        [JsonProperty("epUri", Required = Required.Always)]
        public string EndpointUri { get; set; }

        /// <summary>
        /// The endpoint results (optional)
        /// </summary>
        [DataMember(Name = "results")]
        [JsonProperty("results", Required = Required.Default)]
        public string[] Results { get; set; }

        #endregion
    }
}
