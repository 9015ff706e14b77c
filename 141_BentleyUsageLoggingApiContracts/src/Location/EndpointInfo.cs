using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Location
{
    /// <summary>
    /// A Data Contract for providing information about an endpoint 
    /// </summary>
    [DataContract]
    public class EndpointInfo : IEndpointInfo
    {
        #region Properties

        /// <summary>
        /// The endpoint URI
        /// </summary>
        [DataMember(Name = "epUri")]
        [JsonProperty("epUri", Required = Required.Default)]
        public string EndpointUri { get; set; }

        /// <summary>
        /// The suggested duration to retain the endpoint information prior to 
        /// checking with the location service a second time to determine if an update
        /// has been provided
        /// </summary>
        [DataMember(Name = "epTtl")]
        [JsonProperty("epTtl", Required = Required.Default)]
        public TimeSpan EndpointTtl { get; set; }

        /// <summary>
        /// Dictionary with addition endpoint information
        /// </summary>
        [DataMember(Name = "epInfo")]
        [JsonProperty("epInfo", Required = Required.Default)]
        public IDictionary<string, string> EndpointDetails { get; set; }

        #endregion
    }
}
