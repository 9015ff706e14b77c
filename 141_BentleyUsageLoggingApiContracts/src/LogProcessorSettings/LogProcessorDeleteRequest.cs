/*
 * Names the paths to delete and whether the deletion recurses; Json.NET requires both JSON keys to
 * be present.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    [DataContract]
    public class LogProcessorDeleteRequest
    {
        /// <summary>
        /// The list binds to the singular JSON key path.
        /// </summary>
        [JsonProperty(PropertyName = "path", Required = Required.Always)]
        public IList<string> PathsList { get; set; }

        [JsonProperty(PropertyName = "recursive", Required = Required.Always)]
        public bool Recursive { get; set; }
    }
}
