using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Consumption
{
    /// <summary>
    /// First-party reservation request. It opens the record that commit, extend and delete later
    /// refer to by ResourceId.
    /// </summary>
    [DataContract]
    public class ReserveConsumptionEvent : FirstPartyConsumptionEventBase
    {
        /// <summary>
        /// The product id being reserved consumption for
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [Range(100, 9999)]
        [Required]
        public int ProductId { get; set; }

        /// <summary>
        /// Product Activity this reserve event is being tracked in, e.g. ProjectWiseMark Id
        /// </summary>
        [JsonProperty]
        public Guid ContextId { get; set; }

        /// <summary>
        /// The consumption version. Provided by the consuming service
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [Required]
        public long Version { get; set; }

        /// <summary>
        /// Tracks the commit consumption method/formula id AKA Commit Policy file ID used by the prime callers (default
        /// value is 00000000-0000-0000-0000-000000000000)
        /// </summary>
        [JsonProperty]
        [Required]
        public Guid PolicyFileId { get; set; }

        /// <summary>
        /// The machine name where logger is called from
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [Required]
        public string MachineName { get; set; }

        /// <summary>
        /// Reserve expiry time in minutes, service defaults to 120 if the timeout value is invalid
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [Range(1, 60480)]
        [Required]
        public int TimeoutInMinutes { get; set; }

        /// <summary>
        /// Tracks the overall cost reservation in number of [var] for each [var]
        /// </summary>
        [JsonProperty(Required = Required.AllowNull)]
        public List<ReserveConsumptionMetric> Metrics { get; set; }
    }

    /// <summary>
    /// Third-party reservation request. Its fields match ReserveConsumptionEvent but user and site
    /// are replaced by ClientId.
    /// </summary>
    [DataContract]
    public class ThirdPartyReserveConsumptionEvent : ThirdPartyConsumptionEventBase
    {
        /// <summary>
        /// The product id being reserved consumption for
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [Range(100, 9999)]
        [Required]
        public int ProductId { get; set; }

        /// <summary>
        /// Product Activity this reserve event is being tracked in, e.g. ProjectWiseMark Id
        /// </summary>
        [JsonProperty]
        public Guid ContextId { get; set; }

        /// <summary>
        /// The consumption version. Provided by the consuming service
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [Required]
        public long Version { get; set; }

        /// <summary>
        /// Tracks the commit consumption method/formula id AKA Commit Policy file ID used by the prime callers (default
        /// value is 00000000-0000-0000-0000-000000000000)
        /// </summary>
        [JsonProperty]
        [Required]
        public Guid PolicyFileId { get; set; }

        /// <summary>
        /// The machine name where logger is called from
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [Required]
        public string MachineName { get; set; }

        /// <summary>
        /// Reserve expiry time in minutes, service defaults to 120 if the timeout value is invalid
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [Range(1, 60480)]
        [Required]
        public int TimeoutInMinutes { get; set; }

        /// <summary>
        /// Tracks the overall cost reservation in number of [var] for each [var]
        /// </summary>
        [JsonProperty(Required = Required.AllowNull)]
        public List<ReserveConsumptionMetric> Metrics { get; set; }
    }


    /// <summary>
    /// Batch of third-party reservations sent under one requestId. The lower-case property names
    /// are the JSON keys.
    /// </summary>
    public class ThirdPartyConsumptionEventBatchRequest
    {
        [JsonProperty(Required = Required.Always)]
        [Required]
        public List<ThirdPartyReserveConsumptionEvent> thirdPartyReserveConsumptionEventBatch { get; set; }

        [JsonProperty(Required = Required.Always)]
        [Required]
        public Guid requestId { get; set; }
    }

    /// <summary>
    /// Batch reply. These are public fields, and Json.NET serializes them under their field names.
    /// </summary>
    [DataContract]
    public class ThirdPartyConsumptionEventBatchResponse
    {
        [JsonProperty]
        public List<ConsumptionResponse> consumptionResponse;

        [JsonProperty]
        public string message;

        [JsonProperty]
        public Guid requestId;
    }
}
