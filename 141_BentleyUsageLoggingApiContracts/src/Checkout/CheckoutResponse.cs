using System;
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Provides information about the request for a PolicyFile with Checkouts.
    /// </summary>
    public class CheckoutResponse
    {
        /// <summary>
        /// Gets the resultant Status of the request for a PolicyFile with Checkouts.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public CheckoutRequestStatus Status { get; set; }

        /// <summary>
        /// Gets the Message from Gesso server; Populated when Status is not "success".
        /// </summary>
        [JsonProperty("msg")]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        /// <summary>
        /// Gets the PolicyFile for the request; Populated when Status is "success".
        /// </summary>
        [JsonProperty("policyJwt")]
        [DataMember(Name = "policyJwt")]
        public string PolicyFileJwt { get; set; }

        /// <summary>
        /// Gets the Request Id of the Json Request which was sent to Gesso.
        /// </summary>
        [JsonProperty("reqID", Required = Required.Always)]
        [DataMember(Name = "reqID")]
        public Guid RequestId { get; set; }
    }
}
