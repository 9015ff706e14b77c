namespace Bentley.Entitlement.ApiContracts.Search
{
    using global::Bentley.Entitlement.PolicyEntities;
    using static LegacyResponse.Response.ImsDoc;
    using Newtonsoft.Json;
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the <see cref="UltimateResponseV4" />
    /// </summary>
    [DataContract]
    public class UltimateResponseV4 : UltimateResponse
    {
        /// <summary>
        /// Gets or sets the IMSGuid
        /// </summary>
        [JsonProperty("IMSGuid", Required = Required.Default)]
        [DataMember(Name = "IMSGuid")]
        public Guid? IMSGuid { get; set; } = null;

        /// <summary>
        /// Gets or sets the PractitionerLicenseId
        /// </summary>
        [JsonProperty("PractitionerLicenseId", Required = Required.Default)]
        [DataMember(Name = "PractitionerLicenseId")]
        public Guid? PractitionerLicenseId { get; set; } = null;

        /// <summary>
        /// Gets or sets the UserEmail
        /// </summary>
        [JsonProperty("UserEmail", Required = Required.Default)]
        [DataMember(Name = "UserEmail")]
        public string? UserEmail { get; set; } = null;

        /// <summary>
        /// Gets or sets the StartDate
        /// </summary>
        [JsonProperty("StartDate", Required = Required.Default)]
        [DataMember(Name = "StartDate")]
        public DateTimeOffset? StartDate { get; set; } = null;

        /// <summary>
        /// Gets or sets the LastUpdatedBy
        /// </summary>
        [JsonProperty("LastUpdatedBy", Required = Required.Default)]
        [DataMember(Name = "LastUpdatedBy")]
        public string? LastUpdatedBy { get; set; } = null;

        /// <summary>
        /// Gets or sets the ContextGroup
        /// </summary>
        [JsonProperty("ContextGroup", Required = Required.Default)]
        [DataMember(Name = "ContextGroup")]
        public string? ContextGroup { get; set; } = null;

        /// <summary>
        /// Required.Default lets the JSON omit this field or send null, and it stays null until
        /// set.
        /// </summary>
        [JsonProperty("MaterialDescription", Required = Required.Default)]
        [DataMember(Name = "MaterialDescription")]
        public string? MaterialDescription { get; set; } = null;
    }
}
