/*
 * Extends the generic web API result with a URL-encoded token and an activity GUID, serialized by
 * both Json.NET and data contract serializers.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Common
{
    [Serializable]
    [DataContract]
    public class PagingApiResultResponse<T> : WebApiResult<T>
    {
        /// <summary>
        /// Both attributes are needed, so each serializer includes the property.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public string UrlEncodedToken { get; set; }

        [JsonProperty]
        [DataMember]
        public Guid ActivityId { get; set; }
    }
}
