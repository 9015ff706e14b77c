/*
 * Summarizes usage of one product: its ID, first and last use times, and total hours used as a
 * whole number.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [Serializable]
    [DataContract]
    public class UserUsageResponse
    {
        [JsonProperty]
        [DataMember]
        public int ProductId { get; set; }

        [JsonProperty]
        [DataMember]
        public DateTime FirstUsed { get; set; }

        [JsonProperty]
        [DataMember]
        public DateTime LastUsed { get; set; }

        /// <summary>
        /// An int, so fractional hours cannot be carried.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public int TotalHoursUsed { get; set; }
    }
}
