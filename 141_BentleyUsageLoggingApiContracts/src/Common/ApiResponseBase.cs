/*
 * Shared reply envelope holding a status of a caller-chosen type, an optional message and a
 * request id; subclasses add their own payload fields beside these three.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Common
{
    public abstract class ApiResponseBase<TStatus>
    {
        /// <summary>
        /// StringEnumConverter writes an enum status by its name instead of its number; status and
        /// reqID must both be present when reading.
        /// </summary>
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        [DataMember(Name = "status")]
        public TStatus Status { get; set; }

        [JsonProperty("msg", Required = Required.Default)]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        [JsonProperty("reqID", Required = Required.Always)]
        [DataMember(Name = "reqID")]
        public Guid RequestId { get; set; }
    }
}
