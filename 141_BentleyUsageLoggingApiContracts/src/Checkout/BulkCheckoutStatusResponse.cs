/*
 * Reply to a bulk job status query. It holds the status by enum name, the request ID, an optional
 * message, and an array of BulkCheckoutStatus entries whose ids each mirror their JobId.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    public class BulkCheckoutStatusResponse
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public CheckoutRequestStatus Status { get; set; }

        [JsonProperty("msg", Required = Required.Default)]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        [JsonProperty("reqID", Required = Required.Always)]
        [DataMember(Name = "reqID")]
        public Guid RequestId { get; set; }

        /// <summary>
        /// When "bulkCheckoutStatus" is omitted, BulkStatus stays null rather than becoming an
        /// empty array.
        /// </summary>
        [JsonProperty("bulkCheckoutStatus", Required = Required.Default)]
        [DataMember(Name = "bulkCheckoutStatus")]
        public BulkCheckoutStatus[] BulkStatus { get; set; }
    }
}
