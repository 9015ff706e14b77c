/*
 * Adds a required "Key" string to the fields inherited from ClientFailSafeRequest.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.ClientSettings
{
    [DataContract]
    public class ClientFailSafeResponse : ClientFailSafeRequest
    {
        [JsonProperty("Key", Required = Required.Always)]
        [DataMember(Name = "Key")]
        public string Key { get; set; }
    }
}
