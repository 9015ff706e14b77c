using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Client.Framework;
using Bentley.Discovery.Buddi.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using static Bentley.Connect.SmartAdvisor.UI.Properties.Constants;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using Bentley.Connect.Advisor.Business.Database;
using System.Web;
using System.Net;
using System.Web.Script.Serialization;
using System.Windows;
using System.Reflection;
using System.Collections.Specialized;
using System.Net.Http;
using System.Diagnostics;
using Common.Logging;

namespace Bentley.Connect.Advisor.Business.Common
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
    /// <summary>
    /// Class Utilities.
    /// </summary>
    public static class Utilities
    {

        #region Private Variable

        /// <summary>
        /// The logger
        /// </summary>
        private static ILog Logger = LogManager.GetLogger(typeof(Utilities));
        /// <summary>
        /// The cc version
        /// </summary>
        private static string ccVersion = string.Empty;

        /// <summary>
        /// Guards the first load and the refresh of LocalBuddiDictionary, so only one caller at a
        /// time fills it from the local database or the server.
        /// </summary>
        private static object m_buddicacheLock = new object();

        /// <summary>
        /// Keys are the property names found in BuddiConstantsDictionary, and values are the
        /// resolved URLs. The whole instance may be replaced when it is loaded from the local
        /// database.
        /// </summary>
        public static Dictionary<string, string> LocalBuddiDictionary = new Dictionary<string, string>();

        /// <summary>
        /// The region code dictionary
        /// </summary>
        public static Dictionary<string, int> RegionCodeDictionary = new Dictionary<string, int>()
        {
            { "PROD", 1  },
            { "DEV",  103},
            { "QA",   102},
        };
        /// <summary>
        /// The learn reach URL
        /// </summary>
        public static string learnReachUrl = string.Empty;
        public static string learnEmbeddedVideoUrl = string.Empty;
        
        /// <summary>
        /// The youtube proxy service URL
        /// </summary>
        public static string youtubeProxyServiceUrl = string.Empty;

        /// <summary>
        /// The RSS news URL
        /// </summary>
        public static string RSSNewsUrl = string.Empty;

        /// <summary>
        /// The ca suggestion service URL
        /// </summary>
        public static string caSuggestionServiceUrl = string.Empty;

        /// <summary>
        /// The ca suggections service relying party URL
        /// </summary>
        public static string caSuggectionsServiceRelyingPartyUrl = string.Empty;

        /// <summary>
        /// The user data.
        /// </summary>
        public static StringDictionary userData = new StringDictionary();

        /// <summary>
        /// The timer
        /// </summary>
        public static Stopwatch timer = new Stopwatch();

        #endregion



        #region Public Propery
        /// <summary>
        /// Gets the cc version.
        /// </summary>
        /// <value>The cc version.</value>
        public static string CCVersion
        {
            get
            {
                // Only a non-empty version is kept. An empty result is fetched again on the next
                // read.
                if (string.IsNullOrEmpty(ccVersion))
                {
                    ccVersion = Manager.GetApplicationVersion();
                }

                return ccVersion;
            }
        }

        /// <summary>
        /// Gets the learn API URL.
        /// </summary>
        /// <value>The learn API URL.</value>
        public static string learnAPIUrl { get { return GetBuddiData(); } }
        /// <summary>
        /// Gets the product settings service URL.
        /// </summary>
        /// <value>The product settings service URL.</value>
        public static string productSettingsServiceUrl { get { return GetBuddiData(); } }
        /// <summary>
        /// Gets the search service URL.
        /// </summary>
        /// <value>The search service URL.</value>
        public static string searchServiceUrl { get { return searchServiceRelyingPartyUrl + SearchServiceRoute; } }
        /// <summary>
        /// Gets the search service relying party URL.
        /// </summary>
        /// <value>The search service relying party URL.</value>
        public static string searchServiceRelyingPartyUrl { get { return GetBuddiData(); } }
        /// <summary>
        /// Gets the youtube proxy service relying party URL.
        /// </summary>
        /// <value>The youtube proxy service relying party URL.</value>
        public static string youtubeProxyServiceRelyingPartyUrl { get { return GetBuddiData(); } }
        /// <summary>
        /// Gets the cc recommend to other URL.
        /// </summary>
        /// <value>The cc recommend to other URL.</value>
        public static string CC_RecommendToOtherURL { get { return GetBuddiData(); } }
        /// <summary>
        /// Gets the product setting service relying party URL.
        /// </summary>
        /// <value>The product setting service relying party URL.</value>
        public static string productSettingServiceRelyingPartyUrl
        {
            get
            {
                string productSettingSeriveReqUrl = productSettingsServiceUrl;

                return string.IsNullOrEmpty(productSettingSeriveReqUrl) ? string.Empty :
                        new Uri(productSettingSeriveReqUrl).GetLeftPart(UriPartial.Authority);
            }
        }
        /// <summary>
        /// Gets the learn API relying party URL.
        /// </summary>
        /// <value>The learn API relying party URL.</value>
        public static string learnAPIRelyingPartyUrl { get { return GetBuddiData(); } }
        /// <summary>
        /// Gets the RSS proxy service URL.
        /// </summary>
        /// <value>The RSS proxy service URL.</value>
        public static string rssProxyServiceUrl { get { return GetBuddiData(); } }

        /// <summary>
        /// Gets the RSS proxy service relying party URL.
        /// </summary>
        /// <value>The RSS proxy service relying party URL.</value>
        public static string rssProxyServiceRelyingPartyUrl
        {
            get
            {
                string rssProxyRelyingPartyUrl = rssProxyServiceUrl;

                return string.IsNullOrEmpty(rssProxyRelyingPartyUrl) ? string.Empty :
                        new Uri(rssProxyRelyingPartyUrl).GetLeftPart(UriPartial.Authority);
            }
        }

        /// <summary>
        /// Gets the search proxy service URL.
        /// </summary>
        /// <value>The search proxy service URL.</value>
        public static string searchProxyServiceUrl { get { return GetBuddiData(); } }

        /// <summary>
        /// Gets the search proxy service relying party URL.
        /// </summary>
        /// <value>The search proxy service relying party URL.</value>
        public static string searchProxyServiceRelyingPartyUrl
        {
            get
            {
                string searchProxyRelyingPartyUrl = searchProxyServiceUrl;

                return string.IsNullOrEmpty(searchProxyRelyingPartyUrl) ? string.Empty :
                        new Uri(searchProxyRelyingPartyUrl).GetLeftPart(UriPartial.Authority);
            }
        }

        /// <summary>
        /// Get the privacy policy URL.
        /// </summary>
        public static string PrivacyPolicyUrl { get { return GetBuddiData(); } }

        /// <summary>
        /// Get the terms of use URL.
        /// </summary>
        public static string TermsOfUseUrl { get { return GetBuddiData(); } }

        /// <summary>
        /// Get the project index URL.
        /// </summary>
        public static string ProjectIndexUrl { get { return GetBuddiData(); } }

        /// <summary>
        /// GetBuddiData receives the property name through CallerMemberName. Each of these
        /// properties therefore needs a BuddiConstantsDictionary key spelled exactly like the
        /// property, or it returns an empty string.
        /// </summary>
        public static string AssetIndexUrl { get { return GetBuddiData(); } }
        #endregion

        #region Public Methods


        /// <summary>
        /// Gets the project collaboration relying party URL by region code.
        /// </summary>
        /// <param name="regioncode">The regioncode.</param>
        /// <returns>System.String.</returns>
        public static string GetProjectCollaborationRelyingPartyUrlByRegionCode(string regioncode)
        {
            // Any code other than DEV or QA falls through to production, including null and
            // unknown values.
            if (regioncode == "DEV")
                return Bentley.Connect.SmartAdvisor.UI.Properties.Constants.ProjectCollaborationServiceURL_DEV;
            else if (regioncode == "QA")
                return Bentley.Connect.SmartAdvisor.UI.Properties.Constants.ProjectCollaborationServiceURL_QA;
            else
                return Bentley.Connect.SmartAdvisor.UI.Properties.Constants.ProjectCollaborationServiceRelyingURL_PROD;
        }


        /// <summary>
        /// Determines whether index is inside a tag.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="index">The index.</param>
        /// <param name="tagStart">The tag start.</param>
        /// <param name="tagEnd">The tag end.</param>
        /// <returns><c>true</c> if [is index inside tag] [the specified content]; otherwise, <c>false</c>.</returns>
        public static bool IsIndexInsideTag(string content, int index, string tagStart, string tagEnd)
        {
            try
            {
                // Empty content, or an index outside the content, skips the search and ends in the
                // final return true. An exception ends there too.
                if (!string.IsNullOrEmpty(content) && content.Length > index && index >= 0)
                {
                    // The end tag is searched from far enough back that an end tag overlapping the
                    // index is still found. The start tag is searched from one character before
                    // the index. Both start points are clamped to zero.
                    int startIndex = index - tagEnd.Length + 1;
                    int endEndIndex = index - 1;
                    int startIndexOftagStart = content.IndexOf(tagStart, endEndIndex < 0 ? 0 : endEndIndex, StringComparison.CurrentCultureIgnoreCase);
                    int startIndexOftagEnd = content.IndexOf(tagEnd, startIndex < 0 ? 0 : startIndex, StringComparison.CurrentCultureIgnoreCase);

                    // A match at position zero fails every "> 0" test below and falls through to
                    // return true.
                    if (startIndexOftagStart < 0 && startIndexOftagEnd < 0) return false;
                    // An end tag ahead with no start tag ahead counts as inside. An end tag that
                    // comes before the next start tag also counts as inside.
                    if (startIndexOftagStart < 0 && startIndexOftagEnd > 0) return true;
                    if (startIndexOftagStart > 0 && startIndexOftagEnd < 0) return false;
                    if (startIndexOftagStart > 0 && startIndexOftagEnd > 0 && startIndexOftagEnd > startIndexOftagStart)
                        return false;
                    if (startIndexOftagStart > 0 && startIndexOftagEnd > 0 && startIndexOftagEnd < startIndexOftagStart)
                        return true;

                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error in IsIndexInsideTag", ex);
            }

            return true;
        }

        /// <summary>
        /// Determines whether network is available.
        /// </summary>
        /// <returns><c>true</c> if available <c>false</c> .</returns>
        public static bool IsNetworkAvailable(bool writeInEventViewer, bool force = false) => IsNetworkAvailable(force);

        /// <summary>
        /// One of the YouTube Data API keys of the configuration (appSettings "YouTubeApiKeys", comma separated),
        /// picked at random so that the calls spread over the keys' quotas; empty when none is configured.
        /// </summary>
        public static string GetRandomYoutubeKey()
        {
            string[] keys = (System.Configuration.ConfigurationManager.AppSettings["YouTubeApiKeys"] ?? string.Empty)
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            return keys.Length == 0 ? string.Empty : keys[new Random().Next(keys.Length)].Trim();
        }

        public static bool IsNetworkAvailable(bool force = false)
        {
           

            // With force false, a cached true returns true and a cached false returns false
            // without probing again. The sites are probed only when forced or when nothing has
            // been cached yet.
            if (force == false && s_isInternetConnection != null)
            {
                if (s_isInternetConnection == true)
                {
                    return true;
                }
            }
            else
            {
                return CheckForInternetConnection();
            }

            return false;
        }

        #region Check for internet

        /// <summary>
        /// Checks for internet connection.
        /// </summary>
        /// <returns><c>true</c> if connected, <c>false</c> otherwise.</returns>
        public static bool CheckForInternetConnection()
        {
            Logger.Info("FORCE check CheckForInternetConnection.");
            bool returnvalue = false;
            try
            {
                // The three probes share this token. The first probe that succeeds cancels it,
                // which ends the wait below early and stops the other probes from also reporting
                // success.
                CancellationTokenSource ctSource = new CancellationTokenSource();

                List<Task> tasks = new List<Task>();

                // Passing the token to Task.Run means a probe that has not started when
                // cancellation happens never runs.
                Task task = Task.Run(() =>
                {
                    try
                    {
                        WebClientWithTimeout webclient = new WebClientWithTimeout();
                        if (ctSource.Token.IsCancellationRequested) { ctSource.Token.ThrowIfCancellationRequested(); }
                        // The open can block for up to the six-second request timeout.
                        using (webclient.OpenRead(GoogleURL))
                        {
                            if (ctSource != null && ctSource.Token.IsCancellationRequested)
                            { ctSource.Token.ThrowIfCancellationRequested(); }
                            // Every probe writes to the same captured variable. Any single success
                            // makes the result true, and none of the probes ever sets it back to
                            // false.
                            returnvalue = true;
                            ctSource?.Cancel();
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("CheckforInternetConnection for google" + GoogleURL, ex);
                    }
                }, ctSource.Token);


                Task task2 = Task.Run(() =>
                {
                    try
                    {
                        WebClientWithTimeout webclient = new WebClientWithTimeout();
                        if (ctSource.Token.IsCancellationRequested) { ctSource.Token.ThrowIfCancellationRequested(); }
                        using (webclient.OpenRead(Communities_URL))
                        {
                            if (ctSource != null && ctSource.Token.IsCancellationRequested)
                            { ctSource.Token.ThrowIfCancellationRequested(); }

                            returnvalue = true;
                            ctSource?.Cancel();
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("CheckforInternetConnection with communities site" + Communities_URL, ex);
                    }
                }, ctSource.Token);

                Task task3 = Task.Run(() =>
                {
                    try
                    {
                        WebClientWithTimeout webclient = new WebClientWithTimeout();
                        if (ctSource != null && ctSource.Token.IsCancellationRequested)
                        { ctSource.Token.ThrowIfCancellationRequested(); }
                        using (webclient.OpenRead(Learn_URL))
                        {
                            if (ctSource.Token.IsCancellationRequested) { ctSource.Token.ThrowIfCancellationRequested(); }

                            returnvalue = true;
                            ctSource?.Cancel();
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("CheckforInternetConnection at learn url" + Learn_URL, ex);
                    }
                }, ctSource.Token);

                tasks.Add(task);
                tasks.Add(task2);
                tasks.Add(task3);



                try
                {
                    // Returns as soon as the token is cancelled by a successful probe, through
                    // OperationCanceledException. If no probe succeeds, it waits for all three,
                    // which takes up to about six seconds.
                    Task.WaitAll(tasks.ToArray(), ctSource.Token);
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    Logger.Error("CheckforInternetConnection waiting for all tasks to finish", ex);
                }

                // Disposal waits until every probe has finished, so probes still running after the
                // early return can keep checking the token. Setting the variable to null is what
                // makes the null checks in the probes skip it.
                Task.Factory.ContinueWhenAll(
                             tasks.ToArray(),
                             alltasks =>
                             {
                                 ctSource.Dispose();
                                 ctSource = null;
                             });

                // This cached result is what IsNetworkAvailable returns until the next forced
                // check.
                s_isInternetConnection = returnvalue;


                Logger.Info("FORCE check CheckForInternetConnection returns : " + returnvalue);

            }
            catch (Exception ex)
            {
                Logger.Error("CheckforInternetConnection", ex);
                // On an unexpected error the cached state is left unchanged.
                return false;
            }

            return returnvalue;

        }

        /// <summary>
        /// The s_is internet connection
        /// </summary>
        public static bool? s_isInternetConnection = null;

        /// <summary>
        /// Web client whose requests time out after six seconds.
        /// </summary>
        public class WebClientWithTimeout : WebClient
        {
            /// <summary>
            /// Returns a <see cref="T:System.Net.WebRequest" /> object for the specified resource.
            /// </summary>
            /// <param name="address">A <see cref="T:System.Uri" /> that identifies the resource to request.</param>
            /// <returns>A new <see cref="T:System.Net.WebRequest" /> object for the specified resource.</returns>
            protected override WebRequest GetWebRequest(Uri address)
            {
                WebRequest request = base.GetWebRequest(address);
                // The 6000 ms limit applies to each request made through this client.
                request.Timeout = 6000;
                return request;
            }
        }

        #endregion


        /// <summary>
        /// Gets the CA suggestions service URL by region code.
        /// </summary>
        /// <param name="regioncode">The regioncode.</param>
        public static void GetCASuggestionsServiceUrlByRegionCode(string regioncode)
        {
            try
            {
                // The lookup runs only while either URL is still empty. Once both are filled,
                // later calls with another region code do not change them.
                if (string.IsNullOrEmpty(caSuggestionServiceUrl) || string.IsNullOrEmpty(caSuggectionsServiceRelyingPartyUrl))
                {
                    caSuggestionServiceUrl = GetBuddiUrl(CASuggectionsServiceUrlBuddiName, regioncode);
                    // The relying party is the scheme, host and port of the suggestion URL. An
                    // empty URL leaves it empty.
                    caSuggectionsServiceRelyingPartyUrl = string.IsNullOrEmpty(caSuggestionServiceUrl) ? string.Empty :
                    new Uri(caSuggestionServiceUrl).GetLeftPart(UriPartial.Authority);
                }
            }
            
            catch (Exception ex)
            {
                Logger.Error("GetCASuggestionsServiceUrlByRegionCode" , ex);
            }
        }


        /// <summary>
        /// Gets the buddi data.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>System.String.</returns>
        public static string GetBuddiData([CallerMemberName] string propertyName = null)
        {
            // propertyName is filled by the compiler with the calling member's name, so the
            // calling property's name is the lookup key.
            string data = string.Empty;
            lock (m_buddicacheLock)
            {
                // An empty cache triggers a load from the local database, followed by a server
                // refresh when that data is stale or missing.
                if (Utilities.LocalBuddiDictionary.Count == 0)
                    CheckBuddiDataStatus();

                // A null name or an unknown key returns an empty string, not null.
                if (!string.IsNullOrEmpty(propertyName) && Utilities.LocalBuddiDictionary.ContainsKey(propertyName))
                {
                    data = Utilities.LocalBuddiDictionary[propertyName];
                }
            }

            return data;
        }


        /// <summary>
        /// Gets the URL from buddi.
        /// </summary>
        /// <param name="buddiKey">The buddi key.</param>
        /// <returns>URL.</returns>
        public static string GetUrlFromBuddi(string buddiKey)
        {
            lock (m_buddicacheLock)
            {
                // On a cache miss, the key is first registered as its own discovery name, so later
                // server refreshes also fetch it.
                if (!Utilities.LocalBuddiDictionary.ContainsKey(buddiKey))
                {
                    if (!BuddiConstantsDictionary.ContainsKey(buddiKey))
                    {
                        BuddiConstantsDictionary[buddiKey] = buddiKey;
                    }

                    string url = GetBuddiUrl(buddiKey, null);
                    // Empty results are not cached, so the next call for the same key looks it up
                    // again.
                    if (!string.IsNullOrEmpty(url))
                    {
                        Utilities.LocalBuddiDictionary[buddiKey] = url;
                    }

                    return url;
                }
                else
                    return Utilities.LocalBuddiDictionary[buddiKey];
            }
        }

       
        


        /// <summary>
        /// Gets the urls by region code.
        /// </summary>
        /// <param name="regioncode">The regioncode.</param>
        public static void GetUrlsByRegionCode(string regioncode)
        {
            Stopwatch watch = Stopwatch.StartNew();
            lock (m_buddicacheLock)
            {
                // The local database is read only when the cache is empty and local data is
                // allowed for this session.
                if (Utilities.LocalBuddiDictionary.Count == 0 && Globals.CASessionInformation.GetDataFromLocal)
                {
                    Utilities.LocalBuddiDictionary = LocalCacheDatabase.GetLocalBuddiUrls(regioncode);
                }

                // The server is queried when local data is not allowed, or when the local read
                // produced nothing.
                if (!Globals.CASessionInformation.GetDataFromLocal || Utilities.LocalBuddiDictionary.Count == 0)
                {
                    UpdateLocalBuddiUrlsFromServer(regioncode);
                }
            }
            // The measured time includes any wait for the lock.
            Logger.Info("GetUrlsByRegionCode took " + watch.ElapsedMilliseconds + " milliseconds.");
        }

        /// <summary>
        /// Gets the buddi URL.
        /// </summary>
        /// <param name="buddiName">Name of the buddi.</param>
        /// <param name="regioncode">The regioncode.</param>
        /// <returns>System.String.</returns>
        public static string GetBuddiUrl(string buddiName, string regioncode)
        {
            int regionCode = 0;

            // A null or empty code uses the default region from UrlCache. Any other code must be
            // PROD, DEV or QA, or the dictionary lookup throws KeyNotFoundException.
            if (string.IsNullOrEmpty(regioncode))
            {
                regionCode = UrlCache.GetBUDDIRegionCode();
            }
            else
            {
                regionCode = RegionCodeDictionary[regioncode];
            }

            return UrlCache.GetURLFromBUDDI(buddiName, regionCode);
        }

        /// <summary>
        /// Updates the local buddi urls from server.
        /// </summary>
        /// <param name="regioncode">The regioncode.</param>
        private static void UpdateLocalBuddiUrlsFromServer(string regioncode)
        {
            // Results are written into the existing dictionary instance, so readers keep seeing
            // the same object while it fills.
            Dictionary<string, string> localBuddiUrls = Utilities.LocalBuddiDictionary;
            // Parallel.ForEach runs the lookups concurrently. Writes are serialized by locking the
            // dictionary, because Dictionary is not safe for concurrent writes.
            Task task = Task.Run(() => Parallel.ForEach(BuddiConstantsDictionary, (item) =>
            {
                string url = GetBuddiUrl(item.Value, regioncode);
                // A failed or empty lookup keeps any value already stored for that key.
                if (!string.IsNullOrEmpty(url))
                {
                    lock (localBuddiUrls)
                    {
                        localBuddiUrls[item.Key] = url;
                    }
                }
            }));

            // Blocks until every lookup has finished, so the saved snapshot is complete.
            task.Wait();

            string jsonResponse = JsonConvert.SerializeObject(Utilities.LocalBuddiDictionary);


            // The JSON snapshot is stored under the region code. This is the data that later local
            // loads read back.
            LocalCacheDatabase.UpdateLocalBuddiUrls(regioncode, jsonResponse);
        }

        /// <summary>
        /// Buddis the constants dictionary.
        /// </summary>
        public static Dictionary<string, string> BuddiConstantsDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Gets the learn course base URLs by region code.
        /// </summary>
        /// <param name="regioncode">The regioncode.</param>
        public static void GetLearnCourseBaseUrlByRegionCode(string regioncode)
        {
            // Runs only while either URL is empty. After both are set, later region changes and
            // player setting changes are ignored.
            if (string.IsNullOrEmpty(learnReachUrl) || string.IsNullOrEmpty(learnEmbeddedVideoUrl))
            {
                if (Globals.CASessionInformation.UseNewLearnPlayer)
                    learnEmbeddedVideoUrl = GetBuddiUrl(BuddyName_CA_NewLearnPlayer, regioncode);
                else
                    learnEmbeddedVideoUrl = GetBuddiUrl(BuddyName_CA_LearnPlayer, regioncode);

                learnReachUrl = GetBuddiUrl(BuddiName_LearnPortal, regioncode);
            }
        }

        #region statics

        /// <summary>
        /// Statics this instance.
        /// </summary>
        static Utilities()
        {
            // Each key must match a property name in this class exactly, because GetBuddiData
            // looks values up by the calling property's name.
            BuddiConstantsDictionary["learnAPIUrl"] = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.LearnAPIUrl;
            BuddiConstantsDictionary["learnAPIRelyingPartyUrl"] = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.LearnAPIRelyingPartyUrl;
            BuddiConstantsDictionary["youtubeProxyServiceRelyingPartyUrl"] = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.YouTubeProxyServiceBuddiName;
            BuddiConstantsDictionary["rssProxyServiceUrl"] = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.RSSProxyServiceBuddiName;
            BuddiConstantsDictionary["searchProxyServiceUrl"] = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.SearchProxyServiceBuddiName;
            BuddiConstantsDictionary["PrivacyPolicyUrl"] = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.PrivacyPolicy;
            BuddiConstantsDictionary["TermsOfUseUrl"] = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.TermsOfUse;
            BuddiConstantsDictionary["ProjectIndexUrl"] = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.ProjectIndexBuddiName;
            BuddiConstantsDictionary["productSettingsServiceUrl"] = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.ProductSettingsServiceUrlBuddiName;
            BuddiConstantsDictionary["searchServiceRelyingPartyUrl"] = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.SearchServiceBuddiName;
            BuddiConstantsDictionary["AssetIndexUrl"] = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.AssetIndexBuddiName;
            BuddiConstantsDictionary["CC_RecommendToOtherURL"]= Bentley.Connect.SmartAdvisor.UI.Properties.Constants.CC_RecommendToOtherURL;

        }
        #endregion

        /// <summary>
        /// Fixes keyboard input when Connect Advisor panel is dockable and hosted in a C++ Host.
        /// </summary>
        /// <param name="window">For VS extensions this should be <c>Application.Current.MainWindow</c> for all other applications pass a reference to the WPF Host</param>
        public static void InteropKeyboardFix(Window window)
        {
        }

        /// <summary>
        /// Shows the CA help.
        /// </summary>
        public static void ShowCAHelp()
        {
            try
            {
                Logger.Debug("Display advisor help document.");

                // CodeBase is a file URI. Passing it through Uri and LocalPath gives a normal
                // directory path, with escaped characters decoded.
                var Executablepath = Path.GetDirectoryName(new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                if (!string.IsNullOrEmpty(Executablepath))
                {
                    // Looks up the executable registered for PDF files. An empty string means no
                    // association could be verified.
                    string assoc = FileExtentionInfo(AssocStr.Executable, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.File_Extension_Pdf);
                    string CAHelpFilePath = Executablepath +"\\"+ Bentley.Connect.SmartAdvisor.UI.Properties.Constants.CAHelpFilePath;
                    // With no PDF viewer registered, the file is handed to Internet Explorer from
                    // the Program Files folder instead.
                    if (string.IsNullOrEmpty(assoc))
                    {
                        string programFiles = Environment.GetEnvironmentVariable("PROGRAMFILES");
                        Process.Start(programFiles + "\\Internet Explorer\\IExplore.exe", CAHelpFilePath);
                        Logger.Debug("Cannot find application associated for viewing PDF files.");
                        return;
                    }
                    Logger.Debug("Help Doc Path is {" + CAHelpFilePath + "}");
                    // Starting a document path opens it with the shell's associated application.
                    Process.Start(CAHelpFilePath);
                }
                else
                {
                    Logger.Debug("ConnectAdvisor not installed on this machine.");
                }

            }
            catch (Exception ex)
            {
                Logger.Error("ShowCAHelp", ex);
            }
        }

        /// <summary>
        /// Obtains information about files of a particular extension.
        /// </summary>
        /// <returns>The application associated with the file extension.</returns>
        /// <param name="assocStr">Specifies the value to reqtrieve.</param>
        /// <param name="doctype">The document type or file extension to search for (".pdf" for introduction).</param>
        /// See https://msdn.microsoft.com/en-us/library/windows/desktop/bb773441(v=vs.85).aspx for details.
        public static string FileExtentionInfo(AssocStr assocStr, string doctype)
        {
            uint pcchOut = 0;
            // First call with a null buffer. It only writes the required length, including the
            // terminating null, into pcchOut.
            AssocQueryString(AssocF.Verify, assocStr, doctype, null, null, ref pcchOut);

            // A length of zero means the lookup failed, so an empty string is returned.
            if (pcchOut != 0)
            {
                StringBuilder pszOut = new StringBuilder((int)pcchOut);
                // Second call fills a buffer of exactly the reported size.
                AssocQueryString(AssocF.Verify, assocStr, doctype, null, pszOut, ref pcchOut);
                return pszOut.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Flags for AssocQueryString
        /// http://msdn.microsoft.com/en-us/library/bb773426.aspx
        /// </summary>
        [Flags]
        public enum AssocF
        {
            Init_NoRemapCLSID = 0x1,
            /// <summary>
            /// Init_ByExeName and Open_ByExeName share the value 0x2.
            /// </summary>
            Init_ByExeName = 0x2,
            Open_ByExeName = 0x2,
            Init_DefaultToStar = 0x4,
            Init_DefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200
        }

        /// <summary>
        /// Values that represent ASSOCSTR. http://msdn.microsoft.com/en-us/library/bb773441.aspx
        /// </summary>
        public enum AssocStr
        {
            /// <summary>
            /// Starts at 1, and the following names take consecutive values, so Executable is 2.
            /// </summary>
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic
        }
        /// <summary>
        /// Obtains information about a file type, including the application that is associated with that file type.
        /// </summary>
        /// <param name="flags">Characteristics of the string.</param>
        /// <param name="str">Value that will be retrieved.</param>
        /// <param name="pszAssoc">The file extension used as a key. This is typically a file extensions.</param>
        /// <param name="pszExtra">Additional information needed to initialize the string.</param>
        /// <param name="pszOut">Object whose ToString method will provide the output.</param>
        /// <param name="pcchOut">
        /// Maximum capacity of the pszOut parameter, in characters.
        /// AssocString() calculates the number of characters required and places it in here if needed.
        /// </param>
        /// <returns>None zero on falure, zero on success.</returns>
        /// See https://msdn.microsoft.com/en-us/library/windows/desktop/bb773441(v=vs.85).aspx for details.
        /// <example> This sample retrieves the application associated with a PDF file.
        /// <code>
        /// uint pcchOut = 0;
        /// AssocQueryString(AssocF.Verify, AssocStr.Executable, ".pdf", null, null, ref pcchOut);
        /// StringBuilder pszOut = new StringBuilder((int)pcchOut);
        /// AssocQueryString(AssocF.Verify, AssocStr.Executable, ".pdf", null, pszOut, ref pcchOut);
        /// </code></example>
        [DllImport("Shlwapi.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern uint AssocQueryString(
            AssocF flags,
            AssocStr str,             // value that will be retrieved
            string pszAssoc,          // document type or file extension
            string pszExtra,          // additional information needed to initialize the string
            [Out] StringBuilder pszOut, // object whose ToString method will provide the output
            [In][Out] ref uint pcchOut  // maximum capacity of pszOut
            );

        /// <summary>
        /// Setting Product Info by Product id for xml based integration
        /// </summary>
        /// <param name="ProductID"></param>
        public static void setProductInfobyProductID(int ProductID)
        {
            try
            {
                string executablePath = Path.GetDirectoryName(new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                string filePath = executablePath + "\\" + Bentley.Connect.SmartAdvisor.UI.Properties.Constants.CA_AdditionalInfo_XML;

                if (System.IO.File.Exists(filePath))
                {
                    // The product ID is matched against the "key" attribute of an "add" element.
                    // First throws when no element matches, and that exception is caught below.
                    string buddiName = XDocument.Load(filePath).Descendants(@"add").First(node => (string)node.Attribute(@"key") == ProductID.ToString()).Attribute("value").Value;

                    string s = buddiName;
                    // The value holds the discovery name and the YouTube channel, separated by
                    // ';'.
                    string[] words = s.Split(';');

                    Globals.CASessionInformation.BuddiName = words[0];
                    // A value with fewer than two parts throws here, after BuddiName has already
                    // been set. The exception is then logged.
                    Globals.CASessionInformation.YoutubeChannelName = words[1];
                }
                else
                {
                    Logger.Warn("Product related information xml file not found, File path:" + filePath);
                }

            }
            catch (Exception ex)
            {
                Logger.Error("setProductInfo", ex);
            }
        }

        /// <summary>
        /// Logs the execution time.
        /// </summary>
        /// <param name="startDateTime">The start date time.</param>
        /// <param name="endDateTime">The end date time.</param>
        /// <param name="message">The message.</param>
        public static void LogExecutionTime(DateTime startDateTime, DateTime endDateTime, string message)
        {
            TimeSpan Totaltime = endDateTime - startDateTime;
            // The elapsed milliseconds are appended directly to the message, so the message should
            // end with its own separator.
            Logger.Info(message + Totaltime.TotalMilliseconds);
        }

        /// <summary>
        /// Gets the transcript post API URL.
        /// </summary>
        /// <returns>System.String.</returns>
        public static string GetTranscriptPostAPIUrl()
        {
            // Passing an empty region code uses the default region from UrlCache.
            return Utilities.GetBuddiUrl(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.TranscriptPostAPIUrl, "");
        }

        /// <summary>
        /// Checks the buddi data status.
        /// </summary>
        private static void CheckBuddiDataStatus()
        {
            // The last update time is read for the current region's cache entry.
            DateTime dateMade = LocalCacheDatabase.GetLastUpdatedTimeForTable("LocalCacheData", "Buddi_" + Globals.CASessionInformation.Regioncode);
            Utilities.LocalBuddiDictionary = LocalCacheDatabase.GetLocalBuddiUrls(Globals.CASessionInformation.Regioncode);

            // A refresh overwrites both the cached entries and the stored snapshot.
            if (IsRefreshRequired(dateMade, Utilities.LocalBuddiDictionary))
            {
                UpdateLocalBuddiUrlsFromServer(Globals.CASessionInformation.Regioncode);
            }
        }
     

        /// <summary>
        /// Determines whether [is refresh required] [the specified date made].
        /// </summary>
        /// <param name="LastUpdatedOn">The last updated on.</param>
        /// <param name="buddiData">The buddi data.</param>
        /// <returns><c>true</c> if [is refresh required] [the specified date made]; otherwise, <c>false</c>.</returns>
        private static bool IsRefreshRequired(DateTime LastUpdatedOn, Dictionary<string, string> buddiData)
        {
            // An empty cache, or a missing refresh-interval setting, always forces a refresh.
            if (buddiData != null && buddiData.Count > 0 &&
                Globals.CASessionInformation.CA_OrgSettings != null &&
                Globals.CASessionInformation.CA_OrgSettings.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.BuddiDataRefreshInterval))
            {
                if (!double.TryParse(Globals.CASessionInformation.CA_OrgSettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.BuddiDataRefreshInterval], out double refreshIntervalInDays))
                {
                    // An unparsable interval falls back to one day.
                    refreshIntervalInDays = 1;
                }

                // The interval is in days and may be fractional. For example, a last update at
                // 10:00 with an interval of 0.5 becomes stale after 22:00.
                return DateTime.Now > LastUpdatedOn.AddDays(refreshIntervalInDays);
            }
            return true;
        }

        

        #endregion
    }
}
