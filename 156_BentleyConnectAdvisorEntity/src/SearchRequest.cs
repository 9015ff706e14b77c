/*
 * Request body for a search. Newtonsoft rejects JSON that lacks searchString or productID, or
 * gives either as null, while source is optional.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Entity
{
    [DataContract]
    public class SearchRequest
    {
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        [DataMember]
        public string searchString { get; set; }
        [JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        [DataMember]
        public string productID { get; set; }
        [DataMember]
        public string source { get; set; }
    }
}
