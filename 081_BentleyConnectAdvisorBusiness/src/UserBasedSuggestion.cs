/*
 * Builds per-user in-memory caches of learning content and signals, through static flags and
 * events, when each part is ready. CacheUserBasedSuggestions first loads a Learn API token and the
 * user's transcript, then runs three background tasks: knowledge map, learning paths and personal
 * Learn content. CacheSharepointUserBasedSuggestions does the same for SharePoint content, using
 * transcripts read from a local database. Every task funnels its items into the shared
 * CcDependentCache dictionary through the locked AddToCache. The map tasks also build per-course
 * status lists (knowledgeMapTranscripts, learningPathKMapTranscripts) by matching map courses and
 * their modules against the user transcript.
 */
namespace Bentley.Connect.Advisor.Business
{
    using Bentley.Connect.Advisor.Entity.Enums;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Bentley.Connect.Advisor.Business.Database;
    using Bentley.Connect.Advisor.Business.DataProviders;
    using Bentley.Connect.Advisor.Business.Plugin;
    using Bentley.Connect.Advisor.Entity;
    using Bentley.Connect.Advisor.Entity.KnowledgeMap;
    using Bentley.Connect.Client.Framework;
    using Bentley.Connect.Cloud.Interface;
    using global::Common.Logging;
    using Newtonsoft.Json;
    using UIConstants = Bentley.Connect.SmartAdvisor.UI.Properties.Constants;

    /// <summary>
    /// Cache Repository Helper Class
    /// </summary>
    public static class UserBasedSuggestion
    {
        #region Events
        /// <summary>
        /// Notification event for data update completion
        /// </summary>
        public static event EventHandler PersonalLearnCacheCreated;
        /// <summary>
        /// Notification event for data knowledgeMap cache created
        /// </summary>
        public static event EventHandler KnowledgeMapCacheCreated;
        /// <summary>
        /// Notification event for data LearningPathKMapCache cache created
        /// </summary>
        public static event EventHandler LearningPathKMapCacheCreated;
        /// <summary>
        /// Becomes true when the personal Learn task finishes, whether it succeeded, failed or had
        /// the channel turned off; nothing in this class sets it back to false.
        /// </summary>
        public static bool IsCCDependentCacheCreated
        {
            get
            {
                return _isCcDependentCacheCreated;
            }
        }
        /// <summary>
        /// Set to true by the knowledge map background task on success, on failure and when the
        /// feature is off; the public setter lets callers clear it before a rebuild.
        /// </summary>
        public static bool IsCcDependentKnowlegeMapCacheCreated
        {
            get
            {
                return _isCcDependentKnowlegeMapCacheCreated;
            }

            set
            {
                _isCcDependentKnowlegeMapCacheCreated = value;
            }
        }

        /// <summary>
        /// Set to true by the learning path background task in the same three cases as the
        /// knowledge map flag; the setter lets callers clear it.
        /// </summary>
        public static bool IsCcDependentLearningPathKMapCacheCreated
        {
            get
            {
                return _isCcDependentLearningPathKMapCacheCreated;
            }

            set
            {
                _isCcDependentLearningPathKMapCacheCreated = value;
            }
        }

        /// <summary>
        /// Gets the user transcripts
        /// </summary>
        public static List<Bentley.Connect.Advisor.Entity.PersonalLearn.UserTranscript> UserTranscripts
        {
            // Returns the field itself, not a copy; LoadLearnUserTranscript replaces the whole
            // list, so a reference taken earlier keeps the older transcript.
            get
            {
                return _userTranscripts;
            }
        }

        /// <summary>
        /// Gets the Sharepoint user transcripts
        /// </summary>
        public static List<Bentley.Connect.Advisor.Entity.SharepointUserTranscript> SharepointUserTranscripts
        {
            // Replaced only when CacheSharepointUserBasedSuggestions runs with the SharePoint
            // channel enabled; otherwise it stays the empty list set at start-up.
            get
            {
                return _sharepointUserTranscripts;
            }
        }

        /// <summary>
        /// Set to true when the SharePoint task finishes or fails, and also when SharePoint is
        /// disabled, because the flag is set after the enabled check.
        /// </summary>
        public static bool IsCCDependentSharePointCacheCreated
        {
            get
            {
                return _isCcDependentSharePointCacheCreated;
            }
        }
        #endregion Events

        #region Properties
        /// <summary>
        /// Gets Ongoing courses
        /// </summary>
        public static List<SharepointItem> SharePointOngoingCourseModules
        {
            // Lazily creates an empty list on first read; FetchSharepointOngoingTranings later
            // replaces the field with a new list, so earlier references do not see the new
            // modules.
            get
            {
                // A null field means no SharePoint ongoing courses have been fetched yet.
                if (m_SharePointOngoingCourseModules == null)
                    m_SharePointOngoingCourseModules = new List<SharepointItem>();

                return m_SharePointOngoingCourseModules;
            }
        }

        /// <summary>
        /// Gets Ongoing courses
        /// </summary>
        public static List<CommonItem> LearnOngoingCourseModules
        {
            // Lazily created empty list, returned by reference to callers.
            get
            {
                if (m_LearnOngoingCourseModules == null)
                    m_LearnOngoingCourseModules = new List<CommonItem>();

                return m_LearnOngoingCourseModules;
            }
        }

        /// <summary>
        /// Gets the user's registered courses
        /// </summary>
        public static List<CommonItem> RegisteredCourses
        {
            // Holds the list from the last CacheRegisteredCourses run; before that, or if that run
            // left it null, an empty list is created here.
            get
            {
                if (registeredCourses == null)
                    registeredCourses = new List<CommonItem>();

                return registeredCourses;
            }
        }

        /// <summary>
        /// Gets knowledge map items
        /// </summary>
        public static List<KnowledgeMapItem> KnowledgeMapItems
        {
            // Filled by CacheKnowledgeMap; this getter only creates an empty list when the field
            // is still null.
            get
            {
                if (knowledgeMapItemsList == null)
                    knowledgeMapItemsList = new List<KnowledgeMapItem>();

                return knowledgeMapItemsList;
            }
        }

        /// <summary>
        /// Gets learning path items
        /// </summary>
        public static List<Entity.LearningPathKMap.LearningPathItem> LearningPathItems
        {
            // Filled by CacheLearningPathKMap; an empty list stands in until then.
            get
            {
                if (learningPathItemsList == null)
                    learningPathItemsList = new List<Entity.LearningPathKMap.LearningPathItem>();

                return learningPathItemsList;
            }
        }
        #endregion Properties        

        #region PrivateMethods

        /// <summary>
        /// Get userdetails from connect manager object
        /// </summary>
        private static UserInfo UserDetails
        {
            // Reads the user once from the connect manager and keeps it for the life of the
            // process, so a later change of user is not picked up here.
            get
            {
                if (userDetails == null)
                {
                    userDetails = Manager.GetManager().UserManager.UserInfo;
                }

                return userDetails;
            }
        }

        /// <summary>
        /// Adds the items to the cache of the given feature, skipping items already cached
        /// </summary>
        private static void AddToCache(List<CommonItem> commonItem, string feature)
        {
            // Several background tasks call this at once, so every read and write of
            // CcDependentCache in here runs under lockAddToCache.
            try
            {
                lock (lockAddToCache)
                {
                    // For an existing feature, only items whose lowercased Title and SubType both
                    // differ from every cached item are appended; e.g. a cached "Intro"
                    // FavoriteModules entry blocks a new "INTRO" FavoriteModules entry but not an
                    // "Intro" PersonalModules one.
                    if (CcDependentCache.ContainsKey(feature))
                    {
                        if (!(CcDependentCache.First(cache => cache.Key == feature).Equals(null)))

                            CcDependentCache.First(cache => cache.Key == feature).Value.AddRange(commonItem.Where(item => !CcDependentCache.First(cache => cache.Key == feature).Value.Exists(x => x.Title.ToLower() == item.Title.ToLower() && x.SubType == item.SubType)));
                    }
                    else
                    {
                        // For a new feature, the caller's list itself becomes the cache entry, so
                        // later appends for that feature also grow that same list;
                        // CacheRegisteredCourses passes a copy for this reason.
                        CcDependentCache.Add(feature, commonItem);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the items of this call are not cached and the method
                // returns normally.
                Logger.Error("Unable to AddToCache " + ex.Message);
            }
        }

        /// <summary>
        /// Fetch Modules of registered courses
        /// </summary>
        private static List<CommonItem> GetModulesOfUserCourses(List<string> courseIDs)
        {
            // Queries the Learn API for all modules whose ParentCourseID is in courseIDs, in
            // batches of 20 IDs run in parallel, each batch paging through results 1000 rows at a
            // time; results from all batches are merged into this list.
            List<CommonItem> courses = new List<CommonItem>();
            int courseCount = 0;
            try
            {
                Logger.Debug(" Inside GetModulesOfUserCourses");
                // Number of extra batches beyond the first: 45 IDs give 45 / 20 = 2, so the loop
                // below runs for c = 0, 1, 2; fewer than 20 IDs give 0, i.e. a single batch.
                courseCount = courseIDs.Count >= 20 ? (courseIDs.Count() / 20) : 0;

                // The upper bound is exclusive, so courseCount + 1 iterations run, each on its own
                // slice of the ID list.
                Parallel.For(0, courseCount + 1, c =>
                {
                    List<CommonItem> slicedCoursesList = new List<CommonItem>();
                    int start = (c * 20);
                    Logger.Debug("Count of start courseIDs " + start.ToString());
                    // End of the slice, clamped to the list length: with 45 IDs, c = 2 gives start
                    // 40 and end 45, so GetRange takes 5 IDs; c = 0 gives 0 to 20.
                    int end = (c * 20 + 20 > (courseIDs.Count() - 1)) ? (courseIDs.Count()) : (c * 20 + 20);
                    Logger.Debug("Count of end courseIDs " + end.ToString());
                    List<String> courseIds = courseIDs.GetRange(start, end - start).ToList();
                    // Builds an OData filter that ORs the IDs together; IDs "A" and "B" give
                    // "(ParentCourseID eq 'A' or ParentCourseID eq 'B')".
                    string quries = "(ParentCourseID eq '";
                    for (int i = 0; i < courseIds.Count(); i++)
                    {
                        quries += courseIds[i];
                        if (i < (courseIds.Count() - 1))
                            quries += "' or ParentCourseID eq '";
                    }

                    quries += "')";

                    if (!string.IsNullOrEmpty(quries))
                    {
                        // Selects only the listed fields and narrows the filter to courses whose
                        // RelatedProductID matches the session's product ID.
                        string url = Common.Utilities.learnAPIUrl + "/v1/Course/Select?$select=CourseID,Title,ParentCourseID,CourseURL,CourseType,CourseLevel,Description,LastUpdatedDate,Language,VideoURL&$filter=" + quries + " and search.ismatch('\"" + Entity.Globals.CASessionInformation.ProductId.ToString() + "\"','RelatedProductID') eq true";

                        // A non-empty session Generation adds a further filter so only courses for
                        // that generation come back.
                        if (Entity.Globals.CASessionInformation.Generation != string.Empty)
                        {
                            url = url + " and Generation eq '" + Entity.Globals.CASessionInformation.Generation + "'";
                        }

                        // First page: up to 1000 rows, with a total count requested; later pages
                        // replace this with a skip offset.
                        string pagination = "&$top=1000&$count=true";
                        int resultCount = 0;
                        int totalResult = 1000;

                        // totalResult is set to the number of rows read so far, so the loop
                        // really stops because of the break below when a page comes back short.
                        while (resultCount <= totalResult)
                        {
                            // Each pass prefixes the base URL to the current paging suffix; the
                            // suffix is reset to a plain string below so the URL is not doubled.
                            pagination = url + pagination;
                            // Uses _securityToken, which LoadLearnUserTranscript must have set
                            // beforehand; with an empty token the call runs without the Learn API
                            // token.
                            List<CommonItem> tmpCourseList = Retry.Run(() =>
                            {
                                return Services.LearnService.DeserializeFromUrl(pagination, _securityToken);
                            }, Globals.ConnectAdvisorSettings.MaxRetries1, FailureHandling.HandleFailure);

                            // A null or empty page is treated as zero rows, which ends paging at
                            // the short-page check.
                            if (tmpCourseList == null || tmpCourseList.Count == 0)
                            {
                                tmpCourseList = new List<CommonItem>();
                            }

                            totalResult = resultCount + tmpCourseList.Count;

                            if (tmpCourseList.Count != 0) slicedCoursesList.AddRange(tmpCourseList);

                            // A page under 1000 rows is the last one; e.g. 2500 matches come back
                            // as 1000, 1000 and 500, and the third pass stops with skip 2000
                            // having been used.
                            if (tmpCourseList.Count < 1000)
                            {
                                break;
                            }
                            else
                            {
                                // Advances the offset by a full page, giving "$skip=1000", then
                                // "$skip=2000" on the following passes.
                                resultCount = resultCount + 1000;
                                pagination = "&$top=1000&$count=true&$skip=" + resultCount;
                            }
                        }
                    }

                    // Parallel.For iterations finish concurrently and List is not thread-safe, so
                    // each batch adds its rows under a lock on the shared result list.
                    lock (courses)
                    {
                        courses.AddRange(slicedCoursesList);
                    }

                    courseIds = null;
                });

                Logger.Debug("GetModulesOfUserCourses completed");
            }
            catch (Exception ex)
            {
                // An exception in any batch surfaces here as an AggregateException; it is logged
                // and the modules already merged by other batches are still returned.
                Logger.Error("Unable to get GetModulesOfUserCourses " + ex.Message);
            }

            return courses;
        }

        /// <summary>
        /// Fetch my suggestions
        /// </summary>
        private static void CacheSuggestions()
        {
            try
            {
                // Suggestions are tagged FavoriteModules before caching so AddToCache's SubType
                // check keeps them apart from the PersonalModules items sharing the same cache
                // entry.
                List<CommonItem> modules = FindSuggestionsForUser();
                if (modules != null)
                    modules.ForEach(i => i.SubType = ContentSubType.FavoriteModules);

                // All personal Learn content, suggestions, ongoing and registered courses, lands
                // in the single Feature_Favorite entry, told apart only by SubType.
                AddToCache(modules, UIConstants.Feature_Favorite);
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get data from CacheSuggestions " + ex.Message);
            }
        }

        /// <summary>
        /// Fetch my suggestions
        /// </summary>
        private static void CacheSharepointSuggestions()
        {
            try
            {
                // Same flow as CacheSuggestions but with SharePoint suggestions, also tagged
                // FavoriteModules under Feature_Favorite.
                List<CommonItem> modules = FindSharepointSuggestionsForUser();
                if (modules != null)
                    modules.ForEach(i => i.SubType = ContentSubType.FavoriteModules);

                AddToCache(modules, UIConstants.Feature_Favorite);
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get data from CacheSharepointSuggestions " + ex.Message);
            }
        }

        /// <summary>
        /// Fetch suggestions for the user
        /// </summary>
        private static List<CommonItem> FindSuggestionsForUser()
        {
            // Asks the suggestion service for trainings for the session's product and returns them
            // as CommonItem; any failure yields the list as far as it got, normally empty.
            List<CommonItem> modules = new List<CommonItem>();
            try
            {
                Logger.Debug(" Inside FindSuggestionsForUser");
                // Example shape:
                // "trainings?request.productid=<id>&request.generation=<gen>&request.releaselabel=<label>",
                // where the last two parts are added only when non-empty.
                string url = Common.Utilities.caSuggestionServiceUrl + "trainings?request.productid=" + Entity.Globals.CASessionInformation.ProductId.ToString();

                if (Entity.Globals.CASessionInformation.Generation != string.Empty)
                    url = url + "&request.generation=" + Entity.Globals.CASessionInformation.Generation;

                if (Entity.Globals.CASessionInformation.ReleaseLabel != string.Empty)
                    url = url + "&request.releaselabel=" + Entity.Globals.CASessionInformation.ReleaseLabel;

                List<Entity.LearnModel.LearnItem> items = new List<Entity.LearnModel.LearnItem>();
                string result = Services.CASuggestionsService.DeserializeFromUrl(url);
                // An empty or null response leaves the empty list, so the loop below adds nothing.
                if (!string.IsNullOrEmpty(result))
                    items = JsonConvert.DeserializeObject<List<Entity.LearnModel.LearnItem>>(result);

                // Each LearnItem is added as a CommonItem, which the cache and callers work with.
                foreach (Entity.LearnModel.LearnItem learnItem in items)
                    modules.Add(learnItem);

                Logger.Debug("FindSuggestionsForUser Completed");
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get FindSuggestionsForUser " + ex.Message);
            }

            return modules;
        }

        /// <summary>
        /// Fetch Sharepoint suggestions for the user
        /// </summary>
        private static List<CommonItem> FindSharepointSuggestionsForUser()
        {
            List<CommonItem> modules = new List<CommonItem>();
            try
            {
                Logger.Debug("Inside FindSharepointSuggestionsForUser");
                // Relies on _sharepointUserTranscripts having been loaded by
                // CacheSharepointUserBasedSuggestions; with no transcripts no suggestions are
                // returned.
                if (_sharepointUserTranscripts != null && _sharepointUserTranscripts.Count > 0)
                {
                    // Ongoing SharePoint trainings are looked up once per distinct parent link
                    // found in the transcript.
                    List<PluginContract.CAProperties> ongoingCourses = PluginHostProviderCA.GetSharepointOngoingTrainings(_sharepointUserTranscripts.Select(m => m.ParentLink).Distinct().ToList());

                    if (ongoingCourses != null && ongoingCourses.Count > 0)
                    {
                        Logger.Info("Sharepoint ongoing trainings count: " + ongoingCourses.Count.ToString());
                        // One keyword string per ongoing course is passed on to the tag-based
                        // suggestion search.
                        List<string> keywordList = ongoingCourses.Select(c => c.Keywords).ToList();

                        if (keywordList != null && keywordList.Count > 0)
                        {
                            Logger.Info("Keywords found are: " + keywordList.Count.ToString());
                            List<CommonItem> items = PluginDataProvider.GetSharepointSuggestionsBasedonTags(keywordList);
                            foreach (CommonItem item in items)
                            {
                                // Suggestions that are themselves one of the ongoing courses,
                                // matched by UniqueId, are dropped so a course is not suggested
                                // while it is under way.
                                if (!ongoingCourses.Exists(c => c.UniqueId == ((SharepointItem)item).UniqueId))
                                    modules.Add(item);
                            }
                        }
                    }
                }

                if (modules != null)
                {
                    Logger.Info("Sharepoint suggestions count: " + modules.Count.ToString());
                }
                Logger.Debug("FindSharepointSuggestionsForUser Completed");
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get FindSharepointSuggestionsForUser " + ex.Message);
            }

            return modules;
        }

        /// <summary>
        /// Fetch OngoingTranings
        /// </summary>
        private static void CacheOngoingTrainings()
        {
            try
            {
                // Ongoing trainings are tagged PersonalModules; an empty result is still passed to
                // AddToCache, which then only creates the entry if it was missing.
                List<CommonItem> modules = FetchOngoingTranings();
                if (modules != null)
                    modules.ForEach(i => i.SubType = ContentSubType.PersonalModules);

                // Same Feature_Favorite entry as suggestions; because SubType is part of the
                // duplicate check, a title that is already cached as a suggestion is added again
                // here as a personal module.
                AddToCache(modules, UIConstants.Feature_Favorite);
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get data from CacheOngoingTrainings " + ex.Message);
            }
        }

        /// <summary>
        /// Fetch Sharepoint OngoingTranings
        /// </summary>
        private static void CacheSharepointOngoingTrainings()
        {
            try
            {
                List<CommonItem> modules = FetchSharepointOngoingTranings();
                // Unlike the Learn variant, an empty SharePoint result is not passed on, so it
                // never creates the Feature_Favorite entry by itself.
                if (modules != null && modules.Count > 0)
                {
                    modules.ForEach(i => i.SubType = ContentSubType.PersonalModules);
                    AddToCache(modules, UIConstants.Feature_Favorite);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get data from CacheSharepointOngoingTrainings " + ex.Message);
            }
        }

        /// <summary>
        /// Fetch OngoingTranings
        /// </summary>
        private static List<CommonItem> FetchOngoingTranings()
        {
            // Same request pattern as FindSuggestionsForUser, but against the "ongoingtrainings"
            // endpoint.
            List<CommonItem> modules = new List<CommonItem>();

            try
            {
                Logger.Debug("Inside FetchOngoingTranings");
                string url = Common.Utilities.caSuggestionServiceUrl + "ongoingtrainings?request.productid=" + Entity.Globals.CASessionInformation.ProductId.ToString();

                if (Entity.Globals.CASessionInformation.Generation != string.Empty)
                    url = url + "&request.generation=" + Entity.Globals.CASessionInformation.Generation;

                if (Entity.Globals.CASessionInformation.ReleaseLabel != string.Empty)
                    url = url + "&request.releaselabel=" + Entity.Globals.CASessionInformation.ReleaseLabel;

                List<Entity.LearnModel.LearnItem> items = new List<Entity.LearnModel.LearnItem>();
                string result = Services.CASuggestionsService.DeserializeFromUrl(url);
                if (!string.IsNullOrEmpty(result))
                    items = JsonConvert.DeserializeObject<List<Entity.LearnModel.LearnItem>>(result);

                foreach (Entity.LearnModel.LearnItem learnItem in items)
                    modules.Add(learnItem);

                Logger.Debug("FetchOngoingTranings Completed");
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get data from FetchOngoingTranings " + ex.Message);
            }

            return modules;
        }

        /// <summary>
        /// Fetch Sharepoint OngoingTranings
        /// </summary>
        private static List<CommonItem> FetchSharepointOngoingTranings()
        {
            List<CommonItem> modules = new List<CommonItem>();
            try
            {
                Logger.Debug("Inside FetchSharepointOngoingTranings");
                // Transcript entries are split by exact status text; an entry with any other
                // status counts as neither ongoing nor completed.
                List<SharepointUserTranscript> onGoingModules = new List<SharepointUserTranscript>();
                List<SharepointUserTranscript> completedModules = new List<SharepointUserTranscript>();
                if (_sharepointUserTranscripts != null && _sharepointUserTranscripts.Count > 0)
                {
                    onGoingModules = _sharepointUserTranscripts.Where(m => m.Status == "Inprogress").ToList();
                    completedModules = _sharepointUserTranscripts.Where(m => m.Status == "Completed").ToList();
                    // Parent courses are looked up from the distinct parent links in the
                    // transcript.
                    List<PluginContract.CAProperties> ongoingCourses = PluginHostProviderCA.GetSharepointOngoingTrainings(_sharepointUserTranscripts.Select(m => m.ParentLink).Distinct().ToList());
                    if (ongoingCourses != null && ongoingCourses.Count > 0)
                    {
                        // Refreshes the public SharePoint ongoing module list with every module of
                        // every ongoing course; the per-course checks below read from it.
                        m_SharePointOngoingCourseModules = GetSharepointOngoingModuleList(ongoingCourses);
                        foreach (PluginContract.CAProperties item in ongoingCourses)
                        {
                            // DateTime.Parse throws on a Created value it cannot read, which ends
                            // the whole loop; courses already added are still returned after the
                            // catch below.
                            var sharepointData = new SharepointItem()
                            {
                                UniqueId = item.UniqueId,
                                Title = item.Title,
                                Description = item.Description,
                                Author = item.Author,
                                CourseLevel = item.CourseLevel,
                                SortOrder = item.SortOrder,
                                Date = DateTime.Parse(item.Created),
                                Link = item.Url,
                                LibraryName = item.LibraryName,
                                ParentLink = item.ParentLink,
                                FileType = item.FileType,
                                Priority = item.Priority
                            };

                            // A course whose title, compared lowercased, is already in the result
                            // is skipped.
                            if (!modules.Exists(x => x.Title.ToLower() == sharepointData.Title.ToLower()))
                            {
                                int count = 0;
                                bool isModuleOngoing = false;
                                // A module belongs to this course when its ParentLink equals the
                                // course Url.
                                foreach (var module in m_SharePointOngoingCourseModules.Where(m => m.ParentLink == item.Url))
                                {
                                    // One in-progress module is enough to show the course, so the
                                    // scan stops there.
                                    if (onGoingModules != null && onGoingModules.Count > 0 && onGoingModules.Exists(m => m.CourseId == module.UniqueId))
                                    {
                                        isModuleOngoing = true;
                                        break;
                                    }

                                    if (completedModules != null && completedModules.Count > 0 && completedModules.Exists(m => m.CourseId == module.UniqueId))
                                    {
                                        count++;
                                    }
                                }

                                // && binds tighter than ||, so a course is kept when a module is
                                // in progress, or when some but not all modules are completed;
                                // with 4 modules, 2 completed gives 0 < 2 < 4 and the course is
                                // kept, while 0 or 4 completed drops it.
                                if (isModuleOngoing || count > 0 && count < m_SharePointOngoingCourseModules.Where(m => m.ParentLink == item.Url).ToList().Count)
                                    modules.Add(sharepointData);
                            }
                        }
                    }
                }

                Logger.Debug("FetchSharepointOngoingTranings Completed");
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get data from FetchSharepointOngoingTranings " + ex.Message);
            }

            return modules;
        }

        /// <summary>
        /// Fetch Ongoing Modules of Ongoing Courses
        /// </summary>
        private static List<SharepointItem> GetSharepointOngoingModuleList(List<PluginContract.CAProperties> ongoingCourses)
        {
            // Collects the modules of every given course into one list, fetched per course by
            // library name, URL and unique ID.
            List<SharepointItem> modules = new List<SharepointItem>();
            try
            {
                Logger.Debug("Inside GetSharepointOngoingModuleList");
                foreach (PluginContract.CAProperties course in ongoingCourses)
                {
                    // Each module keeps the ParentLink that FetchSharepointOngoingTranings uses to
                    // group it under its course.
                    List<PluginContract.CAProperties> ongoingModules = PluginHostProviderCA.GetModulesList(course.LibraryName, course.Url, course.UniqueId);
                    foreach (PluginContract.CAProperties item in ongoingModules)
                    {
                        var sharepointData = new SharepointItem()
                        {
                            UniqueId = item.UniqueId,
                            Title = item.Title,
                            Description = item.Description,
                            Author = item.Author,
                            CourseLevel = item.CourseLevel,
                            SortOrder = item.SortOrder,
                            Date = DateTime.Parse(item.Created),
                            Link = item.Url,
                            LibraryName = item.LibraryName,
                            ParentLink = item.ParentLink
                        };

                        // Titles are compared lowercased across all courses, so a module whose
                        // title matches one from an earlier course is left out and not counted for
                        // its own course.
                        if (!modules.Exists(x => x.Title.ToLower() == sharepointData.Title.ToLower()))
                            modules.Add(sharepointData);
                    }
                }

                Logger.Debug("GetSharepointOngoingModuleList Completed");
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get data from GetSharepointOngoingModuleList " + ex.Message);
            }

            return modules;
        }

        /// <summary>
        /// Fetch Registered Courses
        /// </summary>
        private static void CacheRegisteredCourses()
        {
            try
            {
                // Stores the fetched list in the field behind RegisteredCourses before tagging its
                // items PersonalModules.
                registeredCourses = FetchRegisteredCourses();
                if (registeredCourses != null)
                    registeredCourses.ForEach(i => i.SubType = ContentSubType.PersonalModules);

                // Passes a copy, so when this call creates the cache entry, later appends to that
                // entry do not grow registeredCourses; a null field passes null on.
                AddToCache(registeredCourses?.ToList(), UIConstants.Feature_Favorite);
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get data from CacheRegisteredCourses " + ex.Message);
            }
        }

        /// <summary>
        /// Fetch Regstered courses
        /// </summary>
        private static List<CommonItem> FetchRegisteredCourses()
        {
            List<CommonItem> courses = new List<CommonItem>();

            try
            {
                Logger.Debug("Inside FetchRegisteredCourses");
                // Unlike the other suggestion requests, this one sends no product, generation or
                // release label.
                string url = Common.Utilities.caSuggestionServiceUrl + "registeredtrainings";
                string result = Services.CASuggestionsService.DeserializeFromUrl(url);
                LiveCourses liveCourses = new LiveCourses();
                if (!string.IsNullOrEmpty(result))
                    liveCourses = JsonConvert.DeserializeObject<LiveCourses>(result);

                // Returns the courses from the response's value collection as CommonItem.
                courses = liveCourses.value.ToList<CommonItem>();
                Logger.Debug("FetchRegisteredCourses Completed");
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get data from FetchRegisteredCourses " + ex.Message);
            }

            return courses;
        }

        /// <summary>
        /// Load the Learn user transcript from the suggestion service
        /// </summary>
        private static void LoadLearnUserTranscript()
        {
            try
            {
                // The Learn API expects the "Token " prefix; this token is what
                // GetModulesOfUserCourses sends, so this must run before the map tasks start.
                _securityToken = "Token " + Security.SecurityTokenManager.GetSecurityToken(Common.Utilities.learnAPIRelyingPartyUrl);
                // Replaces the whole transcript list used by both map status updates.
                _userTranscripts = GetUserTranscriptModules();
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get Learn UserTranscript " + ex.Message);
            }
        }

        /// <summary>
        /// Fetch User Transcript
        /// </summary>
        private static List<Bentley.Connect.Advisor.Entity.PersonalLearn.UserTranscript> GetUserTranscriptModules()
        {
            List<Bentley.Connect.Advisor.Entity.PersonalLearn.UserTranscript> modules = new List<Bentley.Connect.Advisor.Entity.PersonalLearn.UserTranscript>();

            try
            {
                Logger.Debug(" Fetching User Transcript");
                string url = Common.Utilities.caSuggestionServiceUrl + "usertranscript";
                // The request URL is logged only in developer mode.
                if (Entity.Globals.CASessionInformation.IsDeveloperMode) Logger.Debug("GetUserTranscriptModules url is :  " + url);
                string result = Services.CASuggestionsService.DeserializeFromUrl(url);
                // An empty response keeps the empty list, so the status updates leave every map
                // course NOTSTARTED.
                if (!string.IsNullOrEmpty(result))
                {
                    modules = JsonConvert.DeserializeObject<List<Bentley.Connect.Advisor.Entity.PersonalLearn.UserTranscript>>(result);
                    Logger.Debug("User Transcript Fetching Complete");
                    return modules;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get GetUserTranscriptModules " + ex.Message);
            }

            return modules;
        }

        /// <summary>
        /// Fetch the knowledge map and cache it
        /// </summary>
        private static void CacheKnowledgeMap()
        {
            try
            {
                Logger.Info("UserBasedSuggestion::CacheKnowledgeMap fetching KnowledgeMap");
                // The fetched items are both cached and walked for course IDs by the two tasks
                // below.
                knowledgeMapItemsList = Services.KnowledgeMapService.FetchKnowledgeMap();
                Logger.Info("UserBasedSuggestion::CacheKnowledgeMap fetched items = " + knowledgeMapItemsList.Count().ToString());

                // adding knowledgemap structure to cache
                Task[] cacheKnowledgeMapThreads = new Task[2];
                // First task: copies the top-level map items into a CommonItem list and caches
                // them under Feature_KnowledgeMap; child items are not flattened.
                cacheKnowledgeMapThreads[0] = Task.Run(() =>
                {
                    List<CommonItem> modules = new List<CommonItem>();
                    foreach (KnowledgeMapItem item in knowledgeMapItemsList)
                    {
                        modules.Add(item);
                    }

                    AddToCache(modules, UIConstants.Feature_KnowledgeMap);
                    Logger.Info("UserBasedSuggestion::CacheKnowledgeMap added to Cache");
                });
                // Second task: the three steps must run in this order, since fetching needs the ID
                // list and the status update needs the fetched modules.
                cacheKnowledgeMapThreads[1] = Task.Run(() =>
                {
                    Logger.Info("UserBasedSuggestion::CacheKnowledgeMap Listing KnowledgeMap Courses");
                    ListKnowledgeMapCourses();
                    Logger.Info("UserBasedSuggestion::CacheKnowledgeMap fetching KnowledgeMap courses");
                    FetchKnoweldgeMapCourses();
                    Logger.Info("UserBasedSuggestion::CacheKnowledgeMap updating KnowledgeMap Transcripts");
                    UpdateKnowledgeMapTranscripts();
                });
                // Waits for both tasks; an exception in either comes back as an AggregateException
                // and is logged by the catch below.
                Task.WaitAll(cacheKnowledgeMapThreads);
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get data from CacheKnowledgeMap " + ex.Message);
            }
        }

        /// <summary>
        /// Build course ids of the courses listed in the knowkedge map
        /// </summary>
        /// <param name="item"></param>
        private static void InitCourse(KnowledgeMapItem item)
        {
            // Walks the tree depth-first and adds each child's CourseID once; it expects
            // item.children to be non-null and only recurses into children with a non-empty list.
            foreach (KnowledgeMapItem childitem in item.children)
            {
                if (!string.IsNullOrEmpty(childitem.CourseID))
                {
                    // The duplicate check on CourseID keeps one status entry per course, which
                    // UpdateKnowledgeMapTranscripts relies on when it looks entries up by ID.
                    bool exists = knowledgeMapTranscripts.Any(p => p.CourseID.Equals(childitem.CourseID));
                    if (!exists) knowledgeMapTranscripts.Add(new KnowledgeMapCoursesTranscript { CourseID = childitem.CourseID, Status = Entity.Enums.CourseStatus.NOTSTARTED.ToString() });
                }

                if ((childitem.children == null) || (childitem.children.Count < 1))
                {
                    continue;
                }

                InitCourse(childitem);
            }
        }

        /// <summary>
        /// List course ids of the courses listed in the knowkedge map
        /// </summary>
        private static void ListKnowledgeMapCourses()
        {
            // Top-level items are handled here and their descendants by InitCourse;
            // knowledgeMapTranscripts is never cleared, so IDs from earlier runs stay in it and
            // the duplicate check prevents repeats.
            foreach (var item in knowledgeMapItemsList)
            {
                if (!string.IsNullOrEmpty(item.CourseID))
                {
                    bool exists = knowledgeMapTranscripts.Any(p => p.CourseID.Equals(item.CourseID));
                    if (!exists)
                        knowledgeMapTranscripts.Add(new KnowledgeMapCoursesTranscript { CourseID = item.CourseID, Status = Entity.Enums.CourseStatus.NOTSTARTED.ToString() });
                }

                InitCourse(item);
            }
        }

        /// <summary>
        /// Fetch courses listed in knowkedge map
        /// </summary>
        private static void FetchKnoweldgeMapCourses()
        {
            // Every map course ID becomes part of the module query, including IDs left over from
            // earlier runs.
            List<string> kmapCourseIDList = new List<string>();

            foreach (var transcript in knowledgeMapTranscripts)
                kmapCourseIDList.Add(transcript.CourseID);

            // Returns modules whose ParentCourseID is one of these IDs; a failed batch only
            // shortens the list.
            List<CommonItem> courses = GetModulesOfUserCourses(kmapCourseIDList);
            // Cleared before refilling so a repeated run does not duplicate modules.
            knowledgeMapCourses.Clear();
            foreach (Entity.LearnModel.LearnItem item in courses)
                knowledgeMapCourses.Add(item);
        }

        /// <summary>
        /// Sets each knowledge map course's status from the user transcript: directly when the
        /// transcript has the course itself, otherwise from its modules (any in progress gives
        /// INPROGRESS, all completed gives COMPLETED, anything else leaves NOTSTARTED).
        /// </summary>
        private static void UpdateKnowledgeMapTranscripts()
        {
            foreach (KnowledgeMapCoursesTranscript userTranscript in knowledgeMapTranscripts)
            {
                if (userTranscript.CourseID != null)
                {
                    // Takes the first transcript entry with the same CourseID; an entry whose
                    // CourseID is null throws here, which ends the update for all later courses.
                    var transcript = _userTranscripts.Where(x => x.CourseID.Equals(userTranscript.CourseID)).FirstOrDefault();
                    // The direct case needs the transcript entry to name the course both as
                    // CourseID and as ParentCourseID.
                    if (transcript != null && transcript.ParentCourseID.Equals(userTranscript.CourseID))
                    {
                        // Because course IDs are unique in knowledgeMapTranscripts, this lookup
                        // finds the same entry as userTranscript.
                        var status = knowledgeMapTranscripts.Where(p => p.CourseID == userTranscript.CourseID).FirstOrDefault();

                        if (status != null)
                        {
                            // Status text is matched case-sensitively: "In Progress" or "Started"
                            // give INPROGRESS, "completed" gives COMPLETED, and any other value
                            // leaves the status unchanged.
                            if (transcript.Status.Equals("In Progress") || transcript.Status.Equals("Started"))
                                status.Status = Entity.Enums.CourseStatus.INPROGRESS.ToString();
                            else if (transcript.Status.Equals("completed"))
                                status.Status = Entity.Enums.CourseStatus.COMPLETED.ToString();
                        }
                    }
                    else
                    {
                        // Indirect case: the course's modules are those fetched modules whose
                        // ParentCourseID is this course.
                        List<Entity.LearnModel.LearnItem> modules = knowledgeMapCourses.Where(p => p.ParentCourseID.Equals(userTranscript.CourseID)).ToList();
                        int completedModulesCount = 0;
                        foreach (var module in modules)
                        {
                            // A single in-progress module marks the whole course INPROGRESS and
                            // ends the scan of its modules.
                            var userTranscript1 = _userTranscripts.Where(x => x.CourseID == module.CourseID && (x.Status.Equals("In Progress") || x.Status.Equals("Started"))).FirstOrDefault();
                            if (userTranscript1 != null && (userTranscript1.Status.Equals("In Progress") || userTranscript1.Status.Equals("Started")))
                            {
                                var status = knowledgeMapTranscripts.Where(p => p.CourseID == userTranscript.CourseID).FirstOrDefault();
                                status.Status = Entity.Enums.CourseStatus.INPROGRESS.ToString();
                                break;
                            }

                            var userTranscript2 = _userTranscripts.Where(x => x.CourseID == module.CourseID && x.Status.Equals("completed")).FirstOrDefault();
                            if (userTranscript2 != null && userTranscript2.Status.Equals("completed"))
                                completedModulesCount = completedModulesCount + 1;
                        }

                        // Only a course with at least one module, all of them completed, becomes
                        // COMPLETED; with 3 modules and 2 completed it stays NOTSTARTED, and after
                        // an in-progress break the count is always short, so INPROGRESS is not
                        // overwritten.
                        if (modules.Count > 0 && completedModulesCount == modules.Count)
                        {
                            var status = knowledgeMapTranscripts.Where(p => p.CourseID == userTranscript.CourseID).FirstOrDefault();
                            status.Status = Entity.Enums.CourseStatus.COMPLETED.ToString();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same structure as CacheKnowledgeMap: fetch the assigned paths, then cache them and
        /// compute course statuses in two parallel tasks.
        /// </summary>
        private static void CacheLearningPathKMap()
        {
            try
            {
                // A failed fetch returns an empty list, so both tasks below then have nothing to
                // do.
                learningPathItemsList = FetchLearningPathKMap();
                Task[] cacheLearningPathsThreads = new Task[2];
                // Caches the top-level learning path items under Feature_LearningPathKMap.
                cacheLearningPathsThreads[0] = Task.Run(() =>
                {
                    List<CommonItem> modules = new List<CommonItem>();
                    modules.AddRange(learningPathItemsList);
                    AddToCache(modules, UIConstants.Feature_LearningPathKMap);
                });
                // List, fetch and update must run in this order, each step using the previous
                // one's output.
                cacheLearningPathsThreads[1] = Task.Run(() =>
                {
                    ListLearningPathKMapCourses();
                    FetchLearningPathKMapCourses();
                    UpdateLearningPathKMapTranscripts();
                });
                // Waits for both tasks; failures arrive as an AggregateException in the catch
                // below.
                Task.WaitAll(cacheLearningPathsThreads);
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get data from CacheLearningPathKMap " + ex.Message);
            }
        }

        /// <summary>
        /// Build course ids of the courses listed in the learning path map
        /// </summary>
        /// <param name="item"></param>
        private static void InitCourse(Entity.LearningPathKMap.LearningPathItem item)
        {
            // Unlike the knowledge map version, a null children list is checked here, so leaf
            // items passed in directly are accepted.
            if (item.children != null)
            {
                foreach (Entity.LearningPathKMap.LearningPathItem childitem in item.children)
                {
                    if (!string.IsNullOrEmpty(childitem.CourseID))
                    {
                        // One status entry per CourseID, stored as the CourseStatus enum rather
                        // than as text.
                        bool exists = learningPathKMapTranscripts.Any(p => p.CourseID.Equals(childitem.CourseID));
                        if (!exists) learningPathKMapTranscripts.Add(new Bentley.Connect.Advisor.Entity.LearningPathKMap.LearningPathKMapTranscript { CourseID = childitem.CourseID, Status = Entity.Enums.CourseStatus.NOTSTARTED });
                    }

                    if ((childitem.children == null) || (childitem.children.Count < 1))
                    {
                        continue;
                    }

                    InitCourse(childitem);
                }
            }
        }

        /// <summary>
        /// List course ids of the courses listed in the learning path map
        /// </summary>
        private static void ListLearningPathKMapCourses()
        {
            // Adds top-level course IDs, then descends; learningPathKMapTranscripts is never
            // cleared, so earlier runs' IDs remain.
            foreach (var item in learningPathItemsList)
            {
                if (!string.IsNullOrEmpty(item.CourseID))
                {
                    bool exists = learningPathKMapTranscripts.Any(p => p.CourseID.Equals(item.CourseID));
                    if (!exists)
                        learningPathKMapTranscripts.Add(new Bentley.Connect.Advisor.Entity.LearningPathKMap.LearningPathKMapTranscript { CourseID = item.CourseID, Status = Entity.Enums.CourseStatus.NOTSTARTED });
                }

                InitCourse(item);
            }
        }

        /// <summary>
        /// Fetch courses listed in the learning path map
        /// </summary>
        private static void FetchLearningPathKMapCourses()
        {
            // Collects every learning path course ID for one batched module query.
            List<string> lpMapCourseIDList = new List<string>();

            foreach (var transcript in learningPathKMapTranscripts)
                lpMapCourseIDList.Add(transcript.CourseID);

            // Same batched, paged query as for the knowledge map, using the Learn token from
            // LoadLearnUserTranscript.
            List<CommonItem> courses = GetModulesOfUserCourses(lpMapCourseIDList);
            // Cleared before refilling so reruns do not duplicate modules.
            learningPathKMapCourses.Clear();
            foreach (Entity.LearnModel.LearnItem item in courses)
                learningPathKMapCourses.Add(item);

        }

        /// <summary>
        /// Same status rules as UpdateKnowledgeMapTranscripts, but writes enum values straight onto
        /// each entry, skips courses with no fetched modules, and catches its own errors.
        /// </summary>
        private static void UpdateLearningPathKMapTranscripts()
        {
            try
            {
                foreach (Entity.LearningPathKMap.LearningPathKMapTranscript userTranscript in learningPathKMapTranscripts)
                {
                    if (userTranscript.CourseID != null)
                    {
                        // Takes the first transcript entry for the course; the direct case again
                        // needs ParentCourseID to equal the course ID.
                        var transcript = _userTranscripts.Where(x => x.CourseID.Equals(userTranscript.CourseID)).FirstOrDefault();
                        if (transcript != null && transcript.ParentCourseID.Equals(userTranscript.CourseID))
                        {
                            if (transcript.Status.Equals("In Progress") || transcript.Status.Equals("Started"))
                                userTranscript.Status = Entity.Enums.CourseStatus.INPROGRESS;
                            else if (transcript.Status.Equals("completed"))
                                userTranscript.Status = Entity.Enums.CourseStatus.COMPLETED;
                        }
                        else
                        {
                            // Modules are the fetched items whose ParentCourseID is this course.
                            List<Entity.LearnModel.LearnItem> modules = learningPathKMapCourses.Where(p => p.ParentCourseID.Equals(userTranscript.CourseID)).ToList();
                            // A course with no fetched modules keeps its current status.
                            if (modules != null && modules.Count > 0)
                            {
                                int completedModulesCount = 0;
                                foreach (var module in modules)
                                {
                                    var userTranscript1 = _userTranscripts.Where(x => x.CourseID == module.CourseID && (x.Status.Equals("In Progress") || x.Status.Equals("Started"))).FirstOrDefault();
                                    if (userTranscript1 != null && (userTranscript1.Status.Equals("In Progress") || userTranscript1.Status.Equals("Started")))
                                    {
                                        userTranscript.Status = Entity.Enums.CourseStatus.INPROGRESS;
                                        break;
                                    }
                                    var userTranscript2 = _userTranscripts.Where(x => x.CourseID == module.CourseID && x.Status.Equals("completed")).FirstOrDefault();
                                    if (userTranscript2 != null && userTranscript2.Status.Equals("completed"))
                                        completedModulesCount = completedModulesCount + 1;
                                }
                                // Reached only when every module is completed, e.g. 2 of 2; after
                                // an in-progress break the count is short, so INPROGRESS stays.
                                if (completedModulesCount == modules.Count)
                                {
                                    userTranscript.Status = Entity.Enums.CourseStatus.COMPLETED;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to UpdateLearningPathKMapTranscripts " + ex.Message);
            }
        }

        /// <summary>
        /// Fetch the user's assigned learning paths
        /// </summary>
        private static List<Entity.LearningPathKMap.LearningPathItem> FetchLearningPathKMap()
        {
            // Requests the user's assigned learning paths for the session product; an empty
            // response or a failure returns an empty list.
            List<Entity.LearningPathKMap.LearningPathItem> modules = new List<Entity.LearningPathKMap.LearningPathItem>();

            try
            {
                Logger.Debug(" Inside FetchLearningPathKMap");
                // Only product and generation are sent here, without the release label.
                string url = Common.Utilities.caSuggestionServiceUrl + "userassignedlearningpaths?request.productid=" + Entity.Globals.CASessionInformation.ProductId.ToString();

                if (Entity.Globals.CASessionInformation.Generation != string.Empty)
                    url = url + "&request.generation=" + Entity.Globals.CASessionInformation.Generation;

                string result = Services.CASuggestionsService.DeserializeFromUrl(url);
                if (!string.IsNullOrEmpty(result))
                {
                    modules = JsonConvert.DeserializeObject<List<Entity.LearningPathKMap.LearningPathItem>>(result);
                    Logger.Debug("FetchLearningPathKMap Completed. Count is :" + modules.Count.ToString());
                    return modules;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get FetchLearningPathKMap " + ex.Message);
            }

            return modules;
        }
        #endregion PrivateMethods

        #region PublicMethods
        /// <summary>
        /// Builds the user based caches (knowledge map, learning paths and personal learn content) in the background
        /// and raises the matching events when each part is done
        /// </summary>
        public static void CacheUserBasedSuggestions()
        {
            try
            {
                // Kept in a public field so callers can wait for the whole build to finish.
                CacheUserBasedSuggestionsThread = Task.Run(() =>
                {
                    // Runs before the three tasks below because the map tasks need the token and
                    // transcript it loads.
                    LoadLearnUserTranscript();
                    // Knowledge map task; its flag is set and its event raised whether the feature
                    // is enabled, succeeds or fails.
                    CacheKnowledgeMapsThread = Task.Run(() =>
                    {
                        try
                        {
                            // Needs the feature enabled in the session and its channel shown.
                            if (Entity.Globals.CASessionInformation.IsEnabledKnowledgeMap && Entity.Globals.CASessionInformation.SessionComData.ShowKnowledgeMapsChannel)
                            {
                                CacheKnowledgeMap();
                            }
                            Logger.Info("UserBasedSuggestion::CacheUserBasedSuggestions:CacheKnowledgeMap IsCcDependentKnowlegeMapCacheCreated=true");
                            _isCcDependentKnowlegeMapCacheCreated = true;
                            // Raised with null sender and arguments, on this background thread.
                            KnowledgeMapCacheCreated?.Invoke(null, null);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Unable to get KnowledgeMap " + ex.Message);
                            Logger.Info("In Catch of UserBasedSuggestion::CacheUserBasedSuggestions:CacheKnowledgeMap IsCcDependentKnowlegeMapCacheCreated=true");
                            // Handlers are still notified on failure, so a waiting UI is not left
                            // blocked.
                            _isCcDependentKnowlegeMapCacheCreated = true;
                            KnowledgeMapCacheCreated?.Invoke(null, null);
                        }
                    });
                    // Learning path task, running at the same time as the knowledge map task and
                    // with the same flag and event handling.
                    CacheLearningPathsThread = Task.Run(() =>
                    {
                        try
                        {
                            if (Entity.Globals.CASessionInformation.IsEnabledLearningPaths && Entity.Globals.CASessionInformation.SessionComData.ShowLearningPathsChannel)
                            {
                                CacheLearningPathKMap();
                            }
                            Logger.Info("CacheUserBasedSuggestions:CacheUserBasedSuggestions:CacheLearningPathkmap  _isCcDependentLearningPathKMapCacheCreated = true");
                            _isCcDependentLearningPathKMapCacheCreated = true;
                            LearningPathKMapCacheCreated?.Invoke(null, null);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Unable to get LearningPathKMap " + ex.Message);
                            Logger.Info("In Catch of CacheUserBasedSuggestions:CacheUserBasedSuggestions:CacheLearningPathKmap  _isCcDependentLearningPathKMapCacheCreated = true");
                            _isCcDependentLearningPathKMapCacheCreated = true;
                            LearningPathKMapCacheCreated?.Invoke(null, null);
                        }
                    });
                    // Personal Learn task; it is not stored, so IsCCDependentCacheCreated and
                    // PersonalLearnCacheCreated are the only ways to know it has ended.
                    Task.Run(() =>
                    {
                        try
                        {
                            if (Entity.Globals.CASessionInformation.IsEnabledLearn && Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel)
                            {
                                // Parallel.Invoke returns only after all three actions finish;
                                // they write to CcDependentCache only through the locked
                                // AddToCache.
                                Parallel.Invoke(
                                () =>
                                {
                                    // Registered courses and ongoing trainings share the same
                                    // enabling condition.
                                    if (Entity.Globals.CASessionInformation.IsEnabledOngoingTrainings && Entity.Globals.CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel)
                                        CacheRegisteredCourses();
                                },
                                () =>
                                {
                                    if (Entity.Globals.CASessionInformation.IsEnabledOngoingTrainings && Entity.Globals.CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel)
                                        CacheOngoingTrainings();
                                },
                                () =>
                                {
                                    if (Entity.Globals.CASessionInformation.IsEnabledMySuggestions && Entity.Globals.CASessionInformation.SessionComData.ShowMySuggestionsChannel)
                                        CacheSuggestions();
                                });

                            }

                            Logger.Info("CacheUserBasedSuggestions:CacheUserBasedSuggestions for learn  _isCcDependentCacheCreated = true");
                            // Set after Parallel.Invoke, so it marks the end of all three personal
                            // Learn steps.
                            _isCcDependentCacheCreated = true;
                            PersonalLearnCacheCreated?.Invoke(null, null);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Unable to create personal learn cache " + ex.Message);
                            Logger.Info("In Catch of CacheUserBasedSuggestions:CacheUserBasedSuggestions for learn  _isCcDependentCacheCreated = true");
                            // Also set on failure, so the flag means finished, not succeeded.
                            _isCcDependentCacheCreated = true;
                            PersonalLearnCacheCreated?.Invoke(null, null);
                        }
                    });
                });
            }
            catch (Exception ex)
            {
                // Only covers starting the outer task; errors inside the tasks are handled by
                // their own catch blocks.
                Logger.Error("Unable to get Learn UserTranscript " + ex.Message);
            }
        }

        /// <summary>
        /// Builds the SharePoint ongoing-training cache in the background, then sets
        /// IsCCDependentSharePointCacheCreated and raises PersonalLearnCacheCreated, the same event
        /// the Learn build uses.
        /// </summary>
        public static void CacheSharepointUserBasedSuggestions()
        {
            try
            {
                // Kept public so callers can wait for the transcript load and the start of the
                // caching task.
                CacheSharepointUserBasedSuggestionsThread = Task.Run(() =>
                {
                    // Transcripts are read from the local database for the current user, whose
                    // details are fetched once through UserDetails.
                    if (Entity.Globals.CASessionInformation.IsSharepoint && Entity.Globals.CASessionInformation.SessionComData.ShowSharepointChannel)
                        _sharepointUserTranscripts = SharepointTranscriptDatabase.GetSharepointCourseModulesTranscript(UserDetails.UserId.ToString());

                    // Started without being stored; completion is signalled only by the flag and
                    // the event.
                    Task.Run(() =>
                    {
                        if (Entity.Globals.CASessionInformation.IsSharepoint && Entity.Globals.CASessionInformation.SessionComData.ShowSharepointChannel)
                        {
                            // Parallel.Invoke runs a single action here.
                            Parallel.Invoke(
                            () =>
                            {
                               try
                               {
                                    if (Entity.Globals.CASessionInformation.IsEnabledOngoingTrainings && Entity.Globals.CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel)
                                    {
                                        // Fetches only when the Feature_OngoingTraining entry is
                                        // missing or holds no SharePoint file items.
                                        if (!CcDependentCache.ContainsKey(UIConstants.Feature_OngoingTraining) || !CcDependentCache.First(cache => cache.Key == UIConstants.Feature_OngoingTraining).Value.Exists(item => item.Type == ContentType.SharepointFiles))
                                        {
                                            CacheSharepointOngoingTrainings();
                                        }
                                    }
                               }
                               catch (Exception ex)
                               {
                                    Logger.Error("Unable to get SharepointOngoingTrainings " + ex.Message);
                                    Logger.Info("In Inner Catch of CacheUserBasedSuggestions:CacheSharepointUserBasedSuggestions:CacheSharepointOngoingTrainings  _isCcDependentSharePointCacheCreated= true");
                                    // On failure the flag is set and the event raised here, and
                                    // again after Parallel.Invoke returns, so handlers can receive
                                    // the event twice.
                                    _isCcDependentSharePointCacheCreated = true;
                                    PersonalLearnCacheCreated?.Invoke(null, null);
                               }
                            });
                        }

                        Logger.Info("CacheUserBasedSuggestions:CacheSharepointUserBasedSuggestions  _isCcDependentSharePointCacheCreated= true");
                        // Set even when SharePoint is disabled, since it follows the enabled
                        // check.
                        _isCcDependentSharePointCacheCreated = true;
                        PersonalLearnCacheCreated?.Invoke(null, null);
                    });
                });
            }
            catch (Exception ex)
            {

                // Reached only if starting the outer task throws; the flag and event still fire so
                // listeners are released.
                Logger.Info("In Catch of CacheUserBasedSuggestions:CacheSharepointUserBasedSuggestions _isCcDependentSharePointCacheCreated= true");
                Logger.Error("Unable to get CacheSharepointUserBasedSuggestions " + ex.Message);
                _isCcDependentSharePointCacheCreated = true;
                PersonalLearnCacheCreated?.Invoke(null, null);
            }
        }
        #endregion PublicMethods

        #region Variables
        /// <summary>
        /// One logger for the whole class, shared by all background tasks.
        /// </summary>
        private static global::Common.Logging.ILog Logger = LogManager.GetLogger(typeof(UserBasedSuggestion));
        /// <summary>
        /// Filled on the first read of UserDetails and then reused.
        /// </summary>
        private static UserInfo userDetails = null;
        /// <summary>
        /// Assigned by CacheRegisteredCourses; read through RegisteredCourses.
        /// </summary>
        private static List<CommonItem> registeredCourses;

        /// <summary>
        /// Modules of knowledge map courses, rebuilt by FetchKnoweldgeMapCourses and read by
        /// UpdateKnowledgeMapTranscripts.
        /// </summary>
        private static List<Entity.LearnModel.LearnItem> knowledgeMapCourses = new List<Entity.LearnModel.LearnItem>();

        /// <summary>
        /// Modules of learning path courses, rebuilt by FetchLearningPathKMapCourses and read by
        /// UpdateLearningPathKMapTranscripts.
        /// </summary>
        private static List<Entity.LearnModel.LearnItem> learningPathKMapCourses = new List<Entity.LearnModel.LearnItem>();



        // Learning path data
        private static List<Entity.LearningPathKMap.LearningPathItem> learningPathItemsList;

        // Course User Transcript
        private static List<Bentley.Connect.Advisor.Entity.PersonalLearn.UserTranscript> _userTranscripts = new List<Bentley.Connect.Advisor.Entity.PersonalLearn.UserTranscript>();
        /// <summary>
        /// SharePoint transcript entries, read by both SharePoint fetch methods.
        /// </summary>
        private static List<Bentley.Connect.Advisor.Entity.SharepointUserTranscript> _sharepointUserTranscripts = new List<Bentley.Connect.Advisor.Entity.SharepointUserTranscript>();

        // Ongoing Course Modules
        private static List<CommonItem> m_LearnOngoingCourseModules;
        /// <summary>
        /// Written by FetchSharepointOngoingTranings and read through
        /// SharePointOngoingCourseModules.
        /// </summary>
        private static List<SharepointItem> m_SharePointOngoingCourseModules;

        // Knowledge Map
        public static List<KnowledgeMapCoursesTranscript> knowledgeMapTranscripts = new List<KnowledgeMapCoursesTranscript>();

        /// <summary>
        /// One entry per learning path course ID, holding its CourseStatus; public and written from
        /// a background task without locking.
        /// </summary>
        public static List<Entity.LearningPathKMap.LearningPathKMapTranscript> learningPathKMapTranscripts = new List<Entity.LearningPathKMap.LearningPathKMapTranscript>();

        // Knowledge Map Data
        public static List<KnowledgeMapItem> knowledgeMapItemsList;

        // Security token
        private static string _securityToken = string.Empty;

        /// <summary>
        /// Course Completion Dependent Cache
        /// </summary>
        public static Dictionary<string, List<CommonItem>> CcDependentCache = new Dictionary<string, List<CommonItem>>();
        /// <summary>
        /// Guards all writes that AddToCache makes to CcDependentCache.
        /// </summary>
        private static readonly object lockAddToCache = new object();
        /// <summary>
        /// Backs IsCCDependentCacheCreated for the personal Learn build.
        /// </summary>
        private static bool _isCcDependentCacheCreated = false;
        /// <summary>
        /// Backs IsCCDependentSharePointCacheCreated for the SharePoint build.
        /// </summary>
        private static bool _isCcDependentSharePointCacheCreated = false;

        /// <summary>
        /// Knowledge map Dependent Cache
        /// </summary>
        private static bool _isCcDependentKnowlegeMapCacheCreated = false;

        /// <summary>
        /// Backs IsCcDependentLearningPathKMapCacheCreated.
        /// </summary>
        private static bool _isCcDependentLearningPathKMapCacheCreated = false;

        /// <summary>
        /// Stays null until CacheUserBasedSuggestions runs; later calls replace it.
        /// </summary>
        public static Task CacheUserBasedSuggestionsThread = null;
        /// <summary>
        /// Stays null until CacheSharepointUserBasedSuggestions runs.
        /// </summary>
        public static Task CacheSharepointUserBasedSuggestionsThread = null;
        /// <summary>
        /// Task running the knowledge map build, started inside the outer task.
        /// </summary>
        public static Task CacheKnowledgeMapsThread = null;
        /// <summary>
        /// Task running the learning path build, started inside the outer task.
        /// </summary>
        public static Task CacheLearningPathsThread = null;
        #endregion Variables
    }
}
