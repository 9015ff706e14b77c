using Bentley.Discovery.Buddi.Client;
using System;
using System.Collections.Generic;
using Bentley.Connect.Cloud.Interface;
using System.Net.Http;
using Bentley.Connect.Advisor.Entity.LearnModel;
using System.Net.Http.Headers;
using System.Linq;
using Microsoft.Win32;
using Bentley.Connect.Client.CloudLib.Cloud;
using Bentley.Cloud.ThickClient;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace Bentley.Connect.Client.CloudLib.Cloud
{

    public class AdvisorServiceConnector : Bentley.Connect.Client.CloudLib.Cloud.CloudServiceConnector, Bentley.Connect.Cloud.Interface.IAdvisorServiceConnector
    {
        private static readonly Common.Logging.ILog s_logger = Common.Logging.LogManager.GetLogger(typeof(AdvisorServiceConnector));

        public AdvisorServiceConnector(RequestTokenDelegate tokenRequestFunction)
        {
            // Requests to the content service use the SAML scheme, with tokens from the supplied
            // delegate.
            this.TokenAuthenticationScheme = "SAML";
            this.RequestTokenFunction = tokenRequestFunction;
        }

        /// <summary>
        /// Gets the search results for the Learn component, from the learn endpoint in the ContentService
        /// </summary>
        /// <param name="query">Query that the user searched for</param>
        /// <param name="language">Specify the language for results. Passing NULL will pick up the user's preference.</param>
        /// <param name="productIds">Specify the product/s for results. Passing NULL will ignore this filter.</param>
        /// <returns></returns>
        public async Task<List<ILearnItem>> GetLearnSearchResults(String query, String language, List<int> productIds)
        {
            // ToList<ILearnItem> upcasts each LearnItem, so LearnItem must implement ILearnItem.
            return (await GetSearchRequest<Bentley.Connect.Advisor.Entity.LearnModel.LearnItem>("learn", query, language, productIds)).ToList<ILearnItem>();
        }

        /// <summary>
        /// Gets the search results for the Communities component, from the rss endpoint in the ContentService
        /// </summary>
        /// <param name="query">Query that the user searched for</param>
        /// <returns></returns>
        public async Task<List<ICommunitiesItem>> GetCommunitiesSearchResults(String query)
        {
            // No language or product filter is sent for communities.
            return (await GetSearchRequest<Bentley.Connect.Advisor.Entity.RSSItem>("communities", query)).ToList<ICommunitiesItem>();
        }

        /// <summary>
        /// Gets the search results for the YouTube component, from the youtube endpoint in the ContentService
        /// </summary>
        /// <param name="query">Query that the user searched for</param>
        /// <returns></returns>
        public async Task<List<IYouTubeItem>> GetYoutubeSearchResults(String query, List<int> productIds)
        {
            // Language is passed as null, so YouTube results are never filtered by language.
            return (await GetSearchRequest<Bentley.Connect.Advisor.Entity.YouTubeModel.YouTubeItem>("youtube", query, null, productIds)).ToList<IYouTubeItem>();
        }

        /// <summary>
        /// Gets the event results from the event endpoint in the ContentService
        /// </summary>
        /// <param name="query">Query that the user searched for</param>
        /// <returns></returns>
        public async Task<List<IEventItem>> GetEventsSearchResults(String query, String language)
        {
            return (await GetSearchRequest<Bentley.Connect.Advisor.Entity.EventItem>("events", query, language)).ToList<IEventItem>();
        }

        private async Task<List<T>> GetSearchRequest<T>(String searchEndpoint, String criteria, String language = null, List<int> productIds = null, int count = 0)
        {
            string serviceUrl = URLManager.GetUrl("CCAdvisorContentService.URL");                                                    

            var client = GetClient(serviceUrl);
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));            
            // A body over 1048576 bytes (1 MB) makes the read fail instead of being cut short. The
            // timeout of 300000 ms is five minutes.
            client.MaxResponseContentBufferSize = 1048576;
            client.Timeout = TimeSpan.FromMilliseconds(300000);

            // Only the criteria is escaped, and a null query becomes an empty Criteria value. For
            // example, query "a b" on learn gives .../api/v1/Search/learn?Criteria=a%20b. Language
            // is appended as given.
            string searchUri = serviceUrl + "/api/v1/Search/" + searchEndpoint + "?Criteria=" + Uri.EscapeDataString(criteria ?? String.Empty);
            if (language != null)
            {
                searchUri = searchUri + "&Language=" + language;
            }
            if (productIds != null && productIds.Any())
            {
                // For example, ids 1, 2, 3 add &ProductIds=1,2,3. An empty list adds nothing.
                searchUri = searchUri + "&ProductIds=" + String.Join(",", productIds);
            }

            // The status code is not checked. An error body goes through the same parse below.
            HttpResponseMessage response = await client.GetAsync(new Uri(searchUri));
            var result = await response.Content.ReadAsStringAsync();

            // An empty body returns an empty list without logging. A body of JSON null
            // deserializes to null, so ToList throws, and that case is logged like any other parse
            // failure before the empty list is returned.
            if (!String.IsNullOrEmpty(result))
            {
                try
                {
                    var searchResults = JsonConvert.DeserializeObject<List<T>>(result);
                    return searchResults.ToList<T>();
                }
                catch
                {
                    s_logger.ErrorFormat("Could not parse value returned from CC Advisor service for search '{0}' from endpoint {1}", criteria, searchEndpoint);
                }
            }

            return new List<T>();
        }
    }
}
