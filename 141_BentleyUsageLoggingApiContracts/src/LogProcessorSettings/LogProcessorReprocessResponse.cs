/*
 * Extends the common API response with an optional job identifier under jobID.
 */
using Bentley.UsageLogging.ApiContracts.Common;

using System;
using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.LogProcessorSettings
{
    [DataContract]
    public class LogProcessorReprocessResponse : ApiResponseBase<ApiResponseStatus>
    {
        /// <summary>
        /// Because the type is nullable, a response without a job id deserializes with JobId set to
        /// null.
        /// </summary>
        [DataMember(Name = "jobID")]
        [JsonProperty(PropertyName = "jobID")]
        public Guid? JobId { get; set; }
    }
}
