/*
 * Gives a current path and the path to rename it to; both JSON keys are required.
 */
using System.Runtime.Serialization;

using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    [DataContract]
    public class LogProcessorRenameRequest
    {
        [JsonProperty(PropertyName = "path", Required = Required.Always)]
        public string Path { get; set; }

        /// <summary>
        /// NewName binds to the JSON key newPath, not newName.
        /// </summary>
        [JsonProperty(PropertyName = "newPath", Required = Required.Always)]
        public string NewName { get; set; }
    }
}
