/*
 * Holds one patch step as read from JSON, with four string fields named op, path, from and value.
 */
using Newtonsoft.Json;

namespace ApiContracts.JsonConverters
{
    public class Operation
    {
        [JsonProperty("op")]
        public string op { get; set; }

        [JsonProperty("path")]
        public string path { get; set; }

        [JsonProperty("from")]
        public string from { get; set; }

        [JsonProperty("value")]
        public string value { get; set; }
    }
}
