using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    /// <summary>
    /// Represents a response to the acknowledge alert service endpoint
    /// </summary>
    [DataContract]
    public class AcknowledgeAlertResponse : IAcknowledgeAlertResponse
    {
        /// <summary>
        /// Gets or sets the result status of the acknowledge alert operation.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public AcknowledgeAlertResponseStatus Status { get; set; }

        /// <summary>
        /// Gets the Message from the server
        /// </summary>
        [JsonProperty("msg")]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets id of the Json Request sent to this service endpoint.
        /// </summary>
        [JsonProperty("reqID", Required = Required.Always)]
        [DataMember(Name = "reqID")]
        public Guid RequestId { get; set; }
    }
}
