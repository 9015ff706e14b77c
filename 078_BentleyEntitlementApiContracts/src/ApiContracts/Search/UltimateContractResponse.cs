/*
 * Describes one product entry of a contract response, mapping short JSON names such as ultSAPId
 * and prodId to readable properties.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ApiContracts.Search
{
    [DataContract]
    public class UltimateContractResponse
    {
        /// <summary>
        /// Required.Always means reading JSON where this key is missing or null throws
        /// JsonSerializationException; the same holds for cntIso, prodId and prodName.
        /// </summary>
        [JsonProperty("ultSAPId", Required = Required.Always)]
        [DataMember(Name = "ultSAPId")]
        public string UltimateSAPId { get; set; }

        [JsonProperty("cntIso", Required = Required.Always)]
        [DataMember(Name = "cntIso")]
        public string CountryISO { get; set; }

        [JsonProperty("prodId", Required = Required.Always)]
        [DataMember(Name = "prodId")]
        public int ProductId { get; set; }

        /// <summary>
        /// AllowNull means the key must be present but may hold null; if it is missing,
        /// deserializing throws.
        /// </summary>
        [JsonProperty("fstr", Required = Required.AllowNull)]
        [DataMember(Name = "fstr")]
        public string FeatureString { get; set; }

        [JsonProperty("prodName", Required = Required.Always)]
        [DataMember(Name = "prodName")]
        public string ProductName { get; set; }

        [JsonProperty("prdType", Required = Required.AllowNull)]
        [DataMember(Name = "prdType")]
        public string ProductType { get; set; }

        /// <summary>
        /// Typed int? so that the null which AllowNull permits can be stored.
        /// </summary>
        [JsonProperty("masterProdId", Required = Required.AllowNull)]
        [DataMember(Name = "masterProdId")]
        public int? MasterProductId { get; set; }

        [JsonProperty("masterProdName", Required = Required.AllowNull)]
        [DataMember(Name = "masterProdName")]
        public string MasterProductName { get; set; }
        
        [JsonProperty("qnty", Required = Required.AllowNull)]
        [DataMember(Name = "qnty")]
        public int? Quantity { get; set; }

        /// <summary>
        /// No Required setting, so licMode and licType may be missing or null.
        /// </summary>
        [JsonProperty("licMode")]
        [DataMember(Name = "licMode")]
        public string LicensingMode { get; set; }

        [JsonProperty("licType")]
        [DataMember(Name = "licType")]
        public string LicenseType { get; set; }

        /// <summary>
        /// The end date is kept as text and is not parsed into a date.
        /// </summary>
        [JsonProperty("subEndDate", Required = Required.AllowNull)]
        [DataMember(Name = "subEndDate")]
        public string SubscriptionEndDate { get; set; }

        /// <summary>
        /// Required.Default means isFree may be absent or null, just like licMode.
        /// </summary>
        [JsonProperty("isFree", Required = Required.Default)]
        [DataMember(Name = "isFree")]
        public string IsFree { get; set; }
    }
}
