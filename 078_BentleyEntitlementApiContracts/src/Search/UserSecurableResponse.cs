/*
 * Carries one search result linking a principal to a securable, with product, feature, override
 * and audit details, and is read and written by both Newtonsoft.Json and DataContract serializers.
 * Each property pairs a JsonProperty and a DataMember with the same wire name, so both formats use
 * the same keys; changing one name without the other makes them diverge. Renaming a C# property
 * leaves the payload unchanged.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    [DataContract]
    public class UserSecurableResponse
    {
        /// <summary>
        /// Required.Always makes Newtonsoft deserialization throw when this key is missing or null;
        /// the same holds for every other Always member.
        /// </summary>
        [JsonProperty("key", Required = Required.Always)]
        [DataMember(Name = "key")]
        public string Key { get; set; }

        [JsonProperty("pcplId", Required = Required.Always)]
        [DataMember(Name = "pcplId")]
        public string PrincipalId { get; set; }

        /// <summary>
        /// Unlike most keys, this wire name is PascalCase, as is "Tags".
        /// </summary>
        [JsonProperty("PrincipalType", Required = Required.Always)]
        [DataMember(Name = "PrincipalType")]
        public string PrincipalType { get; set; }

        [JsonProperty("secId", Required = Required.Always)]
        [DataMember(Name = "secId")]
        public string SecurableId { get; set; }

        [DataMember(Name = "ultSAPId")]
        [JsonProperty("ultSAPId", Required = Required.Always)]
        public string UltimateSAPID { get; set; }

        [DataMember(Name = "cntIso")]
        [JsonProperty("cntIso", Required = Required.Always)]
        public string CountryISO { get; set; }

        /// <summary>A number that represents an application the user would like to see entitlements for.</summary>
        [JsonProperty("prodId", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        [DataMember(Name = "prodId")]
        public int ProductId { get; set; }

        /// <summary>
        /// Required.AllowNull requires the key to be present but lets its value be null.
        /// </summary>
        [JsonProperty("prodName", Required = Required.AllowNull)]
        [DataMember(Name = "prodName")]
        public string ProductName { get; set; }

        [JsonProperty("fstr", Required = Required.AllowNull)]
        [DataMember(Name = "fstr")]
        public string FeatureString { get; set; }

        /// <summary>
        /// Being nullable, this maps an explicit JSON null to no override rather than to zero.
        /// </summary>
        [JsonProperty("acsKindOvrd", Required = Required.AllowNull)]
        [DataMember(Name = "acsKindOvrd")]
        public int? AccessKindOverride { get; set; }

        [JsonProperty("ultId", Required = Required.AllowNull)]
        [DataMember(Name = "ultId")]
        public string UltimateInternalId { get; set; }

        [JsonProperty("ovrdnDate", Required = Required.AllowNull)]
        [DataMember(Name = "ovrdnDate")]
        public DateTimeOffset? OverriddenDate { get; set; }

        [JsonProperty("ovrdnBy", Required = Required.AllowNull)]
        [DataMember(Name = "ovrdnBy")]
        public string OverriddenBy { get; set; }

        [JsonProperty("relType", Required = Required.AllowNull)]
        [DataMember(Name = "relType")]
        public string RelType { get; set; }

        /// <summary>
        /// Tags travel as one string, which must be present and non-null.
        /// </summary>
        [JsonProperty("Tags", Required = Required.Always)]
        [DataMember(Name = "Tags")]
        public string Tags { get; set; }

        [JsonProperty("updateDateTime", Required = Required.AllowNull)]
        [DataMember(Name = "updateDateTime")]
        public DateTimeOffset? UpdateDateTime { get; set; }

        /// <summary>
        /// As a non-nullable bool this is always written on serialization, because
        /// NullValueHandling.Ignore only skips null values.
        /// </summary>
        [JsonProperty("deleted", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        [DataMember(Name = "deleted")]
        public bool IsDeleted { get; set; }
    }
}
