/*
 * Sends entitlement checks and activation-key queries to a remote service under
 * "api/SelectServer/". POST methods serialize their request as a UTF-8 JSON body, while the key
 * queries use GET with the key in the query string. Every method builds an HttpRequestMessage and
 * passes it to the inherited MakeRequest, which returns the typed response. Both constructors only
 * forward the service URL, credentials or token, logger and user agent to the base class.
 */
namespace Bentley.Entitlement.Gateway.Client
{
    using Common.Logging;

    using Licensing.CloudServices.Interfaces;

    using Newtonsoft.Json;

    using SelectServer.SES.ApiContracts;

    using System;
    using System.Collections.Generic;
    using System.IdentityModel.Tokens;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;

    internal class FacadeClient : BaseClient, IFacadeClient
	{
        public FacadeClient(string serviceUrl, AuthData authData, ILog logger = null, string userAgent = "") : base(serviceUrl, authData, logger, userAgent)
        {

        }
        public FacadeClient(string serviceUrl, SecurityToken token, ILog logger = null, string userAgent = "") : base(serviceUrl, token, logger, userAgent)
        {

        }

        public async Task<EntitlementCheckResponse> CheckEntitlementAsync(EntitlementCheckRequestData requestData)
        {
            // The await sits inside the using, so the message and its content stay undisposed
            // until MakeRequest has finished with them; returning the task without awaiting would
            // dispose the message while the request may still be running.
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, "api/SelectServer/CheckEntitlement") { Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType) })
            {
                return await MakeRequest<EntitlementCheckResponse>(requestMessage);
            }
        }

        public async Task<EntitlementCheckWithRestrictionsResponse> CheckEntitlementWithRestrictionsAsync(EntitlementCheckWithRestrictionsRequestData requestData)
        {
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, "api/SelectServer/CheckEntitlementWithRestrictions") { Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.UTF8, JsonContentType) })
            {
                return await MakeRequest<EntitlementCheckWithRestrictionsResponse>(requestMessage);
            }
        }

        public Task<KeyLookupResponse> ActivationKeyLookupAsync(string activationKey)
        {
            var url = $"api/SelectServer/KeyLookup?activationKey={activationKey}";
            // No await is needed here because nothing is disposed in this method; MakeGetRequest
            // owns the message and its disposal.
            return MakeGetRequest<KeyLookupResponse>(url);
        }

        public async Task<List<KeyLookupResponse>> BulkActivationKeyLookupAsync(string[] activationKeys)
        {
            var url = "api/SelectServer/BulkKeyLookup";
            // The keys are sent as a plain JSON array, so two keys serialize to ["K1","K2"], and
            // the reply is deserialized as a list of lookup results.
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(JsonConvert.SerializeObject(activationKeys), Encoding.UTF8, JsonContentType) })
            {
                return await MakeRequest<List<KeyLookupResponse>>(requestMessage);
            }
        }

        public Task<IsServicedResponse> IsKeyServicedAsync(string activationKey)
        {
            var url = $"api/SelectServer/IsKeyServiced?activationKey={activationKey}";
            return MakeGetRequest<IsServicedResponse>(url);
        }

        public Task<LicensingModeResponse> GetLicensingModeAsync(string activationKey)
        {
            var url = $"api/SelectServer/LicensingMode?activationKey={activationKey}";
            return MakeGetRequest<LicensingModeResponse>(url);
        }

        public Task<AllAvailableProductsResponse> GetAllAvailableProductsAsync(string activationKey)
        {
            var url = $"api/SelectServer/AllAvailableProducts?activationKey={activationKey}";
            return MakeGetRequest<AllAvailableProductsResponse>(url);
        }

        /// <summary>
        /// Shared by every GET call: it wraps the relative URL in a bodiless request and disposes
        /// it only after the awaited response arrives.
        /// </summary>
        private async Task<T> MakeGetRequest<T>(string relativeUrl)
        {
            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, relativeUrl))
            {
                // ConfigureAwait(false) lets the continuation run without returning to the
                // caller's synchronization context.
                return await MakeRequest<T>(requestMessage).ConfigureAwait(false);
            }
        }
    }
}
