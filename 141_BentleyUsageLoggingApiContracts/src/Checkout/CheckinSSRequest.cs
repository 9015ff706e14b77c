using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Checkout
{
    /// <summary>
    /// Neither member has DataMember, so this class carries data only through the Newtonsoft JSON
    /// names.
    /// </summary>
    [DataContract]
    public class CheckinSSRequest
    {
        /// <summary>
        /// Policy Id
        /// </summary>
        [JsonProperty("polID", Required = Required.Always)]
        public string PolicyId { get; set; }

        /// <summary>
        /// This is the Local Checkout date.
        /// </summary>
        [JsonProperty("lcDate", Required = Required.Always)]
        public string CurrentDateUtc { get; set; }
    }
}
