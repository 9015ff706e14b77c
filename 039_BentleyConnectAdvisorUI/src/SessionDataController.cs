/*
 * Builds the list of smart-tab settings the UI starts from, either from the JSON saved for the
 * current user or, when nothing is saved, from a hard-coded default set. FetchSettings reads the
 * saved string, adjusts the typed copy of each entry and then calls FetchTheVersionDiffSettings.
 * That call compares the typed entries with a raw copy of the same JSON and keeps any properties
 * the typed class cannot hold. The results live in static fields (settingstring,
 * sessionDataUploadObj, diffjsonstring), so FetchSettings must run before anything reads them.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using Bentley.Connect.Advisor.Logging;
using System.Linq;
using Newtonsoft.Json;
using Bentley.Connect.Advisor.UI.Enums;
using Bentley.Connect.Advisor.UI.Properties;
using Bentley.Connect.Client.API;
using Newtonsoft.Json.Linq;

namespace Bentley.Connect.Advisor.UI
{
    public class SessionDataController
    {
        /// <summary>
        /// One smart-tab entry: its name, sort order, content types, optional category and date
        /// filters, the tab group it belongs to, and whether it is the entry shown in that group.
        /// </summary>
        public class SessionData
        {
            public RssReader.SortType Sort;
            public string SmartTab;
            public bool ShowSmartTab;
            public List<string> Category;
            public string Date;
            public TabName TabName;
            public List<ContentType> ContentList = new List<ContentType>();
        }

        /// <summary>
        /// Preferences that apply to the whole application; launching on startup, onboarding,
        /// classic tabs and always-on-top start as true, and the refresh rate starts at the value
        /// from Utilities.
        /// </summary>
        public class SessionCommonData
        {
            public bool UseModernUI;
            public bool AutoRefresh;
            public bool LaunchCAOnStartup = true;
            public bool ShowOnboardingOnStartUp = true;
            public bool UseClassicTabsUI = true;
            public double AutoRefreshRate = Utilities.DEFAULT_AUTOREFRESH_TIMEOUT_RATE;
            public bool AlwaysOnTop = true;
        }

        /// <summary>
        /// Typed form of the whole saved state: search text, window size, position, screen and
        /// state, expanded content types, the selected tab and the smart-tab entries.
        /// </summary>
        public class SessionDataCombine
        {
            public string searchstr;
            public double width;
            public double height;
            public double X;
            public double Y;
            public string screen;
            public WindowState windowState;
            public string ExpandContentType_Recent;
            public string ExpandContentType_Search;
            public string ExpandContentType_Favorite;
            public TabName SelectedTab;
            public List<SessionData> SessionDataList { get; set; }
        }

        /// <summary>
        /// Same shape as SessionDataCombine, but SessionDataList holds plain objects, so each saved
        /// entry keeps every JSON property it had, including ones SessionData has no field for.
        /// </summary>
        public class SessionDataUpload
        {
            public string searchstr;
            public double width;
            public double height;
            public double X;
            public double Y;
            public string screen;
            public WindowState windowState;
            public string ExpandContentType_Recent;
            public string ExpandContentType_Search;
            public string ExpandContentType_Favorite;
            public TabName SelectedTab;
            public List<object> SessionDataList { get; set; }
        }

        /// <summary>
        /// Raw counterpart of the last fetched settings; FetchTheVersionDiffSettings reads its
        /// SessionDataList by index.
        /// </summary>
        public static SessionDataUpload sessionDataUploadObj = new SessionDataUpload();
        /// <summary>
        /// The settings string as returned for the user by the last FetchSettings call.
        /// </summary>
        public static string settingstring;
        /// <summary>
        /// One slot per typed entry; a slot holds JSON of the properties the saved entry had beyond
        /// SessionData's fields, or null when there are none.
        /// </summary>
        public static string[] diffjsonstring;
        public static SessionDataCombine FetchSettings()
        {
            SessionDataCombine sessionDataCombineobj = new SessionDataCombine();
            SessionData tempSessionData = new SessionData();
            sessionDataCombineobj.SessionDataList = new List<SessionData>();
            try
            {
                // Settings are looked up by the current user's ID, so each user has a separate
                // saved state.
                string userID = ConnectAPI.getUserID();
                settingstring = UserSettingsDatabase.GetUserSettings(userID);
                // "NA" or an empty string means nothing has been saved for this user, and the
                // defaults are used.
                if (settingstring.Equals("NA") || String.IsNullOrEmpty(settingstring))
                {
                    //sessions has not beed saved
                    sessionDataCombineobj = SetDefaultSettings();
                    // The upload list is built from the same SessionData objects as the typed
                    // list, so the two hold the same references; with no saved JSON there are no
                    // extra properties, and every diff slot stays null.
                    sessionDataUploadObj.SessionDataList = new List<object>(sessionDataCombineobj.SessionDataList);
                    diffjsonstring = new string[sessionDataCombineobj.SessionDataList.Count()];
                    for (int i= 0; i< sessionDataCombineobj.SessionDataList.Count(); i++)
                    {
                        diffjsonstring[i] = null;
                    }
                    // These overwrite the LEARN values that SetDefaultSettings put in the expand
                    // fields, so a first run starts with empty search text and no expanded content
                    // type.
                    sessionDataCombineobj.searchstr = "";
                    sessionDataCombineobj.ExpandContentType_Recent = null;
                    sessionDataCombineobj.ExpandContentType_Search = null;
                    sessionDataCombineobj.ExpandContentType_Favorite = null;

                    // Only the search text and expand fields are copied to the upload object; its
                    // window size, position and selected tab keep their defaults.
                    sessionDataUploadObj.searchstr = sessionDataCombineobj.searchstr;
                    sessionDataUploadObj.ExpandContentType_Recent = sessionDataCombineobj.ExpandContentType_Recent;
                    sessionDataUploadObj.ExpandContentType_Search = sessionDataCombineobj.ExpandContentType_Search;
                    sessionDataUploadObj.ExpandContentType_Favorite = sessionDataCombineobj.ExpandContentType_Favorite;
                }
                else
                {
                    //Setting has been saved, so deserializing it and assigning it to sessionDataCombineobj
                    sessionDataCombineobj = JsonConvert.DeserializeObject<SessionDataCombine>(settingstring);

                    //below code is to remove additional characters for ticket#CP-7152
                    sessionDataCombineobj.SessionDataList = sessionDataCombineobj.SessionDataList.Where(x => x.SmartTab != null).ToList();

                    //below code is to mimic the 10.18.15 behavior which shows recent instead of search results
                    tempSessionData = sessionDataCombineobj.SessionDataList.Find(x => x.ShowSmartTab == true && x.TabName == TabName.General);
                    // At this point the saved JSON has been parsed, entries with a null SmartTab
                    // have been dropped, and tempSessionData is the General entry marked as shown;
                    // if that is search results, Recent is shown instead.
                    if (tempSessionData.SmartTab.Equals(Resources.Feature_SearchResults))
                    {
                        tempSessionData.ShowSmartTab = false;
                        tempSessionData = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Resources.Feature_Recent);
                        tempSessionData.ShowSmartTab = true;
                    }
                    //CP-7314 To mimic 12.3 behavior which shows Recent instead of search results
                    if (tempSessionData.SmartTab != Resources.Feature_Events && tempSessionData.SmartTab != Resources.Feature_Recent && tempSessionData.SmartTab != Resources.Feature_SearchResults && tempSessionData.SmartTab != Resources.Feature_QuickStarts && tempSessionData.SmartTab != Resources.Feature_NewsAndAnnouncements && tempSessionData.SmartTab != Resources.Feature_ContextualAdvices && tempSessionData.SmartTab != Resources.Feature_ProjectCollaboration && tempSessionData.SmartTab != Resources.Feature_Favorite)
                    {
                        // Reached when the shown entry's name matches none of the eight known
                        // features; Recent is marked as shown, and the entry that failed the check
                        // keeps its own flag.
                        tempSessionData = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Resources.Feature_Recent);
                        tempSessionData.ShowSmartTab = true;
                    }

                    // ShowTPFeatures is a plain string, so this is a substring test; if it does
                    // not contain the contextual flag, a shown contextual-advice entry gives way
                    // to Recent.
                    if (tempSessionData.SmartTab.Equals(Resources.Feature_ContextualAdvices) && !SmartAdvisorInformation.ShowTPFeatures.Contains(Properties.Constants.EnableContextual))
                    {
                        tempSessionData.ShowSmartTab = false;
                        tempSessionData = sessionDataCombineobj.SessionDataList.Find(x => x.SmartTab == Resources.Feature_Recent);
                        tempSessionData.ShowSmartTab = true;
                    }

                    //Added code to uncover personalized learning menus in existing user save settings, since the warmup and default settings of personalized menu is available earlier too.
                    tempSessionData = sessionDataCombineobj.SessionDataList.Find(x => x.ShowSmartTab == true && x.TabName == TabName.LearnPersonal);
                    // This checks only for a shown LearnPersonal entry, so when none is found the
                    // three personalized entries (Suggestions hidden, Ongoing Training shown,
                    // Favorite hidden) are appended with the same values SetDefaultSettings uses.
                    if (tempSessionData == null)
                    {
                        SessionData suggestionSessionData = new SessionData();
                        suggestionSessionData.SmartTab = Resources.Feature_Suggestions;
                        suggestionSessionData.Sort = RssReader.SortType.ByRelevanceDescending;
                        suggestionSessionData.ContentList = new List<ContentType> { ContentType.LEARN };
                        suggestionSessionData.ShowSmartTab = false;
                        suggestionSessionData.Category = null;
                        suggestionSessionData.Date = null;
                        suggestionSessionData.TabName = TabName.LearnPersonal;
                        sessionDataCombineobj.SessionDataList.Add(suggestionSessionData);

                        suggestionSessionData = new SessionData();
                        suggestionSessionData.SmartTab = Resources.Feature_OngoingTraining;
                        suggestionSessionData.Sort = RssReader.SortType.ByDateDescending;
                        suggestionSessionData.ContentList = new List<ContentType> { ContentType.LEARN };
                        suggestionSessionData.ShowSmartTab = true;
                        suggestionSessionData.Category = null;
                        suggestionSessionData.Date = null;
                        suggestionSessionData.TabName = TabName.LearnPersonal;
                        sessionDataCombineobj.SessionDataList.Add(suggestionSessionData);

                        //To add favorites in saved personalized tab for old users
                        tempSessionData = new SessionData();
                        tempSessionData.SmartTab = Resources.Feature_Favorite;
                        tempSessionData.Sort = RssReader.SortType.ByDateDescending;
                        tempSessionData.ContentList = new List<ContentType> { ContentType.LEARN, ContentType.Communities, ContentType.Events, ContentType.News, ContentType.RapidFeeds, ContentType.YouTube, ContentType.ProductDocumentation };
                        tempSessionData.ShowSmartTab = false;
                        tempSessionData.Category = null;
                        tempSessionData.Date = null;
                        tempSessionData.TabName = TabName.LearnPersonal;
                        sessionDataCombineobj.SessionDataList.Add(tempSessionData);
                    }

                    // Replaces a stored Sort that is not a defined enum member, for example an
                    // out-of-range number in the JSON; the three tests below exclude each other by
                    // SmartTab, so each entry gets at most one fix.
                    foreach (SessionData sessionEntry in sessionDataCombineobj.SessionDataList)
                    {
                        // Any tab other than Events and Suggestions falls back to newest first.
                        if (!Enum.IsDefined(typeof(RssReader.SortType), sessionEntry.Sort) && sessionEntry.SmartTab != Resources.Feature_Events && sessionEntry.SmartTab != Resources.Feature_Suggestions)
                        {
                            sessionEntry.Sort = RssReader.SortType.ByDateDescending;
                        }
                        // Events fall back to oldest first, matching the default Events entry.
                        if (!Enum.IsDefined(typeof(RssReader.SortType), sessionEntry.Sort) && sessionEntry.SmartTab == Resources.Feature_Events)
                        {
                            sessionEntry.Sort = RssReader.SortType.ByDateAscending;
                        }
                        // Suggestions fall back to relevance order, matching the default
                        // Suggestions entry.
                        if (!Enum.IsDefined(typeof(RssReader.SortType), sessionEntry.Sort) && sessionEntry.SmartTab == Resources.Feature_Suggestions)
                        {
                            sessionEntry.Sort = RssReader.SortType.ByRelevanceDescending;
                        }
                    }

                    // Parsed again from the same saved string so that the raw entries come before
                    // the filtering, appending and sort fixes done to the typed copy above.
                    sessionDataUploadObj = JsonConvert.DeserializeObject<SessionDataUpload>(settingstring);
                    // Sized to the typed list after filtering and appending, because the diff loop
                    // runs over the typed entries; this must come before the call below, which
                    // writes into it.
                    diffjsonstring = new string[sessionDataCombineobj.SessionDataList.Count()];
                    FetchTheVersionDiffSettings(sessionDataCombineobj);
                }
                // The defaults path gives back what SetDefaultSettings built; the saved path gives
                // back the parsed and adjusted copy.
                return sessionDataCombineobj;
            }
            catch (Exception ex)
            {
                // Any exception is logged and not rethrown; the caller gets whatever
                // sessionDataCombineobj held at that moment, which may be only an empty list or a
                // partly adjusted copy.
                CALogger.Instance.Error("Error in Fetching User Settings", ex);
                return sessionDataCombineobj;
            }
        }

        /// <summary>
        /// Builds eleven entries: eight in the General group and three in LearnPersonal. In each
        /// group exactly one entry is shown: Recent in General and Ongoing Training in
        /// LearnPersonal. The expanded content types are all LEARN, and the selected tab is
        /// General.
        /// </summary>
        public static SessionDataCombine SetDefaultSettings()
        {
            SessionDataCombine sessionDataCombineobj = new SessionDataCombine();
            SessionData tempSessionData = new SessionData();

            sessionDataCombineobj.SessionDataList = new List<SessionData>();
            sessionDataCombineobj.ExpandContentType_Recent = ContentType.LEARN.ToString();
            sessionDataCombineobj.ExpandContentType_Search = ContentType.LEARN.ToString();
            sessionDataCombineobj.ExpandContentType_Favorite = ContentType.LEARN.ToString();
            sessionDataCombineobj.SelectedTab = TabName.General;
            try
            {
                #region Initialization
                #region Recent Tab settings
                tempSessionData.SmartTab = Resources.Feature_Recent;
                tempSessionData.Sort = RssReader.SortType.ByDateDescending;
                tempSessionData.ContentList = new List<ContentType> { ContentType.LEARN, ContentType.Communities, ContentType.YouTube, ContentType.RapidFeeds };
                tempSessionData.ShowSmartTab = true;
                tempSessionData.Category = null;
                tempSessionData.Date = null;
                tempSessionData.TabName = TabName.General;
                sessionDataCombineobj.SessionDataList.Add(tempSessionData);
                #endregion
                #region Search Results Tab settings
                tempSessionData = new SessionData();
                tempSessionData.SmartTab = Resources.Feature_SearchResults;
                tempSessionData.Sort = RssReader.SortType.ByDateDescending;
                tempSessionData.ContentList = new List<ContentType> { ContentType.LEARN, ContentType.Communities, ContentType.YouTube, ContentType.ProductDocumentation };
                tempSessionData.ShowSmartTab = false;
                tempSessionData.Category = null;
                tempSessionData.Date = null;
                tempSessionData.TabName = TabName.General;
                sessionDataCombineobj.SessionDataList.Add(tempSessionData);
                #endregion
                #region QuickStarts Tab settings
                tempSessionData = new SessionData();
                tempSessionData.SmartTab = Resources.Feature_QuickStarts;
                tempSessionData.Sort = RssReader.SortType.ByDateDescending;
                tempSessionData.ContentList = new List<ContentType> { ContentType.LEARN };
                tempSessionData.ShowSmartTab = false;
                tempSessionData.Category = null;
                tempSessionData.Date = null;
                tempSessionData.TabName = TabName.General;
                sessionDataCombineobj.SessionDataList.Add(tempSessionData);
                #endregion
                #region Events Tab settings
                tempSessionData = new SessionData();
                tempSessionData.SmartTab = Resources.Feature_Events;
                tempSessionData.Sort = RssReader.SortType.ByDateAscending;
                tempSessionData.ContentList = new List<ContentType> { ContentType.Events };
                tempSessionData.ShowSmartTab = false;
                // Events is the only default entry that gets a category filter and a Date of "NA";
                // every other entry leaves both null.
                tempSessionData.Category = new List<string> { "Untagged Items", "Bentley Event", "Industry Event", "Seminar", "Webinar" };
                tempSessionData.Date = "NA";
                tempSessionData.TabName = TabName.General;
                sessionDataCombineobj.SessionDataList.Add(tempSessionData);
                #endregion
                #region News Tab settings
                tempSessionData = new SessionData();
                tempSessionData.SmartTab = Resources.Feature_NewsAndAnnouncements;
                tempSessionData.Sort = RssReader.SortType.ByDateDescending;
                tempSessionData.ContentList = new List<ContentType> { ContentType.News };
                tempSessionData.ShowSmartTab = false;
                tempSessionData.Category = null;
                tempSessionData.Date = null;
                tempSessionData.TabName = TabName.General;
                sessionDataCombineobj.SessionDataList.Add(tempSessionData);
                #endregion
                #region Contextual Advice Tab settings
                tempSessionData = new SessionData();
                tempSessionData.SmartTab = Resources.Feature_ContextualAdvices;
                tempSessionData.Sort = RssReader.SortType.ByDateDescending;
                tempSessionData.ContentList = new List<ContentType> { ContentType.LEARN, ContentType.ProductDocumentation };
                tempSessionData.ShowSmartTab = false;
                tempSessionData.Category = null;
                tempSessionData.Date = null;
                tempSessionData.TabName = TabName.General;
                sessionDataCombineobj.SessionDataList.Add(tempSessionData);
                #endregion
                #region Project Collaboration Tab settings
                tempSessionData = new SessionData();
                tempSessionData.SmartTab = Resources.Feature_ProjectCollaboration;
                tempSessionData.Sort = RssReader.SortType.ByDateDescending;
                // Project Collaboration is the only default entry with no content list.
                tempSessionData.ContentList = null;
                tempSessionData.ShowSmartTab = false;
                tempSessionData.Category = null;
                tempSessionData.Date = null;
                tempSessionData.TabName = TabName.General;
                sessionDataCombineobj.SessionDataList.Add(tempSessionData);
                #endregion
                #region Favorite Tab settings
                tempSessionData = new SessionData();
                tempSessionData.SmartTab = Resources.Feature_Favorite;
                tempSessionData.Sort = RssReader.SortType.ByDateDescending;
                tempSessionData.ContentList = new List<ContentType> { ContentType.LEARN, ContentType.Communities, ContentType.Events, ContentType.News, ContentType.RapidFeeds, ContentType.YouTube, ContentType.ProductDocumentation };
                tempSessionData.ShowSmartTab = false;
                tempSessionData.Category = null;
                tempSessionData.Date = null;
                tempSessionData.TabName = TabName.General;
                sessionDataCombineobj.SessionDataList.Add(tempSessionData);
                #endregion
                #region Suggestions Tab settings
                tempSessionData = new SessionData();
                // Suggestions is the only default that sorts by relevance instead of by date.
                tempSessionData.SmartTab = Resources.Feature_Suggestions;
                tempSessionData.Sort = RssReader.SortType.ByRelevanceDescending;
                tempSessionData.ContentList = new List<ContentType> { ContentType.LEARN };
                tempSessionData.ShowSmartTab = false;
                tempSessionData.Category = null;
                tempSessionData.Date = null;
                tempSessionData.TabName = TabName.LearnPersonal;
                sessionDataCombineobj.SessionDataList.Add(tempSessionData);
                #endregion
                #region Ongoing Trainings Tab settings
                tempSessionData = new SessionData();
                // Ongoing Training is the LearnPersonal entry marked as shown by default.
                tempSessionData.SmartTab = Resources.Feature_OngoingTraining;
                tempSessionData.Sort = RssReader.SortType.ByDateDescending;
                tempSessionData.ContentList = new List<ContentType> { ContentType.LEARN };
                tempSessionData.ShowSmartTab = true;
                tempSessionData.Category = null;
                tempSessionData.Date = null;
                tempSessionData.TabName = TabName.LearnPersonal;
                sessionDataCombineobj.SessionDataList.Add(tempSessionData);
                #endregion
                #region Favorite Tab settings for Personalized Menu
                // A second Favorite entry with the same content as the General one, kept
                // separately for the LearnPersonal group.
                tempSessionData = new SessionData();
                tempSessionData.SmartTab = Resources.Feature_Favorite;
                tempSessionData.Sort = RssReader.SortType.ByDateDescending;
                tempSessionData.ContentList = new List<ContentType> { ContentType.LEARN, ContentType.Communities, ContentType.Events, ContentType.News, ContentType.RapidFeeds, ContentType.YouTube, ContentType.ProductDocumentation };
                tempSessionData.ShowSmartTab = false;
                tempSessionData.Category = null;
                tempSessionData.Date = null;
                tempSessionData.TabName = TabName.LearnPersonal;
                sessionDataCombineobj.SessionDataList.Add(tempSessionData);
                #endregion
                #endregion
                // Window size and position, the search text and the screen keep their type
                // defaults here (zero or null).
                return sessionDataCombineobj;
            }
            catch (Exception ex)
            {
                // Errors are logged and the list built so far is returned.
                CALogger.Instance.Error("Error in Set Default Settings", ex);
                return sessionDataCombineobj;
            }
        }

        /// <summary>
        /// Pairs typed entry i with raw entry i by position only, with no matching by name. For
        /// each pair whose JSON differs, it records in diffjsonstring[i] the properties that the
        /// raw entry has and the typed entry lacks. Example: a saved entry
        /// {"SmartTab":"A",...,"Extra":5} serializes without "Extra" in typed form, so
        /// diffjsonstring[i] becomes {"Extra":5}.
        /// </summary>
        public static void FetchTheVersionDiffSettings(SessionDataCombine sessionDataCombineobj)
        {
            try
            {
                for (int i = 0; i < sessionDataCombineobj.SessionDataList.Count(); i++)
                {
                    // Serializing the typed entry yields exactly the SessionData fields, which
                    // become the set of keys that needs no extra copy.
                    string tempstr1 = JsonConvert.SerializeObject(sessionDataCombineobj.SessionDataList[i]);
                    Dictionary<string, object> tempstr1Dictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(tempstr1);

                    // Typed entries added beyond the length of the raw list have no raw
                    // counterpart, and their slots are left as they were.
                    if (sessionDataUploadObj.SessionDataList.Count > i)
                    {
                        // The raw entry is reserialized as parsed, so any keys unknown to
                        // SessionData are still present.
                        string tempstr2 = JsonConvert.SerializeObject((dynamic)sessionDataUploadObj.SessionDataList[i]);
                        Dictionary<string, dynamic> tempstr2Dictionary = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(tempstr2);

                        int flag = 0;

                        // Equal strings mean there is nothing extra to keep, and the slot is set
                        // to null.
                        if (!tempstr1.Equals(tempstr2))
                        {
                            // Only keys missing from the typed form count; values that differ
                            // under a shared key are not recorded.
                            IEnumerable<string> diff = tempstr2Dictionary.Keys.Except(tempstr1Dictionary.Keys);
                            JObject sessionDataUnit = new JObject();
                            foreach (string tempvar in diff)
                            {
                                sessionDataUnit[tempvar] = tempstr2Dictionary[tempvar];
                                flag = 1;
                            }
                            // flag is set only when at least one extra key was copied, so
                            // identical key sets with different values still give null.
                            if (flag == 1)
                                diffjsonstring[i] = JsonConvert.SerializeObject(sessionDataUnit);
                            else
                                diffjsonstring[i] = null;
                        }
                        else
                        {
                            diffjsonstring[i] = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure partway through leaves earlier slots filled and later ones untouched;
                // the exception is only logged.
                CALogger.Instance.Error("Error in Fetching Version Difference Settings", ex);
            }
        }
    }
}
