using System.Configuration;
using Common.Logging;

namespace Bentley.Discovery.Buddi.Client
{
    /// <summary>
    /// Helper class for getting urls
    /// </summary>
    public static class URLManager
    {
        #region Private

        /// <summary>
        /// Only debug-level messages are written by this class. Nothing here logs at warning or
        /// error level, even when every source comes up empty.
        /// </summary>
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(URLManager));

        /// <summary>
        /// Each URLNAME_ value is used both as the appSettings key and as the directory service
        /// key. Each DEFURL_ value is returned only when neither source yields a non-empty value.
        /// </summary>
        private static readonly string URLNAME_UPDATE_SERVICE = "AppUpdateServiceUrl";
        private static readonly string DEFURL_UPDATE_SERVICE = @"https://connect-update.vendor.example/updateservice.svc";

        private static readonly string URLNAME_STS_AUTH_SERVICE = "ActiveSTSAuthServiceUrl";
        private static readonly string DEFURL_STS_AUTH_SERVICE = @"https://ims.vendor.example/rest/ActiveSTSService";

        private static readonly string URLNAME_STS_DELEGATION_SERVICE = "ActiveSTSDelegationServiceUrl";
        private static readonly string DEFURL_STS_DELEGATION_SERVICE = @"https://ims.vendor.example/rest/DelegationSTSService";

        private static readonly string URLNAME_STS_HELPER_SERVICE = "ActiveSTSHelperServiceUrl";
        private static readonly string DEFURL_STS_HELPER_SERVICE = @"https://ims.vendor.example/rest/STSHelperService";

        private static readonly string URLNAME_PASSIVE_AUTH_SERVICE = "PassiveAuthUrl";
        private static readonly string DEFURL_PASSIVE_AUTH_SERVICE = @"https://ims.vendor.example/Account/LoginK";

        /// <summary>
        /// The ".20" suffix is part of the key string itself. Config entries must use it exactly as
        /// written.
        /// </summary>
        private static readonly string URLNAME_CONNECTGATEWAY_SERVICE_20 = "ConnectGatewayUrl.20";
        private static readonly string DEFURL_CONNECTGATEWAY_SERVICE_20 = @"https://connect-contextregistry.vendor.example";

        /// <summary>
        /// This is the relying-party address paired with the gateway URL above. The two are
        /// resolved independently, so overriding one leaves the other untouched.
        /// </summary>
        private static readonly string URLNAME_CONNECTGATEWAY_SERVICE_20_RP = "ConnectGatewayRPUrl.20";
        private static readonly string DEFURL_CONNECTGATEWAY_SERVICE_20_RP = @"https://connect-wsg20.vendor.example";

        private static readonly string URLNAME_HELP = "ConnectClientHelpUrl";
        private static readonly string DEFURL_HELP = @"https://communities.vendor.example/communities/other_communities/sign-in_assistance_and_web_services/";
        /// <summary>
        /// Keys ending in ".RP" are separate lookups from their matching URL keys. A region or
        /// config override must set both when both addresses need to move.
        /// </summary>
        private static readonly string URLNAME_HELP_RP = "ConnectClientHelp.RP";
        /// <summary>
        /// This default uses plain http while the matching help URL uses https. Whatever is
        /// configured replaces it as it stands, since no scheme is added or checked here.
        /// </summary>
        private static readonly string DEFURL_HELP_RP = @"http://communities.vendor.example";

        private static readonly string URLNAME_CONNECT_PORTAL = "ConnectPortalUrl";
        private static readonly string DEFURL_CONNECT_PORTAL = @"https://connect.vendor.example";
        private static readonly string URLNAME_CONNECT_PORTAL_RP = "ConnectPortal.RP";
        private static readonly string DEFURL_CONNECT_PORTAL_RP = @"https://connect.vendor.example";

        private static readonly string URLNAME_AGREEMENT_SERVICE = "AgreementServiceUrl";
        private static readonly string DEFURL_AGREEMENT_SERVICE = @"https://connect-agreement.vendor.example";

        private static readonly string URLNAME_CONNECT_WHYBECONNECTED = "WhyBeConnectedUrl";
        private static readonly string DEFURL_CONNECT_WHYBECONNECTED = @"https://communities.vendor.example/communities/other_communities/licensing_cloud_and_web_services/w/wiki/23728/connection-client";

        private static readonly string URLNAME_CONNECT_TERMSOFSERVICE = "ConnectTermsOfServiceUrl";
        private static readonly string DEFURL_CONNECT_TERMSOFSERVICE = @"https://connect-agreementportal.vendor.example/AgreementApp/Home/Eula/view/readonly/BentleyConnect";
        private static readonly string URLNAME_CONNECT_TERMSOFSERVICE_RP = "ConnectTermsOfService.RP";
        private static readonly string DEFURL_CONNECT_TERMSOFSERVICE_RP = @"https://connect-agreementportal.vendor.example/";

        private static readonly string URLNAME_ADFS_WINDOWSENDPOINT = "ADFSWindowsEndpoint";
        private static readonly string DEFURL_ADFS_WINDOWSENDPOINT = @"https://adfs.vendor.example/adfs/services/trust/13/windowstransport";

        private static readonly string URLNAME_UPDATE_SERVICE_V1 = "AppUpdateServiceV1Url";
        private static readonly string DEFURL_UPDATE_SERVICE_V1 = @"https://connect-updateservicev1.vendor.example/UpdateServiceV1/ProductUpdate/PostListUpdates";

        private static readonly string URLNAME_IMS_FEDERATIONMETADATA_URL = "IMS.FederationMetadata.Url";
        private static readonly string DEFURL_IMS_FEDERATIONMETADATA_URL = @"https://ims.vendor.example/federationmetadata/2007-06/federationmetadata.xml";

        private static readonly string URLNAME_IMS_FEDERATEDAUTH_URL = "IMS.FederatedAuth.Url";
        private static readonly string DEFURL_IMS_FEDERATEDAUTH_URL = @"https://ims.vendor.example/";

        private static readonly string URLNAME_NOTIFICATION_SERVICE = "NotificationServiceUrl";
        private static readonly string DEFURL_NOTIFICATION_SERVICE = @"https://connect-notificationservice.vendor.example/";

        private static readonly string URLNAME_IMS_SEARCHSERVICE_URL = "IMS.SearchService.URL";
        private static readonly string DEFURL_IMS_SEARCHSERVICE_URL = @"https://waz-search.vendor.example/";

        private static readonly string URLNAME_IMS_NOTIFICATIONSERVICE_URL = "IMS.NotificationService.URL";
        private static readonly string DEFURL_IMS_NOTIFICATIONSERVICE_URL = @"https://waz-search.vendor.example/";

        private static readonly string URLNAME_IMS_PROFILE_URL = "IMSProfile";
        private static readonly string DEFURL_IMS_PROFILE_URL = @"https://ims.vendor.example/IMS/Profile";
        private static readonly string URLNAME_IMS_PROFILE_RP = "IMSProfile.RP";
        private static readonly string DEFURL_IMS_PROFILE_RP = @"https://ims.vendor.example";

        private static readonly string URLNAME_CONNECT_MYSHAREDFILES = "ConnectMySharedFilesUrl";
        private static readonly string DEFURL_CONNECT_MYSHAREDFILES = @"https://connect.vendor.example/FileShare";
        private static readonly string URLNAME_CONNECT_MYSHAREDFILES_RP = "ConnectMySharedFiles.RP";
        private static readonly string DEFURL_CONNECT_MYSHAREDFILES_RP = @"https://connect.vendor.example";

        private static readonly string URLNAME_COMMUNITY_REGISTRY_SERVICE = "CommunityRegistryService";
        private static readonly string DEFURL_COMMUNITY_REGISTRY_SERVICE = @"https://connect-storageregistry.vendor.example";

        private static readonly string URLNAME_SYNC_DATA_SERVICE = "SyncDataService";
        /// <summary>
        /// Unlike the other defaults, this one has no scheme. Callers receive the bare host text
        /// exactly as written here.
        /// </summary>
        private static readonly string DEFURL_SYNC_DATA_SERVICE = @"connect-syncdata.vendor.example";

        private static readonly string URLNAME_PROJECT_SHARING_SERVICE = "SelrabexGatewayServiceUrl";
        /// <summary>
        /// The key name and the host name differ. Only the key string "SelrabexGatewayServiceUrl"
        /// matters for overrides.
        /// </summary>
        private static readonly string DEFURL_PROJECT_SHARING_SERVICE = @"https://connect-wsg20-deprecated.vendor.example";

        private static readonly string URLNAME_IMS_REGISTER_USER = "IMSRegisterUser";
        private static readonly string DEFURL_IMS_REGISTER_USER = @"https://ims.vendor.example/rest/RegistrationService/json/RegisterUserEx";

        private static readonly string URLNAME_STS_REGISTRATION = "STSRegistrationUrl";
        /// <summary>
        /// This shares its value with DEFURL_IMS_FEDERATEDAUTH_URL and
        /// DEFURL_STS_Forgotten_Password_Url. They are still separate keys, so each can be
        /// overridden on its own.
        /// </summary>
        private static readonly string DEFURL_STS_REGISTRATION = @"https://ims.vendor.example/";

        private static readonly string URLNAME_FULFILLMENT_CENTER = "FulfillmentCenter";
        private static readonly string DEFURL_FULFILLMENT_CENTER = @"https://select.vendor.example/FulfillmentCenter";
        private static readonly string URLNAME_FULFILLMENT_CENTER_RP = "FulfillmentCenter.RP";
        private static readonly string DEFURL_FULFILLMENT_CENTER_RP = @"http://select.vendor.example";

        private static readonly string URLNAME_CONNECT_EULA = "ConnectEula.Url";
        private static readonly string DEFURL_CONNECT_EULA = @"https://connect.vendor.example/eula";

        #region usaged logging

        /// <summary>
        /// The usage logging URL and its relying party default to different hosts. Callers that
        /// need both must fetch both getters.
        /// </summary>
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES = "UsageLoggingServices.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES = @"https://connect-ulastm.vendor.example/";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_RP = "UsageLoggingServices.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_RP = @"https://ulas.vendor.example/";

        #region entitlement

        private static readonly string URLNAME_ENTITLEMENT_SERVICE = "EntitlementService.Url";
        /// <summary>
        /// This entitlement address and its relying party below also default to different hosts.
        /// </summary>
        private static readonly string DEFURL_ENTITLEMENT_SERVICE = @"https://ulas.vendor.example/v1/admin/entitlement/";
        private static readonly string URLNAME_ENTITLEMENT_SERVICE_RP = "EntitlementService.RP";
        private static readonly string DEFURL_ENTITLEMENT_SERVICE_RP = @"https://entitlement-search.vendor.example/";

        private static readonly string URLNAME_ENTITLEMENT_SEARCH_SERVICE = "EntitlementSearchService.Url";
        /// <summary>
        /// The trailing slash in this default is kept. Callers appending a path see a different
        /// join if an override drops it.
        /// </summary>
        private static readonly string DEFURL_ENTITLEMENT_SEARCH_SERVICE = @"https://connect-ulastm.vendor.example/Bentley.Entitlement.PolicyService/SearchSvcWebApi/";

        #endregion entitlement

        #endregion Usage Loggings

        #region RecommendationService

        private static readonly string URLNAME_RECOMMENDATION_SERVICE_RP = "RecommendationService.RP";
        private static readonly string DEFURL_RECOMMENDATION_SERVICE_RP = @"https://connect-contextregistry.vendor.example";

        #endregion RecommendationService

        #region vancouver

        private static readonly string URLNAME_LICENSING_SIGN_IN_REQUIRED_URL = "Licensing.SignInRequired.Url";
        private static readonly string DEFURL_LICENSING_SIGN_IN_REQUIRED_URL = @"https://communities.vendor.example/products/licensing/w/licensing__wiki/37847/learn-more-sign-in-required";

        private static readonly string URLNAME_LICENSING_ACCESS_DENIED_URL = "Licensing.AccessDenied.Url";
        private static readonly string DEFURL_LICENSING_ACCESS_DENIED_URL = @"https://communities.vendor.example/products/licensing/w/licensing__wiki/37845/access-denied";

        private static readonly string URLNAME_LICENSING_DOWNLOAD_CC_URL = "Licensing.DownloadCC.Url";
        private static readonly string DEFURL_LICENSING_DOWNLOAD_CC_URL = @"https://communities.vendor.example/products/licensing/w/licensing__wiki/37846/connection-client-not-found";

        private static readonly string URLNAME_LICENSING_OVERAGE_ALERT_URL = "Licensing.OverageAlert.Url";
        private static readonly string DEFURL_LICENSING_OVERAGE_ALERT_URL = @"https://communities.vendor.example/products/licensing/w/licensing__wiki/37849/license-limit-reached";

        private static readonly string URLNAME_LICENSING_TERM_ALERT_URL = "Licensing.TermLicenseAlerting.Url";
        private static readonly string DEFURL_LICENSING_TERM_ALERT_URL = @"https://communities.vendor.example/products/licensing/w/licensing__wiki/37850/sign-in-required";

        /// <summary>
        /// The project share URL and the portal project share URL further down are different keys
        /// with different defaults.
        /// </summary>
        private static readonly string URLNAME_PROJECT_SHARE_URL = "ProjectShare.Url";
        private static readonly string DEFURL_PROJECT_SHARE_URL = @"https://connect-projectshareservice-tm.vendor.example/";
        private static readonly string URLNAME_PROJECT_SHARE_RP = "ProjectShare.RP";
        private static readonly string DEFURL_PROJECT_SHARE_RP = @"https://connect.vendor.example";        

        private static readonly string URLNAME_LICENSING_PREACTIVATION_URL = "Licensing.PreActivation.Url";
        private static readonly string DEFURL_LICENSING_PREACTIVATION_URL = @"https://communities.vendor.example/products/licensing/w/licensing__wiki/37848/learn-more-pre-activation";

        private static readonly string URLNAME_POLICY_TOKEN_ISSUER = "PolicyTokenIssuer";
        /// <summary>
        /// This issuer default uses plain http, and the value is returned exactly as written.
        /// </summary>
        private static readonly string DEFURL_POLICY_TOKEN_ISSUER = @"http://policyservice.vendor.example";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_ACCESSKEY = "UsageLoggingServices.AccessKey.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_ACCESSKEY = @"https://connect-ulastm.vendor.example/Bentley.ULAS.AccessKeyService/AccessKeySvcWebApi";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_ACCESSKEY_RP = "UsageLoggingServices.AccessKey.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_ACCESSKEY_RP = @"https://ulas.vendor.example";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_ALERTING = "UsageLoggingServices.Alerting.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_ALERTING = @"https://connect-ulastm.vendor.example/Bentley.ULAS.AlertingService/AlertingSvcWebApi";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_ALERTING_RP = "UsageLoggingServices.Alerting.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_ALERTING_RP = @"https://ulas.vendor.example";

        /// <summary>
        /// The V2 checkout address is a distinct key from the unversioned checkout key below.
        /// Overriding one does not affect the other.
        /// </summary>
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_CHECKOUT_V2 = "UsageLoggingServices.Checkout.V2.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_CHECKOUT_V2 = @"https://connect-ulastm.vendor.example/Bentley.ULAS.CheckoutService/CheckoutSvcWebApi/v2.0";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_CHECKOUT = "UsageLoggingServices.Checkout.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_CHECKOUT = @"https://connect-ulastm.vendor.example/Bentley.ULAS.CheckoutService/CheckoutSvcWebApi";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_CHECKOUT_RP = "UsageLoggingServices.Checkout.RP";
        /// <summary>
        /// This relying-party default is a full path, not a bare host as most other ".RP" defaults
        /// are.
        /// </summary>
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_CHECKOUT_RP = @"https://ulas.vendor.example/api/v1/checkout";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_CLIENTSETTINGS = "UsageLoggingServices.ClientSettings.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_CLIENTSETTINGS = @"https://connect-ulas-clientsettingswebapp.vendor.example/v1/ClientSettings";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_CLIENTSETTINGS_RP = "UsageLoggingServices.ClientSettings.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_CLIENTSETTINGS_RP = @"https://ulas.vendor.example";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_COLLECTIONS = "UsageLoggingServices.Collections.Url";
        /// <summary>
        /// For collections, index management, developer, maintenance and UI, the URL and relying
        /// party defaults are identical strings. They remain independently overridable.
        /// </summary>
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_COLLECTIONS = @"https://ulas.vendor.example/api/v1/collection";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_COLLECTIONS_RP = "UsageLoggingServices.Collections.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_COLLECTIONS_RP = @"https://ulas.vendor.example/api/v1/collection";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_INDEXMANAGEMENT = "UsageLoggingServices.IndexManagement.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_INDEXMANAGEMENT = @"https://ulas.vendor.example/api/v1/indexmgmt";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_INDEXMANAGEMENT_RP = "UsageLoggingServices.IndexManagement.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_INDEXMANAGEMENT_RP = @"https://ulas.vendor.example/api/v1/indexmgmt";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_LOCATION = "UsageLoggingServices.Location.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_LOCATION = @"https://connect-ulastm.vendor.example/Bentley.ULAS.LocationService/LocationSvcWebApi";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_LOCATION_RP = "UsageLoggingServices.Location.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_LOCATION_RP = @"https://ulas.vendor.example/api/v1/location";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_REALTIMELOGGING = "UsageLoggingServices.RealtimeLogging.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_REALTIMELOGGING = @"https://connect-ulastm.vendor.example/Bentley.ULAS.PostingService/PostingSvcWebApi";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_REALTIMELOGGING_RP = "UsageLoggingServices.RealtimeLogging.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_REALTIMELOGGING_RP = @"https://ulas.vendor.example/api/v1/realtimelog";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_DEVELOPER = "UsageLoggingServices.Developer.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_DEVELOPER = @"https://ulas.vendor.example/api/v1/sdk";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_DEVELOPER_RP = "UsageLoggingServices.Developer.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_DEVELOPER_RP = @"https://ulas.vendor.example/api/v1/sdk";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_INFO = "UsageLoggingServices.Info.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_INFO = @"https://connect-ulastm.vendor.example/Bentley.ULAS.ProductInformationService/InfoServiceWebApi";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_INFO_RP = "UsageLoggingServices.Info.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_INFO_RP = @"https://ulas.vendor.example/api/v1/infoservice";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_MAINTENANCE = "UsageLoggingServices.Maintenance.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_MAINTENANCE = @"https://ulas.vendor.example/api/v1/maintenance";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_MAINTENANCE_RP = "UsageLoggingServices.Maintenance.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_MAINTENANCE_RP = @"https://ulas.vendor.example/api/v1/maintenance";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_NOTIFICATION = "UsageLoggingServices.Notification.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_NOTIFICATION = @"https://connect-ulastm.vendor.example/Bentley.ULAS.NotificationService/NotificationSvcWebApi";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_NOTIFICATION_RP = "UsageLoggingServices.Notification.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_NOTIFICATION_RP = @"https://ulas.vendor.example/api/v1/notification";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_UI = "UsageLoggingServices.UI.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_UI = @"https://ulas.vendor.example/ui";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_UI_RP = "UsageLoggingServices.UI.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_UI_RP = @"https://ulas.vendor.example/ui";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_REPORTING = "UsageLoggingServices.Reporting.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_REPORTING = @"https://connect-ulastm.vendor.example/Bentley.ULAS.ReportingService/ReportingSvcWebApi";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_REPORTING_RP = "UsageLoggingServices.Reporting.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_REPORTING_RP = @"https://ulas.vendor.example/api/v1/reports";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_LOGPROCESSORSETTINGS = "UsageLoggingServices.LogProcessorSettings.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_LOGPROCESSORSETTINGS = @"https://connect-ulastm.vendor.example/Bentley.ULAS.LogProcessorSettingsService/LogProcessorSettingsSvcWebApi";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_LOGPROCESSORSETTINGS_RP = "UsageLoggingServices.LogProcessorSettings.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_LOGPROCESSORSETTINGS_RP = @"https://ulas.vendor.example/api/v1/logproc";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_DATAEXPORT = "UsageLoggingServices.DataExport.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_DATAEXPORT = @"https://connect-ulastm.vendor.example/Bentley.ULAS.DataExportService/DataExportSvcWebApi";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_DATAEXPORT_RP = "UsageLoggingServices.DataExport.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_DATAEXPORT_RP = @"https://ulas.vendor.example/api/v1/export";

        private static readonly string URLNAME_ENTITLEMENT_POLICY_SERVICE = "EntitlementPolicyService.Url";
        private static readonly string DEFURL_ENTITLEMENT_POLICY_SERVICE = @"https://connect-ulastm.vendor.example/Bentley.Entitlement.PolicyService/PolicySvcWebApi/api";
        private static readonly string URLNAME_ENTITLEMENT_POLICY_SERVICE_RP = "EntitlementPolicyService.RP";
        private static readonly string DEFURL_ENTITLEMENT_POLICY_SERVICE_RP = @"https://entitlement-search.vendor.example";

        private static readonly string URLNAME_ENTITLEMENT_SEARCH_SERVICE_RP = "EntitlementSearchService.RP";
        /// <summary>
        /// This is the same text as DEFURL_ENTITLEMENT_SEARCH_SERVICE but under an ".RP" key. The
        /// two can drift apart when only one is overridden.
        /// </summary>
        private static readonly string DEFURL_ENTITLEMENT_SEARCH_SERVICE_RP = @"https://connect-ulastm.vendor.example/Bentley.Entitlement.PolicyService/SearchSvcWebApi/";

        private static readonly string URLNAME_ENTITLEMENT_ASF_SEARCH_SERVICE_RP = "EntitlementASFSearchService.RP";
        private static readonly string DEFURL_ENTITLEMENT_ASF_SEARCH_SERVICE_RP = @"https://connect-ulastm.vendor.example";

        private static readonly string URLNAME_ENTITLEMENT_ASF_SEARCH_SERVICE_URL = "EntitlementASFSearchService.Url";
        /// <summary>
        /// This default has no trailing slash, while the nearby qualifier and admin defaults end
        /// with "/api/".
        /// </summary>
        private static readonly string DEFURL_ENTITLEMENT_ASF_SEARCH_SERVICE_URL = @"https://connect-ulastm.vendor.example/Bentley.Entitlement.PolicyService/SearchSvcWebApi/api";
        
        private static readonly string URLNAME_ENTITLEMENT_QUALIFIER_ADMIN_URL = "Entitlement.QualifierAdmin.Url";
        private static readonly string DEFURL_ENTITLEMENT_QUALIFIER_ADMIN_URL = @"https://connect-ulastm.vendor.example/Bentley.Entitlement.PolicyService/SearchSvcWebApi/qualifier/api/";
        
        private static readonly string URLNAME_ENTITLEMENT_ADMIN_URL = "Entitlement.Admin.Url";
        private static readonly string DEFURL_ENTITLEMENT_ADMIN_URL = @"https://connect-ulastm.vendor.example/Bentley.Entitlement.PolicyService/SearchSvcWebApi/entitlement/api/";

        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_FEATURELOGPROCESSING = "UsageLoggingServices.FeatureLog.Url";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_FEATURELOGPROCESSING = @"https://connect-ulastm.vendor.example/Bentley.ULAS.FeatureLogsProcessingService/FeatureLogsProcessingSvcWebApi/";
        private static readonly string URLNAME_USAGE_LOGGING_SERVICES_FEATURELOGPROCESSING_RP = "UsageLoggingServices.FeatureLog.RP";
        private static readonly string DEFURL_USAGE_LOGGING_SERVICES_FEATURELOGPROCESSING_RP = @"https://ulas.vendor.example";

        private static readonly string URLNAME_USER_ADVOCATE_CHANNEL_URL = "UserAdvocateChannel.Url";
        private static readonly string DEFURL_USER_ADVOCATE_CHANNEL_URL = @"https://connect.vendor.example/HealthCheck";

        private static readonly string URLNAME_COMMUNITIES_NOENTITLEMENT_URL = "Communities.NoEntitlement.Url";
        private static readonly string DEFURL_COMMUNITIES_NOENTITLEMENT_URL = @"https://communities.vendor.example/products/licensing/w/licensing__wiki/39816/no-entitlement";

        #endregion vancouver

        #region BuddiKeyUpdate V1

        private static readonly string URLNAME_BUDDI_KEY_UPDATE_ACTIVITY_URL = "AppUpdateServiceActivityV1Url";
        private static readonly string DEFURL_BUDDI_KEY_UPDATE_ACTIVITY_URL = @"https://connect-updateservicev1.vendor.example/UpdateServiceV1/UpdateActivity/ActivityRequest";

        #endregion BuddiKeyUpdate V1

        /// <summary>
        /// This is declared without the verbatim prefix, unlike most neighbours. Since the text
        /// holds no backslashes, the value is the same either way.
        /// </summary>
        private static readonly string URLNAME_STS_Forgotten_Password_Url = "STSForgottenPasswordUrl";
        private static readonly string DEFURL_STS_Forgotten_Password_Url = "https://ims.vendor.example/";

        private static readonly string URLNAME_CC_GettingStarted_KeepLearning = "CC_GettingStarted_KeepLearning";
        private static readonly string DEFURL_CC_GettingStarted_KeepLearning = @"https://learn.vendor.example/app/Public/ViewLearningPathDetails?lpId=115991";

        private static readonly string URLNAME_CA_LearnUrl = "CA_LearnUrl";
        private static readonly string DEFURL_CA_LearnUrl = @"http://learn.vendor.example/";

        private static readonly string URLNAME_OnlineHelpBaseURL = "OnlineHelpBaseURL";
        private static readonly string DEFURL_OnlineHelpBaseURL = @"https://docs.vendor.example/LiveContent";

        private static readonly string URLNAME_Bentley_ServiceRequests_Url = "Bentley.ServiceRequests.Url";
        private static readonly string DEFURL_Bentley_ServiceRequests_Url = @"https://apps.vendor.example/srmanager/MySRs";

        private static readonly string URLNAME_ConnectPortalRegisterProject = "ConnectPortalRegisterProject";
        private static readonly string DEFURL_ConnectPortalRegisterProject = @"https://connect.vendor.example/Admin/ProjectRegister";

        private static readonly string URLNAME_PWShareSyncLearnLink = "PWShareSyncLearnLink";
        private static readonly string DEFURL_PWShareSyncLearnLink = @"https://communities.vendor.example/communities/other_communities/sign-in_assistance_and_web_services/w/wiki/36974/share-sync";

        // CCNavigation
        private static readonly string URLNAME_CC_BuyNow = "CC_BuyNow";
        private static readonly string DEFURL_CC_BuyNow = @"https://www.store.vendor.example/";

        private static readonly string URLNAME_CC_BuyNow_1000 = "CC_BuyNow_1000";
        /// <summary>
        /// The long query string is part of the default and is returned unchanged. An override
        /// replaces the whole string, including every parameter.
        /// </summary>
        private static readonly string DEFURL_CC_BuyNow_1000 = @"https://www.store.vendor.example/product/microstation/?utm_source=internal&utm_medium=in-app-message&utm_campaign=cad_microstation_14%20day%20trial%20download_global_marketing&utm_content=cad_microstation_14%20day%20trial%20download_global_marketing__en-in-trial-link-buy-now";

        private static readonly string URLNAME_CC_BuyNow_3014 = "CC_BuyNow_3014";
        private static readonly string DEFURL_CC_BuyNow_3014 = @"https://go.store.vendor.example/projectwise-evaluation";

        private static readonly string URLNAME_CC_BuyNow_2515 = "CC_BuyNow_2515";
        private static readonly string DEFURL_CC_BuyNow_2515 = @"https://www.store.vendor.example/product/openroads-designer/?utm_source=internal&utm_medium=in-app-message&utm_campaign=civil_openroads%20designer_14%20day%20trial_global_marketing&utm_content=civil_openroads%20designer_14%20day%20trial_global_marketing__en-in-trial-link-buy-now";

        private static readonly string URLNAME_CC_BuyNow_1934 = "CC_BuyNow_1934";
        private static readonly string DEFURL_CC_BuyNow_1934 = @"https://www.store.vendor.example/product/openbuildings-designer/?utm_source=internal&utm_medium=in-app-message&utm_campaign=building_openbuildings_21%20day%20trial_global_marketing&utm_content=building_openbuildings_21%20day%20trial_global_marketing__en-in-trial-link-buy-now";

        private static readonly string URLNAME_CC_BuyNow_1481 = "CC_BuyNow_1481";
        private static readonly string DEFURL_CC_BuyNow_1481 = @"https://www.store.vendor.example/product/ram-connection/?utm_source=internal&utm_medium=in-app-message&utm_campaign=structural_ram_connection_free_trial_global_marketing&utm_content=structural_ram_connection_free_trial_global_marketing__en-buy-now-connection-client-getting-started-buy-offer";

        private static readonly string URLNAME_SoftwareDownloads = "SoftwareDownloads";
        private static readonly string DEFURL_SoftwareDownloads = @"https://softwaredownloads.vendor.example/";

        private static readonly string URLNAME_EvdHelpGuide = "EvdHelpGuide";
        private static readonly string DEFURL_EvdHelpGuide = @"https://communities.vendor.example/communities/other_communities/licensing_cloud_and_web_services/w/wiki/54361/issue-with-usage-reporting-detected-message";

        private static readonly string URLNAME_CCAdvisorContentService_URL = "CCAdvisorContentService.URL";
        private static readonly string DEFURL_CCAdvisorContentService_URL = "https://connect-ccadvisorcontent.vendor.example";

        private static readonly string URLNAME_ProductSettingsService_RP = "ProductSettingsService.RP";
        private static readonly string DEFURL_ProductSettingsService_RP = "https://connect-productsettingsservice.vendor.example";

        private static readonly string URLNAME_NewProductSettingsService_Url = "NewProductSettingsService.Url";
        private static readonly string DEFURL_NewProductSettingsService_Url = "https://connect-productsettingsservice.vendor.example/v1.0/";

        private static readonly string URLNAME_AgreementServiceRelyingParty = "AgreementServiceRelyingParty";
        private static readonly string DEFURL_AgreementServiceRelyingParty = @"https://connect-agreement.vendor.example/";

        private static readonly string URLNAME_CONNECTEDContextService_URL = "CONNECTEDContextService.URL";
        private static readonly string DEFURL_CONNECTEDContextService_URL = "https://connect-contextregistry.vendor.example";

        private static readonly string URLNAME_PortalProjectShare_Url = "PortalProjectShare.Url";
        private static readonly string DEFURL_PortalProjectShare_Url = "https://connect-projectshareservice.vendor.example/";

        /// <summary>
        /// This key is all lower case, unlike its neighbours. AppSettings lookups ignore case, so a
        /// config entry with different casing still matches there.
        /// </summary>
        private static readonly string URLNAME_NotificationService2_Url = "notificationservice2.url";
        private static readonly string DEFURL_NotificationService2_Url = @"https://connect-notificationservice.vendor.example/";

        private static readonly string URLNAME_RecommendationServiceUrl = "RecommendationServiceUrl";
        private static readonly string DEFURL_RecommendationServiceUrl = @"https://connect-contextregistry.vendor.example";

        private static readonly string URLNAME_Bentley_ProductSupport_Url = "Bentley.ProductSupport.Url";
        private static readonly string DEFURL_Bentley_ProductSupport_Url = @"https://support.vendor.example/csp?id=csp_index";

        private static readonly string URLNAME_CALearnAPI_URL = "CALearnAPI.URL";
        private static readonly string DEFURL_CALearnAPI_URL = @"https://connect-advisorsuggestionapi.vendor.example";

        private static readonly string URLNAME_CALearnAPIRelyingParty_URL = "CALearnAPIRelyingParty.URL";
        private static readonly string DEFURL_CALearnAPIRelyingParty_URL = @"https://connect-advisorsuggestionapi.vendor.example";

        private static readonly string URLNAME_CONNECTAdvisorYouTubeProxyService_RP = "CONNECTAdvisorYouTubeProxyService.RP";
        private static readonly string DEFURL_CONNECTAdvisorYouTubeProxyService_RP = @"https://connect-advisoryoutubeproxyservice.vendor.example";

        private static readonly string URLNAME_CA_RSSProxyService_URL = "CA_RSSProxyService.URL";
        private static readonly string DEFURL_CA_RSSProxyService_URL = "https://connect-ccadvisorcontent.vendor.example/api/v1/";

        private static readonly string URLNAME_CA_SearchProxyService_URL = "CA_SearchProxyService.URL";
        private static readonly string DEFURL_CA_SearchProxyService_URL = "https://connect-advisorsearchproxyservice.vendor.example/api/v1/";

        private static readonly string URLNAME_Bentley_PrivacyPolicy = "Bentley.PrivacyPolicy";
        private static readonly string DEFURL_Bentley_PrivacyPolicy = @"https://www.vendor.example/legal/privacy-policy/";

        private static readonly string URLNAME_Bentley_TermsOfUse = "Bentley.TermsOfUse";
        private static readonly string DEFURL_Bentley_TermsOfUse = @"https://www.vendor.example/legal/terms-of-use-and-select-online-agreement/";

        private static readonly string URLNAME_CA_SelectProject = "CA_SelectProject";
        /// <summary>
        /// This default ends in "projectId=", so callers are expected to append the id directly
        /// after it. An override must end the same way, or the appended id lands in the wrong
        /// place.
        /// </summary>
        private static readonly string DEFURL_CA_SelectProject = @"https://connect.vendor.example/project/index?projectId=";

        private static readonly string URLNAME_ProductSettingsService_Url = "ProductSettingsService.Url";
        private static readonly string DEFURL_ProductSettingsService_Url = "https://connect-advisorsuggestionapi.vendor.example/api/v1/";

        private static readonly string URLNAME_CA_SearchString = "CA_SearchString";
        private static readonly string DEFURL_CA_SearchString = "https://bcsf.vendor.example/Search_String_Service/SearchStringSvcWebApi/";

        private static readonly string URLNAME_CA_SelectAsset = "CA_SelectAsset";
        /// <summary>
        /// Unlike the select-project default, this one has no query parameter to append to.
        /// </summary>
        private static readonly string DEFURL_CA_SelectAsset = @"https://connect.vendor.example/SelectAsset";

        private static readonly string URLNAME_CC_RecommendToOtherURL = "CC_RecommendToOtherURL";
        private static readonly string DEFURL_CC_RecommendToOtherURL = @"https://connect-ccadvisorcontent.vendor.example";

        /// <summary>
        /// "Suggections" is spelled as it stands in both the key and the getter, and overrides must
        /// use the key exactly.
        /// </summary>
        private static readonly string URLNAME_CA_SuggectionsService_Url = "CA_SuggectionsService.Url";
        private static readonly string DEFURL_CA_SuggectionsService_Url = @"https://connect-advisorsuggestionapi.vendor.example/api/v1/suggestions/";

        private static readonly string URLNAME_CA_LearnPlayer = "CA_LearnPlayer";
        /// <summary>
        /// This default ends in "CourseId=" for a value to be appended. The new player default
        /// below ends the same way, but uses https.
        /// </summary>
        private static readonly string DEFURL_CA_LearnPlayer = @"http://learn.vendor.example/app/VideoPlayer/BentleyLecture?CourseId=";

        private static readonly string URLNAME_CA_NewLearnPlayer = "CA_NewLearnPlayer";
        /// <summary>
        /// This is a separate key from CA_LearnPlayer, so each player address is overridden on its
        /// own.
        /// </summary>
        private static readonly string DEFURL_CA_NewLearnPlayer = @"https://learn.vendor.example/app/VideoPlayer/BentleyLectureUpdated?CourseId=";

        private static readonly string URLNAME_CA_LearnPortal = "CA_LearnPortal";
        private static readonly string DEFURL_CA_LearnPortal = @"http://learn.vendor.example/app/Public/";

        private static readonly string URLNAME_TranscriptPostAPI = "TranscriptPostAPI";
        private static readonly string DEFURL_TranscriptPostAPI = @"https://connect-learn.vendor.example/";

        private static readonly string URLNAME_CA_SDL_PUBS_URL = "CA_SDL_PUBS.URL";
        /// <summary>
        /// The trailing slash is part of the default, so an appended path joins without adding one.
        /// </summary>
        private static readonly string DEFURL_CA_SDL_PUBS_URL = "https://buddi.vendor.example/WebService/GetPublications/";

        private static readonly string URLNAME_UserFeedback = "UserFeedback";
        private static readonly string DEFURL_UserFeedback = @"https://connect-userfeedback.vendor.example/";

        #endregion Private

        #region Public Methods

        #region AppUpdate

        /// <summary>
        /// Gets the app update service URL.
        /// </summary>
        /// <returns></returns>
        public static string GetAppUpdateServiceUrl()
        {
            // With no region argument, the region comes from UrlCache.GetBUDDIRegionCode() at call
            // time, not at startup.
            return GetUrl(URLNAME_UPDATE_SERVICE, DEFURL_UPDATE_SERVICE);
        }

        /// <summary>
        /// Gets the app update service URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetAppUpdateServiceUrl(int buddiRegionCode)
        {
            // The given region code is used only for the directory service lookup. An app settings
            // override still wins regardless of region.
            return GetUrl(URLNAME_UPDATE_SERVICE, DEFURL_UPDATE_SERVICE, buddiRegionCode);
        }

        #endregion AppUpdate

        #region STS

        /// <summary>
        /// Gets the STSAU th URL.
        /// </summary>
        /// <returns></returns>
        public static string GetSTSAuthURL()
        {
            // The parameterless overloads throughout this class use the cached region, and the int
            // overloads use the region passed in. Each resolves independently on every call, and
            // nothing is cached in this class.
            return GetUrl(URLNAME_STS_AUTH_SERVICE, DEFURL_STS_AUTH_SERVICE);
        }
        /// <summary>
        /// Gets the STSAU th URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetSTSAuthURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_STS_AUTH_SERVICE, DEFURL_STS_AUTH_SERVICE, buddiRegionCode);
        }

        /// <summary>
        /// Gets the STS Delegation URL.
        /// </summary>
        /// <returns></returns>
        public static string GetSTSDelegationURL()
        {
            return GetUrl(URLNAME_STS_DELEGATION_SERVICE, DEFURL_STS_DELEGATION_SERVICE);
        }
        /// <summary>
        /// Gets the STS Delegation URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetSTSDelegationURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_STS_DELEGATION_SERVICE, DEFURL_STS_DELEGATION_SERVICE, buddiRegionCode);
        }

        /// <summary>
        /// Gets the STS Helper URL.
        /// </summary>
        /// <returns></returns>
        public static string GetSTSHelperURL()
        {
            return GetUrl(URLNAME_STS_HELPER_SERVICE, DEFURL_STS_HELPER_SERVICE);
        }
        /// <summary>
        /// Gets the STS Helper URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetSTSHelperURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_STS_HELPER_SERVICE, DEFURL_STS_HELPER_SERVICE, buddiRegionCode);
        }

        /// <summary>
        /// Gets the passive authENTICATION URL.
        /// </summary>
        /// <returns></returns>
        public static string GetPassiveAuthURL()
        {
            return GetUrl(URLNAME_PASSIVE_AUTH_SERVICE, DEFURL_PASSIVE_AUTH_SERVICE);
        }
        /// <summary>
        /// Gets the passive authENTICATION URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetPassiveAuthURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_PASSIVE_AUTH_SERVICE, DEFURL_PASSIVE_AUTH_SERVICE, buddiRegionCode);
        }

        #endregion STS

        #region ConnectHelp

        /// <summary>
        /// Gets the connect gateway URL.
        /// </summary>
        /// <returns></returns>
        public static string GetConnectGatewayServiceURL()
        {
            return GetUrl(URLNAME_CONNECTGATEWAY_SERVICE_20, DEFURL_CONNECTGATEWAY_SERVICE_20);
        }

        /// <summary>
        /// Gets the connect gateway URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetConnectGatewayServiceURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CONNECTGATEWAY_SERVICE_20, DEFURL_CONNECTGATEWAY_SERVICE_20, buddiRegionCode);
        }

        /// <summary>
        /// Gets the connect gateway RP url.
        /// </summary>
        /// <returns></returns>
        public static string GetConnectGatewayServiceRP()
        {
            return GetUrl(URLNAME_CONNECTGATEWAY_SERVICE_20_RP, DEFURL_CONNECTGATEWAY_SERVICE_20_RP);
        }

        /// <summary>
        ///  Gets the connect gateway RP url.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetConnectGatewayServiceRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CONNECTGATEWAY_SERVICE_20_RP, DEFURL_CONNECTGATEWAY_SERVICE_20_RP, buddiRegionCode);
        }
        #endregion

        #region Help

        /// <summary>
        /// Gets the connect help URL.
        /// </summary>
        /// <returns></returns>
        public static string GetHelpUrl()
        {
            return GetUrl(URLNAME_HELP, DEFURL_HELP);
        }

        /// <summary>
        /// Gets the connect help URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetHelpUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_HELP, DEFURL_HELP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the connect help RP url.
        /// </summary>
        /// <returns></returns>
        public static string GetHelpRP()
        {
            return GetUrl(URLNAME_HELP_RP, DEFURL_HELP_RP);
        }

        /// <summary>
        ///  Gets the connect help RP url.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetHelpRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_HELP_RP, DEFURL_HELP_RP, buddiRegionCode);
        }

        #endregion ConnectHelp

        #region ConnectPortal

        /// <summary>
        /// Gets the Connect Portal URL.
        /// </summary>
        /// <returns></returns>
        public static string GetConnectPortalUrl()
        {
            return GetUrl(URLNAME_CONNECT_PORTAL, DEFURL_CONNECT_PORTAL);
        }

        /// <summary>
        /// Gets the Connect Portal URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetConnectPortalUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CONNECT_PORTAL, DEFURL_CONNECT_PORTAL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Connect Portal Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetConnectPortalRP()
        {
            return GetUrl(URLNAME_CONNECT_PORTAL_RP, DEFURL_CONNECT_PORTAL_RP);
        }

        /// <summary>
        /// Gets the Connect Portal Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetConnectPortalRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CONNECT_PORTAL_RP, DEFURL_CONNECT_PORTAL_RP, buddiRegionCode);
        }

        #endregion ConnectHelp

        #region Agreement

        /// <summary>
        /// Gets the connect agreement service URL.
        /// </summary>
        /// <returns></returns>
        public static string GetConnectAgreementServiceURL()
        {
            return GetUrl(URLNAME_AGREEMENT_SERVICE, DEFURL_AGREEMENT_SERVICE);
        }

        /// <summary>
        /// Gets the connect agreement service URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetConnectAgreementServiceURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_AGREEMENT_SERVICE, DEFURL_AGREEMENT_SERVICE, buddiRegionCode);
        }

        #endregion Agreement

        #region Connection Client

        /// <summary>
        /// Gets the "why BE connected" URL.
        /// </summary>
        /// <returns></returns>
        public static string GetWhyBeConnectedUrl()
        {
            return GetUrl(URLNAME_CONNECT_WHYBECONNECTED, DEFURL_CONNECT_WHYBECONNECTED);
        }

        /// <summary>
        /// Gets the "why BE connected" URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetWhyBeConnectedUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CONNECT_WHYBECONNECTED, DEFURL_CONNECT_WHYBECONNECTED, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Terms Of Service URL.
        /// </summary>
        /// <returns></returns>
        public static string GetTermsOfServiceUrl()
        {
            return GetUrl(URLNAME_CONNECT_TERMSOFSERVICE, DEFURL_CONNECT_TERMSOFSERVICE);
        }

        /// <summary>
        /// Gets the Terms Of Service URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetTermsOfServiceUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CONNECT_TERMSOFSERVICE, DEFURL_CONNECT_TERMSOFSERVICE, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Terms Of Service Relying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetTermsOfServiceRP()
        {
            return GetUrl(URLNAME_CONNECT_TERMSOFSERVICE_RP, DEFURL_CONNECT_TERMSOFSERVICE_RP);
        }

        /// <summary>
        /// Gets the Terms Of Service Relying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetTermsOfServiceRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CONNECT_TERMSOFSERVICE_RP, DEFURL_CONNECT_TERMSOFSERVICE_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Bentley ADFS windows endpoint.
        /// </summary>
        /// <returns></returns>
        public static string GetBentleyADFSWindowsEndpoint()
        {
            return GetUrl(URLNAME_ADFS_WINDOWSENDPOINT, DEFURL_ADFS_WINDOWSENDPOINT);
        }

        /// <summary>
        /// Gets the Bentley ADFS windows endpoint.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetBentleyADFSWindowsEndpoint(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ADFS_WINDOWSENDPOINT, DEFURL_ADFS_WINDOWSENDPOINT, buddiRegionCode);
        }

        #endregion Connection Client

        #region AppUpdate

        /// <summary>
        /// Gets the app update service V1 URL.
        /// </summary>
        /// <returns></returns>
        public static string GetAppUpdateServiceV1Url()
        {
            return GetUrl(URLNAME_UPDATE_SERVICE_V1, DEFURL_UPDATE_SERVICE_V1);
        }

        /// <summary>
        /// Gets the app update service V1 URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetAppUpdateServiceV1Url(int buddiRegionCode)
        {
            return GetUrl(URLNAME_UPDATE_SERVICE_V1, DEFURL_UPDATE_SERVICE_V1, buddiRegionCode);
        }

        #endregion AppUpdate

        #region IMS

        /// <summary>
        /// Gets the IMS Federation metadata URL.
        /// </summary>
        /// <returns></returns>
        public static string GetIMSFederationMetadataUrl()
        {
            return GetUrl(URLNAME_IMS_FEDERATIONMETADATA_URL, DEFURL_IMS_FEDERATIONMETADATA_URL);
        }

        /// <summary>
        /// Gets the IMS Federation metadata URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetIMSFederationMetadataUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_IMS_FEDERATIONMETADATA_URL, DEFURL_IMS_FEDERATIONMETADATA_URL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the IMS Federated Authentication URL.
        /// </summary>
        /// <returns></returns>
        public static string GetIMSFederatedAuthenticationUrl()
        {
            return GetUrl(URLNAME_IMS_FEDERATEDAUTH_URL, DEFURL_IMS_FEDERATEDAUTH_URL);
        }

        /// <summary>
        /// Gets the IMS Federated Authentication URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetIMSFederatedAuthenticationUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_IMS_FEDERATEDAUTH_URL, DEFURL_IMS_FEDERATEDAUTH_URL, buddiRegionCode);
        }

        #endregion IMS

        #region NOTIFICATION

        /// <summary>
        /// Gets the Notification Service URL.
        /// </summary>
        /// <returns></returns>
        public static string GetNotificationServiceUrl()
        {
            return GetUrl(URLNAME_NOTIFICATION_SERVICE, DEFURL_NOTIFICATION_SERVICE);
        }

        /// <summary>
        /// Gets the Notification Service URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetNotificationServiceUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_NOTIFICATION_SERVICE, DEFURL_NOTIFICATION_SERVICE, buddiRegionCode);
        }

        /// <summary>
        /// Gets the IMS Search service URL.
        /// </summary>
        /// <returns></returns>
        public static string GetIMSSearchServiceUrl()
        {
            return GetUrl(URLNAME_IMS_SEARCHSERVICE_URL, DEFURL_IMS_SEARCHSERVICE_URL);
        }

        /// <summary>
        /// Gets the IMS Search service URL.
        /// </summary>
        /// <returns></returns>
        public static string GetIMSSearchServiceUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_IMS_SEARCHSERVICE_URL, DEFURL_IMS_SEARCHSERVICE_URL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the IMS Notification service URL.
        /// </summary>
        /// <returns></returns>
        public static string GetIMSNotificationServiceUrl()
        {
            return GetUrl(URLNAME_IMS_NOTIFICATIONSERVICE_URL, DEFURL_IMS_NOTIFICATIONSERVICE_URL);
        }

        /// <summary>
        /// Gets the IMS Notification service URL.
        /// </summary>
        /// <returns></returns>
        public static string GetIMSNotificationServiceUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_IMS_NOTIFICATIONSERVICE_URL, DEFURL_IMS_NOTIFICATIONSERVICE_URL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the I ms profile URL.
        /// </summary>
        /// <returns></returns>
        public static string GetIMSProfileUrl()
        {
            return GetUrl(URLNAME_IMS_PROFILE_URL, DEFURL_IMS_PROFILE_URL);
        }

        /// <summary>
        /// Gets the IMS profile URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetIMSProfileUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_IMS_PROFILE_URL, DEFURL_IMS_PROFILE_URL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the I ms profile RP.
        /// </summary>
        /// <returns></returns>
        public static string GetIMSProfileRP()
        {
            return GetUrl(URLNAME_IMS_PROFILE_RP, DEFURL_IMS_PROFILE_RP);
        }

        /// <summary>
        /// Gets the IMS profile RP.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetIMSProfileRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_IMS_PROFILE_RP, DEFURL_IMS_PROFILE_RP, buddiRegionCode);
        }

        #endregion NOTIFICATION

        #region MySharedFiles

        /// <summary>
        /// Gets the My Shared Files URL.
        /// </summary>
        /// <returns></returns>
        public static string GetMySharedFilesUrl()
        {
            return GetUrl(URLNAME_CONNECT_MYSHAREDFILES, DEFURL_CONNECT_MYSHAREDFILES);
        }

        /// <summary>
        /// Gets the My Shared Files URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetMySharedFilesUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CONNECT_MYSHAREDFILES, DEFURL_CONNECT_MYSHAREDFILES, buddiRegionCode);
        }

        /// <summary>
        /// Gets the My Shared Files Relying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetMySharedFilesRP()
        {
            return GetUrl(URLNAME_CONNECT_MYSHAREDFILES_RP, DEFURL_CONNECT_MYSHAREDFILES_RP);
        }

        /// <summary>
        /// Gets the My Shared Files Relying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetMySharedFilesRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CONNECT_MYSHAREDFILES_RP, DEFURL_CONNECT_MYSHAREDFILES_RP, buddiRegionCode);
        }

        #endregion MySharedFiles

        #region RegistryService

        /// <summary>
        /// Gets the CommunityRegistryService URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCommunityRegistryServiceURL()
        {
            return GetUrl(URLNAME_COMMUNITY_REGISTRY_SERVICE, DEFURL_COMMUNITY_REGISTRY_SERVICE);
        }

        /// <summary>
        /// Gets the CommunityRegistryService URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCommunityRegistryServiceURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_COMMUNITY_REGISTRY_SERVICE, DEFURL_COMMUNITY_REGISTRY_SERVICE, buddiRegionCode);
        }

        #endregion RegistryService

        #region SyncService

        /// <summary>
        /// Gets the SyncDataService URL.
        /// </summary>
        /// <returns></returns>
        public static string GetSyncDataServiceURL()
        {
            // Because the built-in default has no scheme, this can return a value without one when
            // neither config nor the directory service supplies it.
            return GetUrl(URLNAME_SYNC_DATA_SERVICE, DEFURL_SYNC_DATA_SERVICE);
        }

        /// <summary>
        /// Gets the SyncDataService URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetSyncDataServiceURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_SYNC_DATA_SERVICE, DEFURL_SYNC_DATA_SERVICE, buddiRegionCode);
        }

        #endregion SyncService

        #region ProjectSharingService

        /// <summary>
        /// Gets the ProjectSharing service URL.
        /// </summary>
        /// <returns></returns>
        public static string GetProjectSharingServiceURL()
        {
            return GetUrl(URLNAME_PROJECT_SHARING_SERVICE, DEFURL_PROJECT_SHARING_SERVICE);
        }

        /// <summary>
        /// Gets the ProjectSharing service URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetProjectSharingServiceURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_PROJECT_SHARING_SERVICE, DEFURL_PROJECT_SHARING_SERVICE, buddiRegionCode);
        }

        #endregion ProjectSharingService

        #region ConnectWizard

        /// <summary>
        /// Gets the IMS Self Registration URL.
        /// </summary>
        /// <returns></returns>
        public static string GetIMSUserRegistrationURL()
        {
            return GetUrl(URLNAME_IMS_REGISTER_USER, DEFURL_IMS_REGISTER_USER);
        }

        /// <summary>
        /// Gets the IMS Self Registration URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetIMSUserRegistrationURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_IMS_REGISTER_USER, DEFURL_IMS_REGISTER_USER, buddiRegionCode);
        }

        /// <summary>
        /// Gets the ConnectRegistration URL.
        /// </summary>
        /// <returns></returns>
        public static string GetConnectRegistrationUrl()
        {
            return GetUrl(URLNAME_STS_REGISTRATION, DEFURL_STS_REGISTRATION);
        }

        /// <summary>
        /// Gets the ConnectRegistration URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetConnectRegistrationUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_STS_REGISTRATION, DEFURL_STS_REGISTRATION, buddiRegionCode);
        }

        #endregion ConnectWizard

        #region Fulfillment Center

        /// <summary>
        /// Gets the FulfillmentCenter URL.
        /// </summary>
        /// <returns></returns>
        public static string GetFulfillmentCenterURL()
        {
            return GetUrl(URLNAME_FULFILLMENT_CENTER, DEFURL_FULFILLMENT_CENTER);
        }

        /// <summary>
        /// Gets the Fulfillment Center URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetFulfillmentCenterURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_FULFILLMENT_CENTER, DEFURL_FULFILLMENT_CENTER, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Fulfillment Center Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetFulfillmentCenterRP()
        {
            return GetUrl(URLNAME_FULFILLMENT_CENTER_RP, DEFURL_FULFILLMENT_CENTER_RP);
        }

        /// <summary>
        /// Gets the Fulfillment Center Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetFulfillmentCenterRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_FULFILLMENT_CENTER_RP, DEFURL_FULFILLMENT_CENTER_RP, buddiRegionCode);
        }
                
        /// <summary>
        /// Gets the ConnectEula URL.
        /// </summary>
        /// <returns></returns>
        public static string GetConnectEulaUrl()
        {
            return GetUrl(URLNAME_CONNECT_EULA, DEFURL_CONNECT_EULA);
        }

        /// <summary>
        /// Gets the Connect Eula URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetConnectEulaUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CONNECT_EULA, DEFURL_CONNECT_EULA, buddiRegionCode);
        }

        #endregion Fulfillment Center

        #region Usage Logging

        /// <summary>
        /// Gets the UsageLoggingServices URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES, DEFURL_USAGE_LOGGING_SERVICES);
        }

        /// <summary>
        /// Gets the UsageLoggingServices URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES, DEFURL_USAGE_LOGGING_SERVICES, buddiRegionCode);
        }
        
        /// <summary>
        /// Gets the UsageLoggingServices Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_RP, DEFURL_USAGE_LOGGING_SERVICES_RP);
        }

        /// <summary>
        /// Gets the UsageLoggingServices Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_RP, DEFURL_USAGE_LOGGING_SERVICES_RP, buddiRegionCode);
        }

        #endregion Usage Logging

        #region Authorization Policy

        /// <summary>
        /// Gets the EntitlementService URL.
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementServiceURL()
        {
            return GetUrl(URLNAME_ENTITLEMENT_SERVICE, DEFURL_ENTITLEMENT_SERVICE);
        }

        /// <summary>
        /// Gets the EntitlementService URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetEntitlementServiceURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ENTITLEMENT_SERVICE, DEFURL_ENTITLEMENT_SERVICE, buddiRegionCode);
        }

        /// <summary>
        /// Gets the EntitlementService Relaying Party URL
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementServiceRP()
        {
            return GetUrl(URLNAME_ENTITLEMENT_SERVICE_RP, DEFURL_ENTITLEMENT_SERVICE_RP);
        }

        /// <summary>
        /// Gets the EntitlementService Relaying Party URL
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetEntitlementServiceRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ENTITLEMENT_SERVICE_RP, DEFURL_ENTITLEMENT_SERVICE_RP, buddiRegionCode);
        }

        #endregion Authorization Policy

        #region RecommendationService

        /// <summary>
        /// Gets the RecommendationService Relying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetRecommendationServiceRP()
        {
            return GetUrl(URLNAME_RECOMMENDATION_SERVICE_RP, DEFURL_RECOMMENDATION_SERVICE_RP);
        }

        /// <summary>
        /// Gets the RecommendationService Relying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetRecommendationServiceRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_RECOMMENDATION_SERVICE_RP, DEFURL_RECOMMENDATION_SERVICE_RP, buddiRegionCode);
        }

        #endregion RecommendationService

        #region dual token challenge

        /// <summary>
        /// Gets the SignInRequired URL.
        /// </summary>
        /// <returns></returns>
        public static string GetLicensingSignInRequiredURL()
        {
            return GetUrl(URLNAME_LICENSING_SIGN_IN_REQUIRED_URL, DEFURL_LICENSING_SIGN_IN_REQUIRED_URL);
        }

        /// <summary>
        /// Gets the SignInRequired URL
        /// </summary>
        /// <returns></returns>
        public static string GetLicensingSignInRequiredURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_LICENSING_SIGN_IN_REQUIRED_URL, DEFURL_LICENSING_SIGN_IN_REQUIRED_URL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Licensing Access Denied URL.
        /// </summary>
        /// <returns></returns>
        public static string GetLicensingAccessDeniedURL()
        {
            return GetUrl(URLNAME_LICENSING_ACCESS_DENIED_URL, DEFURL_LICENSING_ACCESS_DENIED_URL);
        }

        /// <summary>
        /// Gets the Licensing Access Denied URL.
        /// </summary>
        /// <returns></returns>
        public static string GetLicensingAccessDeniedURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_LICENSING_ACCESS_DENIED_URL, DEFURL_LICENSING_ACCESS_DENIED_URL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Download CC URL.
        /// </summary>
        /// <returns></returns>
        public static string GetLicensingDownloadCCURL()
        {
            return GetUrl(URLNAME_LICENSING_DOWNLOAD_CC_URL, DEFURL_LICENSING_DOWNLOAD_CC_URL);
        }

        /// <summary>
        /// Gets the Download CC URL.
        /// </summary>
        /// <returns></returns>
        public static string GetLicensingDownloadCCURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_LICENSING_DOWNLOAD_CC_URL, DEFURL_LICENSING_DOWNLOAD_CC_URL, buddiRegionCode);
        }       

        /// <summary>
        /// Gets the Overage Alert URL.
        /// </summary>
        /// <returns></returns>
        public static string GetLicensingOverageAlertURL()
        {
            return GetUrl(URLNAME_LICENSING_OVERAGE_ALERT_URL, DEFURL_LICENSING_OVERAGE_ALERT_URL);
        }

        /// <summary>
        /// Gets the Overage Alert URL.
        /// </summary>
        /// <returns></returns>
        public static string GetLicensingOverageAlertURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_LICENSING_OVERAGE_ALERT_URL, DEFURL_LICENSING_OVERAGE_ALERT_URL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the EntitlementSearchService URL.
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementSearchServiceURL()
        {
            return GetUrl(URLNAME_ENTITLEMENT_SEARCH_SERVICE, DEFURL_ENTITLEMENT_SEARCH_SERVICE);
        }

        /// <summary>
        /// Gets the EntitlementSearchService URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetEntitlementSearchServiceURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ENTITLEMENT_SEARCH_SERVICE, DEFURL_ENTITLEMENT_SEARCH_SERVICE, buddiRegionCode);
        }     

        /// <summary>
        /// Gets the Term License Alerting URL.
        /// </summary>
        /// <returns></returns>
        public static string GetLicensingTermLicenseAlertingURL()
        {
            return GetUrl(URLNAME_LICENSING_TERM_ALERT_URL, DEFURL_LICENSING_TERM_ALERT_URL);
        }

        /// <summary>
        /// Gets the Term License Alerting URL.
        /// </summary>
        /// <returns></returns>
        public static string GetLicensingTermLicenseAlertingURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_LICENSING_TERM_ALERT_URL, DEFURL_LICENSING_TERM_ALERT_URL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Project Share URL.
        /// </summary>
        /// <returns></returns>
        public static string GetProjectShareURL()
        {
            return GetUrl(URLNAME_PROJECT_SHARE_URL, DEFURL_PROJECT_SHARE_URL);
        }

        /// <summary>
        /// Gets the Project Share URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetProjectShareURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_PROJECT_SHARE_URL, DEFURL_PROJECT_SHARE_URL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Project Share Relying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetProjectShareRP()
        {
            return GetUrl(URLNAME_PROJECT_SHARE_RP, DEFURL_PROJECT_SHARE_RP);
        }

        /// <summary>
        /// Gets the Project Share Relying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetProjectShareRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_PROJECT_SHARE_RP, DEFURL_PROJECT_SHARE_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Pre-Activation URL.
        /// </summary>
        /// <returns></returns>
        public static string GetLicensingPreActivationURL()
        {
            return GetUrl(URLNAME_LICENSING_PREACTIVATION_URL, DEFURL_LICENSING_PREACTIVATION_URL);
        }

        /// <summary>
        /// Gets the Pre-Activation URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetLicensingPreActivationURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_LICENSING_PREACTIVATION_URL, DEFURL_LICENSING_PREACTIVATION_URL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the PolicyTokenIssuer URL.
        /// </summary>
        /// <returns></returns>
        public static string GetPolicyTokenIssuer()
        {
            return GetUrl(URLNAME_POLICY_TOKEN_ISSUER, DEFURL_POLICY_TOKEN_ISSUER);
        }

        /// <summary>
        /// Gets the PolicyTokenIssuer URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetPolicyTokenIssuer(int buddiRegionCode)
        {
            return GetUrl(URLNAME_POLICY_TOKEN_ISSUER, DEFURL_POLICY_TOKEN_ISSUER, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services AccessKey URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesAccessKeyURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_ACCESSKEY, DEFURL_USAGE_LOGGING_SERVICES_ACCESSKEY);
        }

        /// <summary>
        /// Gets the Usage Logging Services AccessKey URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesAccessKeyURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_ACCESSKEY, DEFURL_USAGE_LOGGING_SERVICES_ACCESSKEY, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services AccessKey Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesAccessKeyRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_ACCESSKEY_RP, DEFURL_USAGE_LOGGING_SERVICES_ACCESSKEY_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services AccessKey Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesAccessKeyRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_ACCESSKEY_RP, DEFURL_USAGE_LOGGING_SERVICES_ACCESSKEY_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Alerting URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesAlertingURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_ALERTING, DEFURL_USAGE_LOGGING_SERVICES_ALERTING);
        }

        /// <summary>
        /// Gets the Usage Logging Services Alerting URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesAlertingURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_ALERTING, DEFURL_USAGE_LOGGING_SERVICES_ALERTING, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Alerting Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesAlertingRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_ALERTING_RP, DEFURL_USAGE_LOGGING_SERVICES_ALERTING_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services Alerting Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesAlertingRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_ALERTING_RP, DEFURL_USAGE_LOGGING_SERVICES_ALERTING_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Checkout V2 URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCheckoutV2URL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_CHECKOUT_V2, DEFURL_USAGE_LOGGING_SERVICES_CHECKOUT_V2);
        }

        /// <summary>
        /// Gets the Usage Logging Services Checkout V2 URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCheckoutV2URL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_CHECKOUT_V2, DEFURL_USAGE_LOGGING_SERVICES_CHECKOUT_V2, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Checkout URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCheckoutURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_CHECKOUT, DEFURL_USAGE_LOGGING_SERVICES_CHECKOUT);
        }

        /// <summary>
        /// Gets the Usage Logging Services Checkout URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCheckoutURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_CHECKOUT, DEFURL_USAGE_LOGGING_SERVICES_CHECKOUT, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Checkout Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCheckoutRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_CHECKOUT_RP, DEFURL_USAGE_LOGGING_SERVICES_CHECKOUT_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services Checkout Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCheckoutRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_CHECKOUT_RP, DEFURL_USAGE_LOGGING_SERVICES_CHECKOUT_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Client Settings URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesClientSettingsURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_CLIENTSETTINGS, DEFURL_USAGE_LOGGING_SERVICES_CLIENTSETTINGS);
        }

        /// <summary>
        /// Gets the Usage Logging Services Client Settings URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesClientSettingsURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_CLIENTSETTINGS, DEFURL_USAGE_LOGGING_SERVICES_CLIENTSETTINGS, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Client Settings Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesClientSettingsRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_CLIENTSETTINGS_RP, DEFURL_USAGE_LOGGING_SERVICES_CLIENTSETTINGS_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services Client Settings Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesClientSettingsRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_CLIENTSETTINGS_RP, DEFURL_USAGE_LOGGING_SERVICES_CLIENTSETTINGS_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Collections URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCollectionsURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_COLLECTIONS, DEFURL_USAGE_LOGGING_SERVICES_COLLECTIONS);
        }

        /// <summary>
        /// Gets the Usage Logging Services Collections URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCollectionsURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_COLLECTIONS, DEFURL_USAGE_LOGGING_SERVICES_COLLECTIONS, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Collections Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCollectionsRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_COLLECTIONS_RP, DEFURL_USAGE_LOGGING_SERVICES_COLLECTIONS_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services Collections Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCollectionsRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_COLLECTIONS_RP, DEFURL_USAGE_LOGGING_SERVICES_COLLECTIONS_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Index Management URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesIndexManagementURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_INDEXMANAGEMENT, DEFURL_USAGE_LOGGING_SERVICES_INDEXMANAGEMENT);
        }

        /// <summary>
        /// Gets the Usage Logging Services Index Management URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesIndexManagementURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_INDEXMANAGEMENT, DEFURL_USAGE_LOGGING_SERVICES_INDEXMANAGEMENT, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Index Management Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesIndexManagementRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_INDEXMANAGEMENT_RP, DEFURL_USAGE_LOGGING_SERVICES_INDEXMANAGEMENT_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services Index Management Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesIndexManagementRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_INDEXMANAGEMENT_RP, DEFURL_USAGE_LOGGING_SERVICES_INDEXMANAGEMENT_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Location URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesLocationURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_LOCATION, DEFURL_USAGE_LOGGING_SERVICES_LOCATION);
        }

        /// <summary>
        /// Gets the Usage Logging Services Location URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesLocationURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_LOCATION, DEFURL_USAGE_LOGGING_SERVICES_LOCATION, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Location Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesLocationRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_LOCATION_RP, DEFURL_USAGE_LOGGING_SERVICES_LOCATION_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services Location Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesLocationRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_LOCATION_RP, DEFURL_USAGE_LOGGING_SERVICES_LOCATION_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Realtime Logging URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesRealtimeLoggingURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_REALTIMELOGGING, DEFURL_USAGE_LOGGING_SERVICES_REALTIMELOGGING);
        }

        /// <summary>
        /// Gets the Usage Logging Services Realtime Logging URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesRealtimeLoggingURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_REALTIMELOGGING, DEFURL_USAGE_LOGGING_SERVICES_REALTIMELOGGING, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Realtime Logging Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesRealtimeLoggingRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_REALTIMELOGGING_RP, DEFURL_USAGE_LOGGING_SERVICES_REALTIMELOGGING_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services Realtime Logging Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesRealtimeLoggingRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_REALTIMELOGGING_RP, DEFURL_USAGE_LOGGING_SERVICES_REALTIMELOGGING_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Developer URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesDeveloperURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_DEVELOPER, DEFURL_USAGE_LOGGING_SERVICES_DEVELOPER);
        }

        /// <summary>
        /// Gets the Usage Logging Services Developer URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesDeveloperURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_DEVELOPER, DEFURL_USAGE_LOGGING_SERVICES_DEVELOPER, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Developer Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesDeveloperRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_DEVELOPER_RP, DEFURL_USAGE_LOGGING_SERVICES_DEVELOPER_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services Developer Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesDeveloperRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_DEVELOPER_RP, DEFURL_USAGE_LOGGING_SERVICES_DEVELOPER_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Info URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesInfoURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_INFO, DEFURL_USAGE_LOGGING_SERVICES_INFO);
        }

        /// <summary>
        /// Gets the Usage Logging Services Info URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesInfoURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_INFO, DEFURL_USAGE_LOGGING_SERVICES_INFO, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Info Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesInfoRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_INFO_RP, DEFURL_USAGE_LOGGING_SERVICES_INFO_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services Info Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesInfoRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_INFO_RP, DEFURL_USAGE_LOGGING_SERVICES_INFO_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Maintenance URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesMaintenanceURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_MAINTENANCE, DEFURL_USAGE_LOGGING_SERVICES_MAINTENANCE);
        }

        /// <summary>
        /// Gets the Usage Logging Services Maintenance URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesMaintenanceURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_MAINTENANCE, DEFURL_USAGE_LOGGING_SERVICES_MAINTENANCE, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Maintenance Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesMaintenanceRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_MAINTENANCE_RP, DEFURL_USAGE_LOGGING_SERVICES_MAINTENANCE_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services Maintenance Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesMaintenanceRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_MAINTENANCE_RP, DEFURL_USAGE_LOGGING_SERVICES_MAINTENANCE_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Notification URL. (v1.9.5.0+)
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesNotificationURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_NOTIFICATION, DEFURL_USAGE_LOGGING_SERVICES_NOTIFICATION);
        }

        /// <summary>
        /// Gets the Usage Logging Services Notification URL. (v1.9.5.0+)
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesNotificationURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_NOTIFICATION, DEFURL_USAGE_LOGGING_SERVICES_NOTIFICATION, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Notification Relaying Party URL. (v1.9.5.0+)
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesNotificationRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_NOTIFICATION_RP, DEFURL_USAGE_LOGGING_SERVICES_NOTIFICATION_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services Notification Relaying Party URL. (v1.9.5.0+)
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesNotificationRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_NOTIFICATION_RP, DEFURL_USAGE_LOGGING_SERVICES_NOTIFICATION_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services UI URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesUIURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_UI, DEFURL_USAGE_LOGGING_SERVICES_UI);
        }

        /// <summary>
        /// Gets the Usage Logging Services UI URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesUIURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_UI, DEFURL_USAGE_LOGGING_SERVICES_UI, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services UI Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesUIRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_UI_RP, DEFURL_USAGE_LOGGING_SERVICES_UI_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services UI Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesUIRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_UI_RP, DEFURL_USAGE_LOGGING_SERVICES_UI_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Reporting URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesReportingURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_REPORTING, DEFURL_USAGE_LOGGING_SERVICES_REPORTING);
        }

        /// <summary>
        /// Gets the Usage Logging Services Reporting URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesReportingURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_REPORTING, DEFURL_USAGE_LOGGING_SERVICES_REPORTING, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services Reporting Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesReportingRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_REPORTING_RP, DEFURL_USAGE_LOGGING_SERVICES_REPORTING_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services Reporting Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesReportingRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_REPORTING_RP, DEFURL_USAGE_LOGGING_SERVICES_REPORTING_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services LogProcessorSettings URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesLogProcessorSettingsURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_LOGPROCESSORSETTINGS, DEFURL_USAGE_LOGGING_SERVICES_LOGPROCESSORSETTINGS);
        }

        /// <summary>
        /// Gets the Usage Logging Services LogProcessorSettings URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesLogProcessorSettingsURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_LOGPROCESSORSETTINGS, DEFURL_USAGE_LOGGING_SERVICES_LOGPROCESSORSETTINGS, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services LogProcessorSettings Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesLogProcessorSettingsRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_LOGPROCESSORSETTINGS_RP, DEFURL_USAGE_LOGGING_SERVICES_LOGPROCESSORSETTINGS_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services LogProcessorSettings Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesLogProcessorSettingsRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_LOGPROCESSORSETTINGS_RP, DEFURL_USAGE_LOGGING_SERVICES_LOGPROCESSORSETTINGS_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services DataExport URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesDataExportURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_DATAEXPORT, DEFURL_USAGE_LOGGING_SERVICES_DATAEXPORT);
        }

        /// <summary>
        /// Gets the Usage Logging Services DataExport URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesDataExportURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_DATAEXPORT, DEFURL_USAGE_LOGGING_SERVICES_DATAEXPORT, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services DataExport Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesDataExportRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_DATAEXPORT_RP, DEFURL_USAGE_LOGGING_SERVICES_DATAEXPORT_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services DataExport Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesDataExportRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_DATAEXPORT_RP, DEFURL_USAGE_LOGGING_SERVICES_DATAEXPORT_RP, buddiRegionCode);
        }

        /// <summary>
        /// Gets the EntitlementPolicyService URL
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementPolicyServiceURL()
        {
            return GetUrl(URLNAME_ENTITLEMENT_POLICY_SERVICE, DEFURL_ENTITLEMENT_POLICY_SERVICE);
        }

        /// <summary>
        /// Gets the EntitlementPolicyService URL
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementPolicyServiceURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ENTITLEMENT_POLICY_SERVICE, DEFURL_ENTITLEMENT_POLICY_SERVICE, buddiRegionCode);
        }

        /// <summary>
        /// Gets the EntitlementPolicyService Relaying Party URL
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementPolicyServiceRP()
        {
            return GetUrl(URLNAME_ENTITLEMENT_POLICY_SERVICE_RP, DEFURL_ENTITLEMENT_POLICY_SERVICE_RP);
        }

        /// <summary>
        /// Gets the EntitlementPolicyService Relaying Party URL
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementPolicyServiceRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ENTITLEMENT_POLICY_SERVICE_RP, DEFURL_ENTITLEMENT_POLICY_SERVICE_RP, buddiRegionCode);
        }
        
        /// <summary>
        ///Get EntitlementSearchServiceRelyingParty URL
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementSearchServiceRP()
        {
            return GetUrl(URLNAME_ENTITLEMENT_SEARCH_SERVICE_RP, DEFURL_ENTITLEMENT_SEARCH_SERVICE_RP);
        }

        /// <summary>
        ///Get EntitlementSearchServiceRelyingParty URL
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementSearchServiceRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ENTITLEMENT_SEARCH_SERVICE_RP, DEFURL_ENTITLEMENT_SEARCH_SERVICE_RP, buddiRegionCode);
        }

        /// <summary>
        ///Get Entitlement ASF Search Service Relying Party URL
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementASFSearchServiceRP()
        {
            return GetUrl(URLNAME_ENTITLEMENT_ASF_SEARCH_SERVICE_RP, DEFURL_ENTITLEMENT_ASF_SEARCH_SERVICE_RP);
        }

        /// <summary>
        ///Get Entitlement ASF Search Service Relying Party URL
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementASFSearchServiceRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ENTITLEMENT_ASF_SEARCH_SERVICE_RP, DEFURL_ENTITLEMENT_ASF_SEARCH_SERVICE_RP, buddiRegionCode);
        }

        /// <summary>
        /// Get Entitlement ASF Search Service URL
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementASFSearchServiceURL()
        {
            return GetUrl(URLNAME_ENTITLEMENT_ASF_SEARCH_SERVICE_URL, DEFURL_ENTITLEMENT_ASF_SEARCH_SERVICE_URL);
        }

        /// <summary>
        ///  Get Entitlement ASF Search Service URL
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementASFSearchServiceURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ENTITLEMENT_ASF_SEARCH_SERVICE_URL, DEFURL_ENTITLEMENT_ASF_SEARCH_SERVICE_URL, buddiRegionCode);
        }
        
        /// <summary>
        /// Gets the Entitlement Qualifier Admin URL.
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementQualifierAdminURL()
        {
            return GetUrl(URLNAME_ENTITLEMENT_QUALIFIER_ADMIN_URL, DEFURL_ENTITLEMENT_QUALIFIER_ADMIN_URL);
        }

        /// <summary>
        /// Gets the Entitlement Qualifier Admin URL.
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementQualifierAdminURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ENTITLEMENT_QUALIFIER_ADMIN_URL, DEFURL_ENTITLEMENT_QUALIFIER_ADMIN_URL, buddiRegionCode);
        }

        
        /// <summary>
        /// Gets the Entitlement Admin URL.
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementAdminURL()
        {
            return GetUrl(URLNAME_ENTITLEMENT_ADMIN_URL, DEFURL_ENTITLEMENT_ADMIN_URL);
        }

        /// <summary>
        /// Gets the Entitlement Admin URL.
        /// </summary>
        /// <returns></returns>
        public static string GetEntitlementAdminURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ENTITLEMENT_ADMIN_URL, DEFURL_ENTITLEMENT_ADMIN_URL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services FeatureLogProcessing URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesFeatureLogProcessingURL()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_FEATURELOGPROCESSING, DEFURL_USAGE_LOGGING_SERVICES_FEATURELOGPROCESSING);
        }

        /// <summary>
        /// Gets the Usage Logging Services FeatureLogProcessing URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesFeatureLogProcessingURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_FEATURELOGPROCESSING, DEFURL_USAGE_LOGGING_SERVICES_FEATURELOGPROCESSING, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Usage Logging Services FeatureLogProcessing Relaying Party URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUsageLoggingServicesFeatureLogProcessingRP()
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_FEATURELOGPROCESSING_RP, DEFURL_USAGE_LOGGING_SERVICES_FEATURELOGPROCESSING_RP);
        }

        /// <summary>
        /// Gets the Usage Logging Services FeatureLogProcessing Relaying Party URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesFeatureLogProcessingRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USAGE_LOGGING_SERVICES_FEATURELOGPROCESSING_RP, DEFURL_USAGE_LOGGING_SERVICES_FEATURELOGPROCESSING_RP, buddiRegionCode);
        }

        /// <summary>
        /// User Advocate Channel Url
        /// </summary>
        /// <returns></returns>
        public static string GetUserAdvocateChannelURL()
        {
            return GetUrl(URLNAME_USER_ADVOCATE_CHANNEL_URL, DEFURL_USER_ADVOCATE_CHANNEL_URL);
        }

        /// <summary>
        /// User Advocate Channel URL
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUserAdvocateChannelURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_USER_ADVOCATE_CHANNEL_URL, DEFURL_USER_ADVOCATE_CHANNEL_URL, buddiRegionCode);
        }

        /// <summary>
        /// Gets the Communitiess NoEntitlement URL
        /// </summary>
        /// <returns></returns>
        public static string CommunitiesNoEntitlementURL()
        {
            // This name lacks the Get prefix used elsewhere. Callers must use it as it stands.
            return GetUrl(URLNAME_COMMUNITIES_NOENTITLEMENT_URL, DEFURL_COMMUNITIES_NOENTITLEMENT_URL);
        }

        /// <summary>
        /// Gets the Communities NoEntitlement URL
        /// </summary>
        /// <returns></returns>
        public static string CommunitiesNoEntitlementURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_COMMUNITIES_NOENTITLEMENT_URL, DEFURL_COMMUNITIES_NOENTITLEMENT_URL, buddiRegionCode);
        }

        #endregion Authorization Policy

        #region BuddiKeyUpdate V1

        /// <summary>
        /// Gets the app update service activity V1 URL.
        /// </summary>
        /// <returns></returns>
        public static string GetAppUpdateServiceActivityV1Url()
        {
            return GetUrl(URLNAME_BUDDI_KEY_UPDATE_ACTIVITY_URL, DEFURL_BUDDI_KEY_UPDATE_ACTIVITY_URL);
        }

        /// <summary>
        /// Gets the app update service activity V1 URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetAppUpdateServiceActivityV1Url(int buddiRegionCode)
        {
            return GetUrl(URLNAME_BUDDI_KEY_UPDATE_ACTIVITY_URL, DEFURL_BUDDI_KEY_UPDATE_ACTIVITY_URL, buddiRegionCode);
        }
        #endregion BuddiKeyUpdate V1
        /// <summary>
        /// Get the STS forgotten password url.
        /// </summary>
        /// <returns></returns>
        public static string GetSTSForgottenPasswordUrl()
        {
            return GetUrl(URLNAME_STS_Forgotten_Password_Url, DEFURL_STS_Forgotten_Password_Url);
        }

        /// <summary>
        /// Get the STS forgotten password url.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetSTSForgottenPasswordUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_STS_Forgotten_Password_Url, DEFURL_STS_Forgotten_Password_Url, buddiRegionCode);
        }

        /// <summary>
        /// Gets the CC Getting Started Keep Learning URL
        /// </summary>
        /// <returns></returns>
        public static string GetCCGettingStartedKeepLearning()
        {
            return GetUrl(URLNAME_CC_GettingStarted_KeepLearning, DEFURL_CC_GettingStarted_KeepLearning);
        }

        /// <summary>
        /// Gets the CCGettingStartedKeepLearning URL
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCCGettingStartedKeepLearning(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CC_GettingStarted_KeepLearning, DEFURL_CC_GettingStarted_KeepLearning, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CC learn URL
        /// </summary>
        /// <returns></returns>
        public static string GetCALearnUrl()
        {
            return GetUrl(URLNAME_CA_LearnUrl, DEFURL_CA_LearnUrl);
        }


        /// <summary>
        /// Gets the CC learn URL
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCALearnUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CA_LearnUrl, DEFURL_CA_LearnUrl, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Online help base URL.
        /// </summary>
        /// <returns></returns>
        public static string GetOnlineHelpBaseURL()
        {
            return GetUrl(URLNAME_OnlineHelpBaseURL, DEFURL_OnlineHelpBaseURL);
        }


        /// <summary>
        /// Gets the Online help base URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetOnlineHelpBaseURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_OnlineHelpBaseURL, DEFURL_OnlineHelpBaseURL, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Bentley Service Requests URL.
        /// </summary>
        /// <returns></returns>
        public static string GetBentleyServiceRequestsUrl()
        {
            return GetUrl(URLNAME_Bentley_ServiceRequests_Url, DEFURL_Bentley_ServiceRequests_Url);
        }

        /// <summary>
        /// Gets the Bentley Service Requests URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetBentleyServiceRequestsUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_Bentley_ServiceRequests_Url, DEFURL_Bentley_ServiceRequests_Url, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CC ConnectPortalRegisterProject URL
        /// </summary>
        /// <returns></returns>
        public static string GetConnectPortalRegisterProject()
        {
            return GetUrl(URLNAME_ConnectPortalRegisterProject, DEFURL_ConnectPortalRegisterProject);
        }


        /// <summary>
        /// Gets the CC ConnectPortalRegisterProject URL
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetConnectPortalRegisterProject(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ConnectPortalRegisterProject, DEFURL_ConnectPortalRegisterProject, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CC PWShareSyncLearnLink URL
        /// </summary>
        /// <returns></returns>
        public static string GetPWShareSyncLearnLink()
        {
            return GetUrl(URLNAME_PWShareSyncLearnLink, DEFURL_PWShareSyncLearnLink);
        }


        /// <summary>
        /// Gets the CC PWShareSyncLearnLink URL
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetPWShareSyncLearnLink(int buddiRegionCode)
        {
            return GetUrl(URLNAME_PWShareSyncLearnLink, DEFURL_PWShareSyncLearnLink, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CC Buy Now URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCCBuyNowUrl()
        {
            // This generic link is also the fallback used by GetBuyNowUrl for product ids the
            // directory service does not know.
            return GetUrl(URLNAME_CC_BuyNow, DEFURL_CC_BuyNow);
        }

        /// <summary>
        /// Gets the CC Buy Now URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCCBuyNowUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CC_BuyNow, DEFURL_CC_BuyNow, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CC Buy Now URL: for 1000.
        /// </summary>
        /// <returns></returns>
        public static string GetCCBuyNow1000()
        {
            // This is the dedicated path for product id 1000 in GetBuyNowUrl. It is the one that
            // honours an app settings "CC_BuyNow_1000" entry.
            return GetUrl(URLNAME_CC_BuyNow_1000, DEFURL_CC_BuyNow_1000);
        }

        /// <summary>
        /// Gets the CC Buy Now URL: for 1000.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCCBuyNow1000(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CC_BuyNow_1000, DEFURL_CC_BuyNow_1000, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CC Buy Now URL: for 3014.
        /// </summary>
        /// <returns></returns>
        public static string GetCCBuyNow3014()
        {
            return GetUrl(URLNAME_CC_BuyNow_3014, DEFURL_CC_BuyNow_3014);
        }

        /// <summary>
        /// Gets the CC Buy Now URL: for 3014.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCCBuyNow3014(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CC_BuyNow_3014, DEFURL_CC_BuyNow_3014, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CC Buy Now URL: for 2515.
        /// </summary>
        /// <returns></returns>
        public static string GetCCBuyNow2515()
        {
            return GetUrl(URLNAME_CC_BuyNow_2515, DEFURL_CC_BuyNow_2515);
        }

        /// <summary>
        /// Gets the CC Buy Now URL: for 2515.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCCBuyNow2515(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CC_BuyNow_2515, DEFURL_CC_BuyNow_2515, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CC Buy Now URL: for 1934.
        /// </summary>
        /// <returns></returns>
        public static string GetCCBuyNow1934()
        {
            return GetUrl(URLNAME_CC_BuyNow_1934, DEFURL_CC_BuyNow_1934);
        }

        /// <summary>
        /// Gets the CC Buy Now URL: for 1934.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCCBuyNow1934(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CC_BuyNow_1934, DEFURL_CC_BuyNow_1934, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CC Buy Now URL: for 1481.
        /// </summary>
        /// <returns></returns>
        public static string GetCCBuyNow1481()
        {
            return GetUrl(URLNAME_CC_BuyNow_1481, DEFURL_CC_BuyNow_1481);
        }

        /// <summary>
        /// Gets the CC Buy Now URL: for 1481.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCCBuyNow1481(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CC_BuyNow_1481, DEFURL_CC_BuyNow_1481, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Softwaredownloads Url.
        /// </summary>
        /// <returns></returns>
        public static string GetSoftwareDownloadsUrl()
        {
            return GetUrl(URLNAME_SoftwareDownloads, DEFURL_SoftwareDownloads);
        }

        /// <summary>
        /// Gets the Softwaredownloads URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetSoftwareDownloadsUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_SoftwareDownloads, DEFURL_SoftwareDownloads, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Evdhelpguide Url
        /// </summary>
        /// <returns></returns>
        public static string GetEvdHelpGuideUrl()
        {
            return GetUrl(URLNAME_EvdHelpGuide, DEFURL_EvdHelpGuide);
        }

        /// <summary>
        /// Gets the Evdhelpguide URL
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetEvdHelpGuideUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_EvdHelpGuide, DEFURL_EvdHelpGuide, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CCAdvisorContentService URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCCAdvisorContentServiceUrl()
        {
            return GetUrl(URLNAME_CCAdvisorContentService_URL, DEFURL_CCAdvisorContentService_URL);
        }

        /// <summary>
        /// Gets the CCAdvisorContentService URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCCAdvisorContentServiceUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CCAdvisorContentService_URL, DEFURL_CCAdvisorContentService_URL, buddiRegionCode);
        }


        /// <summary>
        /// This url allow to access to Url for products in the product Setting Service for RelyingParty.
        /// </summary>
        /// <returns></returns>
        public static string GetProductSettingsServiceRPUrl()
        {
            return GetUrl(URLNAME_ProductSettingsService_RP, DEFURL_ProductSettingsService_RP);
        }

        /// <summary>
        /// This url allow to access to Url for products in the product Setting Service for RelyingParty.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetProductSettingsServiceRPUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ProductSettingsService_RP, DEFURL_ProductSettingsService_RP, buddiRegionCode);
        }


        /// <summary>
        /// This url allou to register information about url in the ConnectionClient.
        /// </summary>
        /// <returns></returns>
        public static string GetNewProductSettingsServiceUrl()
        {
            return GetUrl(URLNAME_NewProductSettingsService_Url, DEFURL_NewProductSettingsService_Url);
        }

        /// <summary>
        /// This url allou to register information about url in the ConnectionClient.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetNewProductSettingsServiceUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_NewProductSettingsService_Url, DEFURL_NewProductSettingsService_Url, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Agreement Service Relying party.
        /// </summary>
        /// <returns></returns>
        public static string GetAgreementServiceRelyingPartyUrl()
        {
            return GetUrl(URLNAME_AgreementServiceRelyingParty, DEFURL_AgreementServiceRelyingParty);
        }

        /// <summary>
        /// Gets the Agreement Service Relying party.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetAgreementServiceRelyingPartyUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_AgreementServiceRelyingParty, DEFURL_AgreementServiceRelyingParty, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CONNECTEDContextService URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCONNECTEDContextServiceUrl()
        {
            return GetUrl(URLNAME_CONNECTEDContextService_URL, DEFURL_CONNECTEDContextService_URL);
        }

        /// <summary>
        /// Gets the CONNECTEDContextService URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCONNECTEDContextServiceUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CONNECTEDContextService_URL, DEFURL_CONNECTEDContextService_URL, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Port Folio Project Share URL.
        /// </summary>
        /// <returns></returns>
        public static string GetPortalProjectShareUrl()
        {
            return GetUrl(URLNAME_PortalProjectShare_Url, DEFURL_PortalProjectShare_Url);
        }

        /// <summary>
        /// Gets the Port Folio Project Share URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetPortalProjectShareUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_PortalProjectShare_Url, DEFURL_PortalProjectShare_Url, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Notification Service2 URL.
        /// </summary>
        /// <returns></returns>
        public static string GetNotificationService2Url()
        {
            return GetUrl(URLNAME_NotificationService2_Url, DEFURL_NotificationService2_Url);
        }

        /// <summary>
        /// Gets the Notification Service2 URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetNotificationService2Url(int buddiRegionCode)
        {
            return GetUrl(URLNAME_NotificationService2_Url, DEFURL_NotificationService2_Url, buddiRegionCode);
        }


        /// <summary>
        /// Gets the RecommendationServiceUrl.
        /// </summary>
        /// <returns></returns>
        public static string GetRecommendationServiceUrl()
        {
            return GetUrl(URLNAME_RecommendationServiceUrl, DEFURL_RecommendationServiceUrl);
        }

        /// <summary>
        /// Gets the RecommendationServiceUrl.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetRecommendationServiceUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_RecommendationServiceUrl, DEFURL_RecommendationServiceUrl, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Bentley Product Support URL.
        /// </summary>
        /// <returns></returns>
        public static string GetBentleyProductSupportUrl()
        {
            return GetUrl(URLNAME_Bentley_ProductSupport_Url, DEFURL_Bentley_ProductSupport_Url);
        }

        /// <summary>
        /// Gets the Bentley Product Support URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetBentleyProductSupportUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_Bentley_ProductSupport_Url, DEFURL_Bentley_ProductSupport_Url, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CALearnAPI URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCALearnAPIURL()
        {
            return GetUrl(URLNAME_CALearnAPI_URL, DEFURL_CALearnAPI_URL);
        }

        /// <summary>
        /// Gets the CALearnAPI URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCALearnAPIURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CALearnAPI_URL, DEFURL_CALearnAPI_URL, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CALearnAPIRelyingParty URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCALearnAPIRelyingPartyURL()
        {
            return GetUrl(URLNAME_CALearnAPIRelyingParty_URL, DEFURL_CALearnAPIRelyingParty_URL);
        }

        /// <summary>
        /// Gets the CALearnAPIRelyingParty URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCALearnAPIRelyingPartyURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CALearnAPIRelyingParty_URL, DEFURL_CALearnAPIRelyingParty_URL, buddiRegionCode);
        }


        /// <summary>
        /// This url allow to access to Url for -Connection Advisor YouTube Proxy Service RP.
        /// </summary>
        /// <returns></returns>
        public static string GetCONNECTAdvisorYouTubeProxyServiceRP()
        {
            return GetUrl(URLNAME_CONNECTAdvisorYouTubeProxyService_RP, DEFURL_CONNECTAdvisorYouTubeProxyService_RP);
        }

        /// <summary>
        /// This url allow to access to Url for -Connection Advisor YouTube Proxy Service RP.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCONNECTAdvisorYouTubeProxyServiceRP(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CONNECTAdvisorYouTubeProxyService_RP, DEFURL_CONNECTAdvisorYouTubeProxyService_RP, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CA RSSProxyService URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCARSSProxyServiceURL()
        {
            return GetUrl(URLNAME_CA_RSSProxyService_URL, DEFURL_CA_RSSProxyService_URL);
        }

        /// <summary>
        /// Gets the CA RSSProxyService URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCARSSProxyServiceURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CA_RSSProxyService_URL, DEFURL_CA_RSSProxyService_URL, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CA SearchProxyService URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCASearchProxyServiceURL()
        {
            return GetUrl(URLNAME_CA_SearchProxyService_URL, DEFURL_CA_SearchProxyService_URL);
        }

        /// <summary>
        /// Gets the CA SearchProxyService URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCASearchProxyServiceURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CA_SearchProxyService_URL, DEFURL_CA_SearchProxyService_URL, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Bentley Privacy policy URL.
        /// </summary>
        /// <returns></returns>
        public static string GetBentleyPrivacyPolicy()
        {
            return GetUrl(URLNAME_Bentley_PrivacyPolicy, DEFURL_Bentley_PrivacyPolicy);
        }

        /// <summary>
        /// Gets the Bentley Privacy policy URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetBentleyPrivacyPolicy(int buddiRegionCode)
        {
            return GetUrl(URLNAME_Bentley_PrivacyPolicy, DEFURL_Bentley_PrivacyPolicy, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Bentley Terms Of Use URL.
        /// </summary>
        /// <returns></returns>
        public static string GetBentleyTermsOfUse()
        {
            return GetUrl(URLNAME_Bentley_TermsOfUse, DEFURL_Bentley_TermsOfUse);
        }

        /// <summary>
        /// Gets the Bentley Terms Of Use URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetBentleyTermsOfUse(int buddiRegionCode)
        {
            return GetUrl(URLNAME_Bentley_TermsOfUse, DEFURL_Bentley_TermsOfUse, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CA SelectProject URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCASelectProject()
        {
            // The returned prefix ends with "projectId=", and the caller completes it by appending
            // the project id.
            return GetUrl(URLNAME_CA_SelectProject, DEFURL_CA_SelectProject);
        }

        /// <summary>
        /// Gets the CA SelectProject URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCASelectProject(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CA_SelectProject, DEFURL_CA_SelectProject, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Product Settings Service URL.
        /// </summary>
        /// <returns></returns>
        public static string GetProductSettingsServiceUrl()
        {
            return GetUrl(URLNAME_ProductSettingsService_Url, DEFURL_ProductSettingsService_Url);
        }

        /// <summary>
        /// Gets the Product Settings Service URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetProductSettingsServiceUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_ProductSettingsService_Url, DEFURL_ProductSettingsService_Url, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CA SearchString URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCASearchString()
        {
            return GetUrl(URLNAME_CA_SearchString, DEFURL_CA_SearchString);
        }

        /// <summary>
        /// Gets the CA SearchString URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCASearchString(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CA_SearchString, DEFURL_CA_SearchString, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CA SelectAsset URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCASelectAsset()
        {
            return GetUrl(URLNAME_CA_SelectAsset, DEFURL_CA_SelectAsset);
        }

        /// <summary>
        /// Gets the CA SelectAsset URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCASelectAsset(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CA_SelectAsset, DEFURL_CA_SelectAsset, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CC RecommendToOtherUrl URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCCRecommendToOtherURL()
        {
            return GetUrl(URLNAME_CC_RecommendToOtherURL, DEFURL_CC_RecommendToOtherURL);
        }


        /// <summary>
        /// Gets the CC RecommendToOtherUrl URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCCRecommendToOtherURL(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CC_RecommendToOtherURL, DEFURL_CC_RecommendToOtherURL, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Suggestions Serviceur.
        /// </summary>
        /// <returns></returns>
        public static string GetCASuggectionsServiceUrl()
        {
            return GetUrl(URLNAME_CA_SuggectionsService_Url, DEFURL_CA_SuggectionsService_Url);
        }

        /// <summary>
        /// Gets the Suggestions Serviceur.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCASuggectionsServiceUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CA_SuggectionsService_Url, DEFURL_CA_SuggectionsService_Url, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CA learn player URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCALearnPlayer()
        {
            // The returned prefix ends with "CourseId=", and the caller completes it by appending
            // the course id.
            return GetUrl(URLNAME_CA_LearnPlayer, DEFURL_CA_LearnPlayer);
        }

        /// <summary>
        /// Gets the CA learn player URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCALearnPlayer(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CA_LearnPlayer, DEFURL_CA_LearnPlayer, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CA new learn player URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCANewLearnPlayer()
        {
            // This has the same contract as GetCALearnPlayer: the caller appends the course id
            // after "CourseId=".
            return GetUrl(URLNAME_CA_NewLearnPlayer, DEFURL_CA_NewLearnPlayer);
        }

        /// <summary>
        /// Gets the CA new learn player URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCANewLearnPlayer(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CA_NewLearnPlayer, DEFURL_CA_NewLearnPlayer, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CA learn portal URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCALearnPortal()
        {
            return GetUrl(URLNAME_CA_LearnPortal, DEFURL_CA_LearnPortal);
        }

        /// <summary>
        /// Gets the CA learn portal URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCALearnPortal(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CA_LearnPortal, DEFURL_CA_LearnPortal, buddiRegionCode);
        }


        /// <summary>
        /// Gets the Post Transcript URL.
        /// </summary>
        /// <returns></returns>
        public static string GetTranscriptPostAPI()
        {
            return GetUrl(URLNAME_TranscriptPostAPI, DEFURL_TranscriptPostAPI);
        }

        /// <summary>
        /// Gets the Post Transcript URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetTranscriptPostAPI(int buddiRegionCode)
        {
            return GetUrl(URLNAME_TranscriptPostAPI, DEFURL_TranscriptPostAPI, buddiRegionCode);
        }


        /// <summary>
        /// Gets the CA Sdl Pubs URL.
        /// </summary>
        /// <returns></returns>
        public static string GetCaSdlPubsUrl()
        {
            return GetUrl(URLNAME_CA_SDL_PUBS_URL, DEFURL_CA_SDL_PUBS_URL);
        }

        /// <summary>
        /// Gets the CA Sdl Pubs URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetCaSdlPubsUrl(int buddiRegionCode)
        {
            return GetUrl(URLNAME_CA_SDL_PUBS_URL, DEFURL_CA_SDL_PUBS_URL, buddiRegionCode);
        }


        /// <summary>
        /// Gets the User Feedback URL.
        /// </summary>
        /// <returns></returns>
        public static string GetUserFeedback()
        {
            return GetUrl(URLNAME_UserFeedback, DEFURL_UserFeedback);
        }

        /// <summary>
        /// Gets the User Feedback URL.
        /// </summary>
        /// <param name="buddiRegionCode"></param>
        /// <returns></returns>
        public static string GetUserFeedback(int buddiRegionCode)
        {
            return GetUrl(URLNAME_UserFeedback, DEFURL_UserFeedback, buddiRegionCode);
        }
        #endregion Public Methods

        #region Common code

        /// <summary>
        /// Gets the URL.
        /// </summary>
        /// <param name="urlKey">The URL key.</param>
        /// <param name="defaultUrlValue">The default URL value.</param>
        /// <param name="buddiRegion">The buddi region code.</param>
        /// <returns></returns>
        public static string GetUrl(string urlKey, string defaultUrlValue = null, int? buddiRegion = null)
        {
            // App settings take precedence over everything else. A key that exists but holds an
            // empty string counts as unset, so the lookup falls through to the directory service
            // rather than returning "".
            string url = ConfigurationManager.AppSettings[urlKey];
            // Only a non-empty config value counts as an override. A whitespace-only value is not
            // empty, so it is returned as it is.
            if (!string.IsNullOrEmpty(url))
            {
                // This only logs that an override happened. The value itself is logged once, at
                // the end, for all three sources.
                s_logger.DebugFormat("Url[{0}] overridden by app config", urlKey);
            }
            else
            {
                //we don't have override in app so get it from BUDDI:
                int normalizedBuddiRegion = ((null != buddiRegion) ? buddiRegion.GetValueOrDefault() : UrlCache.GetBUDDIRegionCode());
                // The key sent to the directory service is the same string used for the app
                // settings lookup. Renaming any URLNAME_ constant changes both lookups at once.
                s_logger.DebugFormat("Querying BUDDI for urlname[{0}]...", urlKey);
                // The region comes from the caller when one is given. Otherwise it comes from
                // UrlCache.GetBUDDIRegionCode(). So the parameterless public getters follow the
                // cached region code, while the int overloads pin a region for that single call.
                url = UrlCache.GetURLFromBUDDI(urlKey, normalizedBuddiRegion);
                // A null or empty answer from the directory service falls back to the built-in
                // default. An empty string from the service is never returned.
                if (string.IsNullOrEmpty(url))
                {
                    //there's no value in BUDDI, so get default:
                    url = defaultUrlValue;
                }
            }
            // Every resolved address is logged at debug level, whichever source it came from. This
            // includes a null result when no default was supplied.
            s_logger.DebugFormat("Requested Url[{0}]={1}", urlKey, url);
            // The return value can be null only when no config value exists, the directory service
            // has no value, and defaultUrlValue was left at its null default. Every public getter
            // in this class passes a non-null default, so their results are never null.
            return url;
        }


        /// <summary>
        /// Returns the buy now URL from BUDDI that corresponds the product Id.
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static string GetBuyNowUrl(int productId)
        {
            // The five listed product ids go through the full chain: config override, then the
            // directory service, then a built-in default. Any other id skips the config file and
            // has no product-specific default.
            switch (productId)
            {
                // Each case returns the same key the default branch would build, for example
                // "CC_BuyNow_1000". The dedicated getter is used so that this id also gets an app
                // settings override and a built-in default.
                case 1000:
                    return GetCCBuyNow1000();
                case 3014:
                    return GetCCBuyNow3014();
                case 2515:
                    return GetCCBuyNow2515();
                case 1934:
                    return GetCCBuyNow1934();
                case 1481:
                    return GetCCBuyNow1481();
                // Unknown ids are looked up directly in the directory service under a key built
                // from the id. For example, 42 becomes "CC_BuyNow_42", and -5 becomes
                // "CC_BuyNow_-5".
                default:
                    // This call passes no region and bypasses ConfigurationManager.AppSettings. An
                    // app settings entry such as "CC_BuyNow_42" therefore has no effect here.
                    string url = UrlCache.GetURLFromBUDDI("CC_BuyNow_" + productId.ToString());
                    // If the directory service has no product-specific entry, the generic buy-now
                    // link is used instead.
                    if (string.IsNullOrEmpty(url))
                    {
                        // The generic link resolves through GetUrl with its own default, so it can
                        // be overridden in config. It also never comes back empty or null.
                        url = GetCCBuyNowUrl();
                    }
                    // The result is the product-specific address when the directory service knows
                    // the id, and the generic store address otherwise.
                    return url;
            }
        }


        #endregion Common code
    }
}
