/*
 * Wraps a gateway client from the entitlement library behind the IGatewayClient interface and
 * forwards each call to a newly built client, all of which share one HttpClient. The constructor
 * sets up that HttpClient once, with certificate checking, a User-Agent header and, in deployed
 * SES mode, an API key header. Each read of the Client property gets a delegate token from _auth
 * for the entitlement service and sends it either as a bearer token or Base64-encoded, depending
 * on the token type. UnauthClient sends no token. Methods that take request data first lower-case
 * each requested feature string, then forward the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using Bentley.Entitlement.ApiContracts.Search;
using Bentley.Entitlement.ContractEntities;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.LicenseManagement.Providers;
using BuddiProvider = Bentley.Licensing.LicenseManagement.Providers.BuddiProvider;
using System.Net.Security;
using System.Web.Http;
using System.Web.Http.Results;
using Bentley.Entitlement.ApiContracts.PolicyService;
using Bentley.Licensing.Common;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.SES.ApiContracts.EntitlementManagement;
using ApiContracts.Search;

namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// The class keeps only the three fields below, so an authenticated call gets its token from
    /// _auth at the moment the Client property is read.
    /// </summary>
    public class EntitlementWrapper : IGatewayClient
    {
        IAuthentication _auth;
        IBuddiProvider _buddiProvider;
        /// <summary>
        /// Every gateway client the two properties create shares this HttpClient, so the default
        /// headers set in the constructor go on authenticated and unauthenticated requests alike.
        /// </summary>
        HttpClient _httpClient;

        public EntitlementWrapper(IAuthentication auth,
            IBuddiProvider buddiProvider)
        {
            _auth = auth;
            _buddiProvider = buddiProvider;
            // Accept the server certificate only when there are no SSL policy errors
            var httpClientHandler = new HttpClientHandler
            { 
                ServerCertificateCustomValidationCallback = (HttpRequestMessage message, X509Certificate2 cert, X509Chain chain, SslPolicyErrors sslPolicyErrors) =>
                {
                    // Any error flag, such as a name mismatch or an unknown chain, rejects the
                    // connection, so the request fails.
                    if (sslPolicyErrors == SslPolicyErrors.None) return true;
                    return false;
                }
            };
            _httpClient = new HttpClient(httpClientHandler);
            // Set as a default header, so every request through this HttpClient carries the
            // application version.
            _httpClient.DefaultRequestHeaders.Add("User-Agent", "Desktop-LC " + LicenseManager.GetApplicationVersion());

            // Gateway client from entitlement library works only with API key in request or with HttpClient. 
            // So, add if DSES mode.
            if (MachineConfiguration.DeployedSESMode)
                _httpClient.DefaultRequestHeaders.Add("DSES-APIKey", MachineConfiguration.DeployedSESKey);
        }

        GatewayClient<BuddiProvider> UnauthClient
        {
            get
            {
                // A null token and an empty final argument mean calls through this client carry
                // only the HttpClient's default headers.
                var client = new GatewayClient<BuddiProvider>(null, _httpClient, "");
                return client;
            }
        }
        
        GatewayClient<BuddiProvider> Client
        {
            get
            {
                // Fetched again on every read of the property, so a token that _auth has renewed
                // reaches the next call without rebuilding anything.
                var serializedToken = _auth.GetSerializedDelegateSecurityToken(_buddiProvider.GetEntitlementServiceRP());
                GatewayClient<BuddiProvider> client;

                // OIDC tokens go out with the Bearer scheme. Any other token is Base64-encoded
                // from its UTF-8 bytes and passed to a constructor that takes no scheme.
                if (_auth.IsTokenOIDC())
                    client = new GatewayClient<BuddiProvider>(serializedToken, TokenAuthScheme.Bearer, null, null, _httpClient, "");
                else
                {
                    // A null token becomes an empty string before encoding, so the client never
                    // gets null. For example, "ab" becomes "YWI=".
                    serializedToken = Convert.ToBase64String(Encoding.UTF8.GetBytes(serializedToken ?? ""));
                    client = new GatewayClient<BuddiProvider>(serializedToken, null, null, _httpClient, "");
                }

                return client;
            }
        }

        public Task<string> GetPolicyTokenAsync(RequestData input)
        {
            // This must run before the forward so that the feature strings sent are already
            // lower-cased.
            FixRequestInput(input);
            return Client.GetPolicyTokenAsync(input);
        }

        public Task<List<RefreshPolicyResponseData>> GetRefreshPolicyAsync(List<RefreshPolicyRequestData> refreshPolicyList)
        {
            return Client.GetRefreshPolicyAsync(refreshPolicyList);
        }

        public Task<List<RefreshPolicyResponseData>> GetAnonymousRefreshPolicyAsync(List<RefreshPolicyRequestData> refreshPolicyList)
        {
            return Client.GetAnonymousRefreshPolicyAsync(refreshPolicyList);
        }

        public Task<string> GetOnBehalfOfPolicyTokenAsync(OnBehalfOfRequestData input)
        {
            FixRequestInput(input);
            return Client.GetOnBehalfOfPolicyTokenAsync(input);
        }

        public Task<X509Certificate2> GetPolicyTokenSigningCertificate()
        {
            // Uses the unauthenticated client, so getting the signing certificate needs no
            // delegate token.
            return UnauthClient.GetPolicyTokenSigningCertificate();
        }

        public Task<ApiResponseResult<WebEntitlement, ApiResponseStatus>> GetWebEntitlementWithAccessKey(
            AccessKeyRequestData accessKeyRequestData)
        {
            return Client.GetWebEntitlementWithAccessKey(accessKeyRequestData);
        }

        public Task<ApiResponseResult<WebEntitlement, ApiResponseStatus>> GetWebEntitlement_V3(WebEntitlementRequestDataV3 requestData)
        {
            return Client.GetWebEntitlement_V3(requestData);
        }

        public async Task<Bentley.Entitlement.ContractEntities.ContractInfo> GetUltimateEntitlementInformation()
        {
            // Awaited rather than returned directly, and the result is passed back unchanged.
            var info = await Client.GetUltimateEntitlementInformation();
            return info;

        }

        public Task<string> GetPolicyTokenWithAccessKeyAsync(AccessKeyRequestData input)
        {
            FixRequestInput(input);
            // Unlike the on-behalf-of access-key variant below, this request goes through
            // UnauthClient and sends no delegate token.
            return UnauthClient.GetPolicyTokenWithAccessKeyAsync(input);
        }

        public Task<string> GetOnBehalfOfPolicyTokenWithAccessKeyAsync(AccessKeyOnBehalfOfRequestData input)
        {
            FixRequestInput(input);
            return Client.GetOnBehalfOfPolicyTokenWithAccessKeyAsync(input);
        }

        public async Task<HttpResponseMessage> GetFeatureStringProductsEntitlements()
        {
            var feature = await Client.GetFeatureStringProductsEntitlements();
            return feature;
        }

        public Task<List<ProductCheckoutInfo>> GetProductCheckoutInfo(ProductCheckoutInfoRequest productCheckoutInfoRequest)
        {
            return Client.GetProductCheckoutInfo(productCheckoutInfoRequest);
        }

        public Task<Policy> ValidatePolicyToken(string policyToken, string appliesTo)
        {
            return Client.ValidatePolicyToken(policyToken, appliesTo);
        }

        /// <summary>
        /// Changes the caller's object in place: each FeatureString is lower-cased with the
        /// invariant culture, and a null one becomes an empty string. For example, "ABC-Pro"
        /// becomes "abc-pro". The access-key and on-behalf-of request types passed in above must
        /// derive from RequestData. A null input or a null RequestedSecurables throws during the
        /// foreach.
        /// </summary>
        void FixRequestInput(RequestData input)
        {
            foreach (var reqSec in input.RequestedSecurables)
            {
                reqSec.FeatureString = reqSec.FeatureString?.ToLowerInvariant() ?? "";
            }
        }

        #region ISearchController
        public Task<SearchApiResponse<List<UltimateResponse>>> GetAllSecurables(int? rows = null, string fctFields = null,
            bool excludePassportVisa = false, bool includePractitionerLicence = false)
        {
            // Passes the optional arguments through unchanged, so callers that leave them out get
            // the defaults declared here: null and false.
            return Client.GetAllSecurables(rows, fctFields, excludePassportVisa, includePractitionerLicence);
        }
        #endregion

        public Task<string> SetupCloudToken(CloudTokenSetupRequestData ProductRequestList)
        {
            return Client.SetupCloudToken(ProductRequestList);
        }

        public Task<string> RetrieveToken(string hash)
        {
            // Looks up by hash through the unauthenticated client, so no delegate token is
            // fetched.
            return UnauthClient.RetrieveToken(hash);
        }
    }
}
