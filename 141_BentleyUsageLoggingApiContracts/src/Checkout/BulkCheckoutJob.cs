/*
 * Adds a job identifier to a bulk checkout request. Json.NET refuses input that lacks "jobID".
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    [DataContract]
    [KnownType(typeof(BulkCheckoutUser))]
    public class BulkCheckoutJob : BulkCheckoutRequest
    {
        [JsonProperty("jobID", Required = Required.Always)]
        [DataMember]
        public Guid JobId { get; set; }
    }
}
