/*
 * Carries the settings for a reprocess job: the date range, passport and reprocess flags,
 * parallelism, duration, and root input and output directories.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    [DataContract]
    public class LogProcessorReprocessRequest
    {
        /// <summary>
        /// Every member except degreeOfParallelism is Required.Always, so Json.NET throws if any of
        /// them is absent from the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "sDateZ", Required = Required.Always)]
        public DateTime StartDateZ { get; set; }

        [JsonProperty(PropertyName = "eDateZ", Required = Required.Always)]
        public DateTime EndDateZ { get; set; }

        [JsonProperty(PropertyName = "processPassport", Required = Required.Always)]
        public bool ProcessPassport { get; set; }

        [JsonProperty(PropertyName = "reprocessMode", Required = Required.Always)]
        public bool ReprocessMode { get; set; }

        /// <summary>
        /// This value may be omitted, in which case it deserializes as 0.
        /// </summary>
        [JsonProperty(PropertyName = "degreeOfParallelism", Required = Required.Default)]
        public int DegreeOfParallelism { get; set; }

        [JsonProperty(PropertyName = "reprocessDuration", Required = Required.Always)]
        public int ReprocessDuration { get; set; }

        /// <summary>
        /// Both directory roots are plain strings; nothing here checks their format.
        /// </summary>
        [JsonProperty(PropertyName = "rootInputDirectory", Required = Required.Always)]
        public string RootInputDirectory { get; set; }

        [JsonProperty(PropertyName = "rootOutputDirectory", Required = Required.Always)]
        public string RootOutputDirectory { get; set; }
    }
}
