/*
 * Holds an index's document count and storage size as 64-bit values.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.IndexManagement
{
    [DataContract]
    public class IndexStatistics
    {
        /// <summary>
        /// Required.Always makes Json.NET throw when documentCount or storageSize is missing,
        /// rather than leaving it at 0.
        /// </summary>
        [JsonProperty(PropertyName = "documentCount", Required = Required.Always)]
        [DataMember(Name = "documentCount")]
        public long DocumentCount { get; set; }

        [JsonProperty(PropertyName = "storageSize", Required = Required.Always)]
        [DataMember(Name = "storageSize")]
        public long StorageSize { get; set; }
    }
}
