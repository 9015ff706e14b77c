/*
 * Wraps a single ClientSettingResult under "clientSetting" next to the fields inherited from
 * ApiResponse. The setting is optional and may be null.
 */
using System.Runtime.Serialization;
using Bentley.UsageLogging.ApiContracts.Common;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.ClientSettings
{
    [DataContract]
    public class SingleClientSettingResponse : ApiResponse
    {
        [JsonProperty("clientSetting")]
        [DataMember(Name = "clientSetting")]
        public ClientSettingResult ClientSetting { get; set; }
    }
}
