/*
 * Loads, upgrades and defaults the per-user settings that decide which feature sections appear on
 * which tab, how each section is sorted, what is expanded and the zoom level. FetchSettings reads
 * the stored JSON for the current user. It falls back to GetDefaultSettingsObject when nothing is
 * stored or when any step throws. Otherwise it runs a chain of upgrade steps keyed on the stored
 * version string and then repairs invalid sort values. Alongside the typed result it keeps static
 * state: the raw JSON, a loosely typed copy of the stored entries, and per-entry JSON of stored
 * properties the typed entries lack, which FetchTheVersionDiffSettings computes. That static state
 * is overwritten on each fetch or default reset.
 */
using System;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.Advisor.Entity.Enums;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Linq;
using Bentley.Connect.Client.Framework;
using Common.Logging;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System.Collections;
using System.Web.Script.Serialization;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Cloud.Interface;


namespace Bentley.Connect.Advisor.Business.DataManagers
{
    /// <summary>
    /// Class used to handle the user session (settings and state preservation).
    /// </summary>
    public class SessionDataManager
    {
 
        private static ILog Logger = LogManager.GetLogger(typeof(SessionDataManager));
        public static List<String> extraActiveTab = new List<string>();

        /// <summary>
        /// Holds the stored settings as loosely typed objects. On a successful fetch it is
        /// deserialized from the raw text before any upgrade, so it is the baseline
        /// FetchTheVersionDiffSettings compares against. On a default reset its list holds the same
        /// default entries as the typed result.
        /// </summary>
        public static Bentley.Connect.Advisor.Entity.Session.SessionDataUpload sessionDataUploadObj = new Bentley.Connect.Advisor.Entity.Session.SessionDataUpload();
        /// <summary>
        /// Raw settings text from the last database read, kept as returned, before filtering or
        /// upgrades.
        /// </summary>
        public static string settingstring;
        /// <summary>
        /// One slot per typed settings entry, by list position. A slot holds a JSON object of
        /// properties present in the stored entry but absent from the typed one, or null when there
        /// are none.
        /// </summary>
        public static string[] diffjsonstring;
        
        /// <summary>
        /// UserDetails is the current user information shared by Connect client
        /// </summary>
        private static UserInfo userDetails = null;
        /// <summary>
        /// Lazily caches the client's user info on first access. A non-null result is kept for the
        /// rest of the process and never refreshed. While the manager yields null, every access
        /// asks it again.
        /// </summary>
        private static UserInfo UserDetails
        {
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
        /// Update Smart Advisor Session Settings
        /// </summary>
        /// <param name="sessionDataCombineobj">Session Data Combine object</param>
        public static void UpdateSessionSettings(SessionDataCombine sessionDataCombineobj)
        {
            // Handles favorites entries stored under the older RECENT or SUGGESTIONS tabs. Find
            // returns only the first match, so if a list holds more than one favorites entry per
            // tab, only the first one is handled.
            SessionData favObjInRecent = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_Favorite && x.TabName == TabName.RECENT);
            SessionData favObjInCa = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_Favorite && x.TabName == TabName.SUGGESTIONS);

            // Checked before the entries below are moved, because it depends on their old TabName.
            // For example, a user who last had RECENT selected with a shown favorites entry there
            // is switched to FAVORITES, so they do not land on a tab that is about to lose that
            // section.
            if ((sessionDataCombineobj.SelectedTab == TabName.RECENT &&
                        favObjInRecent != null && favObjInRecent.ShowSmartTab) ||
                        (sessionDataCombineobj.SelectedTab == TabName.SUGGESTIONS && favObjInCa != null && favObjInCa.ShowSmartTab)
               )
            {
                sessionDataCombineobj.SelectedTab = TabName.FAVORITES;
            }

            if (favObjInRecent != null)
            {
                // The favorites entry is dropped from RECENT entirely rather than moved. Removing
                // it first keeps it from being counted in the search below. If no other shown
                // entry is left on RECENT, the Recent feature entry is made visible so the tab
                // still shows something.
                sessionDataCombineobj.SessionDataList.Remove(favObjInRecent);
                SessionData searchInSearch = sessionDataCombineobj.SessionDataList.Find(x => ((x.TabName == TabName.RECENT)
                                                                                        && x.ShowSmartTab));
                if (searchInSearch == null)
                {
                    SessionData favOrEventInRecent = sessionDataCombineobj.SessionDataList.Find(x => (x.SmartTab == Constants.Feature_Recent));
                    if (favOrEventInRecent != null)
                        favOrEventInRecent.ShowSmartTab = true;
                }
            }

            if (favObjInCa != null)
            {
                // Unlike the RECENT case, the entry is kept, retagged to FAVORITES and forced
                // visible. Changing TabName before the search means it no longer counts as a shown
                // SUGGESTIONS entry.
                favObjInCa.TabName = TabName.FAVORITES;
                favObjInCa.ShowSmartTab = true;
                SessionData searchInRecent = sessionDataCombineobj.SessionDataList.Find(x => ((x.TabName == TabName.SUGGESTIONS)
                                                                                        && x.ShowSmartTab));
                // No shown entry is left on SUGGESTIONS, so the OngoingTraining feature entry is
                // made visible as the tab's fallback content.
                if (searchInRecent == null)
                {
                    SessionData favOrEventInCA = sessionDataCombineobj.SessionDataList.Find(x => (x.SmartTab == Constants.Feature_OngoingTraining));
                    if (favOrEventInCA != null)
                        favOrEventInCA.ShowSmartTab = true;
                }
            }
        }

        /// <summary>
        /// Update Contextual Tab Advisor Session Settings
        /// </summary>
        /// <param name="sessionDataCombineobj">Session Data Combine object</param>
        public static void UpdateContextualTabSettings(SessionDataCombine sessionDataCombineobj)
        {
            /*This section updates the the following setting
              Migration from Previous Version
                  1.If contextualAdvice tab move to Advice.
             */
            SessionData contextualAdviceObj = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_ContextualAdvices);
            // Only the first entry with the contextual advice feature id is examined. Nothing
            // happens when the list has none or when that entry is already on ADVICE, so running
            // this twice on the same data changes nothing the second time.
            if (contextualAdviceObj != null)
            {
                if (contextualAdviceObj.TabName != TabName.ADVICE)
                {
                    contextualAdviceObj.TabName = TabName.ADVICE;
                    contextualAdviceObj.ShowSmartTab = true;
                    // After the entry leaves RECENT, the RECENT tab is checked for any remaining
                    // shown entry. If none is left, the entry with the Recent feature id is shown.
                    SessionData firstOpenTab = sessionDataCombineobj.SessionDataList.Find(x => ((x.TabName == TabName.RECENT)
                                                                                        && x.ShowSmartTab));
                    if (firstOpenTab == null)
                    {
                        SessionData ongoingTraining = sessionDataCombineobj.SessionDataList.Find(x => (x.SmartTab == Constants.Feature_Recent));
                        if (ongoingTraining != null)
                            ongoingTraining.ShowSmartTab = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fetch Session Setting from Database and Create an obejct
        /// </summary>
        /// <returns>Session Data Combine object</returns> 
        public static SessionDataCombine FetchSettings()
        {
            // All three are filled by the database call below. versionNumber decides which upgrade
            // steps run, and selectedTime is read but not used further in this method.
            string userId = string.Empty;
            string versionNumber = string.Empty;
            DateTime? selectedTime;

            // This empty object is replaced on every path below, either by defaults or by the
            // deserialized stored settings.
            SessionDataCombine sessionDataCombineobj = new SessionDataCombine();
            sessionDataCombineobj.SessionDataList = new List<SessionData>();

            try
            {

                // When no user info is available, an empty user id is passed to the settings
                // lookup.
                if ((UserDetails != null) && !String.IsNullOrEmpty(UserDetails.UserId.ToString()))
                {
                    userId = UserDetails.UserId.ToString();
                }
                else
                {
                    userId = String.Empty;
                }

                // The raw text is kept in the static field as well, because a second
                // deserialization further down needs the exact stored form.
                settingstring = UserSettingsDatabase.GetUserSettings(userId, out versionNumber, out selectedTime);


                // The literal "NA" and an empty result both mean nothing is stored. This path goes
                // through GetDefaultSettingsObject, which also resets sessionDataUploadObj and
                // diffjsonstring, so no version diff is computed.
                if (settingstring.Equals("NA") || String.IsNullOrEmpty(settingstring))
                {

                    sessionDataCombineobj = GetDefaultSettingsObject();
                }
                else
                {
                    // Stored properties with no matching member on the typed classes are dropped
                    // during this typed deserialization. The untyped copy made later is what still
                    // carries them.
                    sessionDataCombineobj = JsonConvert.DeserializeObject<SessionDataCombine>(settingstring);

                    // Entries without a feature id are discarded. None of the Find lookups below
                    // could match them anyway.
                    sessionDataCombineobj.SessionDataList = sessionDataCombineobj.SessionDataList.Where(x => x.SmartTab != null).ToList();

                    // An empty version marks the oldest stored format. Only it gets the favorites
                    // relocation.
                    if (String.IsNullOrEmpty(versionNumber))
                    {
                        UpdateSessionSettings(sessionDataCombineobj);
                    }
                    // Both an empty version and "1.0" get the contextual advice relocation. For
                    // example, "1.0" skips UpdateSessionSettings but still runs this step.
                    if (String.IsNullOrEmpty(versionNumber) || versionNumber == "1.0")
                    {
                        UpdateContextualTabSettings(sessionDataCombineobj);
                    }
                    if (!String.IsNullOrEmpty(versionNumber) && Convert.ToDouble(versionNumber) < Convert.ToDouble(CASessionInformation.CurentSettingsVersion))
                    {
                        SessionData recentObj = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_Recent);
                        // The Contains checks keep the additions from duplicating types already
                        // present. Adding a type here does not add a sort key. The
                        // IntializeSortValue call in the next block rebuilds Recent's map with
                        // those types included, so the order of these blocks matters.
                        if (!recentObj.ContentList.Contains(ContentType.YAMMER_FEED))
                        {
                            recentObj.ContentList.Add(ContentType.YAMMER_FEED);
                        }
                        if (!recentObj.ContentList.Contains(ContentType.YAMMER_GROUP))
                        {
                            recentObj.ContentList.Add(ContentType.YAMMER_GROUP);
                        }
                    }

                    // Replaces, rather than merges, the per-type sort maps of the Recent, search
                    // results and favorites entries, so user-chosen per-type sorting on those
                    // three is reset.
                    if (!String.IsNullOrEmpty(versionNumber) && Convert.ToDouble(versionNumber) < Convert.ToDouble(CASessionInformation.CurentSettingsVersion))
                    {
                        IntializeSortValue(sessionDataCombineobj);
                    }
                    // Search results gain EVENT and STATE if missing. IntializeSortValue has
                    // already put both into that entry's sort map.
                    if (!String.IsNullOrEmpty(versionNumber) && Convert.ToDouble(versionNumber) < Convert.ToDouble(CASessionInformation.CurentSettingsVersion))
                    {
                        SessionData searchObj = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_SearchResults);
                        if (!searchObj.ContentList.Contains(ContentType.EVENT))
                        {
                            searchObj.ContentList.Add(ContentType.EVENT);
                        }
                        if (!searchObj.ContentList.Contains(ContentType.STATE))
                        {
                            searchObj.ContentList.Add(ContentType.STATE);
                        }
                    }
                     if (!String.IsNullOrEmpty(versionNumber) && Convert.ToDouble(versionNumber) < Convert.ToDouble(CASessionInformation.CurentSettingsVersion)) {
                        SessionData recommendedbyOthersObj = new SessionData();
                        recommendedbyOthersObj.SmartTab = Constants.Feature_RecommendedByOthers;
                        recommendedbyOthersObj.Sort = SortType.RECENTLY_ADDED;
                        // Eight content types are listed here. The default entry built in
                        // GetDefaultSettings also carries the conversation and meeting types,
                        // which this upgraded entry does not get.
                        recommendedbyOthersObj.ContentList = new List<ContentType>() { ContentType.Training, ContentType.BY, ContentType.BY_GROUP, ContentType.STATE,
                             ContentType.EVENT,ContentType.COMMUNITY, ContentType.YAMMER_FEED, ContentType.YAMMER_GROUP };
                        recommendedbyOthersObj.ShowSmartTab = true;
                        recommendedbyOthersObj.Category = null;
                        recommendedbyOthersObj.Date = null;
                        recommendedbyOthersObj.TabName = TabName.SUGGESTIONS;
                        recommendedbyOthersObj.SortValue = new Dictionary<ContentType, SortType>()
												{
												    { ContentType.BY , SortType.RECENTLY_ADDED  },
                                                     { ContentType.Training , SortType.RECENTLY_ADDED },
													 { ContentType.BY_GROUP , SortType.RECENTLY_ADDED },
													 { ContentType.COMMUNITY , SortType.RECENTLY_ADDED },
													 { ContentType.STATE , SortType.RECENTLY_ADDED },
													 { ContentType.EVENT , SortType.EARLIEST_FIRST },
													 { ContentType.YAMMER_FEED , SortType.OLDEST },
													 { ContentType.YAMMER_GROUP ,SortType.RECENTLY_ADDED}
												};

                        // Added only when absent, so an existing entry keeps the user's settings.
                        // A new entry goes to the end of the list, past the stored entries, so its
                        // diff slot ends up null.
                        if (!sessionDataCombineobj.SessionDataList.Exists(x => x.SmartTab == Constants.Feature_RecommendedByOthers))
                            sessionDataCombineobj.SessionDataList.Add(recommendedbyOthersObj);
                        // The favorites entry is forced visible on FAVORITES whatever was stored,
                        // and it gets a fresh sub-type sort map. COLLECTION items are sorted
                        // alphabetically and the other sub-types by recently added.
                        SessionData favoriteobj = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_Favorite);
                        favoriteobj.ShowSmartTab = true;
                        favoriteobj.TabName = TabName.FAVORITES;
                        favoriteobj.SortValueForSub = new Dictionary<ContentSubType, SortType>() {
                            {ContentSubType.COURSE, SortType.RECENTLY_ADDED },
                            {ContentSubType.TUTORIAL,SortType.RECENTLY_ADDED},
                            {ContentSubType.CMCOLLECTION,SortType.ALPHABETICAL},
                            {ContentSubType.LESSON,SortType.RECENTLY_ADDED }
                        };
                        // These three suggestion-style entries are moved to SUGGESTIONS regardless
                        // of the tab they were stored under.
                        SessionData OngoingTraining = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_OngoingTraining);
                        OngoingTraining.TabName = TabName.SUGGESTIONS;
                        SessionData suggestions = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_Suggestions);
                        suggestions.TabName = TabName.SUGGESTIONS;
                        SessionData contextualsuggestions = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_ContextualSuggestions);
                        contextualsuggestions.TabName = TabName.SUGGESTIONS;
                        // Only a shown contextual-advice entry is matched here, so stored settings
                        // holding only hidden ones are left as they are.
                        SessionData contextualAdvices = sessionDataCombineobj.SessionDataList.Find(x => (x.ShowSmartTab && x.SmartTab == Constants.Feature_ContextualAdvices));
                        if (contextualAdvices != null)
                            contextualAdvices.TabName = TabName.ADVICE;
                    }
                    // Search results gain the conversation and meeting types. Their sort keys were
                    // already included by IntializeSortValue above.
                    if (!String.IsNullOrEmpty(versionNumber) && Convert.ToDouble(versionNumber) < Convert.ToDouble(CASessionInformation.CurentSettingsVersion))
                    {
                        SessionData searchObj = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_SearchResults);
                        if (!searchObj.ContentList.Contains(ContentType.TEAMS_CONVERSATION))
                        {
                            searchObj.ContentList.Add(ContentType.TEAMS_CONVERSATION);
                        }
                        if (!searchObj.ContentList.Contains(ContentType.TEAMS_MEETING))
                        {
                            searchObj.ContentList.Add(ContentType.TEAMS_MEETING);
                        }
                    }
                    
                    
                    // TryParse leaves 0 when the version is empty or unparsable, so this check
                    // also runs for the empty-version case the earlier blocks skip. For example, a
                    // stored "1.5" parses to 1.5 and resets zoom to 100, while "2.0" keeps the
                    // stored zoom.
                    double tabversion = 0;
                    double.TryParse(versionNumber, out tabversion);
                    if (tabversion < 2)
                    {
                        sessionDataCombineobj.Zoom_Level = Constants.ZoomValue100;
                    }

                    // Repairs sort values that do not name a SortType member, such as a stored
                    // number the enum no longer defines.
                    foreach (SessionData sessioData in sessionDataCombineobj.SessionDataList)
                    {
                        // Events falls back to EARLIEST_FIRST and every other entry to
                        // RECENTLY_ADDED, matching the defaults. The first branch only changes
                        // non-Events entries, so the two checks never both fire for one entry.
                        if (!Enum.IsDefined(typeof(SortType), sessioData.Sort) && sessioData.SmartTab != Constants.Feature_Events)
                        {
                            sessioData.Sort = SortType.RECENTLY_ADDED;
                        }
                        if (!Enum.IsDefined(typeof(SortType), sessioData.Sort) && sessioData.SmartTab == Constants.Feature_Events)
                        {
                            sessioData.Sort = SortType.EARLIEST_FIRST;
                        }
                    }
                    // Deserializes the same raw text a second time, untouched by filtering or
                    // upgrades, to give FetchTheVersionDiffSettings the stored form of each entry.
                    sessionDataUploadObj = JsonConvert.DeserializeObject<SessionDataUpload>(settingstring);
                    // Sized to the upgraded list, which can be longer than the stored one. It must
                    // be allocated before the diff call, because that method writes slots by
                    // index. All slots start null.
                    diffjsonstring = new string[sessionDataCombineobj.SessionDataList.Count];
                    // Must run after every upgrade step, because it compares the final typed
                    // entries with the stored ones.
                    FetchTheVersionDiffSettings(sessionDataCombineobj);
                }
            }
            catch (Exception ex)
            {
                // Any failure in reading, parsing or upgrading discards the partly upgraded data.
                // The default object also rebuilds sessionDataUploadObj and diffjsonstring, so the
                // static state matches the returned settings.
                Logger.Error("Error in Fetching User Settings", ex);
                sessionDataCombineobj = GetDefaultSettingsObject();

            }

            return sessionDataCombineobj;
        }
        /// <summary>
        /// Get default session object
        /// </summary>
        /// <returns>Session DataCombine object</returns> 
        public static SessionDataCombine GetDefaultSettingsObject()
        {
            // Returned as it is only if an exception escapes GetDefaultSettings before the
            // assignment below.
            SessionDataCombine sessionDataCombineobj = new SessionDataCombine();
            sessionDataCombineobj.SessionDataList = new List<SessionData>();
            try
            {
                sessionDataCombineobj = GetDefaultSettings();
                // The list copy holds references to the same default entry instances, so the
                // upload view and the typed view describe identical data.
                sessionDataUploadObj.SessionDataList = new List<object>(sessionDataCombineobj.SessionDataList);
                // One null slot per default entry. Default settings never carry a version diff.
                diffjsonstring = new string[sessionDataCombineobj.SessionDataList.Count];
                for (int i = 0; i < sessionDataCombineobj.SessionDataList.Count; i++)
                {
                    diffjsonstring[i] = null;
                }

                // Clears the search text and expanded content types, overriding the Training and
                // COURSE values GetDefaultSettings just set. A reset therefore opens with nothing
                // expanded, while direct callers of GetDefaultSettings get those expansions.
                sessionDataCombineobj.searchstr = "";
                sessionDataCombineobj.ExpandContentType_Recent = null;
                sessionDataCombineobj.ExpandContentType_Search = null;
                sessionDataCombineobj.ExpandContentType_Favorite = null;
                sessionDataCombineobj.ExpandSubContentType_Favorite = null;
                // The same cleared values are mirrored into the upload object so both views agree.
                sessionDataUploadObj.searchstr = sessionDataCombineobj.searchstr;
                sessionDataUploadObj.ExpandContentType_Recent = sessionDataCombineobj.ExpandContentType_Recent;
                sessionDataUploadObj.ExpandContentType_Search = sessionDataCombineobj.ExpandContentType_Search;
                sessionDataUploadObj.ExpandContentType_Favorite = sessionDataCombineobj.ExpandContentType_Favorite;
                sessionDataUploadObj.ExpandSubContentType_Favorite = sessionDataCombineobj.ExpandSubContentType_Favorite;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in GetDefaultSettingsObject", ex);
            }
            return sessionDataCombineobj;
        }

        /// <summary>
        /// Get Session DataCombine Object with default settings
        /// </summary>
        /// <returns>Session DataCombine Object</returns>
        public static SessionDataCombine GetDefaultSettings()
        {
            // Builds the fixed default list: fifteen entries in a set order, each a separate
            // instance. The expanded types and the RECENT selected tab are assigned before the
            // try, so they survive a failure while the entries are built.
            SessionDataCombine sessionDataCombineobj = new SessionDataCombine();
            SessionData sessionData = new SessionData();
            sessionDataCombineobj.SessionDataList = new List<SessionData>();
            sessionDataCombineobj.ExpandContentType_Recent = ContentType.Training.ToString();
            sessionDataCombineobj.ExpandContentType_Search = ContentType.Training.ToString();
            sessionDataCombineobj.ExpandContentType_Favorite = ContentType.Training.ToString();
            sessionDataCombineobj.ExpandSubContentType_Favorite = ContentSubType.COURSE.ToString();
            sessionDataCombineobj.SelectedTab = TabName.RECENT;
            // Any exception while adding entries is logged, and the object is returned with the
            // entries added so far.
            try
            {
                sessionDataCombineobj.Zoom_Level = Constants.ZoomValue100;
                // Each entry pairs a ContentList with a SortValue map keyed by the same types, and
                // a main Sort used as the entry's overall order. Recent is shown by default, and
                // its feed type sorts OLDEST.
                sessionData.SmartTab = Constants.Feature_Recent;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                sessionData.ContentList = new List<ContentType> { ContentType.Training, ContentType.BY, ContentType.BY_GROUP, ContentType.COMMUNITY, ContentType.YAMMER_FEED, ContentType.YAMMER_GROUP };
                sessionData.ShowSmartTab = true;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.TabName = TabName.RECENT;
               
                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        {ContentType.BY , SortType.RECENTLY_ADDED },
                         {ContentType.Training , SortType.RECENTLY_ADDED },
                            {ContentType.BY_GROUP , SortType.RECENTLY_ADDED },
                            {ContentType.COMMUNITY , SortType.RECENTLY_ADDED },
                            {ContentType.YAMMER_FEED , SortType.OLDEST },
                            {ContentType.YAMMER_GROUP , SortType.RECENTLY_ADDED }
                        };
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                // A new instance is created before each entry is filled. Reusing the old one would
                // add the same object repeatedly and leave every slot holding the last values set.
                sessionData = new SessionData();
                sessionData.SmartTab = Constants.Feature_SearchResults;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                // Search results start hidden, and every one of their ten content types is sorted
                // alphabetically.
                sessionData.ContentList = new List<ContentType> { ContentType.Training, ContentType.BY, ContentType.BY_GROUP, ContentType.FAVORITE, ContentType.YAMMER_FEED, ContentType.YAMMER_GROUP, ContentType.EVENT, ContentType.STATE, ContentType.TEAMS_CONVERSATION, ContentType.TEAMS_MEETING };
                sessionData.ShowSmartTab = false;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.TabName = TabName.RECENT;

                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.Training , SortType.ALPHABETICAL },
                        {ContentType.BY , SortType.ALPHABETICAL },
                            {ContentType.BY_GROUP , SortType.ALPHABETICAL },
                            {ContentType.FAVORITE , SortType.ALPHABETICAL },
                            {ContentType.YAMMER_FEED , SortType.ALPHABETICAL},
                            {ContentType.YAMMER_GROUP , SortType.ALPHABETICAL },
                            {ContentType.EVENT , SortType.ALPHABETICAL},
                             {ContentType.STATE , SortType.ALPHABETICAL },
                             {ContentType.TEAMS_CONVERSATION , SortType.ALPHABETICAL },
                             {ContentType.TEAMS_MEETING , SortType.ALPHABETICAL }
                        };
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                sessionData = new SessionData();
                sessionData.SmartTab = Constants.Feature_QuickStarts;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                sessionData.ContentList = new List<ContentType> { ContentType.Training };
                sessionData.ShowSmartTab = false;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.Training , SortType.RECENTLY_ADDED },
                    };
                sessionData.TabName = TabName.RECENT;
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                sessionData = new SessionData();
                // Events is the only default entry whose main Sort is EARLIEST_FIRST, and that is
                // the value the repair loop in FetchSettings restores for it.
                sessionData.SmartTab = Constants.Feature_Events;
                sessionData.Sort = SortType.EARLIEST_FIRST;
                sessionData.ContentList = new List<ContentType> { ContentType.EVENT };
                sessionData.ShowSmartTab = false;
                // The six category labels are fixed literals, and Date is the literal "NA". Every
                // other default entry leaves both null.
                sessionData.Category = new List<string> { "Untagged Items", "Bentley Event", "Virtual Learning Conference", "Industry Event", "Seminar", "Webinar" };
                sessionData.Date = "NA";
                sessionData.TabName = TabName.RECENT;
                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.EVENT , SortType.EARLIEST_FIRST },
                    };
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                sessionData = new SessionData();
                sessionData.SmartTab = Constants.Feature_NewsAndAnnouncements;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                sessionData.ContentList = new List<ContentType> { ContentType.STATE };
                sessionData.ShowSmartTab = false;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.TabName = TabName.RECENT;
                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.STATE , SortType.RECENTLY_ADDED },
                    };
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                sessionData = new SessionData();
                // First of two entries with the contextual advice feature id. This one is hidden
                // on RECENT, while the one added last is shown on ADVICE. A Find by feature id
                // alone returns this first one.
                sessionData.SmartTab = Constants.Feature_ContextualAdvices;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                sessionData.ContentList = new List<ContentType> { ContentType.Training, ContentType.FAVORITE };
                sessionData.ShowSmartTab = false;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.TabName = TabName.RECENT;
                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.Training , SortType.RECENTLY_ADDED },
                        { ContentType.FAVORITE , SortType.RECENTLY_ADDED }
                        
                    };
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                 sessionData = new SessionData();
                sessionData.SmartTab = Constants.Feature_UserData;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                sessionData.ContentList = new List<ContentType> { ContentType.YAMMER_FEED };
                sessionData.ShowSmartTab = false;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.TabName = TabName.RECENT;
                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.YAMMER_FEED , SortType.RECENTLY_ADDED }
                        
                    };
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                sessionData = new SessionData();
                sessionData.SmartTab = Constants.Feature_YammerData;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                sessionData.ContentList = new List<ContentType> { ContentType.YAMMER_GROUP };
                sessionData.ShowSmartTab = false;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.TabName = TabName.RECENT;
                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.YAMMER_GROUP , SortType.RECENTLY_ADDED }
                    };
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                // Suggestions is hidden by default and sorted alphabetically as a whole, unlike
                // the neighbouring entries.
                sessionData = new SessionData();
                sessionData.SmartTab = Constants.Feature_Suggestions;
                sessionData.Sort = SortType.ALPHABETICAL;
                sessionData.ContentList = new List<ContentType> { ContentType.Training };
                sessionData.ShowSmartTab = false;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.TabName = TabName.SUGGESTIONS;
                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.Training, SortType.ALPHABETICAL }
                        
                    };
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                // Shown by default. UpdateSessionSettings makes this feature visible when the
                // SUGGESTIONS tab would otherwise have no shown entry.
                sessionData = new SessionData();
                sessionData.SmartTab = Constants.Feature_OngoingTraining;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                sessionData.ContentList = new List<ContentType> { ContentType.Training, ContentType.YAMMER_FEED };
                sessionData.ShowSmartTab = true;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.TabName = TabName.SUGGESTIONS;
                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.Training , SortType.RECENTLY_ADDED },
                        { ContentType.YAMMER_FEED , SortType.RECENTLY_ADDED }
                    };
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                // The default recommended entry carries ten content types, including the
                // conversation and meeting types. EVENT sorts earliest first and the feed type
                // oldest.
                sessionData = new SessionData();
                sessionData.SmartTab = Constants.Feature_RecommendedByOthers;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                sessionData.ContentList = new List<ContentType> { ContentType.Training, ContentType.BY, ContentType.BY_GROUP, ContentType.COMMUNITY,
                                                                  ContentType.STATE,ContentType.EVENT,ContentType.YAMMER_FEED,
                                                                  ContentType.YAMMER_GROUP,ContentType.TEAMS_CONVERSATION,ContentType.TEAMS_MEETING};
                sessionData.ShowSmartTab = true;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.TabName = TabName.SUGGESTIONS;
                sessionData.SortValue = new Dictionary<ContentType, SortType>()
                {
                    { ContentType.BY , SortType.RECENTLY_ADDED  },
                        { ContentType.Training , SortType.RECENTLY_ADDED },
                        { ContentType.BY_GROUP , SortType.RECENTLY_ADDED },
                        { ContentType.COMMUNITY,SortType.RECENTLY_ADDED },
                        { ContentType.STATE,SortType.RECENTLY_ADDED },
                        { ContentType.EVENT , SortType.EARLIEST_FIRST },
                        { ContentType.YAMMER_FEED,SortType.OLDEST},
                        { ContentType.YAMMER_GROUP , SortType.RECENTLY_ADDED  },
                        { ContentType.TEAMS_CONVERSATION,SortType.RECENTLY_ADDED},
                        { ContentType.TEAMS_MEETING ,SortType.RECENTLY_ADDED}
                };
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                sessionData = new SessionData();
                sessionData.SmartTab = Constants.Feature_ContextualSuggestions;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                sessionData.ContentList = new List<ContentType> { ContentType.Training };
                sessionData.ShowSmartTab = false;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.TabName = TabName.SUGGESTIONS;
                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.Training , SortType.RECENTLY_ADDED }
                        
                    };
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                sessionData = new SessionData();
                // The only default entry with no content list, no tab name and no sort map. Code
                // reading its ContentList gets null, and its TabName keeps the type's default
                // value.
                sessionData.SmartTab = Constants.Feature_ProjectCollaboration;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                sessionData.ContentList = null;
                sessionData.ShowSmartTab = true;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionDataCombineobj.SessionDataList.Add(sessionData);

                // Favorites lives on its own tab. Its FAVORITE type sorts by MY_SELECTIONS, and it
                // is the only default entry with a sub-type sort map.
                sessionData = new SessionData();
                sessionData.SmartTab = Constants.Feature_Favorite;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                sessionData.ContentList = new List<ContentType> { ContentType.Training, ContentType.BY, ContentType.EVENT, ContentType.STATE, ContentType.COMMUNITY, ContentType.BY_GROUP, ContentType.FAVORITE, ContentType.YAMMER_FEED, ContentType.YAMMER_GROUP, ContentType.TEAMS_CONVERSATION,ContentType.TEAMS_MEETING};
                sessionData.ShowSmartTab = true;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.TabName = TabName.FAVORITES;
                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.Training , SortType.RECENTLY_ADDED },
                        { ContentType.BY , SortType.RECENTLY_ADDED },
                        { ContentType.EVENT , SortType.RECENTLY_ADDED },
                        { ContentType.STATE , SortType.RECENTLY_ADDED },
                            { ContentType.COMMUNITY , SortType.RECENTLY_ADDED },
                            { ContentType.BY_GROUP , SortType.RECENTLY_ADDED },
                            { ContentType.FAVORITE , SortType.MY_SELECTIONS },
                            { ContentType.YAMMER_FEED , SortType.OLDEST },
                            { ContentType.YAMMER_GROUP , SortType.RECENTLY_ADDED },
                            { ContentType.TEAMS_CONVERSATION , SortType.RECENTLY_ADDED },
                            { ContentType.TEAMS_MEETING , SortType.RECENTLY_ADDED }
                        
                    };

                sessionData.SortValueForSub =  new Dictionary<ContentSubType, SortType>() {
                        { ContentSubType.COURSE , SortType.RECENTLY_ADDED },
                        { ContentSubType.TUTORIAL , SortType.RECENTLY_ADDED },
                        { ContentSubType.CMCOLLECTION , SortType.ALPHABETICAL },
                        { ContentSubType.LESSON , SortType.RECENTLY_ADDED },
                    };
                sessionDataCombineobj.SessionDataList.Add(sessionData);
                // Second contextual advice entry, shown on the ADVICE tab. The ShowSmartTab filter
                // in FetchSettings selects this one rather than the hidden first one.
                sessionData = new SessionData();
                sessionData.SmartTab = Constants.Feature_ContextualAdvices;
                sessionData.Sort = SortType.RECENTLY_ADDED;
                sessionData.ContentList = new List<ContentType> { ContentType.Training, ContentType.BY, ContentType.EVENT,
                                                                  ContentType.STATE,ContentType.COMMUNITY,ContentType.BY_GROUP,
                                                                  ContentType.FAVORITE,ContentType.YAMMER_FEED,ContentType.YAMMER_GROUP};
                sessionData.ShowSmartTab = true;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.TabName = TabName.ADVICE;
                sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.Training , SortType.RECENTLY_ADDED },
                        { ContentType.BY , SortType.RECENTLY_ADDED },
                        { ContentType.EVENT , SortType.RECENTLY_ADDED },
                        { ContentType.STATE , SortType.RECENTLY_ADDED },
                        { ContentType.COMMUNITY , SortType.RECENTLY_ADDED },
                        { ContentType.BY_GROUP , SortType.RECENTLY_ADDED },
                        { ContentType.FAVORITE , SortType.RECENTLY_ADDED },
                        { ContentType.YAMMER_FEED , SortType.RECENTLY_ADDED },
                        { ContentType.YAMMER_GROUP , SortType.RECENTLY_ADDED }
                   
                    };
                sessionDataCombineobj.SessionDataList.Add(sessionData);

            }
            catch (Exception ex)
            {
                // The failure is logged only. The caller receives the partly filled list without
                // knowing the build failed.
                Logger.Error("Error in Set Default Settings", ex);
            }
            return sessionDataCombineobj;
        }
       
        /// <summary>
        /// Add Offline Viewing Tab if Tab is not exist
        /// </summary>
        /// <returns>SessionData</returns>
        private static SessionData GetOfflineViewingDefaultSettings()
        {
            // Builds a single visible entry for the OFFLINE_VIEWING tab with only training
            // content, sorted recently added. It is not part of the GetDefaultSettings list, so a
            // caller has to add it.
            SessionData sessionData = new SessionData();
            sessionData.SmartTab = Constants.Feature_OfflineViewing;
            sessionData.Sort = SortType.RECENTLY_ADDED;
            sessionData.ContentList = new List<ContentType> { ContentType.Training };
            sessionData.ShowSmartTab = true;
            sessionData.Category = null;
            sessionData.Date = null;
            sessionData.TabName = TabName.OFFLINE_VIEWING;
            sessionData.SortValue = new Dictionary<ContentType, SortType>() {
                        { ContentType.Training , SortType.RECENTLY_ADDED }
                };
            return sessionData;
        }


        /// <summary>
        /// For each typed entry, records stored properties it no longer carries. Entry i is
        /// serialized and paired by position with entry i of sessionDataUploadObj. When their JSON
        /// texts differ and the stored side has keys, keys found only in the stored entry, ignoring
        /// case, are copied with their values into diffjsonstring[i]. Otherwise the slot is null.
        /// diffjsonstring must already hold at least as many slots as the typed list.
        /// </summary>
        public static void FetchTheVersionDiffSettings(SessionDataCombine sessionDataCombineobj)
        {

            try
            {
                for (int i = 0; i < sessionDataCombineobj.SessionDataList.Count; i++)
                {
                    // Round-tripping through JSON turns the typed entry into a key/value map whose
                    // keys are the current property names.
                    var json = JsonConvert.SerializeObject(sessionDataCombineobj.SessionDataList[i]);
                    Dictionary<string, object> z1 = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
                    string r1 = string.Empty;
                    // The stored list is used as a List<object>, and any other runtime type
                    // throws, which the catch below logs. Positions past the stored count leave r1
                    // empty, so there is no stored counterpart and the slot ends null.
                    if (i < ((List<Object>)(sessionDataUploadObj.SessionDataList)).Count())
                        r1 = JsonConvert.SerializeObject(((List<Object>)(sessionDataUploadObj.SessionDataList))[i]);
                    // Dynamic values let nested JSON and plain values from the stored entry be
                    // assigned straight into the JObject below.
                    Dictionary<string, dynamic> z2 = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(r1);
                    int iskeydiff = 0;
                    // A case-insensitive match of the whole text short-circuits to null. Entries
                    // whose values differ but whose keys match pass this test, yet yield no extra
                    // keys, so their slot is also null.
                    if (!json.ToLower().Equals(r1.ToLower()) && (z2 != null && z2.Count > 0))
                    {
                        // Only keys missing from the current entry count. For example, a stored
                        // {"SmartTab":"X","Legacy":3} against a current {"SmartTab":"X","Sort":0}
                        // yields {"Legacy":3}, while the current-only Sort and any changed shared
                        // values are ignored.
                        IEnumerable<string> differentKeys = z2.Keys.Except(z1.Keys, StringComparer.OrdinalIgnoreCase);
                        JObject o1 = new JObject();

                        foreach (string property in differentKeys)
                        {
                            o1[property] = z2[property];
                            iskeydiff = 1;
                        }
                        // A slot is written only when at least one stored-only key was copied, so
                        // an empty JObject is never stored.
                        if (iskeydiff == 1)
                        {
                            diffjsonstring[i] = JsonConvert.SerializeObject(o1);
                        }
                        else
                        {
                            diffjsonstring[i] = null;
                        }
                    }
                    else
                    {
                        diffjsonstring[i] = null;
                    }
                }

            }
            catch (Exception ex)
            {
                // After a failure, slots written before the error keep their values and the
                // remaining slots keep what they held, which is null after a fresh allocation.
                Logger.Error("Error in Fetching Version Difference Settings", ex);
            }


        }


        /// <summary>
        /// Initializes Sort Value for its content type
        /// </summary>
        /// <returns>Void</returns>
        public static void IntializeSortValue(SessionDataCombine sessionDataCombineObj)
        {
            // Overwrites the whole per-type sort maps of the Recent, search results and favorites
            // entries with fixed maps. Each Find result is dereferenced directly, so a list
            // without one of these features throws back to the caller, and FetchSettings catches
            // that and falls back to defaults.
            SessionData recentObj = sessionDataCombineObj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_Recent);

            recentObj.SortValue = new Dictionary<ContentType, SortType>() {
                        {ContentType.BY , SortType.RECENTLY_ADDED},
                        {ContentType.Training , SortType.RECENTLY_ADDED },
                            {ContentType.BY_GROUP , SortType.RECENTLY_ADDED },
                            {ContentType.COMMUNITY , SortType.RECENTLY_ADDED },
                            {ContentType.YAMMER_FEED , SortType.OLDEST },
                            {ContentType.YAMMER_GROUP , SortType.RECENTLY_ADDED }
                        };

            // The search map sets all ten content types to alphabetical, the same as the search
            // entry built in GetDefaultSettings.
            SessionData SearchObj = sessionDataCombineObj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_SearchResults);

            SearchObj.SortValue = new Dictionary<ContentType, SortType>() {
                        {ContentType.Training , SortType.ALPHABETICAL},
                        {ContentType.BY , SortType.ALPHABETICAL},
                            {ContentType.BY_GROUP , SortType.ALPHABETICAL },
                            {ContentType.FAVORITE , SortType.ALPHABETICAL },
                            {ContentType.YAMMER_FEED , SortType.ALPHABETICAL },
                            {ContentType.YAMMER_GROUP , SortType.ALPHABETICAL },
                            {ContentType.EVENT , SortType.ALPHABETICAL },
                            {ContentType.STATE , SortType.ALPHABETICAL },
                            {ContentType.TEAMS_CONVERSATION , SortType.ALPHABETICAL },
                            {ContentType.TEAMS_MEETING , SortType.ALPHABETICAL }
                        };

            // The favorites map keeps MY_SELECTIONS for FAVORITE and OLDEST for the feed type, as
            // in the default favorites entry.
            SessionData FavouriteObj = sessionDataCombineObj.SessionDataList.Find(x => x.SmartTab == Constants.Feature_Favorite);

            FavouriteObj.SortValue = new Dictionary<ContentType, SortType>() {
                        {ContentType.Training , SortType.RECENTLY_ADDED },
                        {ContentType.BY , SortType.RECENTLY_ADDED},
                            {ContentType.EVENT , SortType.RECENTLY_ADDED },
                            {ContentType.STATE , SortType.RECENTLY_ADDED },
                            {ContentType.COMMUNITY , SortType.RECENTLY_ADDED },
                            {ContentType.BY_GROUP , SortType.RECENTLY_ADDED },
                            {ContentType.FAVORITE , SortType.MY_SELECTIONS },
                            {ContentType.YAMMER_FEED , SortType.OLDEST },
                            {ContentType.YAMMER_GROUP , SortType.RECENTLY_ADDED },
                            {ContentType.TEAMS_CONVERSATION , SortType.RECENTLY_ADDED },
                            {ContentType.TEAMS_MEETING , SortType.ALPHABETICAL }
                        };
        }
    }
}
