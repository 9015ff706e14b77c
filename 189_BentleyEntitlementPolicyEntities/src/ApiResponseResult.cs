using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// Contains the result of an api response
    /// </summary>
    public class ApiResponseResult<TResult, TStatus> : ApiResponseBase<TStatus>
    {
        /// <summary>
        /// Contains the result of an api response
        /// </summary>
        [JsonProperty("result", Required = Required.AllowNull)]
        [DataMember(Name = "result")]
        public TResult Result { get; set; }
    }
}
