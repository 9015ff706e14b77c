/*
 * Carries the fileset interval in hours and the processing duration in months; Json.NET requires
 * both keys.
 */
using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    [DataContract]
    public class LogProcessorSettingsRequest
    {
        /// <summary>
        /// Both are strings, so numeric parsing is left to whatever reads them.
        /// </summary>
        [JsonProperty(PropertyName = "filesetIntervalHours", Required = Required.Always)]
        public string FileSetIntervalHours { get; set; }

        [JsonProperty(PropertyName = "processingDurationMonths", Required = Required.Always)]
        public string ProcessingDurationMonths { get; set; }
    }
}
