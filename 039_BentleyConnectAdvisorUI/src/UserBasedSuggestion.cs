/*
 * Builds two per-user lists of learning content from a remote learning service and stores them in
 * a shared static cache keyed by feature name. The first list holds courses the user is still
 * working on, and the second holds suggested courses drawn from learning paths the user has partly
 * completed. A background run first loads a token, the service base address and the user's
 * learning transcript into static fields. It then computes both lists in parallel, each adding its
 * result to the cache once. When both are done, a completion flag is set and an event is raised.
 */
using Bentley.Connect.Advisor.Entity.PersonalLearn;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Model;
using Bentley.Connect.Advisor.UI.Model.LearnModel;
using Bentley.Connect.Advisor.UI.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.UI
{
     /// <summary>
     /// All state is static, so every caller in the process shares one transcript, token, base
     /// address and cache.
     /// </summary>
     public static class UserBasedSuggestion
    {
        /// <summary>
        /// Maps a feature name taken from the resources to its item list; AddToCache only adds a
        /// key that is absent, so the first list stored for a feature stays.
        /// </summary>
        public static Dictionary<string, List<CommonItem>> CcDependentCache = new Dictionary<string, List<CommonItem>>();
        /// <summary>
        /// The user's learning history, replaced by LoadMasterList; until then it is empty, so the
        /// ranking methods that read it see no entries.
        /// </summary>
        static List<UserTranscript> _userTranscripts = new List<UserTranscript>();
        /// <summary>
        /// Guards writes to CcDependentCache, which the two caching methods make at the same time.
        /// </summary>
        static readonly object CacheLock = new object();

        /// <summary>
        /// Authorization value with the "Token " prefix, set by LoadMasterList and sent with the
        /// transcript, module and course queries against LearnAPIUrl.
        /// </summary>
        static string _securityToken = string.Empty;
        static string LearnAPIUrl = string.Empty;
        /// <summary>
        /// Becomes true after both caching methods return, even when a fetch failed and an empty or
        /// partial list was cached.
        /// </summary>
        static bool _isCcDependentCacheCreated = false;

        /// <summary>
        /// Raised from a background thread with a null sender and null arguments, after the flag
        /// above is set.
        /// </summary>
        public static event EventHandler PersonalLearnCacheCreated;

        public static bool IsCCDependentCacheCreated
        {
            get
            {
                return _isCcDependentCacheCreated;
            }
        }

        /// <summary>
        /// Returns at once and does all work on thread-pool tasks. The outer task runs
        /// LoadMasterList before starting the inner task, because both caching methods read the
        /// transcript and token it sets. The catch here only sees errors raised while starting the
        /// task; errors inside the called methods are logged by their own catch blocks.
        /// </summary>
        public static void CacheUserBasedSuggestions()
        {
            try
            {
                Task.Run(() =>
                {
                    LoadMasterList();
                    Task.Run(() =>
                        {
                            // Runs both caching methods concurrently; Parallel.Invoke returns only
                            // when both are done, so the flag and event below follow the
                            // completion of both.
                            Parallel.Invoke(() => CacheOngoingTrainings(), () => CacheSuggestions());
                            _isCcDependentCacheCreated = true;
                            // The null check skips raising the event when nothing has subscribed.
                            if(PersonalLearnCacheCreated !=null)
                            {
                                PersonalLearnCacheCreated(null,null);
                            }

                        });
                    });
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get LoadMasterList " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the three shared fields in order. The token and base address come first because
        /// GetUserTranscriptModules builds its URL from LearnAPIUrl and sends _securityToken. If a
        /// step throws, fields already set keep their new values and the rest keep their previous
        /// ones.
        /// </summary>
        private static void LoadMasterList()
        {
            try
            {
                _securityToken = "Token " + SecurityTokenManager.GetSecurityToken(Utilities.learnUrl);
                LearnAPIUrl = Utilities.GetUrlFromBUDDI(Constants.LearningPathUrl, 1);                
                _userTranscripts = GetUserTranscriptModules();
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get LoadMasterList " + ex.Message);
            }
        }

        /// <summary>
        /// Pages through the user's learning history, filtered by the user's GUID in upper case and
        /// ordered newest access first. Entries gathered before a failure are still returned, so an
        /// error partway leaves a partial list rather than none.
        /// </summary>
        private static List<UserTranscript> GetUserTranscriptModules()
        {
            List<UserTranscript> totalUserTranscriptModules = new List<UserTranscript>();
            try
            {
                CALogger.Instance.Debug($" Fetching User Transcript");
                // First-page suffix, appended to the base URL on each pass; later passes replace
                // it with a suffix that adds $skip.
                string paging = "&search=*&$top=1000&$count=true ";
                string baseurl = LearnAPIUrl + "api/v1/learn/LearnHistory?$filter=IMSGuid eq '" + ConnectAPI.getUserGuid().ToString().ToUpper() + "' &$orderby=LastAccessDate desc ";
                if (SmartAdvisorInformation.IsDeveloperMode)
                    CALogger.Instance.Debug("GetUserTranscriptModules url is :  " + baseurl);
                int skipval = 0;
                int LearningPaths_Maxcount = 1000;
                // Continues while the offset is within the total the service reports and stops on
                // any short page. For a total of 2500, pages at skip 0, 1000 and 2000 are read,
                // and the third returns 500 items, ending the loop. For a total of exactly 1000, a
                // second request at skip 1000 is made and its empty page ends it.
                while (skipval <= LearningPaths_Maxcount)
                {
                    // paging now holds the full URL for this pass; the lambda below reads it when
                    // Retry.Run calls it.
                    paging = baseurl + paging;
                    UserTranscriptAPI userTranscriptAPI = Retry.Run(() => Utilities.DeserializeUserTranscriptFromUrl(paging, _securityToken), RssItemListManager.MAX_RETRIES, RssItemListManager.HandleFailure);
                    // The starting value of 1000 only lets the first pass run; from here the
                    // reported total sets the bound.
                    LearningPaths_Maxcount = userTranscriptAPI.count;
                    if (userTranscriptAPI.value.Count != 0)
                    {
                        totalUserTranscriptModules.AddRange(userTranscriptAPI.value);
                    }
                    if (userTranscriptAPI.value.Count < 1000)
                    {
                        break;
                    }
                    skipval = skipval + 1000;
                    paging = "&search=*&$top=1000&$count=true&$skip=" + skipval;
                    CALogger.Instance.Debug("User Transcript Fetching Complete");
                }
               
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get GetUserTranscriptModules " + ex.Message);
            }
            return totalUserTranscriptModules;
        }

        /// <summary>
        /// Fetches top-level courses (ParentCourseID:0) of the current product that match the query
        /// courseIdList. It makes one request of up to 1000 rows, with no paging. It uses its own
        /// "SAML" token against Utilities.learnUrl rather than the shared token and LearnAPIUrl.
        /// Returns an empty list if the request fails.
        /// </summary>
        private static List<CommonItem> GetCourses(string courseIdList)
        {
            List<CommonItem> coursesGUID = new List<CommonItem>();
            try
            {
                CALogger.Instance.Debug($" Fetching courses");
                var coursesToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.learnUrl);
                string coursesMainUrl;
                coursesMainUrl = Utilities.learnUrl + "/api/v1/Learn/Course/select?" +
                  "q=" + courseIdList +
                  "&fq= ProductID:" + SmartAdvisorInformation.ProductId +
                    "&fq=ParentCourseID:0" + "&rows=1000&wt=json&indent=true";
                // Excludes courses whose Keywords contain the literal "::Feature::".
                coursesMainUrl += "&fq=-Keywords:\"::Feature::\"";
                if (SmartAdvisorInformation.Generation != string.Empty)
                {
                    coursesMainUrl += "&fq=Generation:\"" + SmartAdvisorInformation.Generation + "\"";
                }
                if (!string.IsNullOrEmpty(SmartAdvisorInformation.ReleaseLabel))
                {
                    // Spaces are escaped with a backslash and the label is wrapped in wildcards,
                    // so a label "Release 10" becomes the filter ReleaseLabel:*Release\ 10*.
                    string releaseLabel = SmartAdvisorInformation.ReleaseLabel.Replace(" ", @"\ ");
                    coursesMainUrl += "&fq=ReleaseLabel:" + '*' + releaseLabel + '*' ;
                }

                coursesGUID = Retry.Run(() => Utilities.DeserializeFromUrl(coursesMainUrl, coursesToken), RssItemListManager.MAX_RETRIES, RssItemListManager.HandleFailure);
                CALogger.Instance.Debug($" Fetching courses complete");
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get GetCourses " + ex.Message);
            }
            return coursesGUID;
        }

        /// <summary>
        /// Builds the in-progress course list and stores it under the ongoing-training feature key;
        /// an error is logged and nothing is stored for that key.
        /// </summary>
        private static void CacheOngoingTrainings()
        {            
            try
            {
                List<CommonItem> commonItemOngoingTraining = FetchOngoingTranings();
                AddToCache(commonItemOngoingTraining, Resources.Feature_OngoingTraining);
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get data from CacheOngoingTrainings " + ex.Message);
                return;
            }            
        }

        /// <summary>
        /// Builds the suggestion list and stores it under the suggestions feature key, with the
        /// same error handling as the method above.
        /// </summary>
        private static void CacheSuggestions()
        {
            try
            {
                List<CommonItem> commonItemSuggestions = FindSuggestionsForUser();
                AddToCache(commonItemSuggestions, Resources.Feature_Suggestions);
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get data from CacheSuggestions " + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Adds the list only when the feature has no entry yet; a later call for the same feature
        /// keeps the first list and drops the new one. The lock stops concurrent callers from
        /// changing the dictionary at the same time.
        /// </summary>
        public static void AddToCache(List<CommonItem> commonIten, string feature)
        {
            try
            {
                lock (CacheLock)
                {
                    if (!CcDependentCache.ContainsKey(feature))
                        CcDependentCache.Add(feature, commonIten);
                }                
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to AddToCache " + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Pages through learning paths of the current product, narrowed to the generation when one
        /// is set. The token is passed in, but the base comes from LearnAPIUrl, so LoadMasterList
        /// must have run first. Paging follows GetUserTranscriptModules, bounded by datacount.
        /// </summary>
        public static List<LearningPath> GetLearningPaths(string securityToken)
        {
            List<LearningPath> totalLearningPaths = new List<LearningPath>();
            try
            {
                CALogger.Instance.Debug($" Inside GetLearningPaths");
                string baseurl = LearnAPIUrl + "api/v1/learn/LearningPaths?$filter=ProductID eq '" + SmartAdvisorInformation.ProductId + "'";
                // English paths are kept alongside the user's culture.
                if (SmartAdvisorInformation.CurrentCultureInfo != string.Empty)
                {
                    baseurl += " and ( LanguageCode eq '" + SmartAdvisorInformation.CurrentCultureInfo + "' or LanguageCode eq 'en')";
                }
                if (SmartAdvisorInformation.Generation != string.Empty)
                {
                    baseurl += " and Generation eq '" + SmartAdvisorInformation.Generation + "'";
                }
                int skipval = 0;
                int LearningPaths_Maxcount = 1000;
                string paging = "&search=*&$top=1000&$count=true ";
                while (skipval <= LearningPaths_Maxcount)
                {
                    paging = baseurl + paging;
                    LearningPathsAPI result = Retry.Run(() => Utilities.DeserializeLearningPathsFromUrl(paging, securityToken), RssItemListManager.MAX_RETRIES, RssItemListManager.HandleFailure);
                    LearningPaths_Maxcount = result.datacount;
                    if (result.value.Count != 0)
                    {
                        totalLearningPaths.AddRange(result.value);
                    }
                    if (result.value.Count < 1000)
                    {
                        break;
                    }

                    skipval = skipval + 1000;
                    paging = "&search=*&$top=1000&$count=true&$skip=" + skipval;
                }
                CALogger.Instance.Debug($"GetLearningPaths Completed");
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get LearningPaths " + ex.Message);
                return totalLearningPaths;
            }
            return totalLearningPaths;
        }

        /// <summary>
        /// Fetches the course links of the given learning paths for the current product, paging
        /// like the other queries. A null or empty list returns an empty result without a request.
        /// </summary>
        public static List<LearningPathCourses> GetLearningPathCourses(List<LearningPath> learningpaths, string securityToken)
        {
            List<LearningPathCourses> totalLearningPahtCourses = new List<LearningPathCourses>();
            try
            {
                CALogger.Instance.Debug($" Inside GetLearningPathCourses");
                if (learningpaths != null && learningpaths.Count() > 0)
                {
                    string baseurl = string.Empty;
                    string paging = "&search=*&$top=1000&$count=true ";
                    string learningPathIDs = null;
                    // Joins the IDs into one OData "or" chain: for A, B and C the filter reads (
                    // LearningPathID eq 'A' or LearningPathID eq 'B' or LearningPathID eq 'C' ).
                    // The string starts as null, and concatenating null yields just the first ID.
                    // FindSuggestionsForUser passes at most 100 paths per call.
                    for (int i = 0; i < learningpaths.Count(); i++)
                    {
                        learningPathIDs += learningpaths[i].LearningPathID;
                        if (i < (learningpaths.Count() - 1))
                        {
                            learningPathIDs += "' or LearningPathID eq '";
                        }
                    }
                    baseurl = LearnAPIUrl + "api/v1/learn/Courses?$filter=ProductID eq '" + SmartAdvisorInformation.ProductId +
                               "' and ( LearningPathID eq '" + learningPathIDs + "' ) ";

                    int skipval = 0;
                    int LearningPaths_Maxcount = 1000;

                    while (skipval <= LearningPaths_Maxcount)
                    {
                        paging = baseurl + paging;
                        // This request is not wrapped in Retry.Run, so one failure ends the loop
                        // through the catch below, and the courses gathered so far are returned.
                        LearningPathsCoursesAPI result = Utilities.DeserializeLearningPathsCoursesFromUrl(paging, securityToken);
                        LearningPaths_Maxcount = result.count;
                        if (result.value.Count != 0)
                        {
                            totalLearningPahtCourses.AddRange(result.value);
                        }
                        if (result.value.Count < 1000)
                        {
                            break;
                        }
                        skipval = skipval + 1000;
                        paging = "&search=*&$top=1000&$count=true&$skip=" + skipval;
                    }
                    CALogger.Instance.Debug($"GetLearningPathCourses completed");
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get learningpathcourses " + ex.Message);
                return totalLearningPahtCourses;
            }
            return totalLearningPahtCourses;
        }

        /// <summary>
        /// Fetches items whose ParentCourseID is one of the given IDs, for the current product, in
        /// one request of up to 1000 rows. The IDs are joined as ParentCourseID:(a OR b OR c); an
        /// empty list sends ParentCourseID:() as the query. It uses the shared token and
        /// LearnAPIUrl, so it depends on LoadMasterList.
        /// </summary>
        public static List<CommonItem> GetModulesOfUserCourses(List<string> courseID)
        {
            List<CommonItem> modulesOfUserCourses = new List<CommonItem>();
            try
            {
                CALogger.Instance.Debug($" Inside GetModulesOfUserCourses");
                string FilterData = "";
                for (int i = 0; i < courseID.Count(); i++)
                {
                    FilterData = FilterData + courseID[i];
                    if (i < (courseID.Count() - 1))
                    {
                        FilterData = FilterData + " OR ";
                    }
                }
                string baseQurl = LearnAPIUrl + "api/v1/learn/Course/Select?q=ParentCourseID:("
                    + FilterData + ") " + "&fq=ProductID:" + SmartAdvisorInformation.ProductId + "&rows=1000&wt=json&indent=true";
                if (SmartAdvisorInformation.Generation != string.Empty)
                {
                    baseQurl += "&fq=Generation:\"" + SmartAdvisorInformation.Generation + "\"";
                }
                modulesOfUserCourses = Retry.Run(() => Utilities.DeserializeFromUrl(baseQurl, _securityToken), RssItemListManager.MAX_RETRIES, RssItemListManager.HandleFailure);
                CALogger.Instance.Debug($"GetModulesOfUserCourses completed");
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get GetModulesOfUserCourses " + ex.Message);
                return modulesOfUserCourses;
            }
            return modulesOfUserCourses;
        }

        /// <summary>
        /// Pages through every top-level course (ParentCourseID:0) with no product filter, bounded
        /// by response.numFound. FindSuggestionsForUser uses only the course IDs from the result.
        /// </summary>
        public static List<CommonItem> GetAllCourses()
        {
            List<CommonItem> allcourses = new List<CommonItem>();
            try
            {
                CALogger.Instance.Debug($" Inside GetAllCourses");
                string paging = "&$top=1000&$count=true ";
                string baseurl = LearnAPIUrl
                            + "api/v1/learn/Course/Select?" + "q=ParentCourseID:0";

                int skipval = 0;
                int LearningPaths_Maxcount = 1000;
                while (skipval <= LearningPaths_Maxcount)
                {
                    paging = baseurl + paging;
                    RootObject result = Retry.Run(() => Utilities.DeserializeCoursesFromUrl(paging, _securityToken), RssItemListManager.MAX_RETRIES, RssItemListManager.HandleFailure);
                    LearningPaths_Maxcount = result.response.numFound;
                    if (result.response.docs.Count != 0)
                    {
                        allcourses.AddRange(result.response.docs);
                    }
                    if (result.response.docs.Count < 1000)
                    {
                        break;
                    }
                    skipval = skipval + 1000;
                    paging = "&$top=1000&$count=true&$skip=" + skipval;
                }

                CALogger.Instance.Debug($"GetAllCourses completed");
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get GetModulesOfUserCourses " + ex.Message);
                return allcourses;
            }
            return allcourses;
        }

        /// <summary>
        /// Scores each transcript course by how much of it the user has worked through. The
        /// denominator counts items in modules whose ParentCourseID equals the course. The
        /// numerator adds 1 per transcript entry with status "completed" and 0.5 per "In Progress"
        /// or "Started". For example, 4 modules with one completed and two in progress give (1 +
        /// 0.5 + 0.5) / 4 = 0.5. A course with no matching modules scores 0.
        /// </summary>
        public static Dictionary<string, double> FindCoursesRelevancy(List<UserTranscript> usertranscript, List<CommonItem> modules)
        {
            Dictionary<string, double> course_relevancy_map = new Dictionary<string, double>();
            try
            {
                CALogger.Instance.Debug($"Inside FindCoursesRelevancy ");
                double totalCount = 0;
                double userCourseRelevancy = 0;
                // Grouping by ParentCourseID gives one entry per course, so the Add below never
                // meets a duplicate key.
                List<IGrouping<string, UserTranscript>> listUserTranscripts = usertranscript.GroupBy(u => u.ParentCourseID).ToList();
                foreach (var item in listUserTranscripts)
                {
                    foreach (var mod in modules)
                    {
                        // Each item in modules must be a LearnItem; otherwise the cast throws and
                        // the map built so far is returned.
                        if (((LearnItem)mod).ParentCourseID.Equals(item.Key))
                        {
                            totalCount = totalCount + 1; //total no of modules for course
                        }
                    }                    
                        // The module count is stored under the course key for now and replaced by
                        // the score below.
                        course_relevancy_map.Add(item.Key.ToString(), totalCount);
                        totalCount = 0;
                    
                    foreach (var mod in usertranscript)
                    {
                        if (mod.ParentCourseID.Equals(item.Key))
                        {
                            // Status comparisons are exact and case-sensitive, so any other
                            // spelling or status adds nothing.
                            if (mod.Status.Equals("In Progress") || mod.Status.Equals("Started"))
                            {
                                userCourseRelevancy = userCourseRelevancy + 0.5;
                            }
                            if (mod.Status.Equals("completed"))
                            {
                                userCourseRelevancy++;
                            }
                        }
                    }

                    // Avoids dividing by zero when no module of this course was fetched.
                    if (course_relevancy_map[item.Key] != 0)
                        userCourseRelevancy = userCourseRelevancy / course_relevancy_map[item.Key];
                    else
                        userCourseRelevancy = 0;
                    
                    course_relevancy_map[item.Key] = userCourseRelevancy; //put userrel / no.of mods for each course
                    userCourseRelevancy = 0;
                }
                CALogger.Instance.Debug($"FindCoursesRelevancy completed");
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get FindCoursesRelevancy " + ex.Message);
                return course_relevancy_map;
            }
            return course_relevancy_map;
        }

        /// <summary>
        /// Returns courses with an in-progress transcript entry accessed in the last 30 days, in
        /// transcript order. Each course's Date is set to that access and its Relevance to 0.
        /// Course details come from GetCourses and are limited to English or the current culture.
        /// </summary>
        private static List<CommonItem> FetchOngoingTranings()
        {
            List<CommonItem> relevantOngoingTrainings = new List<CommonItem>();
            try
            {
                CALogger.Instance.Debug($"Inside FetchOngoingTranings");
                // Keeps only "In Progress" entries, one per ParentCourseID, taking the first entry in
                // fetched order. The transcript query orders by LastAccessDate descending.
                List<UserTranscript> inProgressModules = _userTranscripts.Where(m => m.Status.Equals("In Progress")).GroupBy(x => x.ParentCourseID).Select(x => x.FirstOrDefault()).ToList();
                // Status is filtered before grouping, so a course whose newest entry has another
                // status still appears through an older "In Progress" entry. The 30-day window
                // then applies to that chosen entry's date.
                inProgressModules = inProgressModules.Where(m => m.LastAccessDate > DateTime.Now.AddDays(-30)).ToList();
                // Builds a query such as CourseID: (a OR b); with no entries it becomes CourseID:
                // (), which is still sent.
                string filterCondition = "CourseID: (";
                for (int i = 0; i < inProgressModules.Count(); i++)
                {
                    filterCondition = filterCondition + inProgressModules[i].ParentCourseID;
                    if (i < (inProgressModules.Count() - 1))
                    {
                        filterCondition = filterCondition + " OR ";
                    }
                }
                filterCondition = filterCondition + ")";
                List<CommonItem> inProgressCourses = GetCourses(filterCondition);
                inProgressCourses = inProgressCourses.Where(m => ((LearnItem)m).Language.Equals("en") || ((LearnItem)m).Language.Equals(SmartAdvisorInformation.CurrentCultureInfo)).ToList();
                LearnItem relevantCourse;
                foreach (UserTranscript inProgressModule in inProgressModules)
                {
                    relevantCourse = inProgressCourses.OfType<LearnItem>().FirstOrDefault(p => p.CourseID.Equals(inProgressModule.ParentCourseID));
                    if (relevantCourse != null && relevantCourse.CourseID != string.Empty)
                    {
                        relevantCourse.Date = inProgressModule.LastAccessDate;
                        relevantOngoingTrainings.Add(relevantCourse);
                        // Ongoing items all carry Relevance 0; scores come only with the
                        // suggestion list.
                        relevantCourse.Relevance = 0;
                    }
                }
                CALogger.Instance.Debug($"FetchOngoingTranings Completed");
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get data from FetchOngoingTranings " + ex.Message);
                return relevantOngoingTrainings;
            }
            return relevantOngoingTrainings;
        }

        /// <summary>
        /// Ranks courses from learning paths the user has partly completed. Three tasks run at
        /// once: one gathers paths with their courses, one scores recently accessed courses with
        /// FindCoursesRelevancy, and one collects existing top-level course IDs. Each path's
        /// completion is then the mean score of its courses, and paths at exactly 0 or 1 are
        /// dropped. Up to 50 of the best-scoring courses, excluding recently accessed ones, are
        /// fetched and returned with Relevance set. A failure before the final fetch returns an
        /// empty list.
        /// </summary>
        public static List<CommonItem> FindSuggestionsForUser()
        {
            List<CommonItem> relevantSuggestion = new List<CommonItem>();
            try
            {
                CALogger.Instance.Debug($" Inside FindSuggestionsForUser");
                List<CommonItem> ModulesOfUserCourses = new List<CommonItem>();
                List<LearningPath> learningpaths = new List<LearningPath>();
                IDictionary<string, double> course_relevancy_map = new Dictionary<string, double>();
                Dictionary<string, List<string>> LearningPath_Course_Map = new Dictionary<string, List<string>>();
                List<string> courseIDs = new List<string>();
                List<string> AllCourses = new List<string>();
                List<LearningPathCourses> LearningPathCoursesDef = new List<LearningPathCourses>();
                List<Task> tasks = new List<Task>();
                string accountid = ConnectAPI.getUserAccountID();
                // Splits the fetched paths into two groups and fetches each group's courses in
                // parallel, then merges the second group's courses once both are done.
                Task task_learningpaths = Task.Run(() =>
                {
                    List<Task> acl = new List<Task>();
                    List<LearningPath> learningpathsfetched = GetLearningPaths(_securityToken);
                    List<LearningPathCourses> LearningPathCoursesOrg = new List<LearningPathCourses>();
                    Task task_bentleyLP = Task.Run((() =>
                    {
                        List<LearningPath> lp1;
                        // First group: paths whose IsBentley field equals the string "true".
                        lp1 = learningpathsfetched.Where(m => m.IsBentley.Equals("true")).Distinct().ToList();
                        // Both groups add to learningpaths at the same time, hence the lock.
                        lock (learningpaths)
                        {
                            learningpaths.AddRange(lp1);
                        }
                        int slicelistcount;
                        // Splits the paths into slices of 100. For 250 paths the count is 2, so
                        // slices 0 to 2 cover [0,100), [100,200) and [200,250). For exactly 200
                        // paths the third slice is empty, and its call returns nothing without a
                        // request. Fewer than 100 paths give one slice.
                        slicelistcount = lp1.Count >= 100 ? lp1.Count() / 100 : 0;
                        Parallel.For(0, slicelistcount + 1, (c) =>
                       {
                           int start = c * 100;
                           // end is capped at the list size so the last slice does not run past
                           // it.
                           int end = ((c * 100) + 100) > lp1.Count() ? lp1.Count() : (c * 100) + 100;
                           int diff = end - start;
                           List<LearningPath> newlearningpaths = lp1.GetRange(start, diff).ToList();
                           List<LearningPathCourses> slicedLearningPathCourses = GetLearningPathCourses(newlearningpaths, _securityToken);
                           // Slices append concurrently to the shared list, so each append takes
                           // the lock.
                           lock (LearningPathCoursesDef)
                           {
                               LearningPathCoursesDef.AddRange(slicedLearningPathCourses);
                           }
                           newlearningpaths = null;
                       });
                    }));
                    acl.Add(task_bentleyLP);
                    // Second group: paths whose AccountID equals the current user's account. A
                    // path in both groups is added to learningpaths twice; the GroupBy by ID
                    // further down keeps one.
                    Task task_OrgLP = Task.Run(() =>
                    {
                        List<LearningPath> lp2;
                        lp2 = learningpathsfetched.Where(m => (m.AccountID == accountid)).Distinct().ToList();
                        lock (learningpaths)
                        {
                            learningpaths.AddRange(lp2);
                        }
                        int slicelistcount_org;
                        slicelistcount_org = (lp2.Count() >= 100) ? lp2.Count() / 100 : 0;
                        Parallel.For(0, slicelistcount_org + 1, (c) =>
                        {
                            int start = c * 100;
                            int end = ((c * 100) + 100) > lp2.Count() ? lp2.Count() : (c * 100) + 100;
                            int diff_Org = end - start;
                            List<LearningPath> newlearningpaths = lp2.GetRange(start, diff_Org).ToList();
                            List<LearningPathCourses> slicedLearningPathCourses1 = GetLearningPathCourses(newlearningpaths, _securityToken);
                            // Collected in a local list, so this group's slices never write
                            // LearningPathCoursesDef while the first group's slices are appending
                            // to it.
                            lock (LearningPathCoursesOrg)
                            {
                                LearningPathCoursesOrg.AddRange(slicedLearningPathCourses1);
                            }
                            newlearningpaths = null;
                        });
                    });
                    acl.Add(task_OrgLP);
                    Task.WaitAll(acl.ToArray());
                    // Runs after Task.WaitAll, when no other task writes LearningPathCoursesDef,
                    // so no lock is taken.
                    LearningPathCoursesDef.AddRange(LearningPathCoursesOrg);
                });
                tasks.Add(task_learningpaths);
                // Assigns the captured locals courseIDs, ModulesOfUserCourses and
                // course_relevancy_map; they are read only after the Task.WaitAll below.
                Task task_ModOfUserCourses = Task.Run(() =>
                {
                    // Distinct courses with any transcript entry accessed in the last 30 days; the
                    // same list later removes those courses from the suggestions.
                    courseIDs = _userTranscripts.Where(m => m.LastAccessDate > DateTime.Now.AddDays(-30)).Select(m => m.ParentCourseID).Distinct().ToList();
                    ModulesOfUserCourses = GetModulesOfUserCourses(courseIDs);
                    // Passes the whole transcript, while modules were requested only for the
                    // courses in courseIDs.
                    course_relevancy_map = FindCoursesRelevancy(_userTranscripts, ModulesOfUserCourses);
                });
                tasks.Add(task_ModOfUserCourses);
                Task task_CourseDetails = Task.Run(() =>
                {
                    List<CommonItem> allcours = GetAllCourses();
                    AllCourses = allcours.Select(m => ((LearnItem)m).CourseID).ToList();                        
                });
                tasks.Add(task_CourseDetails);
                // Waits for all three tasks; an exception in any of them surfaces here as an
                // AggregateException and reaches the catch below.
                Task.WaitAll(tasks.ToArray());
                // Keeps only path-course links whose course is among the top-level course IDs from
                // GetAllCourses.
                LearningPathCoursesDef = LearningPathCoursesDef.Where(m => AllCourses.Contains(m.CourseID)).ToList();
                // Maps each path ID to its distinct course IDs; the list is built on a path's
                // first link, and later links for the same path are skipped by the ContainsKey
                // check.
                foreach (LearningPathCourses item in LearningPathCoursesDef)
                {
                    List<string> output = LearningPathCoursesDef.Where(m=>m.LearningPathID.Equals(item.LearningPathID)).Select(m => m.CourseID).Distinct().ToList();                    
                    if (!LearningPath_Course_Map.ContainsKey(item.LearningPathID))
                    { LearningPath_Course_Map.Add(item.LearningPathID, output); }
                }
                // Removes duplicate paths by ID, keeping the first of each.
                learningpaths = learningpaths.GroupBy(item => item.LearningPathID)
                .Select(x => x.First()).ToList();
                foreach (var lpath in learningpaths)
                {
                    if (LearningPath_Course_Map.ContainsKey(lpath.LearningPathID))
                    {
                        List<string> thiscourses = LearningPath_Course_Map[lpath.LearningPathID];
                        double percentage = 0;
                        foreach (KeyValuePair<string, double> coursefrommap in course_relevancy_map)
                        {
                            if (thiscourses.Contains(coursefrommap.Key))
                            {
                                percentage = percentage + coursefrommap.Value;
                            }
                        }
                        // For example, a path with 4 courses where the user scored 1.0 and 0.5 on
                        // two of them gets (1.0 + 0.5) / 4 = 0.375. Paths with no entry in the map
                        // are not updated here.
                        lpath.Percentage = percentage / thiscourses.Count();
                    }
                }
                // Drops paths whose mean is exactly 0 or exactly 1, so only partly completed paths
                // remain.
                learningpaths.RemoveAll(m => (m.Percentage == 1 || m.Percentage == 0));
                Dictionary<string, double> courseRelevance = new Dictionary<string, double>();
                foreach (var learningpath in learningpaths)
                {
                    if (LearningPath_Course_Map.ContainsKey(learningpath.LearningPathID))
                    {
                        foreach (string course_learnpath in LearningPath_Course_Map[learningpath.LearningPathID])
                        {
                            // A course on several remaining paths keeps the percentage of the
                            // first such path in list order.
                            if (!courseRelevance.ContainsKey(course_learnpath))
                                courseRelevance.Add(course_learnpath, learningpath.Percentage);
                        }
                    }
                }
                // Removes recently accessed courses, then keeps the 50 highest values;
                // OrderByDescending is stable, so ties keep their earlier order.
                courseRelevance = courseRelevance.Where(m=>!courseIDs.Contains(m.Key)).OrderByDescending(m => m.Value).Take(50).ToDictionary(m => m.Key, m => m.Value);
                List<string> relevantCoursesGuid = courseRelevance.Keys.ToList();
                // Uses the same CourseID: (a OR b) query form as FetchOngoingTranings; with no
                // courses left the query is CourseID: () and is still sent.
                string filterCondition = "CourseID: (";
                for (int i = 0; i < relevantCoursesGuid.Count(); i++)
                {
                    filterCondition = filterCondition + relevantCoursesGuid[i];
                    if (i < (relevantCoursesGuid.Count() - 1))
                    {
                        filterCondition = filterCondition + " OR ";
                    }
                }
                filterCondition = filterCondition + ") ";
                relevantSuggestion = GetCourses(filterCondition);
                // Keeps only English or current-culture courses, so fewer than 50 items can come
                // back.
                relevantSuggestion = relevantSuggestion.Where(m => ((LearnItem)m).Language.Equals("en") || ((LearnItem)m).Language.Equals(SmartAdvisorInformation.CurrentCultureInfo)).ToList();
                foreach (var relevantcour in relevantSuggestion)
                {
                    // Copies each course's path percentage into Relevance; a course absent from
                    // courseRelevance gets the default 0.
                    relevantcour.Relevance = courseRelevance.Where(m => m.Key.Equals(((LearnItem)relevantcour).CourseID)).Select(k => k.Value).FirstOrDefault();
                }
                CALogger.Instance.Debug($"FindSuggestionsForUser Completed");
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to get FindRelevantLPsForUser " + ex.Message);
                return relevantSuggestion;
            }
            return relevantSuggestion;
        }
    }
}
