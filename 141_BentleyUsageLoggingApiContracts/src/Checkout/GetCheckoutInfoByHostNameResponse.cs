using System.Collections.Generic;
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Response class for Get Checkout Info by Host Name method
    /// </summary>
    [DataContract]
    public class GetCheckoutInfoByHostNameResponse : ApiResponseBase<ApiResponseStatus>
    {
        /// <summary>
        /// Gets the result of the request.
        /// </summary>
        [JsonProperty("checkoutInformation")]
        [DataMember(Name = "checkoutInformation")]
        public IEnumerable<CheckoutInformationSSResponse> Result { get; set; }
    }
}
