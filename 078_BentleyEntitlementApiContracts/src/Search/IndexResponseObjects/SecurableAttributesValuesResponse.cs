using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.Search.IndexResponseObjects
{
    /// <summary>
    /// Response object with Securable Attribute value fields
    /// </summary>
    [DataContract]
    public class SecurableAttributesValuesResponse
    {
        /// <summary>
        /// Row Id
        /// </summary>
        [DataMember(Name = "roleId")]
        [JsonProperty("roleId", Required = Required.Always)]
        public string RowId { get; set; }

        /// <summary>
        /// Securable Int Id
        /// </summary>
        [DataMember(Name = "secIntId")]
        [JsonProperty("secIntId", Required = Required.Always)]
        public long SecurableIntId { get; set; }

        /// <summary>
        /// Securable Id
        /// </summary>
        [DataMember(Name = "secId")]
        [JsonProperty("secId", Required = Required.Always)]
        public string SecurableId { get; set; }

        /// <summary>
        /// Product Id
        /// </summary>
        [DataMember(Name = "prodId")]
        [JsonProperty("prodId", Required = Required.Always)]
        public string ProductId { get; set; }

        /// <summary>
        /// Feature String
        /// </summary>
        [DataMember(Name = "fstr")]
        [JsonProperty("fstr", Required = Required.Always)]
        public string FeatureString { get; set; }

        /// <summary>
        /// Capability Id
        /// </summary>
        [DataMember(Name = "cpbltId")]
        [JsonProperty("cpbltId", Required = Required.Always)]
        public int? CapabilityId { get; set; }

        /// <summary>
        /// Is Feature String
        /// </summary>
        [DataMember(Name = "isFstr")]
        [JsonProperty("isFstr", Required = Required.Always)]
        public string IsFeatureString { get; set; }
        /// <summary>
        /// Securable kind Id
        /// </summary>
        [DataMember(Name = "seckdId")]
        [JsonProperty("seckdId", Required = Required.Always)]
        public int? SecurableKindId { get; set; }

        /// <summary>
        /// Owner
        /// </summary>
        [DataMember(Name = "owner")]
        [JsonProperty("owner", Required = Required.AllowNull)]
        public string Owner { get; set; }

        /// <summary>
        /// Default Trial Period
        /// </summary>
        [DataMember(Name = "dfltTrlPrd")]
        [JsonProperty("dfltTrlPrd", Required = Required.Always)]
        public int DefaultTrialPeriod { get; set; }

        /// <summary>
        /// Trial Entitlement Duration
        /// </summary>
        [DataMember(Name = "TrlEntDur")]
        [JsonProperty("TrlEntDur", Required = Required.Always)]
        public int TrialEntitlementDuration { get; set; }

        /// <summary>
        /// Brand
        /// </summary>
        [DataMember(Name = "brand")]
        [JsonProperty("brand", Required = Required.AllowNull)]
        public string Brand { get; set; }

        /// <summary>
        /// ELS
        /// </summary>
        [DataMember(Name = "els")]
        [JsonProperty("els", Required = Required.AllowNull)]
        public string ELS { get; set; }

        /// <summary>
        /// ELS Status
        /// </summary>
        [DataMember(Name = "elsStatus")]
        [JsonProperty("elsStatus", Required = Required.AllowNull)]
        public string ELSStatus { get; set; }

        /// <summary>
        /// Family
        /// </summary>
        [DataMember(Name = "family")]
        [JsonProperty("family", Required = Required.AllowNull)]
        public string Family { get; set; }

        /// <summary>
        /// Included For Billing
        /// </summary>
        [DataMember(Name = "incldForBilling")]
        [JsonProperty("incldForBilling", Required = Required.AllowNull)]
        public string IncludeForBilling { get; set; }

        /// <summary>
        /// Is Bentley
        /// </summary>
        [DataMember(Name = "isBentley")]
        [JsonProperty("isBentley", Required = Required.AllowNull)]
        public string IsBentley { get; set; }

        /// <summary>
        /// Is Evaluation
        /// </summary>
        [DataMember(Name = "isEval")]
        [JsonProperty("isEval", Required = Required.AllowNull)]
        public string IsEval { get; set; }

        /// <summary>
        /// Is Free
        /// </summary>
        [DataMember(Name = "isFree")]
        [JsonProperty("isFree", Required = Required.AllowNull)]
        public string IsFree { get; set; }

        /// <summary>
        /// Is Select Free
        /// </summary>
        [DataMember(Name = "isSelFree")]
        [JsonProperty("isSelFree", Required = Required.AllowNull)]
        public string IsSELECTFree { get; set; }

        /// <summary>
        /// Is PW Passport
        /// </summary>
        [DataMember(Name = "isPwPassport")]
        [JsonProperty("isPwPassport", Required = Required.AllowNull)]
        public string IsPWPassport { get; set; }

        /// <summary>
        /// Is Visa
        /// </summary>
        [DataMember(Name = "isVisa")]
        [JsonProperty("isVisa", Required = Required.AllowNull)]
        public string IsVisa { get; set; }

        /// <summary>
        /// Visa Category
        /// </summary>
        [DataMember(Name = "visaCtgry")]
        [JsonProperty("visaCtgry", Required = Required.AllowNull)]
        public string VisaCategory { get; set; }

        /// <summary>
        /// Is Select Open Access
        /// </summary>
        [DataMember(Name = "isSOA")]
        [JsonProperty("isSOA", Required = Required.AllowNull)]
        public string IsSELECTOpenAccess { get; set; }

        /// <summary>
        /// Is Subscription
        /// </summary>
        [DataMember(Name = "isSbscrption")]
        [JsonProperty("isSbscrption", Required = Required.AllowNull)]
        public string IsSubscription { get; set; }

        /// <summary>
        /// License Status
        /// </summary>
        [DataMember(Name = "licStatus")]
        [JsonProperty("licStatus", Required = Required.AllowNull)]
        public string LicenseStatus { get; set; }

        /// <summary>
        /// Product Type
        /// </summary>
        [DataMember(Name = "prdType")]
        [JsonProperty("prdType", Required = Required.AllowNull)]
        public string ProductType { get; set; }

        /// <summary>
        /// Product Line
        /// </summary>
        [DataMember(Name = "prdLine")]
        [JsonProperty("prdLine", Required = Required.AllowNull)]
        public string ProductLine { get; set; }

        /// <summary>
        /// Product Line Id
        /// </summary>
        [DataMember(Name = "prdLineId")]
        [JsonProperty("prdLineId", Required = Required.AllowNull)]
        public int? ProductLineId { get; set; }

        /// <summary>
        /// Introduced On
        /// </summary>
        [DataMember(Name = "intrdOn")]
        [JsonProperty("intrdOn", Required = Required.Always)]
        public DateTimeOffset? IntroducedOn { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        [DataMember(Name = "name")]
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        [DataMember(Name = "desc")]
        [JsonProperty("desc", Required = Required.AllowNull)]
        public string Description { get; set; }

        /// <summary>
        /// Status Id
        /// </summary>
        [DataMember(Name = "statusId")]
        [JsonProperty("statusId", Required = Required.Always)]
        public int StatusId { get; set; }

        /// <summary>
        /// Uses Project Accounting
        /// </summary>
        [DataMember(Name = "usesprojectaccounting")]
        [JsonProperty("usesprojectaccounting", Required = Required.Always)]
        public string UsesProjectAccounting { get; set; }

        /// <summary>
        /// Update Date Time
        /// </summary>
        [DataMember(Name = "updateDateTime")]
        [JsonProperty("updateDateTime", Required = Required.Always)]
        public DateTimeOffset? UpdateDateTime { get; set; }

        /// <summary>
        /// Insert Date Time
        /// </summary>
        [DataMember(Name = "insertDateTime")]
        [JsonProperty("insertDateTime", Required = Required.Always)]
        public DateTimeOffset? InsertDateTime { get; set; }

        /// <summary>
        /// Is Deleted
        /// </summary>
        [DataMember(Name = "deleted")]
        [JsonProperty("deleted", Required = Required.Always)]
        public string IsDeleted { get; set; }

        /// <summary>
        /// Requires Machine registration
        /// </summary>
        [DataMember(Name = "RequiresMachineRegistration")]
        [JsonProperty("RequiresMachineRegistration", Required = Required.AllowNull)]
        public bool? RequiresMachineRegistration { get; set; }



    }
}
