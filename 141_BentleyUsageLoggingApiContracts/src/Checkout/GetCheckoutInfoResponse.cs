using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Response class for Get Checkout Info method
    /// </summary>
    [DataContract]
    public class GetCheckoutInfoResponse : ApiResponseBase<ApiResponseStatus>
    {
        /// <summary>
        /// Gets the result of the request.
        /// </summary>
        [JsonProperty("checkoutInformation")]
        [DataMember(Name = "checkoutInformation")]
        public CheckoutInformationSSResponse Result { get; set; }
    }
}
