/*
 * Validates usage-log and feature-log payloads, serializes them to JSON with Newtonsoft.Json and
 * posts them to the usage logging service through the inherited MakeRequest helper. It also sends
 * DELETE requests that stop machine usage and HEAD or GET pings to check reachability. Every
 * posting method follows the same order: null and field checks inside a try block, serialization,
 * building an HttpRequestMessage with a relative path, awaiting MakeRequest<T> for a typed
 * response, and logging its RequestId. The access-key variants also build a path with a query
 * string, and every method except the pings lets its validation failures propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text;

using Bentley.UsageLogging.ApiContracts.Common;
using Bentley.UsageLogging.ApiContracts.Posting;
using Bentley.UsageLogging.Client;

using Newtonsoft.Json;

using Common.Logging;

using ApiResponse = Bentley.UsageLogging.ApiContracts.Common.ApiResponse;

namespace Bentley.UsageLogging.Client.Implementation
{
    /// <summary>
    /// Posting client for the usage logging service; BaseClient supplies Logger, AuthScheme,
    /// JsonContentType and MakeRequest.
    /// </summary>
    internal class PostingClient : BaseClient, IPostingServiceClient
    {
        /// <summary>
        /// Builds a client that authenticates with a SecurityToken; the BUDDI key, options, token
        /// and optional logger all go straight to BaseClient.
        /// </summary>
        public PostingClient(string buddiKey, IUlasClientOptions options, System.IdentityModel.Tokens.SecurityToken token, ILog logger = null) : base(buddiKey, options, token, logger)
        {
        }

        /// <summary>
        /// Same as the token constructor, but the credentials come as an AuthData object that
        /// BaseClient receives unchanged.
        /// </summary>
        public PostingClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null) : base(buddiKey, options, authData, logger)
        {
        }

        /// <summary>
        /// Posts one UsageLogEntry to the empty relative path and returns the service's
        /// LogPostingResponse.
        /// </summary>
        public async Task<LogPostingResponse> PostClientLogAsync(UsageLogEntry logData)
        {
            Logger.Debug("Posting usage log entry");
            string requestBody;
            try
            {
                // This ArgumentNullException, like any exception from the ArgumentChecker calls
                // below, is not caught here, because the catch only handles
                // JsonSerializationException; it reaches the caller without an error log.
                if (logData == null)
                    throw new ArgumentNullException("logData");

                ArgumentChecker.CheckIfDefault(logData.CorrelationId, "UsageLogEntry.CorrelationId");
                ArgumentChecker.CheckIfDefault(logData.PolicyFileId, "UsageLogEntry.PolicyFileId");
                ArgumentChecker.CheckIfDefault(logData.EventTimeUtc, "UsageLogEntry.EventTimeUtc");
                ArgumentChecker.CheckVersion(logData.Version);
                ArgumentChecker.CheckIfNotEmpty(logData.HostName, "UsageLogEntry.HostName", true);

                // Serialization runs only after every check passes, so an invalid entry is never
                // converted to JSON or sent.
                requestBody = JsonConvert.SerializeObject(logData);
                // The whole serialized body is written to the debug log.
                Logger.Debug("UsageLogEntry data: '" + requestBody + "'");
            }
            catch (JsonSerializationException ex)
            {
                // Serialization failures are logged with their formatted details and then rethrown
                // unchanged, so the caller still sees the original exception.
                Logger.Error("Failed to serialize UsageLogEntry object: " + ex.FormatException());
                throw;
            }

            // The empty relative URI is the only way this overload differs in routing from the
            // batch methods, which use "usageLogBatch", "usageLog", "accessKeyUsageLogBatch" or
            // "featureLog". Disposing the request is safe here because the response is awaited
            // inside the using block.
            using (var request = new HttpRequestMessage(HttpMethod.Post, ""))
            {
                request.Content = new StringContent(requestBody, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<LogPostingResponse>(request);

                Logger.DebugFormat("Finished posting usage log entry: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Posts a batch in which each entry carries its own access key and its own
        /// DisableImsIdValidation flag, so one batch can mix entries that do and don't require an
        /// ImsUserId.
        /// </summary>
        public async Task<AccessKeyLogPostingResponse> PostClientLogAsync(AccessKeyUsageLogEntry[] usageLogBatch)
        {
            Logger.Debug("Posting usage log batch with access key");
            string requestBody;
            try
            {
                if (usageLogBatch == null)
                    throw new ArgumentNullException("usageLogBatch");

                // Each entry is checked in array order, so the first invalid entry aborts the
                // whole batch before anything is serialized or sent. An empty array passes every
                // check and is posted as "[]".
                foreach (var logData in usageLogBatch)
                {
                    // The per-entry flag only skips the ImsUserId check; all other fields are
                    // still required.
                    if(!logData.DisableImsIdValidation)
                    {
                        ArgumentChecker.CheckIfDefault(logData.UsageLog.ImsUserId, "ImsUserId");
                    }
                    ArgumentChecker.CheckIfDefault(logData.UsageLog.CorrelationId, "CorrelationId");
                    ArgumentChecker.CheckIfDefault(logData.UsageLog.PolicyFileId, "PolicyFileId");
                    ArgumentChecker.CheckIfDefault(logData.UsageLog.EventTimeUtc, "EventTimeUtc");
                    ArgumentChecker.CheckVersion(logData.UsageLog.Version);
                    ArgumentChecker.CheckIfNotEmpty(logData.AccessKey, "accessKey", false);
                    // The ClientId/ProductId pair is checked only when the client does not use
                    // Bearer authentication.
                    if (AuthScheme != TokenAuthScheme.Bearer)
                    {
                        ArgumentChecker.CheckProductIdAndClientId(logData.UsageLog.ClientId, logData.UsageLog.ProductId);
                    }
                    ArgumentChecker.CheckIfNotEmpty(logData.UsageLog.HostName, "HostName", true);
                }

                // The whole array is serialized, including each entry's AccessKey and flag, not
                // just the inner UsageLog objects.
                requestBody = JsonConvert.SerializeObject(usageLogBatch);
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize UsageLogEntry object: " + ex.FormatException());
                throw;
            }

            using (var request = new HttpRequestMessage(HttpMethod.Post, "accessKeyUsageLogBatch"))
            {
                request.Content = new StringContent(requestBody, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<AccessKeyLogPostingResponse>(request);

                Logger.DebugFormat("Finished posting usage log batch with access key: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Posts plain UsageLogEntry objects to "usageLogBatch" and returns a
        /// BatchLogPostingResponse. Unlike the array overload of PostClientLogAsync, it checks
        /// neither ImsUserId nor Version.
        /// </summary>
        public async Task<BatchLogPostingResponse> PostClientBatchLogAsync(UsageLogEntry[] usageLogBatch)
        {
            Logger.Debug("Posting usage log batch");
            string requestBody;
            try
            {
                if (usageLogBatch == null)
                    throw new ArgumentNullException("usageLogBatch");

                // Entries are validated one by one; any failure stops the loop and nothing is
                // sent.
                foreach (var logData in usageLogBatch)
                {
                    ArgumentChecker.CheckIfDefault(logData.CorrelationId, "CorrelationId");
                    ArgumentChecker.CheckIfDefault(logData.PolicyFileId, "PolicyFileId");
                    ArgumentChecker.CheckIfDefault(logData.EventTimeUtc, "EventTimeUtc");
                    if (AuthScheme != TokenAuthScheme.Bearer)
                    {
                        ArgumentChecker.CheckProductIdAndClientId(logData.ClientId, logData.ProductId);
                    }
                    ArgumentChecker.CheckIfNotEmpty(logData.HostName, "HostName", true);
                }

                requestBody = JsonConvert.SerializeObject(usageLogBatch);
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize UsageLogEntry object: " + ex.FormatException());
                throw;
            }

            using (var request = new HttpRequestMessage(HttpMethod.Post, "usageLogBatch"))
            {
                request.Content = new StringContent(requestBody, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<BatchLogPostingResponse>(request);

                Logger.DebugFormat("Finished posting usage log batch with access key: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Posts an array of UsageLogEntry objects to "usageLog" and returns a single
        /// LogPostingResponse. Here every entry must have an ImsUserId and a valid Version.
        /// </summary>
        public async Task<LogPostingResponse> PostClientLogAsync(UsageLogEntry[] usageLogBatch)
        {
            Logger.Debug("Posting usage log batch");
            string requestBody;
            try
            {
                if (usageLogBatch == null)
                    throw new ArgumentNullException("usageLogBatch");

                foreach (var logData in usageLogBatch)
                {
                    ArgumentChecker.CheckIfDefault(logData.ImsUserId, "ImsUserId");

                    ArgumentChecker.CheckIfDefault(logData.CorrelationId, "CorrelationId");
                    ArgumentChecker.CheckIfDefault(logData.PolicyFileId, "PolicyFileId");
                    ArgumentChecker.CheckIfDefault(logData.EventTimeUtc, "EventTimeUtc");
                    ArgumentChecker.CheckVersion(logData.Version);
                    // As in the other batches, the ClientId/ProductId check is skipped under
                    // Bearer authentication.
                    if (AuthScheme != TokenAuthScheme.Bearer)
                    {
                        ArgumentChecker.CheckProductIdAndClientId(logData.ClientId, logData.ProductId);
                    }
                    ArgumentChecker.CheckIfNotEmpty(logData.HostName, "HostName", true);
                }

                requestBody = JsonConvert.SerializeObject(usageLogBatch);
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize UsageLogEntry object: " + ex.FormatException());
                throw;
            }

            using (var request = new HttpRequestMessage(HttpMethod.Post, "usageLog"))
            {
                request.Content = new StringContent(requestBody, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<LogPostingResponse>(request);

                Logger.DebugFormat("Finished posting usage log batch: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Posts one entry with the access key carried in the URI path instead of the body.
        /// disableImsIdValidation has two effects: it skips the local ImsUserId check, and it is
        /// also sent to the service as a query parameter.
        /// </summary>
        public async Task<AccessKeyLogPostingResponse> PostClientLogAsync(UsageLogEntry logData, string accessKey, string remoteSid, bool disableImsIdValidation = false)
        {
            Logger.Debug("Posting usage log entry");
            string requestBody;
            try
            {
                if (logData == null)
                    throw new ArgumentNullException("logData");

                ArgumentChecker.CheckIfDefault(logData.CorrelationId, "UsageLogEntry.CorrelationId");
                // The ImsUserId check is skipped only when the caller explicitly passes true.
                if (!disableImsIdValidation)
                {
                    ArgumentChecker.CheckIfDefault(logData.ImsUserId, "UsageLogEntry.ImsUserId");
                }
                ArgumentChecker.CheckIfDefault(logData.PolicyFileId, "UsageLogEntry.PolicyFileId");
                ArgumentChecker.CheckIfDefault(logData.EventTimeUtc, "UsageLogEntry.EventTimeUtc");
                ArgumentChecker.CheckVersion(logData.Version);
                ArgumentChecker.CheckIfNotEmpty(logData.HostName, "UsageLogEntry.HostName", true);

                //Log the hostname in lowercase
                if (!string.IsNullOrEmpty(logData.HostName))
                {
                    logData.HostName = logData.HostName.ToLower();
                }

                requestBody = JsonConvert.SerializeObject(logData);
                
                Logger.Debug("UsageLogEntry data: '" + requestBody + "'");
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize UsageLogEntry object: " + ex.FormatException());
                throw;
            }
            // The access key is checked only after serialization, in its own try block, so this
            // ArgumentException is logged before being rethrown, unlike the entry checks above.
            try
            {
                ArgumentChecker.CheckIfNotEmpty(accessKey, "accessKey", false);
            }
            catch (ArgumentException ex)
            {
                Logger.ErrorFormat("PostClientLogAsync error: {0}", ex.FormatException());
                throw;
            }

            // The access key becomes the entire relative path. With accessKey "abc", remoteSid
            // "S-1" and the flag false, the result is
            // "abc?remoteSid=S-1&disableImsIdValidation=False". Without remoteSid it is
            // "abc?disableImsIdValidation=False".
            string uri = "{accessKey}";
            uri = uri.Replace("{accessKey}", accessKey);
            // A null, empty or whitespace-only remoteSid counts as absent, so the query string
            // then holds only the validation flag.
            if (!String.IsNullOrWhiteSpace(remoteSid))
            {
                var remoteSidParams = new Dictionary<string, string>();
                remoteSidParams.Add("remoteSid", remoteSid);

                var tempUri = uri;
                // FormUrlEncodedContent is used only to produce a form-URL-encoded
                // "remoteSid=value" pair. Reserved characters in the SID are escaped, and spaces
                // become '+'.
                var remoteSidString = await new FormUrlEncodedContent(remoteSidParams).ReadAsStringAsync();
                uri = tempUri + "?" + remoteSidString;

                var disableValidationParams = new Dictionary<string, string>();
                // bool.ToString yields "True" or "False" with a leading capital, and that text is
                // what the service receives.
                disableValidationParams.Add("disableImsIdValidation", disableImsIdValidation.ToString());
                tempUri = uri;
                var disableValidationString = await new FormUrlEncodedContent(disableValidationParams).ReadAsStringAsync();
                // This parameter is joined with '&' here because '?' was already added for
                // remoteSid.
                uri = tempUri + "&" + disableValidationString;
            }
            else
            {
                var disableValidationParams = new Dictionary<string, string>();
                disableValidationParams.Add("disableImsIdValidation", disableImsIdValidation.ToString());
                var tempUri = uri;
                var disableValidationString = await new FormUrlEncodedContent(disableValidationParams).ReadAsStringAsync();
                // With no remoteSid, the flag is the first query parameter, so it starts with '?'.
                uri = tempUri + "?" + disableValidationString;
            }
            using (var request = new HttpRequestMessage(HttpMethod.Post, uri))
            {
                request.Content = new StringContent(requestBody, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<AccessKeyLogPostingResponse>(request);

                Logger.DebugFormat("Finished posting usage log entry: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Posts feature usage entries to "featureLog" under the client's own credentials; every
        /// entry needs a FeatureId in addition to the usual usage-log fields.
        /// </summary>
        public async Task<LogPostingResponse> TrackFeatureUsage(FeatureLogEntry[] featureUsageData)
        {
            Logger.Debug("Posting feature usage data");
            string requestBody;
            try
            {
                if (featureUsageData == null)
                    throw new ArgumentNullException("featureUsageData");

                foreach (var logData in featureUsageData)
                {
                    ArgumentChecker.CheckIfDefault(logData.FeatureId, "FeatureId");

                    ArgumentChecker.CheckIfDefault(logData.CorrelationId, "CorrelationId");
                    ArgumentChecker.CheckIfDefault(logData.PolicyFileId, "PolicyFileId");
                    ArgumentChecker.CheckIfDefault(logData.EventTimeUtc, "EventTimeUtc");
                    ArgumentChecker.CheckVersion(logData.Version);
                    // As for the usage batches, the ClientId/ProductId check is skipped for Bearer
                    // authentication.
                    if (AuthScheme != TokenAuthScheme.Bearer)
                    {
                        ArgumentChecker.CheckProductIdAndClientId(logData.ClientId, logData.ProductId);
                    }
                    ArgumentChecker.CheckIfNotEmpty(logData.HostName, "HostName", true);
                }

                // Any failed check leaves requestBody unassigned and exits by exception, so no
                // partial batch is sent.
                requestBody = JsonConvert.SerializeObject(featureUsageData);
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize FeatureLogEntry object: " + ex.FormatException());
                throw;
            }

            using (var request = new HttpRequestMessage(HttpMethod.Post, "featureLog"))
            {
                request.Content = new StringContent(requestBody, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<LogPostingResponse>(request);

                Logger.DebugFormat("Finished posting feature usage data: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Access-key variant of feature tracking. The key goes into the path under "featureLog/",
        /// and the result comes back as an AccessKeyLogPostingResponse.
        /// </summary>
        public async Task<AccessKeyLogPostingResponse> TrackFeatureUsage(FeatureLogEntry[] featureUsageData, string accessKey, string remoteSid, bool disableImsIdValidation = false)
        {
            Logger.Debug("Posting feature usage data");
            string requestBody;
            try
            {
                if (featureUsageData == null)
                    throw new ArgumentNullException("featureUsageData");

                foreach (var logData in featureUsageData)
                {
                    ArgumentChecker.CheckIfDefault(logData.FeatureId, "FeatureId");

                    ArgumentChecker.CheckIfDefault(logData.CorrelationId, "CorrelationId");
                    ArgumentChecker.CheckIfDefault(logData.PolicyFileId, "PolicyFileId");
                    ArgumentChecker.CheckIfDefault(logData.EventTimeUtc, "EventTimeUtc");
                    ArgumentChecker.CheckVersion(logData.Version);
                    // In this overload the ClientId/ProductId check runs for every entry, whatever
                    // AuthScheme is.
                    ArgumentChecker.CheckProductIdAndClientId(logData.ClientId, logData.ProductId);
                    ArgumentChecker.CheckIfNotEmpty(logData.HostName, "HostName", true);
                }

                requestBody = JsonConvert.SerializeObject(featureUsageData);
            }
            catch (JsonSerializationException ex)
            {
                Logger.Error("Failed to serialize FeatureLogEntry object: " + ex.FormatException());
                throw;
            }
            try
            {
                // The access key is checked after the entries have been serialized; a failure here
                // is logged as a TrackFeatureUsage error and rethrown.
                ArgumentChecker.CheckIfNotEmpty(accessKey, "accessKey", false);
            }
            catch (ArgumentException ex)
            {
                Logger.ErrorFormat("TrackFeatureUsage error: {0}", ex.FormatException());
                throw;
            }
            
            // With accessKey "abc" and no remoteSid, the path becomes
            // "featureLog/abc?disableImsIdValidation=False". The query string is built the same
            // way as in PostClientLogAsync.
            string uri = "featureLog/{accessKey}";
            uri = uri.Replace("{accessKey}", accessKey);
            // Whitespace-only remoteSid values are omitted, as in the single-entry access-key
            // method.
            if (!String.IsNullOrWhiteSpace(remoteSid))
            {
                var remoteSidParams = new Dictionary<string, string>();
                remoteSidParams.Add("remoteSid", remoteSid);

                var tempUri = uri;
                var remoteSidString = await new FormUrlEncodedContent(remoteSidParams).ReadAsStringAsync();
                uri = tempUri + "?" + remoteSidString;

                var disableValidationParams = new Dictionary<string, string>();
                disableValidationParams.Add("disableImsIdValidation", disableImsIdValidation.ToString());
                tempUri = uri;
                var disableValidationString = await new FormUrlEncodedContent(disableValidationParams).ReadAsStringAsync();
                uri = tempUri + "&" + disableValidationString;
            }
            else
            {
                var disableValidationParams = new Dictionary<string, string>();
                disableValidationParams.Add("disableImsIdValidation", disableImsIdValidation.ToString());
                var tempUri = uri;
                var disableValidationString = await new FormUrlEncodedContent(disableValidationParams).ReadAsStringAsync();
                uri = tempUri + "?" + disableValidationString;
            }
            using (var request = new HttpRequestMessage(HttpMethod.Post, uri))
            {
                request.Content = new StringContent(requestBody, Encoding.UTF8, JsonContentType);
                var response = await MakeRequest<AccessKeyLogPostingResponse>(request);

                Logger.DebugFormat("Finished posting feature usage data: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Sends a DELETE whose whole identity is encoded in the path; there is no request body.
        /// </summary>
        public async Task<ApiResponse> StopMachineUsage(long ultimateId, string country, int productId, string machineName)
        {
            Logger.Debug("Stopping usage logging");
            string uri;
            try
            {
                // Validation failures are logged as StopMachineUsage errors and rethrown, so no
                // request is sent for bad input.
                ArgumentChecker.CheckProductId(productId);
                ArgumentChecker.CheckIfNotEmpty(country, "country", false);
                ArgumentChecker.CheckIfNotEmpty(machineName, "machineName", true);
            }
            catch (ArgumentException ex)
            {
                Logger.ErrorFormat("StopMachineUsage error: {0}", ex.FormatException());
                throw;
            }

            // Each placeholder is replaced by its raw value; for example ultimateId 1001, country
            // "US", productId 2545 and machineName "host1" give "1001/US/2545/host1". The numbers
            // are formatted with ToString.
            uri = "{ultimateId}/{country}/{productId}/{machineName}";
            uri = uri.Replace("{ultimateId}", ultimateId.ToString())
                .Replace("{country}", country)
                .Replace("{productId}", productId.ToString())
                .Replace("{machineName}", machineName);

            using (var request = new HttpRequestMessage(HttpMethod.Delete, uri))
            {
                var response = await MakeRequest<ApiResponse>(request);

                Logger.DebugFormat("Finished stopping usage logging: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Same as the four-argument StopMachineUsage, except that featureString is also required
        /// and becomes its own path segment between productId and machineName.
        /// </summary>
        public async Task<ApiResponse> StopMachineUsage(long ultimateId, string country, int productId, string featureString, string machineName)
        {
            Logger.Debug("Stopping usage logging");
            string uri;
            try
            {
                ArgumentChecker.CheckProductId(productId);
                ArgumentChecker.CheckIfNotEmpty(country, "country", false);
                ArgumentChecker.CheckIfNotEmpty(machineName, "machineName", true);
                ArgumentChecker.CheckIfNotEmpty(featureString, "featureString", false);
            }
            catch (ArgumentException ex)
            {
                Logger.ErrorFormat("StopMachineUsage error: {0}", ex.FormatException());
                throw;
            }

            // With the same sample values and featureString "f1", the path becomes
            // "1001/US/2545/f1/host1".
            uri = "{ultimateId}/{country}/{productId}/{featureString}/{machineName}";
            uri = uri.Replace("{ultimateId}", ultimateId.ToString())
                .Replace("{country}", country)
                .Replace("{productId}", productId.ToString())
                .Replace("{featureString}", featureString)
                .Replace("{machineName}", machineName);

            using (var request = new HttpRequestMessage(HttpMethod.Delete, uri))
            {
                var response = await MakeRequest<ApiResponse>(request);

                Logger.DebugFormat("Finished stopping usage logging: requestId = {0}", response.RequestId);
                return response;
            }
        }

        /// <summary>
        /// Similar to PostingServicePing.
        /// </summary>
        /// <param name="useHead"> Indicates which HTTP METHOD to use (HEAD/GET). Defaults to HEAD. </param>
        /// <returns> HttpResponseMessage </returns>
        HttpResponseMessage IPostingServiceClient.PostingServicePing(bool useHead)
        {
            // Synchronous wrapper: the async ping runs on a thread-pool thread through Task.Run,
            // then the caller blocks with GetAwaiter().GetResult(). Because both pings catch every
            // exception and return null, this method can also return null rather than throw.
            return Task.Run(async() => {
                return useHead ?
                    await PostingServicePing() : await PostingServicePingGet();
            }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Determines if Posting API is up and accessible/authorized, using HTTP HEAD
        /// </summary>
        /// <returns>HttpResponseMessage</returns>
        public async Task<HttpResponseMessage> PostingServicePing()
        {
            Logger.Debug("Posting ping (HEAD)");
            try
            {
                // The request is disposed once MakeRequest finishes; the returned
                // HttpResponseMessage is a separate object that the caller receives undisposed.
                using (var request = new HttpRequestMessage(HttpMethod.Head, "ping"))
                {
                    var response = await MakeRequest(request);
                    return response;
                }
            }
            catch (Exception ex)
            {
                // Every failure, including network and authorization errors raised by MakeRequest,
                // is logged and turned into a null result, so callers must test for null instead
                // of catching.
                Logger.ErrorFormat("Ping error: {0}", ex.FormatException());
                return null;
            }
        }

        /// <summary>
        /// Determines if Posting API is up and accessible/authorized, using HTTP GET
        /// </summary>
        /// <returns>HttpResponseMessage</returns>
        public async Task<HttpResponseMessage> PostingServicePingGet()
        {
            // The GET counterpart of the HEAD ping, reached from the synchronous wrapper when
            // useHead is false.
            Logger.Debug("Posting ping (GET)");
            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Get, "ping"))
                {
                    var response = await MakeRequest(request);
                    return response;
                }
            }
            catch (Exception ex)
            {
                // As with the HEAD ping, any exception is logged and swallowed, and null is
                // returned.
                Logger.ErrorFormat("Ping error: {0}", ex.FormatException());
                return null;
            }
        }
    }
}
