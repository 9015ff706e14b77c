/*
 * Extends the generic WebApiResult response with a URL-encoded token string.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{ 
    [DataContract]
    [Serializable]
    public class InfoServiceResultResponse<T> : WebApiResult<T>
    {
        /// <summary>
        /// Because the class is marked DataContract, a member is serialized only if it is marked
        /// like this one.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public string UrlEncodedToken { get; set; }
    }
}
