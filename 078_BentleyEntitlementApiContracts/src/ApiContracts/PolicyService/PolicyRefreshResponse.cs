/*
 * Pairs a request payload with its response under the JSON names reqData and response; both keys
 * must appear but may be null.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ApiContracts.PolicyService
{
    /// <summary>
    /// IActionResult and RefreshPolicyRequestData are type parameters here, so callers choose both
    /// types.
    /// </summary>
    public class PolicyRefreshResponse<IActionResult, RefreshPolicyRequestData>
    {
        [JsonProperty("reqData", Required = Required.AllowNull)]
        [DataMember(Name = "reqData")]
        public RefreshPolicyRequestData RequestData { get; set; }

        [JsonProperty("response", Required = Required.AllowNull)]
        [DataMember(Name = "response")]
        public IActionResult Response { get; set; }
    }
}
