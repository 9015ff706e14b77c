/*
 * Reply to an available usage request, giving a status, current and maximum counts, an alert mode
 * and the request id. StringEnumConverter writes both enums as their member names rather than as
 * numbers.
 */
using System;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    [DataContract]
    public class AvailableUsageResponse : IAvailableUsageResponse
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public AvailableUsageResponseStatus Status { get; set; }

        [JsonProperty("curCnt", Required = Required.Always)]
        [DataMember(Name = "curCnt")]
        public int CurrentCount { get; set; }

        [JsonProperty("maxCnt", Required = Required.Always)]
        [DataMember(Name = "maxCnt")]
        public int MaxCount { get; set; }

        [JsonProperty("alert", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "alert")]
        public AvailableUsageResponseAlertMode AlertMode { get; set; }

        /// <summary>
        /// Only the message may be absent; every other property is required on input.
        /// </summary>
        [JsonProperty("msg", Required = Required.Default)]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        [JsonProperty("reqID", Required = Required.Always)]
        [DataMember(Name = "reqID")]
        public Guid RequestId { get; set; }
    }
}
