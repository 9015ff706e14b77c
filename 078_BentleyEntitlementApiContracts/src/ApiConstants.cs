/*
 * Holds the string constants shared by the entitlement services and their clients: the JSON keys
 * used on the wire under JsonPropertyNames, and URL route templates under Routes, grouped by
 * service in nested structs. The structs hold only const members, so they act as named groups and
 * carry no instance data. Because C# copies const values into every referencing assembly at
 * compile time, a changed value reaches a consumer only after that consumer is rebuilt. Route
 * values with braces follow Web API template syntax: {name} is a placeholder, a trailing ? makes
 * it optional, and :int restricts it to an integer.
 */
using Bentley.Entitlement.ApiContracts.PolicyService;

namespace Bentley.Entitlement.ApiContracts
{
    /// <summary>
    /// Static, so it is never instantiated. Every value is reached by its full path, such as
    /// ApiConstants.JsonPropertyNames.Quantity or ApiConstants.Routes.PolicyService.GetPolicy.
    /// </summary>
    public static class ApiConstants
    {
        /// <summary>
        /// Maps each model property to the key it carries in JSON. Most keys are short camel-case
        /// forms, such as Quantity as "qnty". Others keep the full PascalCase name, such as
        /// MasterId as "MasterId". The constant's name does not show which style its key uses, so
        /// anything built by hand must use the value, not the name.
        /// </summary>
        public struct JsonPropertyNames
        {
            public const string Result = "result";
            public const string Key = "key";
            /// <summary>
            /// The key is "val", not "value". A payload written with the constant's name as its key
            /// does not match.
            /// </summary>
            public const string Value = "val";
            public const string Successful = "success";
            public const string Message = "msg";
            public const string Status = "status";
            public const string UltimateSAPId = "ultSAPId";
            public const string UltimateCountryId = "ultCnt";
            public const string CountryISO = "cntIso";
            public const string PrincipalId = "pcplId";
            public const string SecurableId = "secId";
            public const string SecurableKindId = "seckdId";
            public const string Owner = "owner";
            public const string DefaultTrialPeriod = "dfltTrlPrd";
            /// <summary>
            /// Unlike DefaultTrialPeriod above, this key starts with a capital letter. The casing
            /// is part of the key as written.
            /// </summary>
            public const string TrialEntitlementDuration = "TrlEntDur";
            public const string IntroducedOn = "intrdOn";
            public const string SecurableIntId = "secIntId";
            public const string ProductId = "prodId";
            public const string MasterProductId = "masterProdId";
            public const string ProductName = "prodName";
            public const string MasterProductName = "masterProdName";
            public const string FeatureString = "fstr";
            public const string CapabilityId = "cpbltId";
            public const string IsFeatureString = "isFstr";
            public const string AccessKind = "acsKind";
            public const string Quantity = "qnty";
            public const string AccessKindOverride = "acsKindOvrd";
            public const string OverriddenBy = "ovrdnBy";
            /// <summary>
            /// The two message-override keys follow no single pattern. "messageOverriddenBy" is
            /// spelled out, while "msgovrdnDate" below is abbreviated and all lowercase. Neither
            /// matches the plain "ovrdnBy" and "ovrdnDate" pair.
            /// </summary>
            public const string MessageOverriddenBy = "messageOverriddenBy";
            public const string OverriddenDate = "ovrdnDate";
            public const string MessageOverriddenDate = "msgovrdnDate";
            public const string RelType = "relType";
            public const string IsDeleted = "deleted";
            /// <summary>
            /// One of the keys that equals its constant name in full, with no abbreviation.
            /// </summary>
            public const string RequiresMachineRegistration = "RequiresMachineRegistration";
            public const string UpdateDateTime = "updateDateTime";
            public const string MasterType = "MasterType";
            public const string DisplayName = "dispName";
            public const string Name = "name";
            public const string LicensingMode = "licMode";
            public const string LicenseType = "licType";
            public const string OnHold = "onHold";
            public const string HoldEndDate = "holdEndDate";
            public const string SubscriptionEndDate = "subEndDate";
            /// <summary>
            /// A separate key from SubscriptionEndDate above ("subEndDate"), so the date-only and
            /// date-time values can travel side by side in one object.
            /// </summary>
            public const string SubscriptionEndDateTime = "subEndDateTime";
            public const string IsBentley = "isBentley";
            public const string UltimateName = "ultName";
            public const string UltimateId = "ultId";
            public const string UltimateReferenceId = "ultRefId";
            public const string Active = "active";
            public const string IsLive = "isLive";
            public const string RequestId = "reqId";
            public const string Count = "cnt";
            public const string QualifierName = "qualName";
            public const string QualifierValue = "qualVal";
            public const string QualifierId = "qualId";
            public const string QualifierType = "qualType";
            public const string OverrideLevel = "ovrdLevel";
            public const string MessagePrompt = "msgPrompt";
            public const string MessageOverridePrompt = "msgOverridePrompt";
            public const string MessageLocale = "msgLocale";
            /// <summary>
            /// Spelled out, while the neighbouring MessageLocale uses the abbreviated "msgLocale".
            /// </summary>
            public const string MessageOverrideLocale = "messageOverrideLocale";
            public const string Locale = "locale";
            public const string MessageOverrideId = "msgOvrdId";
            public const string QualifierValueTypeId = "qualValTypeId";
            public const string QualifierValueType = "qualValType";
            public const string QualifierValueTypeName = "qualValTypeName";
            public const string QualifierDescription = "qualDesc";
            public const string Description = "desc";
            public const string QualifierTypeId = "qualTypeId";
            public const string QualifierAttributeId = "qualAttribId";
            public const string QualifierIntId = "qualIntId";
            public const string MessageIntId = "msgIntId";
            public const string MessageValue = "msgVal";
            public const string MessageName = "msgName";
            public const string MessageId = "msgId";
            public const string InsertDateTime = "insertDateTime";
            public const string InsertedBy = "insertedBy";
            public const string UpdatedBy = "updatedBy";
            public const string OrganizationName = "orgName";
            public const string OrganizationId = "orgId";
            public const string Email = "email";
            public const string AltEmail = "altEmail";
            public const string JobTitle = "job";
            public const string City = "city";
            public const string Address1 = "adr1";
            public const string FirstName = "firstName";
            public const string LastName = "lastName";
            public const string UserId = "userId";
            public const string State = "state";
            public const string StatusId = "statusId";
            /// <summary>
            /// Written all lowercase, without the camel-case humps the other keys use.
            /// </summary>
            public const string UsesProjectAccounting = "usesprojectaccounting";
            public const string LastLogin = "lastLogin";
            public const string LanguageIso = "langIso";
            public const string RoleName = "roleName";
            public const string RoleId = "roleId";
            public const string Securables = "securables";
            public const string FacetResults = "facets";
            public const string FacetField = "fctField";
            /// <summary>
            /// The key drops the "Id" suffix that the constant's name carries.
            /// </summary>
            public const string TrialEntitlementId = "trialEntitlement";
            public const string Version = "version";
            public const string TrialStartDateTime = "trialStartDateTime";
            public const string LastAccessedDateTime = "lastAccessedDateTime";
            /// <summary>
            /// Differs from InsertDateTime ("insertDateTime") only by "ed". The two are distinct
            /// keys and cannot be swapped.
            /// </summary>
            public const string InsertedDateTime = "insertedDateTime";
            public const string MasterId = "MasterId";
            public const string LicenseCriteria = "LicenseCriteria";
            public const string MasterRequired = "MasterRequired";
            public const string Priority = "Priority";
            public const string PrincipalType = "PrincipalType";
            public const string Tags = "Tags";
            public const string Id = "Id";
            public const string Brand = "brand";
            public const string ELS = "els";
            public const string ELSStatus = "elsStatus";
            public const string Family = "family";
            public const string IncludeForBilling = "incldForBilling";
            public const string IsEval = "isEval";
            public const string IsFree = "isFree";
            public const string IsSELECTFree = "isSelFree";
            public const string IsPassport = "isPassport";
            public const string IsPwPassport = "isPwPassport";
            public const string IsSELECTOpenAccess = "isSOA";
            public const string IsSubscription = "isSbscrption";
            public const string IsVisa = "isVisa";
            public const string VisaCategory = "visaCtgry";
            public const string LicenseStatus = "licStatus";
            public const string ProductLine = "prdLine";
            public const string ProductLineId = "prdLineId";
            public const string ProductType = "prdType";
            /// <summary>
            /// From here down, most keys are the PascalCase constant name itself rather than an
            /// abbreviation.
            /// </summary>
            public const string CommercialProgram = "CommercialProgram";
            public const string QuantityOwned = "QuantityOwned";
            public const string IsEntitled = "IsEntitled";
            public const string CheckoutMaxDate = "CheckoutMaxDate";
            public const string IMSGuid = "IMSGuid";
            public const string PractitionerLicenseId = "PractitionerLicenseId";
            public const string UserEmail = "UserEmail";
            public const string StartDate = "StartDate";
            public const string LastUpdatedBy = "LastUpdatedBy";
            public const string ContextGroup = "ContextGroup";
            public const string MaterialDescription = "MaterialDescription";
            public const string TransactionNum = "TransactionNum";
            public const string LineNum = "LineNum";
            public const string TransactionDesc = "TransactionDesc";
            /// <summary>
            /// Same value as StartDate, so ContractStartDate and StartDate name the same key on the
            /// wire. Likewise ContractEndDate is just "EndDate".
            /// </summary>
            public const string ContractStartDate = "StartDate";
            public const string ContractEndDate = "EndDate";
            public const string BillTo = "BillTo";
            public const string ShipTo = "ShipTo";
            public const string SoldTo = "SoldTo";
            public const string Account = "Account";
            public const string Product = "Product";
            public const string ProdDesc = "ProdDesc";
            public const string MaterialGroup = "MaterialGroup";
            public const string UsageType = "UsageType";
            /// <summary>
            /// Its value is "Quantity", which differs from the Quantity constant above, whose key
            /// is "qnty". Pick the constant by the key the payload expects.
            /// </summary>
            public const string ContractQuantity = "Quantity";
            public const string ItemCategory = "ItemCategory";
            public const string IsCancelled = "IsCancelled";

            /// <summary>
            /// Keys for node-locked and server licensing data, all in PascalCase.
            /// </summary>
            public const string IsNodeLocked = "IsNodeLocked";
            public const string NodeLockedSerialNumber = "NodeLockedSerialNumber";
            public const string ServerType = "ServerType";
            public const string ServerActivationKey = "ServerActivationKey";
            public const string ServerSerialNumber = "ServerSerialNumber";

            /// <summary>
            /// Keys for event and order data. OrderItems names a collection, while OrderItemId
            /// names a single item.
            /// </summary>
            public const string EventId = "EventId";
            public const string OrderId = "OrderId";
            public const string OrderItemId = "OrderItemId";
            public const string OrderItems = "OrderItems";
        }

        /// <summary>
        /// The routes for the web services
        /// </summary>
        public struct Routes
        {
            /// <summary>
            /// These two prefixes sit directly on Routes rather than in a nested group. Each ends
            /// with a slash so that a path can be appended.
            /// </summary>
            public const string SearchLegacyRoute = "Bentley.Entitlement.PolicyService/SearchSvcWebApi/";
            public const string PolicyLegacyRoute = "Bentley.Entitlement.PolicyService/PolicySvcWebApi/";
            /// <summary>
            /// Every route here starts with BaseRoot, but each constant spells the prefix out in
            /// full instead of joining it to BaseRoot. Changing BaseRoot therefore moves none of
            /// them.
            /// </summary>
            public struct AdminEntitlementServices
            {
                public const string BaseRoot = "entitlement/api/";
                public const string Access = "entitlement/api/Access";
                /// <summary>
                /// Same path string as Access, but a separate constant. Editing one leaves the
                /// other unchanged.
                /// </summary>
                public const string DeleteAccessOverride = "entitlement/api/Access";
                public const string BulkAccessOverrideDelete = "entitlement/api/BulkAccessDelete";
                public const string DeleteLegacyGroupAccessOverride = "entitlement/api/LegacyGroupAccess";
                /// <summary>
                /// {requestId} is a path placeholder. For example,
                /// "entitlement/api/GetRequestStatus/abc" binds requestId to "abc".
                /// </summary>
                public const string GetRequestStatus = "entitlement/api/GetRequestStatus/{requestId}";
                public const string Ping = "entitlement/api/ping";
                public const string DeleteUserExceptionsByUser = "entitlement/api/UserExceptions";
                /// <summary>
                /// Same path string as DeleteUserExceptionsByUser. The Get pair below, by contrast,
                /// tells user from product by a final path segment.
                /// </summary>
                public const string DeleteUserExceptionsByProduct = "entitlement/api/UserExceptions";
                public const string GetUserExceptionsByUser = "entitlement/api/UserExceptions/User";
                public const string GetUserExceptionsByProduct = "entitlement/api/UserExceptions/Product";

            }

            /// <summary>
            /// Same layout as AdminEntitlementServices, under the "qualifier/api/" prefix, with
            /// each route written out in full.
            /// </summary>
            public struct AdminQualifierServices
            {
                public const string BaseRoot = "qualifier/api/";
                public const string GetqualifierRequestStatus = "qualifier/api/GetRequestStatus/{requestId}";
                public const string QualifierOverride = "qualifier/api/QualifierOverride";
                public const string UpdateCustomMessage = "qualifier/api/UpdateCustomMessage";
                public const string ResetCustomMessage = "qualifier/api/ResetCustomMessage";
                public const string Ping = "qualifier/api/ping";
            }

            /// <summary>
            /// This group has no BaseRoot. Every route starts with "EntitlementCountry", and the
            /// mapping routes take {ultimateId} from the path.
            /// </summary>
            public struct EntitlementCountry
            {
                public const string GetBestMatchingEntitlementCountry = "EntitlementCountry";
                public const string GetProfileCountryToUsageCountryMapping = "EntitlementCountry/Mapping/{ultimateId}";
                /// <summary>
                /// Adds {profileCountryIso} to address one mapping. The two routes below share one
                /// string that ends in a slash and has no country segment.
                /// </summary>
                public const string SetProfileCountryToUsageCountryMappingSingle = "EntitlementCountry/Mapping/{ultimateId}/{profileCountryIso}";
                public const string SetProfileCountryToUsageCountryMapping = "EntitlementCountry/Mapping/{ultimateId}/";
                public const string DeleteProfileCountryToUsageCountryMapping = "EntitlementCountry/Mapping/{ultimateId}/";
            }

            public struct HealthCheckController
            {
                /// <summary>
                /// Has no "api" prefix or version segment, unlike most other routes.
                /// </summary>
                public const string HealthCheck = "healthcheck";
            }

            public struct LegacyServices
            {
                /// <summary>
                /// Only the first two routes below start with this "token/" prefix. The rest live
                /// under "Entitlements/".
                /// </summary>
                public const string BaseRoot = "token/";
                public const string GetLegacyUltimate = "token/ultimate/select";
                public const string GetLegacyQualifiers = "token/qualifiers/select";
                public const string GetUltimateName = "Entitlements/UltimateName";
                public const string GetLicensingMode = "Entitlements/LicensingMode";
                public const string GetUltimateContract = "Entitlements/UltimateContract";
                public const string GetAllUltimateContract = "Entitlements/UltimateContract/All";
                public const string GetUltimateContractPooledByCountryISO = "Entitlements/UltimateContract/Pooled/CountryISO";
                public const string GetProductCheckoutInfo = "Entitlements/ProductCheckoutInfo";
				public const string GetUltimateContractByCountryISO = "Entitlements/UltimateContract/CountryISO";
                public const string GetUltimateContractByUser = "Entitlements/UltimateContract/User";
                public const string EntitlementsQualifierOverride = "Entitlements/QualifierOverride";
                public const string CustomMessage = "Entitlements/QualifierOverride/CustomMessage";
                public const string GetUltimateCountryISO = "Entitlements/CountryISO";
                public const string GetDefaultQualifiers = "Entitlements/DefaultQualifier";
                public const string GetUserProductByPrincipalId = "Entitlements/UserProducts/PrincipalId/{principalId}";
                public const string GetUserProductBySecurableId = "Entitlements/UserProducts/SecurableId/{securableId}";
                /// <summary>
                /// The trailing {countryiso?} is optional, so the route matches with or without a
                /// country segment. For example, ".../Principals/p1" and ".../Principals/p1/US"
                /// both match, with countryiso left empty in the first.
                /// </summary>
                public const string GetEntitlementGroupAccessByPrincipalId = "Entitlements/EntitlementGroupAcccess/Principals/{principalId}/{countryiso?}";
                public const string GetEntitlementGroupAccessBySecurableId = "Entitlements/EntitlementGroupAcccess/Securables/{securableId}/{countryiso?}";
            }
            /// <summary>
            /// This group has no BaseRoot. Every route starts with "MachineRestrictions/".
            /// </summary>
            public struct MachineRestrictions
            {
                public const string GetMachines = "MachineRestrictions/GetMachines";
                public const string GetDeniedMachines = "MachineRestrictions/GetDeniedMachines";
                public const string AddMachines = "MachineRestrictions/AddMachines";
                public const string DeleteMachines = "MachineRestrictions/DeleteMachines";
                public const string UnblockMachines = "MachineRestrictions/UnblockMachines";
                public const string GetNoSelectEntitlements = "MachineRestrictions/NoSelectEntitlements";
            }
            public struct PolicyService
            {
                /// <summary>
                /// Same "api/" value as Search.BaseRoot, so a path alone does not show which of
                /// these two groups it came from.
                /// </summary>
                public const string BaseRoot = "api/";
                public const string GetRefreshPolicy = "api/GetRefreshPolicy";
                public const string GetAnonymousRefreshPolicy = "api/Anonymous/GetRefreshPolicy";
                public const string GetPolicy = "api/GetPolicy";
                public const string GetPolicyWithCert = "api/PolicyWithCert";
                /// <summary>
                /// Here the constant's name and its path differ: CheckoutPolicy maps to
                /// "ReservePolicy". CheckoutOemPolicy and
                /// GetOnBehalfOfPolicyTokenWithAccessKeyAsync below differ from their paths in the
                /// same way.
                /// </summary>
                public const string CheckoutPolicy = "api/ReservePolicy";
                public const string CheckoutOemPolicy = "api/ReserveOemPolicy";
                public const string GetOnBehalfOfPolicy = "api/GetOnBehalfOfPolicy";
                public const string GetPolicyWithAccessKey = "api/GetPolicyWithAccessKey";
                public const string GetOnBehalfOfPolicyTokenWithAccessKeyAsync = "api/GetOnBehalfOfPolicyWithAccessKey";
                public const string GetInternalPolicy = "api/GetInternalPolicy";
                public const string PolicyTokenSigningCertificate = "api/PolicyTokenSigningCertificate";
                public const string GetWebEntitlement = "api/WebEntitlement";
                public const string GetWebEntitlementWithAccessKey = "api/WebEntitlement/AccessKey";
                public const string GetEntitlementGroupId = "api/GetEntitlementGroupId";
                public const string GetEntitlementGroups = "api/EntitlementGroups";
                /// <summary>
                /// Needs both {ultimateId} and {countryIso} in the path, in that order.
                /// </summary>
                public const string GetSelMasterId = "api/SelMasterId/{ultimateId}/{countryIso}";
                public const string ClearCachedUserById = "api/ClearCachedUserById/{userId}";
                /// <summary>
                /// The email address travels as a path segment, so it must be a value that fits in
                /// a URL path.
                /// </summary>
                public const string ClearCachedUserByEmail = "api/ClearCachedUserByEmail/{email}";
                public const string RefreshPolicyCache = "api/RefreshPolicyCache";
                public const string GetEnterprisePolicyDataExpiresOn = "api/EnterprisePolicyDataExpiresOn";
                public const string Summarize = "api/Summarize";
                public const string ExcludeFeatureLogs = "api/ExcludeFeatureLogs";
            }

            public struct Practitioners
            {
                /// <summary>
                /// Every route in this group starts with this prefix, written out in full in each
                /// constant.
                /// </summary>
                public const string BaseRoot = "api/Practitioners/";
                public const string SetPractitionerLicense = "api/Practitioners/Assign";
                public const string SetMarketplacePractitionerLicense = "api/Practitioners/AssignMp";
                public const string UnAssignPractitionerLicense = "api/Practitioners/UnAssign";
                public const string SetPractitionerDates = "api/Practitioners/AssignDates";
                public const string ResetPractitionerLicense = "api/Practitioners/{practitionerLicenseId}/Reset";
                public const string GetPractitionerAssignmentAudit = "api/Practitioners/{practitionerLicenseId}/Audit";
                /// <summary>
                /// Shares its first three segments with GetPractitioners below. Only the trailing
                /// literal "HasUnassigned" tells the two apart.
                /// </summary>
                public const string GetHasUnassignedPractitioners = "api/Practitioners/{ultimateSapId}/{countryIso}/HasUnassigned";
                public const string GetPractitioners = "api/Practitioners/{ultimateSapId}/{countryIso}";
                /// <summary>
                /// The country-free form of GetPractitioners. It takes only {ultimateSapId}.
                /// </summary>
                public const string GetUltimatePractitioners = "api/Practitioners/{ultimateSapId}";
                public const string GetMarketplacePractitioners = "api/Practitioners/Marketplace";
                public const string SendMarketplaceNotifications = "api/Practitioners/Marketplace/Notify";
                public const string SendPractitionerNotifications = "api/Practitioners/Notification/{practitionerLicenseId}";
            }
            public struct Search
            {
                public const string BaseRoot = "api/";
                public const string GetGarsaviaShared = "api/GarsaviaShared";
                public const string GetPBAProducts = "api/ProjectBasedAccountingProducts";
                public const string GetAllSecurables = "api/securables";
                public const string GetAllSecurablesPooled = "api/securables/pooled";
                public const string GetCountriesByUltimate = "api/countries";
                public const string GetQualifierOverrides = "api/qualifieroverrides";
                public const string GetContractDetailsBySecurableId = "api/getdetailsbysec/{securableId}";
                public const string GetQualifiers = "api/qualifiers";
                public const string GetMessageOverrides = "api/messageoverrides";
                /// <summary>
                /// {type} names the kind of record, and the same placeholder appears in
                /// DeleteRecord below.
                /// </summary>
                public const string AddRecord = "api/record/upsert/{type}";
                public const string DeleteRecord = "api/record/delete/{type}";
                public const string DeleteATPRecordsFromUltimateContractDetails = "api/DeleteATPRecordsFromUltimateContractDetails";
                public const string DeleteSearchIndexRecordsByFilter = "api/DeleteSearchIndexRecordsByFilter";
                public const string GetSecurable = "api/GetSecurable";
                public const string Cache_Invalidate = "api/Cache/Invalidate";
                public const string Cache = "api/Cache";
                /// <summary>
                /// {indexerName} is required. {maxExecutionHistories:int?} is optional but must be
                /// an integer when present, so "api/indexers/x/5" and "api/indexers/x" both match,
                /// while "api/indexers/x/five" does not.
                /// </summary>
                public const string GetIndexerStatistics = "api/indexers/{indexerName}/{maxExecutionHistories:int?}";
                public const string GetSearchIndexDocumentsForAllRegions = "api/GetSearchIndexDocumentsForAllRegions/{index}";
                /// <summary>
                /// Like the all-regions variant above, it takes the target {index} from the path.
                /// </summary>
                public const string GetSearchIndexDocuments = "api/GetSearchIndexDocuments/{index}";
                public const string GetAllAvailableProducts = "api/GetAllAvailableProducts";
                public const string GetFeatureStringProductsEntitlements = "api/Entitlements/FeatureStringProducts";
                public const string GetOnHold = "api/onHold";
                public const string GetUltimateCountry = "api/UltimateCountry";
                /// <summary>
                /// The placeholder is written in lowercase as {productid}.
                /// </summary>
                public const string UltimateDataByProductId = "api/UltimateDataByProductId/{productid}";

            }
        }
    }
}
