/*
 * One client setting as a name and value pair. The name must be present and non-null, while
 * Required.AllowNull lets the value be null but still requires its key to appear.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.ClientSettings
{
    [DataContract]
    public class ClientSettingResult
    {
        [JsonProperty("SettingName", Required = Required.Always)]
        [DataMember(Name = "SettingName")]
        public string SettingName { get; set; }

        [JsonProperty("SettingValue", Required = Required.AllowNull)]
        [DataMember(Name = "SettingValue")]
        public string SettingValue { get; set; }
    }
}
