/*
 * Gathers event-style content for the session's product: upcoming events with optional live
 * courses, live and on-demand webinars, search results and instructor-led training read from a
 * local JSON file. The fetching methods first try the local cache when the session allows it, and
 * an empty or null cache result makes them call the proxy service with a SAML token under the
 * configured retry count. After a fetch, each method that caches writes the items back as JSON on
 * a background task that is not awaited. GetUpcomingEvents also sets the session-wide BrandName,
 * trying the live courses first and then a cached or fetched product attribute list. Failures are
 * logged and rethrown, except in the brand name steps, which log and continue.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.DataProviders;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace Bentley.Connect.Advisor.Business.DataManagers
{
    /// <summary>
    /// Keeps no state of its own apart from the logger; shared data lives in
    /// Entity.Globals.CASessionInformation, whose BrandName is written here and read by later
    /// calls.
    /// </summary>
    public static class UpcomingEventsDataManager
    {
        private static ILog Logger = LogManager.GetLogger(typeof(UpcomingEventsDataManager));

        /// <summary>
        /// Events and live courses are loaded on two parallel tasks, joined, then merged into one
        /// list with the live courses after the events. ShowLearnChannel only gates the live course
        /// load; it does not affect the events or brand name steps.
        /// </summary>
        public static List<CommonItem> GetUpcomingEvents(Boolean ShowLearnChannel)
        {
            Stopwatch watch = Stopwatch.StartNew();
            List<CommonItem> commonListItems = new List<CommonItem>();
            List<CommonItem> livecourseItems = new List<CommonItem>();
            List<ProductAttribute> productAttributes = new List<ProductAttribute>();
            try
            {                
                List<Task> taskList = new List<Task>();
                // The tasks assign to the captured locals commonListItems and livecourseItems, so
                // those variables are only meaningful after the Task.WaitAll below.
                var taskEvent = Task.Run(() =>
                {
                    if (Entity.Globals.CASessionInformation.GetDataFromLocal)
                        commonListItems = LocalCacheDatabase.GetEvents();
                    if (commonListItems == null || commonListItems.Count < 1)
                    {
                        string eventurl = Common.Utilities.rssProxyServiceUrl + "getevents?request.productid=" + Entity.Globals.CASessionInformation.ProductId.ToString();
                        string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Common.Utilities.rssProxyServiceRelyingPartyUrl);
                        // The content type argument is the enum name produced by casting
                        // ContentMask.Event to ContentType and calling ToString.
                        commonListItems = Retry.Run(() => { return CARssProxyService.DeserializeFromUrl(eventurl, securityToken, ((Bentley.Connect.Advisor.Entity.Enums.ContentType)(ContentMask.Event)).ToString()); }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);

                        // Runs in the background and is not awaited, so the cache may be written
                        // after this method has returned. Each item is cast to EventItem, so an
                        // item of another type fails this task rather than the caller's request.
                        Task.Run(() =>
                        {                                                        
                            List<EventItem> eventitems = new List<EventItem>();
                            foreach (EventItem eventitem in commonListItems)
                            {
                                eventitems.Add(eventitem);
                            }
                            string strData = JsonConvert.SerializeObject(eventitems);
                            LocalCacheDatabase.UpdateLocalCacheDataTable("Events", strData);
                        });
                    }
                });
                taskList.Add(taskEvent);
                var taskLiveCourses = Task.Run(() =>
                {
                    // The single & evaluates both flags, with the same result as &&; when either
                    // is false, livecourseItems stays the empty list and no live course is added.
                    if (Entity.Globals.CASessionInformation.IsEnabledLearn & ShowLearnChannel)
                    {
                        if (Entity.Globals.CASessionInformation.GetDataFromLocal)
                            livecourseItems = LocalCacheDatabase.GetLiveCourses();
                        if (livecourseItems == null || livecourseItems.Count < 1)
                        {
                            string livecoursesurl = Common.Utilities.rssProxyServiceUrl + "getlivecourses?request.productid=" + Entity.Globals.CASessionInformation.ProductId.ToString();
                            string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Common.Utilities.rssProxyServiceRelyingPartyUrl);
                            livecourseItems = Retry.Run(() => { return CARssProxyService.DeserializeFromUrl(livecoursesurl, securityToken, "LiveCourses"); }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                            // Same background cache write as for events, but each item is cast to
                            // LiveCoursesItem and stored under "LiveCourses".
                            Task.Run(() =>
                            {
                                List<LiveCoursesItem> learnItems = new List<LiveCoursesItem>();
                                foreach (LiveCoursesItem learnitem in livecourseItems)
                                {
                                    learnItems.Add(learnitem);
                                }
                                string strData = JsonConvert.SerializeObject(learnItems);
                                LocalCacheDatabase.UpdateLocalCacheDataTable("LiveCourses", strData);
                            });

                        }
                    }
                });
                taskList.Add(taskLiveCourses);
                // Joins both loads before their results are read; an exception from either task
                // surfaces here as an AggregateException, which the outer catch logs and rethrows.
                Task.WaitAll(taskList.ToArray());
                Logger.Info("Get Upcoming Events took " + watch.ElapsedMilliseconds.ToString() + " milliseconds.");
                // Resetting and restarting makes the second timing log cover only the merge and
                // brand name steps, not the fetches.
                watch.Reset();
                watch.Start();
                if (livecourseItems != null && livecourseItems.Count > 0)
                {
                    commonListItems.AddRange(livecourseItems);
                    try
                    {
                        // Takes the brand of the first live course whose ProductID string equals
                        // the session product id. If none matches, First throws, and so does a
                        // failed cast to LiveCoursesItem; the catch logs this and leaves BrandName
                        // unchanged.
                        Entity.Globals.CASessionInformation.BrandName = livecourseItems.Where(m => ((LiveCoursesItem)m).ProductID.Equals(Entity.Globals.CASessionInformation.ProductId.ToString())).Select(m => ((LiveCoursesItem)m).Brand).First().ToString();
                    }
                    catch (Exception)
                    {
                        Logger.Info("Unable to get brand name from live courses");
                    }
                }
                // BrandName is session-wide, so a value set here or by an earlier call skips the
                // product attribute fallback.
                if (string.IsNullOrEmpty(Entity.Globals.CASessionInformation.BrandName))
                {
                    try
                    {
                        // If the local table returns null, the Count check throws and the catch
                        // below logs it; an empty list instead triggers the fetch.
                        productAttributes = LocalCacheDatabase.GetLocalBrandNames();
                        if (productAttributes.Count == 0)
                        {
                            // This request goes to the YouTube proxy relying party URL and, unlike
                            // the RSS proxy calls, passes no SAML token.
                            string eventMetaDataUrl = Common.Utilities.youtubeProxyServiceRelyingPartyUrl + "/api/v1/youtube/getproductinfo";
                            productAttributes = EventsDataProvider.DeserializeFromProductAttributesUrl(eventMetaDataUrl);
                            string strData = JsonConvert.SerializeObject(productAttributes);
                            LocalCacheDatabase.UpdateLocalCacheDataTable("BrandNames", strData);
                        }
                        // Same matching as for live courses; with no matching product, First
                        // throws, the catch logs an error, and BrandName stays empty.
                        if (productAttributes.Count > 0)
                            Entity.Globals.CASessionInformation.BrandName = productAttributes.Where(m => m.ProductID.Equals(Entity.Globals.CASessionInformation.ProductId.ToString())).Select(m => m.Brand).First().ToString();

                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Unable to get product attributes." + ex.Message);
                    }
                }



                Logger.Info("BrandName is: " + Entity.Globals.CASessionInformation.BrandName);
                Logger.Info("Get BrandName took " + watch.ElapsedMilliseconds.ToString() + " milliseconds.");
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get events." + ex.Message);
                // The bare throw keeps the original stack trace for the caller.
                throw;
            }
            return commonListItems;
        }

        /// <summary>
        /// Count and SortBy are optional query parameters; brand names and language are always
        /// sent.
        /// </summary>
        public static List<CommonItem> GetLiveWebinars(string commaSeparatedBrandNames, string Count, string SortBy)
        {
            Stopwatch watch = Stopwatch.StartNew();
            List<CommonItem> commonListItems = new List<CommonItem>();
            Logger.Info("In Get Live Webinars method to fetch the content");
            try
            {
                List<Task> taskList = new List<Task>();
               
                // The language is the display name of the parent of the current UI culture; for
                // example, a UI culture of en-US has the parent en, whose display name is
                // "English".
                var lng = Thread.CurrentThread.CurrentUICulture.Parent.DisplayName;
                
                // This reads the shared "Events" cache table, which is also written by
                // GetUpcomingEvents and GetOnDemandWebinars. Only cached items stamped as live
                // webinars are kept from a local hit; the cached JSON leaves SubType out, so in
                // practice the proxy is asked.
                if (Entity.Globals.CASessionInformation.GetDataFromLocal)
                {
                    commonListItems = LocalCacheDatabase.GetEvents();
                    if (commonListItems != null)
                        commonListItems = commonListItems.OfType<EventItem>().Where(e => e.SubType == ContentSubType.LiveWebinar).Cast<CommonItem>().ToList();
                }
                if (commonListItems == null || commonListItems.Count < 1)
                {
                    // The brand list is inserted verbatim. For example, brands "A,B", Count "5"
                    // and an empty SortBy give
                    // "livewebinars?request.BrandNames=A,B&request.Language=English&request.count=5"
                    // after the proxy base URL.
                    string eventurl = Common.Utilities.rssProxyServiceUrl + "livewebinars?request.BrandNames=" + commaSeparatedBrandNames + "&request.Language=" + lng;
                    
                    if(!string.IsNullOrEmpty(Count))
                        eventurl = eventurl + "&request.count=" + Count;
                    if (!string.IsNullOrEmpty(SortBy))
                        eventurl = eventurl + "&request.SortBy=" + SortBy;
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Common.Utilities.rssProxyServiceRelyingPartyUrl);
                    Logger.Info("In Get Live Webinars method got SAML Token");

                    commonListItems = Retry.Run(() => { return CARssProxyService.DeserializeFromUrl(eventurl, securityToken, ((Bentley.Connect.Advisor.Entity.Enums.ContentType)(ContentMask.Event)).ToString()); }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);

                    // The SubType stamp is set on the same objects this method returns, so callers
                    // may also see it once the task has run.
                    Task.Run(() =>
                    {
                        List<EventItem> eventitems = new List<EventItem>();
                        foreach (EventItem eventitem in commonListItems)
                        {
                            eventitem.SubType = ContentSubType.LiveWebinar;
                            eventitems.Add(eventitem);
                        }
                        string strData = JsonConvert.SerializeObject(eventitems);
                        LocalCacheDatabase.UpdateLocalCacheDataTable("Events", strData);
                    });
                }

                
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to GetLiveWebinars." + ex.Message);
                throw;
            }
            return commonListItems;
        }



        /// <summary>
        /// The request URL is the buddi-resolved base, then partUrl, then criteria, joined with no
        /// separator. For example, a base B, partUrl "search?q=" and criteria "bridge" give B +
        /// "search?q=bridge".
        /// </summary>
        public static List<CommonItem> SearchWebinars(string criteria = "", string buddiName = "", string partUrl = "")
        {
            Stopwatch watch = Stopwatch.StartNew();
            List<CommonItem> commonListItems = new List<CommonItem>();
            Logger.Info("In SearchWebinars method to search the content with given criteria =" + criteria);
            try
            {

                if (commonListItems == null || commonListItems.Count < 1)
                {
                    //call to get urls through the buddi
                    string learnUrlWithVersion =
                                Common.Utilities.GetUrlFromBuddi(buddiName);
                    string eventurl = learnUrlWithVersion + partUrl + criteria;
                    // The token is requested for the resolved base URL rather than for the RSS
                    // proxy relying party used by the other methods. This method neither reads nor
                    // writes the local cache.
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(learnUrlWithVersion);
                    Logger.Info("In SearchWebinars method got SAML Token");
                    commonListItems = Retry.Run(() => { return CARssProxyService.DeserializeFromUrl(eventurl, securityToken, ((Bentley.Connect.Advisor.Entity.Enums.ContentType)(ContentMask.Event)).ToString()); }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to GetLiveWebinars." + ex.Message);
                throw;
            }
            return commonListItems;
        }

        /// <summary>
        /// Works like GetLiveWebinars, but calls the onDemandwebinars endpoint and stamps cached
        /// items as OnDemandWebinar.
        /// </summary>
        public static List<CommonItem> GetOnDemandWebinars(string commaSeparatedBrandNames, string Count, string SortBy)
        {
            Stopwatch watch = Stopwatch.StartNew();
            List<CommonItem> commonListItems = new List<CommonItem>();
            Logger.Info("In Get OnDemand Webinars method to fetch the content");
            try
            {
                List<Task> taskList = new List<Task>();

                var lng = Thread.CurrentThread.CurrentUICulture.Parent.DisplayName;

                // The "Events" table is shared as in GetLiveWebinars, so only items stamped as
                // on-demand webinars are kept from a local hit.
                if (Entity.Globals.CASessionInformation.GetDataFromLocal)
                {
                    commonListItems = LocalCacheDatabase.GetEvents();
                    if (commonListItems != null)
                        commonListItems = commonListItems.OfType<EventItem>().Where(e => e.SubType == ContentSubType.OnDemandWebinar).Cast<CommonItem>().ToList();
                }
                if (commonListItems == null || commonListItems.Count < 1)
                {
                    string eventurl = Common.Utilities.rssProxyServiceUrl + "onDemandwebinars?request.BrandNames=" + commaSeparatedBrandNames + "&request.Language=" + lng;

                    if (!string.IsNullOrEmpty(Count))
                        eventurl = eventurl + "&request.count=" + Count;
                    if (!string.IsNullOrEmpty(SortBy))
                        eventurl = eventurl + "&request.SortBy=" + SortBy;
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Common.Utilities.rssProxyServiceRelyingPartyUrl);
                    Logger.Info("In Get OnDemand Webinars method got SAML Token");

                    commonListItems = Retry.Run(() => { return CARssProxyService.DeserializeFromUrl(eventurl, securityToken, ((Bentley.Connect.Advisor.Entity.Enums.ContentType)(ContentMask.Event)).ToString()); }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);


                    // The cache write is fire-and-forget, as in the other methods, and it stamps
                    // the returned objects with SubType.
                    Task.Run(() =>
                    {

                        List<EventItem> eventitems = new List<EventItem>();
                        foreach (EventItem eventitem in commonListItems)
                        {
                            eventitem.SubType = ContentSubType.OnDemandWebinar;
                            eventitems.Add(eventitem);

                        }
                        string strData = JsonConvert.SerializeObject(eventitems);
                        LocalCacheDatabase.UpdateLocalCacheDataTable("Events", strData);
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to GetOnDemandWebinars" + ex.Message);
                throw;
            }
            return commonListItems;
        }



        /// <summary>
        /// Items come only from the JSON file named by the "Path" app setting. If that setting is
        /// missing or empty, the result is an empty list and no request is made.
        /// </summary>
        public static List<CommonItem> GetInstructorLedOnDemandTraining(string commaSeparatedBrandNames, string Count, string SortBy)
        {
            Stopwatch watch = Stopwatch.StartNew();
            List<CommonItem> commonListItems = new List<CommonItem>();
            Logger.Info("In Get OnDemand Webinars method to fetch the content");
            try
            {
                string file_path = ConfigurationManager.AppSettings["Path"];
                List<EventItem> data = new List<EventItem>();
                if (!string.IsNullOrEmpty(file_path))
                {
                    // A path that names no readable file makes ReadAllText throw; the catch below
                    // logs and rethrows.
                    string json = File.ReadAllText(file_path);
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    data = js.Deserialize<List<EventItem>>(json);
                    

                }
                // A null argument becomes an empty string, which splits to one empty name, so only
                // items with an empty Brand match it. For example, " Brand A, Brand B" becomes
                // ["Brand A", "Brand B"], and matching is exact and case-sensitive.
                List<string> brandNames = (commaSeparatedBrandNames ?? string.Empty).Split(',').Select(b => b.Trim()).ToList();
                foreach (EventItem item in data)
                {
                    // The argument is split on commas and the item's brand is compared to each
                    // trimmed name.
                    if (brandNames.Contains(item.Brand))
                    {
                        commonListItems.Add(item);
                    }
                    // Items of this brand are always included, and each is added only once.
                    else if (item.Brand == "iTwin Platform")
                    {
                        commonListItems.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to GetOnDemandWebinars" + ex.Message);
                throw;
            }
            return commonListItems;
        }
    }
}
