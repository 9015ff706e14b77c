/*
 * Describes one run inside a data slice, with its timing, status, error text and log location, and
 * fills the Runs list of AdfSliceResponse. Because the class carries [DataContract], both the data
 * contract serializer and Json.NET serialize only members marked [DataMember] or [JsonProperty];
 * the four unmarked properties travel only with [Serializable] binary serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [Serializable]
    [DataContract]
    public class AdfRunResponse
    {
        /// <summary>
        /// No attribute here, so Json.NET and data contract output omit this dictionary, unlike
        /// Properties below; the same holds for ActivityName, Timestamp and Type.
        /// </summary>
        public IDictionary<string, string> ActivityInputProperties { get; set; }

        public string ActivityName { get; set; }

        [JsonProperty]
        [DataMember]
        public DateTime BatchTime { get; set; }

        [JsonProperty]
        [DataMember]
        public string ComputeClusterName { get; set; }

        [JsonProperty]
        [DataMember]
        public DateTime DataSliceEnd { get; set; }

        [JsonProperty]
        [DataMember]
        public DateTime DataSliceStart { get; set; }

        [JsonProperty]
        [DataMember]
        public string ErrorMessage { get; set; }

        [JsonProperty]
        [DataMember]
        public bool HasLogs { get; set; }

        [JsonProperty]
        [DataMember]
        public string Id { get; set; }

        [JsonProperty]
        [DataMember]
        public string LogUri { get; set; }

        [JsonProperty]
        [DataMember]
        public int PercentComplete { get; set; }

        [JsonProperty]
        [DataMember]
        public string PipelineName { get; set; }

        [JsonProperty]
        [DataMember]
        public DateTime ProcessingStartTime { get; set; }

        [JsonProperty]
        [DataMember]
        public DateTime ProcessingEndTime { get; set; }

        /// <summary>
        /// Marked, so this map is serialized, unlike ActivityInputProperties.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public IDictionary<string, string> Properties { get; set; }

        [JsonProperty]
        [DataMember]
        public int RetryAttempt { get; set; }

        [JsonProperty]
        [DataMember]
        public string Status { get; set; }

        [JsonProperty]
        [DataMember]
        public string TableName { get; set; }

        public DateTime Timestamp { get; set; }

        public string Type { get; set; }
    }
}
