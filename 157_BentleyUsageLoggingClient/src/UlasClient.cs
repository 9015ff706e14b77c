using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using Bentley.SelectServer.SES.ApiContracts;
using Product = Bentley.UsageLogging.ApiContracts.Checkout.Product;
using Bentley.UsageLogging.ApiContracts.AccessKey;
using Bentley.UsageLogging.ApiContracts.Alerting;
using Bentley.UsageLogging.ApiContracts.Checkout;
using Bentley.UsageLogging.ApiContracts.ClientSettings;
using Bentley.UsageLogging.ApiContracts.Common;
using Bentley.UsageLogging.ApiContracts.Consumption;
using Bentley.UsageLogging.ApiContracts.DataExport;
using Bentley.UsageLogging.ApiContracts.FeatureLogsProcessing;
using Bentley.UsageLogging.ApiContracts.InfoService;
using Bentley.UsageLogging.ApiContracts.Location;
using Bentley.UsageLogging.ApiContracts.Posting;
using Bentley.UsageLogging.Client.Implementation;
using Common.Logging;
using Microsoft.AspNetCore.Mvc;

namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// Facade over the usage-logging service areas. Each area is served by its own sub-client,
    /// created on first use and then reused. All sub-clients share one AuthData and one logger,
    /// both built in the main constructor. Every public member forwards straight to a sub-client
    /// without adding checks of its own.
    /// </summary>
    public class UlasClient : IUlasClient
    {
        /// <summary>
        /// Always left unassigned: the constructor captures its clientOptions parameter in the
        /// factories instead of storing it here.
        /// </summary>
        private readonly IUlasClientOptions clientOptions;
        /// <summary>
        /// Every Lazy below is created with isThreadSafe true, so when several threads touch a
        /// property for the first time, exactly one sub-client is built and all of them get it.
        /// </summary>
        private readonly Lazy<IAccessKeyServiceClient> accessKeyClient;
        private readonly Lazy<IAlertingServiceClient> alertingClient;
        private readonly Lazy<IAlertingNotificationServiceClient> alertingNotificationClient;
        private readonly Lazy<IAlertingAdminServiceClient> alertingAdminClient;
        private readonly Lazy<ICheckoutServiceClient> checkoutClient;
        private readonly Lazy<ICheckoutServiceClientV2> checkoutClientV2;
        private readonly Lazy<IClientSettingsServiceClient> clientSettingsClient;
        private readonly Lazy<IPostingServiceClient> postingClient;
        private readonly Lazy<ILocationServiceClient> locationClient;
        /// <summary>
        /// Written with its full name because the area is exposed through the contract interface
        /// rather than a dedicated client interface.
        /// </summary>
        private readonly Lazy<ApiContracts.InfoService.IInfoService> infoClient;
        private readonly Lazy<IFeatureLogsProcessingServiceClient> featureLogProcessingClient;
        private readonly Lazy<IDataExportServiceClient> dataExportClient;
        private readonly Lazy<IConsumptionServiceClient> consumptionClient;
        /// <summary>
        /// Public field that is never read or written in this class, so setting it does not change
        /// any request made here.
        /// </summary>
        public Guid ActivityId;

        public IAccessKeyServiceClient AccessKeyClient
        {
            // The first access runs the factory, which builds the sub-client with its
            // configuration key. If the factory throws, Lazy caches that exception and throws it
            // again on later accesses, so this client has to be rebuilt.
            get { return accessKeyClient.Value; }
        }

        public IAlertingServiceClient AlertingClient
        {
            get { return alertingClient.Value; }
        }

        public IAlertingNotificationServiceClient AlertingNotificationClient
        {
            get { return alertingNotificationClient.Value; }
        }

        public IAlertingAdminServiceClient AlertingAdminClient
        {
            get { return alertingAdminClient.Value; }
        }

        public ICheckoutServiceClient CheckoutClient
        {
            get { return checkoutClient.Value; }
        }

        public ICheckoutServiceClientV2 CheckoutClientV2
        {
            get { return checkoutClientV2.Value; }
        }

        public IClientSettingsServiceClient ClientSettingsClient
        {
            get { return clientSettingsClient.Value; }
        }

        public IPostingServiceClient PostingClient
        {
            get { return postingClient.Value; }
        }

        public ILocationServiceClient LocationClient
        {
            get { return locationClient.Value; }
        }

        public ApiContracts.InfoService.IInfoService InfoClient
        {
            get { return infoClient.Value; }
        }

        public IFeatureLogsProcessingServiceClient FeatureLogProcessingClient
        {
            get { return featureLogProcessingClient.Value; }
        }

        public IDataExportServiceClient DataExportClient
        {
            get { return dataExportClient.Value; }
        }

        public IConsumptionServiceClient ConsumptionClient
        {
            get { return consumptionClient.Value; }
        }

        /// <summary>
        /// Treats the string as an already base64-encoded SAML token.
        /// </summary>
        public UlasClient(string samlTokenBase64, IUlasClientOptions clientOptions) : this(samlTokenBase64, TokenAuthScheme.SAML, clientOptions)
        {
        }

        /// <summary>
        /// Main constructor that every other constructor chains to. A null accessToken produces an
        /// unauthenticated client; authScheme is still stored but only shows up in the log when a
        /// token is given. Only the buddi-provider check below can throw here; sub-clients, and any
        /// errors they raise, appear only when first used.
        /// </summary>
        public UlasClient(string accessToken, TokenAuthScheme authScheme, IUlasClientOptions clientOptions)
        {
            // Uses the caller's logger when one is supplied, otherwise falls back to a logger
            // named after the runtime type, for example "Bentley.UlasClient". The same instance
            // goes to every sub-client.
            ILog loggerLocal = clientOptions.Logger ?? LogManager.GetLogger("Bentley." + GetType().Name);

            // Only the token's presence is logged, never its value.
            if (accessToken != null)
            {
                loggerLocal.Debug(string.Format("Initializing ULAS Client with {0} token", authScheme));
            }
            else
            {
                loggerLocal.Debug("Initializing an unauthenticated ULAS Client");
            }

            // NetworkHelper is a separate type, and the supplied HttpClient and user agent are
            // handed to it here, outside this instance. A null Client leaves whatever
            // NetworkHelper already had untouched.
            if (clientOptions.Client != null)
            {
                // This runs before the buddi-provider check below, so a constructor that goes on
                // to throw has still applied the client setting.
                NetworkHelper.SetClient(clientOptions.Client, clientOptions.UserAgentHeaderValue);
            }

            // The single auth object shared by all sub-clients. Every area therefore sends the
            // same token and scheme, and changing it here changes every area.
            AuthData authData = new AuthData(accessToken, authScheme);

            // At least one of the two providers has to be set, presumably because the sub-clients
            // use it to resolve the configuration keys below; with neither, construction fails
            // straight away instead of at first use.
            if (clientOptions.BuddiProvider == null && clientOptions.BuddiProviderAsync == null)
            {
                throw new Exception("You must supply either BuddiProvider or BuddiProviderAsync in the IUlasClientOptions");
            }

            // Each string is a configuration key, not a URL; the sub-client resolves it on
            // creation. The three alerting clients share the Alerting key, and checkout v1 and v2
            // use separate keys.
            this.accessKeyClient = new Lazy<IAccessKeyServiceClient>(() => new AccessKeyClient("UsageLoggingServices.AccessKey.Url", clientOptions, authData, loggerLocal), true);
            this.alertingClient = new Lazy<IAlertingServiceClient>(() => new AlertingClient("UsageLoggingServices.Alerting.Url", clientOptions, authData, loggerLocal), true);
            this.alertingNotificationClient = new Lazy<IAlertingNotificationServiceClient>(() => new AlertingNotificationClient("UsageLoggingServices.Alerting.Url", clientOptions, authData, loggerLocal), true);
            this.alertingAdminClient = new Lazy<IAlertingAdminServiceClient>(() => new AlertingAdminClient("UsageLoggingServices.Alerting.Url", clientOptions, authData, loggerLocal), true);
            this.checkoutClient = new Lazy<ICheckoutServiceClient>(() => new CheckoutClient("UsageLoggingServices.Checkout.Url", clientOptions, authData, loggerLocal), true);
            this.checkoutClientV2 = new Lazy<ICheckoutServiceClientV2>(() => new CheckoutClientV2("UsageLoggingServices.Checkout.V2.Url", clientOptions, authData, loggerLocal), true);
            this.clientSettingsClient = new Lazy<IClientSettingsServiceClient>(() => new ClientSettingsClient("UsageLoggingServices.ClientSettings.Url", clientOptions, authData, loggerLocal), true);
            this.postingClient = new Lazy<IPostingServiceClient>(() => new PostingClient("UsageLoggingServices.RealtimeLogging.Url", clientOptions, authData, loggerLocal), true);
            this.locationClient = new Lazy<ILocationServiceClient>(() => new LocationClient("UsageLoggingServices.Location.Url", clientOptions, authData, loggerLocal), true);
            this.infoClient = new Lazy<ApiContracts.InfoService.IInfoService>(() => new InfoClient("UsageLoggingServices.Info.Url", clientOptions, authData, loggerLocal), true);
            this.dataExportClient = new Lazy<IDataExportServiceClient>(() => new DataExportClient("UsageLoggingServices.DataExport.Url", clientOptions, authData, loggerLocal), true);
            this.featureLogProcessingClient = new Lazy<IFeatureLogsProcessingServiceClient>(() => new FeatureLogProcessingClient("UsageLoggingServices.FeatureLog.Url", clientOptions, authData, loggerLocal), true);
            // ConsumptionClient is the only one given an extra constructor argument, false; its
            // meaning lives in that class.
            this.consumptionClient = new Lazy<IConsumptionServiceClient>(() => new ConsumptionClient("UsageLoggingServices.Consumption.Url", clientOptions, authData, loggerLocal, false), true);
        }

        /// <summary>
        /// Serializes the token, UTF-8 encodes it and base64-encodes the bytes, which is the form
        /// the string SAML constructor expects. A null token is passed on as null and gives an
        /// unauthenticated client instead of failing in the serializer.
        /// </summary>
        public UlasClient(SecurityToken samlToken, IUlasClientOptions clientOptions)
            : this(samlToken == null ? null : Convert.ToBase64String(System.Text.UTF8Encoding.UTF8.GetBytes(BaseClient.SerializeToken(samlToken))), TokenAuthScheme.SAML, clientOptions)
        {
        }

        /// <summary>
        /// Unauthenticated client. The cast picks the string overload over the SecurityToken one,
        /// since a bare null would otherwise be ambiguous.
        /// </summary>
        public UlasClient(IUlasClientOptions clientOptions) : this((string)null, TokenAuthScheme.SAML, clientOptions)
        {
        }

        #region Auth Access Key

        /// <summary>
        /// Access key generation service
        /// </summary>
        public Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GenerateAccessKey(AccessKeyRequest request)
        {
            return AccessKeyClient.GenerateAccessKey(request);
        }

        /// <summary>
        /// Access key generation service with App's Auth token
        /// </summary>
        public Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GenerateAccessKeyOnBehalfOf(AccessKeyRequest request)
        {
            return AccessKeyClient.GenerateAccessKeyOnBehalfOf(request);
        }

        /// <summary>
        /// Access key update service
        /// </summary>
        public Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> UpdateAccessKey(AccessKeyUpdateRequest updateRequest)
        {
            return AccessKeyClient.UpdateAccessKey(updateRequest);
        }

        /// <summary>
        /// Access key delete service
        /// </summary>
        public Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteAccessKey(AccessKeyLookupRequest lookupRequest)
        {
            return AccessKeyClient.DeleteAccessKey(lookupRequest);
        }

        /// <summary>
        /// Access key delete service for ultimate+country
        /// </summary>
        public Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteAccessKeyForUltimate(long ultimateId, string countryIso)
        {
            return AccessKeyClient.DeleteAccessKeyForUltimate(ultimateId, countryIso);
        }

        /// <summary>
        /// Access key lookup service
        /// </summary>
        public Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GetAccessKey(AccessKeyLookupRequest lookupRequest)
        {
            return AccessKeyClient.GetAccessKey(lookupRequest);
        }

        /// <summary>
        /// Access key lookup service (get all)
        /// </summary>
        public Task<ApiResponseResult<List<AccessKeyDetailedResponse>, ApiResponseStatus>> GetAllAccessKeysForUltimate(long ultimateId, string countryIso)
        {
            return AccessKeyClient.GetAllAccessKeysForUltimate(ultimateId, countryIso);
        }

        /// <summary>
        /// Access key info service
        /// </summary>
        public Task<ApiResponseResult<AccessKeyResponse, ApiResponseStatus>> GetInfoFromAccessKey(AccessKeyInfoRequest requestInfo)
        {
            return AccessKeyClient.GetInfoFromAccessKey(requestInfo);
        }

        /// <summary>
        /// Gets a collection of all user access keys that have expired and are not currently login access keys
        /// </summary>
        /// <param name="skip">Skip X records in the response collection</param>
        /// <param name="take">Take X records from the response collection</param>
        public Task<ApiResponseResult<IEnumerable<AccessKeyDetailedResponse>, ApiResponseStatus>> GetExpiredAccessKeys(int skip = 0, int take = 0)
        {
            // The skip and take values are passed to the service as they are, including the
            // default of 0 for take; what 0 means is up to the service.
            return AccessKeyClient.GetExpiredAccessKeys(skip, take);
        }

        /// <summary>
        /// Deletes a collection of all user access keys that have expired and are not currently login access keys
        /// </summary>
        public Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteExpiredAccessKeys()
        {
            return AccessKeyClient.DeleteExpiredAccessKeys();
        }

        /// <summary>
        /// Simple ping method to check if service is running
        /// </summary>
        public HttpResponseMessage AccessKeyServicePing()
        {
            // Synchronous call: the calling thread blocks until the ping response arrives.
            return AccessKeyClient.AccessKeyServicePing();
        }

        #endregion

        #region Auth Alerting

        /// <summary>
        /// Creates or updates the alerting configuration for a given ultimate, country and product pair. Creating if configuration does not exist
        /// </summary>
        public Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, AlertingConfiguration alertingConfig)
        {
            // The three overloads narrow the configuration scope from ultimate+country, to adding
            // a product, to adding a feature string. The Get and Remove overloads below follow the
            // same key shapes, so a configuration must be read and removed with the overload that
            // set it.
            return AlertingAdminClient.SetAlertingConfiguration(ultimateId, country, alertingConfig);
        }

        /// <summary>
        /// Creates or updates the alerting configuration for a given ultimate, country and product pair. Creating if configuration does not exist
        /// </summary>
        public Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, int productId, AlertingConfiguration alertingConfig)
        {
            return AlertingAdminClient.SetAlertingConfiguration(ultimateId, country, productId, alertingConfig);
        }

        /// <summary>
        /// Creates or updates the alerting configuration for a given ultimate, country and product pair. Creating if configuration does not exist
        /// </summary>
        public Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, int productId, string featureString, AlertingConfiguration alertingConfig)
        {
            return AlertingAdminClient.SetAlertingConfiguration(ultimateId, country, productId, featureString, alertingConfig);
        }

        /// <summary>
        /// Returns the alerting configuration given the unique key of ultimateId, country and productId if it has previously been set
        /// </summary>
        public Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country)
        {
            return AlertingAdminClient.GetAlertingConfiguration(ultimateId, country);
        }

        /// <summary>
        /// Returns the alerting configuration given the unique key of ultimateId, country and productId if it has previously been set
        /// </summary>
        public Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country, int productId)
        {
            return AlertingAdminClient.GetAlertingConfiguration(ultimateId, country, productId);
        }

        /// <summary>
        /// Returns the alerting configuration given the unique key of ultimateId, country, productId and featureString if it has previously been set
        /// </summary>
        public Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country, int productId, string featureString)
        {
            return AlertingAdminClient.GetAlertingConfiguration(ultimateId, country, productId, featureString);
        }

        /// <summary>
        /// Removes the alerting configuration (if existed) given the unique key of ultimateId and country
        /// </summary>
        public Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country)
        {
            return AlertingAdminClient.RemoveAlertingConfiguration(ultimateId, country);
        }

        /// <summary>
        /// Removes the alerting configuration (if existed) given the unique key of ultimateId, country and productId
        /// </summary>
        public Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country, int productId)
        {
            return AlertingAdminClient.RemoveAlertingConfiguration(ultimateId, country, productId);
        }

        /// <summary>
        /// Removes the alerting configuration (if existed) given the unique key of ultimateId, country, productId and featureString
        /// </summary>
        public Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country, int productId, string featureString)
        {
            return AlertingAdminClient.RemoveAlertingConfiguration(ultimateId, country, productId, featureString);
        }

        /// <summary>
        /// This request will return the current on-premises or third party concurrent usage and threshold set for a ultimate/country via a single end point
        /// </summary>
        public Task<RealtimeReportUsageByUltimateCountryResponse> GetRealtimeReportUsageAsync(long ultId, string country, bool isGlobal = false)
        {
            // Alerting reads use AlertingClient, while configuration writes above use
            // AlertingAdminClient. Both are built from the same configuration key but are separate
            // instances.
            return AlertingClient.GetRealtimeReportUsageAsync(ultId, country, isGlobal);
        }
        
        /// <summary>
        /// This request will return a list of current practitioner usage for a ultimate/country
        /// </summary>
        public Task<PractitionerMachineListResponse> GetPractitionerRealtimeReportUsageAsync(long ultId, string country)
        {
            return AlertingClient.GetPractitionerRealtimeReportUsageAsync(ultId, country);
        }

        /// <summary>
        /// Access key post service to determine whether it is ok to log, return concurrent usage counts.
        /// </summary>
        public Task<AccessKeyResponse<AvailableUsageResponse>> GetAvailableUsageWithKeyAsync(string accessKey, long ultId, int prdId, string hId, string country
            , string fstr = null, string lng = null, string remoteSid = null, int selMasterId = 0, bool isGlobal = false)
        {
            // Access-key variant; its result is wrapped in AccessKeyResponse instead of being
            // returned bare.
            return AlertingClient.GetAvailableUsageWithKeyAsync(accessKey, ultId, prdId, hId, country, fstr, lng, remoteSid, selMasterId, isGlobal);
        }

        /// <summary>
        /// This request will return the current on-premise or third party concurrent usage and threshold set for a ultimate/country
        /// </summary>
        public Task<AvailableUsageResponse> GetAvailableUsageAsync(long ultId, int prdId, string hId, string country,
            string fstr = null, string lng = null, int selMasterId = 0, Guid? imsId = null, bool isGlobal = false)
        {
            return AlertingClient.GetAvailableUsageAsync(ultId, prdId, hId, country, fstr, lng, selMasterId, imsId, isGlobal);
        }

        /// <summary>
        /// This request will return a list of current usage for a given productId/featureString combination
        /// </summary>
        public Task<MachineListResponse> GetMachineListAsync(long ultId, int prdId, string fstr, string country, string lng = null)
        {
            return AlertingClient.GetMachineListAsync(ultId, prdId, fstr, country, lng);
        }

        /// <summary>
        /// This request will return a list of current usage for a given ultimateId
        /// </summary>
        public Task<MachineListResponse> GetMachineListByUltimateAsync(long ultimateId)
        {
            return AlertingClient.GetMachineListByUltimateAsync(ultimateId);
        }

        /// <summary>
        /// This request will return a list of current usage for a given ultimateId
        /// </summary>
        public Task<AvailableUsageByUltimateResponse> GetAvailableUsageAsync(long ultimateId)
        {
            // Overload that takes only the ultimate and returns a different response type from the
            // per-product overloads.
            return AlertingClient.GetAvailableUsageAsync(ultimateId);
        }

        /// <summary>
        /// This request will return the current availablity for a given practitioner license (via their id), abridged service for proactive concurrency checking by products
        /// </summary>
        public async Task<AvailableUsageResponse> GetAvailableUsageAsync(Guid practitionerLicenseId, long ultId, int prdId, string hId, string country
            , string fstr = null, string lng = null, int selMasterId = 0, Guid? imsId = null)
        {
            // Unlike its neighbours it awaits instead of returning the task, so any exception is
            // rethrown through this method's own task. Callers see no difference.
            return await AlertingClient.GetAvailableUsageAsync(practitionerLicenseId, ultId, prdId, hId, country, fstr, lng, selMasterId, imsId);
        }

        /// <summary>
        /// This request will return a list of current licence and concurrent usage record counts for multiple ultimates
        /// </summary>
        public Task<ApiResponseResult<List<RealtimeSummaryData>, ApiResponseStatus>> GetRealtimeReportSummaryAsync(int summaryCount = 10)
        {
            // The default of 10 is sent along with the request.
            return AlertingClient.GetRealtimeReportSummaryAsync(summaryCount);
        }

        /// <summary>
        /// Simple ping method to check if service is running
        /// </summary>
        public HttpResponseMessage AlertingServicePing()
        {
            return AlertingClient.AlertingServicePing();
        }


        #endregion

        #region Auth Alerting Notification

        /// <summary>
        /// Acknowledges an over usage alert received for an ultimate, country or ultimate, country, product, feature combination
        /// On acknowledgement, overage will saved if there are overages to be saved.  Prior invalid and valid notification flags will all get synced up automatically at saved
        /// </summary>
        public Task<AcknowledgeAlertResponse> AcknowledgeOverageAlertAsync(AcknowledgeAlertRequest request)
        {
            // The overload that takes an access key returns a result wrapped in AccessKeyResponse;
            // this one returns the response directly.
            return AlertingNotificationClient.AcknowledgeOverageAlertAsync(request);
        }

        /// <summary>
        /// Acknowledges an over usage alert received for an ultimate, country or ultimate, country, product, feature combination
        /// On acknowledgement, overage will saved if there are overages to be saved.  Prior invalid and valid notification flags will all get synced up automatically at saved
        /// This overload will specify access key service destination for proper non-authenticated routing (given adherance to the AccessKeyRouteAwareFilter)
        /// </summary>
        public Task<AccessKeyResponse<AcknowledgeAlertResponse>> AcknowledgeOverageAlertAsync(string accessKey, AcknowledgeAlertRequest request, string remoteSid = null)
        {
            return AlertingNotificationClient.AcknowledgeOverageAlertAsync(accessKey, request, remoteSid);
        }

        /// <summary>
        /// Gets all concurrent machine records of usage for an ultimate, as requested by admin tool, it will be read from local volatile data
        /// </summary>
        public Task<ApiResponseResult<IList<ApiContracts.Alerting.ConcurrentMachineRecordResponse>, ApiResponseStatus>> GetMachinesForUltimate(long ultimateId)
        {
            return AlertingNotificationClient.GetMachinesForUltimate(ultimateId);
        }

        /// <summary>
        /// Gets all concurrent machine records of usage keys for an ultimate, as requested by admin tool, it will be read from local volatile data
        /// </summary>
        public Task<ApiResponseResult<IEnumerable<string>, ApiResponseStatus>> GetMachineKeysForUltimate(long ultimateId)
        {
            return AlertingNotificationClient.GetMachineKeysForUltimate(ultimateId);
        }

        /// <summary>
        /// Gets concurrent machine records of specified key, as requested by admin tool, it will be read from storage
        /// </summary>
        public Task<ApiResponseResult<ConcurrentMachineRecords, ApiResponseStatus>> GetMachinesByKey(string key)
        {
            return AlertingNotificationClient.GetMachinesByKey(key);
        }

        /// <summary>
        /// Gets concurrent machine records of specified keys, as requested by admin tool, it will be read from storage.
        /// </summary>
        public Task<ApiResponseResult<ConcurrentMachineListWithKey[], ApiResponseStatus>> GetMachinesByMultipleKeys(string[] keys)
        {
            return AlertingNotificationClient.GetMachinesByMultipleKeys(keys);
        }
        #endregion

        #region Auth Checkout

        /// <summary>
        /// Trigger active checkout data export for specified start and end datetimes
        /// </summary>
        public Task<string> TriggerActiveCheckoutExport(ExportActiveCheckoutsRequest exportActiveCheckoutsRequest)
        {
            return CheckoutClient.TriggerActiveCheckoutExport(exportActiveCheckoutsRequest);
        }

        /// <summary>
        /// Checkin/surrender an existing checkout license.
        /// </summary>
        public Task<ApiResponse> Checkin(CheckinRequest request)
        {
            return CheckoutClient.Checkin(request);
        }

        /// <summary>
        /// Checkin/surrender an existing checkout license with App's Auth token.
        /// </summary>
        public Task<ApiResponse> CheckinOnBehalfOf(CheckinOnBehalfOfRequest request)
        {
            return CheckoutClient.CheckinOnBehalfOf(request);
        }

        /// <summary>
        /// Checkin/surrender an existing checkout license for Select Server usage.
        /// </summary>
        public Task<ApiResponse> CheckinSS(CheckinSSRequest request)
        {
            return CheckoutClient.CheckinSS(request);
        }

        /// <summary>
        /// Checkout service health check
        /// </summary>
        public HttpResponseMessage CheckoutServicePing()
        {
            return CheckoutClient.CheckoutServicePing();
        }

        /// <summary>
        /// Checkout licenses for original equipment manufactures (OEMs)
        /// </summary>
        public Task<CheckoutResponse> CheckoutOem(CheckoutOemRequest request)
        {
            return CheckoutClient.CheckoutOem(request);
        }

        /// <summary>
        /// Checkout licenses for Select Server product activation
        /// </summary>
        public Task<CheckoutSSResponse> CheckoutSS(CheckoutSSRequest request)
        {
            return CheckoutClient.CheckoutSS(request);
        }

        /// <summary>
        /// Gets an active checkout license for Select Server usage.
        /// </summary>
        public Task<CheckoutSSResponse> GetCheckedOutLicenseSS(string policyId)
        {
            return CheckoutClient.GetCheckedOutLicenseSS(policyId);
        }

        /// <summary>
        /// Store  checkout information the Select Server relies on for Product activation.
        /// </summary>
        public Task<ApiResponse> StoreCheckoutInformationSS(StoreCheckoutInformationSSRequest request)
        {
            return CheckoutClient.StoreCheckoutInformationSS(request);
        }

        /// <summary>
        /// Gets stored checkout info by machineName and productId.
        /// </summary>
        public Task<GetCheckoutInfoByHostNameResponse> GetCheckoutInfoByHostNameSS(string machineName, int productId, long version)
        {
            return CheckoutClient.GetCheckoutInfoByHostNameSS(machineName, productId, version);
        }

        /// <summary>
        /// Gets stored checkout info by CheckoutId.
        /// </summary>
        public Task<GetCheckoutInfoResponse> GetCheckoutInfoSS(string checkoutId)
        {
            return CheckoutClient.GetCheckoutInfoSS(checkoutId);
        }

        /// <summary>
        /// Checkout of a license
        /// </summary>
        public Task<CheckoutResponse> Checkout(CheckoutRequest request)
        {
            return CheckoutClient.Checkout(request);
        }

        /// <summary>
        /// Redownload a checkout license if not existing on client machine if legacy concurrency count allows it
        /// </summary>
        public Task<CheckoutResponse> RedownloadCheckout(CheckoutRenewRequest request)
        {
            return CheckoutClient.RedownloadCheckout(request);
        }

        /// <summary>
        /// Checkout of a license with App's Auth token
        /// </summary>
        public Task<CheckoutResponse> CheckoutOnBehalfOf(CheckoutOnBehalfOfRequest request)
        {
            return CheckoutClient.CheckoutOnBehalfOf(request);
        }

        /// <summary>
        /// Trigger bulk checkout workflow.
        /// </summary>
        public Task<BulkCheckoutResponse> BulkCheckout(BulkCheckoutRequest request)
        {
            return CheckoutClient.BulkCheckout(request);
        }

        /// <summary>
        /// Get info on the specified bulk checkout job
        /// </summary>
        public Task<BulkCheckoutStatusResponse> BulkCheckoutStatusByJob(long ultimateId, Guid jobId)
        {
            return CheckoutClient.BulkCheckoutStatusByJob(ultimateId, jobId);
        }

        /// <summary>
        /// Get info on the jobs ran for the specified ultimate id
        /// </summary>
        public Task<BulkCheckoutStatusResponse> BulkCheckoutStatus(long ultimateId)
        {
            return CheckoutClient.BulkCheckoutStatus(ultimateId);
        }

        /// <summary>
        /// Delete the specified bulk checkout job
        /// </summary>
        public async Task<bool> DeleteBulkCheckoutJob(long ultimateId, Guid jobId)
        {
            // The await only rewraps the inner task, and the result is the same.
            return await CheckoutClient.DeleteBulkCheckoutJob(ultimateId, jobId);
        }

        /// <summary>
        /// Bulk-job download key. DataExportClient has a matching GetJobDownloadKey for export
        /// jobs.
        /// </summary>
        public Task<DownloadKeyResponse> GetBulkJobDownloadKey(DownloadKeyRequest request)
        {
            return CheckoutClient.GetBulkJobDownloadKey(request);
        }

        /// <summary>
        /// Checks if checkout is enabled for the specified ultimate and country (set in ULAS site)
        /// </summary>
        public Task<bool> GetIsEnabled(long ultimateId, string countryIso)
        {
            return CheckoutClient.GetIsEnabled(ultimateId, countryIso);
        }

        /// <summary>
        /// Gets a list of products available for checkout, and the restrictions on checkout.  (userType is user if this is incomplete)
        /// </summary>
        public Task<IEnumerable<AvailableCheckoutResponse>> GetUserProductsAvailableForCheckout(long ultimateId, string machineName = "", bool includeRestrictions = true)
        {
            // An empty machineName is the default and is passed on as is.
            return CheckoutClient.GetUserProductsAvailableForCheckout(ultimateId, machineName, includeRestrictions);
        }

        /// <summary>
        /// Gets a list of products available for checkout, and the restrictions on checkout for a given ultimate and country at the ultimate, country current practitioner level.
        /// </summary>
        public Task<IEnumerable<AvailableCheckoutResponse>> GetProductsAvailableForCheckoutByUltimate(long ultimateId, string countryIso, bool includeRestrictions = false, bool explodeChildren = false, string activationKey = null, bool includePractitioner = true)
        {
            // activationKey defaults to null and includePractitioner defaults to true; both are
            // sent as given.
            return CheckoutClient.GetProductsAvailableForCheckoutByUltimate(ultimateId, countryIso, includeRestrictions, explodeChildren, activationKey, includePractitioner);
        }

        /// <summary>
        /// Gets a list of users that have checked out a license and are using it (at least once) within the last 7 days
        /// </summary>
        public Task<IEnumerable<CheckoutRecordResponse>> GetCheckouts(long ultimateId, string machineName = null, string userName = null, string countryIso = null, string productId = null, string featureString = null, string policyId = null)
        {
            // Every filter defaults to null and is forwarded unchanged. Note that productId is a
            // string here, not the int used elsewhere.
            return CheckoutClient.GetCheckouts(ultimateId, machineName, userName, countryIso, productId, featureString, policyId);
        }

        /// <summary>
        /// Gets a list of user checkout records that have checked out a license and are using it (at least once) within the last 7 days
        /// </summary>
        public Task<IEnumerable<CheckoutRecordResponse>> GetActiveCheckoutRecords(long ultimateId, string productId, string countryIso, string featureString, string machineName, string userName, string activationKey, bool convertNames, bool cappedPractitioner = false, string practitionerLicenseId = null, bool isGlobal = false)
        {
            return CheckoutClient.GetActiveCheckoutRecords(ultimateId, productId, countryIso, featureString, machineName, userName, activationKey, convertNames, cappedPractitioner, practitionerLicenseId, isGlobal);
        }

        /// <summary>
        /// Gets a collection of users that have checked out a license and are using it (at least once) within the last 7 days.  Note that expiration date should not be included in response
        /// results are returned up to 1 page (1000 records), if additional pages exist the continuation token ContinuousToken will be non-empty
        /// </summary>
        public Task<PagingWebApiResult<IEnumerable<CheckoutRecordResponse>>> GetCheckoutsWithPaging(long ultimateId, string continuoustoken = "")
        {
            // The only member served by CheckoutClientV2. An empty continuation token asks for the
            // first page. Pass each response's ContinuousToken to the next call until it comes
            // back empty.
            return CheckoutClientV2.GetCheckoutsWithPaging(ultimateId, continuoustoken);
        }

        /// <summary>
        /// Trigger checkout data export
        /// </summary>
        public Task<string> TriggerExport()
        {
            return CheckoutClient.TriggerExport();
        }

        /// <summary>
        /// Clean-up checkouts where the user is no longer licensed to use the product
        /// </summary>
        public Task<ApiResponse> CleanupCheckouts(long ultimateId)
        {
            return CheckoutClient.CleanupCheckouts(ultimateId);
        }

        /// <summary>
        /// Cleans up a single checkout by its id. isSelectServerGateway is forwarded to the
        /// checkout client.
        /// </summary>
        public Task<ApiResponse> CleanupCheckoutInformationByCheckoutId(string checkoutId, bool isSelectServerGateway)
        {
            return CheckoutClient.CleanupCheckoutInformationByCheckoutId(checkoutId, isSelectServerGateway);
        }

        /// <summary>
        /// Gets the checkoutmaxdate for the given product form SelectServer
        /// </summary>
        public Task<GetMaxCheckoutDateForProductResponse> GetMaxCheckoutDateForProduct(List<Product> products)
        {
            return CheckoutClient.GetMaxCheckoutDateForProduct(products);
        }

        #endregion

        #region Auth ClientSettings

        /// <summary>
        /// Two add-or-update forms that go to different client methods, where the name suffix
        /// points to a PUT request. Keep callers on the one that matches the server route.
        /// </summary>
        public Task<SingleClientSettingResponse> AddOrUpdateClientSettingPut(string settingName, EditClientSettingRequest setting)
        {
            return ClientSettingsClient.AddOrUpdateClientSettingPut(settingName, setting);
        }

        public Task<SingleClientSettingResponse> AddOrUpdateClientSetting(string settingName, EditClientSettingRequest setting)
        {
            return ClientSettingsClient.AddOrUpdateClientSetting(settingName, setting);
        }

        public Task<SingleClientSettingResponse> DeleteClientSetting(string settingName)
        {
            return ClientSettingsClient.DeleteClientSetting(settingName);
        }

        public Task<ApiResponseResult<IEnumerable<ClientSettingResult>, ApiResponseStatus>> GetAllClientSettings()
        {
            return ClientSettingsClient.GetAllClientSettings();
        }

        public Task<SingleClientSettingResponse> GetClientSetting(string settingName)
        {
            return ClientSettingsClient.GetClientSetting(settingName);
        }

        public HttpResponseMessage ClientSettingsPing()
        {
            return ClientSettingsClient.ClientSettingsPing();
        }

        #endregion

        #region Auth InfoService

        /// A shortcut to give all features - ULAS too heavy for this
        [System.Obsolete("Do not look up all Feature Ids. Call FeaturesById() instead", true)]
        public Task<PagingWebApiResult<List<FeatureIdsResponse>>> Features(string continuoustoken = "")
        {
            return InfoClient.Features(continuoustoken);
        }

        /// <summary>
        /// Paged call: pass the previous continuation token to get the next page.
        /// </summary>
        public Task<PagingWebApiResult<List<UserUsageResponse>>> StudentProductUsageByImsId(string id, string continuoustoken)
        {
            return InfoClient.StudentProductUsageByImsId(id, continuoustoken);
        }

        /// <summary>
        /// Awaited instead of returned directly, which gives the same result to callers.
        /// </summary>
        public async Task<ApiResponseResult<List<EntitlementAccountSummaryResponse>, ApiResponseStatus>> AccountInfo(string searchstring)
        {
            return await InfoClient.AccountInfo(searchstring);
        }

        /// <summary>
        /// An empty continuation token asks for the first page.
        /// </summary>
        public Task<PagingWebApiResult<List<FeatureIdsResponse>>> FeaturesById(string id, string continuoustoken = "")
        {
            return InfoClient.FeaturesById(id, continuoustoken);
        }

        /// Get all product's full information-SINGLE DB VERSION
        public Task<PagingWebApiResult<List<ProductsTableResponse>>> Products(string continuoustoken = "")
        {
            return InfoClient.Products(continuoustoken);
        }

        /// A shortcut to give in somewhat fuller detail, specific product information in one object, given an id
        public Task<PagingWebApiResult<List<ProductsTableResponse>>> ProductsById(string id, string continuoustoken = "")
        {
            return InfoClient.ProductsById(id, continuoustoken);
        }

        /// A shortcut to give all featurestrings - ULAS too heavy for this
        public Task<PagingWebApiResult<List<FeatureStringsResponse>>> FeatureStrings()
        {
            // Takes no continuation token, so only the response shows whether more data exists.
            return InfoClient.FeatureStrings();
        }

        /// A shortcut to give featurestrings given an id
        public Task<PagingWebApiResult<List<FeatureStringsResponse>>> FeatureStringsById(string productid)
        {
            return InfoClient.FeatureStringsById(productid);
        }

        /// Access Key Entitlements
        public Task<ApiResponseResult<AccessKeyEntitlements, ApiResponseStatus>> GetAccessKeyProducts()
        {
            return InfoClient.GetAccessKeyProducts();
        }

        /// <summary>
        /// Getting Access Key entitlements for user product options by Ultimate and Country
        /// </summary>
        public Task<ApiResponseResult<AccessKeyEntitlements, ApiResponseStatus>> GetAccessKeyProductsByUltimate(string ultimate, string country)
        {
            // Ultimate is passed as a string here, while most other members use long.
            return InfoClient.GetAccessKeyProductsByUltimate(ultimate, country);
        }

        /// <summary>
        /// Posts diagnostic info from client to the backend for logging.
        /// </summary>
        public async Task<bool> PostDiagnosticInfo(List<ActivityDiagnosticInfo> activityInfo)
        {
            return await InfoClient.PostDiagnosticInfo(activityInfo);
        }

        /// <summary>
        /// Gets all the master child relationships in ULAS products table
        /// </summary>
        public Task<PagingWebApiResult<List<MasterChildProductsTableResponse>>> MasterChildProductsTable()
        {
            return InfoClient.MasterChildProductsTable();
        }

        /// <summary>
        /// Gets the master child relationship in ULAS products table for given parent
        /// </summary>
        /// <param name="parentProductId">Id of the parent product relationship to return; null to return all</param>
        public Task<PagingWebApiResult<List<MasterChildProductsTableResponse>>> MasterChildProductsTable(string parentProductId)
        {
            // The parameterless overload above goes to a different InfoClient method; a null here
            // asks for all relationships.
            return InfoClient.MasterChildProductsTable(parentProductId);
        }

        /// <summary>
        /// check if user is admin
        /// </summary>
        public async Task<bool> IsUserAdmin()
        {
            return await InfoClient.IsUserAdmin();
        }

        /// <summary>
        /// Activation keys for one ultimate, returned in the standard result wrapper.
        /// </summary>
        public Task<ApiResponseResult<IEnumerable<ActivationKey>, ApiResponseStatus>> GetActivationKeysByUltimate(long ultimateId)
        {
            return InfoClient.GetActivationKeysByUltimate(ultimateId);
        }

        /// <summary>
        /// Gets the country associated with the largest number of usage events for a particular ultimate.
        /// </summary>
        public Task<PagingWebApiResult<string>> BestCountryByUltimate(string ultimateId)
        {
            return InfoClient.BestCountryByUltimate(ultimateId);
        }

        /// <summary>
        /// take defaults to 0 and is forwarded as given.
        /// </summary>
        public Task<ApiResponseResult<List<MostUsedProductsRankingByUltimateCountryResponse>, ApiResponseStatus>> MostUsedProductsRankingByUltimateCountry(string ultimateId, string countryISO, int take = 0)
        {
            return InfoClient.MostUsedProductsRankingByUltimateCountry(ultimateId, countryISO, take);
        }

        /// <summary>
        /// Simple ping method to check if service is running
        /// </summary>
        public HttpResponseMessage InfoServicePing()
        {
            return InfoClient.InfoServicePing();
        }

        #endregion

        #region Auth Location

        /// <summary>
        /// Confirm feature log posting to storage locations
        /// </summary>
        public Task<LogPostingConfirmationResponse> ConfirmFeatureLogPostingAsync(LogPostingConfirmationRequest request)
        {
            return LocationClient.ConfirmFeatureLogPostingAsync(request);
        }

        /// <summary>
        /// Simple ping method to check if service is running
        /// </summary>
        public HttpResponseMessage LocationServicePing()
        {
            return LocationClient.LocationServicePing();
        }

        /// <summary>
        /// Confirm usage log posting to storage locations
        /// </summary>
        public Task<LogPostingConfirmationResponse> ConfirmUsageLogPostingAsync(LogPostingConfirmationRequest request)
        {
            return LocationClient.ConfirmUsageLogPostingAsync(request);
        }

        /// <summary>
        /// prdId 0 and an empty clientId are the defaults and are forwarded as given. The usage-log
        /// form below has the same shape.
        /// </summary>
        public Task<LogPostingEndpointResponse> GetFeatureLogLocationAsync(long ultId, string lng, int prdId = 0, string clientId = "")
        {
            return LocationClient.GetFeatureLogLocationAsync(ultId, lng, prdId, clientId);
        }

        public Task<LogPostingEndpointResponse> GetUsageLogLocationAsync(long ultId, string lng, int prdId = 0, string clientId = "")
        {
            return LocationClient.GetUsageLogLocationAsync(ultId, lng, prdId, clientId);
        }

        /// <summary>
        /// Bulk-endpoint variant, and the only location lookup that needs a product id.
        /// </summary>
        public Task<LogPostingBulkEndpointResponse> GetDeployedSesLogLocationAsync(long ultId, string lng, int prdId)
        {
            return LocationClient.GetDeployedSesLogLocationAsync(ultId, lng, prdId);
        }

        #endregion

        #region Auth Posting

        /// <summary>
        /// Sends usage log for a single user/machine.
        /// </summary>
        public Task<LogPostingResponse> PostClientLogAsync(UsageLogEntry logData)
        {
            return PostingClient.PostClientLogAsync(logData);
        }

        /// <summary>
        /// Sends a batch of usage logs for multiple machines.
        /// </summary>
        public Task<AccessKeyLogPostingResponse> PostClientLogAsync(AccessKeyUsageLogEntry[] usageLogBatch)
        {
            // Overload resolution picks between the two array overloads by element type:
            // AccessKeyUsageLogEntry goes here, UsageLogEntry goes to the plain batch form below.
            return PostingClient.PostClientLogAsync(usageLogBatch);
        }

        /// <summary>
        /// Batch posting that returns BatchLogPostingResponse instead of LogPostingResponse; a
        /// different client method from the PostClientLogAsync array overload.
        /// </summary>
        public Task<BatchLogPostingResponse> PostClientBatchLogAsync(UsageLogEntry[] usageLogBatch)
        {
            return PostingClient.PostClientBatchLogAsync(usageLogBatch);
        }

        /// <summary>
        /// Sends a batch of usage logs for multiple machines.
        /// </summary>
        public Task<LogPostingResponse> PostClientLogAsync(UsageLogEntry[] usageLogBatch)
        {
            return PostingClient.PostClientLogAsync(usageLogBatch);
        }

        /// <summary>
        /// Sends usage log for a single user/machine using supplied access key.
        /// </summary>
        public Task<AccessKeyLogPostingResponse> PostClientLogAsync(UsageLogEntry logData, string accessKey, string remoteSid = null, bool disableImsIdValidation = false)
        {
            // disableImsIdValidation is sent as given; false is the default.
            return PostingClient.PostClientLogAsync(logData, accessKey, remoteSid, disableImsIdValidation);
        }

        /// <summary>
        ///Posts a batch of feature usage logs
        /// </summary>
        public Task<LogPostingResponse> TrackFeatureUsage(FeatureLogEntry[] featureUsageData)
        {
            return PostingClient.TrackFeatureUsage(featureUsageData);
        }
        /// <summary>
        /// Sends a batch of single feature usage logs for multiple machines using supplied access key.
        /// </summary>
        public Task<AccessKeyLogPostingResponse> TrackFeatureUsage(FeatureLogEntry[] featureUsageData, string accessKey, string remoteSid = null, bool disableImsIdValidation = false)
        {
            return PostingClient.TrackFeatureUsage(featureUsageData, accessKey, remoteSid, disableImsIdValidation);
        }

        /// <summary>
        /// Simple ping method to check if service is running
        /// </summary>
        public HttpResponseMessage PostingServicePing(bool useHead = true)
        {
            // The default useHead value of true is passed on to the posting client.
            return PostingClient.PostingServicePing(useHead);
        }

        /// <summary>
        /// The second overload adds a feature string to narrow which usage is stopped.
        /// </summary>
        public Task<ApiResponse> StopMachineUsage(long ultimateId, string country, int productId, string machineName)
        {
            return PostingClient.StopMachineUsage(ultimateId, country, productId, machineName);
        }

        public Task<ApiResponse> StopMachineUsage(long ultimateId, string country, int productId, string featureString, string machineName)
        {
            return PostingClient.StopMachineUsage(ultimateId, country, productId, featureString, machineName);
        }

        #endregion

        #region Auth DataExport

        /// <summary>
        /// Data export/archive service.
        /// Starts execution of a data export job, spawning a new export process within a new thread pool worker.
        /// </summary>
        public Task<InitiateDataExportResponse> InitiateExportJobAsync(InitiateDataExportRequest request)
        {
            return DataExportClient.InitiateExportJobAsync(request);
        }

        /// <summary>
        /// Data export/archive service.
        /// Starts execution of a data export job, spawning a new export process within a new thread pool worker.
        /// This endpoint is intended for POST service consumption, without authentication tokens, and will not produce usage entries upon execution (action is unregistered).
        /// </summary>
        public Task<InitiateDataExportResponse> InitiateExportJobByKeyAsync(InitiateDataExportRequest request)
        {
            return DataExportClient.InitiateExportJobByKeyAsync(request);
        }

        /// <summary>
        /// Returns the raw HTTP response, so the caller owns it, and therefore disposing it.
        /// </summary>
        public Task<HttpResponseMessage> GetDataExportJobScriptAsync(bool downloadJobFile = false)
        {
            return DataExportClient.GetDataExportJobScriptAsync(downloadJobFile);
        }

        /// <summary>
        /// Export-job download key; the bulk-checkout form lives on CheckoutClient.
        /// </summary>
        public Task<DownloadKeyResponse> GetJobDownloadKey(DownloadKeyRequest request)
        {
            return DataExportClient.GetJobDownloadKey(request);
        }

        /// <summary>
        /// Get download (sas token) url for job that has an auth key
        /// </summary>
        public Task<DownloadKeyResponse> GetJobDownloadSasTokenByAuthKey(DownloadKeyRequest request)
        {
            return DataExportClient.GetJobDownloadSasTokenByAuthKey(request);
        }

        /// <summary>
        /// Gets the statuses of all jobs that were scheduled or are running.
        /// </summary>
        public Task<PagingApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetAllJobsAsync(int pageSize = 1000, string continuoustoken = "")
        {
            // pageSize 1000 and an empty continuation token are the defaults.
            return DataExportClient.GetAllJobsAsync(pageSize, continuoustoken);
        }

        /// <summary>
        /// Gets the status of the job.
        /// ultimateId is preferred if privilege permits, but a secured cross licensee means to obtain status is to provide an id associated with the startup of export request
        /// </summary>
        public Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobAsync(Guid jobId, long ultimateId = 0)
        {
            // ultimateId defaults to 0 and is passed on unchanged.
            return DataExportClient.GetJobAsync(jobId, ultimateId);
        }

        /// <summary>
        /// Gets the status of the job by request.  input contains details of access key and target ult/country if caller is not ULA or Admin
        /// </summary>
        public Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobByKeyAsync(GetJobByKeyRequest request)
        {
            return DataExportClient.GetJobByKeyAsync(request);
        }

        /// <summary>
        /// Gets the statuses of all jobs that were scheduled or running for specified ultimateId and page parameters
        /// </summary>
        public Task<PagingApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobsAsync(long ultimateId, int pageSize = 1000, string continuoustoken = "")
        {
            return DataExportClient.GetJobsAsync(ultimateId, pageSize, continuoustoken);
        }

        /// <summary>
        /// Gets the statuses of all jobs for specified job status
        /// ITC+ only
        /// </summary>
        public Task<PagingApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobsAsync(string jobStatus, int pageSize = 1000, string continuoustoken = "")
        {
            return DataExportClient.GetJobsAsync(jobStatus, pageSize, continuoustoken);
        }

        /// <summary>
        /// Deletes single data export job from data repository and the export SAS token.
        /// Requires either job id or Ult ID, if ultimateId is 0 then we expect to have a jobid response from the service
        /// </summary>
        public Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> DeleteJobAsync(Guid jobId, long ultimateId = 0)
        {
            return DataExportClient.DeleteJobAsync(jobId, ultimateId);
        }

        /// <summary>
        /// Deletes all jobs from data repository and the export SAS tokens.
        /// </summary>
        public Task<ApiResponseResult<int, ApiResponseStatus>> DeleteJobsAsync(long ultimateId)
        {
            return DataExportClient.DeleteJobsAsync(ultimateId);
        }

        /// <summary>
        /// Deletes all jobs from data repository and the export SAS tokens for job status.
        /// ITC+ only
        /// </summary>
        public Task<ApiResponseResult<int, ApiResponseStatus>> DeleteJobsAsync(string jobStatus)
        {
            return DataExportClient.DeleteJobsAsync(jobStatus);
        }
        /// <summary>
        ///     Simple ping method to check if service is running
        /// </summary>
        public HttpResponseMessage DataExportServicePing()
        {
            return DataExportClient.DataExportServicePing();
        }

        /// <summary>
        ///     Returns true if export has been notified internally of a finished report job for given run id/ult
        /// </summary>
        public Task<ApiResponseResult<bool, ApiResponseStatus>> ExportJobCompleteCallback(Guid jobId, long ultimateId, bool error = false)
        {
            return DataExportClient.ExportJobCompleteCallback(jobId, ultimateId, error);
        }

        /// <summary>
        /// Create data export keys to export data for ultimate.
        /// </summary>
        /// <param name="request">Ultimate number, key name, key expiration.</param>
        /// <returns>Created auth/access keys.</returns>
        public Task<DataExportKeysResponse> CreateDataExportKeysForUltimateUser(DataExportKeysRequest request)
        {
            return DataExportClient.CreateDataExportKeysForUltimateUser(request);
        }

        /// <summary>
        /// Delete data export keys for ultimate or either of auth/access key.
        /// </summary>
        /// <param name="request">Ultimate number and export keys.</param>
        /// <returns>Data export keys deleted or not.</returns>
        public Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteDataExportKeysForUltimateUser(DeleteExportKeysRequest request)
        {
            return DataExportClient.DeleteDataExportKeysForUltimateUser(request);
        }

        /// <summary>
        /// Initiates a data export job - similar to overload, but accomodates additional functional requirements for PowerBI
        /// </summary>
        public Task<InitiateDataExportResponse> InitiateEnterpriseDataPackageExportJobAsync(EnterpriseDataPackageExportRequest request)
        {
            return DataExportClient.InitiateEnterpriseDataPackageExportJobAsync(request);
        }

        #endregion

        #region Auth FeatureLogProcessing

        /// <summary>
        /// Conversion of Feature Log blob logs - hourly execution for all azure storage accounts provided in configuration  
        /// </summary>      
        public Task<HttpResponseMessage> ProcessFeatureLogs(FeatureLogsConversionSettings settings)
        {
            return FeatureLogProcessingClient.ProcessFeatureLogs(settings);
        }

        /// <summary>
        /// ULAS Postings Service health check
        /// </summary>  
        public HttpResponseMessage Ping()
        {
            return FeatureLogProcessingClient.Ping();
        }

        /// <summary>
        /// Current Hour Verification - runs on an hourly basis and produces logs to email reports on missing logs.  Report is generated prior to current time
        /// by an amount set in configuration due to processing lag time - this is defaulted to 15 minutes on our cron job schedule
        /// </summary>
        public Task<FeatureLogVerificationResponse> VerifyHourlyEnumeration()
        {
            return FeatureLogProcessingClient.VerifyHourlyEnumeration();
        }

        /// <summary>
        /// Current Hour Verification - runs on an hourly basis and produces logs to email reports on missing logs.  Report is generated prior to current time
        /// by an amount set in configuration due to processing lag time - this is defaulted to 15 minutes on our cron job schedule
        /// </summary>
        public Task<FeatureLogVerificationResponse> VerifyHourlyConversion()
        {
            return FeatureLogProcessingClient.VerifyHourlyConversion();
        }

        /// <summary>
        /// Current Hour Verification - runs on an hourly basis and produces logs to email reports on missing logs.  Method's input is by hour of log, not request time
        /// </summary>
        public Task<FeatureLogVerificationResponse> VerifyHourlyEnumerationByBlob()
        {
            return FeatureLogProcessingClient.VerifyHourlyEnumerationByBlob();
        }

        /// <summary>
        /// Current Hour Verification - runs on an hourly basis and produces logs to email reports on missing logs.  Method's input is by hour of log, not request time
        /// </summary>
        public Task<FeatureLogVerificationResponse> VerifyEnumerationForHour(FeatureLogsVerificationSettings verificationSettings)
        {
            return FeatureLogProcessingClient.VerifyEnumerationForHour(verificationSettings);
        }

        /// <summary>
        /// Current Hour Verification - runs on an hourly basis and produces logs to email reports on missing logs.  Report is generated prior to current time
        /// by an amount set in configuration due to processing lag time - this is defaulted to 15 minutes on our cron job schedule
        /// </summary>
        public Task<FeatureLogVerificationResponse> VerifyHourlyConversionBySegment()
        {
            return FeatureLogProcessingClient.VerifyHourlyConversionBySegment();
        }

        /// <summary>
        /// Current Hour Verification - runs on an hourly basis and produces logs to email reports on missing logs.  Method's input is by hour of log, not request time
        /// </summary>
        public Task<FeatureLogVerificationResponse> VerifyConversionForHour(FeatureLogsVerificationSettings verificationSettings)
        {
            return FeatureLogProcessingClient.VerifyConversionForHour(verificationSettings);
        }

        /// <summary>
        /// Trigger processing of Deployed Entitlement Usage Logs
        /// </summary>  
        public Task<HttpResponseMessage> ProcessDeployedLogs(DeployedLogsConversionSettings settings)
        {
            return FeatureLogProcessingClient.ProcessDeployedLogs(settings);
        }

        #endregion

        #region Auth Consumption

        /// <summary>
        /// Endpoint for accessing the reserve functionality of the consumption service, this will reserve an entitlement for a given user and licensee info and store entry in SQL repo
        /// </summary>
        /// <param name="reserveEvent">The input params needed to complete the request, attributes are data annotated to require presence and correct type</param>
        /// <returns>Returns a base response to indicate if the method was successful or failed with the code, use http status codes to indicate type</returns>
        public Task<NegotiatedContentResult<ConsumptionResponse>> Reserve(ReserveConsumptionEvent reserveEvent)
        {
            // Consumption results are NegotiatedContentResult, so callers read the status code as
            // well as the content.
            return ConsumptionClient.Reserve(reserveEvent);
        }

        /// <summary>
        /// Endpoint for accessing the reserve functionality of the consumption service for 3rd party vendors, this will reserve an entitlement for a given user and licensee info and store entry in SQL repo
        /// </summary>
        /// <param name="reserveEvent">The input params needed to complete the request, attributes are data annotated to require presence and correct type</param>
        /// <returns>Returns a base response to indicate if the method was successful or failed with the code, use http status codes to indicate type</returns>
        public Task<NegotiatedContentResult<ConsumptionResponse>> Reserve(ThirdPartyReserveConsumptionEvent reserveEvent)
        {
            return ConsumptionClient.Reserve(reserveEvent);
        }

        /// <summary>
        /// Endpoint for accessing the extend functionality of the consumption service for 3rd party vendors, this will extend the current usage for a given user and licensee info and store entry in SQL repo
        /// </summary>
        /// <param name="extendEvent">The input params needed to complete the request, attributes are data annotated to require presence and correct type</param>
        /// <returns>Returns a base response to indicate if the method was successful or failed with the code, use http status codes to indicate type</returns>
        public Task<NegotiatedContentResult<ConsumptionResponse>> Extend(ExtendConsumptionEvent extendEvent)
        {
            return ConsumptionClient.Extend(extendEvent);
        }

        /// <summary>
        /// Endpoint for accessing the delete of a reservation of the consumption service, this will release an entitlement for a given user and licensee info and removal from SQL repo
        /// </summary>
        /// <param name="deleteEvent">The input params needed to complete the request, attributes are data annotated to require presence and correct type</param>
        /// <returns>Returns a base response to indicate if the method was successful or failed with the code, use http status codes to indicate type</returns>
        public Task<NegotiatedContentResult<ConsumptionResponse>> Delete(DeleteConsumptionEvent deleteEvent)
        {
            return ConsumptionClient.Delete(deleteEvent);
        }

        /// <summary>
        /// Endpoint for accessing the delete of a reservation of the consumption service for 3rd party vendors, this will release an entitlement for a given user and licensee info and removal from SQL repo
        /// </summary>
        /// <param name="deleteEvent">The input params needed to complete the request, attributes are data annotated to require presence and correct type</param>
        /// <returns>Returns a base response to indicate if the method was successful or failed with the code, use http status codes to indicate type</returns>
        public Task<NegotiatedContentResult<ConsumptionResponse>> Delete(ThirdPartyDeleteConsumptionEvent deleteEvent)
        {
            return ConsumptionClient.Delete(deleteEvent);
        }

        /// <summary>
        /// DANGER: GDPR Related, release an entitlement for a given user and licensee info and total removal from SQL repo
        /// </summary>
        /// <param name="deleteEvent">The input params needed to complete the request, attributes are data annotated to require presence and correct type</param>
        /// <returns>Returns a base response to indicate if the method was successful or failed with the code, use http status codes to indicate type</returns>
        public Task<NegotiatedContentResult<string>> HardDelete(DeleteConsumptionEvent deleteEvent)
        {
            // Returns string content instead of ConsumptionResponse, unlike Delete.
            return ConsumptionClient.HardDelete(deleteEvent);
        }

        /// <summary>
        /// DANGER: GDPR Related, release an entitlement for a given ult includingin all associated users and total removal from SQL repo
        /// </summary>
        /// <param name="ultimateId">The ultimate whose consumption data is removed</param>
        /// <returns>Returns a base response to indicate if the method was successful or failed with the code, use http status codes to indicate type</returns>
        public Task<NegotiatedContentResult<string>> DeleteForUltimate(long ultimateId)
        {
            return ConsumptionClient.DeleteForUltimate(ultimateId);
        }

        /// <summary>
        /// Endpoint for accessing the commit functionality of the consumption service, this will commit an entitlement to usage for a given user and licensee info and update the SQL repo
        /// </summary>
        /// <param name="commitEvent">The input params needed to complete the request, attributes are data annotated to require presence and correct type</param>
        /// <returns>Returns a base response to indicate if the method was successful or failed with the code, use http status codes to indicate type</returns>
        public Task<NegotiatedContentResult<ConsumptionResponse>> Commit(CommitConsumptionEvent commitEvent)
        {
            return ConsumptionClient.Commit(commitEvent);
        }

        /// <summary>
        /// Endpoint for accessing the commit functionality of the consumption service for 3rd party vendors, this will commit an entitlement to usage for a given user and licensee info and update the SQL repo
        /// </summary>
        /// <param name="commitEvent">The input params needed to complete the request, attributes are data annotated to require presence and correct type</param>
        /// <returns>Returns a base response to indicate if the method was successful or failed with the code, use http status codes to indicate type</returns>
        public Task<NegotiatedContentResult<ConsumptionResponse>> Commit(ThirdPartyCommitConsumptionEvent commitEvent)
        {
            return ConsumptionClient.Commit(commitEvent);
        }

        /// <summary>
        /// Endpoint for accessing the log functionality of the consumption service, this will reserve an entitlement for a given user and licensee info and store entry in SQL repo and Log CSV repository
        /// </summary>
        /// <param name="reserveEvent">The input params needed to complete the request, attributes are data annotated to require presence and correct type</param>
        /// <returns>Returns a base response to indicate if the method was successful or failed with the code, use http status codes to indicate type</returns>
        public Task<NegotiatedContentResult<ConsumptionResponse>> Log(ReserveConsumptionEvent reserveEvent)
        {
            return ConsumptionClient.Log(reserveEvent);
        }

        /// <summary>
        /// Endpoint for accessing the log functionality of the consumption service for 3rd party vendors, this will reserve an entitlement for a given user and licensee info and store entry in SQL repo and Log CSV repository
        /// </summary>
        /// <param name="reserveEvent">The input params needed to complete the request, attributes are data annotated to require presence and correct type</param>
        /// <returns>Returns a base response to indicate if the method was successful or failed with the code, use http status codes to indicate type</returns>
        public Task<NegotiatedContentResult<ConsumptionResponse>> Log(ThirdPartyReserveConsumptionEvent reserveEvent)
        {
            return ConsumptionClient.Log(reserveEvent);
        }

        /// <summary>
        /// Bulk operation of the consumption service allowing multiple event types to be submitted
        /// </summary>
        /// <param name="reserveEvent">Collection of events</param>
        public Task<NegotiatedContentResult<ThirdPartyConsumptionEventBatchResponse>> LogBatch(ThirdPartyConsumptionEventBatchRequest reserveEvent)
        {
            return ConsumptionClient.LogBatch(reserveEvent);
        }

        /// <summary>
        /// Endpoint for accessing the lookup functionality of the consumption service, this will return specific data about the consumption repo for a given user and licensee info
        /// </summary>
        /// <param name="lookupEvent">The input params needed to complete the request, attributes are data annotated to require presence and correct type</param>
        /// <returns>Returns a base response to indicate if the method was successful or failed with the code, use http status codes to indicate type</returns>
        public Task<NegotiatedContentResult<LookupConsumptionResponse>> Lookup(LookupConsumptionEvent lookupEvent)
        {
            return ConsumptionClient.Lookup(lookupEvent);
        }

        /// <summary>
        /// Remove user consumption events in cache that exceed the given cache timeout
        /// </summary>
        public Task<IActionResult> CleanExpiredConsumptionRecords()
        {
            // Returns IActionResult, which makes it the only member whose result type comes from
            // the AspNetCore Mvc shim.
            return ConsumptionClient.CleanExpiredConsumptionRecords();
        }
        #endregion
    }
}
