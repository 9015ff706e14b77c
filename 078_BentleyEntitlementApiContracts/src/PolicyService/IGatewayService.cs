/*
 * Declares the policy gateway's operations: checkout, on-behalf-of, access-key and internal policy
 * requests, web entitlement lookups in V3 and V4 forms, entitlement group lookup, and SEL master
 * id resolution. Most return an IHttpActionResult, while a few return typed results. Several
 * method names match constants in ApiConstants.Routes.PolicyService.
 */
using Bentley.Entitlement.PolicyEntities;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using PolicyWithCert = Bentley.Entitlement.PolicyEntities.PolicyWithCert;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    public interface IGatewayService
    {
        Task<IHttpActionResult> CheckoutPolicy(CheckoutRequestData requestData);

        Task<IHttpActionResult> CheckoutOemPolicy(CheckoutOemRequestData requestData);

        Task<IHttpActionResult> GetOnBehalfOfPolicy(OnBehalfOfRequestData requestData);

        Task<IHttpActionResult> GetOnBehalfOfPolicyTokenWithAccessKeyAsync(AccessKeyOnBehalfOfRequestData requestData);

        Task<IHttpActionResult> GetPolicy(RequestData requestData);

        Task<IHttpActionResult> GetPolicyWithAccessKey(AccessKeyRequestData requestData);

        /// <summary>
        /// Returns raw bytes rather than an action result.
        /// </summary>
        Task<byte[]> PolicyTokenSigningCertificate();

        Task<ApiResponseResult<WebEntitlement, ApiResponseStatus>> GetWebEntitlement(WebEntitlementRequestData requestData);

        /// <summary>
        /// Unlike the other policy methods, it returns a typed negotiated result of PolicyWithCert.
        /// </summary>
        Task<System.Web.Http.Results.NegotiatedContentResult<PolicyWithCert>> GetPolicyWithCert(RequestData requestData);

        Task<ApiResponse<Guid>> GetEntitlementGroupId(Guid userId);

        Task<IHttpActionResult> GetInternalPolicy(InternalPolicyRequestData requestData);

        Task<ApiResponseResult<WebEntitlement, ApiResponseStatus>> GetWebEntitlement_V3(WebEntitlementRequestDataV3 requestData);

        /// <summary>
        /// Only ultimateId, countryIso and productId are required. The other parameters default to
        /// "" for featureString and version, false for includePractitionerBundles, and null for
        /// userId.
        /// </summary>
        Task<IHttpActionResult> GetSelMasterId(string ultimateId, string countryIso, int productId, string featureString = "", string version = "", bool includePractitionerBundles = false, Guid? userId = null);

        /// <summary>
        /// Takes the same V3 request type as GetWebEntitlement_V3 but returns a WebEntitlementV4.
        /// </summary>
        Task<ApiResponseResult<WebEntitlementV4, ApiResponseStatus>> GetWebEntitlement_V4(WebEntitlementRequestDataV3 requestData);
    }
}
