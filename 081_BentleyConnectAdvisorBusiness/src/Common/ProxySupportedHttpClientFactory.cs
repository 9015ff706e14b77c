/*
 * Supplies HTTP handlers to Google API clients, routing their requests through the proxy returned
 * by WebClients.GetWebProxy whenever it is not null.
 */
using Google.Apis.Http;
using HttpClientFactory = Google.Apis.Http.HttpClientFactory;
using System.Net;
using System.Net.Http;

namespace Bentley.Connect.Advisor.Business.Common
{
    public class ProxySupportedHttpClientFactory : HttpClientFactory
    {
        protected override HttpMessageHandler CreateHandler(CreateHttpClientArgs args)
        {
            WebProxy isProxyAuthenticated = WebClients.GetWebProxy();
            WebRequestHandler httpClientHandler = new WebRequestHandler();
            if (isProxyAuthenticated != null)
            {
                httpClientHandler.UseProxy = true;
                httpClientHandler.Proxy = isProxyAuthenticated;
                // Cookies are turned off only when a proxy is used; without one the handler keeps
                // its default settings.
                httpClientHandler.UseCookies = false;
            }
            return httpClientHandler;
        }
    }
}
