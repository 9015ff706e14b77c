/*
 * Builds and holds an in-memory set of content lists, keyed by resource text, and hands copies of
 * it to callers. GetCommonItemsLists locks s_cacheLock and builds the cache on first use, or after
 * DataSource.Web has cleared it, then returns a new dictionary over the cached lists. BuildCache
 * runs one fetcher per list in parallel, wraps four of them in Retry.Run with HandleFailure as the
 * failure callback, and publishes the finished dictionary through SetCache in one assignment. If a
 * build throws, the earlier snapshot is put back, so readers see either the old lists or the new
 * ones, never a half-built set. YouTube lookups use the YouTube Data API v3 client and share the
 * resolved channel ID with other code through SmartAdvisorInformation.
 */
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.DataProviders;
using Bentley.Connect.Advisor.UI.Model;
using Bentley.Connect.Advisor.UI.Model.LearnModel;
using Bentley.Connect.Advisor.UI.Properties;
using Google.Apis.Services;
using Google.Apis.YouTube.v3;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Web.Script.Serialization;
using System.IO.Compression;
using System.Diagnostics;
using Telerik.Windows.Controls;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// All state is static and shared by every caller in the process. s_cacheLock guards cacheData,
    /// and the lists under it are built on worker threads but published only once the whole set is
    /// complete.
    /// </summary>
    internal static class RssItemListManager
    {
        /// <summary>
        /// this will show the Task bar activities in RIBBON
        /// </summary>
        public static event StatusbarText setStatusBartext;

        private static string duration = string.Empty;
        /// <summary>
        /// Set to true after a build publishes its lists and never reset in this class; a failed
        /// build leaves it unchanged.
        /// </summary>
        public static bool cacheBuildCompleted = false;
        /// <summary>
        /// Shared by every BuildCache call, which starts it before fetching and stops it after
        /// publishing; its elapsed seconds go to the debug log.
        /// </summary>
        public static Stopwatch timer = new Stopwatch();
        public static int DEFAULT_MAX_Retries = 3;
        /// <summary>
        /// Attempt count passed to each Retry.Run call in this class. It starts at
        /// DEFAULT_MAX_Retries (3), and a new value through MAX_RETRIES applies to every Retry.Run
        /// call that reads it afterwards.
        /// </summary>
        private static int s_MAX_RETRIES = DEFAULT_MAX_Retries;
        public static int MAX_RETRIES
        {
            get { return s_MAX_RETRIES; }
            set { s_MAX_RETRIES = value; }
        }

        /// <summary>
        /// The live cache. Its one field is null until the first successful build, and SetCache,
        /// ClearCache and RestoreCache replace it whole rather than editing it in place.
        /// </summary>
        private static CacheData cacheData;
        /// <summary>
        /// Guards cacheData. C# lock is reentrant on the same thread, which matters because
        /// GetCachedCommonItemLists, BuildCache, SetCache, CurrentCacheState and ClearCache nest
        /// it.
        /// </summary>
        private static object s_cacheLock = new object();
        /// <summary>
        /// UTC time stamped just before a build starts, so it also changes when that build then
        /// fails.
        /// </summary>
        public static DateTime recentCacheBuildTime;
        /// <summary>
        /// Failure total shared by all fetch threads; HandleFailure increments it atomically and
        /// Pause scales its sleep by it. Nothing in this class resets it.
        /// </summary>
        private static int s_failureCount = 0;

        /// <summary>
        /// Returns a new Dictionary built from the cached one, so callers can add or remove keys
        /// without touching the cache. The List values are the same objects the cache holds, so
        /// changing a list's contents changes the cached data too. If a build fails, its exception
        /// reaches the caller after the old cache has been restored.
        /// </summary>
        public static Dictionary<string, List<CommonItem>> GetCommonItemsLists(DataSource dataSource = DataSource.CacheOrWeb)
        {
            var cachedLits = GetCachedCommonItemLists(dataSource);
            Dictionary<string, List<CommonItem>> copyDictionary = new Dictionary<string, List<CommonItem>>(cachedLits);
            return copyDictionary;
        }
        #region private methods

        /// <summary>
        /// Holds s_cacheLock across the check, the possible rebuild and the read. Two threads
        /// therefore can't build at once, and no reader sees a cache that DataSource.Web has
        /// cleared but not yet rebuilt.
        /// </summary>
        private static ReadOnlyDictionary<string, List<CommonItem>> GetCachedCommonItemLists(DataSource datasource = DataSource.CacheOrWeb)
        {
            lock (s_cacheLock)
            {
                RebuildCacheIfNecessary(datasource);
                // Non-null here, because a build that fails throws before this line is reached.
                return cacheData.CommonItemLists;
            }
        }

        private static void RebuildCacheIfNecessary(DataSource datasource = DataSource.CacheOrWeb)
        {
            // Snapshot taken before anything changes. CacheData is a struct holding one reference,
            // so this copies only the current dictionary reference and no lists.
            var cache = CurrentCacheState();
            try
            {
                // Web clears first so the null check below always triggers a rebuild. With
                // CacheOrWeb a rebuild happens only when nothing is cached. A successful build
                // always adds seven keys, so after that the cache is reused until a Web request
                // comes.
                if (datasource == DataSource.Web)
                {
                    ClearCache();
                }
                if (cacheData.CommonItemLists == null || cacheData.CommonItemLists.Count == 0)
                {
                    recentCacheBuildTime = DateTime.UtcNow;
                    BuildCache();
                }
            }
            catch (Exception ex)
            {
                // Restore the cache to whatever state it was before this method call.
                RestoreCache(cache);
                // Rethrows after the restore, so a Web refresh that fails leaves the previous
                // lists in place and the caller still sees the error.
                throw;
            }
        }
        /// <summary>
        /// Posts the text to the WPF dispatcher with BeginInvoke, so the worker threads in
        /// BuildCache don't wait for the UI thread. Nothing is posted when no handler is attached
        /// or no WPF Application exists.
        /// </summary>
        private static void setTextFOrStatusBar(string text)
        {
            {
                if (setStatusBartext != null && Application.Current != null)
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        setStatusBartext(text);
                    }));
                }
            }
        }
        /// <summary>
        /// Runs seven actions through Parallel.Invoke, each adding one key to a local dictionary,
        /// then publishes that dictionary with SetCache. The caller already holds s_cacheLock on
        /// this thread, so the lock here re-enters. The parallel actions must never take
        /// s_cacheLock themselves: this thread holds it while waiting for them, so they would block
        /// forever.
        /// </summary>
        static void BuildCache()
        {
            lock (s_cacheLock)
            {
                // Local lock for the working dictionary, because Dictionary.Add is not thread-safe
                // and the actions may run on different threads. Add also throws ArgumentException
                // if two Resources keys resolve to the same text.
                object dictionaryAddLock = new object();
                using (CAScopedLogger cl = new CAScopedLogger("BuildCache", true))
                {
                    try
                    {
                        timer.Start();
                        // Filled in whatever order the actions finish, so callers should look
                        // lists up by key, not by position.
                        Dictionary<string, List<CommonItem>> workingCommonItemList = new Dictionary<string, List<CommonItem>>();
                        // Parallel.Invoke returns only after every action has ended. If any action
                        // throws, the others still run, and the errors come back together as an
                        // AggregateException, which the catch below logs and rethrows.
                        Parallel.Invoke(() =>
                        {
                            setTextFOrStatusBar(Resources.Retrieving + " " + Resources.Feature_Recent);
                            lock (dictionaryAddLock)
                            {
                                // GetRecentItems is not wrapped in Retry.Run because it retries
                                // each of its own sources and catches their errors, returning
                                // whatever it gathered.
                                workingCommonItemList.Add(Resources.Feature_Recent, GetRecentItems());
                            }
                            setTextFOrStatusBar(Resources.Completed + " " + Resources.Feature_Recent);
                        },
                        new Action(() =>
                        {
                            lock (dictionaryAddLock)
                            {
                                // Search Results and Contextual Advices start as empty lists; the
                                // build only reserves their keys.
                                workingCommonItemList.Add(Resources.Feature_SearchResults, new List<CommonItem>());
                            }
                        }),

                    () =>
                    {
                        setTextFOrStatusBar(Resources.Retrieving + " " + Resources.Feature_Favorite);
                        // GetMyFavoriteItems catches its own errors, so a database or JSON failure
                        // yields a partial or empty list rather than an exception for Retry.Run to
                        // see.
                        List<CommonItem> items = Retry.Run(() =>
                            GetMyFavoriteItems(),
                            MAX_RETRIES,
                            HandleFailure);
                        // Retry returns null if it fails with n iterations.
                        lock (dictionaryAddLock)
                        {
                            // An exhausted retry still adds the key with an empty list, so all
                            // seven keys exist after every successful build.
                            workingCommonItemList.Add(Resources.Feature_Favorite, items ?? new List<CommonItem>());
                        }
                        setTextFOrStatusBar(Resources.Completed + " " + Resources.Feature_Favorite);
                    },

                    () =>
                    {
                        // Feature usage is recorded before the fetch on each build, whether or not
                        // the fetch then succeeds.
                        Utilities.MarkFeature(string.Empty, string.Empty, FeatureTracking.GetNewsAnnouncements);
                        setTextFOrStatusBar(Resources.Retrieving + " " + Resources.Feature_NewsAndAnnouncements);
                        List<CommonItem> items = Retry.Run(() =>
                            GetNewsAndAnnouncements(),
                            MAX_RETRIES,
                            HandleFailure);
                        // Retry returns null if it fails with n iterations.
                        lock (dictionaryAddLock)
                        {
                            workingCommonItemList.Add(Resources.Feature_NewsAndAnnouncements, items ?? new List<CommonItem>());
                        }
                        setTextFOrStatusBar(Resources.Completed + " " + Resources.Feature_NewsAndAnnouncements);
                    },

                    () =>
                    {
                        //Added for Mark feature
                        Utilities.MarkFeature(Constants.ProductId, SmartAdvisorInformation.ProductId.ToString(), FeatureTracking.GetQuickStarts);
                        setTextFOrStatusBar(Resources.Retrieving + " " + Resources.Feature_QuickStarts);
                        // QuickStarts are tagged with the product ID in the feature mark;
                        // GetQuickStarts also queries by that product.
                        List<CommonItem> items = Retry.Run(() =>
                            GetQuickStarts(),
                            MAX_RETRIES,
                            HandleFailure);
                        // Retry returns null if it fails with n iterations.
                        lock (dictionaryAddLock)
                        {
                            workingCommonItemList.Add(Resources.Feature_QuickStarts, items ?? new List<CommonItem>());
                        }
                        setTextFOrStatusBar(Resources.Completed + " " + Resources.Feature_QuickStarts);
                    },

                    () =>
                    {
                        setTextFOrStatusBar(Resources.Retrieving + " " + Resources.Feature_Events);
                        List<CommonItem> items = Retry.Run(() =>
                        GetEvents(),
                        MAX_RETRIES,
                        HandleFailure);
                        // Retry returns null if it fails with n iterations.
                        lock (dictionaryAddLock)
                        {
                            workingCommonItemList.Add(Resources.Feature_Events, items ?? new List<CommonItem>());
                        }
                        setTextFOrStatusBar(Resources.Completed + " " + Resources.Feature_Events);
                        }, new Action(() =>
                        {
                            lock (dictionaryAddLock)
                            {
                                workingCommonItemList.Add(Resources.Feature_ContextualAdvices, new List<CommonItem>());
                            }
                        }));

                        // Runs in the background and is not awaited. The search service URL for
                        // the current region code and its security token are requested while the
                        // cache is published, and an exception from this task is not observed
                        // here.
                        Task.Run(() =>
                        {
                            Utilities.GetSearchStringServiceUrlByRegionCode(SmartAdvisorInformation.Regioncode);
                            SecurityTokenManager.GetSecurityToken(Utilities.searchServiceRelyingPartyUrl);
                        });

                        // Atomically update the cache.
                        SetCache(workingCommonItemList);
                        // Set only after SetCache returns, so a true value means a complete
                        // dictionary has been published at least once.
                        cacheBuildCompleted = true;
                        timer.Stop();
                        CALogger.Instance.Debug("GetAllRecentItems took " + Math.Round(timer.Elapsed.TotalSeconds, 5) + " sec");
                    }
                    catch (Exception ex)
                    {
                        // Logs and rethrows so RebuildCacheIfNecessary can restore the previous
                        // cache. The working dictionary is dropped, so a partly filled set never
                        // reaches the cache.
                        CALogger.Instance.Error("build Common Feeds cache", ex);
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// Each stored entry has the form "TYPE|json", for example "LEARN|{...}". An entry without
        /// '|' throws IndexOutOfRangeException, which the outer catch turns into returning only the
        /// items parsed so far. Only the first '|' separates the type, so JSON may contain '|'. Every exception is
        /// caught here, so this method returns a partial list rather than throwing.
        /// </summary>
        private static List<CommonItem> GetMyFavoriteItems()
        {
            List<CommonItem> items = new List<CommonItem>();
            using (CAScopedLogger cl = new CAScopedLogger("GetMyFavoriteItems", true))
            {
                try
                {
                    // Favorites are looked up by user GUID, e-mail and product ID, and each entry
                    // is a type-tagged JSON string as described above.
                    List<string> myFavoriteItems = MyFavoriteDatabase.GetFavoriteItems(ConnectAPI.getUserGuid().ToString(), ConnectAPI.getUserEmailID(), SmartAdvisorInformation.ProductId.ToString());
                    foreach (string favoriteItem in myFavoriteItems)
                    {
                        // The first Split gives the type tag. The second, limited to two parts,
                        // keeps any '|' inside the JSON: for News|{"Title":"a|b"} the tag is News
                        // and the JSON is {"Title":"a|b"}.
                        string listTypeStr = favoriteItem.Split('|')[0];
                        string json = favoriteItem.Split(new[] { '|' }, 2)[1];
                        if (listTypeStr == ContentType.LEARN.ToString())
                        {
                            var item = JsonConvert.DeserializeObject<LearnItem>(json);
                            // Duplicates are dropped using CommonItem equality, so two stored
                            // entries that deserialize to equal items appear once.
                            if (!items.Contains(item))
                            {
                                items.Add(item);
                            }
                        }
                        else if ((listTypeStr == ContentType.Communities.ToString()) || (listTypeStr == ContentType.RapidFeeds.ToString()) || (listTypeStr == ContentType.News.ToString()))
                        {
                            var item = JsonConvert.DeserializeObject<RSSItem>(json);
                            if (!items.Contains(item))
                            {
                                items.Add(item);
                            }
                        }
                        else if (listTypeStr == ContentType.YouTube.ToString())
                        {
                            var item = JsonConvert.DeserializeObject<YouTubeItem>(json);
                            if (!items.Contains(item))
                            {
                                items.Add(item);
                            }
                        }
                        else if (listTypeStr == ContentType.Events.ToString())
                        {
                            var item = JsonConvert.DeserializeObject<EventItem>(json);
                            if (!items.Contains(item))
                            {
                                items.Add(item);
                            }
                        }
                        else if (listTypeStr == ContentType.ProductDocumentation.ToString())
                        {
                            var item = JsonConvert.DeserializeObject<CHMItem>(json);
                            if (!items.Contains(item))
                            {
                                items.Add(item);
                            }
                        }
                        else
                        {
                            // Unknown tags are logged and skipped, and the loop goes on with the
                            // next entry.
                            CALogger.Instance.Error("GetMyFavorite: Unknown Content Type");
                        }
                    }
                    return items;
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("execute GetMyFavoriteItems () in RssListManager.cs", ex);
                    return items;
                }
            }
        }

        /// <summary>
        /// Fetches community feed items, learn videos and YouTube videos in parallel and merges
        /// them into one list. Each source has its own try/catch and Retry.Run, so a failing source
        /// drops only its own items. The feed and YouTube sources are skipped when BuddiName or
        /// YoutubeChannelName is empty; learn videos have no such check.
        /// </summary>
        private static List<CommonItem> GetRecentItems()
        {
            using (CAScopedLogger cl = new CAScopedLogger("GetRecentItems", true))
            {
                List<CommonItem> commonListItems = new List<CommonItem>();
                // Guards commonListItems, which all three actions append to.
                object itemsLock = new object();

                try
                {
                    Parallel.Invoke(new Action(
                        () =>
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(SmartAdvisorInformation.BuddiName))
                                {
                                    Utilities.MarkFeature(Properties.Constants.Buddiname, SmartAdvisorInformation.BuddiName.ToString(), FeatureTracking.GetCommunitiesItems);
                                    // Retry.Run returns null after the last failed attempt, which
                                    // the null check below treats as no items.
                                    List<CommonItem> items = Retry.Run(() => GetRecentFeeds(), MAX_RETRIES, HandleFailure);
                                    lock (itemsLock)
                                    {
                                        if (items != null)
                                        {
                                            foreach (var item in items)
                                            {
                                                // Skips any item whose title matches one already
                                                // added, ignoring case. For a learn video "Getting
                                                // Started" and a YouTube video "getting started",
                                                // whichever source takes the lock first wins. A null
                                                // Title throws inside the lock; this action's catch
                                                // logs it, and items added before it stay.
                                                if (!commonListItems.Exists(x => x.Title.ToLower() == item.Title.ToLower()))
                                                {
                                                    commonListItems.Add(item);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                CALogger.Instance.Error("Something went wrong while getting communities posts... ", ex);
                            }

                        }),
                        new Action(() =>
                        {
                            try
                            {
                                Utilities.MarkFeature(new List<KeyValuePair<string, string>>
                                {
                                    new KeyValuePair<string, string>(Constants.ProductId, SmartAdvisorInformation.ProductId.ToString()),
                                    new KeyValuePair<string, string>(Constants.Generation, SmartAdvisorInformation.Generation)
                                }, FeatureTracking.GetLearnVideos);
                                List<CommonItem> items = Retry.Run(() => GetRecentLearnVideos(), MAX_RETRIES, HandleFailure);
                                lock (itemsLock)
                                {
                                    if (items != null)
                                    {
                                        foreach (var item in items)
                                        {
                                            if (!commonListItems.Exists(x => x.Title.ToLower() == item.Title.ToLower()))
                                            {
                                                commonListItems.Add(item);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                CALogger.Instance.Error("Something went wrong while getting Learn videos... ", ex);
                            }
                        }),

                    new Action(() =>
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(SmartAdvisorInformation.YoutubeChannelName))
                            {
                                Utilities.MarkFeature(Constants.Youtube_Channel_Name, SmartAdvisorInformation.YoutubeChannelName.ToString(), FeatureTracking.GetYoutubeVideos);
                                List<CommonItem> items = Retry.Run(() => GetRecentYoutubeVideos(), MAX_RETRIES, HandleFailure);
                                lock (itemsLock)
                                {
                                    if (items != null)
                                    {
                                        foreach (var item in items)
                                        {
                                            if (!commonListItems.Exists(x => x.Title.ToLower() == item.Title.ToLower()))
                                            {
                                                commonListItems.Add(item);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            CALogger.Instance.Error("Something went wrong while getting Youtube items... ", ex);
                        }
                    }));
                }
                catch (Exception ex)
                {
                    // Every action catches its own errors, so this catch only logs, and the method
                    // still returns what was collected.
                    CALogger.Instance.Error("Unable to get all recent items " + ex.Message);
                }
                // Items are grouped by the order in which sources finished, not sorted by date
                // across sources; only the feed part was date-sorted, by GetRecentFeeds.
                return commonListItems;
            }
        }

        /// <summary>
        /// Resolves the community feed URL, stores it in SmartAdvisorInformation.BuddiUrl where
        /// other code can read it, downloads the RSS and returns its items newest first. Errors are
        /// logged and rethrown so the Retry.Run in GetRecentItems can try again.
        /// </summary>
        private static List<CommonItem> GetRecentFeeds()
        {
            using (CAScopedLogger cl = new CAScopedLogger("GetRecentFeeds", true))
            {
                List<CommonItem> commonListItems = new List<CommonItem>();
                try
                {
                    // One specific BuddiName value gets a fixed feed URL instead of a
                    // GetUrlFromBUDDI lookup.
                    if (!string.IsNullOrEmpty(SmartAdvisorInformation.BuddiName) && SmartAdvisorInformation.BuddiName.Equals("Autodesk"))
                    {
                        SmartAdvisorInformation.BuddiUrl = "http://forums.autodesk.com/autodesk/rss/board?board.id=706";
                    }
                    else
                    {
                        SmartAdvisorInformation.BuddiUrl = Utilities.GetUrlFromBUDDI(SmartAdvisorInformation.BuddiName, 1);
                    }

                    // An empty URL or a null download result leaves the list empty and does not
                    // count as an error.
                    if (!string.IsNullOrEmpty(SmartAdvisorInformation.BuddiUrl))
                    {
                        var xml = Utilities.DeserializeFromUrl(SmartAdvisorInformation.BuddiUrl);
                        if (xml != null)
                        {
                            foreach (var item in xml.Channel.Items)
                            {
                                // Each item is tagged with the feed URL it came from before it is
                                // stored.
                                item.SetContentType(SmartAdvisorInformation.BuddiUrl);
                                if (!commonListItems.Contains(item))
                                {
                                    commonListItems.Add(item);
                                }
                                #region for debugging
                                if (SmartAdvisorInformation.IsDeveloperMode)
                                {
                                    CALogger.Instance.Debug("GetRecentFeeds for RSS returned: " + item.ToDebugString());
                                }
                                #endregion
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("Unable to get recent feeds " + ex.Message);
                    throw;
                }
                // Sorted after the try, so every list this method returns is newest first by Date.
                commonListItems = commonListItems.OrderByDescending(x => x.Date).ToList();
                return commonListItems;
            }
        }
        /// <summary>
        /// Get RecentItems list for Learn.
        /// </summary>
        /// <returns></returns>
        private static List<CommonItem> GetRecentLearnVideos()
        {
            using (CAScopedLogger cl = new CAScopedLogger("GetRecentLearnVideos", true))
            {
                List<CommonItem> learnVideoItemList = new List<CommonItem>();
                try
                {
                    // SAML token for the learn service, passed with both queries below.
                    var securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.learnUrl);
                    // The two queries differ only in their first field, RelatedProductID versus
                    // ProductID, and every filter below is appended to both. Both keep top-level
                    // courses (ParentCourseID:0), newest LastUpdatedDate first, at most 20 rows,
                    // as JSON.
                    string searchUrl = Utilities.learnUrl + "/api/v1/Learn/Course/select?q=RelatedProductID:" + SmartAdvisorInformation.ProductId + "&fq=ParentCourseID:0&sort=LastUpdatedDate desc&rows=20&wt=json&indent=true";
                    string searchUrlWithoutGeneration = Utilities.learnUrl + "/api/v1/Learn/Course/select?q=ProductID:" + SmartAdvisorInformation.ProductId + "&fq=ParentCourseID:0&sort=LastUpdatedDate desc&rows=20&wt=json&indent=true";

                    if (SmartAdvisorInformation.CurrentCultureInfo != string.Empty)
                    {
                        // With culture "de" this adds Language:(de OR en), so both localized and
                        // English courses match.
                        searchUrl = searchUrl + "&fq=Language:(" + SmartAdvisorInformation.CurrentCultureInfo + " OR en)";
                        searchUrlWithoutGeneration = searchUrlWithoutGeneration + "&fq=Language:(" + SmartAdvisorInformation.CurrentCultureInfo + " OR en)";
                    }
                    if (SmartAdvisorInformation.Generation != string.Empty)
                    {
                        searchUrl = searchUrl + "&fq=Generation:\"" + SmartAdvisorInformation.Generation + "\"";
                        searchUrlWithoutGeneration = searchUrlWithoutGeneration + "&fq=Generation:\"" + SmartAdvisorInformation.Generation + "\"";
                    }
                    if (!string.IsNullOrEmpty(SmartAdvisorInformation.ReleaseLabel))
                    {
                        // Spaces are backslash-escaped and the label is wrapped in wildcards, so
                        // "Update 5" becomes ReleaseLabel:*Update\ 5*.
                        string releaseLabel = SmartAdvisorInformation.ReleaseLabel.Replace(" ", "\\ ");
                        searchUrl = searchUrl + "&fq=ReleaseLabel:" + '*' + releaseLabel + '*';
                        searchUrlWithoutGeneration = searchUrlWithoutGeneration + "&fq=ReleaseLabel:" + '*' + releaseLabel + '*';
                    }
                    // Excludes courses whose Keywords contain "::Feature::".
                    searchUrl = searchUrl + "&fq=-Keywords:\"::Feature::\"";
                    searchUrlWithoutGeneration = searchUrlWithoutGeneration + "&fq=-Keywords:\"::Feature::\"";
                    learnVideoItemList = Utilities.DeserializeFromUrl(searchUrl, securityToken);
                    // The ProductID query runs only when the RelatedProductID query returns
                    // nothing. Exceptions from either go to the catch and are rethrown for
                    // Retry.Run.
                    if (learnVideoItemList.Count == 0)
                    {
                        learnVideoItemList = Utilities.DeserializeFromUrl(searchUrlWithoutGeneration, securityToken);
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("Unable to get recent learn videos " + ex.Message);
                    throw;
                }
                return learnVideoItemList;
            }
        }
        /// <summary>
        /// Uses the same two-query fallback as GetRecentLearnVideos, but searches for "QuickStart"
        /// in Keywords and Title with the dismax parser, returns up to 999 rows and does not
        /// exclude "::Feature::" courses.
        /// </summary>
        private static List<CommonItem> GetQuickStarts()
        {
            using (CAScopedLogger cl = new CAScopedLogger("GetQuickStarts", true))
            {
                List<CommonItem> learnVideoItemList = new List<CommonItem>();
                try
                {
                    var securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.learnUrl);
                    string searchUrl = Utilities.learnUrl + "/api/v1/Learn/Course/select?q=QuickStart&qf=Keywords Title&fq=RelatedProductID:" + SmartAdvisorInformation.ProductId + "&fq=ParentCourseID:0&sort=LastUpdatedDate desc&rows=999&wt=json&indent=true&defType=dismax";
                    string searchUrlWithoutGeneration = Utilities.learnUrl + "/api/v1/Learn/Course/select?q=QuickStart&qf=Keywords Title&fq=ProductID:" + SmartAdvisorInformation.ProductId + "&fq=ParentCourseID:0&sort=LastUpdatedDate desc&rows=999&wt=json&indent=true&defType=dismax";

                    if (SmartAdvisorInformation.CurrentCultureInfo != string.Empty)
                    {
                        searchUrl = searchUrl + "&fq=Language:(" + SmartAdvisorInformation.CurrentCultureInfo + " OR en)";
                        searchUrlWithoutGeneration = searchUrlWithoutGeneration + "&fq=Language:(" + SmartAdvisorInformation.CurrentCultureInfo + " OR en)";
                    }
                    if (SmartAdvisorInformation.Generation != string.Empty)
                    {
                        searchUrl = searchUrl + "&fq=Generation:\"" + SmartAdvisorInformation.Generation + "\"";
                        searchUrlWithoutGeneration = searchUrlWithoutGeneration + "&fq=Generation:\"" + SmartAdvisorInformation.Generation + "\"";
                    }
                    if (!string.IsNullOrEmpty(SmartAdvisorInformation.ReleaseLabel))
                    {
                        string releaseLabel = SmartAdvisorInformation.ReleaseLabel.Replace(" ", "\\ ");
                        searchUrl = searchUrl + "&fq=ReleaseLabel:" + '*' + releaseLabel + '*';
                        searchUrlWithoutGeneration = searchUrlWithoutGeneration + "&fq=ReleaseLabel:" + '*' + releaseLabel + '*';
                    }
                    learnVideoItemList = Utilities.DeserializeFromUrl(searchUrl, securityToken);
                    if (learnVideoItemList.Count == 0)
                    {
                        learnVideoItemList = Utilities.DeserializeFromUrl(searchUrlWithoutGeneration, securityToken);
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("Unable to get recent learn videos " + ex.Message);
                    throw;
                }
                return learnVideoItemList;
            }
        }
        /// <summary>
        /// Takes the events URL from GetUrlFromBUDDI, or Constants.EventsUrl when that is empty.
        /// The lookup sits outside the try, so its exceptions reach Retry.Run without the log line
        /// below.
        /// </summary>
        private static List<CommonItem> GetEvents()
        {
            using (CAScopedLogger cl = new CAScopedLogger("GetEvents", true))
            {
                List<CommonItem> events = new List<CommonItem>();
                string eventsUrl = Utilities.GetUrlFromBUDDI(Constants.EventsBuddiName, 1);
                if (string.IsNullOrEmpty(eventsUrl))
                {
                    eventsUrl = Constants.EventsUrl;
                }
                try
                {
                    events = EventsDataProvider.Instance.DeserializeFromUrl(eventsUrl);
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("Unable to get events." + ex.Message);
                    throw;
                }
                return events;
            }
        }
        /// <summary>
        /// Turns the results of GetYouTubeVideos(ChannelName) into CommonItems and drops equal
        /// duplicates. Errors are logged and rethrown so Retry.Run can try again.
        /// </summary>
        private static List<CommonItem> GetRecentYoutubeVideos()
        {
            using (CAScopedLogger cl = new CAScopedLogger("GetRecentYoutubeVideos", true))
            {
                List<CommonItem> youtubeItems = new List<CommonItem>();
                try
                {
                    List<YouTubeItem> youtubeVedios = GetYouTubeVideos(SmartAdvisorInformation.YoutubeChannelName);
                    foreach (YouTubeItem item in youtubeVedios)
                    {
                        if (!youtubeItems.Contains(item))
                        {
                            youtubeItems.Add(item);
                        }
                        #region for debugging
                        if (SmartAdvisorInformation.IsDeveloperMode)
                        {
                            CALogger.Instance.Debug("GetRecentYoutubeVideos returned: " + item.ToDebugString());
                        }
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("Unable to get recent youtube videos " + ex.Message);
                    throw;
                }
                return youtubeItems;
            }
        }
        /// <summary>
        /// Picks the news feed URL (a fixed feed for one BuddiName value, otherwise the
        /// GetUrlFromBUDDI result or Properties.Constants.newsAndAnnouncementsUrl when that is
        /// empty), downloads it and returns its items in feed order. Errors are rethrown for
        /// Retry.Run.
        /// </summary>
        private static List<CommonItem> GetNewsAndAnnouncements()
        {
            using (CAScopedLogger cl = new CAScopedLogger("GetNewsAndAnnouncements", true))
            {
                List<CommonItem> announcements = new List<CommonItem>();
                try
                {
                    string newsAndAnnouncementsUrl = string.Empty;
                    if (!string.IsNullOrEmpty(SmartAdvisorInformation.BuddiName) && SmartAdvisorInformation.BuddiName.Equals("Autodesk"))
                    {
                        newsAndAnnouncementsUrl = "http://news.autodesk.com/feeds/press_release/all/rss.xml";
                    }
                    else
                    {
                        newsAndAnnouncementsUrl = Utilities.GetUrlFromBUDDI(Constants.NewsBuddiName, 1);
                        if (string.IsNullOrEmpty(newsAndAnnouncementsUrl))
                        {
                            newsAndAnnouncementsUrl = Properties.Constants.newsAndAnnouncementsUrl;
                        }
                    }
                    var xml = Utilities.DeserializeFromUrl(newsAndAnnouncementsUrl);
                    if (xml != null)
                    {
                        foreach (RSSItem item in xml.Channel.Items)
                        {
                            // Every item is tagged with the constant news URL, not the URL
                            // actually fetched, so news items get the same content type whichever
                            // feed supplied them.
                            item.SetContentType(Constants.newsAndAnnouncementsUrl);
                            if (!announcements.Contains(item))
                            {
                                announcements.Add(item);
                            }
                            #region for debugging
                            if (SmartAdvisorInformation.IsDeveloperMode)
                            {
                                CALogger.Instance.Debug("GetNewsAndAnnouncements returned: " + item.ToDebugString());
                            }
                            #endregion
                        }
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("Unable to get news and announements " + ex.Message);
                    throw;
                }
                return announcements;
            }
        }

        /// <summary>
        /// Keeps feed items except those whose link lies under the feed's own site but outside a
        /// set of allowed path roots. The site prefix is the feed URL up to its first "/rss",
        /// matched ignoring case. With prefix P, a link P + "/f/123" or P + "/tags/x" is kept, P +
        /// "/p/5" is skipped, and a link not starting with P is kept. A feed URL without "/rss"
        /// keeps every item, and a null xml gives an empty list.
        /// </summary>
        private static List<RSSItem> GetFilteredRssItems(RSSXML xml, string url)
        {
            List<RSSItem> rssItems = new List<RSSItem>();
            if (xml != null)
            {
                foreach (RSSItem item in xml.Channel.Items)
                {
                    int index = url.IndexOf("/rss", StringComparison.InvariantCultureIgnoreCase);
                    if (-1 < index)
                    {
                        string startOfURL = url.Substring(0, index);

                        // Links no longer than the prefix have no remainder to test and are kept.
                        if ((startOfURL.Length < item.Link.Length) && (item.Link.StartsWith(startOfURL, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            string remainderOfURL = item.Link.Substring(startOfURL.Length);
                            // Allowed roots are /f/, /b/, /w/, /m/, /i/, /c/ and /tags/, anchored
                            // at the start of the remainder and matched ignoring case.
                            const string patternRoot = "^(/([fbwmic]|(tags))/)";
                            Regex regex = new Regex(patternRoot, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

                            if (!regex.IsMatch(remainderOfURL))
                            {
                                CALogger.Instance.Debug("Main URL in cache: " + url);
                                CALogger.Instance.Debug("Skipped URL's in Cache : " + item.Link.ToString());
                                continue;
                            }
                            else if (item.Link.ToString().Contains("microstation_"))
                            {
                                CALogger.Instance.Debug("Main URL in cache in unable function: " + url);
                                CALogger.Instance.Debug("Unable to skipped URL in Cache : " + item.Link.ToString());
                            }
                        }
                    }
                    rssItems.Add(item);
                }
            }
            return rssItems;
        }

        #endregion
        #region YoutubeAPIV3
        /// <summary>
        /// Returns the channel ID cached in SmartAdvisorInformation.YoutubeChannelId, or else
        /// searches up to 20 results for a channel whose title equals ChannelName, ignoring case.
        /// When no result matches, Constants.youtubeDefaultChannelID is used and cached. Once an ID
        /// is cached it is returned for any ChannelName. On an exception the error is logged and
        /// nothing is cached; the method returns the value found so far, normally empty, so the
        /// next call searches again.
        /// </summary>
        public static string GetYoutubeChannelId(string ChannelName)
        {
            using (CAScopedLogger cl = new CAScopedLogger("GetYoutubeChannelId", true))
            {
                string ChannelId = string.Empty;
                try
                {
                    if (string.IsNullOrEmpty(SmartAdvisorInformation.YoutubeChannelId))
                    {
                        // Create a new instance of youtube service using some V3 API.
                        var service = new YouTubeService(new BaseClientService.Initializer()
                        {
                            ApiKey = Utilities.GetRandomYoutubeKey()
                        });
                        var searchListRequest = service.Search.List("snippet");
                        searchListRequest.Q = ChannelName;
                        // Only the first 20 search results are checked, so a channel ranked lower
                        // falls back to the default ID.
                        searchListRequest.MaxResults = 20;
                        var searchListResponse = searchListRequest.Execute();
                        foreach (var searchResult in searchListResponse.Items)
                        {
                            if (searchResult.Id.Kind == "youtube#channel" && searchResult.Snippet.Title.Equals(ChannelName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                ChannelId = searchResult.Snippet.ChannelId;
                                break;
                            }
                        }
                        //if channel Id is null, ad set to default channel id
                        if (ChannelId == string.Empty)
                        {
                            ChannelId = Constants.youtubeDefaultChannelID;
                        }
                        //set youtube channel id
                        SmartAdvisorInformation.YoutubeChannelId = ChannelId;
                    }
                    else
                    {
                        ChannelId = SmartAdvisorInformation.YoutubeChannelId;
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("GetYoutubeChannelId", ex);
                }
                return ChannelId;
            }
        }
        /// <summary>
        /// Lists the 20 newest search results for the resolved channel and keeps only videos, so
        /// fewer than 20 items can come back. When the network check fails it returns an empty list
        /// instead of throwing, so Retry.Run sees success and does not retry. API errors are logged
        /// and rethrown.
        /// </summary>
        private static List<YouTubeItem> GetYouTubeVideos(string ChannelName)
        {
            List<YouTubeItem> ytVideos = new List<YouTubeItem>();
            using (CAScopedLogger cl = new CAScopedLogger("GetYouTubeVideos", true))
            {
                if (!Utilities.IsNetworkAvailable(false))
                {
                    CALogger.Instance.Error("Network is not available, unable to ping www.bentley.com");
                    return ytVideos;
                }
                try
                {
                    // Create a new instance of youtube service using some V3 API.
                    var service = new YouTubeService(new BaseClientService.Initializer()
                    {
                        ApiKey = Utilities.GetRandomYoutubeKey()
                    });

                    string ChannelId = string.Empty;
                    // Resolved through GetYoutubeChannelId, so after the first lookup the cached
                    // ID is reused.
                    ChannelId = GetYoutubeChannelId(ChannelName);

                    //search for videos
                    var searchListRequest = service.Search.List("snippet");
                    searchListRequest.MaxResults = 20;
                    searchListRequest.ChannelId = ChannelId;
                    // Date order makes the 20 results the channel's most recent uploads rather
                    // than its most relevant ones.
                    searchListRequest.Order = SearchResource.ListRequest.OrderEnum.Date;
                    var searchListResponse = searchListRequest.Execute();
                    foreach (var searchResult in searchListResponse.Items)
                    {
                        if (searchResult.Id.Kind == "youtube#video")
                        {
                            // MP4URL holds the watch-page link built from VideoId.
                            ytVideos.Add(new YouTubeItem()
                            {
                                ProductName = searchResult.Snippet.ChannelTitle,
                                Title = searchResult.Snippet.Title,
                                Description = searchResult.Snippet.Description,
                                PublishedDate = searchResult.Snippet.PublishedAt.ToString(),
                                MP4URL = "https://www.youtube.com/watch?v=" + searchResult.Id.VideoId,
                                VideoId = searchResult.Id.VideoId
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("GetYouTubeVideos", ex);
                    throw;
                }
            }
            return ytVideos;
        }

        /// <summary>
        /// Searches one channel by relevance for searchString on a worker task and waits up to
        /// 30000 ms. A task still running after that makes the method return null, and the task
        /// keeps running in the background. A fault inside the window does not become null:
        /// Task.Wait rethrows it as an AggregateException. An unavailable network gives an empty
        /// list, not null.
        /// </summary>
        public static List<YouTubeItem> GetYouTubeVideos(string ChannelId, string searchString)
        {

            //---------------------run a task to get videos--------------------
            var task = System.Threading.Tasks.Task.Run(() =>
            {
                using (CAScopedLogger cl = new CAScopedLogger("GetYouTubeVideos", true))
                {
                    List<YouTubeItem> ytVideos = new List<YouTubeItem>();
                    if (!Utilities.IsNetworkAvailable(false))
                    {
                        CALogger.Instance.Error("Network is not available, unable to ping www.bentley.com");
                        return ytVideos;
                    }
                    try
                    {
                        // Create a new instance of youtube service using some V3 API.
                        var service = new YouTubeService(new BaseClientService.Initializer()
                        {
                            ApiKey = Utilities.GetRandomYoutubeKey()
                        });

                        //search for videos
                        var searchListRequest = service.Search.List("snippet");
                        searchListRequest.Q = searchString;
                        searchListRequest.MaxResults = 20;
                        searchListRequest.ChannelId = ChannelId;
                        searchListRequest.Order = SearchResource.ListRequest.OrderEnum.Relevance;
                        var searchListResponse = searchListRequest.Execute();
                        foreach (var searchResult in searchListResponse.Items)
                        {
                            if (searchResult.Id.Kind == "youtube#video")
                            {
                                ytVideos.Add(new YouTubeItem()
                                {
                                    ProductName = searchResult.Snippet.ChannelTitle,
                                    Title = searchResult.Snippet.Title,
                                    Description = searchResult.Snippet.Description,
                                    PublishedDate = searchResult.Snippet.PublishedAt.ToString(),
                                    MP4URL = "https://www.youtube.com/watch?v=" + searchResult.Id.VideoId,
                                    VideoId = searchResult.Id.VideoId
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CALogger.Instance.Error("GetYoutubeVideos", ex);
                        throw;
                    }
                    return ytVideos;
                }
            });

            // wait for maximum of 30 sec for task to complete
            task.Wait(30000);

            if(task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                return task.Result;
            else
                return null;
            //---------------------end of run a task to get videos--------------------
        }
        #endregion

        #region Cache maintenance

        /// <summary>
        /// A struct around one ReadOnlyDictionary reference, so copying it, as CurrentCacheState
        /// does, records which dictionary is live without copying any lists.
        /// </summary>
        private struct CacheData
        {
            public ReadOnlyDictionary<string, List<CommonItem>> CommonItemLists;
            public CacheData(ReadOnlyDictionary<string, List<CommonItem>> commonItemLists)
            {
                CommonItemLists = commonItemLists;
            }
        }

        public enum DataSource
        {
            /// <summary>
            /// Data queries that allow going to the web are allowed to return the old cached results which are acceptable for the 
            /// given datatype as long as making the web request times out after a reasonable amount of time.
            /// </summary>
            CacheOrWeb,

            /// <summary>
            /// Using this option will force requests to bypass the cache and go straight to the web.
            /// </summary>
            Web
        }

        /// <summary>
        /// Publishes by one reference assignment under s_cacheLock. ReadOnlyDictionary wraps the
        /// caller's dictionary rather than copying it, so the caller must not change it afterwards;
        /// BuildCache keeps no reference after this call. The logged total sums every list: seven
        /// lists of 5, 0, 12, 3, 8, 4 and 0 items log 32.
        /// </summary>
        private static void SetCache(Dictionary<string, List<CommonItem>> commonItemList)
        {
            lock (s_cacheLock)
            {
                cacheData.CommonItemLists = new ReadOnlyDictionary<string, List<CommonItem>>(commonItemList);
                int provenanceCount = 0;
                foreach (var item in cacheData.CommonItemLists)
                {
                    provenanceCount += item.Value.Count;
                }
                string tempString = String.Format("Common Feeds cache set; {0} items", provenanceCount);
                CALogger.Instance.Info(tempString);
            }
        }

        /// <summary>
        /// Returns a snapshot of the dictionary reference, which is null before the first build or
        /// after a clear.
        /// </summary>
        private static CacheData CurrentCacheState()
        {
            lock (s_cacheLock)
            {
                return new CacheData(cacheData.CommonItemLists);
            }
        }

        /// <summary>
        /// Setting the lists to null makes the next RebuildCacheIfNecessary rebuild. The earlier
        /// state is returned so it could be restored.
        /// </summary>
        private static CacheData ClearCache()
        {
            lock (s_cacheLock)
            {
                CacheData currentState = CurrentCacheState();
                cacheData.CommonItemLists = null;
                CALogger.Instance.Info("Common Feeds cache cleared");
                return currentState;
            }
        }

        /// <summary>
        /// Puts back a snapshot from CurrentCacheState, including a null one; restoring null leaves
        /// the cache unbuilt, so the next call rebuilds it.
        /// </summary>
        private static void RestoreCache(CacheData data)
        {
            string restoreString = "";
            lock (s_cacheLock)
            {
                cacheData.CommonItemLists = data.CommonItemLists;
                if (cacheData.CommonItemLists != null)
                {
                    restoreString = String.Format("Common Feeds cache restored", "");
                    CALogger.Instance.Info(restoreString);
                }
                else
                {
                    CALogger.Instance.Info("Common Feeds cache restored (but it was empty)");
                }
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Failure callback passed to every Retry.Run call in this class. Interlocked.Increment
        /// keeps the count exact when fetch threads fail at the same time, and the pause that
        /// follows blocks only the failing thread.
        /// </summary>
        public static void HandleFailure(Exception e)
        {
            int failureCount = Interlocked.Increment(ref s_failureCount);
            string tempString = String.Format("{0} failures in startup caching", failureCount);
            CALogger.Instance.Info(tempString);
            Pause();
        }

        private static void Pause()
        {
            if (s_failureCount == 0) return;
            // The delay grows with total failures across all sources: the 3rd failure sleeps 600
            // ms and the 10th sleeps 2000 ms. s_failureCount is read directly here, so an
            // increment from another thread may already be included.
            int millisecondsTimeout = s_failureCount * 200;
            string tempString = String.Format("Pausing startup caching (in this thread) {0} milliseconds due to failures.", millisecondsTimeout);
            CALogger.Instance.Info(tempString);
            Thread.Sleep(millisecondsTimeout);
        }
        #endregion

    }
}
