namespace Bentley.Entitlement.ApiContracts.Search
{
    using Bentley.Entitlement.PolicyEntities;
    using static LegacyResponse.Response.ImsDoc;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the <see cref="UltimateResponse" />
    /// </summary>
    [DataContract]
    public class UltimateResponse
    {
        /// <summary>
        /// Gets or sets the Key
        /// </summary>
        [JsonProperty("key", Required = Required.Always)]
        [DataMember(Name = "key")]

        public string? Key { get; set; }

        /// <summary>
        /// Gets or sets the UltimateSAPId
        /// </summary>
        [JsonProperty("ultSAPId", Required = Required.Always)]
        [DataMember(Name = "ultSAPId")]

        public string? UltimateSAPId { get; set; }

        /// <summary>
        /// Gets or sets the UltimateCountryId
        /// </summary>
        [JsonProperty("ultCnt", Required = Required.Always)]
        [DataMember(Name = "ultCnt")]

        public string? UltimateCountryId { get; set; }

        /// <summary>
        /// Gets or sets the CountryISO
        /// </summary>
        [JsonProperty("cntIso", Required = Required.Always)]
        [DataMember(Name = "cntIso")]

        public string? CountryISO { get; set; }

        /// <summary>
        /// Gets or sets the PrincipalId
        /// </summary>
        [JsonProperty("pcplId", Required = Required.AllowNull)]
        [DataMember(Name = "pcplId")]
        public string? PrincipalId { get; set; }

        /// <summary>
        /// Gets or sets the SecurableId
        /// </summary>
        [JsonProperty("secId", Required = Required.AllowNull)]
        [DataMember(Name = "secId")]
        public string? SecurableId { get; set; }

        /// <summary>
        /// Gets or sets the ProductId
        /// </summary>
        [JsonProperty("prodId", Required = Required.AllowNull)]
        [DataMember(Name = "prodId")]
        public int ProductId { get; set; }

        /// <summary>
        /// Gets or sets the ProductName
        /// </summary>
        [JsonProperty("prodName", Required = Required.AllowNull)]
        [DataMember(Name = "prodName")]
        public string? ProductName { get; set; }

        /// <summary>
        /// Gets or sets the FeatureString
        /// </summary>
        [JsonProperty("fstr", Required = Required.AllowNull)]
        [DataMember(Name = "fstr")]
        public string? FeatureString { get; set; }

        /// <summary>
        /// Gets or sets the AccessKind
        /// </summary>
        [JsonProperty("acsKind", Required = Required.AllowNull)]
        [DataMember(Name = "acsKind")]
        public int AccessKind { get; set; }

        /// <summary>
        /// Gets or sets the Quantity
        /// </summary>
        [JsonProperty("qnty", Required = Required.AllowNull)]
        [DataMember(Name = "qnty")]
        public int? Quantity { get; set; }

        /// <summary>
        /// Gets or sets the AccessKindOverride
        /// </summary>
        [JsonProperty("acsKindOvrd", Required = Required.AllowNull)]
        [DataMember(Name = "acsKindOvrd")]
        public int AccessKindOverride { get; set; }

        /// <summary>
        /// Gets or sets the OverriddenBy
        /// </summary>
        [JsonProperty("ovrdnBy", Required = Required.AllowNull)]
        [DataMember(Name = "ovrdnBy")]
        public string? OverriddenBy { get; set; }

        /// <summary>
        /// Gets or sets the OverriddenDate
        /// </summary>
        [JsonProperty("ovrdnDate", Required = Required.AllowNull)]
        [DataMember(Name = "ovrdnDate")]
        public DateTimeOffset? OverriddenDate { get; set; }

        /// <summary>
        /// Gets or sets the RelType
        /// </summary>
        [JsonProperty("relType", Required = Required.AllowNull)]
        [DataMember(Name = "relType")]
        public string? RelType { get; set; }

        /// <summary>
        /// Gets or sets the DisplayName
        /// </summary>
        [JsonProperty("dispName", Required = Required.AllowNull)]
        [DataMember(Name = "dispName")]
        public string? DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the LicenseType
        /// </summary>
        [JsonProperty("licType")]
        [DataMember(Name = "licType")]

        public string? LicenseType { get; set; }

        /// <summary>
        /// Gets or sets the LicensingMode
        /// </summary>
        [JsonProperty("licMode", Required = Required.AllowNull)]
        [DataMember(Name = "licMode")]
        public string? LicensingMode { get; set; }

        /// <summary>
        /// Gets or sets the OnHold
        /// </summary>
        [JsonProperty("onHold", Required = Required.AllowNull)]
        [DataMember(Name = "onHold")]
        public int OnHold { get; set; }

        /// <summary>
        /// Gets or sets the HoldEndDate
        /// </summary>
        [JsonProperty("holdEndDate", Required = Required.AllowNull)]
        [DataMember(Name = "holdEndDate")]
        public string? HoldEndDate { get; set; }

        /// <summary>
        /// Gets or sets the SubscriptionEndDate
        /// </summary>
        [JsonProperty("subEndDate", Required = Required.AllowNull)]
        [DataMember(Name = "subEndDate")]
        public string? SubscriptionEndDate { get; set; }

        /// <summary>
        /// Gets or sets the subEndDateTime
        /// </summary>
        [JsonProperty("subEndDateTime")]
        [DataMember(Name = "subEndDateTime")]
        public DateTimeOffset? SubscriptionEndDateTime { get; set; }

        /// <summary>
        /// Gets or sets the IsBentley
        /// </summary>
        [JsonProperty("isBentley", Required = Required.AllowNull)]
        [DataMember(Name = "isBentley")]
        public int IsBentley { get; set; }

        /// <summary>
        /// Gets or sets the UltimateName
        /// </summary>
        [JsonProperty("ultName", Required = Required.AllowNull)]
        [DataMember(Name = "ultName")]
        public string? UltimateName { get; set; }

        /// <summary>
        /// Gets or sets the UltimateId
        /// </summary>
        [JsonProperty("ultId", Required = Required.AllowNull)]
        [DataMember(Name = "ultId")]
        public string? UltimateId { get; set; }

        /// <summary>
        /// Gets or sets the Active
        /// </summary>
        [JsonProperty("active", Required = Required.AllowNull)]
        [DataMember(Name = "active")]
        public string? Active { get; set; }

        /// <summary>
        /// Gets or sets the IsPassport
        /// </summary>
        [JsonProperty("isPassport", Required = Required.Default)]
        [DataMember(Name = "isPassport")]
        public string? IsPassport { get; set; }

        /// <summary>
        /// Gets or sets the IsPwPassport
        /// </summary>
        [JsonProperty("isPwPassport", Required = Required.Default)]
        [DataMember(Name = "isPwPassport")]
        public string? IsPwPassport { get; set; }

        /// <summary>
        /// Gets or sets the IsVisa
        /// </summary>
        [JsonProperty("isVisa", Required = Required.Default)]
        [DataMember(Name = "isVisa")]
        public string? IsVisa { get; set; }

        /// <summary>
        /// Gets or sets the IsLive
        /// </summary>
        [JsonProperty("isLive", Required = Required.AllowNull)]
        [DataMember(Name = "isLive")]
        public string? IsLive { get; set; }

        /// <summary>
        /// Gets or sets the IsDeleted
        /// </summary>
        [JsonProperty("deleted", Required = Required.AllowNull)]
        [DataMember(Name = "deleted")]
        public string? IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the UpdateDateTime
        /// </summary>
        [JsonProperty("updateDateTime", Required = Required.AllowNull)]
        [DataMember(Name = "updateDateTime")]
        public DateTimeOffset? UpdateDateTime { get; set; }

        /// <summary>
        /// Gets or sets the ProductType
        /// </summary>
        [JsonProperty("prdType", Required = Required.AllowNull)]
        [DataMember(Name = "prdType")]
        public string? ProductType { get; set; }

        /// <summary>
        /// Gets or sets the IsFree
        /// </summary>
        [JsonProperty("isFree", Required = Required.Default)]
        [DataMember(Name = "isFree")]
        public string? IsFree { get; set; }

        /// <summary>
        /// Gets or sets the CommercialProgram
        /// </summary>
        [JsonProperty("CommercialProgram", Required = Required.AllowNull)]
        [DataMember(Name = "CommercialProgram")]
        public string? CommercialProgram { get; set; }

        /// <summary>
        /// Gets or sets the QuantityOwned
        /// </summary>
        [JsonProperty("QuantityOwned", Required = Required.AllowNull)]
        [DataMember(Name = "QuantityOwned")]
        public int? QuantityOwned { get; set; }

        /// <summary>
        /// Gets or sets the IsEntitled
        /// </summary>
        [JsonProperty("IsEntitled", Required = Required.AllowNull)]
        [DataMember(Name = "IsEntitled")]
        public string? IsEntitled { get; set; }
    }

    /// <summary>
    /// Defines the <see cref="UltimateResponseDetails" />
    /// </summary>
    public class UltimateResponseDetails : UltimateResponse
    {
        /// <summary>
        /// An extra field that only the details shape carries.
        /// </summary>
        [JsonProperty("CheckoutMaxDate", Required = Required.AllowNull)]
        [DataMember(Name = "CheckoutMaxDate")]
        public string? CheckoutMaxDate { get; set; }

        /// <summary>
        /// This is an overload, not an override of object.Equals. Hashing collections and
        /// Equals(object) therefore still compare references.
        /// </summary>
        public bool Equals(UltimateResponseDetails ultimateResponseDetails)
        {
            // Two details count as equal when country id, securable id, licensing mode and licence
            // type match; other fields are ignored. A null and an empty licence type count as
            // equal, but the other three use plain string equality.
            return ultimateResponseDetails != null &&
                ultimateResponseDetails.UltimateCountryId == UltimateCountryId &&
                ultimateResponseDetails.SecurableId == SecurableId &&
                ultimateResponseDetails.LicensingMode == LicensingMode &&
                (ultimateResponseDetails.LicenseType ?? string.Empty).Equals(LicenseType ?? string.Empty);
        }
    }

    /// <summary>
    /// Defines the <see cref="UltimateResponseData" />
    /// </summary>
    [DataContract]
    public class UltimateResponseData : UltimateResponse
    {
        /// <summary>
        /// Leaves ACLs null and the master product fields at their defaults. Only the copying
        /// constructor fills them.
        /// </summary>
        public UltimateResponseData()
        {
        }

        /// <summary>
        /// Copies an entitlement row and folds in ACL data, which may be null. LicenseType and
        /// SubscriptionEndDateTime are not copied, so they stay null. Because LicenseType stays
        /// null, it compares as empty in Equals.
        /// </summary>
        public UltimateResponseData(UltimateResponse ultimateResponse, ACLsData aclsData)
        {
            Key = ultimateResponse.Key;
            UltimateSAPId = ultimateResponse.UltimateSAPId;
            UltimateCountryId = ultimateResponse.UltimateCountryId;
            CountryISO = ultimateResponse.CountryISO;
            PrincipalId = ultimateResponse.PrincipalId;
            SecurableId = ultimateResponse.SecurableId;
            ProductId = ultimateResponse.ProductId;
            ProductName = ultimateResponse.ProductName;
            FeatureString = ultimateResponse.FeatureString;
            // The source AccessKind is not used. The result is 1 only when ACL data is given and
            // its status is Active; otherwise it is 3, including when aclsData is null.
            AccessKind = aclsData != null && aclsData.LicenseStatus == LicenseStatus.Active ? 1 : 3;
            // When ACL data is given, its master product quantity wins. If that quantity is null,
            // or there is no ACL data, the row's own quantity is kept.
            Quantity = aclsData?.MasterProductData.Quantity ?? ultimateResponse.Quantity;
            AccessKindOverride = ultimateResponse.AccessKindOverride;
            OverriddenBy = ultimateResponse.OverriddenBy;
            OverriddenDate = ultimateResponse.OverriddenDate;
            RelType = ultimateResponse.RelType;
            DisplayName = ultimateResponse.DisplayName;
            LicensingMode = ultimateResponse.LicensingMode;
            OnHold = ultimateResponse.OnHold;
            HoldEndDate = ultimateResponse.HoldEndDate;
            SubscriptionEndDate = ultimateResponse.SubscriptionEndDate;
            IsBentley = ultimateResponse.IsBentley;
            UltimateName = ultimateResponse.UltimateName;
            UltimateId = ultimateResponse.UltimateId;
            Active = ultimateResponse.Active;
            IsPassport = ultimateResponse.IsPassport;
            IsPwPassport = ultimateResponse.IsPwPassport;
            IsVisa = ultimateResponse.IsVisa;
            IsLive = ultimateResponse.IsLive;
            IsDeleted = ultimateResponse.IsDeleted;
            UpdateDateTime = ultimateResponse.UpdateDateTime;
            ProductType = ultimateResponse.ProductType;
            IsFree = ultimateResponse.IsFree;
            CommercialProgram = ultimateResponse.CommercialProgram;
            // Same precedence as Quantity: the master product value first, then the row's value.
            QuantityOwned = aclsData?.MasterProductData.QuantityOwned ?? ultimateResponse.QuantityOwned;
            IsEntitled = ultimateResponse.IsEntitled;
            // After this constructor ACLs is never null; with no ACL data it is an empty list.
            ACLs = aclsData?.ACLs ?? new List<ACL>();
            // 0 when there is no ACL data.
            MasterProductId = aclsData?.MasterProductData.MasterProductId ?? 0;
            // An empty string when there is no ACL data, matching the property's initial value.
            MasterProductName = aclsData?.MasterProductData.MasterProductName ?? string.Empty;
        }

        /// <summary>
        /// Gets or sets the List of ACL
        /// </summary>
        [DataMember]

        [Required]
        public List<ACL> ACLs { get; set; }

        /// <summary>
        /// Gets or sets the MasterProductId
        /// </summary>
        [JsonProperty("masterProdId", Required = Required.Default)]
        [DataMember(Name = "masterProdId")]
        public int MasterProductId { get; set; }

        /// <summary>
        /// Gets or sets the MasterProductName
        /// </summary>
        [JsonProperty("masterProdName", Required = Required.Default)]
        [DataMember(Name = "masterProdName")]
        public string MasterProductName { get; set; } = string.Empty;

        /// <summary>
        /// An overload like the one on UltimateResponseDetails. It does not change object.Equals or
        /// hashing.
        /// </summary>
        public bool Equals(UltimateResponseData ultimateResponseData)
        {
            // The same four-field rule as UltimateResponseDetails. ACLs and the master product
            // fields play no part, and a null and an empty licence type count as equal.
            return ultimateResponseData != null &&
                ultimateResponseData.UltimateCountryId == UltimateCountryId &&
                ultimateResponseData.SecurableId == SecurableId &&
                ultimateResponseData.LicensingMode == LicensingMode &&
                (ultimateResponseData.LicenseType ?? string.Empty).Equals(LicenseType ?? string.Empty);
        }
    }
}
