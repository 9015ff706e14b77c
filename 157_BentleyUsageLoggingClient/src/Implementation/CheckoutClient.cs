/*
 * Wraps the endpoints of a checkout service as async methods on a client object. Most methods
 * validate their arguments, build a relative route or serialize a request to JSON with
 * Newtonsoft.Json, put it in an HttpRequestMessage and hand it to the inherited MakeRequest, which
 * returns the typed result. Write operations validate and serialize inside a try block so the
 * failure is logged before it is rethrown. Read operations put ids in path segments or pass them
 * through NetworkHelper.AddQueryParameter. Each request message lives in a using block, and only
 * the ping also has a synchronous form, which blocks on the async one.
 */
using Bentley.SelectServer.SES.ApiContracts;
using Product = Bentley.UsageLogging.ApiContracts.Checkout.Product;
using Bentley.UsageLogging.ApiContracts.Checkout;
using Bentley.UsageLogging.ApiContracts.Common;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Bentley.UsageLogging.Client.Implementation
{
    /// <summary>
    /// Implements ICheckoutServiceClient on top of BaseClient and declares no fields of its own, so
    /// every call relies on what the base constructor received and on the inherited Logger,
    /// JsonContentType and MakeRequest members.
    /// </summary>
    internal class CheckoutClient : BaseClient, ICheckoutServiceClient
    {
        /// <summary>
        /// Both constructors only forward to the matching base constructor: this one takes a
        /// SecurityToken, the next an AuthData, and each passes the optional logger through
        /// unchanged, null included.
        /// </summary>
        public CheckoutClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null)
            : base(buddiKey, options, token, logger)
        {
        }

        public CheckoutClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null)
            : base(buddiKey, options, authData, logger)
        {
        }

        /// <summary>
        /// Gets the available user products for checkout.
        /// </summary>
        /// <param name="ultimateId">The Ultimate Id.</param>
        /// <param name="machineName">The machine name.</param>
        public async Task<IEnumerable<AvailableCheckoutResponse>> GetUserProductsAvailableForCheckout(long ultimateId, string machineName = "", bool includeRestrictions = true)
        {
            Logger.Debug("Get available checkouts");
            // Example: ultimateId 42 gives "available/42". The route has no scheme or leading
            // slash, so HttpRequestMessage treats it as a relative URI.
            string route = "available/{ultimateId}".Replace("{ultimateId}", ultimateId.ToString());
            // Null and empty machine names both skip this parameter. For "my pc" the route becomes
            // "available/42?machineName=my%20pc".
            if (!string.IsNullOrEmpty(machineName))
            {
                // The machine name is URL encoded, so names containing '&', '#', '?' or spaces
                // stay inside their own query value.
                route += "?machineName=" + Uri.EscapeDataString(machineName);
            }
            // includeRestrictions is always added after the machine name, so the helper may
            // receive a route that already carries a query string.
            route = NetworkHelper.AddQueryParameter(route, "includeRestrictions", includeRestrictions);
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, route))
            {
                // The result is read as a sequence of AvailableCheckoutResponse. Because the await
                // sits inside the using block, the request is disposed only after the call has
                // finished.
                return await MakeRequest<IEnumerable<AvailableCheckoutResponse>>(req);
            }
        }

        /// <summary>
        /// Unlike the user variant, the country code is a path segment and every option is passed
        /// to the query helper. includeRestrictions defaults to false here, not true.
        /// </summary>
        public async Task<IEnumerable<AvailableCheckoutResponse>> GetProductsAvailableForCheckoutByUltimate(long ultimateId, string countryIso, bool includeRestrictions = false, bool explodeChildren = false, string activationKey = null, bool includePractitioner = true)
        {
            Logger.Debug("Get available checkouts by ultimate");
            // Example: ultimateId 42 and countryIso "US" give "available/42/US". The code is
            // substituted as given, and a null countryIso makes string.Replace delete the
            // placeholder, which leaves "available/42/".
            string route = "available/{ultimateId}/{countryIso}".Replace("{ultimateId}", ultimateId.ToString()).Replace("{countryIso}", countryIso);
            route = NetworkHelper.AddQueryParameter(route, "includeRestrictions", includeRestrictions);
            route = NetworkHelper.AddQueryParameter(route, "explodeChildren", explodeChildren);
            // activationKey defaults to null and is handed to the helper unchanged, like the
            // boolean flags around it.
            route = NetworkHelper.AddQueryParameter(route, "activationKey", activationKey);
            route = NetworkHelper.AddQueryParameter(route, "includePractitioner", includePractitioner);
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, route))
            {
                return await MakeRequest<IEnumerable<AvailableCheckoutResponse>>(req);
            }
        }


        /// <summary>
        /// Checkin
        /// </summary>
        public async Task<ApiResponse> Checkin(CheckinRequest request)
        {
            Logger.Debug("Checkin request");
            // data starts empty and is replaced by the serialized request. Any exception before
            // that leaves the method through the rethrow below, so an empty body is never sent
            // from here.
            string data = string.Empty;
            try
            {

                // The null check is inside the try so that a missing request is logged by the
                // catch before it propagates.
                if (request == null)
                {
                    throw new ArgumentNullException("CheckinRequest");
                }

                // Every field is checked before serialization, so invalid input fails here without
                // any HTTP traffic. The date and the policy id are checked as strings, and the
                // policy id check gets a true flag.
                ArgumentChecker.CheckDate_String(request.CurrentDateUtc, "CheckinRequest.CurrentDateUtc");
                ArgumentChecker.CheckGuid_String(request.PolicyId, "CheckinRequest.PolicyId", true);
                ArgumentChecker.CheckProductId_String(request.ProductId);
                // The full serialized body that is about to be sent is written to the debug log.
                data = JsonConvert.SerializeObject(request);
                Logger.Debug("CheckinRequest data - '" + data + "'");
            }
            catch (Exception ex)
            {
                // This catch takes every exception type, so null, validation and serialization
                // failures are all logged under the serialization message. The bare throw then
                // rethrows each one with its stack trace kept.
                Logger.Error("Failed to serialize CheckInRequest: " + ex.FormatException());
                throw;
            }

            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Delete, ""))
            {
                // The body is UTF-8 with the inherited JSON content type. Disposing the request at
                // the end of the using block also disposes this content.
                req.Content = new StringContent(data, Encoding.UTF8, JsonContentType);
                ApiResponse response = await MakeRequest<ApiResponse>(req);
                // RequestId is read from the returned response for the debug trace before the
                // response is handed back.
                Logger.DebugFormat("Finished request: requestId = {0}", response.RequestId);
                return response;
            }
        }


        /// <summary>
        /// Follows the same null check, validation, logging and DELETE-with-body steps as Checkin,
        /// but for a CheckinOnBehalfOfRequest.
        /// </summary>
        public async Task<ApiResponse> CheckinOnBehalfOf(CheckinOnBehalfOfRequest request)
        {
            Logger.Debug("Checkin request");
            string data = string.Empty;
            try
            {

                if (request == null)
                {
                    throw new ArgumentNullException("CheckinOnBehalfOfRequest");
                }

                ArgumentChecker.CheckDate_String(request.CurrentDateUtc, "CheckinRequest.CurrentDateUtc");
                ArgumentChecker.CheckGuid_String(request.PolicyId, "CheckinRequest.PolicyId", true);
                ArgumentChecker.CheckProductId_String(request.ProductId);
                data = JsonConvert.SerializeObject(request);
                Logger.Debug("CheckinRequest data - '" + data + "'");
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to serialize CheckInRequest: " + ex.FormatException());
                throw;
            }

            // The only difference on the wire from Checkin is the "onbehalfof" route. The method
            // and body handling are identical.
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Delete, "onbehalfof"))
            {
                req.Content = new StringContent(data, Encoding.UTF8, JsonContentType);
                ApiResponse response = await MakeRequest<ApiResponse>(req);
                Logger.DebugFormat("Finished request: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// SS checkin: it checks the date and the policy id like Checkin but runs no product id
        /// check, then DELETEs the JSON body to "checkinSS".
        /// </summary>
        public async Task<ApiResponse> CheckinSS(CheckinSSRequest request)
        {
            Logger.Debug("CheckinSS request");
            string data = string.Empty;
            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("CheckinSSRequest");
                }

                ArgumentChecker.CheckDate_String(request.CurrentDateUtc, "CheckinSSRequest.CurrentDateUtc");
                ArgumentChecker.CheckGuid_String(request.PolicyId, "CheckinSSRequest.PolicyId", true);
                data = JsonConvert.SerializeObject(request);
                Logger.Debug("CheckinSSRequest data - '" + data + "'");
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to serialize CheckInSSRequest: " + ex.FormatException());
                throw;
            }

            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Delete, "checkinSS"))
            {
                req.Content = new StringContent(data, Encoding.UTF8, JsonContentType);
                ApiResponse response = await MakeRequest<ApiResponse>(req);
                Logger.DebugFormat("Finished request: requestId = {0}", response.RequestId);
                return response;
            }
        }
        /// <summary>
        /// Posts an OEM checkout to "oem". The checks match Checkout except that there is no
        /// practitioner check.
        /// </summary>
        public async Task<CheckoutResponse> CheckoutOem(CheckoutOemRequest request)
        {
            Logger.Debug("Checkout oem request");
            string data = string.Empty;

            try
            {
                // The catch below handles only JsonSerializationException. The
                // ArgumentNullException thrown here, and anything the checkers throw, propagate
                // without the error log entry.
                if (request == null)
                {
                    throw new ArgumentNullException("CheckoutRequest");
                }

                // Each date goes through CheckIfDefault along with its full property path as the
                // argument name.
                ArgumentChecker.CheckIfDefault(request.ClientTime, "CheckoutRequest.ClientTime");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "CheckoutRequest.EndDateZ");
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "CheckoutRequest.StartDateZ");
                // Products must be non-null. Each product group's version and product id are
                // checked, so one bad entry fails the whole request before anything is sent.
                foreach (var group in request.Products)
                {
                    ArgumentChecker.CheckVersion(group.Version);
                    ArgumentChecker.CheckProductId(group.ProductId);
                }
                data = JsonConvert.SerializeObject(request);
                Logger.Debug("CheckoutRequest data - '" + data + "'");
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize CheckoutRequest: " + ex.FormatException());
                throw;
            }



            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, "oem"))
            {
                req.Content = new StringContent(data, Encoding.UTF8, JsonContentType);
                CheckoutResponse response = await MakeRequest<CheckoutResponse>(req);
                Logger.DebugFormat("Finished oem checkout: requestId = {0}", response.RequestId);
                return response;
            }
        }
        /// <summary>
        /// Plain checkout. It checks the dates and every product, adds a licence id check for
        /// capped practitioner requests, then serializes the request and POSTs it to the empty
        /// relative route.
        /// </summary>
        public async Task<CheckoutResponse> Checkout(CheckoutRequest request)
        {
            Logger.Debug("Checkout request");
            string data = string.Empty;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("CheckoutRequest");
                }

                ArgumentChecker.CheckIfDefault(request.ClientTime, "CheckoutRequest.ClientTime");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "CheckoutRequest.EndDateZ");
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "CheckoutRequest.StartDateZ");
                foreach (var group in request.Products)
                {
                    ArgumentChecker.CheckVersion(group.Version);
                    ArgumentChecker.CheckProductId(group.ProductId);
                }
                // PractitionerLicenseId is converted to text and checked as a GUID string only
                // when CappedPractitioner is true. For other requests it is serialized without any
                // check.
                if (request.CappedPractitioner)
                {
                    ArgumentChecker.CheckGuid_String(request.PractitionerLicenseId.ToString(), "CheckoutRequest.PractitionerLicenseId", true);
                }
                data = JsonConvert.SerializeObject(request);
                Logger.Debug("CheckoutRequest data - '" + data + "'");
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize CheckoutRequest: " + ex.FormatException());
                throw;
            }



            // The empty route is what separates a plain checkout from the "oem", "onbehalfof",
            // "bulk" and "checkoutSS" posts made by the other methods.
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, ""))
            {
                req.Content = new StringContent(data, Encoding.UTF8, JsonContentType);
                CheckoutResponse response = await MakeRequest<CheckoutResponse>(req);
                Logger.DebugFormat("Finished checkout: requestId = {0}", response.RequestId);
                return response;
            }
        }
        /// <summary>
        /// Renews checkouts by POSTing to "renew" with no null check, validation or try block. A
        /// null request is sent as the JSON literal null, and serialization errors propagate
        /// without being logged.
        /// </summary>
        public async Task<CheckoutResponse> RedownloadCheckout(CheckoutRenewRequest request)
        {
            Logger.Debug("Renewing checkouts");
            string data = JsonConvert.SerializeObject(request);

            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, "renew"))
            {
                req.Content = new StringContent(data, Encoding.UTF8, JsonContentType);
                CheckoutResponse response = await MakeRequest<CheckoutResponse>(req);
                Logger.DebugFormat("Finished checkout renewal: requestId = {0}", response.RequestId);
                return response;
            }
        }
        /// <summary>
        /// Runs the same checks as Checkout, capped practitioner licence check included, and posts
        /// to "onbehalfof". That is the route CheckinOnBehalfOf uses, but with POST instead of
        /// DELETE.
        /// </summary>
        public async Task<CheckoutResponse> CheckoutOnBehalfOf(CheckoutOnBehalfOfRequest request)
        {
            Logger.Debug("Checkout on behalf of request");
            string data = string.Empty;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("CheckoutOnBehalfOfRequest");
                }

                ArgumentChecker.CheckIfDefault(request.ClientTime, "CheckoutOnBehalfOfRequest.ClientTime");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "CheckoutOnBehalfOfRequest.EndDateZ");
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "CheckoutOnBehalfOfRequest.StartDateZ");
                foreach (var group in request.Products)
                {
                    ArgumentChecker.CheckVersion(group.Version);
                    ArgumentChecker.CheckProductId(group.ProductId);
                }

                if (request.CappedPractitioner)
                {
                    ArgumentChecker.CheckGuid_String(request.PractitionerLicenseId.ToString(), "CheckoutOnBehalfOfRequest.PractitionerLicenseId", true);
                }
                data = JsonConvert.SerializeObject(request);
                Logger.Debug("CheckoutOnBehalfOfRequest data - '" + data + "'");
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize CheckoutOnBehalfOfRequest: " + ex.FormatException());
                throw;
            }

            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, "onbehalfof"))
            {
                req.Content = new StringContent(data, Encoding.UTF8, JsonContentType);
                CheckoutResponse response = await MakeRequest<CheckoutResponse>(req);
                Logger.DebugFormat("Finished checkout on behalf of: requestId = {0}", response.RequestId);
                return response;
            }
        }
        /// <inheritdoc cref="ICheckoutServiceClient.CheckoutSS(CheckoutSSRequest)" />
        public async Task<CheckoutSSResponse> CheckoutSS(CheckoutSSRequest request)
        {
            // Checks out a single SS product rather than a list. The dates are checked as in
            // Checkout, the version goes through CheckIfVersionNotZero instead of CheckVersion,
            // and activation key, usage country and machine name must be non-empty.
            Logger.Debug("CheckoutSS request");
            string data = string.Empty;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("CheckoutSSRequest");
                }

                ArgumentChecker.CheckIfDefault(request.ClientTime, "CheckoutSSRequest.ClientTime");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "CheckoutSSRequest.EndDateZ");
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "CheckoutSSRequest.StartDateZ");
                // request.Product must be non-null, because its Version and ProductId are read
                // directly.
                ArgumentChecker.CheckIfVersionNotZero(request.Product.Version);
                ArgumentChecker.CheckProductId(request.Product.ProductId);
                // All three string checks pass the same false flag.
                ArgumentChecker.CheckIfNotEmpty(request.ActivationKey, "CheckoutSSRequest.ActivationKey", false);
                ArgumentChecker.CheckIfNotEmpty(request.UsageCountryISO, "CheckoutSSRequest.UsageCountryISO", false);
                ArgumentChecker.CheckIfNotEmpty(request.MachineName, "CheckoutSSRequest.MachineName", false);

                data = JsonConvert.SerializeObject(request);
                Logger.Debug("CheckoutSSRequest data - '" + data + "'");
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize CheckoutSSRequest: " + ex.FormatException());
                throw;
            }

            // The reply is read as a CheckoutSSResponse, the same type GetCheckedOutLicenseSS
            // returns for a licence checked out earlier.
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, "checkoutSS"))
            {
                req.Content = new StringContent(data, Encoding.UTF8, JsonContentType);
                CheckoutSSResponse response = await MakeRequest<CheckoutSSResponse>(req);
                Logger.DebugFormat("Finished checkout select server: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <inheritdoc cref="ICheckoutServiceClient.StoreCheckoutInformationSS(StoreCheckoutInformationSSRequest)" />
        public async Task<ApiResponse> StoreCheckoutInformationSS(StoreCheckoutInformationSSRequest request)
        {
            // Sends SS checkout details to "storeCheckoutInfoSS". It first checks that checkout
            // id, machine name and policy id are non-empty and that product id and version pass
            // their checks.
            Logger.Debug("StoreCheckoutInformationSS request");
            string data = string.Empty;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("StoreCheckoutInformationSSRequest");
                }

                ArgumentChecker.CheckIfNotEmpty(request.CheckoutId, "StoreCheckoutInformationSSRequest.CheckoutId", false);
                ArgumentChecker.CheckIfNotEmpty(request.MachineName, "StoreCheckoutInformationSSRequest.MachineName", false);
                // The name passed for PolicyId is
                // "StoreCheckoutInformationSSRequest.PolicyFileID", so any error from this check
                // carries that label.
                ArgumentChecker.CheckIfNotEmpty(request.PolicyId, "StoreCheckoutInformationSSRequest.PolicyFileID", false);
                ArgumentChecker.CheckProductId(request.ProductId);
                ArgumentChecker.CheckVersion(request.Version);

                data = JsonConvert.SerializeObject(request);
                Logger.Debug("StoreCheckoutInformationSSRequest data - '" + data + "'");
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize StoreCheckoutInformationSSRequest: " + ex.FormatException());
                throw;
            }

            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, "storeCheckoutInfoSS"))
            {
                req.Content = new StringContent(data, Encoding.UTF8, JsonContentType);
                ApiResponse response = await MakeRequest<ApiResponse>(req);
                Logger.DebugFormat("Finished StoreCheckoutInformationSS: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <inheritdoc cref="ICheckoutServiceClient.GetCheckoutInfoByHostNameSS(string, int, long)" />
        public async Task<GetCheckoutInfoByHostNameResponse> GetCheckoutInfoByHostNameSS(string machineName, int productId, long version)
        {
            // These checks run outside any try block, so argument errors reach the caller without
            // an error log entry.
            Logger.Debug("Getting CheckoutInformation records by HostName");
            ArgumentChecker.CheckIfNotEmpty(machineName, nameof(machineName), false);
            ArgumentChecker.CheckProductId(productId);
            ArgumentChecker.CheckVersion(version);
            // Example: machineName "WS01", productId 1000 and version 7 give
            // "getCheckoutInfoByHostNameSS/machineName/WS01/productId/1000/version/7". The machine
            // name is substituted as given.
            string route = "getCheckoutInfoByHostNameSS/machineName/{machineName}/productId/{productId}/version/{version}".Replace("{machineName}", machineName).Replace("{productId}", productId.ToString()).Replace("{version}", version.ToString());
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, route))
            {
                return await MakeRequest<GetCheckoutInfoByHostNameResponse>(req);
            }
        }
        /// <inheritdoc cref="ICheckoutServiceClient.GetCheckoutInfoSS(string)" />
        public async Task<GetCheckoutInfoResponse> GetCheckoutInfoSS(string checkoutId)
        {
            // Looks up one checkout record by id. An empty id is rejected before the
            // "getCheckoutInfoSS/checkoutId/{checkoutId}" route is built.
            Logger.Debug("Getting CheckoutInformation record by checkoutId");
            ArgumentChecker.CheckIfNotEmpty(checkoutId, nameof(checkoutId), false);
            string route = "getCheckoutInfoSS/checkoutId/{checkoutId}".Replace("{checkoutId}", checkoutId);
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, route))
            {
                return await MakeRequest<GetCheckoutInfoResponse>(req);
            }
        }
        /// <inheritdoc cref="ICheckoutServiceClient.GetCheckedOutLicenseSS(string)" />
        public async Task<CheckoutSSResponse> GetCheckedOutLicenseSS(string policyId)
        {
            // Fetches the licence checked out earlier for the given policy id, in the same
            // response shape as a new CheckoutSS result.
            Logger.Debug("Getting previously checked out license by policyId");
            ArgumentChecker.CheckIfNotEmpty(policyId, nameof(policyId), false);
            string route = "getCheckedOutLicenseSS/policyId/{policyId}".Replace("{policyId}", policyId);
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, route))
            {
                return await MakeRequest<CheckoutSSResponse>(req);
            }
        }

        /// <summary>
        /// Posts to "bulk" after the same date and per-product checks as Checkout but without the
        /// practitioner check, and returns a BulkCheckoutResponse whose RequestId is logged.
        /// </summary>
        public async Task<BulkCheckoutResponse> BulkCheckout(BulkCheckoutRequest request)
        {
            Logger.Debug("Bulk checkout request");
            string data = string.Empty;

            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException("BulkCheckoutRequest");
                }

                ArgumentChecker.CheckIfDefault(request.ClientTime, "BulkCheckoutRequest.ClientTime");
                ArgumentChecker.CheckIfDefault(request.EndDateZ, "BulkCheckoutRequest.EndDateZ");
                ArgumentChecker.CheckIfDefault(request.StartDateZ, "BulkCheckoutRequest.StartDateZ");
                foreach (var group in request.Products)
                {
                    ArgumentChecker.CheckVersion(group.Version);
                    ArgumentChecker.CheckProductId(group.ProductId);
                }
                data = JsonConvert.SerializeObject(request);
                Logger.Debug("BulkCheckoutRequest data - '" + data + "'");
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize BulkCheckoutRequest: " + ex.FormatException());
                throw;
            }
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, "bulk"))
            {
                // This body uses Encoding.Default, the platform's default encoding, while most
                // other methods here use UTF-8. The content type is the same JSON type.
                req.Content = new StringContent(data, System.Text.Encoding.Default, JsonContentType);
                BulkCheckoutResponse response = await MakeRequest<BulkCheckoutResponse>(req);
                Logger.DebugFormat("Finished checkout on behalf of: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Starts an export of active checkouts by POSTing to "exportActiveCheckouts" and returns
        /// the server's reply as a plain string.
        /// </summary>
        public async Task<string> TriggerActiveCheckoutExport(ExportActiveCheckoutsRequest exportActiveCheckoutsRequest)
        {
            string requestData = "";
            Logger.Debug("ExportActiveCheckouts request");

            // A null request is allowed. It sends an empty body with the JSON content type instead
            // of throwing.
            if (exportActiveCheckoutsRequest != null)
            {
                requestData = JsonConvert.SerializeObject(exportActiveCheckoutsRequest);
            }

            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, "exportActiveCheckouts"))
            {
                req.Content = new StringContent(requestData, Encoding.UTF8, JsonContentType);
                string response = await MakeRequest<string>(req);
                Logger.DebugFormat("Finished ExportActiveCheckouts: response", response);
                return response;
            }
        }

        /// <summary>
        /// Get bulk checkout status of the job.
        /// </summary>
        public async Task<BulkCheckoutStatusResponse> BulkCheckoutStatusByJob(long ultimateId, Guid jobId)
        {
            // Reads the status of one bulk job. jobId goes through CheckIfDefault, and only an
            // ArgumentNullException from that check is logged before it is rethrown.
            Logger.Debug("Getting bulk checkout status by job");

            try
            {
                ArgumentChecker.CheckIfDefault(jobId, nameof(jobId));
            }
            catch (ArgumentNullException ex)
            {
                Logger.Error("Argument exception occurred: " + ex.FormatException());
                throw;
            }

            // Example: ultimateId 42 gives "bulkstatus/42/" followed by the job GUID in the
            // lowercase hyphenated form that Guid.ToString() produces by default.
            string route = "bulkstatus/{ultimateId}/{jobId}".Replace("{ultimateId}", ultimateId.ToString()).Replace("{jobId}", jobId.ToString());
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, route))
            {
                return await MakeRequest<BulkCheckoutStatusResponse>(req);
            }
        }


        /// <summary>
        /// Gets the current checkout status of each product from the bulk checkout service.
        /// </summary>
        /// <param name="ultimateId">The Ultimate Id.</param>
        public async Task<BulkCheckoutStatusResponse> BulkCheckoutStatus(long ultimateId)
        {
            // Nothing is checked here. ultimateId 42 gives "bulkstatus/42", the prefix of the
            // per-job route above.
            Logger.Debug("Getting bulk checkout status");
            string route = "bulkstatus/{ultimateId}".Replace("{ultimateId}", ultimateId.ToString());
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, route))
            {
                return await MakeRequest<BulkCheckoutStatusResponse>(req);
            }
        }

        /// <summary>
        /// Deletes a given bulk checkout job
        /// </summary>
        public async Task<bool> DeleteBulkCheckoutJob(long ultimateId, Guid jobId)
        {
            // Uses the same route that BulkCheckoutStatusByJob reads, told apart only by the
            // DELETE verb, and reads the server's reply as a bool.
            Logger.Debug("Deleting bulk checkout job bulk checkout status");


            try
            {
                ArgumentChecker.CheckIfDefault(jobId, nameof(jobId));
            }
            catch (ArgumentNullException ex)
            {
                Logger.Error("Argument exception occurred: " + ex.FormatException());
                throw;
            }

            string route = "bulkstatus/{ultimateId}/{jobId}".Replace("{ultimateId}", ultimateId.ToString()).Replace("{jobId}", jobId.ToString());
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Delete, route))
            {
                return await MakeRequest<bool>(req);
            }
        }
        public async Task<DownloadKeyResponse> GetBulkJobDownloadKey(DownloadKeyRequest requestData)
        {
            // POSTs the serialized DownloadKeyRequest to "fileDownloadKey" with no validation, so
            // a null request is sent as the JSON literal null.
            Logger.Debug("Getting download key");
            string route = "fileDownloadKey";

            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, route))
            {
                // Like BulkCheckout, this body is encoded with Encoding.Default rather than UTF-8.
                req.Content = new StringContent(JsonConvert.SerializeObject(requestData), Encoding.Default, JsonContentType);
                return await MakeRequest<DownloadKeyResponse>(req);
            }
        }

        /// <summary>
        /// Gets the checkouts filtered by the passed in parameters.
        /// </summary>
        /// <param name="ultimateId">The Ultimate Id.</param>
        /// <param name="machineName">The Machine name.</param>
        /// <param name="userName">The User name.</param>
        /// <param name="productId">The Product Id.</param>
        public async Task<IEnumerable<CheckoutRecordResponse>> GetCheckouts(long ultimateId, string machineName = null, string userName = null, string countryIso = null, string productId = null, string featureString = null, string policyId = null)
        {
            // Every filter is optional, and only ultimateId goes into the path.
            Logger.Debug("Getting checkouts");
            string route = "ultimateId/{ultimateId}".Replace("{ultimateId}", ultimateId.ToString());
            // Each call's returned route feeds the next, so the helper decides how null filters
            // and the separators between parameters are handled.
            route = NetworkHelper.AddQueryParameter(route, "machineName", machineName);
            route = NetworkHelper.AddQueryParameter(route, "userName", userName);
            route = NetworkHelper.AddQueryParameter(route, "countryIso", countryIso);
            route = NetworkHelper.AddQueryParameter(route, "productId", productId);
            route = NetworkHelper.AddQueryParameter(route, "featureString", featureString);
            route = NetworkHelper.AddQueryParameter(route, "policyId", policyId);
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, route))
            {
                return await MakeRequest<IEnumerable<CheckoutRecordResponse>>(req);
            }
        }
        public async Task<IEnumerable<CheckoutRecordResponse>> GetActiveCheckoutRecords(long ultimateId, string productId, string countryIso, string featureString, string machineName, string userName, string activationKey, bool convertNames, bool cappedPractitioner, string practitionerLicenseId, bool isGlobal = false)
        {
            // Unlike GetCheckouts, this route ends in a slash before the query parameters. The
            // three booleans are always passed, so only their values vary between calls.
            Logger.Debug("Getting active checkout records");
            string route = "activeCheckoutRecords/ultimateId/{ultimateId}/".Replace("{ultimateId}", ultimateId.ToString());
            route = NetworkHelper.AddQueryParameter(route, "productId", productId);
            route = NetworkHelper.AddQueryParameter(route, "countryIso", countryIso);
            route = NetworkHelper.AddQueryParameter(route, "featureString", featureString);
            route = NetworkHelper.AddQueryParameter(route, "machineName", machineName);
            route = NetworkHelper.AddQueryParameter(route, "userName", userName);
            route = NetworkHelper.AddQueryParameter(route, "activationKey", activationKey);
            route = NetworkHelper.AddQueryParameter(route, "convertNames", convertNames);
            route = NetworkHelper.AddQueryParameter(route, "cappedPractitioner", cappedPractitioner);
            route = NetworkHelper.AddQueryParameter(route, "practitionerLicenseId", practitionerLicenseId);
            route = NetworkHelper.AddQueryParameter(route, "isGlobal", isGlobal);
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, route))
            {
                return await MakeRequest<IEnumerable<CheckoutRecordResponse>>(req);
            }
        }

        /// <summary>
        /// POSTs to "export" with no content and returns the reply as a string, unlike
        /// TriggerActiveCheckoutExport, which sends a body.
        /// </summary>
        public async Task<string> TriggerExport()
        {
            Logger.Debug("Triggering Export");
            string route = "export";
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, route))
            {
                return await MakeRequest<string>(req);
            }

        }

        /// <summary>
        /// Cleanup the checkouts.
        /// </summary>
        public async Task<ApiResponse> CleanupCheckouts(long ultimateId)
        {
            Logger.Debug("Cleanup checkouts");

            // Here the try wraps the whole request, so failures from MakeRequest itself, not only
            // from building the route, are logged with the CleanupCheckouts prefix and rethrown.
            try
            {
                // Cleanup checkouts
                string route = "cleanup/{ultimateId}".Replace("{ultimateId}", ultimateId.ToString());
                using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Delete, route))
                {
                    ApiResponse response = await MakeRequest<ApiResponse>(req);
                    Logger.DebugFormat("Finished request: requestId = {0}", response.RequestId);
                    return response;
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("CleanupCheckouts error: {0}", ex.FormatException());
                throw;
            }
        }
        /// <summary>
        /// Deletes the stored checkout information for one checkout id. The id is not checked and
        /// is substituted into the path as given.
        /// </summary>
        public async Task<ApiResponse> CleanupCheckoutInformationByCheckoutId(string checkoutId, bool isSelectServerGateway)
        {
            Logger.Debug("Cleanup checkout information");

            // Example: checkoutId "abc" with isSelectServerGateway true gives
            // "cleanupCheckoutInformationByCheckoutId/abc/True", because bool.ToString() yields
            // "True" or "False" with a capital first letter.
            try
            {
                // Cleanup checkout
                string route = "cleanupCheckoutInformationByCheckoutId/{checkoutId}/{isSelectServerGateway}".Replace("{checkoutId}", checkoutId).Replace("{isSelectServerGateway}", isSelectServerGateway.ToString());
                using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Delete, route))
                {
                    ApiResponse response = await MakeRequest<ApiResponse>(req);
                    Logger.DebugFormat("Finished request: requestId = {0}", response.RequestId);
                    return response;
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("CleanupCheckoutInformation error: {0}", ex.FormatException());
                throw;
            }
        }
        /// <summary>
        /// Posts the product list to "maxCheckoutDate" and returns the service's
        /// GetMaxCheckoutDateForProductResponse, logging its RequestId.
        /// </summary>
        public async Task<GetMaxCheckoutDateForProductResponse> GetMaxCheckoutDateForProduct(List<Product> products)
        {
            Logger.Debug("Getting MaxCheckoutDate information");
            string data = string.Empty;

            try
            {
                // A null list leaves data as an empty string, so an empty body is posted instead
                // of an error being raised. An empty list serializes to "[]".
                if (products != null)
                {
                    // Product resolves to the Checkout contracts type through the using alias at
                    // the top of the file, and every entry's ProductID is checked before the list
                    // is serialized.
                    products.ForEach(p => ArgumentChecker.CheckProductId(p.ProductID));
                    data = JsonConvert.SerializeObject(products);
                }
                Logger.Debug("GetMaxCheckoutDateForProduct data - '" + data + "'");
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize GetMaxCheckoutDateForProduct: " + ex.FormatException());
                throw;
            }
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Post, "maxCheckoutDate"))
            {
                req.Content = new StringContent(data, Encoding.UTF8, JsonContentType);
                GetMaxCheckoutDateForProductResponse response = await MakeRequest<GetMaxCheckoutDateForProductResponse>(req);
                Logger.DebugFormat("Finished GetMaxCheckoutDateForProduct: requestId = {0}", response.RequestId);
                return response;
            }
        }

        public async Task<bool> GetIsEnabled(long ultimateId, string countryIso)
        {
            Logger.Debug("CheckoutsEnabled");

            // Reads a bool from "isEnabled/{ultimateId}/{countryIso}". Neither value is checked,
            // and the country code is substituted as given.
            string route = "isEnabled/{ultimateId}/{countryIso}".Replace("{ultimateId}", ultimateId.ToString()).Replace("{countryIso}", countryIso);
            using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Get, route))
            {
                return await MakeRequest<bool>(req);
            }
        }

        HttpResponseMessage ICheckoutServiceClient.CheckoutServicePing()
        {
            // Synchronous interface member. Task.Run moves the async ping to a thread-pool thread,
            // so blocking with GetAwaiter().GetResult() does not wait on the caller's
            // synchronization context, and any exception surfaces unwrapped rather than as an
            // AggregateException.
            return Task.Run(async () => await CheckoutServicePing()).GetAwaiter().GetResult();
        }

        public async Task<HttpResponseMessage> CheckoutServicePing()
        {
            // Sends a HEAD request to "ping" through the untyped MakeRequest overload and returns
            // the raw HttpResponseMessage, which the caller then owns and should dispose.
            Logger.Debug("Checkout ping");
            try
            {
                using (HttpRequestMessage req = new HttpRequestMessage(HttpMethod.Head, "ping"))
                {
                    return await MakeRequest(req);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into a null result, so callers must test for
                // null instead of catching.
                Logger.ErrorFormat("Ping error: {0}", ex.FormatException());
                return null;
            }
        }
    }
}
