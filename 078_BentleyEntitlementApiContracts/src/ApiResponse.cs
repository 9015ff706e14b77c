/*
 * Wraps any result type with a request id, a message and a success flag. When reading JSON, reqId
 * and success must be present and non-null, while result and msg must be present but may be null.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts
{
    public class ApiResponse<TResult>
    {
        [JsonProperty("result", Required = Required.AllowNull)]
        [DataMember(Name = "result")]
        public TResult Result { get; set; }
        
        [JsonProperty("reqId", Required = Required.Always)]
        [DataMember(Name = "reqId")]
        public Guid RequestId { get; set; }

        [JsonProperty("msg", Required = Required.AllowNull)]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        [JsonProperty("success", Required = Required.Always)]
        [DataMember(Name = "success")]
        public bool Successful { get; set; }
    }
}
