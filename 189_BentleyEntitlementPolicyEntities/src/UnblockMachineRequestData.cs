/*
 * Names the machines to unblock for one ultimate, country and product feature. Its first four
 * fields use the same JSON names and protobuf tags as DeniedMachines, so they line up with a
 * denied-machines record.
 */
using Bentley.SelectServer.SES.ApiContracts;
using Bentley.SES.ApiContracts.Core;
using Newtonsoft.Json;
using ProtoBuf;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [ProtoContract]
    [DataContract]
    public class UnblockMachineRequestData
    {
        public UnblockMachineRequestData(){}

        /// <summary>
        /// Copies the ultimate and product identifiers as DeniedMachines does but builds no cache
        /// or partition key. A null machine list becomes empty, and a null ultimate or product
        /// throws.
        /// </summary>
        public UnblockMachineRequestData(Ultimate ultimate, Product product, List<string> machineNames)
        {
            this.UltimateId = ultimate.SapId;
            this.CountryISO = ultimate.CountryIso;
            this.ProductId = product.Id;
            this.FeatureString = product.FeatureString;
            this.MachineNames = machineNames ?? new List<string>();
        }

        [JsonProperty(PropertyName = "ultID")]
        [DataMember]
        [ProtoMember(1)]
        public long UltimateId { get; set; }

        [JsonProperty(PropertyName = "cntrIso")]
        [DataMember]
        [ProtoMember(2)]
        public string CountryISO { get; set; }

        [JsonProperty(PropertyName = "prdId")]
        [DataMember]
        [ProtoMember(3)]
        public int ProductId { get; set; }

        [JsonProperty(PropertyName = "fStr")]
        [DataMember]
        [ProtoMember(4)]
        public string FeatureString { get; set; }

        /// <summary>
        /// Tag 5 holds plain machine names, where DeniedMachines uses tag 7 for full entries.
        /// </summary>
        [JsonProperty(PropertyName = "mchNames")]
        [DataMember]
        [ProtoMember(5)]
        public List<string> MachineNames { get; set; }

    }
}
