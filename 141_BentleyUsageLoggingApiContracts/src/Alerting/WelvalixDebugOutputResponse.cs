using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    /// <summary>
    /// Represents an Asynchronous Debug file Upload response.
    /// </summary>
    [DataContract]
    public class WelvalixDebugOutputResponse : IWelvalixDebugOutputResponse
    {
        /// <summary>
        /// Gets the status of the debug session.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public WelvalixDebugOutputResponseStatus Status { get; set; }

        /// <summary>
        /// Gets the last modified date and time in UTC.
        /// </summary>
        [JsonProperty("lmtUtc", Required = Required.AllowNull)]
        [DataMember(Name = "lmtUtc")]
        public string LastModifiedTimeUtc { get; set; }

        /// <summary>
        /// Gets the name of the debug log file.
        /// </summary>
        [JsonProperty("blobFile", Required = Required.AllowNull)]
        [DataMember(Name = "blobFile")]
        public string BlobFile { get; set; }

        /// <summary>
        /// Gets the Message from the server
        /// </summary>
        [JsonProperty("msg")]
        [DataMember(Name = "msg")]
        public string Message { get; set; }
    }
}
