namespace Bentley.Entitlement.ApiContracts.Search
{
    using Newtonsoft.Json;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the <see cref="QualifierResponse" />
    /// </summary>
    [DataContract]
    public class QualifierResponse
    {
        /// <summary>
        /// Gets or sets the Key
        /// </summary>
        [JsonProperty("key", Required = Required.Always)]
        [DataMember(Name = "key")]

        public string? Key { get; set; }

        /// <summary>
        /// Gets or sets the Qualifierintid
        /// </summary>
        [JsonProperty("qualIntId", Required = Required.Always)]
        [DataMember(Name = "qualIntId")]
        public string? Qualifierintid { get; set; }

        /// <summary>
        /// Gets or sets the QualifierId
        /// </summary>
        [JsonProperty("qualId", Required = Required.Always)]
        [DataMember(Name = "qualId")]
        public string? QualifierId { get; set; }

        /// <summary>
        /// Gets or sets the QualifierTypeid
        /// </summary>
        [JsonProperty("qualTypeId", Required = Required.AllowNull)]
        [DataMember(Name = "qualTypeId")]
        public int? QualifierTypeid { get; set; }

        /// <summary>
        /// Gets or sets the QualifierType
        /// </summary>
        [JsonProperty("qualType", Required = Required.AllowNull)]
        [DataMember(Name = "qualType")]
        public string? QualifierType { get; set; }

        /// <summary>
        /// Gets or sets the QualifierAttributeId
        /// </summary>
        [JsonProperty("qualAttribId", Required = Required.AllowNull)]
        [DataMember(Name = "qualAttribId")]
        public int? QualifierAttributeId { get; set; }

        /// <summary>
        /// Gets or sets the QualifierName
        /// </summary>
        [JsonProperty("qualName", Required = Required.AllowNull)]
        [DataMember(Name = "qualName")]
        public string? QualifierName { get; set; }

        /// <summary>
        /// Gets or sets the QualifierValue
        /// </summary>
        [JsonProperty("qualVal", Required = Required.AllowNull)]
        [DataMember(Name = "qualVal")]
        public string? QualifierValue { get; set; }

        /// <summary>
        /// Gets or sets the QualifierValueTypeId
        /// </summary>
        [JsonProperty("qualValTypeId", Required = Required.AllowNull)]
        [DataMember(Name = "qualValTypeId")]
        public int? QualifierValueTypeId { get; set; }

        /// <summary>
        /// Gets or sets the QualifierValueType
        /// </summary>
        [JsonProperty("qualValType", Required = Required.AllowNull)]
        [DataMember(Name = "qualValType")]
        public string? QualifierValueType { get; set; }

        /// <summary>
        /// Gets or sets the QualifierDescription
        /// </summary>
        [JsonProperty("qualDesc", Required = Required.AllowNull)]
        [DataMember(Name = "qualDesc")]
        public string? QualifierDescription { get; set; }

        /// <summary>
        /// Gets or sets the RelType
        /// </summary>
        [JsonProperty("relType", Required = Required.AllowNull)]
        [DataMember(Name = "relType")]
        public string? RelType { get; set; }

        /// <summary>
        /// Gets or sets the QualifierMessageId
        /// </summary>
        [JsonProperty("msgId", Required = Required.AllowNull)]
        [DataMember(Name = "msgId")]
        public string? QualifierMessageId { get; set; }

        /// <summary>
        /// Gets or sets the MessageName
        /// </summary>
        [JsonProperty("msgName", Required = Required.AllowNull)]
        [DataMember(Name = "msgName")]
        public string? MessageName { get; set; }

        /// <summary>
        /// Gets or sets the MessageIntId
        /// </summary>
        [JsonProperty("msgIntId", Required = Required.AllowNull)]
        [DataMember(Name = "msgIntId")]
        public int? MessageIntId { get; set; }

        /// <summary>
        /// Gets or sets the MessageValue
        /// </summary>
        [JsonProperty("msgVal", Required = Required.AllowNull)]
        [DataMember(Name = "msgVal")]
        public string? MessageValue { get; set; }

        /// <summary>
        /// Gets or sets the Locale
        /// </summary>
        [JsonProperty("locale", Required = Required.AllowNull)]
        [DataMember(Name = "locale")]
        public string? Locale { get; set; }

        /// <summary>
        /// Gets or sets the InsertDateTime
        /// </summary>
        [JsonProperty("insertDateTime", Required = Required.AllowNull)]
        [DataMember(Name = "insertDateTime")]
        public DateTimeOffset? InsertDateTime { get; set; }

        /// <summary>
        /// Gets or sets the InsertedBy
        /// </summary>
        [JsonProperty("insertedBy", Required = Required.AllowNull)]
        [DataMember(Name = "insertedBy")]
        public string? InsertedBy { get; set; }

        /// <summary>
        /// Gets or sets the UpdateDateTime
        /// </summary>
        [JsonProperty("updateDateTime", Required = Required.AllowNull)]
        [DataMember(Name = "updateDateTime")]
        public DateTimeOffset? UpdateDateTime { get; set; }

        /// <summary>
        /// Gets or sets the UpdatedBy
        /// </summary>
        [JsonProperty("updatedBy", Required = Required.AllowNull)]
        [DataMember(Name = "updatedBy")]
        public string? UpdatedBy { get; set; }

        /// <summary>
        /// Gets or sets the IsDeleted
        /// </summary>
        [JsonProperty("deleted", Required = Required.Always)]
        [DataMember(Name = "deleted")]
        public bool IsDeleted { get; set; }
    }
}
