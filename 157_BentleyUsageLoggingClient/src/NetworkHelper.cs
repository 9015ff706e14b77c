using System;
using System.Net.Http;

namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// The one HttpClient that all usage-logging sub-clients send through, and query-string building.
    /// </summary>
    internal static class NetworkHelper
    {
        private static HttpClient clientOverride;
        private static readonly Lazy<HttpClient> defaultClient = new Lazy<HttpClient>(() => new HttpClient(), true);

        /// <summary>
        /// Makes the caller's HttpClient the one every later request uses; a user agent, when given, is added to it.
        /// </summary>
        public static void SetClient(HttpClient client, string userAgent)
        {
            if (!string.IsNullOrWhiteSpace(userAgent) && !client.DefaultRequestHeaders.UserAgent.ToString().Contains(userAgent))
                client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", userAgent);
            clientOverride = client;
        }

        public static HttpClient GetClient()
        {
            return clientOverride ?? defaultClient.Value;
        }

        /// <summary>
        /// Appends name=value to the route's query string ("?" first, then "&amp;"); a null value is left out.
        /// </summary>
        public static string AddQueryParameter(string route, string name, object value)
        {
            if (value == null)
                return route;
            return route + (route.Contains("?") ? "&" : "?") + name + "=" + Uri.EscapeDataString(value.ToString());
        }
    }
}
