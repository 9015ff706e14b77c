/*
 * Adds three usage log counts and a last update timestamp to the fields inherited from
 * ApiResponse, using only Json.NET attributes and no data contract.
 */
using System;
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    public class MetricsResponse : ApiResponse
    {
        [JsonProperty]
        public int PendingUsageLogCount { get; set; }

        [JsonProperty]
        public int AcceptedUsageLogCount { get; set; }

        [JsonProperty]
        public int TransitUsageLogCount { get; set; }

        [JsonProperty]
        public DateTimeOffset LastUpdated { get; set; }
    }
}
