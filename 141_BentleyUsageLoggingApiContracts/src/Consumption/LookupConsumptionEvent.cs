/*
 * Looks up one consumption by transaction, resource and Ultimate ids; the reply carries the stored
 * ConsumptionLogDto in Result, on top of the ConsumptionResponse fields.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Consumption
{
    [DataContract]
    public class LookupConsumptionEvent
    {
        [JsonProperty]
        public Guid TransactionId { get; set; }

        [JsonProperty]
        public Guid ResourceId { get; set; }

        [JsonProperty]
        public long UltimateId { get; set; }
    }

    public class LookupConsumptionResponse : ConsumptionResponse
    {
        [JsonProperty]
        public ConsumptionLogDto Result { get; set; }

        /// <summary>
        /// Both constructors set Result to null, so a reply built without a found record writes
        /// result as null.
        /// </summary>
        public LookupConsumptionResponse() : base() { Result = null; }

        public LookupConsumptionResponse(string message, Guid requestId)
          : base(message, requestId)
        {
            Result = null;
        }
    }
}
