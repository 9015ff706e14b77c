/*
 * Holds the machines denied for one ultimate, country and product feature, serializable as JSON
 * with short property names, as a data contract and as protobuf. The full constructor copies
 * identifiers from the ultimate and product, then derives Id and PartitionKey from those copied
 * values, so the stored keys match what the static key builders give for the same inputs.
 * DeniedMachineResponse and DeniedMachinesResponse are a separate response shape for listing
 * denied machines.
 */
using Bentley.SelectServer.SES.ApiContracts;
using Bentley.SES.ApiContracts.Core;
using Newtonsoft.Json;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities
{
    [Serializable]
    [ProtoContract]
    [DataContract]
    public class DeniedMachines
    {
        public DeniedMachines() { }

        /// <summary>
        /// Fields are set before Id and PartitionKey because both key methods read the instance
        /// properties; reordering would build keys from defaults such as 0 and null. A null
        /// ultimate or product throws, while a null machine list becomes an empty one.
        /// </summary>
        public DeniedMachines(Ultimate ultimate, Bentley.SelectServer.SES.ApiContracts.Product product, List<DeniedMachine> deniedMachines)
        {
            this.UltimateId = ultimate.SapId;
            this.CountryISO = ultimate.CountryIso;
            this.ProductId = product.Id;
            this.FeatureString = product.FeatureString;
            this.Machines = deniedMachines ?? new List<DeniedMachine>();
            // Example: SapId 1001, CountryIso "US", product Id 7 and FeatureString "F1" give Id
            // "deniedmchns:1001$US$7$F1". Id is computed only here, so later property changes do
            // not update it.
            this.Id = this.GetCacheKey();
            this.PartitionKey = this.GetPartitionKey();
        }

        /// <summary>
        /// UltimateId through Machines use protobuf tags 1 to 7 and fixed JSON names. Changing a
        /// tag or a name stops earlier serialized data from reading back into these properties.
        /// </summary>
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

        [JsonProperty(PropertyName = "id")]
        [DataMember]
        [ProtoMember(5)]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "_partitionKey")]
        [DataMember]
        [ProtoMember(6)]
        public string PartitionKey { get; set; }

        [JsonProperty(PropertyName = "deniedMachines")]
        [DataMember]
        [ProtoMember(7)]
        public List<DeniedMachine> Machines { get; set; }

        /// <summary>
        /// The parts are joined with '$' after a fixed prefix. A null country or feature string is
        /// formatted as an empty segment.
        /// </summary>
        public static string GetCacheKey(long ultimateId, string countryIso, int productId, string featureString)
        {
            return string.Format("deniedmchns:{0}${1}${2}${3}", ultimateId, countryIso, productId, featureString);
        }

        /// <summary>
        /// Both overloads route through the four-part form, so keys built from entities, from raw
        /// values or from an instance agree.
        /// </summary>
        public static string GetCacheKey(Ultimate ultimate, Product product)
        {
            return GetCacheKey(ultimate.SapId, ultimate.CountryIso, product.Id, product.FeatureString);
        }

        public string GetCacheKey()
        {
            return GetCacheKey(this.UltimateId, this.CountryISO, this.ProductId, this.FeatureString);
        }

        /// <summary>
        /// Every product of one ultimate and country shares a partition key; the values above give
        /// "1001$US".
        /// </summary>
        public static string GetPartitionKey(long ultimateId, string countryIso)
        {
            return string.Format("{0}${1}", ultimateId, countryIso);
        }

        public static string GetPartitionKey(Ultimate ultimate)
        {
            return GetPartitionKey(ultimate.SapId, ultimate.CountryIso);
        }

        public string GetPartitionKey()
        {
            return GetPartitionKey(this.UltimateId, this.CountryISO);
        }

    }

    /// <summary>
    /// One denied machine entry: its name, when it was inserted, the user id and a version string.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [DataContract]
    public class DeniedMachine
    {
        public DeniedMachine() { }

        [JsonProperty(PropertyName = "mchName")]
        [DataMember]
        [ProtoMember(1)]
        public string MachineName { get; set; }

        [JsonProperty(PropertyName = "insrtdDateZ")]
        [DataMember]
        [ProtoMember(2)]
        public DateTime InsertedDateTime { get; set; }

        [JsonProperty(PropertyName = "userId")]
        [DataMember]
        [ProtoMember(3)]
        public Guid UserId { get; set; }

        [JsonProperty(PropertyName = "version")]
        [DataMember]
        [ProtoMember(4)]
        public string Version { get; set; }
    }

    /// <summary>
    /// Response form of a denied machine. It replaces UserId with Email and adds DeniedCount,
    /// leaves tag 3 unused and keeps Version on tag 4 as in DeniedMachine.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [DataContract]
    public class DeniedMachineResponse
    {
        public DeniedMachineResponse() { }

        [JsonProperty(PropertyName = "mchName")]
        [DataMember]
        [ProtoMember(1)]
        public string MachineName { get; set; }

        [JsonProperty(PropertyName = "insrtdDateZ")]
        [DataMember]
        [ProtoMember(2)]
        public DateTime InsertedDateTime { get; set; }

        [JsonProperty(PropertyName = "version")]
        [DataMember]
        [ProtoMember(4)]
        public string Version { get; set; }

        [JsonProperty(PropertyName = "email")]
        [DataMember]
        [ProtoMember(5)]
        public string Email { get; set; }
        
        [JsonProperty(PropertyName = "deniedCount")]
        [DataMember]
        [ProtoMember(6)]
        public int DeniedCount { get; set; }
    }

    /// <summary>
    /// Wraps the list under the JSON name "machines" with no data contract or protobuf attributes.
    /// The constructor stores the given list as is, including null.
    /// </summary>
    public class DeniedMachinesResponse
    {
        public DeniedMachinesResponse() { }

        public DeniedMachinesResponse(List<DeniedMachineResponse> deniedMachines)
        {
            this.Machines = deniedMachines;
        }

        [JsonProperty(PropertyName = "machines")]
        public List<DeniedMachineResponse> Machines { get; set; }
    }
}
