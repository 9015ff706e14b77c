using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Location
{
    /// <summary>
    /// A Data Contract for providing an endpoint response for a posted usage endpoint request (for a bulk request)
    /// </summary>
    [DataContract]
    public class LogPostingBulkEndpointResponse : ILogPostingBulkEndpointResponse
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public LogPostingBulkEndpointResponse()
        {
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Indicates the status of the log posting
        /// </summary>
        [DataMember(Name = "status")]
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public LogPostingEndpointRequestStatus Status { get; set; }

        /// <summary>
        /// Message providing information about the log posting result (e.g. Exception information, 
        /// or results of processing including status or statistics.
        /// </summary>
        [DataMember(Name = "msg")]
        [JsonProperty("msg", Required = Required.Default)]
        public string Message { get; set; }

        /// <summary>
        /// The endpoint type (string name)
        /// </summary>
        [DataMember(Name = "epType")]
        [JsonProperty("epType", Required = Required.Default)]
        public string EndpointType { get; set; }

        /// <summary>
        /// The endpoint information list 
        /// </summary>
        [DataMember(Name = "epInfoList")]
        [JsonProperty("epInfoList", Required = Required.Default)]
        public List<EndpointInfo> EndpointInfoList { get; set; }

        /// <summary>
        /// Identifier of the posting request as provided by the client
        /// </summary>
        [DataMember(Name = "reqID")]
        [JsonProperty("reqID", Required = Required.Always)]
        public Guid RequestId { get; set; }

        #endregion
    }
}
