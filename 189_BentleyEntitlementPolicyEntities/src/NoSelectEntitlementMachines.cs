/*
 * Serializable record that nests Machine entries, keyed by the same four fields the delete request
 * carries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Bentley.Entitlement.PolicyEntities
{
    public class NoSelectEntitlementMachines
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }
        /// <summary>
        /// The attribute maps this property to the JSON key _partitionKey instead of PartitionKey.
        /// </summary>
        [JsonProperty(PropertyName = "_partitionKey")]
        public string PartitionKey { get; set; }
        public string UltimateSAPId { get; set; }
        public string CountryISO { get; set; }
        public int ProductId { get; set; }
        public string FeatureString { get; set; }
        public int QuantityOwned { get; set; }
        public List<Machine> Machines { get; set; }
    }
}
