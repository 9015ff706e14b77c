using System.Collections.Generic;
using System.Runtime.Serialization;
using Bentley.Entitlement.ApiContracts.Search;
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Response class for Get Max Checkout Date for Product method
    /// </summary>
    [DataContract]
    public class GetMaxCheckoutDateForProductResponse : ApiResponseBase<ApiResponseStatus>
    {
        /// <summary>
        /// Gets the result of the request.
        /// </summary>
        [JsonProperty("productCheckoutInfo")]
        [DataMember(Name = "productCheckoutInfo")]
        public IEnumerable<ProductCheckoutInfo> Result { get; set; }
    }
}
