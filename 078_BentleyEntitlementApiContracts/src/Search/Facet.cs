using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Object that stores the facet value and count of resources that have that value.   
    /// </summary>
    [DataContract]
    public class Facet
    {
        /// <summary>
        /// Gets or sets the facet value.
        /// </summary>
        /// <value>The facet value.</value>
        [JsonProperty("val", Required = Required.Always)]
        [DataMember(Name = "val")]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the count of documents that match the facet value.
        /// </summary>
        /// <value>The count of documents that match the facet value.</value>
        [JsonProperty("cnt", Required = Required.Always)]
        [DataMember(Name = "cnt")]
        public long? Count { get; set; }
    }
}
