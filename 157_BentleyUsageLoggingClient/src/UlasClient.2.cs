using System;
using System.Collections.Generic;
using System.Net.Http;
using System.IdentityModel.Tokens;
using System.Threading.Tasks;
using Bentley.UsageLogging.Client.Implementation;
using Bentley.UsageLogging.ApiContracts.AccessKey;
using Bentley.UsageLogging.ApiContracts.Alerting;
using Bentley.UsageLogging.ApiContracts.Checkout;
using Bentley.UsageLogging.ApiContracts.ClientSettings;
using Bentley.UsageLogging.ApiContracts.Common;
using Bentley.UsageLogging.ApiContracts.DataExport;
using Bentley.UsageLogging.ApiContracts.FeatureLogsProcessing;
using Bentley.UsageLogging.ApiContracts.IndexManagement;
using Bentley.UsageLogging.ApiContracts.InfoService;
using Bentley.UsageLogging.ApiContracts.Location;
using Bentley.UsageLogging.ApiContracts.LogProcessorSettings;
using Bentley.UsageLogging.ApiContracts.Posting;
using Bentley.UsageLogging.ApiContracts.Reporting;
using Common.Logging;

namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// Ulas Client class
    /// This client class is used to invoke api endpoints for the entire Ulas suite 
    /// </summary>
    public class UlasClient<BUDDIProvider> : IUlasClient,
        IAccessKeyServiceClient,
        IAlertingServiceClient,
        IAlertingNotificationServiceClient,
        IAlertingAdminServiceClient,
        ICheckoutServiceClient,
        IClientSettingsServiceClient,
        IPostingServiceClient,
        ILocationServiceClient,
        ApiContracts.InfoService.IInfoService,
        IReportingServiceClient,
        IIndexManagementClient,
        IDataExportServiceClient,
        ILogProcessorSettingsServiceClient,
        IFeatureLogsProcessingServiceClient
        where BUDDIProvider : IBUDDIProvider, new()
    {
        /// <summary>
        ///  Access Key Client 
        /// </summary>
        private readonly Lazy<IAccessKeyServiceClient> accessKeyClient;

        /// <summary>
        /// Alerting Client
        /// </summary>
        private readonly Lazy<IAlertingServiceClient> alertingClient;

        /// <summary>
        /// Alerting Notification Client
        /// </summary>
        private readonly Lazy<IAlertingNotificationServiceClient> alertingNotificationClient;

        /// <summary>
        /// Alerting Admin Client
        /// </summary>
        private readonly Lazy<IAlertingAdminServiceClient> alertingAdminClient;

        /// <summary>
        /// Checkout Client
        /// </summary>
        private readonly Lazy<ICheckoutServiceClient> checkoutClient;

        /// <summary>
        /// Unlike the other service clients, this one is not among the implemented interfaces. It
        /// is reached only through CheckoutClientV2.
        /// </summary>
        private readonly Lazy<ICheckoutServiceClientV2> checkoutClientV2;

        /// <summary>
        /// Application Settings Client
        /// </summary>
        private readonly Lazy<IClientSettingsServiceClient> clientSettingsClient;

        /// <summary>
        /// Posting Client
        /// </summary>
        private readonly Lazy<IPostingServiceClient> postingClient;

        /// <summary>
        /// Location Client
        /// </summary>
        private readonly Lazy<ILocationServiceClient> locationClient;

        /// <summary>
        /// Info Service Client
        /// </summary>
        private readonly Lazy<ApiContracts.InfoService.IInfoService>  infoClient;

        /// <summary>
        /// Reporting Service Client
        /// </summary>
        private readonly Lazy<IReportingServiceClient> reportingClient;

        /// <summary>
        /// Index Management Client
        /// </summary>
        private readonly Lazy<IIndexManagementClient> indexManagementClient;

        /// <summary>
        /// Log Processor Settings Client
        /// </summary>
        private readonly Lazy<ILogProcessorSettingsServiceClient> logProcessorSettingsClient;

        /// <summary>
        /// Feature Log Processing Client
        /// </summary>
        private readonly Lazy<IFeatureLogsProcessingServiceClient> featureLogProcessingClient;

        /// <summary>
        /// Data Export Client
        /// </summary>
        private readonly Lazy<IDataExportServiceClient> dataExportClient;

        /// <summary>
        /// A client-assigned ID that uniquely identifies this client at the method level of granularity.
        /// </summary>
        public Guid ActivityId;

        /// <summary>
        /// One provider is created per UlasClient through the new() constraint. Every URL and RP
        /// lookup made by this instance goes through it, with buddiCode forwarded; a null buddiCode
        /// leaves the choice to the provider.
        /// </summary>
        private readonly BUDDIProvider provider = new BUDDIProvider();

        /// <summary>
        /// Getter for the Access Key Client object providing methods for managing Access keys.
        /// See <see cref="IAccessKeyServiceClient"/> for details.
        /// </summary>
        public IAccessKeyServiceClient AccessKeyClient => accessKeyClient.Value;

        /// <summary>
        /// Getter for the Alerting Client object
        /// See <see cref="IAlertingServiceClient"/> for details.
        /// </summary>
        public IAlertingServiceClient AlertingClient => alertingClient.Value;

        /// <summary>
        /// Getter for the Alerting Notification Client object
        /// See <see cref="IAlertingNotificationServiceClient"/> for details.
        /// </summary>
        public IAlertingNotificationServiceClient AlertingNotificationClient => alertingNotificationClient.Value;

        /// <summary>
        /// Getter for the Alerting Admin Client object
        /// See <see cref="IAlertingAdminServiceClient"/> for details.
        /// </summary>
        public IAlertingAdminServiceClient AlertingAdminClient => alertingAdminClient.Value;

        /// <summary>
        /// Getter for Checkout client
        /// </summary>
        public ICheckoutServiceClient CheckoutClient => checkoutClient.Value;

        /// <summary>
        /// Only GetCheckoutsWithPaging goes through this client, and the first access builds it.
        /// </summary>
        public ICheckoutServiceClientV2 CheckoutClientV2 => checkoutClientV2.Value;

        /// <summary>
        /// Getter for Application Settings client
        /// </summary>
        public IClientSettingsServiceClient ClientSettingsClient => clientSettingsClient.Value;

        /// <summary>
        /// Getter for Posting Client
        /// </summary>
        public IPostingServiceClient PostingClient => postingClient.Value;

        /// <summary>
        /// Getter for Location Client
        /// </summary>
        public ILocationServiceClient LocationClient => locationClient.Value;

        /// <summary>
        /// Getter for InfoService Client
        /// </summary>
        public ApiContracts.InfoService.IInfoService InfoClient => infoClient.Value;

        /// <summary>
        /// Getter for Reporting Client
        /// </summary>
        public IReportingServiceClient ReportingClient => reportingClient.Value;

        /// <summary>
        /// Getter for IndexManagement Client
        /// </summary>
        public IIndexManagementClient IndexManagementClient => indexManagementClient.Value;

        /// <summary>
        /// Getter for Log Processor Settings Client Client
        /// </summary>
        public ILogProcessorSettingsServiceClient LogProcessorSettingsClient => logProcessorSettingsClient.Value;

        /// <summary>
        /// Getter for Feature Log Processing Client
        /// </summary>
        public IFeatureLogsProcessingServiceClient FeatureLogProcessingClient => featureLogProcessingClient.Value;

        /// <summary>
        /// Getter for Data Export Client
        /// </summary>
        public IDataExportServiceClient DataExportClient => dataExportClient.Value;

        /// <summary>
        /// Constructs a ULAS service client with the mandatory information used to facilitate the communication with the
        /// ULAS services: The ultimate ID, under which the usage logging should occur and
        /// the SAML token used to communicate to the services.
        /// </summary>
        /// <param name="samlTokenBase64">The SAML token as access token.</param>
        /// <param name="buddiCode">The hard coded BUDDI code to be used in finding the service URL. (Used frequently for debugging)</param>
        public UlasClient(string samlTokenBase64, int? buddiCode = null, ILog logger = null, HttpClient client = null) : this(
           samlTokenBase64, TokenAuthScheme.SAML, buddiCode, logger, client) { }

        /// <summary>
        /// Constructs a ULAS service client 
        /// </summary>
        /// <param name="accessToken">Access token used in the Authorization header</param>
        /// <param name="authScheme">The scheme of the <paramref name="accessToken"/> (Saml, OpenIdConnect, etc.)</param>
        /// <param name="buddiCode">The hard coded BUDDI code to be used in finding the service URL. (Used frequently for debugging)</param>
        public UlasClient(string accessToken, TokenAuthScheme authScheme, int? buddiCode = null, ILog logger = null, HttpClient client = null)
        {
            // The fallback logger serves only the two construction messages below. The service
            // clients are handed logger exactly as passed in, which may be null.
            var actualLogger = logger ?? LogManager.GetLogger(GetType().Name);
            // A null token still produces a full set of service clients. Only the log message
            // differs, and the same AuthData is wrapped around the null token.
            if (accessToken != null)
            {
                actualLogger.Debug($"Initializing ULAS Client with {authScheme} token");
            }
            else
            {
                actualLogger.Debug("Initializing an unauthenticated ULAS Client");
            }

            // With a null client, no call reaches NetworkHelper, so whatever it already holds
            // stays in place.
            if (client != null)
            {
                NetworkHelper.SetClient(client);
            }

            // This one AuthData instance is captured by every factory below, so all service
            // clients of this UlasClient share the same token and scheme.
            var authData = new AuthData(accessToken, authScheme);
            // Each Lazy runs its factory on first access to the matching property, so the
            // provider.GetUrl lookups happen then and not here. A failing lookup or constructor
            // surfaces at the first call into that service, not when this object is built. With
            // the default Lazy mode, the factory runs at most once per instance even under
            // concurrent first access. If the factory throws, that exception is cached and
            // rethrown on every later access of the same property.
            accessKeyClient = new Lazy<IAccessKeyServiceClient>(() => new AccessKeyClient(provider.GetUrl("UsageLoggingServices.AccessKey.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.AccessKey.RP", buddiCode), logger));
            // Alerting, alerting notification and alerting admin all resolve the same Url and RP
            // keys. Changing the Alerting keys moves all three together.
            alertingClient = new Lazy<IAlertingServiceClient>(() => new AlertingClient(provider.GetUrl("UsageLoggingServices.Alerting.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.Alerting.RP", buddiCode), logger));
            alertingNotificationClient = new Lazy<IAlertingNotificationServiceClient>(() => new AlertingNotificationClient(provider.GetUrl("UsageLoggingServices.Alerting.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.Alerting.RP", buddiCode), logger));
            alertingAdminClient = new Lazy<IAlertingAdminServiceClient>(() => new AlertingAdminClient(provider.GetUrl("UsageLoggingServices.Alerting.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.Alerting.RP", buddiCode), logger));
            checkoutClient = new Lazy<ICheckoutServiceClient>(() => new CheckoutClient(provider.GetUrl("UsageLoggingServices.Checkout.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.Checkout.RP", buddiCode), logger));
            // V2 reads its own Checkout.V2 URL key but reuses the Checkout RP key, so both
            // checkout clients authenticate against the same relying party.
            checkoutClientV2 = new Lazy<ICheckoutServiceClientV2>(() => new CheckoutClientV2(provider.GetUrl("UsageLoggingServices.Checkout.V2.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.Checkout.RP", buddiCode), logger));
            clientSettingsClient = new Lazy<IClientSettingsServiceClient>(() => new ClientSettingsClient(provider.GetUrl("UsageLoggingServices.ClientSettings.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.ClientSettings.RP", buddiCode), logger));
            // The posting client is addressed through the RealtimeLogging keys, not a Posting key.
            postingClient = new Lazy<IPostingServiceClient>(() => new PostingClient(provider.GetUrl("UsageLoggingServices.RealtimeLogging.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.RealtimeLogging.RP", buddiCode), logger));
            locationClient = new Lazy<ILocationServiceClient>(() => new LocationClient(provider.GetUrl("UsageLoggingServices.Location.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.Location.RP", buddiCode), logger));
            infoClient = new Lazy<ApiContracts.InfoService.IInfoService>(() => new InfoClient(provider.GetUrl("UsageLoggingServices.Info.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.Info.RP", buddiCode), logger));
            reportingClient = new Lazy<IReportingServiceClient>(() => new ReportingClient(provider.GetUrl("UsageLoggingServices.Reporting.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.Reporting.RP", buddiCode), logger));
            indexManagementClient = new Lazy<IIndexManagementClient>(() => new IndexManagementClient(provider.GetUrl("UsageLoggingServices.IndexManagement.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.IndexManagement.RP", buddiCode), logger));
            dataExportClient = new Lazy<IDataExportServiceClient>(() => new DataExportClient(provider.GetUrl("UsageLoggingServices.DataExport.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.DataExport.RP", buddiCode), logger));
            logProcessorSettingsClient = new Lazy<ILogProcessorSettingsServiceClient>(() => new LogProcessorSettingsClient(provider.GetUrl("UsageLoggingServices.LogProcessorSettings.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.LogProcessorSettings.RP", buddiCode), logger));
            // The feature log processing client reads the FeatureLog keys.
            featureLogProcessingClient = new Lazy<IFeatureLogsProcessingServiceClient>(() => new FeatureLogProcessingClient(provider.GetUrl("UsageLoggingServices.FeatureLog.Url", buddiCode), authData, provider.GetUrl("UsageLoggingServices.FeatureLog.RP", buddiCode), logger));
        }

        /// <summary>
        /// Constructs a ULAS service client with the mandatory information used to facilitate the communication with the
        /// ULAS services: The ultimate ID, under which the usage logging should occur and
        /// the SAML token used to communicate to the services.
        /// </summary>
        public UlasClient(SecurityToken samlToken, int? buddiCode = null, ILog logger = null, HttpClient client = null)
        {
            var actualLogger = logger ?? LogManager.GetLogger(GetType().Name);
            if (samlToken != null)
            {
                actualLogger.Debug("Initializing ULAS client with SAML security token");
            }
            else
            {
                actualLogger.Debug("Initializing an unauthenticated ULAS Client");
            }

            if (client != null)
            {
                NetworkHelper.SetClient(client);
            }

            indexManagementClient = new Lazy<IIndexManagementClient>(() => new IndexManagementClient(provider.GetUrl("UsageLoggingServices.IndexManagement.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.IndexManagement.RP", buddiCode), logger));

            // This constructor hands the SecurityToken itself to each service client instead of an
            // AuthData. A null samlToken is passed on unchanged.
            accessKeyClient = new Lazy<IAccessKeyServiceClient>(() => new AccessKeyClient(provider.GetUrl("UsageLoggingServices.AccessKey.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.AccessKey.RP", buddiCode), logger));
            alertingClient = new Lazy<IAlertingServiceClient>(() => new AlertingClient(provider.GetUrl("UsageLoggingServices.Alerting.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.Alerting.RP", buddiCode), logger));
            alertingNotificationClient = new Lazy<IAlertingNotificationServiceClient>(() => new AlertingNotificationClient(provider.GetUrl("UsageLoggingServices.Alerting.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.Alerting.RP", buddiCode), logger));
            alertingAdminClient = new Lazy<IAlertingAdminServiceClient>(() => new AlertingAdminClient(provider.GetUrl("UsageLoggingServices.Alerting.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.Alerting.RP", buddiCode), logger));
            checkoutClient = new Lazy<ICheckoutServiceClient>(() => new CheckoutClient(provider.GetUrl("UsageLoggingServices.Checkout.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.Checkout.RP", buddiCode), logger));
            checkoutClientV2 = new Lazy<ICheckoutServiceClientV2>(() => new CheckoutClientV2(provider.GetUrl("UsageLoggingServices.Checkout.V2.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.Checkout.RP", buddiCode), logger));
            clientSettingsClient = new Lazy<IClientSettingsServiceClient>(() => new ClientSettingsClient(provider.GetUrl("UsageLoggingServices.ClientSettings.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.ClientSettings.RP", buddiCode), logger));
            postingClient = new Lazy<IPostingServiceClient>(() => new PostingClient(provider.GetUrl("UsageLoggingServices.RealtimeLogging.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.RealtimeLogging.RP", buddiCode), logger));
            locationClient = new Lazy<ILocationServiceClient>(() => new LocationClient(provider.GetUrl("UsageLoggingServices.Location.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.Location.RP", buddiCode), logger));
            infoClient = new Lazy<ApiContracts.InfoService.IInfoService>(() => new InfoClient(provider.GetUrl("UsageLoggingServices.Info.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.Info.RP", buddiCode), logger));
            reportingClient = new Lazy<IReportingServiceClient>(() => new ReportingClient(provider.GetUrl("UsageLoggingServices.Reporting.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.Reporting.RP", buddiCode), logger));
            indexManagementClient = new Lazy<IIndexManagementClient>(() => new IndexManagementClient(provider.GetUrl("UsageLoggingServices.IndexManagement.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.IndexManagement.RP", buddiCode), logger));
            dataExportClient = new Lazy<IDataExportServiceClient>(() => new DataExportClient(provider.GetUrl("UsageLoggingServices.DataExport.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.DataExport.RP", buddiCode), logger));
            logProcessorSettingsClient = new Lazy<ILogProcessorSettingsServiceClient>(() => new LogProcessorSettingsClient(provider.GetUrl("UsageLoggingServices.LogProcessorSettings.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.LogProcessorSettings.RP", buddiCode), logger));
            featureLogProcessingClient = new Lazy<IFeatureLogsProcessingServiceClient>(() => new FeatureLogProcessingClient(provider.GetUrl("UsageLoggingServices.FeatureLog.Url", buddiCode), samlToken, provider.GetUrl("UsageLoggingServices.FeatureLog.RP", buddiCode), logger));
        }

        /// <summary>
        /// Constructs a ULAS service client with no authorization token
        /// </summary>
        public UlasClient(ILog logger = null, HttpClient client = null) : this(null, TokenAuthScheme.SAML, null, logger, client) { }

        /// <summary>
        /// Constructs a ULAS service client with a default URL
        /// </summary>
        /// <param name="buddiCode">The hard coded BUDDI code to be used in finding the service URL. (Used frequently for debugging)</param>
        public UlasClient(int buddiCode, ILog logger = null, HttpClient client = null) : this(null, TokenAuthScheme.SAML, buddiCode, logger, client) { }

        /// <summary>
        /// Generates an access key for the ultimate ID and a specified country and scope.
        /// </summary>
        /// <param name="request">Access key request object which contains request parameters such as ultimateId, country, validity, and scope</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GenerateAccessKey(AccessKeyRequest request)
        {
            // The first call to any access key method builds the access key client. Later calls
            // reuse that same instance.
            return await AccessKeyClient.GenerateAccessKey(request);
        }

        /// <summary>
        /// Updates a given access key's longname and/or description.
        /// </summary>
        /// <param name="updateRequest">Access key update request object which contains request parameters such as key, longName, and description</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> UpdateAccessKey(AccessKeyUpdateRequest updateRequest)
        {
            return await AccessKeyClient.UpdateAccessKey(updateRequest);
        }

        /// <summary>
        /// Deletes an access key.
        /// Valid scopes: SelfOrDirect (All direct and self keys), DirectOnly (Direct + self with all child/country keys), or SelfOnly(only by the exact same access key).
        /// </summary>
        /// <param name="lookupRequest">Access Key lookup request object which contains request parameters such as accessKey and scope</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteAccessKey(AccessKeyLookupRequest lookupRequest)
        {
            return await AccessKeyClient.DeleteAccessKey(lookupRequest);
        }

        /// <summary>
        /// Deletes all the access keys for a given ultimateId and country.
        /// </summary>
        /// <param name="ultimateId">Ultimate ID for generating access key.</param>
        /// <param name="countryIso">country.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteAccessKeyForUltimate(long ultimateId, string countryIso)
        {
            return await AccessKeyClient.DeleteAccessKeyForUltimate(ultimateId, countryIso);
        }

        /// <summary>
        /// Gets an access key along with its validity information.
        /// Valid scopes: SelfOrDirect (All direct and self keys), DirectOnly (Direct + self with all child/country keys), or SelfOnly(only by the exact same access key).
        /// </summary>
        /// <param name="lookupRequest">Access Key lookup request object which contains request parameters such as accessKey and scope</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GetAccessKey(AccessKeyLookupRequest lookupRequest)
        {
            return await AccessKeyClient.GetAccessKey(lookupRequest);
        }

        /// <summary>
        /// Gets all the access keys and their validity for a given ultimateId and country.
        /// </summary>
        /// <param name="ultimateId">Ultimate Id</param>
        /// <param name="countryIso">country</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<List<AccessKeyDetailedResponse>, ApiResponseStatus>> GetAllAccessKeysForUltimate(long ultimateId, string countryIso)
        {
            return await AccessKeyClient.GetAllAccessKeysForUltimate(ultimateId, countryIso);
        }

		 /// <summary>
        /// Gets information from an access key (i.e ultimateId, country, productId)
        /// </summary>
        /// <param name="requestInfo">Access key info request object which contains the api name of the request and the access key</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<AccessKeyResponse, ApiResponseStatus>> GetInfoFromAccessKey(AccessKeyInfoRequest requestInfo)
        {
            return await AccessKeyClient.GetInfoFromAccessKey(requestInfo);
        }
		
		 /// <summary>
        ///Gets all the expired access keys for debugging.
        /// </summary>
        public async Task<ApiResponseResult<IEnumerable<AccessKeyDetailedResponse>, ApiResponseStatus>> GetExpiredAccessKeys(int skip = 0, int take = 0)
        {
            // skip and take are forwarded unchanged, including their defaults of 0.
            return await AccessKeyClient.GetExpiredAccessKeys(skip,take);
        }
		
		 /// <summary>
        ///Deleted all the expired access keys for debugging.
        /// </summary>
        public async Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteExpiredAccessKeys()
        {
            return await AccessKeyClient.DeleteExpiredAccessKeys();
        }
		
		 /// <summary>
        /// Returns response from a ping to verify service availability
        /// </summary>
        /// <returns>HttpResponseMessage with the reason for service unavailability and the details</returns>
        public HttpResponseMessage AccessKeyServicePing()
        {
            // Ping calls are synchronous and return the raw HttpResponseMessage, not an
            // ApiResponse wrapper.
            return AccessKeyClient.AccessKeyServicePing();
        }

        /// <summary>
        /// Sets the AlertingConfiguration for a given ultimateId and country
        /// </summary>
        /// <param name="ultimateId">Ultimate ID of the alerting configuration.</param>
        /// <param name="country">Country of the alerting configuration.</param>
        /// <param name="alertingConfig">Alerting configuration as a json string</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, AlertingConfiguration alertingConfig)
        {
            // The three SetAlertingConfiguration overloads narrow the scope step by step: country,
            // then product, then feature string. Each is forwarded to the admin client with the
            // same arguments.
            return await AlertingAdminClient.SetAlertingConfiguration(ultimateId, country, alertingConfig);
        }

        /// <summary>
        /// Sets the AlertingConfiguration for a given request URI.
        /// </summary>
        /// <param name="ultimateId">Ultimate ID of the alerting configuration.</param>
        /// <param name="country">Country of the alerting configuration.</param>
        /// <param name="productId">Product ID of the alerting configuration.</param>
        /// <param name="alertingConfig">Alerting configuration as a json string</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, int productId, AlertingConfiguration alertingConfig)
        {
            return await AlertingAdminClient.SetAlertingConfiguration(ultimateId, country, productId, alertingConfig);
        }

        /// <summary>
        /// Sets the AlertingConfiguration for a given request URI.
        /// </summary>
        /// <param name="ultimateId">Ultimate ID of the alerting configuration.</param>
        /// <param name="country">Country of the alerting configuration.</param>
        /// <param name="productId">Product ID of the alerting configuration.</param>
        /// <param name="featureString">Feature string of the alerting configuration.</param>
        /// <param name="alertingConfig">Alerting configuration as a json string</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> SetAlertingConfiguration(long ultimateId, string country, int productId, string featureString, AlertingConfiguration alertingConfig)
        {
            return await AlertingAdminClient.SetAlertingConfiguration(ultimateId, country, productId, featureString, alertingConfig);
        }

        /// <summary>
        /// Gets the AlertingConfiguration for a given ultimateId and country.
        /// </summary>
        /// <param name="ultimateId">Ultimate ID of the alerting configuration.</param>
        /// <param name="country">Country of the alerting configuration.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>>GetAlertingConfiguration(long ultimateId, string country)
        {
            return await AlertingAdminClient.GetAlertingConfiguration(ultimateId, country);
        }

        /// <summary>
        /// Gets the AlertingConfiguration for a given request URI.
        /// </summary>
        /// <param name="ultimateId">Ultimate ID of the alerting configuration.</param>
        /// <param name="country">Country of the alerting configuration.</param>
        /// <param name="productId">Product ID of the alerting configuration.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country, int productId)
        {
            return await AlertingAdminClient.GetAlertingConfiguration(ultimateId, country, productId);
        }

        /// <summary>
        /// Gets the AlertingConfiguration for a given request URI.
        /// </summary>
        /// <param name="ultimateId">Ultimate ID of the alerting configuration.</param>
        /// <param name="country">Country of the alerting configuration.</param>
        /// <param name="productId">Product ID of the alerting configuration.</param>
        /// <param name="featureString">Feature string of the alerting configuration.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<AlertingConfiguration, ApiResponseStatus>> GetAlertingConfiguration(long ultimateId, string country, int productId, string featureString)
        {
            return await AlertingAdminClient.GetAlertingConfiguration(ultimateId, country, productId, featureString);
        }

        /// <summary>
        /// Removes the AlertingConfiguration for a given ultimateId and country.
        /// </summary>
        /// <param name="ultimateId">Ultimate ID of the alerting configuration.</param>
        /// <param name="country">Country of the alerting configuration.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country)
        {
            return await AlertingAdminClient.RemoveAlertingConfiguration(ultimateId, country);
        }

        /// <summary>
        /// Removes the AlertingConfiguration for a given request URI.
        /// </summary>
        /// <param name="ultimateId">Ultimate ID of the alerting configuration.</param>
        /// <param name="country">Country of the alerting configuration.</param>
        /// <param name="productId">Product ID of the alerting configuration.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country, int productId)
        {
            return await AlertingAdminClient.RemoveAlertingConfiguration( ultimateId, country, productId);
        }

        /// <summary>
        /// Removes the AlertingConfiguration for a given request URI.
        /// </summary>
        /// <param name="ultimateId">Ultimate ID of the alerting configuration.</param>
        /// <param name="country">Country of the alerting configuration.</param>
        /// <param name="productId">Product ID of the alerting configuration.</param>
        /// <param name="featureString">Feature string of the alerting configuration.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> RemoveAlertingConfiguration(long ultimateId, string country, int productId, string featureString)
        {
            return await AlertingAdminClient.RemoveAlertingConfiguration(ultimateId, country, productId, featureString);
        }

		 /// <summary>
        /// Returns a CommonRedefinition serialized object representing the AvailableUsage to the caller of the API
		/// First validates the given access key, then filters the results by the access key scope. See <see cref="IAlertingServiceClient.GetAvailableUsageWithKeyAsync(string, long, int, string, string, string, string, string)"/>
        /// for a full description.
        /// </summary>
        /// <param name="accessKey">Valid, non-expired Access key for this api</param>
        /// <param name="ultId">Ultimate ID of the AvailableUsage configuration.</param>
        /// <param name="prdId">Product ID for the AvailableUsage configuration.</param>
        /// <param name="hId">Hardware Id of the caller of the AvailableUsage configuration of the current user of the AvailableUsage configuration.</param>
        /// <param name="country">Country value of the AvailableUsage configuration.</param>
        /// <param name="fstr">Feature String of the AvailableUsage configuration.</param>
        /// <param name="lng">Locale value for comma separated multi-language support.</param>
        /// <param name="remoteSid">Session ID uniquely identifying the activity on a client.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<AccessKeyResponse<AvailableUsageResponse>> GetAvailableUsageWithKeyAsync(string accessKey, long ultId, int prdId, string hId, string country, string fstr = null, string lng = null, string remoteSid = null)
        {
            // accessKey and remoteSid are passed straight through. Optional arguments left out
            // reach the alerting client as null.
            return await AlertingClient.GetAvailableUsageWithKeyAsync(accessKey, ultId, prdId, hId, country, fstr, lng, remoteSid);
        }


        /// <summary>
        /// Returns a CommonRedefinition serialized object representing the AvailableUsage to the caller of the API
        /// </summary>

        /// <param name="ultId">Ultimate ID of the AvailableUsage.</param>
        /// <param name="prdId">Product ID for the AvailableUsage.</param>
        /// <param name="hId">Hardware Id of the caller of the AvailableUsage.</param>
        /// <param name="country">Country value of the AvailableUsage.</param>
        /// <param name="fstr">Feature String of the AvailableUsage.</param>
        /// <param name="lng">Locale value for comma separated multi-language support.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<AvailableUsageResponse> GetAvailableUsageAsync(long ultId, int prdId, string hId, string country, string fstr = null, string lng = null)
        {
            return await AlertingClient.GetAvailableUsageAsync(ultId, prdId, hId, country, fstr, lng);
        }


        /// <summary>
        /// Returns a CommonRedefinition serialized object representing the Machine List for product and a feature string to the caller of the API
        /// </summary>
        /// <param name="ultId">Ultimate ID for the Machine List.</param>
        /// <param name="prdId">Product ID for the Machine List.</param>
        /// <param name="fstr">Feature String for the Machine List. Split by comma and filters results for any matching feature codes.</param>
        /// <param name="country">Country value of the Machine List</param>
        /// <param name="lng">Locale value for comma separated multi-language support.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<MachineListResponse> GetMachineListAsync(long ultId, int prdId, string fstr, string country, string lng = null)
        {
            return await AlertingClient.GetMachineListAsync(ultId, prdId, fstr, country, lng);
        }

        /// <summary>
        /// Returns a CommonRedefinition serialized object representing the Machine List to the caller of the API based on ultimateId
        /// </summary>
        /// <param name="ultimateId">Ultimate Id.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<MachineListResponse> GetMachineListByUltimateAsync(long ultimateId)
        {
            return await AlertingClient.GetMachineListByUltimateAsync(ultimateId);
        }


        /// <summary>
        /// Returns a CommonRedefinition serialized object representing the AvailableUsage by product Ids for a ultimate Id to the caller of the API
        /// </summary>
        /// <param name="ultimateId">Ultimate Id.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<AvailableUsageByUltimateResponse> GetAvailableUsageAsync(long ultimateId)
        {
            return await AlertingClient.GetAvailableUsageAsync(ultimateId);
        }

        /// <summary>
        /// Returns response from a ping to verify service availability
        /// </summary>
        /// <returns>HttpResponseMessage with the reason for service unavailability and the details</returns>
        public HttpResponseMessage AlertingServicePing()
        {
            return AlertingClient.AlertingServicePing();
        }

        /// <summary>
        /// Acknowledges ultimate hourly feature string overage alert with a request message
        /// The AlertingConfiguration objects are in JSON format, following the schemas as defined in the UsageLoggingServices
        /// </summary>
        /// <param name="request">AcknowledgeAlert request object which contains request parameters from end user</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<AcknowledgeAlertResponse> AcknowledgeOverageAlertAsync(AcknowledgeAlertRequest request)
        {
            // The overload without an access key returns the bare response. The keyed overload
            // below wraps it in AccessKeyResponse.
            return await AlertingNotificationClient.AcknowledgeOverageAlertAsync(request);
        }

        /// <summary>
        /// Acknowledges ultimate hourly feature string overage alert with a request message
        /// The AlertingConfiguration objects are in JSON format, following the schemas as defined in the UsageLoggingServices
        /// </summary>
        /// <param name="accessKey">Access key used to validate the request.</param>
        /// <param name="request">AcknowledgeAlert request object which contains request parameters from end user</param>
        /// <param name="remoteSid">Session ID uniquely identifying the activity on a client.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<AccessKeyResponse<AcknowledgeAlertResponse>> AcknowledgeOverageAlertAsync(string accessKey, AcknowledgeAlertRequest request, string remoteSid = null)
        {
            return await AlertingNotificationClient.AcknowledgeOverageAlertAsync(accessKey, request, remoteSid);
        }

        /// <summary>
        /// Allows to check back in a previously checked out license or feature
        /// The request is a <see cref="CheckinRequest"/> JSON object according to the defined schema
        /// </summary>
        /// <param name="request">Checkin request object which contains request parameters from end user</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> Checkin(CheckinRequest request)
        {
            return await CheckoutClient.Checkin(request);
        }

        /// <summary>
        /// Allows to check back in a feature while specifying the actual checkout date
        /// The request is a <see cref="CheckinOnBehalfOfRequest"/> JSON object according to the defined schema
        /// </summary>
        /// <param name="request">Checkin on behalf of request object which contains request parameters from end user</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> CheckinOnBehalfOf(CheckinOnBehalfOfRequest request)
        {
            return await CheckoutClient.CheckinOnBehalfOf(request);
        }

        /// <summary>
        /// Returns response from a ping to verify service availability
        /// </summary>
        /// <returns>HttpResponseMessage with the reason for service unavailability and the details</returns>
        public HttpResponseMessage CheckoutServicePing()
        {
            return CheckoutClient.CheckoutServicePing();
        }

        /// <summary>
        /// Allows to check out a feature.
        /// The request is a <see cref="CheckoutRequest"/> JSON object according to the defined schema
        /// </summary>
        /// <param name="request">Checkout request object which contains request parameters from end user</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<CheckoutResponse> Checkout(CheckoutRequest request)
        {
            return await CheckoutClient.Checkout(request);
        }

        /// <summary>
        /// Allows a user to check out a feature on behalf of someone else.
        /// The request is a <see cref="CheckoutOnBehalfOfRequest"/> JSON object according to the defined schema
        /// </summary>
        /// <param name="request">Checkout on Behalf of request which contains request parameters from end user</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<CheckoutResponse> CheckoutOnBehalfOf(CheckoutOnBehalfOfRequest request)
        {
            return await CheckoutClient.CheckoutOnBehalfOf(request);
        }

        /// <summary>
        /// Bulk Checkout the features mentioned in the request body
        /// The request is a <see cref="BulkCheckoutRequest"/>.
        /// </summary>
        /// <param name="request">Bulk Checkout request object which contains request parameters from end user</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure</exception>
        public async Task<BulkCheckoutResponse> BulkCheckout(BulkCheckoutRequest request)
        {
            return await CheckoutClient.BulkCheckout(request);
        }

        /// <summary>
        /// Get the bulk checkout job status
        /// </summary>
        ///<param name="ultimateId">Ultimate ID on which the bulk checkout was initiated</param>
        ///<param name="jobId">Job ID for a particular bulk checkout request</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure</exception>
        public async Task<BulkCheckoutStatusResponse> BulkCheckoutStatusByJob(long ultimateId, Guid jobId)
        {
            return await CheckoutClient.BulkCheckoutStatusByJob(ultimateId, jobId);
        }

        /// <summary>
        /// Get the Status of all of the bulk checkout jobs for a ultimate
        /// </summary>
        ///<param name="ultimateId">Ultimate ID on which the bulk checkout was initiated</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure</exception>
        public async Task<BulkCheckoutStatusResponse> BulkCheckoutStatus(long ultimateId)
        {
            return await CheckoutClient.BulkCheckoutStatus(ultimateId);
        }

        /// <summary>
        /// Deletes the bulk checkout job from the server storage
        /// </summary>
        ///<param name="ultimateId">Ultimate ID on which the bulk checkout was initiated</param>
        ///<param name="jobId">Job ID for a particular bulk checkout request</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure</exception>
        public async Task<bool> DeleteBulkCheckoutJob(long ultimateId, Guid jobId)
        {
            return await CheckoutClient.DeleteBulkCheckoutJob(ultimateId, jobId);
        }

        /// <summary>
        /// Gets all the checkouts for the requested ultimate ID sorted by the checkout time.
        /// </summary>
        /// <param name="ultimateId">The ultimate id.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<IEnumerable<CheckoutRecord>> GetCheckouts( long ultimateId )
        {
            return await CheckoutClient.GetCheckouts(ultimateId);
        }

        /// <summary>
        /// Gets all the checkouts for the requested ultimate ID with paging support
        /// </summary>
        /// <param name="ultimateId">The ultimate id</param>
        /// <param name="continuoustoken">If not null or empty, get the next page based on the provided continuous token (1 or above) , otherwise return the first page (default: "")</param>
        public async Task<PagingApiResultResponse<IEnumerable<CheckoutRecord>>> GetCheckoutsWithPaging(long ultimateId, string continuoustoken = "")
        {
            // The paged listing goes through the V2 client, while every other checkout call uses
            // CheckoutClient. An empty token requests the first page.
            return await CheckoutClientV2.GetCheckoutsWithPaging(ultimateId, continuoustoken);
        }

        /// <summary>
        /// Triggers the asynchronous export for the existing checkouts
        /// </summary>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<IEnumerable<string>> TriggerExport()
        {
            return await CheckoutClient.TriggerExport();
        }

        /// <summary>
        /// Cleans up the checkouts for the given ultimate
        /// </summary>
        /// <param name="ultimateId">The ultimate id</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> CleanupCheckouts(long ultimateId)
        {
            return await CheckoutClient.CleanupCheckouts(ultimateId);
        }

        /// <summary>
        /// Update or insert a single client setting using the HTTP PUT method
        /// </summary>
        /// <param name="settingName">The name of the setting</param>
        /// <param name="setting">The setting to set</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<SingleClientSettingResponse> AddOrUpdateClientSettingPut(string settingName, EditClientSettingRequest setting)
        {
            return await ClientSettingsClient.AddOrUpdateClientSettingPut(settingName, setting);
        }

        /// <summary>
        /// Update or insert a single client setting
        /// </summary>
        /// <param name="settingName">The name of the setting</param>
        /// <param name="setting">The setting to set</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<SingleClientSettingResponse> AddOrUpdateClientSetting(string settingName, EditClientSettingRequest setting)
        {
            return await ClientSettingsClient.AddOrUpdateClientSetting(settingName, setting);
        }

        /// <summary>
        /// Deletes a single client setting
        /// </summary>
        /// <param name="settingName">The name of the setting</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<SingleClientSettingResponse> DeleteClientSetting(string settingName)
        {
            return await ClientSettingsClient.DeleteClientSetting(settingName);
        }

        /// <summary>
        /// Gets all theapplication settings.
        /// </summary>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IEnumerable<ClientSettingResult>, ApiResponseStatus>> GetAllClientSettings()
        {
            return await ClientSettingsClient.GetAllClientSettings();
        }

        /// <summary>
        /// Gets a single application setting.
        /// </summary>
        /// <param name="settingName">The setting name</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<SingleClientSettingResponse> GetClientSetting(string settingName)
        {
            return await ClientSettingsClient.GetClientSetting(settingName);
        }

        /// <summary>
        /// Returns response from a ping to verify service availability
        /// </summary>
        /// <returns>HttpResponseMessage with the reason for service unavailability and the details</returns>
        public HttpResponseMessage ClientSettingsPing()
        {
            return ClientSettingsClient.ClientSettingsPing();
        }

        /// <summary>
        /// Returns a list of all features.
        /// </summary>
        /// <param name="continuoustoken">If not null or empty, get the next page based on the provided continuous token (1 or above) , otherwise return the first page (default: "")</param>
        public async Task<PagingApiResultResponse<List<FeatureIdsResponse>>> Features(string continuoustoken = "")
        {
            return await InfoClient.Features(continuoustoken);
        }

        /// <summary>
        /// Returns the features for a given id
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="continuoustoken">If not null or empty, get the next page based on the provided continuous token (1 or above) , otherwise return the first page (default: "")</param>
        public async Task<PagingApiResultResponse<List<FeatureIdsResponse>>> FeaturesById(string id, string continuoustoken = "")
        {
            return await InfoClient.FeaturesById(id, continuoustoken);
        }

        /// <summary>
        /// Returns a list of all valid Products
        /// </summary>
        /// <param name="continuoustoken">If not null or empty, get the next page based on the provided continuous token (1 or above) , otherwise return the first page (default: "")</param>

        public async Task<PagingApiResultResponse<List<ProductsTableResponse>>> Products(string continuoustoken = "")
        {
            return await InfoClient.Products(continuoustoken);
        }

        /// <summary>
        /// Returns the product name and the manufacturer id for a given product id
        /// </summary>
        /// <param name="id">The product id</param>
        /// <param name="continuoustoken">If not null or empty, get the next page based on the provided continuous token (1 or above) , otherwise return the first page (default: "")</param>
        public async Task<PagingApiResultResponse<List<ProductsTableResponse>>> ProductsById(string id, string continuoustoken = "")
        {
            return await InfoClient.ProductsById(id, continuoustoken);
        }

        /// <summary>
        /// Returns a list of all valid Feature Strings
        /// </summary>
        public async Task<PagingApiResultResponse<List<FeatureStringsResponse>>> FeatureStrings()
        {
            return await InfoClient.FeatureStrings();
        }

        /// <summary>
        /// Returns the feature string for a given product id
        /// </summary>
        /// <param name="productid">The product id</param>
        public async Task<PagingApiResultResponse<List<FeatureStringsResponse>>> FeatureStringsById(string productid)
        {
            return await InfoClient.FeatureStringsById(productid);
        }

        /// <summary>
        /// Returns the Adapter Installer settings information
        /// </summary>
        /// <param name="continuoustoken">If not null or empty, get the next page based on the provided continuous token (1 or above) , otherwise return the first page (default: "")</param>
        public async Task<PagingApiResultResponse<List<InstallProductDetailsResponse>>> AdapterInstallerSettings(string continuoustoken = "")
        {
            return await InfoClient.AdapterInstallerSettings(continuoustoken);
        }

        /// <summary>
        /// Returns the Adapter Installer settings information of the specified products
        /// </summary>
        /// <param name="products">The list of products for which the installer information is requested</param>
        public async Task<PagingApiResultResponse<List<InstallProductDetailsResponse>>> AdapterInstallerSettings(List<InstallProductDetailsRequest> products)
        {
            return await InfoClient.AdapterInstallerSettings(products);
        }

        /// <summary>
        /// Returns the Adapter Installer settings for a given product id
        /// </summary>
        /// <param name="productid">The product id</param>
        /// <param name="continuoustoken">If not null or empty, get the next page based on the provided continuous token (1 or above) , otherwise return the first page (default: "")</param>
        public async Task<PagingApiResultResponse<List<InstallProductDetailsResponse>>> AdapterInstallerSettingsById(string productid, string continuoustoken = "")
        {
            return await InfoClient.AdapterInstallerSettingsById(productid, continuoustoken);
        }

        /// <summary>
        /// Sets the Adapter Installer settings
        /// </summary>
        /// <param name="productid">The product id</param>
        /// <param name="products">The list of products for which the installer information should be updated</param>
        public async Task<PagingApiResultResponse<bool>> SetAdapterInstallerSettingsById(string productid, List<InstallProductDetailsResponse> products)
        {
            return await InfoClient.SetAdapterInstallerSettingsById(productid, products);
        }

        /// <summary>
        /// Deletes the Adapter Installer settings for the specified product id
        /// </summary>
        /// <param name="productid">The product id for which the installer information should be deleted</param>
        public async Task<PagingApiResultResponse<bool>> DeleteAdapterInstallerSettingsByProductId(string productid)
        {
            return await InfoClient.DeleteAdapterInstallerSettingsByProductId(productid);
        }

        /// <summary>
        /// Deletes the Adapter Installer settings for the specified code for the specified product id
        /// </summary>
        /// <param name="productid">The product id for which the installer information should be deleted</param>
        /// <param name="code">Code for the specified adapter.</param>
        public async Task<PagingApiResultResponse<bool>> DeleteAdapterInstallerSettingsByProductCode(string productid, string code)
        {
            return await InfoClient.DeleteAdapterInstallerSettingsByProductCode(productid, code);
        }

        /// <summary>
        /// Deletes the Adapter Installer settings for the specified code and version for the specified product id
        /// </summary>
        /// <param name="productid">The product id for which the installer information should be deleted</param>
        /// <param name="code">Code for the specified adapter</param>
        /// <param name="version">Version number of the specifed adapter</param>
        public async Task<PagingApiResultResponse<bool>> DeleteAdapterInstallerSettingsByProductCodeAndVersion(string productid, string code, string version)
        {
            return await InfoClient.DeleteAdapterInstallerSettingsByProductCodeAndVersion(productid, code, version);
        }

        /// <summary>
        /// Returns a list of all valid products for installation
        /// </summary>
        /// <param name="continuoustoken">If not null or empty, get the next page based on the provided continuous token (1 or above) , otherwise return the first page (default: "")</param>
        public async Task<PagingApiResultResponse<List<InstallProductDetailsResponse>>> AdapterInstallerSettingsProducts(string continuoustoken = "")
        {
            return await InfoClient.AdapterInstallerSettingsProducts(continuoustoken);
        }

        /// <summary>
        /// Posts one to many diagnostic Info call records to Ulas.
        /// </summary>
        /// <param name="activityInfo">ActivityInfo list to post to Ulas.</param>
        /// <exception cref="System.Net.WebException">A message indicating the post to Ulas was not successful.</exception>
        public async Task<bool> PostDiagnosticInfo(List<ActivityDiagnosticInfo> activityInfo)
        {
            return await InfoClient.PostDiagnosticInfo(activityInfo);
        }

        /// <summary>
        /// Fetches all the master child relationships for all the products
        /// </summary>
        public async Task<PagingApiResultResponse<List<MasterChildProductsTableResponse>>> MasterChildProductsTable()
        {
            return await InfoClient.MasterChildProductsTable();
        }

        /// <summary>
        /// This is a method to call IS_USER_ADMIN function defined in ORSIA database.
        /// </summary>
        /// <returns> True if IMS ID associated with the caller identity is oracle admin, false otherwise. </returns>
        public async Task<bool> IsUserAdmin()
        {
            return await InfoClient.IsUserAdmin();
        }

        /// <summary>
        /// Gets all the activation keys for a ultimate.
        /// </summary>
        /// <param name="ultimateId">The ultimate Id</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IEnumerable<ActivationKey>, ApiResponseStatus>> GetActivationKeysByUltimate(long ultimateId)
        {
            return await InfoClient.GetActivationKeysByUltimate(ultimateId);
        }

        /// <summary>
        /// ultimateId is a string here, while most other calls in this class take a long.
        /// </summary>
        public async Task<PagingApiResultResponse<string>> BestCountryByUltimate(string ultimateId)
        {
            return await InfoClient.BestCountryByUltimate(ultimateId);
        }

        /// <summary>
        /// Returns response from a ping to verify service availability
        /// </summary>
        /// <returns>HttpResponseMessage with the reason for service unavailability and the details</returns>
        public HttpResponseMessage  InfoServicePing()
        {
            return InfoClient.InfoServicePing();
        }

        /// <summary>
        /// Unlike the other service checks, this one is asynchronous.
        /// </summary>
        public async Task<HttpResponseMessage> ClusterHealthStatus()
        {
            return await InfoClient.ClusterHealthStatus();
        }

        /// <summary>
        /// Returns a LogPostingEndpoint serialized object representing the feature log location to the caller of the API.
        /// This method will find the log posting endpoint info for feature usage with the specified ultimate ID and localization.
        /// The product ID and Client ID parameters are also optionally required if specific constraints need to be applied.
        /// </summary>
        /// <param name="request">ConfirmFeatureLogPostingRequest request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogPostingConfirmationResponse> ConfirmFeatureLogPostingAsync(LogPostingConfirmationRequest request)
        {
            return await LocationClient.ConfirmFeatureLogPostingAsync(request);
        }

        /// <summary>
        /// Returns response from a ping to verify service availability
        /// </summary>
        /// <returns>HttpResponseMessage with the reason for service unavailability and the details</returns>
        public HttpResponseMessage LocationServicePing()
        {
            return LocationClient.LocationServicePing();
        }


        /// <summary>
        /// Returns a LogPostingEndpoint serialized object representing the usage log location to the caller of the API.
        /// This method will find the usage log posting endpoint info for the specified ultimate ID and localization.
        /// The product ID and Client ID parameters are also optionally required if specific constraints need to be applied.
        /// </summary>
        /// <param name="request">ConfirmUsageLogPosting request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogPostingConfirmationResponse> ConfirmUsageLogPostingAsync(LogPostingConfirmationRequest request)
        {
            return await LocationClient.ConfirmUsageLogPostingAsync(request);
        }

        /// <summary>
        /// Returns a LogPostingEndpointResponse serialized object representing the feature log location to the caller of the API.
        /// This method will find the feature log posting endpoint info for feature usage with the specified ultimate ID and localization.
        /// The product ID and Client ID parameters are also optionally required if specific constraints need to be applied.
        /// </summary>
        /// <param name="ultId">Ultimate ID of the user posting the log.</param>
        /// <param name="lng">Locale value for comma separated multi-language support.</param>
        /// <param name="prdId">Product ID of the product being logged into (optional).</param>
        /// <param name="clientId">Identification string uniquely identifying the product being logged (optional).</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogPostingEndpointResponse> GetFeatureLogLocationAsync(long ultId, string lng, int prdId = 0, string clientId = "")
        {
            // prdId 0 and an empty clientId are the defaults forwarded when no product or client
            // constraint is given.
            return await LocationClient.GetFeatureLogLocationAsync(ultId, lng, prdId, clientId);
        }

        /// <summary>
        /// Returns a LogPostingEndpoint serialized object representing the usage log location to the caller of the API.
        /// This method will find the usage log posting endpoint info for the specified ultimate ID and localization.
        /// The product ID and Client ID parameters are also optionally required if specific constraints need to be applied.
        /// </summary>
        /// <param name="ultId">Ultimate ID of the user posting the log.</param>
        /// <param name="lng">Locale value for comma separated multi-language support.</param>
        /// <param name="prdId">Product ID of the product being logged into (optional).</param>
        /// <param name="clientId">Identification string uniquely identifying the product being logged (optional).</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogPostingEndpointResponse> GetUsageLogLocationAsync(long ultId, string lng, int prdId = 0, string clientId = "")
        {
            return await LocationClient.GetUsageLogLocationAsync(ultId, lng, prdId, clientId);
        }

        /// <summary>
        /// Returns a CommonRedefinition serialized object representing the LogPosting for a usage log output to the caller of the API
        /// This method will post usage log activity. Server endpoint and ultimate pools are determined by the BUDDI url and ultimate ID
        /// parameters specified in the web.config.
        /// JSON object examples for the usage logging object are defined in the ApiContracts.Posting.PostingEntries class.
        /// </summary>
        /// <param name="logData">Usage log entry request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogPostingResponse> PostClientLogAsync(UsageLogEntry logData)
        {
            return await PostingClient.PostClientLogAsync(logData);
        }

        /// <summary>
        /// Returns a CommonRedefinition serialized object representing the LogPosting for an array of usage log output to the caller of the API
        /// This method will post usage log activities. Server endpoint and ultimate pools are determined by the BUDDI url and ultimate ID
        /// parameters specified in the web.config.
        /// JSON object examples for the usage logging object are defined in the ApiContracts.Posting.PostingEntries class.
        /// </summary>
        /// <param name="usageLogBatch">Usage log batch request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogPostingResponse> PostClientLogAsync(UsageLogEntry[] usageLogBatch)
        {
            return await PostingClient.PostClientLogAsync(usageLogBatch);
        }

        /// <summary>
        /// Returns a CommonRedefinition serialized object representing the LogPosting for a usage log output to the caller of the API
        /// This method will post usage log activity. Server endpoint and ultimate pools are determined by the BUDDI url and ultimate ID
        /// parameters specified in the web.config.
        /// JSON object examples for the usage logging object are defined in the ApiContracts.Posting.PostingEntries class endpoint.
        /// </summary>
        /// <param name="logData">Usage log entry request object</param>
        /// <param name="accessKey">Access key used to validate the posting.</param>
        /// <param name="remoteSid">Session ID uniquely identifying the activity on a client..</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<AccessKeyLogPostingResponse> PostClientLogAsync(UsageLogEntry logData, string accessKey, string remoteSid = null)
        {
            return await PostingClient.PostClientLogAsync(logData, accessKey, remoteSid);
        }

        /// <summary>
        /// Returns a CommonRedefinition serialized object representing the LogPosting for a feature log output to the caller of the API
        /// This method will post feature usage activity data. Server endpoint and ultimate pools are determined by the BUDDI url and ultimate ID
        /// parameters specified in the web.config.
        /// JSON object examples for the feature logging object are defined in the ApiContracts.Posting.PostingEntries class.
        /// </summary>
        /// <param name="featureUsageData">Feature usage data log entry request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogPostingResponse> TrackFeatureUsage(FeatureLogEntry[] featureUsageData)
        {
            return await PostingClient.TrackFeatureUsage(featureUsageData);
        }

        /// <summary>
        /// Returns a CommonRedefinition serialized object representing the LogPosting for a feature log output to the caller of the API
        /// This method will post feature usage activity data. Server endpoint and ultimate pools are determined by the BUDDI url and ultimate ID
        /// parameters specified in the web.config.
        /// JSON object examples for the feature logging object are defined in the ApiContracts.Posting.PostingEntries class.
        /// </summary>
        /// <param name="featureUsageData">Feature usage data log entry request object</param>
        /// <param name="accessKey">Access key used to validate the posting.</param>
        /// <param name="remoteSid">Session ID uniquely identifying the activity on a client..</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<AccessKeyLogPostingResponse> TrackFeatureUsage(FeatureLogEntry[] featureUsageData, string accessKey, string remoteSid = null)
        {
            return await PostingClient.TrackFeatureUsage(featureUsageData, accessKey, remoteSid);
        }
        /// <summary>
        /// Returns response from a ping to verify service availability
        /// </summary>
        /// <returns>HttpResponseMessage with the reason for service unavailability and the details</returns>
        public HttpResponseMessage PostingServicePing(bool useHead = true)
        {
            // useHead is only for backward compatibility
            return PostingClient.PostingServicePing(true);
        }

        /// <summary>
        /// Clears terminated machine from concurrent usage set.
        /// </summary>
        /// <param name="ultimateId">Ultimate Id.</param>
        /// <param name="country">Country.</param>
        /// <param name="productId">Product Id.</param>
        /// <param name="machineName">Machine name.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> StopMachineUsage(long ultimateId, string country, int productId, string machineName)
        {
            return await PostingClient.StopMachineUsage(ultimateId, country, productId, machineName);
        }

        /// <summary>
        /// Clears terminated machine from concurrent usage set.
        /// </summary>
        /// <param name="ultimateId">Ultimate Id.</param>
        /// <param name="country">Country.</param>
        /// <param name="productId">Product Id.</param>
        /// <param name="featureString">Feature string.</param>
        /// <param name="machineName">Machine name.</param>
        public async Task<ApiResponse> StopMachineUsage(long ultimateId, string country, int productId, string featureString, string machineName)
        {
            return await PostingClient.StopMachineUsage(ultimateId, country, productId, featureString, machineName);
        }

        /// <summary>
        /// Gets all the machines information for an Ultimate Id
        /// </summary>
        public async Task<ApiResponseResult<IList<ConcurrentMachineRecordResponse>, ApiResponseStatus>> GetMachinesForUltimate(long ultimateId)
        {
            return await PostingClient.GetMachinesForUltimate(ultimateId);
        }

        /// <summary>
        /// Gets the keys (feature string.country code) for a given ultimateId in cache
        /// </summary>
        /// <param name="ultimateId">Ultimate Id</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IEnumerable<string>, ApiResponseStatus>> GetMachineKeysForUltimate(long ultimateId)
        {
            return await PostingClient.GetMachineKeysForUltimate(ultimateId);
        }

        /// <summary>
        /// Gets the details of the machines for a given set of keys
        /// </summary>
        /// <param name="key">Key to have key specific list in cache</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<ConcurrentMachineList, ApiResponseStatus>> GetMachinesByKey(string key)
        {
            return await PostingClient.GetMachinesByKey(key);
        }

        /// <summary>
        /// Gets the details of the machines for a given set of keys
        /// </summary>
        /// <param name="keys">Keys to look into in cache</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<ConcurrentMachineListWithKey[], ApiResponseStatus>> GetMachinesByMultipleKeys(string[] keys)
        {
            return await PostingClient.GetMachinesByMultipleKeys(keys);
        }


        /// <summary>
        /// Retrieves the maximum number of seats activated for the Ultimate and occurred over a given period of time for all the products available in the current year.
        /// </summary>
        /// <param name="ultimateId">The Ultimate Id. NOTE: For iTwin, the passed in <paramref name="ultimateId"/> should be an Ultimate ID under the same parent as the desired Ultimate ID.</param>
        /// <param name="countryIso">The country</param>
        /// <param name="startDate">The start date of the period the peak usage period should fall into. Must be greater than or equal to startDate .</param>
        /// <param name="endDate">The end date of the period the peak usage period should fall into. Must be less than or equal to endDate.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ReportingResponse<PeakUsageProductSummaryResponse>> GetPeakUsageProductSummaryAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate)
        {
            return await ReportingClient.GetPeakUsageProductSummaryAsync(ultimateId, countryIso, startDate, endDate);
        }


        /// <summary>
        /// Retrieves the maximum number of seats activated for the Ultimate(s) in <paramref name="ultimateId"/> during a given date range, data retrieved per hour when done.
        /// The following cases can limit the numbers of seats that would be returned:
        /// <para>1- In case the specified date range spans multiple calendar years, the product bundles returned will be associated with their peak usage from January of the start date year till the end date.</para>
        /// <para>2- In case some product(s) in a bundle have usage that is less than another product, the product with less usage will be filtered out.</para>
        /// </summary>
        /// <param name="ultimateId">The Ultimate Id. NOTE: For iTwin, the passed in <paramref name="ultimateId"/> should be an Ultimate ID under the same parent as the desired Ultimate ID.</param>
        /// <param name="countryIso">The country</param>
        /// <param name="startDate">The start date of the period the peak usage period should fall into. Must be greater than or equal to startDate .</param>
        /// <param name="endDate">The end date of the period the peak usage period should fall into. Must be less than or equal to endDate.</param>
        /// <param name="top">Return only top n number of records. Specify -1 to disable it.</param>
        /// <param name="skip">Skip n number of records. Specify -1 to disable it.</param>
        /// <param name="orderby">Table columns to order by query results. If desc is not specified, defaults to ascending order.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ReportingResponse<PeakUsageResponse>> GetPeakUsageDataAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate, int top = -1, int skip = -1, string orderby = null)
        {
            // top and skip default to -1, which the parameter docs describe as disabling the
            // limit. orderby defaults to null.
            return await ReportingClient.GetPeakUsageDataAsync(ultimateId, countryIso, startDate, endDate, top, skip, orderby);
        }


        /// <summary>
        /// Retrieves the maximum number of seats activated for the Ultimate(s) in <paramref name="ultimateId"/> during a given date range, data retrieved per hour when done. The data can be filtered by the <paramref name="productId"/>.
        /// The following cases can limit the numbers of seats that would be returned:
        /// <para>1- In case the specified date range spans multiple calendar years, the product bundles returned will be associated with their peak usage from January of the start date year till the end date.</para>
        /// <para>2- In case some product(s) in a bundle have usage that is less than another product, the product with less usage will be filtered out.</para>
        /// </summary>
        /// <param name="ultimateId">The Ultimate Id. NOTE: For iTwin, the passed in <paramref name="ultimateId"/> should be an Ultimate ID under the same parent as the desired Ultimate ID.</param>
        /// <param name="countryIso">The country</param>
        /// <param name="startDate">The start date of the period the peak usage period should fall into. Must be greater than or equal to startDate .</param>
        /// <param name="endDate">The end date of the period the peak usage period should fall into. Must be less than or equal to endDate.</param>
        /// <param name="productId">Product ID that can only be returned.</param>
        /// <param name="top">Return only top n number of records. Specify -1 to disable it.</param>
        /// <param name="skip">Skip n number of records. Specify -1 to disable it.</param>
        /// <param name="orderby">Table columns to order by query results. If desc is not specified, defaults to ascending order.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ReportingResponse<PeakUsageResponse>> GetPeakUsageDataByProductAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate, int productId, int top = -1, int skip = -1, string orderby = null)
        {
            return await ReportingClient.GetPeakUsageDataByProductAsync(ultimateId, countryIso, startDate, endDate, productId, top, skip, orderby);
        }


        /// <summary>
        /// Retrieves the maximum number of seats activated for the Ultimate(s) in <paramref name="ultimateId"/> during a given date range, data retrieved per hour when done. The data can be filtered by a specific feature.
        /// The following cases would considered ince the specific feature is specified:
        /// <para>1- If the feature string is specified even by only one product among the product bundle, this will not be filtered out in the product bundle result returned.</para>
        /// </summary>
        /// <param name="ultimateId">The Ultimate Id. NOTE: For iTwin, the passed in <paramref name="ultimateId"/> should be an Ultimate ID under the same parent as the desired Ultimate ID.</param>
        /// <param name="countryIso">The country</param>
        /// <param name="startDate">The start date of the period the peak usage period should fall into. Must be greater than or equal to startDate .</param>
        /// <param name="endDate">The end date of the period the peak usage period should fall into. Must be less than or equal to endDate.</param>
        /// <param name="productId">Product ID that can only be returned.</param>
        /// <param name="featureString">The feature string to filter results by.</param>
        /// <param name="top">Return only top n number of records. Specify -1 to disable it.</param>
        /// <param name="skip">Skip n number of records. Specify -1 to disable it.</param>
        /// <param name="orderby">Table columns to order by query results. If desc is not specified, defaults to ascending order.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ReportingResponse<PeakUsageResponse>> GetPeakUsageDataByFeatureAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate, int productId, string featureString, int top = -1, int skip = -1, string orderby = null)
        {
            return await ReportingClient.GetPeakUsageDataByFeatureAsync(ultimateId, countryIso, startDate, endDate, productId, featureString, top, skip, orderby);
        }


        /// <summary>
        /// Retrieves the maximum number of seats activated for the Ultimate(s) in <paramref name="ultimateId"/> during a given date range, data retrieved per hour when done.
        /// </summary>
        /// <param name="ultimateId">The Ultimate Id. NOTE: For iTwin, the passed in <paramref name="ultimateId"/> should be an Ultimate ID under the same parent as the desired Ultimate ID.</param>
        /// <param name="countryIso">The country</param>
        /// <param name="startDate">The start date of the period the peak usage period should fall into. Must be greater than or equal to startDate .</param>
        /// <param name="endDate">The end date of the period the peak usage period should fall into. Must be less than or equal to endDate.</param>
        /// <param name="top">Return only top n number of records. Specify -1 to disable it.</param>
        /// <param name="skip">Skip n number of records. Specify -1 to disable it.</param>
        /// <param name="orderby">Table columns to order by query results. If desc is not specified, defaults to ascending order.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ReportingResponse<HourlyUsageResponse>> GetHourlyUsageAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate, int top = -1, int skip = -1, string orderby = null)
        {
            return await ReportingClient.GetHourlyUsageAsync(ultimateId, countryIso, startDate, endDate, top, skip, orderby);
        }


        /// <summary>
        /// Retrieves the maximum number of seats activated for the Ultimate(s) in <paramref name="ultimateId"/> during a given date range, data retrieved per hour when done.The data can be filtered by the <paramref name="productId"/>.
        /// </summary>
        /// <param name="ultimateId">The Ultimate Id. NOTE: For iTwin, the passed in <paramref name="ultimateId"/> should be an Ultimate ID under the same parent as the desired Ultimate ID.</param>
        /// <param name="countryIso">The country</param>
        /// <param name="startDate">The start date of the period the peak usage period should fall into. Must be greater than or equal to startDate .</param>
        /// <param name="endDate">The end date of the period the peak usage period should fall into. Must be less than or equal to endDate.</param>
        /// <param name="productId">Product ID that can only be returned.</param>
        /// <param name="top">Return only top n number of records. Specify -1 to disable it.</param>
        /// <param name="skip">Skip n number of records. Specify -1 to disable it.</param>
        /// <param name="orderby">Table columns to order by query results. If desc is not specified, defaults to ascending order.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ReportingResponse<HourlyUsageResponse>> GetHourlyUsageByProductAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate, int productId, int top = -1, int skip = -1, string orderby = null)
        {
            return await ReportingClient.GetHourlyUsageByProductAsync(ultimateId, countryIso, startDate, endDate, productId, top, skip, orderby);
        }


        /// <summary>
        /// Retrieves the maximum number of seats activated for the Ultimate(s) in <paramref name="ultimateId"/> during a given date range, data retrieved per hour when done. The data can be filtered by a specific feature.
        /// </summary>
        /// <param name="ultimateId">The Ultimate Id. NOTE: For iTwin, the passed in <paramref name="ultimateId"/> should be an Ultimate ID under the same parent as the desired Ultimate ID.</param>
        /// <param name="countryIso">The country</param>
        /// <param name="startDate">The start date of the period the peak usage period should fall into. Must be greater than or equal to startDate .</param>
        /// <param name="endDate">The end date of the period the peak usage period should fall into. Must be less than or equal to endDate.</param>
        /// <param name="productId">Product ID that can only be returned.</param>
        /// <param name="featureString">The feature string to filter results by.</param>
        /// <param name="top">Return only top n number of records. Specify -1 to disable it.</param>
        /// <param name="skip">Skip n number of records. Specify -1 to disable it.</param>
        /// <param name="orderby">Table columns to order by query results. If desc is not specified, defaults to ascending order.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ReportingResponse<HourlyUsageResponse>> GetHourlyUsageByFeatureAsync(long ultimateId, string countryIso, DateTime startDate, DateTime endDate, int productId, string featureString, int top = -1, int skip = -1, string orderby = null)
        {
            return await ReportingClient.GetHourlyUsageByFeatureAsync(ultimateId, countryIso, startDate, endDate, productId, featureString, top, skip, orderby);
        }


        /// <summary>
        /// Retrieves the number of connected users for the Ultimate(s) in subscriptionId.
        /// </summary>
        /// <param name="ultimateId">The Ultimate Id. NOTE: For iTwin, the passed in <paramref name="ultimateId"/> should be an Ultimate ID under the same parent as the desired Ultimate ID.</param>
        /// <param name="top">Return only top n number of records. Specify -1 to disable it.</param>
        /// <param name="skip">Skip n number of records. Specify -1 to disable it.</param>
        /// <param name="orderby">Table columns to order by query results. If desc is not specified, defaults to ascending order.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ReportingResponse<ConnectedUserSummaryResponse>> GetConnectedUserSummaryAsync(long ultimateId, int top = -1, int skip = -1, string orderby = null)
        {
            return await ReportingClient.GetConnectedUserSummaryAsync(ultimateId, top, skip, orderby);
        }


        /// <summary>
        /// Retrieves the number of connected users for the specified ultimate ID and country.
        /// </summary>
        /// <param name="ultimateId">The Ultimate Id. NOTE: For iTwin, the passed in <paramref name="ultimateId"/> should be an Ultimate ID under the same parent as the desired Ultimate ID.</param>
        /// <param name="countryIso">The country.</param>
        /// <param name="top">Return only top n number of records. Specify -1 to disable it.</param>
        /// <param name="skip">Skip n number of records. Specify -1 to disable it.</param>
        /// <param name="orderby">Table columns to order by query results. If desc is not specified, defaults to ascending order.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ReportingResponse<ConnectedUserDetailsResponse>> GetConnectedUserDetailsAsync(long ultimateId, string countryIso, int top = -1, int skip = -1, string orderby = null)
        {
            return await ReportingClient.GetConnectedUserDetailsAsync(ultimateId, countryIso, top, skip, orderby);
        }

        /// <summary>
        /// Retrieves the contract headers by searching on ultimateId, parentUltimateId, contractNumber, applicationNumber, partyName, customerNumber value against full text index
        /// </summary>
        /// <param name="searchCriteria">Search criteria should have prefix. Ex : contractNumber:"ABC12"</param>
        /// <param name="top">(Optional) Number of records to fetch</param>
        /// <param name="skip">(Optional) Number of records to be skipped for pagination</param>
        /// <param name="orderby">(Optional) Table columns to order by query results. If desc is not specified, defaults to ascending order.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ReportingResponse<ContractHeadersResponse>> GetContractHeadersAsync(string searchCriteria, int top = -1, int skip = -1, string orderby = null)
        {
            return await ReportingClient.GetContractHeadersAsync(searchCriteria, top, skip, orderby);
        }

        /// <summary>
        /// Retrieves the contract headers by searching on ultimateId, parentUltimateId, contractNumber, applicationNumber, partyName, customerNumber value against full text index's Suggestion and Autocomplete.
        /// </summary>
        /// <param name="suggestion">Suggestion keyword.</param>
        /// <param name="top">(Optional)Number of records you want to fetch , maximum represents 100.</param>
        public async Task<ApiResponseResult<IEnumerable<ContractHeadersResponse>, ApiResponseStatus>> GetContractHeadersSuggestAsync(string suggestion, int top = 100)
        {
            // top defaults to 100 and is forwarded unchanged.
            return await ReportingClient.GetContractHeadersSuggestAsync(suggestion, top);
        }

        /// <summary>
        /// An action to retrieve user's achievements for their programs
        /// </summary>
        /// <param name="programId">ID representing the program/campaign</param>
        /// <param name="imsId">User identifier from ims.login.id</param>
        public async Task<UsageRewardsResponse<string>> UserAchievements(int programId, string imsId)
        {
            return await ReportingClient.UserAchievements(programId, imsId);
        }

        /// <summary>
        /// A method for getting user rank data
        /// </summary>
        /// <param name="programId">ID representing the program/campaign</param>
        /// <param name="imsId">User identifier</param>
        public async Task<UsageRewardsResponse<UserRankData>> UserRankData(int programId, string imsId)
        {
            return await ReportingClient.UserRankData(programId, imsId);
        }

        /// <summary>
        /// Gets all the ranking data based on the users within the specified ultimate
        /// </summary>
        /// <param name="programId">ID representing the program/campaign</param>
        /// <param name="ultimateId">The ultimate Id</param>
        public async Task<UsageRewardsResponse<UserRankData>> OrgRankings(int programId, string ultimateId)
        {
            return await ReportingClient.OrgRankings(programId, ultimateId);
        }

        /// <summary>
        /// Returns response from a ping to verify service availability
        /// </summary>
        /// <returns>HttpResponseMessage with the reason for service unavailability and the details</returns>
        public HttpResponseMessage ReportingServicePing()
        {
            return ReportingClient.ReportingServicePing();
        }

        /// <summary>
        /// An action to run indexer and return the response.
        /// </summary>
        /// <param name="indexerName">The indexer name</param>
        public async Task<HttpResponseMessage> RunIndexer(string indexerName)
        {
            return await IndexManagementClient.RunIndexer(indexerName);
        }

        /// <summary>
        /// An action to get index statistics.
        /// </summary>
        /// <param name="indexName">The index name</param>
        public async Task<IndexStatistics> GetIndexStatistics(string indexName)
        {
            return await IndexManagementClient.GetIndexStatistics(indexName);
        }

        /// <summary>
        /// An action to get indexer statistics.
        /// </summary>
        /// <param name="indexerName">The indexer name</param>
        /// <param name="maxExecutionHistories">Maximum number of execution histories to return</param>
        public async Task<IndexerExecutionInfoResult> GetIndexerStatistics(string indexerName, int maxExecutionHistories = 10)
        {
            // Ten execution histories are requested when the caller gives no maximum.
            return await IndexManagementClient.GetIndexerStatistics(indexerName, maxExecutionHistories);
        }

        /// <summary>
        /// Returns response from a ping to verify service availability
        /// </summary>
        /// <returns>HttpResponseMessage with the reason for service unavailability and the details</returns>
        public HttpResponseMessage IndexManagementServicePing()
        {
            return IndexManagementClient.IndexManagementServicePing();
        }

        /// <summary>
        /// This method adds the data export job in SQL database.
        /// </summary>
        /// <param name="request">InitiateExportJob request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<InitiateDataExportResponse> InitiateExportJobAsync(InitiateDataExportRequest request)
        {
            return await DataExportClient.InitiateExportJobAsync(request);
        }

        /// <summary>
        /// This method validates the download key and returns the download URL if user is authorized to download the file. 
        /// </summary>
        /// <param name="request">DownloadKeyRequest request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<DownloadKeyResponse> GetJobDownloadKey(DownloadKeyRequest request)
        {
            return await DataExportClient.GetJobDownloadKey(request);
        }

        /// <summary>
        /// This method gets all the jobs from the job history table. 
        /// </summary>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetAllJobsAsync()
        {
            return await DataExportClient.GetAllJobsAsync();
        }

        /// <summary>
        /// This method gets the status of particular job.
        /// </summary>
        /// <param name="jobId">The job identifier</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobAsync(Guid jobId)
        {
            return await DataExportClient.GetJobAsync(jobId);
        }

        /// <summary>
        /// This method gets list of job created by a ultimate ID. 
        /// </summary>
        /// <param name="ultimateId">The ultimate identifier</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobsAsync(long ultimateId)
        {
            return await DataExportClient.GetJobsAsync(ultimateId);
        }

        /// <summary>
        /// This method gets list of job by the specified job status. 
        /// </summary>
        /// <param name="jobStatus">The job status</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> GetJobsAsync(string jobStatus)
        {
            // This overload and the one taking a long ultimate ID share a name and differ only by
            // parameter type. A call's argument type decides which kind of filter is sent.
            return await DataExportClient.GetJobsAsync(jobStatus);
        }

        /// <summary>
        /// An action to delete the job and return remaining job details. 
        /// </summary>
        /// <param name="jobId">The job identifier</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> DeleteJobAsync(Guid jobId)
        {
            return await DataExportClient.DeleteJobAsync(jobId);
        }

        /// <summary>
        /// An action to delete all jobs created by a ultimate and return remaining job details. 
        /// </summary>
        /// <param name="ultimateId">The ultimate identifier</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> DeleteJobsAsync(long ultimateId)
        {
            return await DataExportClient.DeleteJobsAsync(ultimateId);
        }

        /// <summary>
        /// An action to delete all jobs by specified job status and return remaining job details. 
        /// </summary>
        /// <param name="jobStatus">The job status</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IList<DataExportJob>, ApiResponseStatus>> DeleteJobsAsync(string jobStatus)
        {
            // The string overload deletes jobs by status, while the long overload above deletes
            // them by ultimate.
            return await DataExportClient.DeleteJobsAsync(jobStatus);
        }

        /// <summary>
        /// Returns response from a ping to verify service availability
        /// </summary>
        /// <returns>HttpResponseMessage with the reason for service unavailability and the details</returns>
        public HttpResponseMessage DataExportServicePing()
        {
            return DataExportClient.DataExportServicePing();
        }

        /// <summary>
        /// An action to mark export job state to completed.
        /// </summary>
        /// <param name="jobId">The identifier for the job</param>
        public async Task<ApiResponseResult<bool, ApiResponseStatus>> ExportJobCompleteCallback(Guid jobId)
        {
            return await DataExportClient.ExportJobCompleteCallback(jobId);
        }

        /// <summary>
        /// This method initiates the reprocessing job on the specified raw logs file(s) from the array of start times, end times, and machine names. The results will be outputted to features_processing blob storage container.
        /// NOTE : The raw logs file size recommended to be in megabytes.
        /// LOG processing extraction creates only intervals.
        /// </summary>
        /// <param name="request">LogProcessorReprocess request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogProcessorReprocessResponse> ExtractionAsync(LogProcessorReprocessRequest request)
        {
            return await LogProcessorSettingsClient.ExtractionAsync(request);
        }

        /// <summary>
        /// This method initiates the reprocessing job on the specified raw logs file(s) from the array of start times, end times, and machine names. The result will be outputted to features_processing blob storage container.
        /// NOTE : The raw logs file size recommended to be in megabytes.
        /// Interval explosion will calculate fpu start times and end times for each loic log record.
        /// </summary>
        /// <param name="request">LogProcessorReprocess request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogProcessorReprocessResponse> IntervalExplosionAsync(LogProcessorReprocessRequest request)
        {
            return await LogProcessorSettingsClient.IntervalExplosionAsync(request);
        }

        /// <summary>
        /// This method initiates the final processing job to produce the validated output for both _featurelog and _usagelog folders to respective out_usagelog and out_featurelog containers. 
        /// NOTE : The raw logs file size recommended to be in megabytes.
        /// </summary>
        /// <param name="request">LogProcessorReprocess request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogProcessorReprocessResponse> CreateUsageOutputAsync(LogProcessorReprocessRequest request)
        {
            return await LogProcessorSettingsClient.CreateUsageOutputAsync(request);
        }

        /// <summary>
        /// Retrieve the job state with specific job ID.
        /// </summary>
        /// <param name="jobID">The job ID</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogProcessorJobStateResponse> GetJobStateAsync(Guid jobID)
        {
            return await LogProcessorSettingsClient.GetJobStateAsync(jobID);
        }

        /// <summary>
        /// Retrieve the job result with specific job ID. If the job is not completed, will return specific error message.
        /// </summary>
        /// <param name="jobID">The job ID</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogProcessorJobResultResponse> GetJobResultAsync(Guid jobID)
        {
            return await LogProcessorSettingsClient.GetJobResultAsync(jobID);
        }

        /// <summary>
        /// Cancel the running job with specific job ID.
        /// </summary>
        /// <param name="jobID">The job ID</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> CancelJobAsync(Guid jobID)
        {
            return await LogProcessorSettingsClient.CancelJobAsync(jobID);
        }

        /// <summary>
        /// Retrieve all jobs that is still running.
        /// </summary>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IList<LogProcessorJobInfo>, ApiResponseStatus>> GetRunningJobsAsync()
        {
            return await LogProcessorSettingsClient.GetRunningJobsAsync();
        }

        /// <summary>
        /// Retrieve all recently completed jobs.
        /// </summary>
        /// <param name="top">Numer records of the jobs</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IList<LogProcessorJobInfo>, ApiResponseStatus>> GetTopCompletedJobsAsync(int top)
        {
            // top has no default here, so the caller always chooses how many completed jobs to
            // request.
            return await LogProcessorSettingsClient.GetTopCompletedJobsAsync(top);
        }

        /// <summary>
        /// This method copies the file from specified source URI and adds to the specified destination URI.
        /// NOTE : This method should hit upload_failed blob container.
        /// NOTE : The raw logs file size recommended to be in megabytes otherwise the large file will get split into multiple log files.
        /// NOTE : The file name should be a GUID + _featurelog.ulp or GUID + _usagelog.ulp
        /// </summary>
        /// <param name="request">LogProcessorUpload request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> ReprocessAddFileAsync(LogProcessorUploadRequest request)
        {
            return await LogProcessorSettingsClient.ReprocessAddFileAsync(request);
        }


        /// <summary>
        /// This method renames the raw log file that exists in blob storage container.
        /// </summary>
        /// <param name="request">LogProcessorRenamePath request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponse> ReprocessRenamePathAsync(LogProcessorRenameRequest request)
        {
            return await LogProcessorSettingsClient.ReprocessRenamePathAsync(request);
        }


        /// <summary>
        /// This method deletes all the files specify in the set of source URI(s) blob storage container.
        /// NOTE : The specified source URI(s) should have the file. If not, will return 500.
        /// </summary>
        /// <param name="request">LogProcessorDelete request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IList<LogProcessorFileMoveStatus>, ApiResponseStatus>> ReprocessDeleteAsync(LogProcessorDeleteRequest request)
        {
            return await LogProcessorSettingsClient.ReprocessDeleteAsync(request);
        }


        /// <summary>
        /// This method retrieves the all the file names for a given directory path.
        /// </summary>
        /// <param name="request">LogProcessorFileNames request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<ApiResponseResult<IList<string>, ApiResponseStatus>> ReprocessFileNamesAsync(LogProcessorFileNamesRequest request)
        {
            return await LogProcessorSettingsClient.ReprocessFileNamesAsync(request);
        }

        /// <summary>
        /// Returns response from a ping to verify service availability
        /// </summary>
        /// <returns>HttpResponseMessage with the reason for service unavailability and the details</returns>
        public HttpResponseMessage LogProcessorSettingsPing()
        {
            return LogProcessorSettingsClient.LogProcessorSettingsPing();
        }

        /// <summary>
        /// This method initiates the reprocessing job on the specified processed file(s) from the array of start times, end times, and machine names. The results will be outputted to blob storage container _featurelog folder.
        /// NOTE : The raw logs file size recommended to be in megabytes.
        /// Feature processing insertion creates feature intervals.
        /// </summary>
        /// <param name="request">LogProcessorReprocessRequest request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogProcessorReprocessResponse> FeatureInsertionAsync(LogProcessorReprocessRequest request)
        {
            return await LogProcessorSettingsClient.FeatureInsertionAsync(request);
        }

        /// <summary>
        /// This method initiates the reprocessing job on the specified processed file(s) from the array of start times, end times, and machine names. The results will be outputted to blob storage container _featurelog folder.
        /// NOTE : The raw logs file size recommended to be in megabytes.
        /// Feature processing processes the hourly data to calculate whether fpu center exists within the hourly interval and set the timestamp accordingly.
        /// </summary>
        /// <param name="request">LogProcessorReprocessRequest request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogProcessorReprocessResponse> FeatureProcessingAsync(LogProcessorReprocessRequest request)
        {
            return await LogProcessorSettingsClient.FeatureProcessingAsync(request);
        }

        /// <summary>
        /// This method initiates the reprocessing job on the specified raw logs file(s) from the array of start times, end times, and machine names. The results will be outputted to blob storage container _featurelog folder.
        /// NOTE : The raw logs file size recommended to be in megabytes.
        /// Split feature metadata will produce individual features for each featurestring and location entry
        /// </summary>
        /// <param name="request">LogProcessorReprocessRequest request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogProcessorReprocessResponse> SplitFeatureMetadataAsync(LogProcessorReprocessRequest request)
        {
            return await LogProcessorSettingsClient.SplitFeatureMetadataAsync(request);
        }

        /// <summary>
        /// This method initiates the reprocessing job on the specified raw logs file(s) from the array of start times, end times, and machine names. The results will be outputted to blob storage container _featurelog folder.
        /// NOTE : The raw logs file size recommended to be in megabytes.
        /// Summary feature usage will produce final processed features of the features log.
        /// </summary>
        /// <param name="request">LogProcessorReprocess request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogProcessorReprocessResponse> SummaryFeatureUsageAsync(LogProcessorReprocessRequest request)
        {
            return await LogProcessorSettingsClient.SummaryFeatureUsageAsync(request);
        }

        /// <summary>
        /// This method initiates the reprocessing job on the specified raw logs file(s) from the array of start times, end times, and machine names. The results will be outputted to blob storage container _featurelog folder.
        /// NOTE : The raw logs file size recommended to be in megabytes.
        /// client Details By Machine will fix the client details for feature logs
        /// </summary>
        /// <param name="request">LogProcessorReprocess request object</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<LogProcessorReprocessResponse> ClientDetailsByMachineAsync(LogProcessorReprocessRequest request)
        {
            return await LogProcessorSettingsClient.ClientDetailsByMachineAsync(request);
        }

        /// <summary>
        /// A method for invoking festure log processing.
        /// </summary>
        /// <param name="settings">Feature log parse conversion settings request object.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<HttpResponseMessage> ProcessFeatureLogs(FeatureLogsConversionSettings settings)
        {
            return await FeatureLogProcessingClient.ProcessFeatureLogs(settings);
        }

        /// <summary>
        /// Returns response from a ping to verify service availability
        /// </summary>
        /// <returns>HttpResponseMessage with the reason for service unavailability and the details</returns>
        public HttpResponseMessage Ping()
        {
            // Ping reaches the feature log processing service only. Each other service has its own
            // named ping method.
            return FeatureLogProcessingClient.Ping();
        }

        /// <summary>
        /// Verify function for hourly enumeration
        /// </summary>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<FeatureLogVerificationResponse> VerifyHourlyEnumeration()
        {
            return await FeatureLogProcessingClient.VerifyHourlyEnumeration();
        }

        /// <summary>
        /// Verify function for hourly conversion
        /// </summary>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<FeatureLogVerificationResponse> VerifyHourlyConversion()
        {
            return await FeatureLogProcessingClient.VerifyHourlyConversion();
        }

        /// <summary>
        /// Verify function for hourly enumeration by blob... for system test only
        /// </summary>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<FeatureLogVerificationResponse> VerifyHourlyEnumerationByBlob()
        {
            return await FeatureLogProcessingClient.VerifyHourlyEnumerationByBlob();
        }

        /// <summary>
        /// Verification function for a specific hour
        /// </summary>
        /// <param name="verificationSettings">Verification settings for the specific hour</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<FeatureLogVerificationResponse> VerifyEnumerationForHour(FeatureLogsVerificationSettings verificationSettings)
        {
            return await FeatureLogProcessingClient.VerifyEnumerationForHour(verificationSettings);
        }

        /// <summary>
        /// Verify function for hourly conversions by segments
        /// </summary>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<FeatureLogVerificationResponse> VerifyHourlyConversionBySegment()
        {
            return await FeatureLogProcessingClient.VerifyHourlyConversionBySegment();
        }

        /// <summary>
        /// Verification function by hour and machine for conversion
        /// </summary>
        /// <param name="verificationSettings">Verification settings for the specific hour</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<FeatureLogVerificationResponse> VerifyConversionForHour(FeatureLogsVerificationSettings verificationSettings)
        {
            return await FeatureLogProcessingClient.VerifyConversionForHour(verificationSettings);
        }

        /// <summary>
        /// Feature log deployed log processing.
        /// </summary>
        /// <param name="settings">DeployedLogs parse conversion settings request object.</param>
        /// <exception cref="ArgumentException">A message indicating reasons for failure.</exception>
        public async Task<HttpResponseMessage> ProcessDeployedLogs(DeployedLogsConversionSettings settings)
        {
            return await FeatureLogProcessingClient.ProcessDeployedLogs(settings);
        }
    }
}
