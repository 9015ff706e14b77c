using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    /// <summary>
    /// Represents diagnostic information about an activity.
    /// </summary>
    [DataContract]
    [Serializable]
    public class ActivityDiagnosticInfo
    {
        /// <summary>
        /// The activity name
        /// </summary>
        [JsonProperty("ActivityName", Required = Required.Always)]
        [DataMember(Name="ActivityName")]
        public string ActivityName { get; set; }

        /// <summary>
        /// The ID of the user
        /// </summary>
        [JsonProperty("UserId", Required = Required.AllowNull)]
        [DataMember(Name = "UserId")]
        public Guid? UserId { get; set; }

        /// <summary>
        /// Start time of the activity
        /// </summary>
        [JsonProperty("StartTimeUtc", Required = Required.Always)]
        [DataMember(Name = "StartTimeUtc")]
        public DateTime StartTimeUtc { get; set; }

        /// <summary>
        /// End time of the activity
        /// </summary>
        [JsonProperty("EndTimeUtc", Required = Required.Always)]
        [DataMember(Name = "EndTimeUtc")]
        public DateTime EndTimeUtc { get; set; }

        /// <summary>
        /// Buddi region used for the request
        /// </summary>
        [JsonProperty("BuddiRegion", Required = Required.AllowNull)]
        [DataMember(Name = "BuddiRegion")]
        public int? BuddiRegion { get; set; }

        /// <summary>
        /// The Id of the server activity
        /// </summary>
        [JsonProperty("ServerActivityId", Required = Required.AllowNull)]
        [DataMember(Name = "ServerActivityId")]
        public Guid? ServerActivityId { get; set; }
    }
}
