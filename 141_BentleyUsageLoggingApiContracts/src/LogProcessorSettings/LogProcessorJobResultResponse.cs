/*
 * Extends the common API response with the job result, serialized as a string under jobResult.
 */
using Bentley.UsageLogging.ApiContracts.Common;

using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    [DataContract]
    public class LogProcessorJobResultResponse : ApiResponseBase<ApiResponseStatus>
    {
        /// <summary>
        /// Because this is a plain string and not the jobResult enum, no enum parsing happens when
        /// it is read.
        /// </summary>
        [DataMember(Name = "jobResult")]
        [JsonProperty(PropertyName = "jobResult")]
        public string JobResult { get; set; }
    }
}
