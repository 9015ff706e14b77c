/*
 * Adds a UrlEncodedToken string to the typed response envelope for paged replies.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Common
{
    public class PagingApiResponseResult<TResult, TStatus> : ApiResponseResult<TResult, TStatus>
    {
        /// <summary>
        /// A bare JsonProperty keeps the C# name and leaves the token optional.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public string UrlEncodedToken { get; set; }
    }
}
