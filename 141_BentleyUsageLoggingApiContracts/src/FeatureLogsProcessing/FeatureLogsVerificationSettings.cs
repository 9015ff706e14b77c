using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.FeatureLogsProcessing
{
    /// <summary>
    /// Holds only an optional verification hour, kept as a string.
    /// </summary>
    [DataContract, Serializable]
    public class FeatureLogsVerificationSettings
    {
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "VerificationHour")]
        public string VerificationHour { get; set; }
    }

    /// <summary>
    /// The Status enum is written as its name rather than its number, and a missing status fails
    /// deserialization.
    /// </summary>
    [DataContract]
    public class FeatureLogVerificationResponse : IFeatureLogVerificationResponse
    {
        /// <summary>
        /// Status of executed job
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        [DataMember(Name = "status")]
        public FeatureLogVerificationStatus Status { get; set; }

        /// <summary>
        /// Details status message of executed job
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember(Name = "msg")]
        public string Message { get; set; }
    }

    /// <summary>
    /// A class used as a base type, not an interface. Its members are private, so they add nothing
    /// visible to the derived response or to its serialized form.
    /// </summary>
    public class IFeatureLogVerificationResponse
    {
        /// <summary>
        /// Status of executed job
        /// </summary>
        private FeatureLogVerificationStatus Status { get; set; }

        /// <summary>
        /// Details status message of executed job
        /// </summary>
        private string Message { get; set; }

        public IFeatureLogVerificationResponse() { }
    }
}
