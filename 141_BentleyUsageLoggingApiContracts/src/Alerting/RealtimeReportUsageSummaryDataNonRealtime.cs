/*
 * Summary data for a real-time report, grouping named numeric values into donut and table sets for
 * one BuddiRegion. No names are given, so both serializers use the C# property names.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    [DataContract]
    [KnownType(typeof(RealtimeSummaryData))]
    public class RealtimeSummaryData
    {
        [JsonProperty]
        [DataMember]
        public int BuddiRegion { get; set; }

        [JsonProperty]
        [DataMember]
        public SummaryData[] DonutData { get; set; }

        [JsonProperty]
        [DataMember]
        public SummaryData[] TableData { get; set; }
    }

    [DataContract]
    [KnownType(typeof(SummaryData))]
    public class SummaryData
    {
        [JsonProperty]
        [DataMember]
        public string Name { get; set; }

        [JsonProperty]
        [DataMember]
        public double Value { get; set; }

        /// <summary>
        /// Optional on input; DefaultValue records an empty string as the default, which Json.NET
        /// consults only when DefaultValueHandling asks it to.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [DataMember]
        [DefaultValue("")]
        public string Id { get; set; }
    }
}
