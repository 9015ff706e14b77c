/*
 * Queries a search proxy over HTTP GET and converts its answers into entity lists, a raw query
 * string or a single link. Every method checks the network first, builds a client for each call
 * with authorization, user agent, English language and timeout headers, blocks on the request, and
 * logs request and response details in developer mode. The list method accepts only status 200 and
 * picks the element type by an exact, case-sensitive match on itemType, flattening the wrapper
 * objects used for projects and assets. The other two methods accept any 2xx status. A failed
 * network check or a rejected status gives an empty result, while exceptions inside the request
 * are logged and rethrown as a plain Exception with the original message.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Entity;
using LearnModel = Bentley.Connect.Advisor.Entity.LearnModel;
using YouTubeModel = Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace Bentley.Connect.Advisor.Business.Services
{
    /// <summary>
    /// Stateless helper whose members are all static and share only the logger.
    /// </summary>
    public class CASearchProxyService
    {
        private static ILog Logger = LogManager.GetLogger(typeof(CASearchProxyService));

        /// <summary>
        /// Follows the same flow as the feed method of CARssProxyService, with three differences.
        /// Type names are matched case-sensitively, every deserialized value is checked for null,
        /// and there are two extra types, Projects and Assets. The result is empty when there is no
        /// network, the status is not 200, the body is empty or the type is unknown.
        /// </summary>
        public static List<Entity.CommonItem> DeserializeFromUrl(string url, string token, string itemType)
        {
            List<Entity.CommonItem> itemList = new List<Entity.CommonItem>();

            // Check whether network connection is available
            if (Utilities.IsNetworkAvailable(writeInEventViewer: false) == false)
            {
                Logger.Error("Network is not available, unable to ping www.bentley.com");
                // No request is made and nothing is thrown, so the caller gets an empty list that
                // looks the same as no results.
                return itemList;
            }

            try
            {
                using (var client = WebClients.GetHttpClient())
                {
                    // token goes out unchanged as the Authorization value, so the caller supplies
                    // any scheme prefix.
                    client.DefaultRequestHeaders.Add("Authorization", token);
                    // Add user agent as it is mandatory for CARss proxy service response
                    client.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
                    client.DefaultRequestHeaders.Add("Accept-Language", "en");
                    // The settings value in seconds is multiplied by 1000 to get milliseconds, so
                    // 20 becomes 20000, a 20-second limit.
                    client.Timeout = new TimeSpan(0, 0, 0, 0, ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);  // Time is in milliseconds
                    // .Result blocks the thread. A timeout or transport error arrives as an
                    // AggregateException and is handled by the catch.
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    string result = response.Content.ReadAsStringAsync().Result;

                    if (CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Debug("Request URL is : " + url);
                        Logger.Debug("Response is : " + response.ToString());
                        Logger.Debug("CASearchProxyService DeserializeFromUrl returned: " + result);
                    }

                    if (CASessionInformation.IsDeveloperMode) { ServiceCallsLogger.Log("GET", url, response); }

                    //Proceed only if success code
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        // Only exactly 200 is accepted here, unlike the other two methods, which
                        // use IsSuccessStatusCode and so accept any 2xx status.
                        return itemList;
                    }

                    if (!String.IsNullOrEmpty(result))
                    {
                        // The match is exact and case-sensitive on the enum name, so "Video"
                        // matches but "video" falls through to the error branch. "LiveWebinars"
                        // also falls through, since it has no branch here.
                        if (itemType == ContentType.eLearning.ToString())
                        {
                            List<LearnModel.LearnItem> learnItems = JsonConvert.DeserializeObject<List<LearnModel.LearnItem>>(result);
                            // This guards against a body of literal null, which deserializes to a
                            // null list. The same check repeats in each branch.
                            if (learnItems != null)
                            {
                                foreach (LearnModel.LearnItem obj in learnItems)
                                    itemList.Add(obj);
                            }
                        }
                        else if (itemType == ContentType.Video.ToString())
                        {
                            List<YouTubeModel.YouTubeItem> youTubeItems = JsonConvert.DeserializeObject<List<YouTubeModel.YouTubeItem>>(result);
                            if (youTubeItems != null)
                            {
                                foreach (YouTubeModel.YouTubeItem obj in youTubeItems)
                                    itemList.Add(obj);
                            }
                        }
                        else if (itemType == ContentType.Blog.ToString() || itemType == ContentType.News.ToString())
                        {
                            List<RSSItem> rssItems = JsonConvert.DeserializeObject<List<RSSItem>>(result);
                            if (rssItems != null)
                            {
                                foreach (RSSItem obj in rssItems)
                                    itemList.Add(obj);
                            }
                        }
                        else if (itemType == ContentType.Event.ToString())
                        {
                            List<EventItem> eventItems = JsonConvert.DeserializeObject<List<EventItem>>(result);
                            if (eventItems != null)
                            {
                                foreach (EventItem obj in eventItems)
                                    itemList.Add(obj);
                            }
                        }
                        else if (itemType == "LiveCourses")
                        {
                            List<LiveCoursesItem> eventItems = JsonConvert.DeserializeObject<List<LiveCoursesItem>>(result);
                            if (eventItems != null)
                            {
                                foreach (LiveCoursesItem obj in eventItems)
                                    itemList.Add(obj);
                            }
                        }
                        else if (itemType == ContentType.Projects.ToString())
                        {                          
                                // Projects arrive wrapped in a ConnectedProjects object, and its
                                // projects list is flattened into the result one element at a
                                // time.
                                ConnectedProjects item = JsonConvert.DeserializeObject<ConnectedProjects>(result);
                                if (item != null)
                                {
                                    foreach (ProjectItem obj in item.projects)
                                        itemList.Add(obj);
                                }                        
                        }
                        else if (itemType == ContentType.Assets.ToString())
                        {
                            // Assets work the same way, wrapped in a ConnectedAssets object with
                            // an assets list.
                            ConnectedAssets item = JsonConvert.DeserializeObject<ConnectedAssets>(result);
                            if (item != null)
                            {
                                foreach (AssetItem obj in item.assets)
                                    itemList.Add(obj);
                            }
                        }
                        else
                        {
                            // An unknown type is only logged, and the empty list is still
                            // returned.
                            Logger.Error("CARssProxyService DeserializeFromUrl : Unknown Content Type");
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("CASearchProxyService DeserializeFromUrl : " + url, ex);
                if (CASessionInformation.IsDeveloperMode) { ServiceCallsLogger.Error("Failed in DeserializeFromUrl of CASearchProxyService.", ex); }
                // The caller gets a plain Exception with only the original message; the full
                // details remain only in the log entry.
                throw new Exception(ex.Message);
            }

            return itemList;
        }

        /// <summary>
        /// Sends a natural-language query URL and returns the response body as raw text without
        /// parsing it. The result is empty when there is no network or the status is outside 2xx.
        /// </summary>
        public static string DeserializeFromNLQServices(string url, string token)
        {
            // Check whether network connection is available
            string searchQuery = string.Empty;
            if (Utilities.IsNetworkAvailable(writeInEventViewer: false) == false)
            {
                Logger.Error("Network is not available, unable to ping www.bentley.com");
                return searchQuery;
            }

            try
            {
                using (var client = WebClients.GetHttpClient())
                {
                    client.DefaultRequestHeaders.Add("Authorization", token);
                    // Add user agent as it is mandatory for CARss proxy service response
                    client.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
                    client.DefaultRequestHeaders.Add("Accept-Language", "en");
                    client.Timeout = new TimeSpan(0, 0, 0, 0, ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);  // Time is in milliseconds
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    // Any 2xx status counts as success here. Other statuses leave searchQuery
                    // empty but still run the logging below.
                    if (response.IsSuccessStatusCode)
                        searchQuery = response.Content.ReadAsStringAsync().Result;
                    // This is logged at Debug level whether or not developer mode is on.
                    Logger.Debug("CA NLQ service result : " + searchQuery);
                    if (CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Debug("Request URL is : " + url);
                        Logger.Debug("Response is : " + response.ToString());
                        Logger.Debug("NLQ/CASearchProxyService DeserializeFromUrl returned: " + searchQuery);
                    }

                    if (CASessionInformation.IsDeveloperMode) { ServiceCallsLogger.Log("GET", url, response); }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("For NLQ CASearchProxyService DeserializeFromUrl : " + url, ex);
                if (CASessionInformation.IsDeveloperMode) { ServiceCallsLogger.Error("Failed in DeserializeFromUrl of CASearchProxyService", ex); }
                throw new Exception(ex.Message);
            }

            return searchQuery;
        }
        /// <summary>
        /// Looks up the UI link for one asset id. Unlike the other methods, it builds its own URL
        /// and obtains its own token, so the caller passes only the id. The result is empty when
        /// there is no network, the status is outside 2xx, the body is empty or the response lists
        /// no assets.
        /// </summary>
        public static string DeserializeAssetURL(string assetID)
        {
            // Check whether network connection is available
            string linkedURL = string.Empty;
            string result = string.Empty;
            if (Utilities.IsNetworkAvailable(writeInEventViewer: false) == false)
            {
                Logger.Error("Network is not available, unable to ping www.bentley.com");
                return linkedURL;
            }
            
            // assetID is appended as-is, so the id abc gives the proxy base URL followed by
            // asseturl?request.assetId=abc.
            string url = Utilities.searchProxyServiceUrl + "asseturl?request.assetId=" + assetID;

            try
            {
                using (var client = WebClients.GetHttpClient())
                {
                    // The security token is fetched for the search proxy relying party and sent
                    // with a SAML scheme prefix, because this method takes no token parameter.
                    string iMSToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.searchProxyServiceRelyingPartyUrl);
                    client.DefaultRequestHeaders.Add("Authorization", iMSToken);
                    // Add user agent as it is mandatory for CARss proxy service response
                    client.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
                    client.DefaultRequestHeaders.Add("Accept-Language", "en");
                    client.Timeout = new TimeSpan(0, 0, 0, 0, ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);  // Time is in milliseconds
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    // A status outside 2xx leaves result empty, so the deserialization below is
                    // skipped and an empty link is returned.
                    if (response.IsSuccessStatusCode)
                        result = response.Content.ReadAsStringAsync().Result;
                    Logger.Debug("CA DeserializeAssetURL result : " + result);
                    if (CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Debug("Request URL is : " + url);
                        Logger.Debug("Response is : " + response.ToString());
                        Logger.Debug("DeserializeAssetURL returned: " + linkedURL);
                    }

                    if (CASessionInformation.IsDeveloperMode) { ServiceCallsLogger.Log("GET", url, response); }

                    if (!String.IsNullOrEmpty(result))
                    {
                        // The response wraps a list of assets. Only the first entry's AssetUiUrl
                        // is used, so with several matches the rest are ignored.
                        AssetLinkedURL item = JsonConvert.DeserializeObject<AssetLinkedURL>(result);

                        // When nothing matches, the list is empty. This case is logged but not
                        // thrown, and linkedURL stays empty.
                        if (item.assets.Count == 0)
                        {
                            Logger.Error("Failed to deserialize the linked assetr url from " + url);
                        }
                        else
                        {
                            linkedURL = item.assets[0].AssetUiUrl;
                        }

                        // There are no braces, so developer mode controls only the single logging
                        // statement that follows.
                        if(CASessionInformation.IsDeveloperMode)
                        Logger.Info("AssetLinkedURL : " + linkedURL);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("For DeserializeAssetURL : " + url, ex);
                if (CASessionInformation.IsDeveloperMode) { ServiceCallsLogger.Error("Failed in DeserializeAssetURL of CASearchProxyService", ex); }
                // Rethrows as a plain Exception that carries only the message; the original
                // exception is kept only in the log entry above.
                throw new Exception(ex.Message);
            }

            return linkedURL;
        }
    }
}
