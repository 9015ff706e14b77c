using System;
using ApiContracts.AccessKey;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;


namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    /// <summary>
    /// Generic response to Web API HTTP Get request using Access Key
    /// </summary>
    [DataContract]
    public class AccessKeyResponse<T>
    {
        /// <summary>
        /// Gets the result of the request.
        /// </summary>
        [JsonProperty("result", Required = Required.AllowNull)]
        [DataMember(Name = "result")]
        public T Result;

        /// <summary>
        /// Gets the status message from the request.
        /// </summary>
        [JsonProperty("msg", Required = Required.AllowNull)]
        [DataMember(Name = "msg")]
        public string Message;

        /// <summary>
        /// Gets the id of the request.
        /// </summary>
        [JsonProperty("reqID", Required = Required.AllowNull)]
        [DataMember(Name = "reqID")]
        public Guid RequestId;

        /// <summary>
        /// Gets the AccessKe Status of the request.
        /// </summary>
        [JsonProperty("keyStatus", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "keyStatus")]
        public AccessKeyStatus AccessKeyStatus { get; set; }

        /// <summary>
        /// Initializes a new instance of the AccessKeyResponse class.
        /// </summary>
        public AccessKeyResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the AccessKeyResponse class for the specified response.
        /// This consttuctor sets the Access Key status to valid, as it not passed in the constructor parameters
        /// </summary>
        /// <param name="result">The response to the request.</param>
        /// <param name="activityId">The actvity identifier of the request.</param>
        public AccessKeyResponse(T result, Guid activityId)
        {
            // The status is forced to Valid because this constructor has no status parameter; use
            // the parameterless constructor and set AccessKeyStatus when the key is not valid.
            this.AccessKeyStatus = AccessKeyStatus.Valid;
            // The activity id becomes the request id, so callers can match the response to the
            // request that produced it.
            this.RequestId = activityId;
            this.Message = "Access Key Valid. Check Result property for response object";
            // Result is stored as given, with no null check; "result" is marked AllowNull, so a
            // null result still serializes.
            this.Result = result;
        }
    }
}
