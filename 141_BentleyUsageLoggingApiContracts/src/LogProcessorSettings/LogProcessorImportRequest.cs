/*
 * Describes an import over a start and end date with the usage files to read, plus optional
 * overlap and reprocess durations.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    [DataContract]
    public class LogProcessorImportRequest
    {
        /// <summary>
        /// Both dates and usageFiles are required, so Json.NET throws if any of them is absent.
        /// </summary>
        [JsonProperty(PropertyName = "sDateZ", Required = Required.Always)]
        public DateTime StartDateZ { get; set; }

        [JsonProperty(PropertyName = "eDateZ", Required = Required.Always)]
        public DateTime EndDateZ { get; set; }

        /// <summary>
        /// Required.Default lets overlapDays and reprocessDuration be omitted, in which case they
        /// stay at 0.
        /// </summary>
        [JsonProperty(PropertyName = "overlapDays", Required = Required.Default)]
        public int OverlapDays { get; set; }

        [JsonProperty(PropertyName = "reprocessDuration", Required = Required.Default)]
        public int ReprocessDuration { get; set; }

        [JsonProperty(PropertyName = "usageFiles", Required = Required.Always)]
        public IList<string> UsageFiles { get; set; }
    }
}
