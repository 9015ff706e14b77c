using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Consumption
{
    /// <summary>
    /// One named input to an estimation formula. Value is always sent as a string, and Type says
    /// how to read it.
    /// </summary>
    [DataContract]
    public class EstimateParameters
    {
        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Value { get; set; }

        /// <summary>
        /// Sent as the enum name ("String", "Number", "Boolean"), not as a number. Renaming a
        /// member changes the wire value.
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public ParameterType Type { get; set; }

        public enum ParameterType
        {
            String,
            Number,
            Boolean
        }
    }

    /// <summary>
    /// Base class for Reserve and Commit consumption events.
    /// </summary>
    [DataContract]
    public class ConsumptionMetricBase
    {
        /// <summary>
        /// The Unit name of the consumption activity.
        /// </summary>
        [JsonProperty]
        public string ValueUnit { get; set; }

        /// <summary>
        /// Metric Id (internal code) units are logged against
        /// Trust: ULAS 2.0 supports this Id, so long the metric can be mapped
        /// </summary>
        [JsonProperty]
        public System.Guid MetricId { get; set; }
    }

    /// <summary>
    /// The committed amount for one metric. MetricId and ValueUnit come from ConsumptionMetricBase.
    /// </summary>
    [DataContract]
    public class CommitConsumptionMetric : ConsumptionMetricBase
    {
        /// <summary>
        /// The final total consumption in [var]. This gets committed.
        /// </summary>
        [JsonProperty]
        [Required]
        public float ActualValue { get; set; }

        /// <summary>
        /// The Commit [var] to [unit]  estimation formula parameters. The Value Expression is captured in [id] and [version]
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [Required]
        public List<EstimateParameters> Parameters { get; set; } = new List<EstimateParameters>();
    }

    /// <summary>
    /// The reserved estimate for one metric.
    /// </summary>
    [DataContract]
    public class ReserveConsumptionMetric : ConsumptionMetricBase
    {
        /// <summary>
        /// The estimated total consumption in [var]
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [Required]
        public float EstimatedValue { get; set; }

        /// <summary>
        /// The Consumption [var] to [unit]  estimation formula parameters. The Value Expression is captured in [id] and [version]
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [Required]
        public List<EstimateParameters> Parameters { get; set; } = new List<EstimateParameters>();
    }
}
