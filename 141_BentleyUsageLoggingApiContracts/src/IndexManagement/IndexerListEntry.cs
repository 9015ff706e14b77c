/*
 * Pairs an indexer name with the name of the index it targets, under matching Json.NET and
 * DataContract keys.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.IndexManagement
{
    [DataContract]
    public class IndexerListEntry
    {
        [DataMember(Name = "indexerName")]
        [JsonProperty(PropertyName = "indexerName")]
        public string IndexerName { get; set; }

        [DataMember(Name = "targetIndex")]
        [JsonProperty(PropertyName = "targetIndex")]
        public string TargetIndex { get; set; }
    }
}
