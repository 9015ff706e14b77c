/*
 * Fetches content feeds and course records over HTTP GET and turns the JSON bodies into entity
 * objects. Each of the three static methods follows the same sequence: check the network, build a
 * client with authorization, user agent, English language and timeout headers, block on the
 * request and the body read, log details in developer mode, then deserialize only when the status
 * is exactly 200. A failed network check or a non-200 status returns an empty or null result
 * instead of throwing. Any exception inside the request block is logged and rethrown as a plain
 * Exception that carries only the original message. The methods share no state apart from the
 * static logger.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Bentley.Connect.Advisor.Entity;
using LearnModel = Bentley.Connect.Advisor.Entity.LearnModel;
using YouTubeModel = Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Cloud.Interface;
using Newtonsoft.Json;
using Common.Logging;

namespace Bentley.Connect.Advisor.Business.Services
{
    /// <summary>
    /// Stateless helper whose members are all static, so callers use it without creating an
    /// instance.
    /// </summary>
    public class CARssProxyService
    {
        private static ILog Logger = LogManager.GetLogger(typeof(CARssProxyService));

        /// <summary>
        /// Returns the items at url as a list of CommonItem, with the concrete element type chosen
        /// from itemType. The list is empty when the network check fails, the status is not 200,
        /// the body is empty or the type is not recognised.
        /// </summary>
        public static List<Entity.CommonItem> DeserializeFromUrl(string url, string token, string itemType)
        {
            List<Entity.CommonItem> itemList = new List<Entity.CommonItem>();

            Logger.Info("DeserializeURL pulling data for item type: " + itemType);
            // Check whether network connection is available
            if (Utilities.IsNetworkAvailable(writeInEventViewer: false) == false)
            {
                // The method returns here before the try block, so no request is made and nothing
                // is thrown. Callers cannot tell this empty list from an empty feed.
                Logger.Error("Network is not available, unable to ping www.bentley.com");
                return itemList;
            }

            try
            {
                // A new client is created for each call, and the using block disposes it after the
                // response is read, so the headers added below apply only to this request.
                using (var client = WebClients.GetHttpClient())
                {
                    // token is sent verbatim as the Authorization value, so the caller must
                    // include any scheme prefix.
                    client.DefaultRequestHeaders.Add("Authorization", token);
                    // Add user agent as it is mandatory for CARss proxy service response
                    client.DefaultRequestHeaders.Add("User-Agent", Manager.GetClientUserAgent().ToString());
                    client.DefaultRequestHeaders.Add("Accept-Language", "en");
                    // The constructor takes days, hours, minutes, seconds and milliseconds, so a
                    // setting of 30 seconds becomes 30000 milliseconds, a 30-second limit.
                    client.Timeout = new TimeSpan(0, 0, 0, 0, ConnectAdvisorSettings.TimeoutForWebServicesInSeconds * 1000);  // Time is in milliseconds
                    // .Result blocks the calling thread until the response arrives. A timeout or
                    // transport failure surfaces as an AggregateException, which the catch below
                    // turns into a new Exception.
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    // The body is read before the status check, so developer-mode logging can show
                    // error bodies too.
                    string result = response.Content.ReadAsStringAsync().Result;

                    // This line is reached for every completed response, including non-200
                    // statuses.
                    Logger.Info("DeserializeURL pulling data successfull for item type: " + itemType);

                    if (CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Debug("Request URL is : " + url);
                        Logger.Debug("Response is : " + response.ToString());
                        Logger.Debug("CARssProxyService DeserializeFromUrl returned: " + result); }

                    if (CASessionInformation.IsDeveloperMode) { ServiceCallsLogger.Log("GET", url, response); }

                    //Proceed only if success code
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        // Only exactly 200 counts as success, so other 2xx codes such as 204 also
                        // yield the empty list.
                        return itemList;
                    }

                    if (!String.IsNullOrEmpty(result))
                    {
                        // Both sides are lower-cased, so "elearning" or "ELEARNING" selects this
                        // branch. A null itemType throws here when the body is non-empty, and the
                        // catch then rethrows.
                        if (itemType.ToLower() == ContentType.eLearning.ToString().ToLower())
                        {
                            List<LearnModel.LearnItem> learnItems = JsonConvert.DeserializeObject<List<LearnModel.LearnItem>>(result);
                            // Elements are added one at a time to upcast them to CommonItem. A
                            // body of literal null deserializes to a null list, so the foreach
                            // throws and control passes to the catch.
                            foreach (LearnModel.LearnItem obj in learnItems)
                                itemList.Add(obj);
                        }
                        else if (itemType.ToLower() == ContentType.Video.ToString().ToLower())
                        {
                            List<YouTubeModel.YouTubeItem> youTubeItems = JsonConvert.DeserializeObject<List<YouTubeModel.YouTubeItem>>(result);
                            foreach (YouTubeModel.YouTubeItem obj in youTubeItems)
                                itemList.Add(obj);
                        }
                        else if (itemType.ToLower() == ContentType.Blog .ToString().ToLower() || itemType.ToLower() == ContentType.News.ToString().ToLower() )
                        {
                            // Blog and News share the RSS element type, so both feeds produce
                            // RSSItem objects.
                            List<RSSItem> rssItems = JsonConvert.DeserializeObject<List<RSSItem>>(result);
                            foreach (RSSItem obj in rssItems)
                                itemList.Add(obj);
                        }
                        else if (itemType.ToLower() == ContentType.Event.ToString().ToLower() || itemType == "LiveWebinars" || itemType.ToLower() == "livewebinars")
                        {
                            // Besides the Event name, "LiveWebinars" in any letter case also maps
                            // to EventItem. The exact-case comparison is already covered by the
                            // lower-case one.
                            List<EventItem> eventItems = JsonConvert.DeserializeObject<List<EventItem>>(result);
                            foreach (EventItem obj in eventItems)
                                itemList.Add(obj);

                        }
                        else if (itemType == "LiveCourses")
                        {
                            // Unlike the other branches, "LiveCourses" is matched with exact case,
                            // so "livecourses" falls through to the unknown-type branch.
                            List<LiveCoursesItem> eventItems = JsonConvert.DeserializeObject<List<LiveCoursesItem>>(result);
                            foreach (LiveCoursesItem obj in eventItems)
                                itemList.Add(obj);
                        }
                        else
                        {
                            // An unrecognised type is only logged, and the method still returns
                            // the empty list without throwing.
                            Logger.Error("CARssProxyService DeserializeFromUrl : Unknown Content Type");
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("CARssProxyService DeserializeFromUrl : " + url, ex);
                if (CASessionInformation.IsDeveloperMode) { ServiceCallsLogger.Error("Failed in DeserializeFromUrl of CARssProxyService", ex); }
                // The caller receives a plain Exception with the original message. The full
                // original exception appears only in the log entry above.
                throw new Exception(ex.Message);
            }

            return itemList;
        }

        /// <summary>
        /// Fetches a single course as a LearnItem typed as CommonItem. It returns null when the
        /// network check fails or the status is not 200, a new default LearnItem when the body is
        /// empty, and otherwise the deserialized object.
        /// </summary>
        public static CommonItem DeserializeCourseFromUrl(string url, string token, string itemType)
        {
            // Check whether network connection is available
            if (Utilities.IsNetworkAvailable(writeInEventViewer: false) == false)
            {
                Logger.Error("Network is not available, unable to ping www.bentley.com");
                return null;
            }
            // This default object is what gets returned when a 200 response has an empty body.
            LearnModel.LearnItem lItem = new LearnModel.LearnItem();
            CommonItem item;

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
                    string result = response.Content.ReadAsStringAsync().Result;

                    if (CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Debug("Request URL is : " + url);
                        Logger.Debug("Response is : " + response.ToString());
                        Logger.Debug("CARssProxyService DeserializeCourseFromUrl returned: " + result);
                    }

                    if (CASessionInformation.IsDeveloperMode) { ServiceCallsLogger.Log("GET", url, response); }

                    //Proceed only if success code
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        return null;
                    }
                    if (!String.IsNullOrEmpty(result))
                    {
                        // A body of literal null makes this null, so the method can return null
                        // even after a 200 response.
                        lItem = JsonConvert.DeserializeObject<LearnModel.LearnItem>(result);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("CARssProxyService DeserializeCourseFromUrl : " + url, ex);
                if (CASessionInformation.IsDeveloperMode) { ServiceCallsLogger.Error("Failed in DeserializeCourseFromUrl of CARssProxyService", ex); }
                throw new Exception(ex.Message);
            }


            // Assigns to item and returns the same reference; item is used nowhere else.
            return item = lItem;
        }

        /// <summary>
        /// Fetches a contextual-courses Response. A new default Response comes back when there is
        /// no network, the status is not 200 or the body is empty, so callers get null only when
        /// the body is literal null.
        /// </summary>
        public static LearnModel.Response DeserializeContextualCoursesFromUrl(string url, string token)                                                                       
        {
            // Check whether network connection is available
            if (Utilities.IsNetworkAvailable(writeInEventViewer: false) == false)
            {
                Logger.Error("Network is not available, unable to ping www.bentley.com");
                return new LearnModel.Response();
            }
            LearnModel.Response resp = new LearnModel.Response();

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
                    string result = response.Content.ReadAsStringAsync().Result;

                    if (CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Debug("Request URL is : " + url);
                        Logger.Debug("Response is : " + response.ToString());
                        Logger.Debug("CARssProxyService DeserializeContextualCoursesFromUrl returned: " + result);
                    }

                    if (CASessionInformation.IsDeveloperMode) { ServiceCallsLogger.Log("GET", url, response); }

                    //Proceed only if success code
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        return resp;
                    }
                    if (!String.IsNullOrEmpty(result))
                    {
                        resp = JsonConvert.DeserializeObject<LearnModel.Response>(result);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("CARssProxyService DeserializeContextualCoursesFromUrl : " + url, ex);
                if (CASessionInformation.IsDeveloperMode) { ServiceCallsLogger.Error("Failed in DeserializeContextualCoursesFromUrl of CARssProxyService", ex); }
                throw new Exception(ex.Message);
            }


            return resp;
        }
    }
}
