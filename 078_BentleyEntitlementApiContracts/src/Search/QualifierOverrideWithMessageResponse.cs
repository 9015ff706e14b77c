/*
 * Carries one search result that pairs a qualifier override with a message override, so that
 * Newtonsoft.Json and DataContractSerializer read and write the same short wire names. Members
 * marked Required.Always must appear in incoming JSON with a non-null value. Members marked
 * Required.AllowNull must appear but may be null. With either marking, a missing property makes
 * Newtonsoft.Json throw a JsonSerializationException when it deserializes.
 */
namespace Bentley.Entitlement.ApiContracts.Search
{
    using Newtonsoft.Json;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class QualifierOverrideWithMessageResponse
    {
        /// <summary>
        /// The key, the ultimate SAP id, the country ISO code, the principal id and the securable
        /// id are all Required.Always, so a JSON null in any of them fails deserialization even
        /// though the C# type is nullable.
        /// </summary>
        [JsonProperty("key", Required = Required.Always)]
        [DataMember(Name = "key")]

        public string? Key { get; set; }

        [JsonProperty("ultSAPId", Required = Required.Always)]
        [DataMember(Name = "ultSAPId")]

        public string? UltimateSAPId { get; set; }

        [JsonProperty("cntIso", Required = Required.Always)]
        [DataMember(Name = "cntIso")]

        public string? CountryISO { get; set; }

        [JsonProperty("pcplId", Required = Required.Always)]
        [DataMember(Name = "pcplId")]
        public string? PrincipalId { get; set; }

        [JsonProperty("secId", Required = Required.Always)]
        [DataMember(Name = "secId")]
        public string? SecurableId { get; set; }

        [JsonProperty("qualId", Required = Required.AllowNull)]
        [DataMember(Name = "qualId")]

        public string? QualifierId { get; set; }

        [JsonProperty("qualName", Required = Required.AllowNull)]
        [DataMember(Name = "qualName")]
        public string? QualifierName { get; set; }

        [JsonProperty("qualVal", Required = Required.AllowNull)]
        [DataMember(Name = "qualVal")]
        public string? QualifierValue { get; set; }

        [JsonProperty("qualType", Required = Required.AllowNull)]
        [DataMember(Name = "qualType")]
        public string? QualifierType { get; set; }

        [JsonProperty("ovrdnBy", Required = Required.AllowNull)]
        [DataMember(Name = "ovrdnBy")]
        public string? OverriddenBy { get; set; }

        /// <summary>
        /// This holds an offset, while MessageOverriddenDate below is a plain DateTime and keeps no
        /// offset.
        /// </summary>
        [JsonProperty("ovrdnDate", Required = Required.AllowNull)]
        [DataMember(Name = "ovrdnDate")]
        public DateTimeOffset? OverriddenDate { get; set; }

        [JsonProperty("msgPrompt", Required = Required.AllowNull)]
        [DataMember(Name = "msgPrompt")]
        public string? MessagePrompt { get; set; }

        [JsonProperty("msgLocale", Required = Required.AllowNull)]
        [DataMember(Name = "msgLocale")]
        public string? MessageLocale { get; set; }

        /// <summary>
        /// This is Required.Always, unlike the other message fields around it, so a result without
        /// a message override id is rejected.
        /// </summary>
        [JsonProperty("msgOvrdId", Required = Required.Always)]
        [DataMember(Name = "msgOvrdId")]
        public string? MessageOverrideId { get; set; }

        [JsonProperty("msgOverridePrompt", Required = Required.AllowNull)]
        [DataMember(Name = "msgOverridePrompt")]
        public string? MessageOverridePrompt { get; set; }

        [JsonProperty("messageOverrideLocale", Required = Required.AllowNull)]
        [DataMember(Name = "messageOverrideLocale")]
        public string? MessageOverrideLocale { get; set; }

        [JsonProperty("messageOverriddenBy", Required = Required.AllowNull)]
        [DataMember(Name = "messageOverriddenBy")]
        public string? MessageOverriddenBy { get; set; }

        [JsonProperty("msgovrdnDate", Required = Required.AllowNull)]
        [DataMember(Name = "msgovrdnDate")]

        public DateTime? MessageOverriddenDate { get; set; }

        [JsonProperty("ovrdLevel", Required = Required.AllowNull)]
        [DataMember(Name = "ovrdLevel")]
        public string? OverrideLevel { get; set; }

        [JsonProperty("updateDateTime", Required = Required.AllowNull)]
        [DataMember(Name = "updateDateTime")]
        public DateTimeOffset? UpdateDateTime { get; set; }

        /// <summary>
        /// The property must still be present, but NullValueHandling.Ignore skips a JSON null. A
        /// non-nullable bool then keeps its default of false. When serialized, it is always written
        /// because a bool is never null.
        /// </summary>
        [JsonProperty("deleted", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        [DataMember(Name = "deleted")]
        public bool IsDeleted { get; set; }
    }
}
