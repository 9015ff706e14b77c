/*
 * Checkout placed on another user's behalf. Json.NET requires that user's ID under
 * "checkoutOnBehalfOfUserId", alongside the inherited checkout fields.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    [DataContract]
    public class CheckoutOnBehalfOfRequest : CheckoutRequest
    {
        [JsonProperty("checkoutOnBehalfOfUserId", Required = Required.Always)]
        [DataMember]
        public string OnBehalfOfUserId { get; set; }
    }
}
