/*
 * Maps a feature ID to its display name and product ID, under a partition key and row key pair
 * that the two-argument constructor fills in.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [Serializable]
    [DataContract]
    public class FeatureIdsResponse
    {
        public FeatureIdsResponse()
        {
        }

        /// <summary>
        /// Sets only the two keys; DisplayName stays null, FeatureID stays Guid.Empty and ProductID
        /// stays 0 until assigned.
        /// </summary>
        public FeatureIdsResponse(string partitionkey, string rowkey)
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
        public string DisplayName { get; set; }

        [JsonProperty]
        [DataMember]
        public Guid FeatureID { get; set; }

        [JsonProperty]
        [DataMember]
        public int ProductID { get; set; }
    }
}
