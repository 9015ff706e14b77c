/*
 * Carries one ranked row of product usage for an ultimate ID and country ISO code: the product ID,
 * feature string, quantity used, rank and last use time.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Bentley.UsageLogging.ApiContracts.InfoService
{
    [Serializable]
    [DataContract]
    public class MostUsedProductsRankingByUltimateCountryResponse
    {
        [JsonProperty]
        [DataMember]
        public string UltimateId { get; set; }

        [JsonProperty]
        [DataMember]
        public string CountryIso { get; set; }

        [JsonProperty]
        [DataMember]
        public int ProductID { get; set; }

        [JsonProperty]
        [DataMember]
        public string FeatureString { get; set; }

        [JsonProperty]
        [DataMember]
        public int QuantityUsed { get; set; }

        /// <summary>
        /// Typed as long, unlike the int QuantityUsed, so ranks beyond int range still fit.
        /// </summary>
        [JsonProperty]
        [DataMember]
        public long Rank { get; set; }

        [JsonProperty]
        [DataMember]
        public DateTime LastUsed { get; set; }
    }
}
