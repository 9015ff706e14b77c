using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    ///  Data Contract object containing the result for custom message qualifier custom message override v2 API.
    /// </summary>
    /// <seealso cref="Bentley.Entitlement.ApiContracts.Search.CustomMessageResponse"/>
    public class CustomMessageResponse
    {
        /// <summary>
        /// Gets or sets the custom message override key.
        /// </summary>
        /// <value>The custom message qualifier key.</value>
        [JsonProperty("key", Required = Required.Always)]
        [DataMember(Name = "key")]
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the ultimate sap identifier.
        /// </summary>
        /// <value>The ultimate sap identifier.</value>
        [JsonProperty("ultSAPId", Required = Required.Always)]
        [DataMember(Name = "ultSAPId")]
        public string UltimateSAPId { get; set; }

        /// <summary>
        /// Gets or sets the country ISO.
        /// </summary>
        /// <value>The country ISO.</value>
        [JsonProperty("cntIso", Required = Required.Always)]
        [DataMember(Name = "cntIso")]
        public string CountryISO { get; set; }

        /// <summary>
        /// Gets or sets the principal identifier.
        /// </summary>
        /// <value>The principal identifier.</value>
        [JsonProperty("pcplId", Required = Required.Always)]
        [DataMember(Name = "pcplId")]
        public string PrincipalId { get; set; }

        /// <summary>
        /// Gets or sets the securable identifier.
        /// </summary>
        /// <value>The securable identifier.</value>
        [JsonProperty("secId", Required = Required.Always)]
        [DataMember(Name = "secId")]
        public string SecurableId { get; set; }

        /// <summary>
        /// Gets or sets the qualifier identifier.
        /// </summary>
        /// <value>The qualifier identifier.</value>
        [JsonProperty("qualId", Required = Required.Always)]
        [DataMember(Name = "qualId")]
        public string QualifierId { get; set; }

        /// <summary>
        /// Gets or sets the message qualifier identifier.
        /// </summary>
        /// <value>The message qualifier identifier.</value>
        [JsonProperty("msgId", Required = Required.AllowNull)]
        [DataMember(Name = "msgId")]
        public string MessageId { get; set; }

        /// <summary>
        /// Gets or sets the message qualifier custom message override identifier.
        /// </summary>
        /// <value>The message qualifier custom message override identifier.</value>
        [JsonProperty("msgOvrdId", Required = Required.Always)]
        [DataMember(Name = "msgOvrdId")]
        public string MessageOverrideId { get; set; }

        /// <summary>
        /// Gets or sets the message qualifier custom message override prompt.
        /// </summary>
        /// <value>The message qualifier custom message override prompt.</value>
        [JsonProperty("msgPrompt", Required = Required.AllowNull)]
        [DataMember(Name = "msgPrompt")]
        public string MessageOverridePrompt { get; set; }

        /// <summary>
        /// Gets or sets the message qualifier custom message override locale.
        /// </summary>
        /// <value>The message qualifier custom message override locale.</value>
        [JsonProperty("msgLocale", Required = Required.AllowNull)]
        [DataMember(Name = "msgLocale")]
        public string MessageOverrideLocale { get; set; }

        /// <summary>
        /// Gets or sets the message qualifier the date the message went overridden in UTC.
        /// </summary>
        /// <value>The date message qualifier go overridden.</value>
        [JsonProperty("ovrdnDate", Required = Required.AllowNull)]
        [DataMember(Name = "ovrdnDate")]
        public DateTime? MessageOverriddenDate { get; set; }

        /// <summary>
        /// Gets or sets the message qualifier user who overridden the custom message override.
        /// </summary>
        /// <value>The message qualifier user who overridden the custom message.</value>
        [JsonProperty("ovrdnBy", Required = Required.AllowNull)]
        [DataMember(Name = "ovrdnBy")]
        public string MessageOverriddenBy { get; set; }

        /// <summary>
        /// Gets or sets the type of the relationship.
        /// </summary>
        /// <value>The rel type.</value>
        [JsonProperty("relType", Required = Required.AllowNull)]
        [DataMember(Name = "relType")]
        public string RelType { get; set; }

        /// <summary>
        /// Gets or sets the update date time.
        /// </summary>
        /// <value>The update date time.</value>
        [JsonProperty("updateDateTime", Required = Required.AllowNull)]
        [DataMember(Name = "updateDateTime")]
        public DateTimeOffset? UpdateDateTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the details will be deleted; otherwise, the attribute details are updated.
        /// </value>
        [JsonProperty("deleted", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore)]
        [DataMember(Name = "deleted")]
        public bool IsDeleted { get; set; }
    }
}
