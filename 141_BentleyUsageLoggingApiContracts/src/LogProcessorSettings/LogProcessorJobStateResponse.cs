/*
 * Extends the common API response with the job state, serialized as a string under jobState.
 */
using Bentley.UsageLogging.ApiContracts.Common;

using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    [DataContract]
    public class LogProcessorJobStateResponse : ApiResponseBase<ApiResponseStatus>
    {
        /// <summary>
        /// Because this is a string, values outside the jobState enum still deserialize.
        /// </summary>
        [DataMember(Name = "jobState")]
        [JsonProperty(PropertyName = "jobState")]
        public string JobState { get; set; }
    }
}
