/*
 * Describes one product record keyed by partition key and row key, with its IDs, display name, app
 * type, brand and licensing flags. As with the other contracts, [DataContract] limits both
 * serializers to members carrying [DataMember] or [JsonProperty], so Description, ELS and
 * IgnoreCountdown are left out of JSON and data contract output.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [Serializable]
    [DataContract]
    public class ProductsTableResponse
    {
        public ProductsTableResponse()
        {
        }

        /// <summary>
        /// Sets only the keys; every other property keeps its default until assigned, while the
        /// parameterless constructor above lets deserializers create an empty instance.
        /// </summary>
        public ProductsTableResponse(string partitionkey, string rowkey)
        {
            PartitionKey = partitionkey;
            RowKey = rowkey;
        }

        [JsonProperty]
        [DataMember]
        public string PartitionKey { get; set; }

        [JsonProperty]
        [DataMember]
        public string RowKey { get; set; }

        [JsonProperty]
        [DataMember]
        public string AppType { get; set; }

        public string Description { get; set; }

        [JsonProperty]
        [DataMember]
        public string DisplayName { get; set; }

        public int ELS { get; set; }

        public int IgnoreCountdown { get; set; }

        [JsonProperty]
        [DataMember]
        public int ProductID { get; set; }

        [JsonProperty]
        [DataMember]
        public int ProductLineID { get; set; }

        [JsonProperty]
        [DataMember]
        public int RequiresCheckout { get; set; }

        [JsonProperty]
        [DataMember]
        public Boolean IsFree { get; set; }

        [JsonProperty]
        [DataMember]
        public int UniversalClient { get; set; }

        [JsonProperty]
        [DataMember]
        public string AppTypeName { get; set; }

        [JsonProperty]
        [DataMember]
        public string MachineAgnosticKeys { get; set; }

        [JsonProperty]
        [DataMember]
        public string RequiresMachineRegistration { get; set; }

        [JsonProperty]
        [DataMember]
        public string Brand { get; set; }

        /// <summary>
        /// Not required in JSON; when the property is absent, Populate assigns the DefaultValue
        /// false, which matches the bool default.
        /// </summary>
        [DefaultValue(false)]
        [JsonProperty(Required = Required.Default, DefaultValueHandling = DefaultValueHandling.Populate)]
        [DataMember]
        public bool CappedPractitioner { get; set; }
    }
}
