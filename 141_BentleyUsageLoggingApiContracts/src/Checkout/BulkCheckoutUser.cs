/*
 * Identifies one target of a bulk checkout by machine name ("hID") and user ID ("imsID"). Json.NET
 * requires both to be present and non-null.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    [DataContract]
    [KnownType(typeof(BulkCheckoutUser))]
    public class BulkCheckoutUser
    {
        [JsonProperty("hID", Required = Required.Always)]
        [DataMember]
        public string MachineName { get; set; }

        [JsonProperty("imsID", Required = Required.Always)]
        [DataMember]
        public string UserId { get; set; }
    }
}
