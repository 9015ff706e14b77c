using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Globals;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Business.Services
{
    /// <summary>
    /// Client of the search service's history of search strings: the strings that a search history URL returns.
    /// </summary>
    public static class SearchStringService
    {
        /// <summary>The search strings at the URL (a JSON array of strings); the token is the Authorization value.</summary>
        public static async Task<List<string>> DeserializeFromSearchUrl(string url, string securityToken)
        {
            using (HttpClient httpClient = WebClients.GetHttpClient())
            {
                httpClient.DefaultRequestHeaders.Add("Authorization", securityToken);
                httpClient.Timeout = System.TimeSpan.FromSeconds(ConnectAdvisorSettings.TimeoutForWebServicesInSeconds);
                HttpResponseMessage response = await httpClient.GetAsync(url).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
                string result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return string.IsNullOrEmpty(result) ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(result);
            }
        }
    }
}
