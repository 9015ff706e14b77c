/*
 * Reply to a consumption call, carrying an optional resource id and expiry, a message and the
 * request id.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Consumption
{
    [DataContract]
    public class ConsumptionResponse
    {
        [JsonProperty]
        public Guid? ResourceId { get; set; }

        [JsonProperty]
        public string Message { get; set; }

        [JsonProperty]
        public DateTime? ExpiresOnZ { get; set; }

        [JsonProperty]
        public Guid RequestId { get; set; }

        public ConsumptionResponse()
        {
        }

        /// <summary>
        /// Sets only the message and request id, leaving ResourceId and ExpiresOnZ null so they are
        /// written as null.
        /// </summary>
        public ConsumptionResponse(string message, Guid requestId)
        {
            Message = message;
            ExpiresOnZ = null;
            ResourceId = null;
            RequestId = requestId;
        }
    }
}
