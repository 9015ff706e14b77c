using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// POCO for SearchApiResponse that is common to both Entitlement and Checkin API properties; Also, used by SearchData and TermData
    /// </summary>
    public class SearchApiResponse<TResult> : ApiResponse<TResult>
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public SearchApiResponse()
        {
            // Starts non-null so callers can add facets without a null check, although the JSON
            // contract still accepts null.
            this.Facets = new System.Collections.Generic.List<FacetResults>();
        }


        /// <summary>
        /// Count
        /// </summary>
        [DataMember(Name = "cnt")]
        [JsonProperty("cnt", Required = Required.Always)]
        public int Count { get; set; }

        /// <summary>
        /// facets
        /// </summary>
        [DataMember(Name = "facets")]
        [JsonProperty("facets", Required = Required.AllowNull)]
        public System.Collections.Generic.List<FacetResults> Facets { get; set; }

    }
}
