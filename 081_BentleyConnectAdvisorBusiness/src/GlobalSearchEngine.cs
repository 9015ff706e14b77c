/*
 * Runs a user's search text against several content sources and returns the hits as CommonItem
 * lists. The sources are local help files and PDF documents, a documentation service, SharePoint
 * libraries, Yammer, and the community, news, event, learning, video, project and asset endpoints
 * of a search proxy. The public entry points clean and validate the criteria and may rewrite it
 * through a natural-language query service. They store it in CASessionInformation and reset
 * relevance state. Then they either hand back running tasks, block until one SharePoint or proxy
 * query finishes, or wait for three remote sources and merge their first hits. Most source methods
 * send their request through Retry.Run, score and sort hits with the relevance calculator, and set
 * a static completion flag even when they fail, while cancellation flows through the shared m_cts
 * field.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity;
using LearnModel = Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.Globals;
using Microsoft.Security.Application;
using PluginContract;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Threading;
using System.Text.RegularExpressions;
using System.IO;
using System.Diagnostics;
using System.IO.Pipes;
using Common.Logging;
using System.Runtime.InteropServices;
using System.Reflection;
using Bentley.Connect.Advisor.Business.DataProviders;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Client.Framework;
using System.Windows;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Cloud.Interface;
using Bentley.Connect.Advisor.Business.RelevanceCalculation;

namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// Represents the global search engine.
    /// </summary>
    public class GlobalSearchEngine
    {
        /// <summary>
        /// Shared by every instance, so all log entries from this class go under its type name.
        /// </summary>
        static ILog Logger = LogManager.GetLogger(typeof(GlobalSearchEngine));

        /// <summary>
        /// Token source that the blocking methods, their task bodies and CancelTask write and read.
        /// The task lambdas read this field when they run, not a copy taken when they were created.
        /// A later call that stores a different source therefore changes which token an already
        /// created task checks.
        /// </summary>
        private CancellationTokenSource m_cts = null;

        /// <summary>
        /// The completion flags are static, so every instance and every concurrent search shares
        /// them. The methods in this class only ever set them to true, on success and on failure
        /// alike. A true flag therefore means a source finished, not that it returned hits.
        /// Clearing them before a new search goes through the public setters.
        /// </summary>
        private static bool m_isCommunitySearchCompleted = false;

        public static bool IsCommunitySearchCompleted
        {
            get { return m_isCommunitySearchCompleted; }
            set { m_isCommunitySearchCompleted = value; }
        }
        private static bool m_isLearnSearchCompleted = false;

        public static bool IsLearnSearchCompleted
        {
            get { return m_isLearnSearchCompleted; }
            set { m_isLearnSearchCompleted = value; }
        }
        private static bool m_isYoutubeSearchCompleted = false;

        public static bool IsYouTubeSearchCompleted
        {
            get { return m_isYoutubeSearchCompleted; }
            set { m_isYoutubeSearchCompleted = value; }
        }
        private static bool m_isNewsSearchCompleted = false;

        public static bool IsNewsSearchCompleted
        {
            get { return m_isNewsSearchCompleted; }
            set { m_isNewsSearchCompleted = value; }
        }
        private static bool m_isEventsSearchCompleted = false;

        public static bool IsEventsSearchCompleted
        {
            get { return m_isEventsSearchCompleted; }
            set { m_isEventsSearchCompleted = value; }
        }
        /// <summary>
        /// Set by both SharePoint search bodies on success and on error. When no library names are
        /// mapped, those bodies return null without setting it.
        /// </summary>
        private static bool m_isSharepointSearchCompleted = false;

        public static bool IsSharepointSearchCompleted
        {
            get { return m_isSharepointSearchCompleted; }
            set { m_isSharepointSearchCompleted = value; }
        }
        private static bool m_isYammerSearchCompleted = false;

        public static bool IsYammerSearchCompleted
        {
            get { return m_isYammerSearchCompleted; }
            set { m_isYammerSearchCompleted = value; }
        }
        /// <summary>
        /// Set by the combined help-file and PDF task once both sub-searches are merged or the
        /// merge failed. The two sub-tasks set no flags of their own.
        /// </summary>
        private static bool m_isCHMAndPDFSearchCompleted = false;

        public static bool IsCHMAndPDFSearchCompleted
        {
            get { return m_isCHMAndPDFSearchCompleted; }
            set { m_isCHMAndPDFSearchCompleted = value; }
        }
        /// <summary>
        /// Set by the documentation task before it returns or rethrows.
        /// </summary>
        private static bool m_isSDLSearchCompleted = false;

        public static bool IsSDLSearchCompleted
        {
            get { return m_isSDLSearchCompleted; }
            set { m_isSDLSearchCompleted = value; }
        }

        private static bool m_isProjectSearchCompleted = false;

        public static bool IsProjectSearchCompleted
        {
            get { return m_isProjectSearchCompleted; }
            set { m_isProjectSearchCompleted = value; }
        }

        private static bool m_isAssetSearchCompleted = false;

        public static bool IsAssetSearchCompleted
        {
            get { return m_isAssetSearchCompleted; }
            set { m_isAssetSearchCompleted = value; }
        }

        #region Public methods

        /// <summary>
        /// Runs a caller-supplied search delegate with the given input and token source. An already
        /// cancelled source raises OperationCanceledException before the delegate is invoked. After
        /// that, only the source is passed on, so any further cancellation handling is up to the
        /// delegate, and the result is whatever the delegate's task produces.
        /// </summary>
        public async Task<List<CommonItem>> StartSearchTask(string input, CancellationTokenSource cts, Func<string, CancellationTokenSource, Task<List<CommonItem>>> act)
        {
            if (cts.IsCancellationRequested)
                throw new OperationCanceledException();

            return await act(input, cts);
        }

        /// <summary>
        /// Stores the source in m_cts before cancelling it, so task bodies that read the field see
        /// the cancelled token at their next checkpoint. Cancel runs registered callbacks
        /// synchronously on the calling thread.
        /// </summary>
        public void CancelTask(CancellationTokenSource cts)
        {
            m_cts = cts;
            cts.Cancel();
        }

        /// <summary>
        /// Processes the sharepoint search.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <param name="cts">Cancellation token.</param>
        public List<CommonItem> ProcessSharepointSearchAsync(string criteria, CancellationTokenSource cts, Func<string, List<CommonItem>> getData)
        {
            // Any exception outside the inner start block is logged and turns into a null result,
            // including a null criteria failing at Trim.
            try
            {
                // Stored before the task is built, because the task's token and the start checks
                // below read the field.
                m_cts = cts;
                string nlqSearchCriteria = string.Empty;

                // Trimming first lets an all-blank query become empty, so it fails the check
                // below.
                criteria = criteria.Trim();

                Logger.Debug("ProcessSharepointSearch Started");
                // Utilities.timer is a shared stopwatch. It is reset and started so the logged
                // duration covers this call.
                Utilities.timer.Reset();
                Utilities.timer.Start();

                // The sanitizer strips markup and may entity-encode characters. Decoding
                // afterwards turns "&amp;" back into "&", so boolean operator characters reach the
                // filter below as typed.
                var sanitisedCriteria = Sanitizer.GetSafeHtmlFragment(criteria);
                criteria = HttpUtility.HtmlDecode(sanitisedCriteria);

                // Rejects the query when it is empty after cleaning or holds any character that is
                // not a letter, digit, whitespace, Unicode punctuation or one of + | - &. For
                // example, "C++ API" passes because '+' is listed, while "cost $5" returns null
                // because '$' is a currency symbol, not punctuation. The characters '+' and '|'
                // are math symbols, so they need the explicit checks.
                if (String.IsNullOrEmpty(criteria) || criteria.Any(ch => !Char.IsLetter(ch) && !Char.IsNumber(ch) && !Char.IsWhiteSpace(ch) && !Char.IsPunctuation(ch) && (ch != '+') && (ch != '|') && (ch != '-') && (ch != '&')))
                {
                    return null;
                }
                // When natural-language processing is on, the query may be replaced by the
                // service's rewrite. ApplyNLQCriteria returns null on failure or an empty answer,
                // and the original criteria then stays.
                if (CASessionInformation.EnableNLQ)
                    nlqSearchCriteria = ApplyNLQCriteria(criteria);

                if (!String.IsNullOrEmpty(nlqSearchCriteria))
                    criteria = nlqSearchCriteria;

                // The final criteria is published to the session before relevance state is
                // initialised. The same value is the one passed to getData.
                CASessionInformation.SearchKeyword = criteria;
                Relevance.InitializeRelevance();

                // Created cold with the token, so it runs only if started below. When the
                // SharePoint session flag is off, the task stays in the Created state and the
                // method returns null without ever calling getData.
                Task<List<CommonItem>> task = new Task<List<CommonItem>>(() =>
                {
                    return getData(criteria);
                }, m_cts.Token);

                if (CASessionInformation.IsSharepoint)
                {
                    try
                    {
                        // If cancellation was already requested, this throws, the empty catch
                        // swallows it, and the task is never started, which also leads to a null
                        // result.
                        if (m_cts.Token.IsCancellationRequested)
                            m_cts.Token.ThrowIfCancellationRequested();

                        task.Start();
                        // Wait blocks this thread until getData returns. A fault or cancellation
                        // surfaces as an exception here and is swallowed, leaving a status other
                        // than RanToCompletion.
                        task.Wait();
                    }
                    // Delibrately suppressing exceptions because we are catching them in above function
                    catch (Exception) { }
                }

                Utilities.timer.Stop();
                Logger.Info("ProcessSharepointSearch completed " + Utilities.timer.Elapsed.Seconds);

                // Only a task that ran to completion yields its list, which may itself be null.
                // Every other outcome, including a task that was never started, gives null.
                return task.Status == TaskStatus.RanToCompletion ? task.Result : null;
            }
            catch (Exception ex)
            {
                Logger.Error("GlobalSearchEngine ProcessSharepointSearch", ex);
                return null;
            }
        }

        /// <summary>
        /// Carries a message key string to subscribers.
        /// </summary>
        public event EventHandler<string> ErrorMessageHandler;
        /// <summary>
        /// Raises ErrorMessageHandler with the key and does nothing when no handler is attached.
        /// </summary>
        private void RaiseErrorMessage(string errorMessageKey)
        {
            if (null != ErrorMessageHandler)
            {
                ErrorMessageHandler(this, errorMessageKey);
            }
        }

        /// <summary>
        /// Processes the global search.
        /// </summary>
        /// <param name="criteria"></param>
        public List<Task<List<CommonItem>>> ProcessGlobalSearch(string criteria)
        {
            try
            {
                string nlqSearchCriteria = string.Empty;

                // A null criteria throws here, and the catch logs it and returns null instead of a
                // task list.
                criteria = criteria.Trim();

                Logger.Debug("ProcessGlobalSearch Started");
                Utilities.timer.Reset();
                Utilities.timer.Start();
                var sanitisedCriteria = Sanitizer.GetSafeHtmlFragment(criteria);
                criteria = HttpUtility.HtmlDecode(sanitisedCriteria);

                // Same acceptance rule as the SharePoint path. Empty text, or any character
                // outside letters, digits, whitespace, punctuation and + | - &, yields null rather
                // than an empty task list.
                if (String.IsNullOrEmpty(criteria) || criteria.Any(ch => !Char.IsLetter(ch) && !Char.IsNumber(ch) && !Char.IsWhiteSpace(ch) && !Char.IsPunctuation(ch) && (ch != '+') && (ch != '|') && (ch != '-') && (ch != '&')))
                {
                    return null;
                }
                if (CASessionInformation.EnableNLQ)
                    nlqSearchCriteria = ApplyNLQCriteria(criteria);

                if (!String.IsNullOrEmpty(nlqSearchCriteria))
                    criteria = nlqSearchCriteria;

                CASessionInformation.SearchKeyword = criteria;
                Relevance.InitializeRelevance();

                // Tasks created by Task.Run are already running when added. This method never
                // waits on them, so the caller must await or wait on the returned list.
                List<Task<List<CommonItem>>> Tasks = new List<Task<List<CommonItem>>>();

                // The help-file and PDF task always runs, and the documentation task is added only
                // when enabled, so the list holds one or two entries.
                Tasks.Add(GetSearchCHMAndPDFTask(criteria));

                if (CASessionInformation.IsEnabledSDLSearch) Tasks.Add(GetSearchSDLTask(criteria));


                // The stopwatch stops once the tasks are launched. The logged time covers
                // cleaning, NLQ and launch, not the searches themselves.
                Utilities.timer.Stop();
                Logger.Info("ProcessGlobalSearch completed " + Utilities.timer.Elapsed.Seconds);
                return Tasks;
            }
            catch (Exception ex)
            {
                Logger.Error("GlobalSearchEngine ProcessGlobalSearch", ex);
                return null;
            }
        }
        /// <summary>
        /// Processes the search in case of Windows Notification launched.
        /// </summary>
        /// <param name="criteria"></param>
        /// <returns></returns>
        public List<CommonItem> ProcessGlobalSearchForWN(string criteria)
        {
            // Created before the try so that the catch can return whatever has been collected.
            List<CommonItem> commonItemsList = new List<CommonItem>();
            try
            {
                criteria = criteria.Trim();
                // Commas become OR operators, so "bridge,steel deck" becomes "bridge OR steel
                // deck". Unlike the other entry points, no sanitising, character filter or NLQ
                // rewrite is applied here.
                criteria = criteria.Replace(",", " OR ");
                Logger.Debug("ProcessGlobalSearchForWN Started");
                Utilities.timer.Reset();
                Utilities.timer.Start();
                // Blank input returns null, while a failure further down returns the list,
                // possibly still empty.
                if (String.IsNullOrEmpty(criteria))
                {
                    return null;
                }

                List<Task<List<CommonItem>>> Tasks = new List<Task<List<CommonItem>>>();
                // Three remote sources run concurrently: communities, news and upcoming events.
                Tasks.Add(GetSearchCommunitiesTask(criteria, false));
                Tasks.Add(GetSearchNewsTask(criteria, false));
                Tasks.Add(GetSearchUpcomingEventsTask(criteria, false));

                var tasks = Tasks.ToArray();
                // WaitAll blocks until all three finish and throws an AggregateException when any
                // of them faulted. News and events catch their own errors and return null, but the
                // communities task rethrows. A communities failure therefore goes to the catch,
                // which returns the still-empty list.
                Task.WaitAll(tasks);

                Tasks.ForEach(globalSearchTask =>
                {
                    if (globalSearchTask.IsCompleted && globalSearchTask.Status != TaskStatus.Faulted)
                    {
                        if (globalSearchTask.Result != null)
                        {
                            // Each source contributes at most its first 8 hits in source order, so
                            // the merged list holds up to 24 items: communities first, then news,
                            // then events. A null result from a source is skipped.
                            commonItemsList.AddRange(globalSearchTask.Result.Count < 8 ? globalSearchTask.Result : globalSearchTask.Result.Take(8));
                        }
                    }
                });

                Utilities.timer.Stop();
                Logger.Info("ProcessGlobalSearchForWN completed" + Utilities.timer.Elapsed.Seconds);
                return commonItemsList;
            }
            catch (Exception ex)
            {
                Logger.Error("GlobalSearchEngine ProcessGlobalSearchForWN", ex);
                return commonItemsList;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Queries two proxy endpoints, events and live courses, with the same criteria, session
        /// product, culture, generation and optional release label, and merges the two answers into
        /// one list.
        /// </summary>
        private Task<List<CommonItem>> GetSearchUpcomingEventsTask(string criteria, bool isCAllFromWN = false)
        {
            return Task.Run(() =>
            {
                List<CommonItem> commonItems = new List<CommonItem>();
                try
                {
                    commonItems = new List<CommonItem>();
                    // The token is fetched once and reused for both requests, sent as a string
                    // with a SAML prefix.
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Bentley.Connect.Advisor.Business.Common.Utilities.searchProxyServiceRelyingPartyUrl);
                    string eventurl = Utilities.searchProxyServiceUrl + "geteventssearch?request.criteria=" + HttpUtility.UrlEncode(criteria) + "&request.productId=" + CASessionInformation.ProductId + "&request.currentCultureInfo=" + CASessionInformation.CurrentCultureInfo + "&request.generation=" + CASessionInformation.Generation;
                    if (!String.IsNullOrEmpty(CASessionInformation.ReleaseLabel))
                    {
                        eventurl = eventurl + "&request.releaseLabel=" + CASessionInformation.ReleaseLabel;
                    }
                    commonItems = Retry.Run(() => Bentley.Connect.Advisor.Business.Services.CASearchProxyService.DeserializeFromUrl(eventurl, securityToken, ContentType.Event.ToString()), ConnectAdvisorSettings.MaxRetries1,
                       (exx) => { FailureHandling.HandleFailure(exx); });

                    string livecoursesurl = Utilities.searchProxyServiceUrl + "getlivecourses?request.criteria=" + HttpUtility.UrlEncode(criteria) + "&request.productId=" + CASessionInformation.ProductId + "&request.currentCultureInfo=" + CASessionInformation.CurrentCultureInfo + "&request.generation=" + CASessionInformation.Generation;
                    if (!String.IsNullOrEmpty(CASessionInformation.ReleaseLabel))
                    {
                        livecoursesurl = livecoursesurl + "&request.releaseLabel=" + CASessionInformation.ReleaseLabel;
                    }
                    var eventsCommonItems = Retry.Run(() => Bentley.Connect.Advisor.Business.Services.CASearchProxyService.DeserializeFromUrl(livecoursesurl, securityToken, "LiveCourses"), ConnectAdvisorSettings.MaxRetries1,
                       (exx) => { FailureHandling.HandleFailure(exx); });

                    // Live-course items are appended only when the events list does not already
                    // contain them by CommonItem equality. A hit returned by both endpoints
                    // therefore appears once, with the event copy kept.
                    foreach (CommonItem commonItem in eventsCommonItems)
                    {
                        if (!commonItems.Contains(commonItem))
                            commonItems.Add(commonItem);
                    }

                    // The flag is set on both paths. The catch returns null instead of rethrowing,
                    // so a failure here does not fault the task.
                    IsEventsSearchCompleted = true;

                    return commonItems;
                }
                catch (Exception ex)
                {
                    Logger.Error("Get search events task", ex);
                    IsEventsSearchCompleted = true;
                    return null;
                }
            });
        }

        /// <summary>
        /// Queries the proxy's news endpoint with the URL-encoded criteria plus session product,
        /// culture and generation. The release label is appended only when set, and every returned
        /// item is stamped as News, whatever type the deserializer gave it.
        /// </summary>
        private Task<List<CommonItem>> GetSearchNewsTask(string criteria, bool isCallFromWN = false)
        {
            return Task.Run(() =>
            {
                try
                {
                    List<CommonItem> commonItems = new List<CommonItem>();

                    string criteriaString = string.Format("getnewssearch?request.criteria={0}&request.productId={1}&request.currentCultureInfo={2}&request.generation={3}", HttpUtility.UrlEncode(criteria), CASessionInformation.ProductId, CASessionInformation.CurrentCultureInfo, CASessionInformation.Generation);

                    if (!String.IsNullOrEmpty(CASessionInformation.ReleaseLabel))
                    {
                        criteriaString += string.Format("&request.releaseLabel={0}", CASessionInformation.ReleaseLabel);
                    }

                    string url = Bentley.Connect.Advisor.Business.Common.Utilities.searchProxyServiceUrl + criteriaString;
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Bentley.Connect.Advisor.Business.Common.Utilities.searchProxyServiceRelyingPartyUrl);
                    commonItems = Retry.Run(() => Bentley.Connect.Advisor.Business.Services.CASearchProxyService.DeserializeFromUrl(url, securityToken, ContentType.News.ToString()), ConnectAdvisorSettings.MaxRetries1,
                       (exx) => { FailureHandling.HandleFailure(exx); });

                    if (commonItems != null && commonItems.Count > 0)
                        commonItems.ForEach(c => c.Type = ContentType.News);

                    IsNewsSearchCompleted = true;

                    return commonItems;
                }
                catch (Exception ex)
                {
                    // Errors are logged and turned into a null result, so the task body never
                    // faults.
                    Logger.Error("Get search news task", ex);
                    IsNewsSearchCompleted = true;
                    return null;
                }
            });
        }

        /// <summary>
        /// Blocking SharePoint search. It builds a cold task, starts it only when SharePoint is
        /// enabled in the session, waits for it, and returns its list or null.
        /// </summary>
        public List<CommonItem> GetSearchSharePointTaskAsync(string criteria, List<int> installedProductIds, string contentType, CancellationTokenSource cts)
        {
            m_cts = cts;
            Task<List<CommonItem>> task = new Task<List<CommonItem>>(() =>
            {
                try
                {
                    List<CommonItem> commonItems = new List<CommonItem>();
                    List<string> libraryNames = new List<string>();

                    // Checkpoints like this one throw inside the try. The body's own catch then
                    // turns a cancellation into a set flag and a null result, rather than a
                    // cancelled task.
                    if (m_cts.Token.IsCancellationRequested)
                        m_cts.Token.ThrowIfCancellationRequested();

                    // Library names come from the product-to-library mapping. With no mapping the
                    // list stays empty, and the body falls through to return null without setting
                    // the completion flag.
                    if (PluginHostProviderCA.ProductLibraryMappingData != null && PluginHostProviderCA.ProductLibraryMappingData.Count > 0)
                    {
                        //Get all library names to which this user has access
                        libraryNames = PluginHostProviderCA.ProductLibraryMappingData.Select(pa => pa.LibraryName).ToList();
                    }

                    //Get the search results from SharePoint, filtered by library name
                    if (libraryNames != null && libraryNames.Count > 0)
                    {
                        if (m_cts.Token.IsCancellationRequested)
                            m_cts.Token.ThrowIfCancellationRequested();

                        List<CAProperties> spSearchListProperties = new List<CAProperties>();

                        // Multilevel sites use the tree-view query. Both variants filter by the
                        // same library names.
                        if (CASessionInformation.IsSharePointMultilevel)
                            spSearchListProperties = PluginHostProviderCA.GetSharePointSearchResultsForTreeView(criteria, libraryNames);
                        else
                            spSearchListProperties = PluginHostProviderCA.GetSharePointSearchResults(criteria, libraryNames);

                        if (m_cts.Token.IsCancellationRequested)
                            m_cts.Token.ThrowIfCancellationRequested();

                        var courseStatusList = SharepointCourseStatusDatabase.GetCoursesStatus();

                        Dictionary<string, string> SPCategorynameUrlDictionary = new Dictionary<string, string>();

                        //Storing search properties in SharepoinrItem
                        foreach (CAProperties cAProperties in spSearchListProperties)
                        {
                            SharepointItem sharepointData = new SharepointItem();

                            sharepointData.UniqueId = cAProperties.UniqueId;
                            sharepointData.Title = cAProperties.Title;
                            sharepointData.Description = cAProperties.Description;
                            sharepointData.Author = cAProperties.Author;
                            sharepointData.CourseLevel = cAProperties.CourseLevel;
                            sharepointData.SortOrder = cAProperties.SortOrder;
                            // DateTime.Parse uses the current culture. A Modified value it cannot
                            // read throws FormatException, and the catch then turns the whole
                            // result set into null.
                            sharepointData.Date = DateTime.Parse(cAProperties.Modified);
                            sharepointData.Modified = DateTime.Parse(cAProperties.Modified);
                            sharepointData.LastUpdatedDate = cAProperties.Modified;
                            sharepointData.Link = cAProperties.Url;
                            sharepointData.FileType = cAProperties.FileType;
                            sharepointData.LibraryName = cAProperties.LibraryName;
                            sharepointData.Priority = cAProperties.Priority;
                            sharepointData.Generation = cAProperties.Generation;
                            // Deduplicates by title, ignoring case, and the first hit wins:
                            // "Intro" followed by "INTRO" keeps only the first. A null title
                            // throws and ends in the catch.
                            if (!commonItems.Exists(x => x.Title.ToLower() == sharepointData.Title.ToLower()))
                                commonItems.Add(sharepointData);
                        }
                        IsSharepointSearchCompleted = true;
                        return commonItems;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("GetSearchSharepointTask", ex);
                    IsSharepointSearchCompleted = true;
                }
                return null;

            }, m_cts.Token);

            // Same start rule as ProcessSharepointSearchAsync: when SharePoint is off, the task
            // never runs and null is returned.
            if (CASessionInformation.IsSharepoint)
            {
                try
                {
                    if (m_cts.Token.IsCancellationRequested)
                        m_cts.Token.ThrowIfCancellationRequested();

                    task.Start();
                    task.Wait();
                }
                // Delibrately suppressing exceptions because we are catching them in above function
                catch (Exception) { }
            }

            return task.Status == TaskStatus.RanToCompletion ? task.Result : null;
        }

        /// <summary>
        /// Blocking search for one content type through CommonDataProvider. The token source is
        /// passed on so the provider can observe cancellation too.
        /// </summary>
        public List<CommonItem> GetSearchDataTaskAsync(string criteria, List<int> installedProductIds, string contentType, CancellationTokenSource cts)
        {
            m_cts = cts;
            Task<List<CommonItem>> task = new Task<List<CommonItem>>(() =>
            {
                try
                {
                    if (m_cts.Token.IsCancellationRequested)
                        m_cts.Token.ThrowIfCancellationRequested();

                    // Search data from Cloud Services/proxy
                    SearchItemSetting filterData = CASessionInformation.SearchDropdownSetting[contentType];
                    // A new provider is made per call. The token-request delegate for the search
                    // proxy relying party is built here and handed to it.
                    var cAAdvisorDataProvider = new CommonDataProvider();
                    List<CommonItem> commonItems = cAAdvisorDataProvider.SearchData(contentType, Manager.GetManager().UserManager.CreateTokenRequestDelegate(Utilities.searchProxyServiceRelyingPartyUrl), criteria, installedProductIds, m_cts);
                    return commonItems;
                }
                catch (Exception ex)
                {
                    // Failures, including a cancellation thrown at the checkpoint above, become a
                    // null result from the body.
                    Logger.Error("GetSearchDataTaskAsync contentType=" + contentType + " criteria=" + criteria, ex);
                    return null;
                }

            }, m_cts.Token);
            try
            {
                if (m_cts.Token.IsCancellationRequested)
                    m_cts.Token.ThrowIfCancellationRequested();

                task.Start();
                task.Wait();
            }
            // Delibrately suppressing exceptions because we are catching them in above function
            catch (Exception) { }

            // Checked again after waiting. If cancellation was requested, the caller gets
            // OperationCanceledException instead of a list, even when the task already finished.
            // Otherwise task.Result is returned, which may be null.
            if (m_cts.Token.IsCancellationRequested)
                m_cts.Token.ThrowIfCancellationRequested();
            return task.Result;
        }

        /// <summary>
        /// Asks the user manager for a token issued for the given alternate relying party.
        /// </summary>
        private System.IdentityModel.Tokens.SecurityToken GetCCAdvisorToken(string relyingParty)
        {
            return Manager.GetManager().UserManager.GetAlternateRelyingPartyToken(relyingParty);
        }


        /// <summary>
        /// Blocking communities search. It reads the communities entry of the session's search
        /// settings and asks CommunitiesDataProvider for the most recent matching communities,
        /// using that setting's BuddiName and URL. Unlike the SharePoint variant, it starts the
        /// task whatever the SharePoint session flag says.
        /// </summary>
        public List<CommonItem> GetSearchCommunitiesTaskAsync(string criteria, CancellationTokenSource cts)
        {
            m_cts = cts;
            Task<List<CommonItem>> task = new Task<List<CommonItem>>(() =>
            {
                try
                {
                    List<CommonItem> commonItems = new List<CommonItem>();

                    if (m_cts.Token.IsCancellationRequested)
                        m_cts.Token.ThrowIfCancellationRequested();

                    // Search Communities
                    SearchItemSetting filterData = CASessionInformation.SearchDropdownSetting[nameof(ContentType.Communities)];
                    // Get Data from server
                    return Bentley.Connect.Advisor.Business.DataProviders.CommunitiesDataProvider.GetMostRecentCommunities(criteria, filterData.BuddiName, filterData.URL);

                }
                catch (Exception ex)
                {
                    Logger.Error("GetSearchSharepointTask", ex);
                    IsSharepointSearchCompleted = true;
                }
                return null;

            }, m_cts.Token);
            try
            {
                if (m_cts.Token.IsCancellationRequested)
                    m_cts.Token.ThrowIfCancellationRequested();

                task.Start();
                task.Wait();
            }
            // Delibrately suppressing exceptions because we are catching them in above function
            catch (Exception) { }
            return task.Result;
        }

        /// <summary>
        /// Non-blocking counterpart of GetSearchSharePointTaskAsync, run through Task.Run. It does
        /// the same library lookup, item conversion and title deduplication, with no cancellation
        /// checkpoints and no check of the SharePoint session flag.
        /// </summary>
        private Task<List<CommonItem>> GetSearchSharePointTask(string criteria)
        {
            return Task.Run(() =>
            {
                try
                {
                    List<CommonItem> commonItems = new List<CommonItem>();
                    List<string> libraryNames = new List<string>();

                    if (PluginHostProviderCA.ProductLibraryMappingData != null && PluginHostProviderCA.ProductLibraryMappingData.Count > 0)
                    {
                        //Get all library names to which this user has access
                        libraryNames = PluginHostProviderCA.ProductLibraryMappingData.Select(pa => pa.LibraryName).ToList();
                    }

                    //Get the search results from SharePoint, filtered by library name
                    if (libraryNames != null && libraryNames.Count > 0)
                    {
                        List<CAProperties> spSearchListProperties = new List<CAProperties>();

                        if (CASessionInformation.IsSharePointMultilevel)
                            spSearchListProperties = PluginHostProviderCA.GetSharePointSearchResultsForTreeView(criteria, libraryNames);
                        else
                            spSearchListProperties = PluginHostProviderCA.GetSharePointSearchResults(criteria, libraryNames);

                        var courseStatusList = SharepointCourseStatusDatabase.GetCoursesStatus();

                        Dictionary<string, string> SPCategorynameUrlDictionary = new Dictionary<string, string>();

                        //Storing search properties in SharepoinrItem
                        foreach (CAProperties cAProperties in spSearchListProperties)
                        {
                            SharepointItem sharepointData = new SharepointItem();

                            sharepointData.UniqueId = cAProperties.UniqueId;
                            sharepointData.Title = cAProperties.Title;
                            sharepointData.Description = cAProperties.Description;
                            sharepointData.Author = cAProperties.Author;
                            sharepointData.CourseLevel = cAProperties.CourseLevel;
                            sharepointData.SortOrder = cAProperties.SortOrder;
                            sharepointData.Date = DateTime.Parse(cAProperties.Modified);
                            sharepointData.Modified = DateTime.Parse(cAProperties.Modified);
                            sharepointData.LastUpdatedDate = cAProperties.Modified;
                            sharepointData.Link = cAProperties.Url;
                            sharepointData.FileType = cAProperties.FileType;
                            sharepointData.LibraryName = cAProperties.LibraryName;
                            sharepointData.Priority = cAProperties.Priority;
                            sharepointData.Generation = cAProperties.Generation;
                            // Same case-insensitive, first-wins title deduplication as the
                            // blocking version.
                            if (!commonItems.Exists(x => x.Title.ToLower() == sharepointData.Title.ToLower()))
                                commonItems.Add(sharepointData);
                        }
                        IsSharepointSearchCompleted = true;
                        return commonItems;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("GetSearchSharepointTask", ex);
                    IsSharepointSearchCompleted = true;
                }
                return null;
            });
        }

        /// <summary>
        /// Fetches Yammer results through the plugin host and converts each into a YammerItem with
        /// its message ID and group name. It then scores and sorts them by relevance, highest
        /// first.
        /// </summary>
        private Task<List<CommonItem>> GetSearchYammerTask(string criteria)
        {
            return Task.Run(() =>
            {
                try
                {
                    List<CommonItem> commonItems = new List<CommonItem>();

                    List<CAProperties> yammerSearchResults;

                    //Getting search results from Yammer
                    yammerSearchResults = PluginHostProviderCA.getYammerSearchResults(criteria);

                    //Storing search data in YammerItem object
                    foreach (CAProperties properties in yammerSearchResults)
                    {
                        YammerItem yammerData = new YammerItem();

                        yammerData.Title = properties.Title;
                        yammerData.Description = properties.Description;
                        yammerData.Author = properties.Author;
                        yammerData.MessageID = properties.MessageID;
                        // Created must parse as a date. A bad value throws, and the catch returns
                        // null for the whole set.
                        yammerData.Date = DateTime.Parse(properties.Created);
                        yammerData.Link = properties.Url;
                        yammerData.GroupName = properties.GroupName;
                        // No deduplication happens here, unlike on the SharePoint path.
                        commonItems.Add(yammerData);
                    }

                    //Calculate Relevance and sort according to relevance
                    if (commonItems.Count > 0)
                    {
                        calculateRelevance(commonItems, criteria);
                        commonItems = commonItems.OrderByDescending(item => item.Relevance).ToList();
                    }

                    IsYammerSearchCompleted = true;

                    return commonItems;
                }
                catch (Exception e)
                {
                    Logger.Error("GetSearchYammerTask", e);
                    IsYammerSearchCompleted = true;
                    return null;
                }
            });
        }

        /// <summary>
        /// Runs the help-file and PDF searches concurrently and concatenates their results,
        /// help-file hits first.
        /// </summary>
        private Task<List<CommonItem>> GetSearchCHMAndPDFTask(string criteria)
        {
            return Task.Run(() =>
            {
                var allTasks = new List<Task<List<CommonItem>>>();
                try
                {
                    //Add other tasks to the list
                    allTasks.Add(GetSearchCHMTask(criteria));
                    allTasks.Add(GetSearchPDFTask_OOP(criteria));

                    var tasks = allTasks.ToArray();
                    // WaitAll throws when either task faulted. The PDF task returns null on error
                    // instead of faulting, but the help-file task rethrows. A help-file failure
                    // therefore makes this whole task return null and loses any PDF hits.
                    Task.WaitAll(tasks);

                    List<CommonItem> commonItems = new List<CommonItem>();
                    allTasks.ForEach(task =>
                    {
                        // A null result, such as the PDF task's failure value, adds nothing.
                        if (task.IsCompleted && task.Status != TaskStatus.Faulted && task.Result != null)
                            commonItems.AddRange(task.Result);
                    });

                    // Set on both paths. This is the only flag that covers these two sources.
                    IsCHMAndPDFSearchCompleted = true;
                    return commonItems;
                }
                catch (Exception e)
                {
                    Logger.Error("GetSearchCHMAndPDFTask", e);
                    IsCHMAndPDFSearchCompleted = true;
                    return null;
                }
            });
        }



        /// <summary>
        /// Returns a short plain-text description from an HTML fragment and fills in the title when
        /// it is empty. The fragment is loaded into an MSHTML document created from a COM class id.
        /// The first paragraph whose text contains searchWord is returned, otherwise the first
        /// paragraph at all, otherwise an empty string. Any COM or parsing error also yields an
        /// empty string and leaves title as set so far.
        /// </summary>
        private string extractDescription(string description, string searchWord, ref string title)
        {
            try
            {
                mshtml.HTMLDocument htmlDocument = (mshtml.HTMLDocument)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("25336920-03F9-11CF-8FD0-00AA00686F13")));
                mshtml.IHTMLDocument2 htmlDocument2 = (mshtml.IHTMLDocument2)htmlDocument;
                htmlDocument2.write(description);

                // Only an empty title is replaced. With several title elements, the loop keeps the
                // text of the last one.
                if (title == "")
                {
                    foreach (mshtml.IHTMLElement element in htmlDocument.getElementsByTagName("title"))
                    {
                        title = element.innerText;
                    }
                }
                foreach (mshtml.IHTMLElement element in htmlDocument.getElementsByTagName("P"))
                {
                    // Contains is case-sensitive and tests the whole search string. With criteria
                    // "steel beam", a paragraph reading "Steel beam" does not match, and the
                    // fallback below applies.
                    if (element != null && element.innerText != null && element.innerText.Contains(searchWord))
                        return element.innerText;
                }
                // Fallback: the loop returns the first paragraph on its first iteration.
                foreach (mshtml.IHTMLElement element in htmlDocument.getElementsByTagName("P"))
                {
                    return element.innerText;
                }

            }
            catch { }
            return "";
        }
        /// <summary>
        /// Queries the proxy's communities endpoint with the encoded criteria and session values
        /// and stamps each hit as Communities.
        /// </summary>
        private Task<List<CommonItem>> GetSearchCommunitiesTask(string criteria, bool isCallFromWN = false)
        {
            return Task.Run(() =>
            {
                try
                {
                    List<CommonItem> commonItems = new List<CommonItem>();

                    string criteriaString = string.Format("getcommunitiessearch?request.criteria={0}&request.productId={1}&request.currentCultureInfo={2}&request.generation={3}", HttpUtility.UrlEncode(criteria), CASessionInformation.ProductId, CASessionInformation.CurrentCultureInfo, CASessionInformation.Generation);
                    if (!String.IsNullOrEmpty(CASessionInformation.ReleaseLabel))
                    {
                        criteriaString += string.Format("&request.releaseLabel={0}", CASessionInformation.ReleaseLabel);
                    }
                    string url = Utilities.searchProxyServiceUrl + criteriaString;
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.searchProxyServiceRelyingPartyUrl);
                    commonItems = Retry.Run(() => Bentley.Connect.Advisor.Business.Services.CASearchProxyService.DeserializeFromUrl(url, securityToken, ContentType.Communities.ToString()), ConnectAdvisorSettings.MaxRetries1,
                       (exx) => { FailureHandling.HandleFailure(exx); });
                    if (commonItems != null && commonItems.Count > 0)
                        commonItems.ForEach(c => c.Type = ContentType.Communities);

                    IsCommunitySearchCompleted = true;

                    return commonItems;
                }
                catch (Exception ex)
                {
                    Logger.Error("Something went wrong while communities Search... ", ex);
                    IsCommunitySearchCompleted = true;
                    // Rethrowing faults the task, so a caller waiting on it with Task.WaitAll sees
                    // an AggregateException.
                    throw ex;
                }
            });
        }

        /// <summary>
        /// Asks the natural-language query service to rewrite the criteria. It returns the input
        /// unchanged when it is one quoted phrase, and otherwise the rewrite with surrounding
        /// double quotes trimmed. It returns null when the service returns nothing or fails, and
        /// callers then keep their own criteria.
        /// </summary>
        private static string ApplyNLQCriteria(string criteria)
        {
            try
            {
                //If criteria contains double quotes, continue with quote based search
                Match NLQMatch = Regex.Match(criteria, "^(\"[^\"]*\")$");
                if (NLQMatch.Success)
                    return criteria;

                string url = Utilities.searchProxyServiceUrl + "getnlqresult?nlqRequest.criteria=" + HttpUtility.UrlEncode(criteria);
                string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.searchProxyServiceRelyingPartyUrl);
                // Uses the MaxRetries setting, not the MaxRetries1 setting that the search
                // requests use.
                var nlqSearchCriteria = Retry.Run(() => Bentley.Connect.Advisor.Business.Services.CASearchProxyService.DeserializeFromNLQServices(url, securityToken), ConnectAdvisorSettings.MaxRetries
                , (exx) => { FailureHandling.HandleFailure(exx); });
                if (!String.IsNullOrEmpty(nlqSearchCriteria))
                    return nlqSearchCriteria.Trim('\"');
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in ApplyNLQCriteria", ex);
            }
            return null;
        }


        /// <summary>
        /// Queries the proxy's learning endpoint. Unlike the other endpoints, the release label is
        /// always sent, and it is empty when the session has none. Hits keep whatever type the
        /// deserializer gives them, and errors set the flag and are rethrown.
        /// </summary>
        private Task<List<CommonItem>> GetSearchLEARNTask(string criteria, bool isCallFromWN = false)
        {
            return Task.Run(() =>
            {
                try
                {
                    List<CommonItem> commonItems = new List<CommonItem>();

                    string url = Bentley.Connect.Advisor.Business.Common.Utilities.searchProxyServiceUrl + string.Format("getlearnsearch?request.criteria={0}&request.productId={1}&request.currentCultureInfo={2}&request.generation={3}&request.releaseLabel={4}", HttpUtility.UrlEncode(criteria), CASessionInformation.ProductId, CASessionInformation.CurrentCultureInfo, CASessionInformation.Generation, CASessionInformation.ReleaseLabel);
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Bentley.Connect.Advisor.Business.Common.Utilities.searchProxyServiceRelyingPartyUrl);
                    commonItems = Retry.Run(() => Bentley.Connect.Advisor.Business.Services.CASearchProxyService.DeserializeFromUrl(url, securityToken, ContentType.LEARN.ToString()), ConnectAdvisorSettings.MaxRetries1,
                       (exx) => { FailureHandling.HandleFailure(exx); });

                    IsLearnSearchCompleted = true;

                    return commonItems;
                }
                catch (Exception ex)
                {
                    Logger.Error("Something went wrong while Learn Search... ", ex);
                    IsLearnSearchCompleted = true;
                    throw ex;
                }
            });
        }

        /// <summary>
        /// Queries the proxy's video endpoint with the usual session parameters and optional
        /// release label. Results are returned unsorted and unstamped, and errors are rethrown
        /// after the flag is set.
        /// </summary>
        private Task<List<CommonItem>> GetSearchYouTubeTask(string criteria, bool isCallFromWN = false)
        {
            return Task.Run(() =>
            {
                try
                {
                    List<CommonItem> commonItems = new List<CommonItem>();
                    string criteriaString = string.Format("getyoutubevideossearch?request.criteria={0}&request.productId={1}&request.currentCultureInfo={2}&request.generation={3}", HttpUtility.UrlEncode(criteria), CASessionInformation.ProductId, CASessionInformation.CurrentCultureInfo, CASessionInformation.Generation);

                    if (!String.IsNullOrEmpty(CASessionInformation.ReleaseLabel))
                    {
                        criteriaString += string.Format("&request.releaseLabel={0}", CASessionInformation.ReleaseLabel);
                    }
                    string url = Bentley.Connect.Advisor.Business.Common.Utilities.searchProxyServiceUrl + criteriaString;
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Bentley.Connect.Advisor.Business.Common.Utilities.searchProxyServiceRelyingPartyUrl);
                    commonItems = Retry.Run(() => Bentley.Connect.Advisor.Business.Services.CASearchProxyService.DeserializeFromUrl(url, securityToken, ContentType.YouTube.ToString()), ConnectAdvisorSettings.MaxRetries1,
                      (exx) => { FailureHandling.HandleFailure(exx); });

                    IsYouTubeSearchCompleted = true;

                    return commonItems;
                }
                catch (Exception ex)
                {
                    Logger.Error("Something went wrong while YouTube Search... ", ex);
                    IsYouTubeSearchCompleted = true;
                    throw ex;
                }
            });
        }

        /// <summary>
        /// Searches PDF documentation in a separate process and reads its hits back over a named
        /// pipe. The child is launched with the boolean-mapped criteria as its command line. This
        /// side then sends the documentation directory and reads six-line records until the pipe
        /// closes. Hits are scored, sorted and cut to the top 20, and errors are logged and give
        /// null, so the task body does not fault.
        /// </summary>
        private Task<List<CommonItem>> GetSearchPDFTask_OOP(string criteria)
        {
            return Task.Run(() =>
            {
                Process PDFProc = null;
                NamedPipeServerStream pdfSearchResultsPipeServer = null;
                try
                {
                    // Launch PDF Search seperate process to limit the memory space needed for objects created
                    // Find the location of the Console program that needs to be launched
                    string assemblyCodeBase = Assembly.GetExecutingAssembly().CodeBase;
                    if (String.IsNullOrEmpty(assemblyCodeBase))
                    {
                        Logger.Error("PDF search: Could not find the location of Bentley.Connect.Advisor.PDFSearchProcess.exe");
                        return null;
                    }
                    UriBuilder uribuilder = new UriBuilder(assemblyCodeBase);
                    String assemblyPath = Uri.UnescapeDataString(uribuilder.Path);
                    assemblyPath = System.IO.Path.GetDirectoryName(assemblyPath);

                    if (!Directory.Exists(assemblyPath))
                    {
                        Logger.Error("PDF search: Could not find the location of Bentley.Connect.Advisor.PDFSearchProcess.exe");
                        return null;
                    }
                    String pdfSearchProcess = assemblyPath + "\\Bentley.Connect.Advisor.PDFSearchProcess.exe";

                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.CreateNoWindow = false;
                    startInfo.UseShellExecute = false;
                    startInfo.FileName = pdfSearchProcess;
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    BooleanSearchProvider booleanSearchProvider = new BooleanSearchProvider(criteria);
                    // The child receives the criteria as mapped by BooleanSearchProvider, passed
                    // as its whole arguments string.
                    startInfo.Arguments = booleanSearchProvider.GetPDFMappedCriteria();
                    PDFProc = Process.Start(startInfo);


                    // A single-instance server pipe, created after the child has started, which
                    // the child connects to as client. Creating a second server with this name
                    // while one exists throws, and the catch then returns null, so only one PDF
                    // search can hold the pipe at a time.
                    pdfSearchResultsPipeServer = new NamedPipeServerStream("CA_PDF_SearchResults_Pipe", PipeDirection.InOut, 1);
                    StreamReader sr = new StreamReader(pdfSearchResultsPipeServer);
                    StreamWriter sw = new StreamWriter(pdfSearchResultsPipeServer);

                    // Blocks with no timeout until the child connects.
                    pdfSearchResultsPipeServer.WaitForConnection();
                    string docDirectoryPath = string.Empty;
                    // Without a documentation directory, the method returns null after the
                    // connection is made, and the finally block still releases the pipe and the
                    // process handle.
                    if (string.IsNullOrEmpty(CASessionInformation.ProductDocumentationDirectory))
                        return null;
                    docDirectoryPath = CASessionInformation.ProductDocumentationDirectory;
                    Logger.Debug("Searching in PDF files in Directory " + docDirectoryPath);
                    sw.WriteLine(docDirectoryPath);
                    sw.Flush();
                    // WaitForPipeDrain blocks until the child has read everything written, so the
                    // directory line is consumed before reading starts.
                    pdfSearchResultsPipeServer.WaitForPipeDrain();

                    List<CommonItem> commonItems = new List<CommonItem>();
                    // Each record is six lines in order: description, title, file, page number,
                    // page occurrence count and title occurrence count. A null from any ReadLine
                    // means the child closed its end. It ends the loop and drops the partly read
                    // record.
                    while (pdfSearchResultsPipeServer.IsConnected)
                    {
                        PDFItem PDFData = new PDFItem();

                        int pageCount = 0;
                        int TitleOccurrencesCount = 0;
                        int PageOccurrencesCount = 0;

                        string PDFDescription = sr.ReadLine();
                        if (PDFDescription == null)
                            break;
                        PDFData.Description = PDFDescription;

                        string PDFTitle = sr.ReadLine();
                        if (PDFTitle == null)
                            break;
                        PDFData.Title = PDFTitle;

                        string PDFFile = sr.ReadLine();
                        if (PDFFile == null)
                            break;
                        PDFData.File = PDFFile;

                        string PageNumber = sr.ReadLine();
                        if (PageNumber == null)
                            break;
                        // A non-numeric value parses to 0 rather than failing, so an empty page
                        // line gives page 0.
                        Int32.TryParse(PageNumber, out pageCount);
                        PDFData.PageNumber = pageCount;
                        // Every item carries the same mapped criteria that the child searched
                        // with.
                        PDFData.SearchString = booleanSearchProvider.GetPDFMappedCriteria();

                        string pageOccurrenceCount = sr.ReadLine();
                        if (pageOccurrenceCount == null)
                            break;

                        string titleOccurrencesCount = sr.ReadLine();
                        if (titleOccurrencesCount == null)
                            break;
                        Int32.TryParse(pageOccurrenceCount, out PageOccurrencesCount);
                        Int32.TryParse(titleOccurrencesCount, out TitleOccurrencesCount);
                        PDFData.PageOccurrenceCount = PageOccurrencesCount;
                        PDFData.TitleOccurrenceCount = TitleOccurrencesCount;

                        commonItems.Add(PDFData);
                    }

                    //Calculate Relevance and sort according to relevance
                    if (commonItems.Count > 0)
                    {
                        calculateRelevance(commonItems, criteria);
                        commonItems = commonItems.OrderByDescending(item => item.Relevance).ToList();
                        // Keeps at most the 20 highest-scoring hits: 35 hits become 20, while 7
                        // stay 7.
                        commonItems = commonItems.GetRange(0, (commonItems.Count < 20) ? commonItems.Count : 20);
                    }

                    return commonItems;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    return null;
                }
                finally
                {
                    // The pipe and the process handle are released on every path, so the next
                    // PDF search can create the single-instance pipe again.
                    if (pdfSearchResultsPipeServer != null)
                        pdfSearchResultsPipeServer.Dispose();
                    if (PDFProc != null)
                        PDFProc.Dispose();
                }
            });
        }

        /// <summary>
        /// Gets the search SDL task.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        /// <returns></returns>
        private Task<List<CommonItem>> GetSearchSDLTask(string criteria)
        {
            // Searches the documentation service through SDLDataProvider and scores the hits
            // without sorting them. It then sets the flag, and rethrows failures so the task
            // faults.
            return Task.Run(() =>
            {
                try
                {
                    List<CommonItem> commonItems = new List<CommonItem>();
                    Logger.Debug("Searching in Documentation search started");
                    // A null answer is tolerated and leaves the list empty, so calculateRelevance
                    // then does nothing.
                    var targetSDLItems = Retry.Run(() => SDLDataProvider.Instance.DeserializeFromReachUrl(criteria), ConnectAdvisorSettings.MaxRetries1,
                       (exx) => { FailureHandling.HandleFailure(exx); });
                    Logger.Debug("Searching in Documentation search Finished");
                    if (targetSDLItems != null)
                    {

                        commonItems.AddRange(targetSDLItems);
                    }
                    //Calculate Relevance
                    calculateRelevance(commonItems, criteria);

                    IsSDLSearchCompleted = true;
                    return commonItems;
                }
                catch (Exception ex)
                {
                    Logger.Error("Something went wrong while Documentation Search... ", ex);
                    IsSDLSearchCompleted = true;
                    throw ex;
                }
            });
        }



        /// <summary>
        /// Help-file search. It collects items for the files in the session's CHM list inside
        /// Retry.Run, keeps one item per title and URL, and limits the set to 100. It then scores
        /// and keeps the top 20, and finally fills each item's description and title from its HTML.
        /// </summary>
        private Task<List<CommonItem>> GetSearchCHMTask(string criteria)
        {
            return Task.Run(() =>
            {
                try
                {
                    List<CommonItem> commonItems = new List<CommonItem>();
                    BooleanSearchProvider booleanSearchProvider = new BooleanSearchProvider(criteria);

                    Logger.Debug("Searching in CHM file started");
                    var searchedChmItems = Retry.Run(() =>
                    {
                        var chmItems = new List<CHMItem>();
                        // A null or empty CHM file list yields an empty list, so no items reach
                        // the steps below.
                        if ((CASessionInformation.ChmFileList != null) &&
                        (CASessionInformation.ChmFileList.Count > 0))
                        {
                            foreach (string chmFileName in CASessionInformation.ChmFileList)
                            {
                                try
                                {
                                }
                                catch (Exception e)
                                {
                                    Logger.Error(" searching in file " + chmFileName, e);
                                }
                            }
                        }                        
                        return chmItems;
                    }, ConnectAdvisorSettings.MaxRetries1,
                       (exx) => { FailureHandling.HandleFailure(exx); });
                    Logger.Debug("Searching in CHM file Finished");

                    if (searchedChmItems != null && searchedChmItems.Count > 0)
                    {
                        //Retrieving single article per CHM file group
                        searchedChmItems = searchedChmItems.GroupBy(o => $"{o.Title} - {o.URL}").Select(group => group.OrderByDescending(item => item.Relevance)).Select(group => group.Take(1)).SelectMany(g => g).ToList();
                        //Retrieving 100 topmost relevant results
                        searchedChmItems = searchedChmItems.OrderByDescending(o => o.Relevance).Take(100).ToList();
                        commonItems.AddRange(searchedChmItems);
                    }

                    //Calculate Relevance and sort according to relevance
                    if (commonItems.Count > 0)
                    {
                        // The list is scored through calculateRelevance before the final top-20
                        // cut, so the ordering uses those scores.
                        calculateRelevance(commonItems, criteria);
                        //Retrieving 20 topmost relevant results
                        commonItems = commonItems.OrderByDescending(item => item.Relevance).ToList();
                        commonItems = commonItems.GetRange(0, (commonItems.Count < 20) ? commonItems.Count : 20);
                    }
                    // Descriptions are extracted in parallel, with one HTML document per item, and
                    // each iteration writes only to its own item. The whole criteria is the search
                    // word, matched case-sensitively as in extractDescription.
                    Parallel.ForEach(commonItems, chmItem =>
                    {
                        string strTitle = chmItem.Title;
                        chmItem.Description = extractDescription(chmItem.Description, criteria, ref strTitle);
                        chmItem.Title = strTitle;
                        if (CASessionInformation.IsDeveloperMode)
                        {
                            Logger.Debug("GetSearchCHMTask returned: " + chmItem.ToDebugString());
                        }
                    });

                    return commonItems;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message);
                    throw ex;
                }
            });
        }

        /// <summary>
        /// Queries the proxy's projects endpoint with only the encoded criteria and drops
        /// duplicates by CommonItem equality. It then sorts by relevance, and rethrows failures
        /// after setting the flag.
        /// </summary>
        private Task<List<CommonItem>> GetSearchProjectsTask(string criteria)
        {
            return Task.Run(() =>
            {
                try
                {
                    List<CommonItem> commonItems = new List<CommonItem>();
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Bentley.Connect.Advisor.Business.Common.Utilities.searchProxyServiceRelyingPartyUrl);
                    string url = Utilities.searchProxyServiceUrl + "projectssearch?request.criteria=" + HttpUtility.UrlEncode(criteria);
                    var projectsCommonItems = Retry.Run(() => Bentley.Connect.Advisor.Business.Services.CASearchProxyService.DeserializeFromUrl(url, securityToken, ContentType.Project.ToString()), ConnectAdvisorSettings.MaxRetries1,
                       (exx) => { FailureHandling.HandleFailure(exx); });

                    // A null result from the request throws here and ends in the catch, which
                    // rethrows.
                    foreach (CommonItem commonItem in projectsCommonItems)
                    {
                        if (!commonItems.Contains(commonItem))
                            commonItems.Add(commonItem);
                    }

                    //Calculate Relevance and sort according to relevance
                    if (commonItems.Count > 0)
                    {
                        calculateRelevance(commonItems, criteria);
                        commonItems = commonItems.OrderByDescending(item => item.Relevance).ToList();
                    }

                    IsProjectSearchCompleted = true;

                    return commonItems;
                }
                catch (Exception ex)
                {
                    Logger.Error("Something went wrong while doing Projects Search... ", ex);
                    IsProjectSearchCompleted = true;
                    throw ex;
                }
            });
        }

        /// <summary>
        /// Same flow as the projects search, against the assets endpoint, with its own completion
        /// flag.
        /// </summary>
        private Task<List<CommonItem>> GetSearchAssetsTask(string criteria)
        {
            return Task.Run(() =>
            {
                try
                {
                    List<CommonItem> commonItems = new List<CommonItem>();
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Bentley.Connect.Advisor.Business.Common.Utilities.searchProxyServiceRelyingPartyUrl);
                    string url = Utilities.searchProxyServiceUrl + "assetssearch?request.criteria=" + HttpUtility.UrlEncode(criteria);
                    var assetsCommonItems = Retry.Run(() => Bentley.Connect.Advisor.Business.Services.CASearchProxyService.DeserializeFromUrl(url, securityToken, ContentType.Asset.ToString()), ConnectAdvisorSettings.MaxRetries1,
                    (exx) => { FailureHandling.HandleFailure(exx); });

                    foreach (CommonItem commonItem in assetsCommonItems)
                    {
                        if (!commonItems.Contains(commonItem))
                            commonItems.Add(commonItem);
                    }

                    //Calculate Relevance and sort according to relevance
                    if (commonItems.Count > 0)
                    {
                        calculateRelevance(commonItems, criteria);
                        commonItems = commonItems.OrderByDescending(item => item.Relevance).ToList();
                    }

                    IsAssetSearchCompleted = true;

                    return commonItems;
                }
                catch (Exception ex)
                {
                    Logger.Error("Something went wrong while doing Assets Search... ", ex);
                    IsAssetSearchCompleted = true;
                    throw ex;
                }
            });
        }

        /// <summary>
        /// Skips the relevance call for an empty list. Otherwise Relevance.GetRelevance receives
        /// the items and the criteria, and callers read item.Relevance afterwards to sort.
        /// </summary>
        private void calculateRelevance(List<CommonItem> commonItems, string searchStr)
        {
            if (commonItems.Count() > 0)
                Relevance.GetRelevance(commonItems, searchStr);
        }

        /// <summary>
        /// Filters items locally against the criteria. Outside WN mode, the criteria is split into
        /// quoted phrases, kept whole, and the remaining words, all lower-cased. An item matches
        /// when its title, description, author or, for a LearnItem, its skills taught contain any
        /// term. In WN mode the whole criteria is one term and is not lower-cased, while the item
        /// fields still are.
        /// </summary>
        private List<CommonItem> Search(string criteria, List<CommonItem> commonItems, bool isCAllFromWN = false)
        {
            List<CommonItem> searchedCommonItems = new List<CommonItem>();

            // Separator matching is case-sensitive, so AND, OR and NOT act as separators only in
            // capitals.
            string[] sperators = new string[] { " ", "AND", "OR", "NOT", "+", "&", "-", @"""" };
            List<string> searchCriteria = new List<string>();
            if (!isCAllFromWN)
            {
                // With "steel beam" AND bolt, the phrase steel beam is taken first and removed
                // from the text. The rest then splits to bolt, giving two terms in all.
                foreach (var match in Regex.Matches(criteria, @"""([^""]*)"""))
                {
                    searchCriteria.Add(match.ToString().Trim('"').ToLowerInvariant());
                }

                criteria = Regex.Replace(criteria, @"""([^""]*)""", "");

                string[] stand = criteria.Split(sperators, StringSplitOptions.RemoveEmptyEntries);
                stand = stand.Select(s => s.ToLowerInvariant()).ToArray();
                searchCriteria.AddRange(stand);
            }
            else
            {
                searchCriteria.Add(criteria);
            }

            foreach (CommonItem commonItem in commonItems)
            {
                // The else-if chain adds each item at most once, at the first field that matches.
                if (!String.IsNullOrEmpty(commonItem.Title) && searchCriteria.Any(commonItem.Title.ToLower().Contains))
                {
                    searchedCommonItems.Add(commonItem);
                }
                else if (!String.IsNullOrEmpty(commonItem.Description) && searchCriteria.Any(commonItem.Description.ToLower().Contains))
                {
                    searchedCommonItems.Add(commonItem);
                }
                else if (!String.IsNullOrEmpty(commonItem.Author) && searchCriteria.Any(commonItem.Author.ToLower().Contains))
                {
                    searchedCommonItems.Add(commonItem);
                }
                else if ((commonItem is LearnModel.LearnItem) && (!String.IsNullOrEmpty((commonItem as LearnModel.LearnItem).SkillsTaught)) && searchCriteria.Any((commonItem as LearnModel.LearnItem).SkillsTaught.ToLower().Contains))
                {
                    searchedCommonItems.Add((commonItem as LearnModel.LearnItem));
                }
            }
            return searchedCommonItems;
        }

        /// <summary>
        /// Gets the installed products.
        /// </summary>
        /// <returns></returns>
        private List<int> GetInstalledProducts()
        {
            List<int> installedProducts = new List<int>();

            return installedProducts;
        }

        #endregion
    }
}
