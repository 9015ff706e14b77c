using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Posting
{
    /// <summary>
    /// A Data Contract for capturing bad (and rejected) data in a usage log posting
    /// </summary>
    [DataContract]
    public class BadData
    {
        /// <summary>
        /// The Usage ID for the bad data. If a usage ID is not provided, the ID cannot be determined and an
        /// empty GUID should be provided
        /// </summary>
        [DataMember(Name = "usageId")]
        [JsonProperty("usageId", Required = Required.Default)]
        public Guid UsageId { get; set; }

        /// <summary>
        /// Information about the bad data
        /// </summary>
        [DataMember(Name = "msg")]
        [JsonProperty("msg", Required = Required.Default)]
        public string Message { get; set; }
    }
}
