/*
 * Real-time usage report for one ultimate and country: a status written by name, an optional
 * message, the request id and a sequence of per-product usage records. Status is the only property
 * marked required on the response; the others use Json.NET's default handling. Each
 * RealTimeUsageRecord requires the product id, the in-use and notify counts, the notify flag and
 * the licenses text. It also requires prdName, alert and fstr to be present, but lets them be
 * null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    [DataContract]
    [KnownType(typeof(RealTimeUsageRecord))]
    public class RealtimeReportUsageByUltimateCountryResponse : IRealtimeReportUsageByUltimateCountryResponse<RealTimeUsageRecord>
    {
        [JsonProperty("status", Required = Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember(Name = "status")]
        public RealtimeReportUsageResponseStatus Status { get; set; }

        [JsonProperty("msg")]
        [DataMember(Name = "msg")]
        public string Message { get; set; }

        [JsonProperty("reqID")]
        [DataMember(Name = "reqID")]
        public Guid RequestId { get; set; }

        [JsonProperty("ultID")]
        [DataMember(Name = "ultID")]
        public long UltimateId { get; set; }

        [JsonProperty("country")]
        [DataMember(Name = "country")]
        public string CountryISO { get; set; }

        [JsonProperty("results")]
        [DataMember(Name = "results")]
        public IEnumerable<RealTimeUsageRecord> Results { get; set; }
    }

    [DataContract]
    public class RealTimeUsageRecord : IRealTimeUsageRecord
    {
        [JsonProperty("prdid", Required = Required.Always)]
        [DataMember(Name = "prdid")]
        public int ProductId { get; set; }

        [JsonProperty("prdName", Required = Required.AllowNull)]
        [DataMember(Name = "prdName")]
        public string ProductName { get; set; }

        /// <summary>
        /// The wire names here start with capitals, unlike most other names in these contracts.
        /// </summary>
        [JsonProperty("InUse", Required = Required.Always)]
        [DataMember(Name = "InUse")]
        public int InUse { get; set; }

        [JsonProperty("Notify", Required = Required.Always)]
        [DataMember(Name = "Notify")]
        public int Notify { get; set; }

        [JsonProperty("alert", Required = Required.AllowNull)]
        [DataMember(Name = "alert")]
        public string Alert { get; set; }

        [JsonProperty("NotifyEnabled", Required = Required.Always)]
        [DataMember(Name = "NotifyEnabled")]
        public bool NotifyEnabled
        {
            get; set;
        }

        /// <summary>
        /// Licenses is carried as text, not as a number, and must be present and non-null.
        /// </summary>
        [JsonProperty("Licenses", Required = Required.Always)]
        [DataMember(Name = "Licenses")]
        public string Licenses
        {
            get; set;
        }

        [JsonProperty("fstr", Required = Required.AllowNull)]
        [DataMember(Name = "fstr")]
        public string FeatureString
        {
            get; set;
        }
    }
}
