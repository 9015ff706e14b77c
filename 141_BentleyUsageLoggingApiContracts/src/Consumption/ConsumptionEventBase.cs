using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.Consumption
{
    /// <summary>
    /// Common fields for all consumption events. Only members with [JsonProperty] are named here,
    /// so Json.NET decides the wire form.
    /// </summary>
    [DataContract]
    public class ConsumptionEventBase
    {
        private const int DefaultLogVersion = 1;

        /// <summary>
        /// An Id for the current operation. Differentiates the invocations of reserve and commit consumption api
        /// </summary>
        [JsonProperty]
        [Required]
        public Guid TransactionId { get; set; }

        /// <summary>
        /// the contract version
        /// </summary>
        [JsonProperty]
        [DefaultValue(DefaultLogVersion)]
        public int SchemaVersion { get; set; }

        /// <summary>
        /// A string for Bentley Internal tracking of Service Delivery, Quality and Usage (e.g., ProjectWiseMark, IndexType). Optional
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        public string FeatureString { get; set; } = "";
    }

    /// <summary>
    /// Base for events reported on behalf of a user and an ultimate site.
    /// </summary>
    [DataContract]
    public class FirstPartyConsumptionEventBase : ConsumptionEventBase
    {
        /// <summary>
        /// The Id for the user that the event applies to.
        /// </summary>
        [JsonProperty]
        [Required]
        public Guid ImsUserId { get; set; }

        /// <summary>
        /// The Ultimate Site Id which the consumption is being reported for
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        [Required]
        public long UltimateId { get; set; }

        /// <summary>
        /// Ultimate’s Country ISO code used when reserving consumption
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        [Required]
        public string UsageCountryIso { get; set; }

    }

    /// <summary>
    /// Base for events reported by a client, not by a user or site.
    /// </summary>
    [DataContract]
    public class ThirdPartyConsumptionEventBase : ConsumptionEventBase
    {
        /// <summary>
        /// The client Id for Activity that the event applies to.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public string ClientId { get; set; }
    }
}
