/*
 * Wraps a typed result set with a status, an optional message, a query time and a request
 * identifier. Json.NET and DataContract serialization share the same short JSON keys.
 */
using System.Collections.Generic;

using Bentley.UsageLogging.ApiContracts.Common;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using System;
using System.Runtime.Serialization;

namespace Bentley.UsageLogging.ApiContracts.Reporting
{
    [DataContract]
    public class UsageRewardsResponse<T> : IUsagRewardsResponse<T>
    {
        /// <summary>
        /// Status is written as its enum name, not as a number.
        /// </summary>
        [DataMember(Name = "status")]
        [JsonProperty(PropertyName = "status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ApiResponseStatus Status { get; set; }

        [DataMember(Name = "msg")]
        [JsonProperty(PropertyName = "msg", Required = Required.Default)]
        public string Message { get; set; }

        /// <summary>
        /// msg and time may be absent, and time then stays 0; status, reqID and results must be
        /// present or Json.NET throws.
        /// </summary>
        [DataMember(Name = "time")]
        [JsonProperty(PropertyName = "time", Required = Required.Default)]
        public long QueryTime { get; set; }

        [DataMember(Name = "reqID")]
        [JsonProperty(PropertyName = "reqID", Required = Required.Always)]
        public Guid RequestId { get; set; }

        [DataMember(Name = "results")]
        [JsonProperty(PropertyName = "results", Required = Required.Always)]
        public IEnumerable<T> QueryResults { get; set; }
    }
}
