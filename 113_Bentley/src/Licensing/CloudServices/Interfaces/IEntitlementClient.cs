using Bentley.Entitlement.PolicyEntities;
using Bentley.Entitlement.PolicyEntities.Enterprise;
using Bentley.Licensing.CloudServices.Interfaces;
using System.Threading.Tasks;
using System.Web.Http.Results;
using Newtonsoft.Json.Linq;
using Bentley.Entitlement.ApiContracts.PolicyService;
using Bentley.Entitlement.ApiContracts;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System;
using Bentley.Entitlement.Gateway.Client;
using System.Collections.Generic;
using Bentley.SES.ApiContracts.EntitlementManagement;

namespace Bentley.Licensing.CloudServices.Interfaces
{

    /// <summary>
    /// Client contract for policy tokens, web entitlements, stored entitlement documents, cloud
    /// tokens and practitioner lookups; implementations return tasks, so callers await every
    /// member.
    /// </summary>
    public interface IEntitlementClient
    {
        /// <summary>
        /// On behalf of policy server must be called with service principal. 
        /// BGID in <paramref name="requestData"/> must have value and UsageCountry must be set explicitly
        ///  policyFeatures given in requestData takes higher priority than given Microservice(if both are given)
        /// </summary>
        Task<PolicyWithCert> InternalGetPolicyWithCertTokenAsync(RequestData requestData, RequestType requestType);

        /// <summary>
        /// Only ProductId is mandatory, other properties can be null
        /// if entitlement gateway token is given user bgId is used otherwise which can be null
        /// </summary>
        Task<string> GetPolicyTokenAsync(RequestData input);
        Task<EnterprisePolicyDataToken> GetEnterprisePolicyData(long ultimateId, string countryIso, EnterprisePolicyDataInputType enterprisePolicyDataInputType);
        /// <summary>
        /// Unlike GetPolicyTokenAsync, this returns the negotiated result itself, so the caller
        /// sees the status code alongside the PolicyWithCert body.
        /// </summary>
        Task<NegotiatedContentResult<PolicyWithCert>> GetPolicyWithCertTokenAsync(RequestData input);
        Task<string> GetOnBehalfOfPolicyTokenAsync(OnBehalfOfRequestData input);
        Task<string> GetPolicyTokenWithAccessKeyAsync(AccessKeyRequestData input);
        /// <summary>
        /// The checkout data distinguishes a reserved token from the plain policy token returned by
        /// GetPolicyTokenAsync.
        /// </summary>
        Task<string> GetReservedPolicyTokenAsync(CheckoutRequestData input);
        /// <summary>
        /// ServicePrincipal with CheckoutConsumer grant
        /// </summary>
        Task<string> GetReservedOemPolicyTokenAsync(CheckoutOemRequestData input);
        Task<string> GetOnBehalfOfPolicyTokenWithAccessKeyAsync(AccessKeyOnBehalfOfRequestData input);
        /// <summary>
        /// The audience is passed in with the token, so one validator can check tokens issued for
        /// different audiences.
        /// </summary>
        Task<Policy> ValidatePolicyToken(string policyToken, string audience);
        Task<X509Certificate2> GetPolicyTokenSigningCertificate();

        /// <summary>
        /// Success and failure come back in one result paired with an ApiResponseStatus, so callers
        /// inspect the status rather than relying on an exception.
        /// </summary>
        Task<ApiResponseResult<WebEntitlement, ApiResponseStatus>> GetWebEntitlement(WebEntitlementRequestData requestData);

        /// <summary>
        /// Requires Microservice and Principal id along with other mandatory fields
        /// </summary>
        Task<ApiResponseResult<WebEntitlement, ApiResponseStatus>> GetWebEntitlement_V3(WebEntitlementRequestDataV3 requestData);

        /// <summary>
        /// Get user's entitlement group id. (Service principal needs to be in ACL right)
        /// </summary>
        Task<Bentley.Entitlement.ApiContracts.ApiResponse<System.Guid>> GetEntitlementGroupId(Guid userId);

        /// <summary>
        /// These document calls return the raw HttpResponseMessage, leaving status checks and body
        /// parsing to the caller.
        /// </summary>
        Task<HttpResponseMessage> GetDocumentsFromCosmosDb(CosmosDbRequestData requestData);

        Task<HttpResponseMessage> UpsertDocumentsInCosmosDb(CosmosDbUpsertRequestData requestData);

        Task<HttpResponseMessage> DeleteDocumentsFromCosmosDb(CosmosDbRequestData requestData);

        /// <summary>
        /// Takes a list of principal ids, so one call can remove trial entitlement documents for
        /// many principals.
        /// </summary>
        Task<HttpResponseMessage> DeleteDocumentsFromCosmosDbTrialEntitlement(List<string> principalIds);

        /// <summary>
        /// Only ultimateId, countryIso and productId are required; empty feature and version
        /// strings, excluded practitioner bundles and a null userId are the defaults.
        /// </summary>
        Task<HttpResponseMessage> GetSelMasterId(string ultimateId, string countryIso, int productId, string featureString = "", string version = "", bool includePractitionerBundles = false, Guid? userId = null);
        /// <summary>
        /// Takes the same V3 request data but returns the V4 entitlement shape.
        /// </summary>
        Task<ApiResponseResult<WebEntitlementV4, ApiResponseStatus>> GetWebEntitlement_V4(WebEntitlementRequestDataV3 requestData);

        /// <summary>
        /// Get the web entitlement document from the CosmosDb database for specified customer AccessKey.
        /// </summary>
        Task<ApiResponseResult<WebEntitlement, ApiResponseStatus>> GetWebEntitlementWithAccessKey(AccessKeyRequestData requestData);
        Task<HttpResponseMessage> ClearEntitlementGroupMapping(string activationKey);
        /// <summary>
        /// The ultimate SAP id is passed as a string here, while GetEnterprisePolicyData takes the
        /// ultimate id as a long.
        /// </summary>
        Task<SubscriptionInformation> GetSubscriptionInformationAsync(string ultimateSapId, string countryIso);

        /// <summary>
        /// This method used to get refreshed policy data for PolicyService v3.
        /// </summary>
        Task<List<RefreshPolicyResponseData>> GetRefreshPolicyAsync(List<RefreshPolicyRequestData> refreshRequestData);

        /// <summary>
        /// This method used to get refreshed policy data for anonymous call of PolicyService v3.
        /// </summary>
        Task<List<RefreshPolicyResponseData>> GetAnonymousRefreshPolicyAsync(List<RefreshPolicyRequestData> refreshRequestData);

        /// <summary>
        /// This method sets up cloud token
        /// </summary>
        Task<string> SetupCloudToken(CloudTokenSetupRequestData cloudTokenSetupRequestData);

        /// <summary>
        /// This method retrieve cloud token
        /// </summary>
        Task<string> RetrieveToken(string hash);

        /// <summary>
        /// This method clean cloud token
        /// </summary>
        Task<string> CleanToken(string hash);

        /// <summary>
        /// This method retrieve practitioners account
        /// </summary>
        Task<PractitionerResponse> GetPractitioners(string ultimateSapId, string countryIso, int productId = 0, string featureString = null, Guid? userId = null);
    }
}
