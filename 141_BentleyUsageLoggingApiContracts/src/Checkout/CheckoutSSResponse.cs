using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Provides information about the request for CheckoutInformation 
    /// </summary>
    public class CheckoutSSResponse
    {
        /// <summary>
        /// Gets the resultant Status of the request for a PolicyFile with Checkouts.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public CheckoutRequestStatus Status { get; set; }

        /// <summary>
        /// Gets the Message from the server; Populated when Status is not "success".
        /// </summary>
        [JsonProperty("msg")]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        /// <summary>
        /// Gets the CheckoutRecordInformation ; Populated when Status is "success".
        /// </summary>
        [JsonProperty("checkoutRecordResponse")]
        [DataMember(Name = "checkoutRecordResponse")]
        public CheckoutRecordResponse CheckoutRecordResponse { get; set; }

        /// <summary>
        /// Gets the Request Id of the Json Request which was sent from Select Server.
        /// </summary>
        [JsonProperty("reqID", Required = Required.Always)]
        [DataMember(Name = "reqID")]
        public Guid RequestId { get; set; }
    }
}
