using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    /// <summary>
    /// Represents a list of available usage information for a given ultimate site id.
    /// </summary>
    [KnownType(typeof(AvailableUsageRecord))]
    [DataContract]
    public class AvailableUsageByUltimateResponse : IAvailableUsageByUltimateResponse<AvailableUsageRecord>
    {
        /// <summary>
        /// Gets the result status of returning the list of available usages for all users of an organization.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public AvailableUsageResponseStatus Status { get; set; }

        /// <summary>
        /// Gets the result message for this response. This is populated if status is not success.
        /// </summary>
        [JsonProperty("msg")]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        /// <summary>
        /// Gets or set the id of the Json Request sent to this service endpoint.
        /// </summary>
        [JsonProperty("reqID")]
        [DataMember(Name = "reqID")]
        public Guid RequestId { get; set; }

        /// <summary>
        /// Gets the corresponding ultimate id for all of the available usages.
        /// </summary>
        [JsonProperty("ultID")]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        /// <summary>
        /// Gets the list of available usages for the list of product features.
        /// </summary>
        [JsonProperty("results")]
        [DataMember(Name = "results")]
        public IEnumerable<AvailableUsageRecord> Results { get; set; }
    }
}
