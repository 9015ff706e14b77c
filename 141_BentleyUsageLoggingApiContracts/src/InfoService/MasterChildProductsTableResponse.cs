/*
 * Describes one master-child product pairing: the master's ID and display name, the child
 * product's ID and display name, a key for the pair, two boolean flags, and the child's feature
 * strings and app type name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [Serializable]
    [DataContract]
    public class MasterChildProductsTableResponse
    {
        [JsonProperty]
        [DataMember]
        public string MasterChildKey { get; set; }

        [JsonProperty]
        [DataMember]
        public int MasterID { get; set; }

        [JsonProperty]
        [DataMember]
        public string MasterDisplayName { get; set; }

        [JsonProperty]
        [DataMember]
        public int ProductID { get; set; }

        [JsonProperty]
        [DataMember]
        public string ChildDisplayName { get; set; }

        [JsonProperty]
        [DataMember]
        public bool LicenseCriteria { get; set; }

        [JsonProperty]
        [DataMember]
        public bool MasterRequired { get; set; }

        /// <summary>
        /// A list, so it can hold several feature strings, or be null when the input omits it.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public List<string> FeatureStrings { get; set; }

        [JsonProperty]
        [DataMember]
        public string AppTypeName { get; set; }
    }
}
