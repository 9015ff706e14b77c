/*
 * Reply to a bulk checkout submission. It carries the status by enum name and the request ID,
 * plus, when filled in, the users and product IDs that were rejected, a message and the job ID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    public class BulkCheckoutResponse
    {
        /// <summary>
        /// StringEnumConverter writes Status as its member name rather than its number, and reads
        /// it back from that name.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public CheckoutRequestStatus Status { get; set; }

        [JsonProperty("invalidUsers", Required = Required.Default)]
        [DataMember(Name = "invalidUsers")]
        public List<BulkCheckoutUser> InvalidUsers { get; set; }

        [JsonProperty("invalidProducts", Required = Required.Default)]
        [DataMember(Name = "invalidProducts")]
        public List<int> InvalidProducts { get; set; }

        [JsonProperty("msg", Required = Required.Default)]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        /// <summary>
        /// JobId is a non-nullable Guid, so when it is absent it reads as Guid.Empty rather than
        /// null.
        /// </summary>
        [JsonProperty("jobID", Required = Required.Default)]
        [DataMember(Name = "jobID")]
        public Guid JobId { get; set; }

        /// <summary>
        /// Incoming JSON without "reqID" makes Json.NET throw.
        /// </summary>
        [JsonProperty("reqID", Required = Required.Always)]
        [DataMember(Name = "reqID")]
        public Guid RequestId { get; set; }
    }
}
