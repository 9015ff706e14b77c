/*
 * Body for changing one setting's value. Json.NET rejects it unless "SettingValue" is present and
 * non-null.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.ClientSettings
{
    [DataContract]
    public class EditClientSettingRequest
    {
        [JsonProperty("SettingValue", Required = Required.Always)]
        [DataMember(Name = "SettingValue")]
        public string SettingValue { get; set; }
    }
}
