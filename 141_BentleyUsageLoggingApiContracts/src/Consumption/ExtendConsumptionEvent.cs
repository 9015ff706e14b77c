/*
 * Request to extend an existing consumption, found by its resource id, within a transaction and
 * Ultimate.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Consumption
{
    [DataContract]
    public class ExtendConsumptionEvent
    {
        [JsonProperty]
        public Guid TransactionId { get; set; }

        [JsonProperty]
        public Guid ResourceId { get; set; }

        [JsonProperty]
        public long UltimateId { get; set; }

        /// <summary>
        /// Allowed range is 1 to 60480 minutes (42 days); DataAnnotations validation rejects values
        /// outside it.
        /// </summary>
        [JsonProperty]
        [Range(1, 60480)]
        public int TimeoutInMinutes { get; set; }
    }
}
