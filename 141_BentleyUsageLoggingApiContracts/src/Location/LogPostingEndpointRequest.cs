using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Location
{
    /// <summary>
    /// A Data Contract for requesting a ULAS endpoint for a specific usage log type (optional)
    /// </summary>
    [DataContract]
    public class LogPostingEndpointRequest : ILogPostingEndpointRequest
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public LogPostingEndpointRequest()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unique CONNECT ultimate group identifier
        /// </summary>
        [DataMember(Name = "ultID")]
        [JsonProperty("ultID", Required = Required.Always)]
        public long UltimateId { get; set; }

        /// <summary>
        /// The product identifier
        /// </summary>
        [DataMember(Name = "prdid")]
        [JsonProperty("prdid", Required = Required.Default)]
        public int ProductId { get; set; }

        /// <summary>
        /// The Entitlement Client ID
        /// </summary>
        [DataMember(Name = "clientid")]
        [JsonProperty("clientid", Required = Required.Default)]
        public string ClientId { get; set; }

        /// <summary>
        /// Language specific endpoints (the choice of language must be specified in the request object 
        /// as a 2-character ISO language code)
        /// </summary>
        [DataMember(Name = "lng")]
        [JsonProperty("lng", Required = Required.Always)]
        public string Language { get; set; }

        /// <summary>
        /// Usage log types (the endpoint returned will be for individual usage of one of the log types specified). 
        /// If the log type is not specified, the endpoint is assumed to apply to the ultimate usage payloads only.
        /// </summary>
        [DataMember(Name = "logType")]
        [JsonProperty("logType", Required = Required.Default)]
        public UsageLogType LogType { get; set; }

        /// <summary>
        /// End point types 
        /// </summary>
        [DataMember(Name = "epType")]
        [JsonProperty("epType", Required = Required.Default)]
        public UsageLoggingEndpointType EndpointType { get; set; }
        #endregion
    }
}
