/*
 * Provides the process-wide HttpClient that BaseClient sends through, chosen on each call by the
 * EnableHttpRequestLogging app setting. Two lazily built, thread-safe clients exist, one plain and
 * one whose handler is wrapped in HttpClientLoggingHandler. Each client gets the configured
 * timeout and default Accept and Accept-Language headers once, when it is created.
 */
using Common.Logging;
using System;
using System.Configuration;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Bentley.Entitlement.Gateway.Client
{
	static class NetworkHelper
	{
		private static HttpClient clientOverride;

		private static readonly Lazy<HttpClient> defaultHttpClient =
			new Lazy<HttpClient>(() =>
			{
				return CreateHttpClient(false);
			}, isThreadSafe: true);

		private static readonly Lazy<HttpClient> loggingHttpClient =
			new Lazy<HttpClient>(() =>
			{
				return CreateHttpClient(true);
			}, isThreadSafe: true);

		private static readonly ILog logger = LogManager.GetLogger(typeof(NetworkHelper));

		public static HttpClient GetClient()
		{
			string logHttpRequests = ConfigurationManager.AppSettings["EnableHttpRequestLogging"];
			// Only a value equal to True, ignoring case, turns logging on; a missing or any other
			// value gives the plain client.
			bool shouldLog = !string.IsNullOrEmpty(logHttpRequests) && string.Compare(logHttpRequests, bool.TrueString, ignoreCase: true) == 0;
			return GetClient(shouldLog);
		}

		/// <summary>
		/// CreateHttpClient reads the override only when a Lazy first builds its client, so
		/// SetClient must run before the first GetClient, and the override then serves both modes.
		/// </summary>
		public static void SetClient(HttpClient client)
		{
			clientOverride = client;
		}

		public static HttpClient GetClient(bool logBaseHttpRequests)
		{
			if (!logBaseHttpRequests)
			{
				return defaultHttpClient.Value;
			}

			return loggingHttpClient.Value;
		}

		private static readonly int DEFAULT_SENDTIMEOUT_IN_SECONDS = 60;

		public static TimeSpan GetSendTimeoutValue()
		{
			var timeout = ConfigurationManager.AppSettings["ConnectClient_SendTimeout"];

			int timeoutInSeconds;
			// The setting is in seconds, so 30 gives a 30 second timeout; a missing or non-numeric
			// value gives 60.
			if (string.IsNullOrEmpty(timeout) || !int.TryParse(timeout, out timeoutInSeconds))
			{
				return TimeSpan.FromSeconds(DEFAULT_SENDTIMEOUT_IN_SECONDS);
			}

			return TimeSpan.FromSeconds(timeoutInSeconds);
		}

		private static HttpClient CreateHttpClient(bool logRequests)
		{
			if (clientOverride != null)
			{
				logger.Trace("Returning HTTP client provided by the caller");
				return clientOverride;
			}

			var timeout = GetSendTimeoutValue();
			logger.TraceFormat("Creating a new HTTP client with request timeout value of {0}", timeout.TotalMinutes);

			var httpClient = logRequests ?
				new HttpClient(new HttpClientLoggingHandler(new HttpClientHandler()))
				: new HttpClient();

			httpClient.Timeout = timeout;

			return AddDefaultHeaders(httpClient);
		}

		private static HttpClient AddDefaultHeaders(HttpClient httpClient)
		{
			// The culture of the thread that first builds the client is fixed into Accept-Language
			// for every later request.
			httpClient.DefaultRequestHeaders.Add("Accept-Language", CultureInfo.CurrentCulture.ToString());
			httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
			return httpClient;
		}
	}
}
