using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Consumption
{
    /// <summary>
    /// First-party commit. User, site and country come from FirstPartyConsumptionEventBase.
    /// </summary>
    [DataContract]
    public class CommitConsumptionEvent : FirstPartyConsumptionEventBase
    {
        private const int DefaultLogVersion = 1;

        /// <summary>
        /// The Resource Id (aka “grant token”) provided by reserve call.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [Required]
        public Guid ResourceId { get; set; }

        /// <summary>
        /// The key must be present and non-null for Json.NET. An empty list still passes both
        /// checks.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [Required]
        public List<CommitConsumptionMetric> Metrics { get; set; }
    }

    /// <summary>
    /// Third-party commit. It has the same shape as CommitConsumptionEvent but is keyed by ClientId
    /// instead of user and site.
    /// </summary>
    [DataContract]
    public class ThirdPartyCommitConsumptionEvent : ThirdPartyConsumptionEventBase
    {
        private const int DefaultLogVersion = 1;

        /// <summary>
        /// The Resource Id (aka “grant token”) provided by reserve call.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [Required]
        public Guid ResourceId { get; set; }

        [JsonProperty(Required = Required.Always)]
        [Required]
        public List<CommitConsumptionMetric> Metrics { get; set; }
    }
}
