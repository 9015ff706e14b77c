/*
 * Converts search-service results into the JSON shape of the legacy search contract. Each
 * LegacyResponse constructor passes its list to the matching Response constructor, which turns
 * every item into one of the document classes nested here and stores them in response.docs. The
 * facet_counts field is filled only when facet results are supplied. Because docs is typed
 * object[], Newtonsoft.Json writes each element using its runtime type, so the JSON names come
 * from JsonProperty attributes or else from the member names as written. Identifier strings are
 * upper-cased during conversion wherever the source value is not null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Bentley.Entitlement.PolicyEntities;

namespace Bentley.Entitlement.ApiContracts.Search
{
    /// <summary>
    /// Top-level envelope holding the document list and optional facets; the parameterless
    /// constructor leaves both fields null.
    /// </summary>
    public class LegacyResponse
    {
        [JsonProperty("response")]
        public Response response;

        /// <summary>
        /// Only the constructor that takes FacetResults can set this, and only when facets is
        /// non-null; every other constructor leaves it null.
        /// </summary>
        [JsonProperty("facet_counts")]
        public LegacyFacet facet_counts;

        public LegacyResponse() { }

        /// <summary>
        /// Products are nested under a single Doc tagged with ultimateInternalId. For example,
        /// facets whose Field is "CountryISO" fill only facet_fields.CountryISO, while passing no
        /// facets leaves facet_counts null.
        /// </summary>
        public LegacyResponse(List<UltimateResponse> prods, string ultimateInternalId, FacetResults facets = null)
        {
            if (facets != null)
                facet_counts = new LegacyFacet(facets);
            response = new Response(prods, ultimateInternalId);
        }

        /// <summary>
        /// Unlike the constructor above, this one yields one flat Securable per product with
        /// EntityType "UltimateContractDetails", with no Doc wrapper and no facets.
        /// </summary>
        public LegacyResponse(List<UltimateResponse> prods)
        {
            response = new Response(prods);
        }

        public LegacyResponse(List<QualifierOverrideResponse> quals)
        {
            response = new Response(quals);
        }

        public LegacyResponse(List<QualifierResponse> quals)
        {
            response = new Response(quals);
        }

        /// <summary>
        /// The ImsDoc objects are placed into docs as they are, with no conversion.
        /// </summary>
        public LegacyResponse(List<Response.ImsDoc> docs)
        {
            response = new Response(docs);
        }
        /// <summary>
        /// Only the prompt and locale of each custom message reach the output.
        /// </summary>
        public LegacyResponse(List<CustomMessageResponse> docs)
        {
            response = new Response(docs);
        }

        /// <summary>
        /// Writes the values of one facet under a property named after the facet field, inside
        /// facet_fields.
        /// </summary>
        public class LegacyFacet
        {
            /// <summary>
            /// Field is matched without regard to case through ToLower, so a null Field throws
            /// NullReferenceException. Any field other than the three handled leaves all three
            /// arrays null. Only each result's Value is copied, so other members of the results are
            /// not written.
            /// </summary>
            public LegacyFacet(FacetResults facets)
            {
                // Created before the switch, so facet_fields is non-null even when no case
                // matches.
                facet_fields = new LegacyFacetField();
                switch(facets.Field.ToLower())
                {
                    case "countryiso":
                        facet_fields.CountryISO = facets.Results.Select(r => r.Value).ToArray();
                        return;
                    case "ultimatename":
                        facet_fields.UltimateName = facets.Results.Select(r => r.Value).ToArray();
                        return;
                    case "licensingmode":
                        facet_fields.LicensingMode = facets.Results.Select(r => r.Value).ToArray();
                        return;
                }
            }

            public LegacyFacet()
            { }

            public LegacyFacetField facet_fields { get; set; }

            /// <summary>
            /// The FacetResults constructor sets at most one of these three arrays; the other two
            /// stay null.
            /// </summary>
            public class LegacyFacetField
            {
                public string[] LicensingMode { get; set; }
                public string[] CountryISO { get; set; }
                public string[] UltimateName { get; set; }
            }
        }

        /// <summary>
        /// Holds the docs array; which document class fills it depends on the constructor used.
        /// </summary>
        public class Response
        {
            /// <summary>
            /// Starts as an empty array, so the parameterless constructor and an empty product list
            /// both serialize as an empty list rather than null.
            /// </summary>
            [JsonProperty("docs")]
            public object[] docs = new object[] { };

            public Response()
            { }

            public Response(List<UltimateResponse> prods, string ultimateInternalId)
            {
                // Always produces exactly one Doc, even for an empty list; that Doc then has no
                // children and default ultimate-level fields.
                docs = new Doc[] { new Doc(prods, ultimateInternalId) };
            }

            public Response(List<UltimateResponse> prods)
            {
                // An empty list leaves docs as the initial empty array. A null list throws on Any.
                if (prods.Any())
                    docs = prods.Select(p => new ImsDoc.Securable(p, "UltimateContractDetails")).ToArray();
            }

            public Response(List<QualifierOverrideResponse> quals)
            {
                // A null list throws ArgumentNullException from Select. This constructor and the
                // next both build a flat list with no Doc wrapper.
                docs = quals.Select(q => new Doc.QualifierOverrideGet(q)).ToArray();
            }

            public Response(List<QualifierResponse> quals)
            {
                docs = quals.Select(q => new Doc.Qualifier(q)).ToArray();
            }

            /// <summary>
            /// The parameter named docs hides the field, so this.docs is needed. ToArray copies the
            /// items into a new array, so later changes to the list do not reach docs.
            /// </summary>
            public Response(List<ImsDoc> docs)
            {
                this.docs = docs.ToArray();
            }
            public Response(List<CustomMessageResponse> docs)
            {
                this.docs = docs.Select(d => new CustomMessageGet { MessageOverridePrompt = d.MessageOverridePrompt, MessageOverrideLocale = d.MessageOverrideLocale }).ToArray();
            }

            /// <summary>
            /// Carries only the two message-override values copied from each CustomMessageResponse.
            /// </summary>
            public class CustomMessageGet
            {
                public string MessageOverridePrompt { get; set; }

                public string MessageOverrideLocale { get; set; }
            }

            /// <summary>
            /// A user record whose Securable children list the products for that user.
            /// </summary>
            public class ImsDoc
            {
                public string FirstName { get; set; }
                public string LastName { get; set; }
                public string UsageCountryISO { get; set; }
                public string CountryISO { get; set; }
                public string UserId { get; set; }
                /// <summary>
                /// The member name is written to JSON as it stands, because it has no JsonProperty
                /// attribute.
                /// </summary>
                public List<Securable> _childDocuments_ { get; set; }
                public List<string> EntitlementGroupIds { get; set; }

                public ImsDoc() { }

                public ImsDoc(List<UserSecurableResponse> docs, string firstName, string lastName, string usageCountryIso, string countryIso,
                    string userId, List<string> entitlementGroupIds)
                {
                    FirstName = firstName;
                    LastName = lastName;
                    UsageCountryISO = usageCountryIso;
                    CountryISO = countryIso;
                    UserId = userId;
                    EntitlementGroupIds = entitlementGroupIds;

                    // Every child gets EntityType "Securable". A null docs list throws from
                    // Select.
                    _childDocuments_ = docs.Select(d => new Securable(d, "Securable")).ToList();
                }

                /// <summary>
                /// A flat product record. Which fields are filled depends on the constructor. Unset
                /// int fields serialize as 0 and unset strings as null.
                /// </summary>
                public class Securable
                {
                    public string EntityType { get; set; }
                    public int AccessKindOverride { get; set; }
                    public string UsageCountryISO { get; set; }
                    public int AccessKind { get; set; }
                    public string ProductName { get; set; }
                    public string PrincipalId { get; set; }
                    public string SecurableId { get; set; }
                    public string UltimateSAPId { get; set; }
                    public int Quantity { get; set; }
                    public string ProductId { get; set; }
                    public string FeatureString { get; set; }
                    public string OverriddenBy { get; set; }
                    public string UltimateCountryId { get; set; }
                    public string _id_ { get; set; }
                    public string QualifierValue { get; set; }
                    public string QualifierId { get; set; }
                    public string QualifierType { get; set; }
                    public string QualifierName { get; set; }
                    public string MessageLocale { get; set; }
                    public string MessagePrompt { get; set; }
                    public string RequestId { get; set; }
                    public int AccessKindUpdate { get; set; }
                    public int StatusCode { get; set; }
                    public string IsPassport { get; set; }
                    public string IsPwPassport { get; set; }
                    public string IsVisa { get; set; }
                    public string ProductType { get; set; }
                    public string IsFree { get; set; }
                    public string SubscriptionEndDate { get; set; }
                    public Securable() { }

                    /// <summary>
                    /// Copies the product fields from an UltimateResponse. UsageCountryISO takes
                    /// the source CountryISO, and a null Quantity becomes 0. The qualifier,
                    /// message, RequestId and AccessKindUpdate fields are not set here.
                    /// </summary>
                    public Securable(UltimateResponse d, string type = "Securable")
                    {
                        EntityType = type;
                        AccessKindOverride = d.AccessKindOverride;
                        UsageCountryISO = d.CountryISO;
                        AccessKind = d.AccessKind;
                        ProductName = d.ProductName;
                        // Upper-casing applies only when the value is present; null stays null.
                        PrincipalId = d.PrincipalId?.ToUpper();
                        SecurableId = d.SecurableId?.ToUpper();
                        UltimateSAPId = d.UltimateSAPId;
                        Quantity = d.Quantity ?? 0;
                        // ProductId is turned into text here.
                        ProductId = d.ProductId.ToString();
                        FeatureString = d.FeatureString;
                        OverriddenBy = d.OverriddenBy;
                        UltimateCountryId = d.UltimateCountryId?.ToUpper();
                        IsPassport = d.IsPassport;
                        IsPwPassport = d.IsPwPassport;
                        IsVisa = d.IsVisa;
                        ProductType = d.ProductType;
                        IsFree = d.IsFree;
                        SubscriptionEndDate = d.SubscriptionEndDate;
                        // StatusCode is always the integer value of LicenseStatus.ActiveVisaTrial,
                        // whatever the source holds.
                        StatusCode = (int)LicenseStatus.ActiveVisaTrial;
                    }

                    /// <summary>
                    /// Fills fewer fields than the UltimateResponse constructor. Quantity stays 0,
                    /// and UltimateCountryId, the passport and visa flags, ProductType, IsFree and
                    /// SubscriptionEndDate stay null.
                    /// </summary>
                    public Securable(UserSecurableResponse d, string type = "Securable")
                    {
                        EntityType = type;
                        AccessKindOverride = d.AccessKindOverride ?? 0;
                        UsageCountryISO = d.CountryISO;
                        // AccessKind copies the override after its null default is applied, so a
                        // null AccessKindOverride gives 0 for both fields.
                        AccessKind = AccessKindOverride;
                        ProductName = d.ProductName;
                        PrincipalId = d.PrincipalId?.ToUpper();
                        SecurableId = d.SecurableId?.ToUpper();
                        UltimateSAPId = d.UltimateSAPID;
                        ProductId = d.ProductId.ToString();
                        FeatureString = d.FeatureString;
                        OverriddenBy = d.OverriddenBy;
                        StatusCode = (int)LicenseStatus.ActiveVisaTrial;
                    }
                }

                /// <summary>
                /// One access override granted to a principal. AccessKind is text here, while
                /// Securable.AccessKind is an int.
                /// </summary>
                public class AccessOverride
                {
                    public Guid PrincipalId { get; set; }
                    public string EntitlementGroupName { get; set; }
                    public string AccessOverrideType { get; set; }
                    public string AccessKind { get; set; }
                    public AccessOverride() { }
                }

                /// <summary>
                /// MasterProductName starts as an empty string rather than null. Both quantity
                /// fields can be null.
                /// </summary>
                public class MasterProductData
                {
                    public string MasterProductName { get; set; } = string.Empty;
                    public int MasterProductId { get; set; }
                    public int? QuantityOwned { get; set; }
                    public int? Quantity { get; set; }
                    public MasterProductData() { }
                    
                }

                /// <summary>
                /// Groups the license status, ACL list and practitioner fields for one securable.
                /// It has no conversion logic of its own.
                /// </summary>
                public class ACLsData
                {
                    public LicenseStatus LicenseStatus { get; set; }
                    public string SecurableId { get; set; }
                    public List<ACL> ACLs { get; set; }
                    public bool PractitionerCapping { get; set; }
                    public Guid? PracitionerLicenseId { get; set; }
                    public MasterProductData MasterProductData { get; set; }

                    public ACLsData() { }
                }

                /// <summary>
                /// Input to the second SecurableEntitlement constructor; its LicenseStatus and
                /// AccessOverrideDetails decide InterpretedAccessKind there.
                /// </summary>
                public class AccessOverrideData
                {
                    public LicenseStatus LicenseStatus { get; set; }
                    public string SecurableId { get; set; }
                    public List<AccessOverrideDetail> AccessOverrideDetails { get; set; }
                    public bool PractitionerCapping { get; set; }
                    public Guid? PracitionerLicenseId { get; set; }
                    public AccessOverrideData() { }
                }

                /// <summary>
                /// ExcludeFromFinalEntitlement marks a detail that must be skipped when
                /// InterpretedAccessKind is chosen.
                /// </summary>
                public class AccessOverrideDetail : AccessOverride
                {
                    public bool ExcludeFromFinalEntitlement { get; set; }
                    public AccessOverrideDetail() { }
                }

                /// <summary>
                /// The base Securable constructor runs first with EntityType "Securable". Each
                /// constructor here then overwrites Quantity with the practitioner-capped value.
                /// </summary>
                public class SecurableEntitlement : Securable
                {
                    public string LicensingMode { get; set; }
                    public string CheckoutMaxDate { get; set; }
                    /// <summary>
                    /// AccessOverrides and InterpretedAccessKind are public fields rather than
                    /// properties; Newtonsoft.Json writes them as well.
                    /// </summary>
                    public IEnumerable<AccessOverride> AccessOverrides;
                    public string InterpretedAccessKind;
                    public int? QuantityOwned { get; set; }
                    public bool PractitionerCapping { get; set; }
                    public Guid? PracitionerLicenseId { get; set; }

                    public SecurableEntitlement() { }

                    /// <summary>
                    /// The caller supplies the interpreted access kind, the override list and the
                    /// checkout date directly; nothing is derived from them.
                    /// </summary>
                    public SecurableEntitlement(UltimateResponse ultimateResponse, string interpretedAccessKind, 
                        List<AccessOverride> accessOverrides, string checkoutDateForEntitlement,
                        Guid? practitionerLicenseId, bool practitionerCapping) : base(ultimateResponse, "Securable")
                    {
                        LicensingMode = ultimateResponse.LicensingMode;
                        AccessOverrides = accessOverrides;
                        CheckoutMaxDate = checkoutDateForEntitlement;
                        InterpretedAccessKind = interpretedAccessKind;
                        QuantityOwned = ultimateResponse.QuantityOwned;
                        // The cap applies only when a license id is present and capping is on. For
                        // example, with Quantity 5: an id and capping give 1; an id without
                        // capping gives 5; capping without an id gives 5. A null Quantity gives 0.
                        Quantity = (practitionerLicenseId.HasValue && practitionerCapping) ? 1 : ultimateResponse.Quantity.GetValueOrDefault();
                        PracitionerLicenseId = practitionerLicenseId;
                        PractitionerCapping = practitionerCapping;
                    }
                    /// <summary>
                    /// Derives InterpretedAccessKind from accessOverrideData instead of taking it
                    /// from the caller.
                    /// </summary>
                    public SecurableEntitlement(UltimateResponse ultimateResponse, AccessOverrideData accessOverrideData,
                        Guid? practitionerLicenseId, bool practitionerCapping) : base(ultimateResponse, "Securable")
                    {
                        LicensingMode = ultimateResponse.LicensingMode;
                        // The whole detail list is exposed, excluded entries included; the
                        // exclusion flag matters only for choosing InterpretedAccessKind.
                        AccessOverrides = accessOverrideData.AccessOverrideDetails;
                        // Comparing with true treats a null list the same as an empty one.
                        if (accessOverrideData.AccessOverrideDetails?.Any() == true)
                        {
                            // The first detail in list order that is not excluded wins. For
                            // example, details [X excluded, Y, Z] give Y's AccessKind.
                            var accessOverrideDetail = accessOverrideData.AccessOverrideDetails.FirstOrDefault(a => !a.ExcludeFromFinalEntitlement);
                            if (accessOverrideDetail != null)
                                InterpretedAccessKind = accessOverrideDetail.AccessKind;
                        }
                        // Also reached when no detail qualifies or the chosen detail's AccessKind
                        // is null. ActiveUnassigned gives the enum name of AccessKind.Free, and
                        // any other status gives AccessKind.Reduced.
                        if (InterpretedAccessKind == null)
                            InterpretedAccessKind = accessOverrideData.LicenseStatus == LicenseStatus.ActiveUnassigned ? Bentley.Entitlement.PolicyEntities.AccessKind.Free.ToString() : Bentley.Entitlement.PolicyEntities.AccessKind.Reduced.ToString();
                        QuantityOwned = ultimateResponse.QuantityOwned;
                        // Same capping rule as the other constructor, so the Quantity set by the
                        // base constructor is replaced.
                        Quantity = (practitionerLicenseId.HasValue && practitionerCapping) ? 1 : ultimateResponse.Quantity.GetValueOrDefault();
                        PracitionerLicenseId = practitionerLicenseId;
                        PractitionerCapping = practitionerCapping;
                    }
                }
            }


            /// <summary>
            /// An ultimate-level document whose _childDocuments_ hold products, overrides or
            /// qualifiers. The JsonProperty attributes set the JSON names, for example Id as _id_,
            /// Type as type_s and Version as _version_.
            /// </summary>
            public class Doc
            {
                [JsonProperty("_id_")]
                public string Id { get; set; }

                [JsonProperty("UltimateSAPId")]
                public string UltimateSAPId { get; set; }

                [JsonProperty("UltimateId")]
                public string UltimateId { get; set; }

                [JsonProperty("type_s")]
                public string Type { get; set; }

                [JsonProperty("UltimateName")]
                public string UltimateName { get; set; }

                /// <summary>
                /// The product constructor fills this with a single element, the ultimateInternalId
                /// it is given.
                /// </summary>
                [JsonProperty("UltimateReferenceId")]
                public string[] UltimateReferenceId { get; set; }

                [JsonProperty("HasCSS")]
                public int HasCSS { get; set; }

                [JsonProperty("OnHold")]
                public int OnHold { get; set; }

                [JsonProperty("SubscriptionEndDate")]
                public string SubscriptionEndDate { get; set; }

                [JsonProperty("DisplayName")]
                public string DisplayName { get; set; }

                [JsonProperty("HoldEndDate")]
                public string HoldEndDate { get; set; }

                [JsonProperty("IsBentley")]
                public int IsBentley { get; set; }

                [JsonProperty("CommercialProgram")]
                public string CommercialProgram { get; set; }

                [JsonProperty("LicensingMode")]
                public string LicensingMode { get; set; }

                [JsonProperty("SalesOU")]
                public string SalesOU { get; set; }

                /// <summary>
                /// The product constructor sets this to the constant 1.
                /// </summary>
                [JsonProperty("_version_")]
                public long Version { get; set; }

                [JsonProperty("Active")]
                public string Active { get; set; }

                [JsonProperty("IsLive")]
                public string IsLive { get; set; }

                [JsonProperty("IsDeleted")]
                public string IsDeleted { get; set; }

                /// <summary>
                /// Typed object[] so it can hold ProductInfo, QualifierOverrideGet or Qualifier
                /// items, depending on the constructor.
                /// </summary>
                public object[] _childDocuments_;

                /// <summary>
                /// Every Doc starts with "Ultimate" here. It is copied into Type only when the
                /// product list is non-empty.
                /// </summary>
                public string EntityType = "Ultimate";

                /// <summary>
                /// One product under an ultimate Doc. The product constructor leaves the qualifier,
                /// message, attribute, access and override fields null.
                /// </summary>
                public class ProductInfo
                {
                    public string FeatureString { get; set; }
                    public string CountryISO { get; set; }
                    public string UltimateSAPId { get; set; }
                    public int Quantity { get; set; }

                    /// <summary>
                    /// Written to JSON as _id_.
                    /// </summary>
                    [JsonProperty("_id_")]
                    public string SAPId { get; set; }

                    /// <summary>
                    /// Written to JSON as "ProductId", not "Id".
                    /// </summary>
                    [JsonProperty("ProductId")]
                    public int Id { get; set; }

                    public string Name { get; set; }

                    [JsonProperty("type_s")]
                    public string Type { get; set; }

                    [JsonProperty("Locale")]
                    public string Locale { get; set; }

                    [JsonProperty("AccessKind")]
                    public int AccessKind { get; set; }

                    [JsonProperty("AccessKindOverride")]
                    public int AccessKindOverride { get; set; }

                    [JsonProperty("ProductName")]
                    public string ProductName { get; set; }

                    [JsonProperty("PrincipalId")]
                    public string PrincipalId { get; set; }

                    [JsonProperty("AttributeId")]
                    public string AttributeId { get; set; }

                    [JsonProperty("SecurableId")]
                    public string SecurableId { get; set; }

                    [JsonProperty("QualifierAttributeName")]
                    public string QualifierAttributeName { get; set; }

                    [JsonProperty("QualifierId")]
                    public string QualifierId { get; set; }

                    [JsonProperty("QualifierAttributeValue")]
                    public string QualifierAttributeValue { get; set; }

                    [JsonProperty("MessageName")]
                    public string MessageName { get; set; }

                    [JsonProperty("UltimateName")]
                    public string UltimateName { get; set; }

                    [JsonProperty("MessageValue")]
                    public string MessageValue { get; set; }

                    [JsonProperty("AccessId")]
                    public string AccessId { get; set; }

                    [JsonProperty("QualifierAttributeId")]
                    public string QualifierAttributeId { get; set; }

                    [JsonProperty("IsLive")]
                    public string IsLive { get; set; }

                    [JsonProperty("OverrideValue")]
                    public string OverrideValue { get; set; }

                    [JsonProperty("QualifierName")]
                    public string QualifierName { get; set; }

                    [JsonProperty("UltimateCountryId")]
                    public string UltimateCountryId { get; set; }

                    [JsonProperty("MessageId")]
                    public string MessageId { get; set; }

                    [JsonProperty("IsDeleted")]
                    public string IsDeleted { get; set; }

                    [JsonProperty("IsVisa")]
                    public string IsVisa { get; set; }

                    [JsonProperty("IsPassport")]
                    public string IsPassport { get; set; }

                    [JsonProperty("IsPWPassport")]
                    public string IsPWPassport { get; set; }

                    [JsonProperty("IsFree")]
                    public string IsFree { get; set; }

                    [JsonProperty("ProductType")]
                    public string ProductType { get; set; }

                    public ProductInfo()
                    { }

                    public ProductInfo(UltimateResponse response)
                    {
                        FeatureString = response.FeatureString;
                        CountryISO = response.CountryISO;
                        UltimateSAPId = response.UltimateSAPId;
                        Quantity = response.Quantity ?? 0;

                        // Set to the same fixed value for every product rather than taken from the
                        // source.
                        SAPId = Guid.Empty.ToString();
                        Id = response.ProductId;
                        // Name comes from the source DisplayName, not from ProductName.
                        Name = response.DisplayName;
                        AccessKind = response.AccessKind;
                        AccessKindOverride = response.AccessKindOverride;
                        ProductName = response.ProductName;
                        // The three identifier fields are upper-cased when present, as in
                        // Securable.
                        PrincipalId = response.PrincipalId?.ToUpper();
                        SecurableId = response.SecurableId?.ToUpper();
                        UltimateName = response.UltimateName;
                        IsLive = response.IsLive;
                        UltimateCountryId = response.UltimateCountryId?.ToUpper();
                        IsDeleted = response.IsDeleted;
                        IsVisa = response.IsVisa;
                        IsFree = response.IsFree;
                        IsPassport = response.IsPassport;
                        IsPWPassport = response.IsPwPassport;
                        ProductType = response.ProductType;
                    }
                }

                /// <summary>
                /// Has no JsonProperty attributes, so its JSON names are the property names as
                /// written.
                /// </summary>
                public class QualifierOverrideGet
                {
                    public QualifierOverrideGet() { }

                    /// <summary>
                    /// Upper-cases the four identifier fields when present. Value, name, override
                    /// level and country are copied unchanged.
                    /// </summary>
                    public QualifierOverrideGet(QualifierOverrideResponse response)
                    {
                        PrincipalId = response.PrincipalId?.ToUpper();
                        SecurableId = response.SecurableId?.ToUpper();
                        QualifierValue = response.QualifierValue;
                        QualifierName = response.QualifierName;
                        MessageOverrideId = response.MessageOverrideId?.ToUpper();
                        QualifierId = response.QualifierId?.ToUpper();
                        OverrideLevel = response.OverrideLevel;
                        CountryISO = response.CountryISO;
                    }

                    public string PrincipalId { get; set; }
                    public string SecurableId { get; set; }
                    public string QualifierValue { get; set; }
                    public string QualifierName { get; set; }
                    public string MessageOverrideId { get; set; }
                    public string QualifierId { get; set; }
                    public string OverrideLevel { get; set; }
                    public string CountryISO { get; set; }
                }

                /// <summary>
                /// A qualifier document with an optional message child.
                /// </summary>
                public class Qualifier
                {
                    public string QualifierName { get; set; }
                    public string EntityType { get; set; }
                    public string QualifierValueTypeName { get; set; }
                    public int QualifierAttributeId { get; set; }
                    public string QualifierValue { get; set; }
                    public string QualifierDescription { get; set; }
                    public string _id_ { get; set; }
                    public string QualifierId { get; set; }
                    public int QualifierTypeId { get; set; }
                    public string QualifierType { get; set; }
                    public string QualifierValueTypeId { get; set; }
                    public long _version_ { get; set; }
                    public List<QualifierMessageInfo> _childDocuments_ { get; set; }

                    public Qualifier() { }

                    /// <summary>
                    /// EntityType is always "Qualifier". Null numeric sources become 0. _id_ and
                    /// _version_ are left unset.
                    /// </summary>
                    public Qualifier(QualifierResponse qual)
                    {
                        QualifierName = qual.QualifierName;
                        EntityType = "Qualifier";
                        QualifierValueTypeName = qual.QualifierValueType;
                        QualifierAttributeId = qual.QualifierAttributeId ?? 0;
                        QualifierValue = qual.QualifierValue;
                        QualifierDescription = qual.QualifierDescription;
                        QualifierId = qual.QualifierId;
                        QualifierTypeId = qual.QualifierTypeid ?? 0;
                        QualifierType = qual.QualifierType;
                        // A null source gives the text "0".
                        QualifierValueTypeId = (qual.QualifierValueTypeId ?? 0).ToString();
                        // The message child exists only when MessageValue is non-empty; otherwise
                        // _childDocuments_ stays null, not an empty list.
                        if (!string.IsNullOrEmpty(qual.MessageValue))
                            _childDocuments_ = new List<QualifierMessageInfo> { new QualifierMessageInfo(qual) };
                    }
                }

                /// <summary>
                /// Built from the same QualifierResponse row as its parent, so each Qualifier
                /// carries at most one message.
                /// </summary>
                public class QualifierMessageInfo
                {
                    public string Locale { get; set; }
                    public string MessageValue { get; set; }

                    public string EntityType { get; set; }

                    public string MessageIntId { get; set; }

                    public string _id_ { get; set; }

                    public string QualifierId { get; set; }

                    public string InsertDateTime { get; set; }

                    public string MessageName { get; set; }

                    public string MessageId { get; set; }

                    public string InsertedBy { get; set; }
                    public QualifierMessageInfo()
                    { }
                    public QualifierMessageInfo(QualifierResponse msg)
                    {
                        Locale = msg.Locale;
                        MessageValue = msg.MessageValue;
                        EntityType = "QualifierMessage";
                        // A null MessageIntId gives the text "0".
                        MessageIntId = (msg.MessageIntId ?? 0).ToString();
                        QualifierId = msg.QualifierId;
                        InsertDateTime = msg.InsertDateTime.ToString();
                        MessageName = msg.MessageName;
                        // MessageId is taken from the source Key.
                        MessageId = msg.Key;
                        InsertedBy = msg.InsertedBy;
                    }
                }

                public Doc() { }
                /// <summary>
                /// Children are built from every product, but the ultimate-level fields come only
                /// from the first product. Values in later products are neither compared nor used.
                /// </summary>
                public Doc(List<UltimateResponse> prods, string ultimateInternalId)
                {
                    _childDocuments_ = prods.Select(p => new ProductInfo(p)).ToArray();
                    // An empty list gives an empty child array. The ultimate fields and Type then
                    // stay at their defaults, so Type is null.
                    if (prods.Any())
                    {
                        var ultimateInfo = prods.First();
                        UltimateSAPId = ultimateInfo.UltimateSAPId;
                        UltimateId = ultimateInfo.UltimateId;
                        // Type mirrors the EntityType field, so it is "Ultimate".
                        Type = EntityType;
                        UltimateName = ultimateInfo.UltimateName;
                        UltimateReferenceId = new[] { ultimateInternalId };
                        // HasCSS is always 0, whatever the input holds.
                        HasCSS = 0;
                        OnHold = ultimateInfo.OnHold;
                        SubscriptionEndDate = ultimateInfo.SubscriptionEndDate;
                        DisplayName = ultimateInfo.DisplayName;
                        HoldEndDate = ultimateInfo.HoldEndDate;
                        IsBentley = ultimateInfo.IsBentley;
                        LicensingMode = ultimateInfo.LicensingMode;
                        Version = 1;
                        Active = ultimateInfo.Active;
                        IsLive = ultimateInfo.IsLive;
                        IsDeleted = ultimateInfo.IsDeleted;
                    }
                }

                /// <summary>
                /// Fills only the children. The ultimate-level fields and Type stay at their
                /// defaults.
                /// </summary>
                public Doc(List<QualifierOverrideResponse> prods)
                {
                    _childDocuments_ = prods.Select(p => new QualifierOverrideGet(p)).ToArray();
                }

                /// <summary>
                /// Fills only the children, as above. Each Qualifier may carry its own message
                /// child.
                /// </summary>
                public Doc(List<QualifierResponse> quals)
                {
                    _childDocuments_ = quals.Select(p => new Qualifier(p)).ToArray();
                }
            }
        }
    }
}
