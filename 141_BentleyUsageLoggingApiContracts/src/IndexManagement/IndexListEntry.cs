/*
 * Pairs an index name with the names of its associated indexers, using the same JSON keys under
 * Json.NET and DataContract serializers.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.IndexManagement
{
    [DataContract]
    public class IndexListEntry
    {
        [DataMember(Name = "indexName")]
        [JsonProperty(PropertyName = "indexName")]
        public string IndexName { get; set; }

        /// <summary>
        /// No default is assigned, so this stays null when unset or absent from the input.
        /// </summary>
        [DataMember(Name = "associatedIndexers")]
        [JsonProperty(PropertyName = "associatedIndexers")]
        public IEnumerable<string> AssociatedIndexers { get; set; }
    }
}
