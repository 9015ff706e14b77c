using System;
using System.Net;
using System.Net.Http;

namespace Bentley.Connect.Advisor.Business.Common
{
    /// <summary>
    /// Class WebClients
    /// </summary>
    public static class WebClients
    {
        /// <summary>
        /// Gets the HTTP client.
        /// </summary>
        /// <returns>HttpClient</returns>
        public static HttpClient GetHttpClient()
        {
            // Each call builds a new instance that the caller owns and must dispose.
            return new HttpClient();
        }

        /// <summary>
        /// Gets the web client.
        /// </summary>
        /// <returns>WebClient.</returns>
        /// <summary>
        /// The system's proxy for web requests as a WebProxy with the user's credentials, or null when requests go
        /// direct.
        /// </summary>
        public static WebProxy GetWebProxy()
        {
            IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
            Uri target = new Uri("https://www.googleapis.com/");
            Uri proxy = systemProxy?.GetProxy(target);
            if (proxy == null || proxy == target || systemProxy.IsBypassed(target))
                return null;
            return new WebProxy(proxy) { UseDefaultCredentials = true };
        }

        public static WebClient GetWebClient()
        {
            // Each call builds a new instance that the caller owns and must dispose.
            return new WebClient();
        }
    }
}
