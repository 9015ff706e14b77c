using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{

    /// <summary>
    /// The key, SAP id, country, principal and securable fields are required. IsDeleted is a
    /// non-nullable bool, so an explicit JSON null for deleted is ignored and leaves it false.
    /// </summary>
    [DataContract]
    public class QualifierOverrideResponse
    {
        /// <summary>
        ///Key
        /// </summary>
        [JsonProperty("key", Required = Required.Always)]
        [DataMember(Name = "key")]
        public string Key { get; set; }

        /// <summary>
        /// Ultimate SAP id
        /// </summary>
        [JsonProperty("ultSAPId", Required = Required.Always)]
        [DataMember(Name = "ultSAPId")]
        public string UltimateSAPId { get; set; }

        /// <summary>
        /// Country ISO
        /// </summary>
        [JsonProperty("cntIso", Required = Required.Always)]
        [DataMember(Name = "cntIso")]
        public string CountryISO { get; set; }

        /// <summary>
        /// Principal Id
        /// </summary>
        [JsonProperty("pcplId", Required = Required.Always)]
        [DataMember(Name = "pcplId")]
        public string PrincipalId { get; set; }

        /// <summary>
        /// Securable id
        /// </summary>
        [JsonProperty("secId", Required = Required.Always)]
        [DataMember(Name = "secId")]
        public string SecurableId { get; set; }

        /// <summary>
        /// Overriden by
        /// </summary>
        [JsonProperty("ovrdnBy", Required = Required.AllowNull)]
        [DataMember(Name = "ovrdnBy")]
        public string OverriddenBy { get; set; }

        /// <summary>
        /// Overriden date
        /// </summary>
        [JsonProperty("ovrdnDate", Required = Required.AllowNull)]
        [DataMember(Name = "ovrdnDate")]
        public DateTimeOffset? OverriddenDate { get; set; }

        /// <summary>
        /// Qualifier id
        /// </summary>
        [JsonProperty("qualId", Required = Required.AllowNull)]
        [DataMember(Name = "qualId")]
        public string QualifierId { get; set; }

        /// <summary>
        /// Qualifier Name
        /// </summary>
        [JsonProperty("qualName", Required = Required.AllowNull)]
        [DataMember(Name = "qualName")]
        public string QualifierName { get; set; }

        /// <summary>
        /// Qualifier Value
        /// </summary>
        [JsonProperty("qualVal", Required = Required.AllowNull)]
        [DataMember(Name = "qualVal")]
        public string QualifierValue { get; set; }

        /// <summary>
        /// Qualifier Type
        /// </summary>
        [JsonProperty("qualType", Required = Required.AllowNull)]
        [DataMember(Name = "qualType")]
        public string QualifierType { get; set; }

        /// <summary>
        /// Message Id
        /// </summary>
        [JsonProperty("msgId", Required = Required.AllowNull)]
        [DataMember(Name = "msgId")]
        public string MessageId { get; set; }

        /// <summary>
        /// Message prompt
        /// </summary>
        [JsonProperty("msgPrompt", Required = Required.AllowNull)]
        [DataMember(Name = "msgPrompt")]
        public string MessagePrompt { get; set; }

        /// <summary>
        /// Message locale
        /// </summary>
        [JsonProperty("msgLocale", Required = Required.AllowNull)]
        [DataMember(Name = "msgLocale")]
        public string MessageLocale { get; set; }

        /// <summary>
        /// Message Override Id
        /// </summary>
        [JsonProperty("msgOvrdId", Required = Required.AllowNull)]
        [DataMember(Name = "msgOvrdId")]
        public string MessageOverrideId { get; set; }

        /// <summary>
        /// Relationship type
        /// </summary>
        [JsonProperty("relType", Required = Required.AllowNull)]
        [DataMember(Name = "relType")]
        public string RelType { get; set; }

        /// <summary>
        /// Override level
        /// </summary>
        [JsonProperty("ovrdLevel", Required = Required.AllowNull)]
        [DataMember(Name = "ovrdLevel")]
        public string OverrideLevel { get; set; }

        /// <summary>
        /// Update date time
        /// </summary>
        [JsonProperty("updateDateTime", Required = Required.AllowNull)]
        [DataMember(Name = "updateDateTime")]
        public DateTimeOffset? UpdateDateTime { get; set; }

        /// <summary>
        ///  A value indicating whether this instance is deleted
        /// </summary>
        [JsonProperty("deleted", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        [DataMember(Name = "deleted")]
        public bool IsDeleted { get; set; }
    }

}
