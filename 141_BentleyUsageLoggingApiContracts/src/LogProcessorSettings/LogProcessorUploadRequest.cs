using System.Runtime.Serialization;

using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    /// <summary>
    /// Both paths are required for an upload.
    /// </summary>
    [DataContract]
    public class LogProcessorUploadRequest
    {
        [JsonProperty(PropertyName = "sourcePath", Required = Required.Always)]
        public string SourcePath { get; set; }

        [JsonProperty(PropertyName = "destPath", Required = Required.Always)]
        public string DestPath { get; set; }
    }
}
