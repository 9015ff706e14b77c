/*
 * Describes one data slice of a dataset: its Start to End window, retry counters, state, substate,
 * status and latency status, and the runs attempted for it. It sits between AdfDatasetResponse,
 * which lists slices, and AdfRunResponse, whose items fill Runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [Serializable]
    [DataContract]
    public class AdfSliceResponse
    {
        [JsonProperty]
        [DataMember]
        public DateTime End { get; set; }

        [JsonProperty]
        [DataMember]
        public string LatencyStatus { get; set; }

        [JsonProperty]
        [DataMember]
        public int LongRetryCount { get; set; }

        [JsonProperty]
        [DataMember]
        public int RetryCount { get; set; }

        /// <summary>
        /// No constructor creates this list, so it stays null unless the producer or the JSON sets
        /// it.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public List<AdfRunResponse> Runs { get; set; }

        [JsonProperty]
        [DataMember]
        public DateTime Start { get; set; }

        [JsonProperty]
        [DataMember]
        public string State { get; set; }

        [JsonProperty]
        [DataMember]
        public string Status { get; set; }

        [JsonProperty]
        [DataMember]
        public string Substate { get; set; }
    }
}
