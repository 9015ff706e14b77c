/*
 * Extends WebApiResult with a UrlEncodedToken and an ActivityId for paged results; Serializable
 * also allows runtime serialization.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Common
{
    [Serializable]
    [DataContract]
    public class PagingWebApiResult<T> : WebApiResult<T>
    {
        [JsonProperty]
        [DataMember]
        public string UrlEncodedToken { get; set; }

        [JsonProperty]
        [DataMember]
        public Guid ActivityId { get; set; }
    }
}
