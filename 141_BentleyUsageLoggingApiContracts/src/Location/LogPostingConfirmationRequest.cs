using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Location
{
    /// <summary>
    /// A Data Contract for requesting the status of one or more log posting confirmations
    /// </summary>
    [DataContract]
    public class LogPostingConfirmationRequest : ILogPostingConfirmationRequest
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public LogPostingConfirmationRequest()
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
        /// Endpoint type (the acceptable endpoint types must be defined string literals corresponding the 
        /// types of endpoints defined by the enumeration UsageLoggingEndpointType)
        /// </summary>
        [DataMember(Name = "epType")]
        [JsonProperty("epType", Required = Required.Always)]
        public string EndpointType { get; set; }

        /// <summary>
        /// The endpoint URI.
        /// </summary>
        [DataMember(Name = "epUri")]
        [JsonProperty("epUri", Required = Required.Always)]
        public string EndpointUri { get; set; }

        #endregion
    }
}
