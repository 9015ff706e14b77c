/*
 * Thin managed faces over the entitlement gateway: IGatewayClient declares the calls and
 * GatewayClient forwards each one to one of three inner clients built once in the constructor. The
 * constructor asks a fresh TBuddiProvider for two URLs, wraps the token in a single AuthData and
 * hands that, the logger and the user agent to all three clients. Policy, token and
 * web-entitlement calls go to the policy-URL client, while feature strings, securables and product
 * checkout use the search client. The ultimate entitlement lookup uses the gateway search client,
 * which shares the search URL. The clients are readonly, so URLs and credentials are fixed for the
 * object's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Bentley.Entitlement.ApiContracts;
using Bentley.Entitlement.ApiContracts.Search;
using Bentley.Entitlement.ContractEntities;
using Bentley.Entitlement.PolicyEntities;
using Common.Logging;
using Newtonsoft.Json;

namespace Bentley.Entitlement.Gateway.Client
{
    /// <summary>
    /// The entitlement gateway calls a licensing client makes: policy tokens, refreshes, web
    /// entitlements, the signing certificate, contract and securable searches and cloud tokens.
    /// </summary>
    public interface IGatewayClient : ISearchController
    {
        Task<string> GetPolicyTokenAsync(RequestData input);
        Task<List<RefreshPolicyResponseData>> GetRefreshPolicyAsync(List<RefreshPolicyRequestData> refreshPolicyList);
        Task<List<RefreshPolicyResponseData>> GetAnonymousRefreshPolicyAsync(List<RefreshPolicyRequestData> refreshPolicyList);
        Task<string> GetOnBehalfOfPolicyTokenAsync(OnBehalfOfRequestData input);
        Task<X509Certificate2> GetPolicyTokenSigningCertificate();
        Task<ApiResponseResult<WebEntitlement, ApiResponseStatus>> GetWebEntitlementWithAccessKey(AccessKeyRequestData accessKeyRequestData);
        Task<ApiResponseResult<WebEntitlement, ApiResponseStatus>> GetWebEntitlement_V3(WebEntitlementRequestDataV3 requestData);
        /// <summary>
        /// Takes no input, so which contract is returned depends only on the credentials the client
        /// was built with.
        /// </summary>
        Task<ContractInfo> GetUltimateEntitlementInformation();
        Task<string> GetPolicyTokenWithAccessKeyAsync(AccessKeyRequestData input);
        Task<string> GetOnBehalfOfPolicyTokenWithAccessKeyAsync(AccessKeyOnBehalfOfRequestData input);
        /// <summary>
        /// Hands back the response message itself rather than a parsed body, so the caller reads
        /// the status and content.
        /// </summary>
        Task<HttpResponseMessage> GetFeatureStringProductsEntitlements();
        Task<List<ProductCheckoutInfo>> GetProductCheckoutInfo(ProductCheckoutInfoRequest productCheckoutInfoRequest);
        Task<Policy> ValidatePolicyToken(string policyToken, string appliesTo);
        Task<string> SetupCloudToken(CloudTokenSetupRequestData productRequestList);
        Task<string> RetrieveToken(string hash);
    }

    /// <summary>
    /// Gateway client whose service URLs come from the BUDDI provider type: the policy service
    /// base URL for policy calls and the search service URL for searches. A token without a scheme
    /// goes as SAML (base64 of the token), as the base client sends one. A null token sends no
    /// Authorization header. Requests go out through the shared client of NetworkHelper, so the
    /// given HttpClient only lends its User-Agent when none is passed.
    /// </summary>
    public class GatewayClient<TBuddiProvider> : IGatewayClient where TBuddiProvider : IBUDDIProvider, new()
    {
        /// <summary>
        /// Serves every policy, token, certificate and web-entitlement call, built on the policy
        /// base URL.
        /// </summary>
        private readonly EntitlementClient _policyClient;
        /// <summary>
        /// Serves feature strings, securables and product checkout, built on the search service
        /// URL.
        /// </summary>
        private readonly SearchClient _searchClient;
        /// <summary>
        /// Serves only the ultimate entitlement lookup and uses the same search URL as
        /// _searchClient.
        /// </summary>
        private readonly GatewaySearchClient _gatewaySearchClient;

        /// <summary>
        /// Chains with the SAML scheme, no logger and no region code, so both URLs are looked up
        /// without a region.
        /// </summary>
        public GatewayClient(string token, HttpClient httpClient, string userAgent)
            : this(token, TokenAuthScheme.SAML, null, null, httpClient, userAgent)
        {
        }

        /// <summary>
        /// Same as the full constructor with the scheme fixed to SAML, the scheme the class summary
        /// describes for schemeless tokens.
        /// </summary>
        public GatewayClient(string token, ILog logger = null, int? buddiRegionCode = null, HttpClient httpClient = null, string userAgent = "")
            : this(token, TokenAuthScheme.SAML, logger, buddiRegionCode, httpClient, userAgent)
        {
        }

        public GatewayClient(string token, TokenAuthScheme authScheme, ILog logger = null, int? buddiRegionCode = null, HttpClient httpClient = null, string userAgent = "")
        {
            // The new() constraint lets each GatewayClient make its own provider; nothing about it
            // is kept after the URLs are read.
            var buddi = new TBuddiProvider();
            // The key, the optional region code and the matching BuddiDefaultUrls value all go to
            // GetUrl; a null region code is passed through as is.
            string policyUrl = buddi.GetUrl(BuddiKeys.EntitlementPolicyBaseUrl, buddiRegionCode, BuddiDefaultUrls.EntitlementPolicyBaseUrl);
            string searchUrl = buddi.GetUrl(BuddiKeys.EntitlementSearchServiceUrl, buddiRegionCode, BuddiDefaultUrls.EntitlementSearchServiceUrl);
            // The HttpClient's agent is used only when the caller gave none, e.g. userAgent ""
            // with a header of "X/1" sends "X/1"; a non-empty userAgent always wins.
            if (string.IsNullOrEmpty(userAgent) && httpClient != null)
                userAgent = httpClient.DefaultRequestHeaders.UserAgent.ToString();

            // A null token yields a null AuthData, which all three clients then share, so none of
            // them has credentials.
            AuthData authData = token == null ? null : new AuthData(token, authScheme);
            // All three clients get the same AuthData, logger and user agent; only the base URL
            // differs.
            _policyClient = new EntitlementClient(policyUrl, authData, logger, userAgent);
            _searchClient = new SearchClient(searchUrl, authData, logger, userAgent);
            _gatewaySearchClient = new GatewaySearchClient(searchUrl, authData, logger, userAgent);
        }

        /// <summary>
        /// The inner task is returned without awaiting, so faults show up on that task exactly as
        /// the policy client raises them.
        /// </summary>
        public Task<string> GetPolicyTokenAsync(RequestData input) => _policyClient.GetPolicyTokenAsync(input);

        public Task<List<RefreshPolicyResponseData>> GetRefreshPolicyAsync(List<RefreshPolicyRequestData> refreshPolicyList) => _policyClient.GetRefreshPolicyAsync(refreshPolicyList);

        public Task<List<RefreshPolicyResponseData>> GetAnonymousRefreshPolicyAsync(List<RefreshPolicyRequestData> refreshPolicyList) => _policyClient.GetAnonymousRefreshPolicyAsync(refreshPolicyList);

        public Task<string> GetOnBehalfOfPolicyTokenAsync(OnBehalfOfRequestData input) => _policyClient.GetOnBehalfOfPolicyTokenAsync(input);

        public Task<X509Certificate2> GetPolicyTokenSigningCertificate() => _policyClient.GetPolicyTokenSigningCertificate();

        public Task<ApiResponseResult<WebEntitlement, ApiResponseStatus>> GetWebEntitlementWithAccessKey(AccessKeyRequestData accessKeyRequestData) => _policyClient.GetWebEntitlementWithAccessKey(accessKeyRequestData);

        public Task<ApiResponseResult<WebEntitlement, ApiResponseStatus>> GetWebEntitlement_V3(WebEntitlementRequestDataV3 requestData) => _policyClient.GetWebEntitlement_V3(requestData);

        /// <summary>
        /// The only call routed to the gateway search client.
        /// </summary>
        public Task<ContractInfo> GetUltimateEntitlementInformation() => _gatewaySearchClient.GetUltimateEntitlementInformation();

        public Task<string> GetPolicyTokenWithAccessKeyAsync(AccessKeyRequestData input) => _policyClient.GetPolicyTokenWithAccessKeyAsync(input);

        public Task<string> GetOnBehalfOfPolicyTokenWithAccessKeyAsync(AccessKeyOnBehalfOfRequestData input) => _policyClient.GetOnBehalfOfPolicyTokenWithAccessKeyAsync(input);

        public Task<HttpResponseMessage> GetFeatureStringProductsEntitlements() => _searchClient.GetFeatureStringProductsEntitlements();

        /// <summary>
        /// The one method that builds its own request here instead of forwarding to a ready-made
        /// inner call.
        /// </summary>
        public async Task<List<ProductCheckoutInfo>> GetProductCheckoutInfo(ProductCheckoutInfoRequest productCheckoutInfoRequest)
        {
            // The route is passed as given; the search client's MakeRequest sends it, so it is
            // resolved by that client.
            using (var request = new HttpRequestMessage(HttpMethod.Post, ApiConstants.Routes.LegacyServices.GetProductCheckoutInfo))
            {
                // The request object is serialized to JSON and sent as UTF-8 with the base
                // client's JSON content type.
                request.Content = new StringContent(JsonConvert.SerializeObject(productCheckoutInfoRequest), Encoding.UTF8, BaseClient.JsonContentType);
                // Awaiting inside the using matters: returning the task directly would dispose the
                // request and its content before the send finished.
                return await _searchClient.MakeRequest<List<ProductCheckoutInfo>>(request);
            }
        }

        public Task<Policy> ValidatePolicyToken(string policyToken, string appliesTo) => _policyClient.ValidatePolicyToken(policyToken, appliesTo);

        public Task<string> SetupCloudToken(CloudTokenSetupRequestData productRequestList) => _policyClient.SetupCloudToken(productRequestList);

        public Task<string> RetrieveToken(string hash) => _policyClient.RetrieveToken(hash);

        /// <summary>
        /// All four options pass through unchanged; omitted ones keep these defaults (no row limit,
        /// no facet fields, both flags false).
        /// </summary>
        public Task<SearchApiResponse<List<UltimateResponse>>> GetAllSecurables(int? rows = null, string fctFields = null, bool excludePassportVisa = false, bool includePractitionerLicence = false)
            => _searchClient.GetAllSecurables(rows, fctFields, excludePassportVisa, includePractitionerLicence);
    }
}
