namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    /// <summary>
    /// Helper methods to access common BUDDI urls
    /// </summary>
    public static class BuddiExtensions
    {
        /// <summary>
        /// Gets the application update service url.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetAppUpdateServiceUrl (this IBuddiProvider iBuddiProvider)
        {
            // Each accessor pairs a lookup key with the fallback address used when the key does
            // not resolve; the key string must match the published name exactly, so renaming it
            // silently switches callers to the fallback.
            return (iBuddiProvider.GetUrl(@"AppUpdateServiceUrl", @"https://connect-update.example/updateservice.svc"));
        }


        /// <summary>
        /// Gets the URL for STS logins.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetSTSAuthURL(this IBuddiProvider iBuddiProvider)
        {
            // Key and fallback address for active STS sign-in; the delegation and helper accessors
            // below use the same host with different service paths.
            return (iBuddiProvider.GetUrl("ActiveSTSAuthServiceUrl", "https://ims.example/rest/ActiveSTSService"));
        }

        /// <summary>
        /// Active STS Delegation Url.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetSTSDelegationURL(this IBuddiProvider iBuddiProvider)
        {
            // Kept apart from the sign-in key so the delegation endpoint can be redirected on its
            // own.
            return (iBuddiProvider.GetUrl("ActiveSTSDelegationServiceUrl", "https://ims.example/rest/DelegationSTSService"));
        }

        /// <summary>
        /// Gets the STS helper URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetSTSHelperURL(this IBuddiProvider iBuddiProvider)
        {
            // Its own key, so the helper service can move without changing the sign-in or
            // delegation addresses.
            return (iBuddiProvider.GetUrl("ActiveSTSHelperServiceUrl", "https://ims.example/rest/STSHelperService"));
        }

        /// <summary>
        /// Passive Auth Logon URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetPassiveAuthURL(this IBuddiProvider iBuddiProvider)
        {
            // The passive sign-in page is a browser address, not a REST endpoint like the STS
            // entries above.
            return (iBuddiProvider.GetUrl("PassiveAuthUrl", "https://ims.example/Account/LoginK"));
        }

        /// <summary>
        /// Gets the URL for gateway services.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetConnectGatewayServiceURL(this IBuddiProvider iBuddiProvider)
        {
            // The ".20" suffix is part of the key name and must be kept when looking it up.
            return (iBuddiProvider.GetUrl("ConnectGatewayUrl.20", "https://connect-contextregistry.example"));
        }

        /// <summary>
        /// Gets the URL for token requests from the Gateway service.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetConnectGatewayServiceRP(this IBuddiProvider iBuddiProvider)
        {
            // The relying-party value for the gateway uses a different fallback host than the
            // gateway address itself, so the two cannot be derived from each other.
            return (iBuddiProvider.GetUrl("ConnectGatewayRPUrl.20", "https://connect-wsg20.example"));
        }

        /// <summary>
        /// Connect client help page.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetHelpUrl(this IBuddiProvider iBuddiProvider)
        {
            // The help page and its token address below use unrelated hosts, so each is resolved
            // separately.
            return (iBuddiProvider.GetUrl("ConnectClientHelpUrl", "https://communities.example/communities/other_communities/sign-in_assistance_and_web_services/"));
        }

        /// <summary>
        /// Token URL for ConnectClientHelp.aspx
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetHelpRP(this IBuddiProvider iBuddiProvider)
        {
            // Token address for the help page, resolved separately from the page address.
            return (iBuddiProvider.GetUrl("ConnectClientHelp.RP", "https://support.example/community?id=kb_article&sysparm_article=KB0018924"));
        }

        /// <summary>
        /// Bentley Connect portal
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetConnectPortalUrl(this IBuddiProvider iBuddiProvider)
        {
            // The portal address and its token value share the same fallback but use separate
            // keys, so either can be changed alone.
            return (iBuddiProvider.GetUrl("ConnectPortalUrl", "https://connect.example"));
        }

        /// <summary>
        /// Token URL for Bentley Connect portal
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetConnectPortalRP(this IBuddiProvider iBuddiProvider)
        {
            // Same fallback as the portal address; the separate key lets the token audience differ
            // from the page.
            return (iBuddiProvider.GetUrl("ConnectPortal.RP", "https://connect.example"));
        }

        /// <summary>
        /// Gets the Connect Agreement service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetConnectAgreementServiceURL(this IBuddiProvider iBuddiProvider)
        {
            // Fallback has no path; callers append their own route.
            return (iBuddiProvider.GetUrl("AgreementServiceUrl", "https://connect-agreement.example"));
        }

        /// <summary>
        /// Why be Connected page URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetWhyBeConnectedUrl(this IBuddiProvider iBuddiProvider)
        {
            // Informational page shown to users; it is not called as a service.
            return (iBuddiProvider.GetUrl("WhyBeConnectedUrl", "https://communities.example/communities/other_communities/licensing_cloud_and_web_services/w/wiki/23728/connection-client"));
        }

        /// <summary>
        /// Terms of Service page URL
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetTermsOfServiceUrl(this IBuddiProvider iBuddiProvider)
        {
            // The terms page and its token value below point to the same fallback host at
            // different paths.
            return (iBuddiProvider.GetUrl("ConnectTermsOfServiceUrl", "https://connect-agreementportal.example/AgreementApp/Home/Eula/view/readonly/BentleyConnect"));
        }

        /// <summary>
        /// Token URL for Terms of Service page
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetTermsOfServiceRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for the terms page; the trailing slash is part of the fallback value.
            return (iBuddiProvider.GetUrl("ConnectTermsOfService.RP", "https://connect-agreementportal.example/"));
        }

        /// <summary>
        /// Gets the adfs windows endpoint.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetBentleyADFSWindowsEndpoint(this IBuddiProvider iBuddiProvider)
        {
            // Windows-transport endpoint for federated sign-in; used as-is, so the fallback
            // includes the full trust path.
            return (iBuddiProvider.GetUrl("ADFSWindowsEndpoint", "https://adfs.example/adfs/services/trust/13/windowstransport"));
        }

        /// <summary>
        /// AppUpdateServices.v2 URL
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetAppUpdateServiceV1Url(this IBuddiProvider iBuddiProvider)
        {
            // The key name says V1 while the fallback host is the v2 service; both are returned
            // exactly as given.
            return (iBuddiProvider.GetUrl("AppUpdateServiceV1Url", "https://connect-updateservicev2.example/UpdateServiceV1/ProductUpdate/PostListUpdates"));
        }

        /// <summary>
        /// Gets the IMS federation metadata URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetIMSFederationMetadataUrl(this IBuddiProvider iBuddiProvider)
        {
            // Full path to the federation metadata document, returned unchanged.
            return (iBuddiProvider.GetUrl("IMS.FederationMetadata.Url", "https://ims.example/federationmetadata/2007-06/federationmetadata.xml"));
        }

        /// <summary>
        /// Gets the IMS federated auth URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetIMSFederatedAuthenticationUrl(this IBuddiProvider iBuddiProvider)
        {
            // Base address only, with trailing slash; callers build the rest.
            return (iBuddiProvider.GetUrl("IMS.FederatedAuth.Url", "https://ims.example/"));
        }

        /// <summary>
        /// Notification Service Url
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetNotificationServiceUrl(this IBuddiProvider iBuddiProvider)
        {
            // Shares its fallback with GetNotificationServiceURL near the end of this class, but
            // uses a different key, so the two can resolve differently.
            return (iBuddiProvider.GetUrl("NotificationServiceUrl", "https://connect-notificationservice.example/"));
        }

        /// <summary>
        /// Gets the IMS search service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetIMSSearchServiceUrl(this IBuddiProvider iBuddiProvider)
        {
            // The search and IMS notification accessors share one fallback host but have separate
            // keys.
            return (iBuddiProvider.GetUrl("IMS.SearchService.URL", "https://waz-search.example/"));
        }

        /// <summary>
        /// Gets the IMS Notification Service Url.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetIMSNotificationServiceUrl(this IBuddiProvider iBuddiProvider)
        {
            // Same fallback as the IMS search service; only the key differs.
            return (iBuddiProvider.GetUrl("IMS.NotificationService.URL", "https://waz-search.example/"));
        }

        /// <summary>
        /// Gets the IMS profile URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetIMSProfileUrl(this IBuddiProvider iBuddiProvider)
        {
            // The profile page and its token value below use separate keys with related fallbacks.
            return (iBuddiProvider.GetUrl("IMSProfile", "https://ims.example/IMS/Profile"));
        }

        /// <summary>
        /// Gets the IMS profile RP.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetIMSProfileRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for the profile page, without a path.
            return (iBuddiProvider.GetUrl("IMSProfile.RP", "https://ims.example"));
        }

        /// <summary>
        /// Gets the My Shared Files Service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetMySharedFilesUrl(this IBuddiProvider iBuddiProvider)
        {
            // The shared-files page and its token value below share a host but differ in path.
            return (iBuddiProvider.GetUrl("ConnectMySharedFilesUrl", "https://connect.example/FileShare"));
        }

        /// <summary>
        /// Gets the My Shared Files Service URL (Security Token).
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetMySharedFilesRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for shared files; same fallback as the portal token value.
            return (iBuddiProvider.GetUrl("ConnectMySharedFiles.RP", "https://connect.example"));
        }

        /// <summary>
        /// Gets the Community Registry Service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetCommunityRegistryServiceURL(this IBuddiProvider iBuddiProvider)
        {
            // Fallback is a bare host; callers add the route.
            return (iBuddiProvider.GetUrl("CommunityRegistryService", "https://connect-storageregistry.example"));
        }

        /// <summary>
        /// Gets the SyncData Service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetSyncDataServiceURL(this IBuddiProvider iBuddiProvider)
        {
            // Unlike the other fallbacks, this one has no scheme prefix, so callers receive it
            // exactly as written when the key does not resolve.
            return (iBuddiProvider.GetUrl("SyncDataService", "connect-syncdata.example"));
        }

        /// <summary>
        /// Gets the Project Sharing Service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetProjectSharingServiceURL(this IBuddiProvider iBuddiProvider)
        {
            // Key name and fallback refer to different services; the value is returned as
            // configured.
            return (iBuddiProvider.GetUrl("SelrabexGatewayServiceUrl", "https://connect-wsg20-deprecated.example"));
        }

        /// <summary>
        /// Gets the user registration URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetIMSUserRegistrationURL(this IBuddiProvider iBuddiProvider)
        {
            // Fallback is a complete JSON endpoint, not a base address.
            return (iBuddiProvider.GetUrl("IMSRegisterUser", "https://ims.example/rest/RegistrationService/json/RegisterUserEx"));
        }

        /// <summary>
        /// Gets the Connect Registration URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetConnectRegistrationUrl(this IBuddiProvider iBuddiProvider)
        {
            // Registration shares the IMS base fallback with the federated-auth accessor.
            return (iBuddiProvider.GetUrl("STSRegistrationUrl", "https://ims.example/"));
        }

        /// <summary>
        /// Gets the  Fulfillment Center URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetFulfillmentCenterURL(this IBuddiProvider iBuddiProvider)
        {
            // The fulfillment page and its token value below share a host.
            return (iBuddiProvider.GetUrl("FulfillmentCenter", "https://select.example/FulfillmentCenter"));
        }

        /// <summary>
        /// Gets the  Fulfillment Center token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetFulfillmentCenterRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for the fulfillment page, host only.
            return (iBuddiProvider.GetUrl("FulfillmentCenter.RP", "https://select.example"));
        }

        /// <summary>
        /// Gets the Connect EULA URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetConnectEulaUrl(this IBuddiProvider iBuddiProvider)
        {
            // Returned unchanged as the EULA page address.
            return (iBuddiProvider.GetUrl("ConnectEula.Url", "https://connect.example/eula"));
        }

        /// <summary>
        /// Gets the Usage Logging Services URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesURL(this IBuddiProvider iBuddiProvider)
        {
            // The usage logging address and its token value below use different fallback hosts.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Url", "https://connect-ulastm.example/"));
        }

        /// <summary>
        /// Gets the Usage Logging Services token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for usage logging, kept apart from the service host above.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.RP", "https://ulas.example/"));
        }

        /// <summary>
        /// Gets the Entitlement Service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetEntitlementServiceURL(this IBuddiProvider iBuddiProvider)
        {
            // The entitlement address and its token value below use different fallback hosts.
            return (iBuddiProvider.GetUrl("EntitlementService.Url", "https://ulas.example/v1/admin/entitlement/"));
        }

        /// <summary>
        /// Gets the Entitlement Service token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetEntitlementServiceRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for the entitlement service; same fallback as the policy service
            // token value.
            return (iBuddiProvider.GetUrl("EntitlementService.RP", "https://entitlement-search.example/"));
        }

        /// <summary>
        /// Gets the recommendation service token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetRecommendationServiceRP(this IBuddiProvider iBuddiProvider)
        {
            // Shares its fallback with the gateway and connected-context addresses.
            return (iBuddiProvider.GetUrl("RecommendationService.RP", "https://connect-contextregistry.example"));
        }

        /// <summary>
        /// Gets the licensing SignIn required URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetLicensingSignInRequiredURL(this IBuddiProvider iBuddiProvider)
        {
            // This and the other Licensing.* accessors return help article pages shown to users,
            // not service endpoints.
            return (iBuddiProvider.GetUrl("Licensing.SignInRequired.Url", "https://support.example/community?id=kb_article_view&sysparm_article=KB0019829"));
        }

        /// <summary>
        /// Gets the licensing AccessDenied URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetLicensingAccessDeniedURL(this IBuddiProvider iBuddiProvider)
        {
            // Article shown when access is denied; resolved separately so it can be changed alone.
            return (iBuddiProvider.GetUrl("Licensing.AccessDenied.Url", "https://support.example/community?id=kb_article_view&sysparm_article=KB0019239"));
        }

        /// <summary>
        /// Gets the licensing Download Connection Client URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetLicensingDownloadCCURL(this IBuddiProvider iBuddiProvider)
        {
            // Article for downloading the client.
            return (iBuddiProvider.GetUrl("Licensing.DownloadCC.Url", "https://support.example/community?id=kb_article_view&sysparm_article=KB0019447"));
        }

        /// <summary>
        /// Gets the licensing OverageAlert URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetLicensingOverageAlertURL(this IBuddiProvider iBuddiProvider)
        {
            // Article shown for overage alerts.
            return (iBuddiProvider.GetUrl("Licensing.OverageAlert.Url", "https://support.example/community?id=kb_article_view&sysparm_article=KB0019827"));
        }

        /// <summary>
        /// Gets the Entitlement Search Service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetEntitlementSearchServiceURL(this IBuddiProvider iBuddiProvider)
        {
            // Trailing slash is kept in the fallback; callers append relative routes.
            return (iBuddiProvider.GetUrl("EntitlementSearchService.Url", "https://entitlementsearchservice.example/Bentley.Entitlement.PolicyService/SearchSvcWebApi/"));
        }

        /// <summary>
        /// Gets the licensing TermLicenseAlerting URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetLicensingTermLicenseAlertingURL(this IBuddiProvider iBuddiProvider)
        {
            // Shares its fallback article with the sign-in-required accessor but has its own key.
            return (iBuddiProvider.GetUrl("Licensing.TermLicenseAlerting.Url", "https://support.example/community?id=kb_article&sysparm_article=KB0019829"));
        }

        /// <summary>
        /// Gets the ProjectShare Service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetProjectShareURL(this IBuddiProvider iBuddiProvider)
        {
            // The project share address and its token value use different hosts.
            return (iBuddiProvider.GetUrl("ProjectShare.Url", "https://connect-projectshareservice-tm.example/"));
        }

        /// <summary>
        /// Gets the ProjectShare Service token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetProjectShareRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for project share; same fallback as the portal.
            return (iBuddiProvider.GetUrl("ProjectShare.RP", "https://connect.example"));
        }

        /// <summary>
        /// Gets the Licensing preactivation URL
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetLicensingPreActivationURL(this IBuddiProvider iBuddiProvider)
        {
            // Article shown for pre-activation.
            return (iBuddiProvider.GetUrl("Licensing.PreActivation.Url", "https://support.example/community?id=kb_article&sysparm_article=KB0019816"));
        }

        /// <summary>
        /// Gets the policy token issuer.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetPolicyTokenIssuer(this IBuddiProvider iBuddiProvider)
        {
            // Issuer value compared against policy tokens; the fallback uses plain http, so it
            // must match the issuer string exactly, scheme included.
            return (iBuddiProvider.GetUrl("PolicyTokenIssuer", "http://policyservice.example"));
        }

        /// <summary>
        /// Gets the Usage Logging Services Access Key URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesAccessKeyURL(this IBuddiProvider iBuddiProvider)
        {
            // Access key service address; its token value below is the same host without the path.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.AccessKey.Url", "https://ulasaccesskeyservice.example/Bentley.ULAS.AccessKeyService/AccessKeySvcWebApi"));
        }

        /// <summary>
        /// Gets the Usage Logging Services Access Key token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesAccessKeyRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for the access key service.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.AccessKey.RP", "https://ulasaccesskeyservice.example"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Alerting URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesAlertingURL(this IBuddiProvider iBuddiProvider)
        {
            // Alerting service address; its token value below is the host alone.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Alerting.Url", "https://ulasalertingservice.example/Bentley.ULAS.AlertingService/AlertingSvcWebApi"));
        }

        /// <summary>
        /// Gets the Usage Logging Services Alerting token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesAlertingRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for the alerting service.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Alerting.RP", "https://ulasalertingservice.example"));
        }

        /// <summary>
        /// Gets the Usage Logging Services Checkout URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCheckoutV2URL(this IBuddiProvider iBuddiProvider)
        {
            // Version 2 of checkout has its own key; the unversioned accessor below keeps the
            // original path.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Checkout.V2.Url", "https://ulascheckoutservice.example/Bentley.ULAS.CheckoutService/CheckoutSvcWebApi/v2"));
        }

        /// <summary>
        /// Gets the Usage Logging Services Checkout URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCheckoutURL(this IBuddiProvider iBuddiProvider)
        {
            // Unversioned checkout path, kept next to the V2 accessor above.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Checkout.Url", "https://ulascheckoutservice.example/Bentley.ULAS.CheckoutService/CheckoutSvcWebApi"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Checkout token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCheckoutRP(this IBuddiProvider iBuddiProvider)
        {
            // One token audience for both checkout accessors.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Checkout.RP", "https://ulascheckoutservice.example"));
        }

        /// <summary>
        /// Gets the Usage Logging Services Client Settings URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesClientSettingsURL(this IBuddiProvider iBuddiProvider)
        {
            // Client settings are served from a different host than their token audience below.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.ClientSettings.Url", "https://connect-ulas-clientsettingswebapp.example/v1/ClientSettings"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Client Settings token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesClientSettingsRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for client settings.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.ClientSettings.RP", "https://ulas.example"));
        }


        /// <summary>
        /// Gets the Usage Logging Services Collections URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCollectionsURL(this IBuddiProvider iBuddiProvider)
        {
            // For the collections accessor and several after it, the address and its token value
            // share the same fallback.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Collections.Url", "https://ulas.example/api/v1/collection"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Collections token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesCollectionsRP(this IBuddiProvider iBuddiProvider)
        {
            // Identical to the collections address fallback; the separate key lets them differ.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Collections.RP", "https://ulas.example/api/v1/collection"));
        }

        /// <summary>
        /// Gets the Usage Logging Services Index Management URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesIndexManagementURL(this IBuddiProvider iBuddiProvider)
        {
            // Same fallback as its token value below.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.IndexManagement.Url", "https://ulas.example/api/v1/indexmgmt"));
        }


        /// <summary>
        /// Gets the Usage Logging Services Index Management token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesIndexManagementRP(this IBuddiProvider iBuddiProvider)
        {
            // Identical to the index management address fallback.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.IndexManagement.RP", "https://ulas.example/api/v1/indexmgmt"));
        }

        /// <summary>
        /// Gets the Usage Logging Services Location URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesLocationURL(this IBuddiProvider iBuddiProvider)
        {
            // The location token value below has a different host and path from this address.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Location.Url", "https://ulasloglocationservice.example/Bentley.ULAS.LocationService/LocationSvcWebApi"));
        }

        /// <summary>
        /// Gets the Usage Logging Services Location token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesLocationRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for the location service.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Location.RP", "https://ulasloglocationservice.example/api/v1/location"));
        }

        /// <summary>
        /// Gets the Usage Logging Services RealtimeLogging URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesRealtimeLoggingURL(this IBuddiProvider iBuddiProvider)
        {
            // The posting service host differs from its token value below.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.RealtimeLogging.Url", "https://ulaspostingservice.example/Bentley.ULAS.PostingService/PostingSvcWebApi"));
        }
        /// <summary>
        /// Gets the Usage Logging Services RealtimeLogging token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesRealtimeLoggingRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for realtime logging.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.RealtimeLogging.RP", "https://ulas.example/api/v1/realtimelog"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Developer URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesDeveloperURL(this IBuddiProvider iBuddiProvider)
        {
            // Same fallback as its token value below.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Developer.Url", "https://ulas.example/api/v1/sdk"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Developer token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesDeveloperRP(this IBuddiProvider iBuddiProvider)
        {
            // Identical to the developer address fallback.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Developer.RP", "https://ulas.example/api/v1/sdk"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Info URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesInfoURL(this IBuddiProvider iBuddiProvider)
        {
            // The product information host differs from its token value below.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Info.Url", "https://ulasproductinformationservice.example/Bentley.ULAS.ProductInformationService/InfoServiceWebApi"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Info token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesInfoRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for the info service.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Info.RP", "https://connect-ulastm.example"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Maintenance URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesMaintenanceURL(this IBuddiProvider iBuddiProvider)
        {
            // Same fallback as its token value below.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Maintenance.Url", "https://ulas.example/api/v1/maintenance"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Maintenance token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesMaintenanceRP(this IBuddiProvider iBuddiProvider)
        {
            // Identical to the maintenance address fallback.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Maintenance.RP", "https://ulas.example/api/v1/maintenance"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Notification URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesNotificationURL(this IBuddiProvider iBuddiProvider)
        {
            // The notification address host differs from its token value below.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Notification.Url", "https://connect-ulastm.example/Bentley.ULAS.NotificationService/NotificationSvcWebApi"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Notification token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesNotificationRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for usage logging notifications.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Notification.RP", "https://ulas.example/api/v1/notification"));
        }
        /// <summary>
        /// Gets the Usage Logging Services UI URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesUIURL(this IBuddiProvider iBuddiProvider)
        {
            // Same fallback as its token value below.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.UI.Url", "https://ulas.example/ui"));
        }

        /// <summary>
        /// Gets the Usage Logging Services UI token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesUIRP(this IBuddiProvider iBuddiProvider)
        {
            // Identical to the UI address fallback.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.UI.RP", "https://ulas.example/ui"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Reporting URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesReportingURL(this IBuddiProvider iBuddiProvider)
        {
            // The reporting address and its token value share a host.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Reporting.Url", "https://connect-ulastm.example/Bentley.ULAS.ReportingService/ReportingSvcWebApi"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Reporting token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesReportingRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for reporting, host only.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.Reporting.RP", "https://connect-ulastm.example"));
        }

        /// <summary>
        /// Gets the Usage Logging Services LogProcessorSettings URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesLogProcessorSettingsURL(this IBuddiProvider iBuddiProvider)
        {
            // The settings address and its token value below differ in host.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.LogProcessorSettings.Url", "https://connect-ulastm.example/Bentley.ULAS.LogProcessorSettingsService/LogProcessorSettingsSvcWebApi"));
        }
        /// <summary>
        /// Gets the Usage Logging Services LogProcessorSettings token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesLogProcessorSettingsRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for log processor settings.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.LogProcessorSettings.RP", "https://ulas.example/api/v1/logprocsettings"));
        }

        /// <summary>
        /// Gets the Usage Logging Services Data Export URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesDataExportURL(this IBuddiProvider iBuddiProvider)
        {
            // The export service host differs from its token value below.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.DataExport.Url", "https://ulasdataexportservice.example/Bentley.ULAS.DataExportService/DataExportSvcWebApi"));
        }
        /// <summary>
        /// Gets the Usage Logging Services Data Export token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesDataExportRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for data export.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.DataExport.RP", "https://ulas.example/api/v1/export"));
        }

        /// <summary>
        /// Gets the EntitlementPolicyService Service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetEntitlementPolicyServiceURL(this IBuddiProvider iBuddiProvider)
        {
            // Fallback ends in "/api" with no trailing slash.
            return (iBuddiProvider.GetUrl("EntitlementPolicyService.Url", "https://entitlementpolicyservice.example/Bentley.Entitlement.PolicyService/PolicySvcWebApi/api"));
        }
        /// <summary>
        /// Gets the EntitlementPolicyService Service token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetEntitlementPolicyServiceRP(this IBuddiProvider iBuddiProvider)
        {
            // Same fallback as the entitlement service token value.
            return (iBuddiProvider.GetUrl("EntitlementPolicyService.RP", "https://entitlement-search.example"));
        }

        /// <summary>
        /// Gets the Entitlement Search Service token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetEntitlementSearchServiceRP(this IBuddiProvider iBuddiProvider)
        {
            // Its fallback is a full path, unlike most other token values, which are hosts only.
            return (iBuddiProvider.GetUrl("EntitlementSearchService.RP", "https://connect-ulastm.example/Bentley.Entitlement.PolicyService/SearchSvcWebApi/"));
        }
        /// <summary>
        /// Gets the EntitlementASFSearchService token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetEntitlementASFSearchServiceRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for the ASF search; host only.
            return (iBuddiProvider.GetUrl("EntitlementASFSearchService.RP", "https://connect-ulastm.example"));
        }
        /// <summary>
        /// Gets the Entitlement ASF Search Service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetEntitlementASFSearchServiceURL(this IBuddiProvider iBuddiProvider)
        {
            // Shares its host with the entitlement search address but ends in "/api".
            return (iBuddiProvider.GetUrl("EntitlementASFSearchService.Url", "https://entitlementsearchservice.example/Bentley.Entitlement.PolicyService/SearchSvcWebApi/api"));
        }
        /// <summary>
        /// Gets the EntitlementSearchService Qualifier Admin URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetEntitlementQualifierAdminURL(this IBuddiProvider iBuddiProvider)
        {
            // Trailing slash is kept so callers can append relative routes.
            return (iBuddiProvider.GetUrl("Entitlement.QualifierAdmin.Url", "https://connect-ulastm.example/Bentley.Entitlement.PolicyService/SearchSvcWebApi/qualifier/api/"));
        }

        /// <summary>
        /// Gets the EntitlementSearchService Entitlement Admin URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetEntitlementAdminURL(this IBuddiProvider iBuddiProvider)
        {
            // Same base as the qualifier admin address, with a different last path segment.
            return (iBuddiProvider.GetUrl("Entitlement.Admin.Url", "https://connect-ulastm.example/Bentley.Entitlement.PolicyService/SearchSvcWebApi/entitlement/api/"));
        }

        /// <summary>
        /// Gets the Usage Logging Services FeatureLogProcessing URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesFeatureLogProcessingURL(this IBuddiProvider iBuddiProvider)
        {
            // The key uses "FeatureLog", which differs from the method name.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.FeatureLog.Url", "https://connect-ulastm.example/Bentley.ULAS.FeatureLogsProcessingService/FeatureLogsProcessingSvcWebApi/"));
        }

        /// <summary>
        /// Gets the Usage Logging Services FeatureLogProcessing token URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUsageLoggingServicesFeatureLogProcessingRP(this IBuddiProvider iBuddiProvider)
        {
            // Token audience for feature log processing.
            return (iBuddiProvider.GetUrl("UsageLoggingServices.FeatureLog.RP", "https://ulas.example"));
        }

        /// <summary>
        /// URL for User Advocate Channel
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetUserAdvocateChannelURL(this IBuddiProvider iBuddiProvider)
        {
            // Returned as the page address for the user advocate channel.
            return (iBuddiProvider.GetUrl("UserAdvocateChannel.Url", "https://connect.example/HealthCheck"));
        }
        /// <summary>
        /// URL for Bentley Communities (Product selection and no entitlement page)
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string CommunitiesNoEntitlementURL(this IBuddiProvider iBuddiProvider)
        {
            // Page shown when the user has no entitlement.
            return (iBuddiProvider.GetUrl("Communities.NoEntitlement.Url", "https://communities.example/products/licensing/w/licensing__wiki/39816/no-entitlement"));
        }
        /// <summary>
        /// URL for Bentley data CDN
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetDownloadURL(this IBuddiProvider iBuddiProvider)
        {
            // Base host for downloads; callers add file paths.
            return (iBuddiProvider.GetUrl("SoftwareDownloadCDN.Url", "https://cdnllnw.example"));
        }
        /// <summary>
        /// Gets the Connected Context service url.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetConnectedContextServiceURL(this IBuddiProvider iBuddiProvider)
        {
            // Shares its fallback with the gateway address.
            return (iBuddiProvider.GetUrl("CONNECTEDContextService.URL", "https://connect-contextregistry.example"));
        }

        /// <summary>
        /// Gets the Evaluations Entitlement service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetEvaluationsEntitlementURL(this IBuddiProvider iBuddiProvider)
        {
            // Base address with trailing slash.
            return (iBuddiProvider.GetUrl("EvaluationEntitlement.Url", "https://connect-evaluationentitlementservice.example/"));
        }

        /// <summary>
        /// Gets the notification service URL.
        /// </summary>
        /// <param name="iBuddiProvider">The i buddi provider.</param>
        /// <returns></returns>
        public static string GetNotificationServiceURL(this IBuddiProvider iBuddiProvider)
        {
            // Lowercase key with its own name; same fallback as GetNotificationServiceUrl above.
            return (iBuddiProvider.GetUrl("notificationservice2.url", "https://connect-notificationservice.example/"));
        }
    }
}
