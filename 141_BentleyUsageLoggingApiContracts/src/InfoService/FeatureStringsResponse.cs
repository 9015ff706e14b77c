/*
 * Pairs a product ID with a feature string and a use type string, all three serialized under their
 * property names by both serializers.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [Serializable]
    [DataContract]
    public class FeatureStringsResponse
    {
        [JsonProperty]
        [DataMember]
        public int ProductId { get; set; }

        [JsonProperty]
        [DataMember]
        public string FeatureString { get; set; }

        [JsonProperty]
        [DataMember]
        public string UseType { get; set; }
    }
}
