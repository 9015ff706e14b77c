using System;
using System.Net.Http;
using System.Text;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Client.Framework;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Business.Services
{
    /// <summary>
    /// The calls that the advisor's web service clients share: a GET or a JSON POST with the user's SAML token for
    /// the service's relying party, the client's user agent and the configured time-out. Non-success answers throw.
    /// </summary>
    internal static class AdvisorServiceClient
    {
        private static HttpClient CreateClient(string relyingPartyUrl)
        {
            HttpClient httpClient = WebClients.GetHttpClient();
            httpClient.DefaultRequestHeaders.Add("Authorization", "SAML " + SecurityTokenManager.GetSecurityToken(relyingPartyUrl));
            httpClient.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
            httpClient.DefaultRequestHeaders.Add("Accept-Language", "en");
            httpClient.Timeout = TimeSpan.FromSeconds(ConnectAdvisorSettings.TimeoutForWebServicesInSeconds);
            return httpClient;
        }

        public static string Get(string url, string relyingPartyUrl)
        {
            using (HttpClient httpClient = CreateClient(relyingPartyUrl))
            {
                HttpResponseMessage response = httpClient.GetAsync(url).Result;
                response.EnsureSuccessStatusCode();
                return response.Content.ReadAsStringAsync().Result;
            }
        }

        public static string Post(string url, string relyingPartyUrl, object body)
        {
            using (HttpClient httpClient = CreateClient(relyingPartyUrl))
            {
                StringContent content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                HttpResponseMessage response = httpClient.PostAsync(url, content).Result;
                response.EnsureSuccessStatusCode();
                return response.Content.ReadAsStringAsync().Result;
            }
        }
    }
}
