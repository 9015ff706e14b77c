using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    ///  Container that holds results and count of specified field facets. 
    /// </summary>    
    [DataContract]
    public class FacetResults
    {
        /// <summary>
        /// Gets or sets the field that was analyzed for facets.
        /// </summary>
        /// <value>The field that analyzed.</value>
        [JsonProperty("fctField", Required = Required.Always)]
        [DataMember(Name = "fctField")]
        public string Field { get; set; }

        /// <summary>
        /// Gets or sets the total number of unique facets across all documents.
        /// </summary>
        /// <value>The count of unique facets across all documents.</value>
        [JsonProperty("cnt", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        [DataMember(Name = "cnt")]
        public int FacetCount { get; set; }

        /// <summary>
        /// Gets or sets the list of returned facets. This may return less than the Count if the 'max' limit is specified.
        /// </summary>
        /// <value>The list of returned facets.</value>        
        [JsonProperty("result", Required = Required.AllowNull)]
        [DataMember(Name = "result")]
        public List<Facet> Results { get; set; }
    }   
}
