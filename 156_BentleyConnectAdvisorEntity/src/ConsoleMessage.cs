/*
 * JSON shapes for the name-value search fields and single-value tags listed on each
 * CommunitiesRawItem.
 */
using Newtonsoft.Json;
using Bentley.Connect.Advisor.Entity;

namespace Bentley.Connect.Advisor.Entity
{
    public class SearchField
    {
        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Value")]
        public string Value { get; set; }
    }
    
    public class Tag
    {
        [JsonProperty("Value")]
        public string Value { get; set; }
    }
    
}
