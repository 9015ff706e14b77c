// This code is generated using apiTS (div/featureDevelopment branch). apiTS is a T4 template
// based Typescript / C# api client generator that is used to build isomorphic (same for client and server)
// Typescript clients and C# service interface specifications for the API defined by Bentley.UsageLogging.Client.Generator.FeatureLogProcessing.IFeatureLogProcessing.
// Changes to this file may cause incorrect behavior and will be overwritten when the file is regenerated.
namespace Bentley.UsageLogging.Client.Implementation {
    using System;
    using System.Diagnostics;
    using System.IdentityModel.Tokens;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;

    using Bentley.UsageLogging.ApiContracts.FeatureLogsProcessing;

    using Common.Logging;

    using Newtonsoft.Json;


    /// <summary>
    /// Define client for service calls of '/V1/FeatureLogProcessing'
    /// </summary>
    internal class FeatureLogProcessingClient : BaseClient, IFeatureLogsProcessingServiceClient {
        /// <summary>
        /// Passes the buddi key, options, security token and optional logger unchanged to
        /// BaseClient; the only difference from the next constructor is that it takes a
        /// SecurityToken instead of AuthData.
        /// </summary>
        public FeatureLogProcessingClient(string buddiKey, IUlasClientOptions options, SecurityToken token, ILog logger = null) : base(buddiKey, options, token, logger) { }
        public FeatureLogProcessingClient(string buddiKey, IUlasClientOptions options, AuthData authData, ILog logger = null) : base(buddiKey, options, authData, logger) { }

        /// <summary>
        /// Checks the settings for null, serializes them to JSON, posts them as a UTF-8 body to the
        /// relative path processFeatureLogs, and returns the HttpResponseMessage that MakeRequest
        /// yields.
        /// </summary>
        public async Task<HttpResponseMessage> ProcessFeatureLogs(FeatureLogsConversionSettings settings)
        {
            Logger.Debug("Posting " + "ProcessFeatureLogs");

            string serializedObject;
            try
            {
                // The null check sits inside the try, but ArgumentNullException is not a
                // JsonSerializationException, so it skips the catch below and reaches the caller
                // without the serialization error log.
                if (settings == null)
                {
                    throw new ArgumentNullException("FeatureLogsConversionSettings");
                }

                 serializedObject = JsonConvert.SerializeObject(settings);

                // The full serialized payload is written to the debug log before the request is
                // sent.
                Logger.Debug("FeatureLogsConversionSettings data: '" + serializedObject + "'");
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize " + "FeatureLogsConversionSettings");
                // A bare throw keeps the original stack trace after the error is logged.
                throw;
            }

            // The request is built before the using block so that the JSON content is attached;
            // leaving the block disposes the request and its content only after the awaited call
            // finishes.
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, "processFeatureLogs") {
				Content = new StringContent(serializedObject, Encoding.UTF8, JsonContentType)
			}; 
            using (requestMessage) { 
				HttpResponseMessage result;
				
				result = await MakeRequest<HttpResponseMessage>(requestMessage);
                // This line runs only when MakeRequest returns normally; if it throws, the
                // exception reaches the caller and no completion line is logged.
                Logger.DebugFormat("Finished posting " + "ProcessFeatureLogs" + " request");
                return result;
            }
        }

        /// <summary>
        /// Sends a GET with no body to verifyHourlyEnumeration and returns the response
        /// deserialized as FeatureLogVerificationResponse.
        /// </summary>
        public async Task<FeatureLogVerificationResponse> VerifyHourlyEnumeration()
        {
            Logger.Debug("Verifying hourly enumeration");

            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, "verifyHourlyEnumeration"))
            {
                // The ServiceApiKey header is added to each request in the verify methods and in
                // Ping, but not in ProcessFeatureLogs or ProcessDeployedLogs.
                requestMessage.Headers.Add("ServiceApiKey", "<SERVICE_API_KEY>");
                return await MakeRequest<FeatureLogVerificationResponse>(requestMessage);
            }
        }

        public async Task<FeatureLogVerificationResponse> VerifyHourlyEnumerationByBlob()
        {
            Logger.Debug("Verifying hourly enumeration by blob");

            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, "verifyHourlyEnumerationByBlob"))
            {
                requestMessage.Headers.Add("ServiceApiKey", "<SERVICE_API_KEY>");
                return await MakeRequest<FeatureLogVerificationResponse>(requestMessage);
            }
        }

        /// <summary>
        /// Unlike ProcessFeatureLogs, this method has no null check or serialization logging; a
        /// null argument is serialized by Json.NET to the literal JSON null and posted as is.
        /// </summary>
        public async Task<FeatureLogVerificationResponse> VerifyEnumerationForHour(FeatureLogsVerificationSettings verificationSettings)
        {
            Logger.Debug("Verifying hourly conversion by segment");

            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, "verifyEnumerationForHour"))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(verificationSettings), Encoding.UTF8, JsonContentType);
                requestMessage.Headers.Add("ServiceApiKey", "<SERVICE_API_KEY>");
                return await MakeRequest<FeatureLogVerificationResponse>(requestMessage);
            }
        }

        /// <summary>
        /// Follows the same GET pattern as VerifyHourlyEnumeration, against verifyHourlyConversion.
        /// </summary>
        public async Task<FeatureLogVerificationResponse> VerifyHourlyConversion()
        {
            Logger.Debug("Verifying hourly conversion.");

            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, "verifyHourlyConversion"))
            {
                requestMessage.Headers.Add("ServiceApiKey", "<SERVICE_API_KEY>");
                return await MakeRequest<FeatureLogVerificationResponse>(requestMessage);
            }
        }

        public async Task<FeatureLogVerificationResponse> VerifyHourlyConversionBySegment()
        {
            Logger.Debug("Verifying hourly conversion by segment");

            using (var requestMessage = new HttpRequestMessage(HttpMethod.Get, "verifyHourlyConversionBySegment"))
            {
                requestMessage.Headers.Add("ServiceApiKey", "<SERVICE_API_KEY>");
                return await MakeRequest<FeatureLogVerificationResponse>(requestMessage);
            }
        }

        /// <summary>
        /// Mirrors VerifyEnumerationForHour, posting the serialized settings to
        /// verifyConversionForHour instead.
        /// </summary>
        public async Task<FeatureLogVerificationResponse> VerifyConversionForHour(FeatureLogsVerificationSettings verificationSettings)
        {
            Logger.Debug("Verifying hourly conversion by segment");

            using (var requestMessage = new HttpRequestMessage(HttpMethod.Post, "verifyConversionForHour"))
            {
                requestMessage.Content = new StringContent(JsonConvert.SerializeObject(verificationSettings), Encoding.UTF8, JsonContentType);
                requestMessage.Headers.Add("ServiceApiKey", "<SERVICE_API_KEY>");
                return await MakeRequest<FeatureLogVerificationResponse>(requestMessage);
            }
        }

        /// <summary>
        /// This synchronous interface member runs the async Ping on the thread pool and blocks
        /// until it completes, so it returns null whenever Ping does.
        /// </summary>
        HttpResponseMessage ApiContracts.FeatureLogsProcessing.IFeatureLogsProcessingServiceClient.Ping()
        {
            return Task.Run(async () => await Ping()).GetAwaiter().GetResult();
        }

        public async Task<HttpResponseMessage> Ping()
        {
            Logger.Debug("FeatureLogProcessing ping");

            try
            {
                // Uses a HEAD request, so no body is sent, and calls the non-generic MakeRequest,
                // which returns the raw response.
                using (var requestMessage = new HttpRequestMessage(HttpMethod.Head, "ping"))
                {
                    requestMessage.Headers.Add("ServiceApiKey", "<SERVICE_API_KEY>");
                    return await MakeRequest(requestMessage);
                }
            }
            catch (Exception ex)
            {
                // Every exception, including network failures, is logged and turned into a null
                // result, so callers must check for null instead of catching errors.
                Logger.ErrorFormat("Ping error: {0}", ex.FormatException(false));
                return null;
            }
        }

		/// <summary>
		/// Follows the same steps as ProcessFeatureLogs for DeployedLogsConversionSettings: null
		/// check, serialization with logging, then a JSON POST to processDeployedLogs.
		/// </summary>
		public async Task<HttpResponseMessage> ProcessDeployedLogs(DeployedLogsConversionSettings settings)
        {
            Logger.Debug("Posting " + "ProcessDeployedLogs");

            string serializedObject;
            try
            {
                if (settings == null)
                {
                    // As in ProcessFeatureLogs, this exception is not caught by the
                    // JsonSerializationException handler and goes straight to the caller.
                    throw new ArgumentNullException("DeployedLogsConversionSettings");
                }

                 serializedObject = JsonConvert.SerializeObject(settings);

                Logger.Debug("DeployedLogsConversionSettings data: '" + serializedObject + "'");
            }
            catch (JsonSerializationException)
            {
                Logger.Error("Failed to serialize " + "DeployedLogsConversionSettings");
                throw;
            }

            var requestMessage = new HttpRequestMessage(HttpMethod.Post, "processDeployedLogs") {
				Content = new StringContent(serializedObject, Encoding.UTF8, JsonContentType)
			}; 
            using (requestMessage) { 
				HttpResponseMessage result;
				
				result = await MakeRequest<HttpResponseMessage>(requestMessage);
                // Logged only after MakeRequest completes without throwing, just before the
                // response is returned.
                Logger.DebugFormat("Finished posting " + "ProcessDeployedLogs" + " request");
                return result;
            }
        }
	}
}
