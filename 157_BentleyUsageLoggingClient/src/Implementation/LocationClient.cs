using Bentley.UsageLogging.ApiContracts.Location;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.IdentityModel.Tokens;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Bentley.UsageLogging.Client.Implementation
{
    internal class LocationClient : BaseClient, ILocationServiceClient
    {
        public LocationClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null)
            : base(buddiKey, options, token, logger)
        { }

        public LocationClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null)
            : base(buddiKey, options, authData, logger)
        { }

        public async Task<LogPostingConfirmationResponse> ConfirmFeatureLogPostingAsync
            (LogPostingConfirmationRequest request)
        {
            Logger.Debug("Posting feature log posting confirmation");

            // Attempt to serialize the log posting confirmation request.
            string requestData = string.Empty;
            // Validation throws inside this try, but only JsonSerializationException is caught.
            // Argument errors propagate without being logged here, unlike the location calls.
            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException(nameof(LogPostingConfirmationRequest));
                }

                // The XOR accepts exactly one identifier: ProductId above zero or a non-blank
                // ClientId. Both set or neither set are rejected, so ProductId 0 with ClientId ""
                // fails, as does ProductId 5 with ClientId "abc".
                if (!(request.ProductId > 0 ^ !string.IsNullOrWhiteSpace(request.ClientId)))
                {
                    throw new ArgumentException("Must provide exactly one of ProductId or ClientId. ProductIds must be used for Bentley Products");
                }

                requestData = JsonConvert.SerializeObject(request);
                Logger.Debug("LogPostingConfirmationRequest data: '" + requestData + "'");
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize LogPostingConfirmationRequest: " + ex.FormatException());
                throw;
            }

            var confirmFeatureLogRequest = new HttpRequestMessage(HttpMethod.Put, "featureLog")
            {
                Content = new StringContent(requestData, Encoding.UTF8, JsonContentType),
            };

            // Disposing the request also disposes its StringContent once MakeRequest has finished
            // with it.
            using (var req = confirmFeatureLogRequest)
            {
                var response = await MakeRequest<LogPostingConfirmationResponse>(req);
                // This assumes MakeRequest returns a non-null response. A null would throw here
                // after the request had already been sent.
                Logger.DebugFormat("Finished feature log posting confirmation: requestId = {0}", response.RequestId);
                return response;
            }
        }

        public async Task<LogPostingConfirmationResponse> ConfirmUsageLogPostingAsync
            (LogPostingConfirmationRequest request)
        {
            Logger.Debug("Posting usage log posting confirmation");

            // Attempt to serialize the log posting confirmation request.
            string requestData = string.Empty;
            // As in the feature confirmation, argument exceptions escape this try unlogged; only
            // serialization failures are logged.
            try
            {
                if (request == null)
                {
                    throw new ArgumentNullException(nameof(LogPostingConfirmationRequest));
                }

                if (!(request.ProductId > 0 ^ !string.IsNullOrWhiteSpace(request.ClientId)))
                {
                    throw new ArgumentException("Must provide exactly one of ProductId or ClientId. ProductIds must be used for Bentley Products");
                }

                requestData = JsonConvert.SerializeObject(request);
                Logger.Debug("LogPostingConfirmationRequest data: '" + requestData + "'");
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize LogPostingConfirmationRequest: " + ex.FormatException());
                throw;
            }

            var confirmUsageLogRequest = new HttpRequestMessage(HttpMethod.Put, "usageLog")
            {
                Content = new StringContent(requestData, Encoding.UTF8, JsonContentType),
            };

            using (var req = confirmUsageLogRequest)
            {
                var response = await MakeRequest<LogPostingConfirmationResponse>(req);
                Logger.DebugFormat("Finished usage log posting confirmation: requestId = {0}", response.RequestId);
                return response;
            }

        }

        /// <summary>
        /// Gets the feature log location
        /// </summary>
        /// <param name="ultId">ULT id</param>
        /// <param name="lng">language code</param>
        /// <param name="prdId">The optional product id.</param>
        /// <param name="clientId">The optional OIDC client ID.</param>
        /// <returns>The log posting response.</returns>
        /// <exception cref="ArgumentException"> Must provide exactly one of ProductId or ClientId.</exception>
        /// <exception cref="ArgumentException"> Must provide valid language code. E.g. 'EN-US' or 'en-US'. Cannot be null, empty, or all whitespace.</exception>
        public async Task<LogPostingEndpointResponse> GetFeatureLogLocationAsync(long ultId, string lng, int prdId = 0, string clientId = "")
        {
            Logger.Debug("Getting feature log location");

            // Construct the query string needed for the web API based on presence of ProductId (for Bentley Products) or ClientId (for non Bentley Products) in the request.
            string urlsuffix;
            try
            {
                // This is the same exactly-one rule as the confirmation calls. Zero or a negative
                // prdId counts as absent, so prdId -1 with a blank clientId is rejected.
                if (!(prdId > 0 ^ !string.IsNullOrWhiteSpace(clientId)))
                {
                    throw new ArgumentException("Must provide exactly one of ProductId or ClientId. ProductIds must be used for Bentley Products");
                }

                // The language code must not be null, empty or whitespace. It is validated after
                // the identifier rule, so a bad identifier is reported first.
                ArgumentChecker.CheckIfNotEmpty(lng, nameof(lng), false);
            }
            catch (Exception ex)
            {
                Logger.Error("Argument exception occurred: " + ex.FormatException());
                throw;
            }

            // For example, ultId 42, lng "en-US" and prdId 7 produce
            // "featureLog?ultId=42&lng=en-US&prdId=7". The path is relative, so it resolves
            // against the base address the base client uses.
            urlsuffix = $"{"featureLog"}?ultId={ultId}&lng={lng}";
            if (prdId > 0)
            {
                urlsuffix += $"&prdId={prdId}";
            }
            else
            {
                // The clientId is appended without URL escaping, so characters such as '&' or '='
                // in it become part of the query string. The same holds for lng in the prefix.
                urlsuffix += "&clientId=" + clientId;
            }

            var logPostingRequest = new HttpRequestMessage(HttpMethod.Get, urlsuffix);
            using (var req = logPostingRequest)
            {
                var response = await MakeRequest<LogPostingEndpointResponse>(req);
                Logger.DebugFormat("Finished getting feature log location: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Gets the usage log location
        /// </summary>
        /// <param name="ultId">ULT id</param>
        /// <param name="lng">language code</param>
        /// <param name="prdId">The optional product id.</param>
        /// <param name="clientId">The optional OIDC client ID.</param>
        /// <returns>The log posting response.</returns>
        /// <exception cref="ArgumentException"> Must provide exactly one of ProductId or ClientId.</exception>
        /// <exception cref="ArgumentException"> Must provide valid language code. E.g. 'EN-US' or 'en-US'. Cannot be null, empty, or all whitespace.</exception>
        public async Task<LogPostingEndpointResponse> GetUsageLogLocationAsync(long ultId, string lng, int prdId = 0, string clientId = "")
        {
            Logger.Debug("Getting usage log location");

            // Construct the query string needed for the web API based on presence of ProductId (for Bentley Products) or ClientId (for non Bentley Products) in the request.
            string urlsuffix;
            try
            {
                // This is the same exactly-one rule as the feature location call. Keep the two
                // checks in step so both endpoints accept the same inputs.
                if (!(prdId > 0 ^ !string.IsNullOrWhiteSpace(clientId)))
                {
                    throw new ArgumentException("Must provide exactly one of ProductId or ClientId. ProductIds must be used for Bentley Products");
                }

                ArgumentChecker.CheckIfNotEmpty(lng, nameof(lng), false);
            }
            catch (Exception ex)
            {
                Logger.Error("Argument exception occurred: " + ex.FormatException());
                throw;
            }

            urlsuffix = $"{"usageLog"}?ultId={ultId}&lng={lng}";
            if (prdId > 0)
            {
                urlsuffix += $"&prdId={prdId}";
            }
            else
            {
                urlsuffix += "&clientId=" + clientId;
            }

            var logPostingRequest = new HttpRequestMessage(HttpMethod.Get, urlsuffix);
            using (var req = logPostingRequest)
            {
                var response = await MakeRequest<LogPostingEndpointResponse>(req);
                Logger.DebugFormat("Finished getting usage log location: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// This returns a bulk endpoint response, unlike the single-location calls.
        /// </summary>
        public async Task<LogPostingBulkEndpointResponse> GetDeployedSesLogLocationAsync(long ultId, string lng, int prdId)
        {
            Logger.Debug("Getting deployed SES log location");

            // Construct the query string needed for the web API from the ProductId in the request.
            string urlsuffix;
            try
            {
                // The deployed SES lookup has no ClientId form, so only a positive ProductId is
                // accepted.
                if (prdId <= 0)
                {
                    throw new ArgumentException("Must provide exactly one ProductId. ProductIds must be used for Bentley Products");
                }

                ArgumentChecker.CheckIfNotEmpty(lng, nameof(lng), false);
            }
            catch (Exception ex)
            {
                Logger.Error("Argument exception occurred: " + ex.FormatException());
                throw;
            }

            urlsuffix = $"{"deployedSesLog"}?ultId={ultId}&lng={lng}&prdId={prdId}";

            var logPostingRequest = new HttpRequestMessage(HttpMethod.Get, urlsuffix);
            using (var req = logPostingRequest)
            {
                var response = await MakeRequest<LogPostingBulkEndpointResponse>(req);
                Logger.DebugFormat("Finished getting deployed SES log location: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// The synchronous interface member runs the async ping on a thread-pool task and blocks on
        /// the result. Failures arrive as a null return rather than an exception, because the async
        /// method catches everything.
        /// </summary>
        HttpResponseMessage ILocationServiceClient.LocationServicePing() => Task.Run(async () => await LocationServicePing()).GetAwaiter().GetResult();

        /// <summary>
        /// Pings Location Service
        /// </summary>
        /// <returns>HTTP ping response</returns>
        public async Task<HttpResponseMessage> LocationServicePing()
        {
            Logger.Debug("Location ping");
            try
            {
                // HEAD asks only for the status and headers, so no body is expected from "ping".
                var logPostingRequest = new HttpRequestMessage(HttpMethod.Head, "ping");
                using (var req = logPostingRequest)
                {
                    // The response is returned while the request is disposed. The response object
                    // itself stays open, and the caller owns it.
                    var response = await MakeRequest(req);
                    return response;
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorFormat("Ping error: {0}", ex.FormatException());
                // A null return means the ping failed for any reason, including a network error or
                // a failure inside MakeRequest. Callers must check for null before reading the
                // status.
                return null;
            }
        }
    }
}
