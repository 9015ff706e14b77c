/*
 * Wraps the access-key service's HTTP endpoints as async methods. Each one builds an
 * HttpRequestMessage with a relative route and, where the call takes a body, serializes the
 * request object to UTF-8 JSON. It then passes the message to the inherited MakeRequest and
 * returns the typed ApiResponseResult that comes back. Every call logs before the request, and the
 * typed calls log the result's RequestId after it. Request messages are created in using blocks,
 * so each message and its content are disposed once the awaited call returns. The ping is the only
 * method that catches exceptions: it logs them and returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.IdentityModel.Tokens;
using Bentley.UsageLogging.ApiContracts.Common;
using System.Net.Http.Headers;
using Common.Logging;
using Bentley.UsageLogging.ApiContracts.AccessKey;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Bentley.UsageLogging.Client.Implementation
{
    /// <summary>
    /// MakeRequest, Logger and JsonContentType are not declared here and come through BaseClient.
    /// </summary>
    internal class AccessKeyClient :BaseClient, IAccessKeyServiceClient
    {
        /// <summary>
        /// The two constructors differ only in the credential handed to BaseClient: a SecurityToken
        /// here, an AuthData object in the next one.
        /// </summary>
        public AccessKeyClient(String buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null) : base(buddiKey, options, token, logger)
        {
        }
        public AccessKeyClient(String buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null) : base(buddiKey, options, authData, logger)
        {
        }
        public async Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GenerateAccessKey(AccessKeyRequest request)
        {
            Logger.Debug("Deleting generating keys {0}/{1}", request.MachineSid,request.ImsUserId);
            // The whole AccessKeyRequest goes as the POST body, and the detailed key comes back in
            // the result.
            using (var req = new HttpRequestMessage(HttpMethod.Post, "generate")) {
                req.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(request), Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished generating access key: requestId = {0}", response.RequestId);

                return response;
            }
        }

        /// <summary>
        /// Same body, verb and result type as GenerateAccessKey; only the route differs,
        /// GenerateOnBehalf instead of generate.
        /// </summary>
        public async Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GenerateAccessKeyOnBehalfOf(AccessKeyRequest request)
        {
            Logger.Debug("Deleting generating keys {0}/{1}", request.MachineSid, request.ImsUserId);
            using (var req = new HttpRequestMessage(HttpMethod.Post, "GenerateOnBehalf")) {
                req.Content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished generating access key: requestId = {0}", response.RequestId);

                return response;
            }
        }

        public async Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> UpdateAccessKey(AccessKeyUpdateRequest updateRequest)
        {
            Logger.Debug("Updating access keys {0}/{1}", updateRequest.AccessKey, updateRequest.MachineSid);

            // Posts the AccessKeyUpdateRequest and receives the updated key in the same detailed
            // shape the generate calls return.
            using (var req = new HttpRequestMessage(HttpMethod.Post, "update")) {
                req.Content = new StringContent(JsonConvert.SerializeObject(updateRequest), Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished updating access key: requestId = {0}", response.RequestId);

                return response;
            }
        }

        public async Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteAccessKey(AccessKeyLookupRequest lookupRequest)
        {
            Logger.Debug("Deleting access keys {0}/{1}", lookupRequest.AccessKey, lookupRequest.MachineSid);
            // This DELETE carries a JSON body: the lookup request identifying the key travels in
            // the content, and the outcome comes back as a bool inside ApiResponseResult.
            using (var req = new HttpRequestMessage(HttpMethod.Delete, "delete")) {
                req.Content = new StringContent(JsonConvert.SerializeObject(lookupRequest), 
                    Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<ApiResponseResult<bool, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished deleting access key: requestId = {0}", response.RequestId);

                return response;
            }
        }

        public async Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteAccessKeyForUltimate(long ultimateId, string countryIso)
        {
            Logger.Debug("Deleting all access keys for {0}/{1}", ultimateId, countryIso);
            // The escaped braces leave literal {ultimateId} and {countryIso} placeholders, which
            // Replace then fills, so ultimateId 42 and countryIso US give delete/42/US; a null
            // countryIso makes Replace drop its placeholder, giving delete/42/.
            var route = $"delete/{{ultimateId}}/{{countryIso}}".Replace("{ultimateId}", ultimateId.ToString()).Replace("{countryIso}", countryIso);
            using (var req = new HttpRequestMessage(HttpMethod.Delete, route))
            {
                var response = await MakeRequest<ApiResponseResult<bool, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished deleting all access keys: requestId = {0}", response.RequestId);

                return response;
            }
        }

        public async Task<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>> GetAccessKey(AccessKeyLookupRequest lookupRequest)
        {
            Logger.Debug("Getting access key {0}/{1}", lookupRequest.AccessKey, lookupRequest.MachineSid);

            // The lookup is sent as PUT with the lookup request as body, so it shares its request
            // type with DeleteAccessKey and differs only in verb and route.
            using (var req = new HttpRequestMessage(HttpMethod.Put, "lookup")) {
                req.Content = new StringContent(JsonConvert.SerializeObject(lookupRequest), Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<ApiResponseResult<AccessKeyDetailedResponse, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished getting access key: requestId = {0}", response.RequestId);

                return response;
            }
        }

        public async Task<ApiResponseResult<List<AccessKeyDetailedResponse>, ApiResponseStatus>> GetAllAccessKeysForUltimate(long ultimateId, string countryIso)
        {
            Logger.Debug("Getting all access keys for ultimate {0}/{1}", ultimateId, countryIso);
            // Built like the route in DeleteAccessKeyForUltimate, so 42 and US give getall/42/US;
            // this GET sends no body.
            var route = $"getall/{{ultimateId}}/{{countryIso}}".Replace("{ultimateId}", ultimateId.ToString()).Replace("{countryIso}", countryIso);
            using (var req = new HttpRequestMessage(HttpMethod.Get,route))
            {
                var response = await MakeRequest<ApiResponseResult<List<AccessKeyDetailedResponse>, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished getting all access keys : requestId = {0}", response.RequestId);
                return response;
            }
        }

        public async Task<ApiResponseResult<AccessKeyResponse, ApiResponseStatus>> GetInfoFromAccessKey(AccessKeyInfoRequest requestInfo)
        {
            // Unlike the other calls, nothing from the request itself is logged here.
            Logger.Debug("Getting info from access key");
            using (var req = new HttpRequestMessage(HttpMethod.Post, "info"))
            {
                req.Content = new StringContent(JsonConvert.SerializeObject(requestInfo), Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<ApiResponseResult<AccessKeyResponse, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished getting access key info : requestId = {0}", response.RequestId);
                return response;
            }
        }

        public async Task<ApiResponseResult<IEnumerable<AccessKeyDetailedResponse>, ApiResponseStatus>> GetExpiredAccessKeys(int skip = 0, int take = 0)
        {
            Logger.Debug($"Getting {take} expired access keys, skipping {skip}");
            // skip and take go into the query string unchanged: the defaults give
            // getallexpired?skip=0&take=0, and skip 20 with take 10 gives
            // getallexpired?skip=20&take=10.
            using (var req = new HttpRequestMessage(HttpMethod.Get, $"{"getallexpired"}?skip={skip}&take={take}")) {
                var response = await MakeRequest<ApiResponseResult<IEnumerable<AccessKeyDetailedResponse>, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished getting expired access keys: requestId = {0}", response.RequestId);

                return response;
            }
        }

        public async Task<ApiResponseResult<bool, ApiResponseStatus>> DeleteExpiredAccessKeys()
        {
            Logger.Debug("Deleting expired access keys");

            // A bodiless DELETE; the route alone selects what is removed, and the result is a
            // bool.
            using (var req = new HttpRequestMessage(HttpMethod.Delete, "deleteallexpired")) {
                var response = await MakeRequest<ApiResponseResult<bool, ApiResponseStatus>>(req);
                Logger.DebugFormat("Finished deleting expired access keys: requestId = {0}", response.RequestId);

                return response;
            }
        }


        /// <summary>
        /// Synchronous form of the ping for the interface. Task.Run starts the async version on the
        /// thread pool, so its awaits do not resume on the caller's synchronization context while
        /// GetResult blocks the caller. A failed ping still yields null here rather than an
        /// exception.
        /// </summary>
        HttpResponseMessage IAccessKeyServiceClient.AccessKeyServicePing()
        {
            return System.Threading.Tasks.Task.Run(async () => await AccessKeyServicePing()).GetAwaiter().GetResult();
        }
        public async Task<HttpResponseMessage> AccessKeyServicePing()
        {
            Logger.Debug("Access Key ping");
            try
            {
                // A HEAD request goes through the untyped MakeRequest overload, which returns the
                // raw HttpResponseMessage. The request message is disposed on return, but the
                // response is handed back undisposed.
                using (var req = new HttpRequestMessage(HttpMethod.Head, "ping"))
                {
                    var resp = await MakeRequest(req);
                    return resp;
                }
            }
            catch (Exception e)
            {
                // Any exception thrown while sending is logged through FormatException and turned
                // into a null result, so callers check for null instead of catching.
                Logger.ErrorFormat("Ping error: {0}", e.FormatException());
                return null;
            }
        }

    }
}
