namespace Bentley.Entitlement.ApiContracts.Search
{
    using Newtonsoft.Json;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the <see cref="SelResponse" />
    /// </summary>
    [DataContract]
    public class SelResponse
    {
        /// <summary>
        /// Gets or sets the RowId
        /// </summary>
        [JsonProperty("key", Required = Required.Always)]
        [DataMember(Name = "key")]
        public string? RowId { get; set; }

        /// <summary>
        /// Gets or sets the MasterId
        /// </summary>
        [JsonProperty("MasterId", Required = Required.Always)]
        [DataMember(Name = "MasterId")]
        public int MasterId { get; set; }

        /// <summary>
        /// Gets or sets the ProductId
        /// </summary>
        [JsonProperty("prodId", Required = Required.Always)]
        [DataMember(Name = "prodId")]
        public string? ProductId { get; set; }

        /// <summary>
        /// Gets or sets the LicenseCriteria
        /// </summary>
        [JsonProperty("LicenseCriteria", Required = Required.Always)]
        [DataMember(Name = "LicenseCriteria")]
        public string? LicenseCriteria { get; set; }

        /// <summary>
        /// Gets or sets the MasterRequired
        /// </summary>
        [JsonProperty("MasterRequired", Required = Required.Always)]
        [DataMember(Name = "MasterRequired")]
        public int MasterRequired { get; set; }

        /// <summary>
        /// Gets or sets the IsDeleted
        /// </summary>
        [JsonProperty("deleted", Required = Required.Always)]
        [DataMember(Name = "deleted")]
        public string? IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the UpdateDateTime
        /// </summary>
        [JsonProperty("updateDateTime", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        [DataMember(Name = "updateDateTime")]

        public DateTime UpdateDateTime { get; set; }

        /// <summary>
        /// Gets or sets the MasterType
        /// </summary>
        [JsonProperty("MasterType", Required = Required.AllowNull)]
        [DataMember(Name = "MasterType")]
        public string? MasterType { get; set; }

        /// <summary>
        /// Gets or sets the Priority
        /// </summary>
        [JsonProperty("Priority", Required = Required.Always)]
        [DataMember(Name = "Priority")]
        public int Priority { get; set; }
    }
}
