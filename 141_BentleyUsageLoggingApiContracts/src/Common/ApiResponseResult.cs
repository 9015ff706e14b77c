/*
 * Adds a typed result field to the shared response envelope.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Common
{
    public partial class ApiResponseResult<TResult, TStatus> : ApiResponseBase<TStatus>
    {
        /// <summary>
        /// AllowNull means the result key must be present, but its value may be null.
        /// </summary>
        [JsonProperty("result", Required = Required.AllowNull)]
        [DataMember(Name = "result")]
        public TResult Result { get; set; }
    }
}
