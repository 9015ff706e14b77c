/*
 * Carries the single path whose file names are requested; Json.NET throws if path is missing.
 */
using System.Runtime.Serialization;

using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    [DataContract]
    public class LogProcessorFileNamesRequest
    {
        [JsonProperty(PropertyName = "path", Required = Required.Always)]
        public string Path { get; set; }
    }
}
