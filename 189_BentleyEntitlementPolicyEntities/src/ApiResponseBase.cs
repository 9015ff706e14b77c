using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.Entitlement.PolicyEntities
{

    /// <summary>
    /// Base class that provides common fields for api responses
    /// </summary>
    public abstract class ApiResponseBase<TStatus>
    {
        /// <summary>
        /// Status of the api response.
        /// </summary>        
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public TStatus Status { get; set; }

        /// <summary>
        /// Any extra information about response. To provide any human understandable error messages to the user.
        /// Should be ignored during processing or conversions. This properties value may change from time to time. Do not write automation for this field.
        /// </summary>
        [JsonProperty("msg", Required = Required.Default)]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        /// <summary>
        /// Request Identifier that is created by the api. This can be used to locate all incoming requests
        /// </summary>
        [JsonProperty("reqId", Required = Required.Always)]
        [DataMember(Name = "reqId")]
        public Guid RequestId { get; set; }
    }
}
