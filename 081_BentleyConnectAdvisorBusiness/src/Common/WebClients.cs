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
        public static WebClient GetWebClient()
        {
            // Each call builds a new instance that the caller owns and must dispose.
            return new WebClient();
        }
    }
}
