/*
 * Shapes machine data for JSON responses: a list of restricted machines with the number of allowed
 * machines, and a per-product record comparing allowed and restricted machine counts for a
 * country.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    public class MachinesResponse
    {
        public MachinesResponse() { }

        /// <summary>
        /// A null list becomes an empty Machines list rather than null. Each restricted machine is
        /// wrapped in a MachineResponse, keeping the input order.
        /// </summary>
        public MachinesResponse(List<RestrictedMachine> restrictedMachines, int allowedMachines)
        {
            this.Machines = (restrictedMachines ?? new List<RestrictedMachine>()).Select(restrcitedMachine => new MachineResponse(restrcitedMachine))
                                                                                 .ToList();
            this.AllowedMachines = allowedMachines;
        }

        [JsonProperty(PropertyName = "machines")]
        public List<MachineResponse> Machines { get; set; }

        [JsonProperty(PropertyName = "allowedMachines")]
        public int AllowedMachines { get; set; }
    }

    /// <summary>
    /// Reports, for one product feature and country, how many machines are allowed against how many
    /// are restricted.
    /// </summary>
    public class NoSelectEntitlement
    {
        public NoSelectEntitlement() { }

        [JsonProperty(PropertyName = "prdId")]
        [DataMember]
        public int ProductId { get; set; }

        [JsonProperty(PropertyName = "fStr")]
        [DataMember]
        public string FeatureString { get; set; }

        [JsonProperty(PropertyName = "prdName")]
        [DataMember]
        public string ProductName { get; set; }

        [JsonProperty(PropertyName = "cntrIso")]
        [DataMember]
        public string CountryISO { get; set; }

        [JsonProperty(PropertyName = "allowedMachines")]
        [DataMember]
        public int AllowedMachines { get; set; }

        [JsonProperty(PropertyName = "restrictedMachinesCount")]
        [DataMember]
        public int RestrictedMachinesCount { get; set; }
    }
}
