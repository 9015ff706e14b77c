/*
 * Check-in made on another user's behalf. It adds a required "onBehalfOfUserId" to the inherited
 * check-in fields.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    [DataContract]
    public class CheckinOnBehalfOfRequest : CheckinRequest
    {
        [JsonProperty("onBehalfOfUserId", Required = Required.Always)]
        public string OnBehalfOfUserId { get; set; }
    }
}
