using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Posting
{
    /// <summary>
    /// A Data Contract for providing a feature usage log entry
    /// </summary>
    [DataContract]
    public class FeatureLogEntry : UsageLogEntry, IFeatureLogEntry
    {
        /// <summary>
        /// Unique identifier for the product feature
        /// </summary>
        [DataMember(Name = "ftrID")]
        [JsonProperty("ftrID",Required = Required.Default)]
        public Guid FeatureId { get; set; }

        /// <summary>
        /// Start date of the feature usage
        /// </summary>
        [DataMember(Name = "sDateZ")]
        [JsonProperty("sDateZ",Required = Required.Default)]
        public DateTime StartDateZ { get; set; }

        /// <summary>
        /// End data of the feature usage (if provided, otherwise defaults to the start date)
        /// </summary>
        [DataMember(Name = "eDateZ")]
        [JsonProperty("eDateZ",Required = Required.Default)]
        public DateTime EndDateZ { get; set; }

        /// <summary>
        /// A collection of user defined data name-value attribute pairs (in the form of OCCI log file name-value attributes)
        /// </summary>
        [DataMember(Name = "uData")]
        [JsonProperty("uData",Required = Required.Default)]
        public IList<FeatureLogEntryAttribute> UserData { get; set; }

        /// <summary>
        /// A flag indicating if the feature is chargeable and should be recorded in a licensing log
        /// (only applicable to usage types that are [feature], [occasional], or [alc])
        /// </summary>
        [DataMember(Name = "chrg")]
        [JsonProperty("chrg",Required = Required.Default)]
        public bool IsChargeable { get; set; }
    }

    /// <summary>
    /// A Data Contract for capturing a user defined written to a feature usage log
    /// </summary>
    [DataContract]
    public class FeatureLogEntryAttribute
    {
        /// <summary>
        /// The user defined attribute name
        /// </summary>
        [DataMember(Name = "name")]
        [JsonProperty("name",Required = Required.Always)]
        public string Name { get; set; }

        /// <summary>
        /// The user defined attribute value (in string form - will be treated as binary data to be compressed and hashed 
        /// and not interpreted any other way)
        /// </summary>
        [DataMember(Name = "value")]
        [JsonProperty("value",Required = Required.Always)]
        public string Value { get; set; }
    }
}
