/*
 * Resets, saves and restores the advisor's session settings and window placement, and rebuilds its
 * content caches on refresh. ApplyUserSettings loads defaults into the shared sdcobj and the
 * static CASessionInformation, optionally keeping the caller's common settings, then resets tabs,
 * feed readers and window size. SaveUserSettingsToSession serializes that same shared state plus
 * the main window's screen, size, position and state into JSON on
 * CASessionInformation.SavedUploadJson. SetPositionOfWindow applies a placement held in sdcobj
 * back to the window. RefreshCA works on a background task, coordinating with global search
 * through two wait handles, and skips the rebuild while any cache builder is still running.
 */
using Bentley.Connect.Advisor.UI.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.UI.Cache;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Bentley.Connect.Advisor.UI.Spinner;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Bentley.Connect.Advisor.Entity.Session;
namespace Bentley.Connect.Advisor.UI.ViewModels
{
    /// <summary>
    /// ConnectAdvisor View Model.
    /// </summary>
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        #region " Public Methods"

        /// <summary>
        /// Applies the default advisor settings, keeping the given common settings when resetting.
        /// </summary>
        public void ApplyUserSettings(SessionCommonData sessionCommonDataObject, bool isReset)
        {
            // Every step runs inside this try, so an exception is only logged, and whatever state
            // was already assigned before the failure stays in place.
            try
            {
                SessionData sd = new SessionData();
                sdcobj.searchstr = null;
                sdcobj.SessionDataList = new List<SessionData>();
                // Everything later in the method reads sdcobj from here, so SelectedTab and
                // Zoom_Level come from the default settings, not from any saved session.
                sdcobj = SessionDataManager.GetDefaultSettings();
                // Sets the flag to "N" and clears the search keyword and the five expanded-content
                // markers, so no section of any tab stays remembered as expanded.
                CASessionInformation.UseUserSaved = "N";
                CASessionInformation.SearchKeyword = string.Empty;
                CASessionInformation.ExpandContentType_Recent = null;
                CASessionInformation.ExpandContentType_Search = null;
                CASessionInformation.ExpandContentType_Favorite = null;
                CASessionInformation.ExpandSubContentType_Favorite = null;
                CASessionInformation.ExpandContentType_OngoingTraining = null;
                CASessionInformation.SessionComData.ShowOnboardingOnStartUp = false;
                CASessionInformation.SessionComData.ShowWhatsNewOnStartUp = true;
                // Recomputed from the monitor of the parent window; this is 0 when the calculation
                // fails.
                CASessionInformation.ExpandScreenHeight = this.CalculateParentProductMaximumHeight();

                CASessionInformation.ZoomLevel = sdcobj.Zoom_Level;
                // With isReset the listed common settings are copied from the caller; otherwise
                // fixed defaults are written, with every flag on except AutoRefresh, classic tabs,
                // always-on-top, open-in-browser, compact UI and the suggestions channel.
                if (isReset)
                { //To maintain the settings in Connect Advisior settings only.
                    // sessionCommonDataObject must be non-null on this path; a null throws here,
                    // the catch logs it, and the fields reset above stay reset.
                    CASessionInformation.SessionComData.LaunchCAOnStartup = sessionCommonDataObject.LaunchCAOnStartup;
                    CASessionInformation.SessionComData.AutoRefresh = sessionCommonDataObject.AutoRefresh;
                    CASessionInformation.SessionComData.AutoRefreshRate = sessionCommonDataObject.AutoRefreshRate;
                    CASessionInformation.SessionComData.UseModernUI = sessionCommonDataObject.UseModernUI;
                    CASessionInformation.SessionComData.UseClassicTabsUI = sessionCommonDataObject.UseClassicTabsUI;
                    CASessionInformation.SessionComData.AlwaysOnTop = sessionCommonDataObject.AlwaysOnTop;
                    CASessionInformation.SessionComData.OpenInBrowser = sessionCommonDataObject.OpenInBrowser;
                    CASessionInformation.SessionComData.UseCompactUI = sessionCommonDataObject.UseCompactUI;
                    CASessionInformation.SessionComData.ShowLearnChannel = sessionCommonDataObject.ShowLearnChannel;
                    CASessionInformation.SessionComData.ShowYoutubeChannel = sessionCommonDataObject.ShowYoutubeChannel;
                    CASessionInformation.SessionComData.ShowCommunitiesChannel = sessionCommonDataObject.ShowCommunitiesChannel;
                    CASessionInformation.SessionComData.ShowEventsChannel = sessionCommonDataObject.ShowEventsChannel;
                    CASessionInformation.SessionComData.ShowNewsChannel = sessionCommonDataObject.ShowNewsChannel;
                    CASessionInformation.SessionComData.ShowSharepointChannel = sessionCommonDataObject.ShowSharepointChannel;
                    CASessionInformation.SessionComData.ShowYammerChannel = sessionCommonDataObject.ShowYammerChannel;
                    CASessionInformation.SessionComData.ShowQuickStartsChannel = sessionCommonDataObject.ShowQuickStartsChannel;
                    CASessionInformation.SessionComData.ShowKnowledgeMapsChannel = sessionCommonDataObject.ShowKnowledgeMapsChannel;
                    CASessionInformation.SessionComData.ShowLearningPathsChannel = sessionCommonDataObject.ShowLearningPathsChannel;
                    CASessionInformation.SessionComData.ShowMySuggestionsChannel = sessionCommonDataObject.ShowMySuggestionsChannel;
                    CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel = sessionCommonDataObject.ShowMyOngoingTrainingsChannel;
                    CASessionInformation.SessionComData.ShowFavoritesChannel = sessionCommonDataObject.ShowFavoritesChannel;
                    CASessionInformation.SessionComData.ShowRecommendedToOthersChannel = sessionCommonDataObject.ShowRecommendedToOthersChannel;
                    CASessionInformation.SessionComData.ShowProjectsChannel = sessionCommonDataObject.ShowProjectsChannel;
                    CASessionInformation.SessionComData.ShowAssetsChannel = sessionCommonDataObject.ShowAssetsChannel;
                }
                else
                {
                    CASessionInformation.SessionComData.LaunchCAOnStartup = true;
                    CASessionInformation.SessionComData.AutoRefresh = false;
                    CASessionInformation.SessionComData.AutoRefreshRate = ConnectAdvisorSettings.DEFAULT_AUTOREFRESH_TIMEOUT_RATE;
                    CASessionInformation.SessionComData.UseModernUI = true;
                    CASessionInformation.SessionComData.UseClassicTabsUI = false;
                    CASessionInformation.SessionComData.AlwaysOnTop = false;
                    CASessionInformation.SessionComData.OpenInBrowser = false;
                    CASessionInformation.SessionComData.UseCompactUI = false;
                    CASessionInformation.SessionComData.ShowLearnChannel = true;
                    CASessionInformation.SessionComData.ShowYoutubeChannel = true;
                    CASessionInformation.SessionComData.ShowCommunitiesChannel = true;
                    CASessionInformation.SessionComData.ShowEventsChannel = true;
                    CASessionInformation.SessionComData.ShowNewsChannel = true;
                    CASessionInformation.SessionComData.ShowSharepointChannel = true;
                    CASessionInformation.SessionComData.ShowYammerChannel = true;
                    CASessionInformation.SessionComData.ShowQuickStartsChannel = true;
                    CASessionInformation.SessionComData.ShowKnowledgeMapsChannel = true;
                    CASessionInformation.SessionComData.ShowLearningPathsChannel = true;
                    CASessionInformation.SessionComData.ShowMySuggestionsChannel = false;
                    CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel = true;
                    CASessionInformation.SessionComData.ShowFavoritesChannel = true;
                    CASessionInformation.SessionComData.ShowRecommendedToOthersChannel = true;
                    CASessionInformation.SessionComData.ShowProjectsChannel = true;
                }

                // Read before SelectedTabIndex changes, so the check below sees the feature
                // selected before the reset; a null value would throw on Equals and end in the
                // catch.
                string PreviousFeatureTag = GetSelectedFeature;

                SelectedTabIndex = (int)sdcobj.SelectedTab;
                // The slider takes ZoomLevelValue rather than the raw Zoom_Level assigned above.
                UIController.ConnectAdvisorMainWindow.ZoomSliderF.Value = CASessionInformation.ZoomLevelValue;

                if (PreviousFeatureTag.Equals(Constants.Feature_ProjectCollaboration))
                {
                    GeneralWebBrowserVisibility = Visibility.Visible;
                }
                // Returning to the normal state first lets the resize take effect on a window that
                // was maximized or minimized.
                UIController.ConnectAdvisorMainWindow.WindowState = WindowState.Normal;
                UIController.ResizeConnectAdvisorWindow(UIController.s_parentWindowHandle);

                // When the reader table is null, empty or lacks the Recent entry, the method stops
                // here, leaving the search-results name, search text and tab selections below
                // unchanged.
                if (CAFeedReaderInstances.Instances == null || CAFeedReaderInstances.Instances.Count == 0 || !CAFeedReaderInstances.Instances.ContainsKey(Constants.Feature_Recent))
                {
                    return;
                }
                // Remove followed by Add swaps in a fresh reader, dropping whatever the old one
                // held; a key that was not present is not added.
                if (CAFeedReaderInstances.Instances.ContainsKey(Constants.Feature_SearchResults))
                {
                    CAFeedReaderInstances.Instances.Remove(Constants.Feature_SearchResults);
                    CAFeedReaderInstances.Instances.Add(Constants.Feature_SearchResults, new CAFeedReader());
                }
                if (CAFeedReaderInstances.Instances.ContainsKey(Constants.Feature_ContextualAdvices))
                {
                    CAFeedReaderInstances.Instances.Remove(Constants.Feature_ContextualAdvices);
                    CAFeedReaderInstances.Instances.Add(Constants.Feature_ContextualAdvices, new CAFeedReader());
                }

                // Single throws unless exactly one feature carries the tag, in both lists; the
                // name from the full feature list is copied back onto the displayed search-results
                // entry.
                var feature = GeneralFeatures.Single(f => f.Tag.Equals(Constants.Feature_SearchResults));
                feature.FeatureName = GetAllGeneralFeatures().Single(f => f.Tag.Equals(Constants.Feature_SearchResults)).FeatureName;

                SearchText = String.Empty;

                // Restoring states at the time of app launch or while resetting advisor settings
                LearnPersonalSelectedFeature = LearnPersonalFeatures.FirstOrDefault(f => f.Tag.Equals(Constants.Feature_OngoingTraining));
                // FirstOrDefault leaves the selection null when no feature with the tag exists.
                GeneralSelectedFeature = GeneralFeatures.FirstOrDefault(f => f.Tag.Equals(Constants.Feature_Recent));
                // Records Recent for tab index 0 and ongoing training for tab index 2, matching
                // the two selections just made.
                SaveTabState(0, Constants.Feature_Recent);
                SaveTabState(2, Constants.Feature_OngoingTraining);
            }
            catch (Exception s)
            {
                Logger.Error("ResetAllSettings()", s);
            }
        }

        /// <summary>
        /// To Calculate the proper height based on high DPI monitor. 
        /// </summary>
        /// <returns></returns>
        public double CalculateParentProductMaximumHeight()
        {
            // The working area is in device pixels; dividing by M22, the vertical DPI scale, gives
            // device-independent units, e.g. 1040 pixels at 150% scaling gives 1040 / 1.5 ≈ 693.3.
            // The monitor used is the one holding the parent window, not the advisor's. Any
            // failure, such as FromVisual returning null for a window not yet shown, returns 0.
            try
            {
                var source = PresentationSource.FromVisual(UIController.ConnectAdvisorMainWindow.connectAdvisor);
                var m = source.CompositionTarget.TransformToDevice;
                Screen screen = Screen.FromHandle(UIController.s_parentWindowHandle);
                return (screen.WorkingArea.Height) / m.M22;
            }
            catch (Exception ex)
            {
                Logger.Error("CalculateParentProductMaximumHeight failed with exception. ", ex);
                return 0;
            }
        }

        /// <summary>
        /// The refresh button is disabled on the calling thread, then all the work runs on a pooled
        /// task, so the method returns at once.
        /// </summary>
        public void RefreshCA(bool doFeatureTracking = true)
        {
            IsEnabledRefreshButton = false;
            Logger.Info("RefreshCA starts hence setting IsEnabledRefreshButton = false");
            //To handle the case of app launch and continuous clicking of CA button
            Task.Run(() =>
            {
                // WaitOne(0) tests the search event without blocking; when it is signalled, this
                // call waits until a refresh already in progress sets m_RefreshLaunchedEvent in
                // its finally, so overlapping refreshes run one after another.
                if (m_GlobalSearchLaunchedEvent.WaitOne(0))
                {
                    m_RefreshLaunchedEvent.WaitOne();
                }
                try
                {
                    // Unsignalled while this refresh runs, so another call reaching the wait above
                    // blocks until the finally below.
                    m_RefreshLaunchedEvent.Reset();

                    // A manual refresh (true) and an automatic one (false) are tracked under
                    // different tags; tracking happens even when a running cache builder then ends
                    // the refresh.
                    if (doFeatureTracking)
                    {
                        FeatureTrackingAPIWrapper.MarkFeature(Constants.RefreshIconClickedManual, Constants.RefreshIconClickedManual, FeatureTrackingAPIWrapper.RefreshIconClicked);
                    }

                    else
                    {
                        FeatureTrackingAPIWrapper.MarkFeature(Constants.RefreshIconClickedAuto, Constants.RefreshIconClickedAuto, FeatureTrackingAPIWrapper.RefreshIconClicked);
                    }

                    // Each early return skips the whole rebuild while a cache is still being
                    // built; the finally still signals the event.
                    if (StartupCaching.CacheBuilderThread.IsAlive)
                    {
                        return;
                    }

                    if (StartupCachingRecommendation.CacheBuilderThread.IsAlive)
                    {
                        return;
                    }
                    // A null task counts as not running, and only the Running status blocks, so a
                    // task waiting to run does not stop the refresh.
                    if (UserBasedSuggestion.CacheUserBasedSuggestionsThread != null)
                    {
                        if (UserBasedSuggestion.CacheUserBasedSuggestionsThread.Status.Equals(TaskStatus.Running))
                        {
                            return;
                        }
                    }

                    if (CASessionInformation.IsSharepoint &&
                        StartupSharePointCaching.CacheBuilderThread != null &&
                        StartupSharePointCaching.CacheBuilderThread.IsAlive)
                    {
                        return;
                    }
                    if (UserBasedSuggestion.CacheSharepointUserBasedSuggestionsThread != null)
                    {
                        if (UserBasedSuggestion.CacheSharepointUserBasedSuggestionsThread.Status.Equals(TaskStatus.Running))
                        {
                            return;
                        }
                    }

                    if (CASessionInformation.IsYammer &&
                            StartupYammerCaching.CacheBuilderThread != null &&
                            StartupYammerCaching.CacheBuilderThread.IsAlive)
                    {
                        return;
                    }

                    // Emptied before rebuilding so no reader or dependent cache entry from the
                    // previous load survives.
                    CAFeedReaderInstances.Instances.Clear();
                    UserBasedSuggestion.CcDependentCache.Clear();
                    // Invoke runs synchronously on the UI thread; only the General and Favorites
                    // tabs get a spinner, other tabs keep their current content.
                    System.Windows.Application.Current.Dispatcher.Invoke(
                        new System.Action(() =>
                        {
                            if (m_selectedTabItem.Name.Equals(Constants.General))
                            {

                                GeneralTextToRender = GeneralTabSpinner.GetSpinnerDocument();

                            }
                            else if (m_selectedTabItem.Name.Equals(Constants.FavoritesTab))
                            {
                                FavoritesTextToRender = FavoritesTabSpinner.GetSpinnerDocument();
                            }
                        }));
                    // Cleared before the caches start so every builder below sees it false.
                    CASessionInformation.GetDataFromLocal = false;
                    LocalCacheDatabase.UpdateOrganizationCASettingsData();
                    // Parallel.Invoke returns after all six delegates return; an exception from
                    // any of them comes back as an AggregateException and lands in the catch.
                    Parallel.Invoke(
                        () => { StartupCaching.StartCaching(); },                       //For News, QS, Qt, LP, Yt, Also for suggestions
                        () => { StartupCachingRecommendation.StartCaching(); },         //Recommencation tab
                        () =>                                                           //For Sharepoint
                        {
                            if (CASessionInformation.IsSharepoint &&
                                CASessionInformation.SessionComData.ShowSharepointChannel)
                            {
                                StartupSharePointCaching.StartCaching(CASessionInformation.ProductId.ToString());
                            }
                        },
                        () =>                                                           //For Yammer
                        {
                            if (CASessionInformation.IsYammer &&
                                CASessionInformation.SessionComData.ShowYammerChannel)
                            {
                                StartupYammerCaching.StartCaching();
                            }
                        },
                        () =>
                        {
                            // Both flags are cleared before the suggestions cache is rebuilt, so
                            // nothing reads them as already built.
                            UserBasedSuggestion.IsCcDependentKnowlegeMapCacheCreated = false;
                            UserBasedSuggestion.IsCcDependentLearningPathKMapCacheCreated = false;
                            UserBasedSuggestion.CacheUserBasedSuggestions();
                        },                //For User base Suggestions
                        () => { UserBasedSuggestion.CacheSharepointUserBasedSuggestions(); }
                    );

                    // The worker then blocks on m_GlobalSearchLaunchedEvent with no timeout until
                    // it is signalled.
                    ProcessGlobalSearch(sdcobj.searchstr, false, false, false);
                    m_GlobalSearchLaunchedEvent.WaitOne();
                    //Will be waiting for cache building thread to complete so as to get cache result rather than null during bgworker call
                    StartupCaching.CacheBuilderThread.Join();
                    // The background worker is set up afresh on every refresh and told to use the
                    // current settings.
                    InitializeBackgroundWorker();
                    m_backgroundWorker.RunWorkerAsync(new DoWorkEventArguments { UseCurrentSettings = true });
                }
                catch (Exception ex)
                {
                    Logger.Error("CA Refresh failed with exception. ", ex);
                }
                finally
                {
                    // Runs after success, failure and every early return, releasing any refresh
                    // waiting on this event.
                    m_RefreshLaunchedEvent.Set();
                }
            });
        }

        /// <summary>
        /// Displays "What's new" dialog with the relevant content to the user.
        /// </summary>
        public void ShowWhatsNew()
        {
            try
            {
                if (ShowWhatsNewDot == Visibility.Visible)
                {
                    // Doing it on priority only as this dot means - the user is seeing it for the first time after the update.
                    ShowWhatsNewDot = Visibility.Collapsed;
                    // Not resetting this flag as this dot will show only once for the particular version the user is using.
                    // WhatsNew link will be present throughout in menus like Products, Monikers etc.
                }

                // An existing window is reused: its size and Topmost are reapplied and
                // WindowLoaded refreshes its view model before showing; a DataContext that is not
                // a WhatsNewViewModel makes whatsNewDataContext null and throws into the catch.
                if (UIController.WhatsNewMainWindow != null)
                {
                    var whatsNewDataContext = UIController.WhatsNewMainWindow.DataContext as WhatsNewViewModel;
                    UIController.WhatsNewMainWindow.ShowInTaskbar = true;
                    UIController.WhatsNewMainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    // Height is 60% of the work area height and width is that height times 0.7
                    // times 1.73, e.g. a 1000-unit work area gives 600 high and 1211 wide.
                    UIController.WhatsNewMainWindow.Height = SystemParameters.WorkArea.Height * .6;
                    UIController.WhatsNewMainWindow.Width = SystemParameters.WorkArea.Height * .7 * 1.73;

                    // On reuse Topmost follows AlwaysOnTop; a newly created window below is always
                    // Topmost.
                    if (CASessionInformation.SessionComData.AlwaysOnTop)
                    {
                        UIController.WhatsNewMainWindow.Topmost = true;
                    }
                    if (!CASessionInformation.SessionComData.AlwaysOnTop)
                    {
                        UIController.WhatsNewMainWindow.Topmost = false;
                    }
                    whatsNewDataContext.WindowLoaded();
                    // ShowDialog blocks until the dialog closes, so the tracking call below
                    // records only after it is dismissed; an exception skips tracking.
                    UIController.WhatsNewMainWindow.ShowDialog();

                }
                else
                {
                    UIController.WhatsNewMainWindow = new WhatsNewMainWindow();
                    // Called once, when the window is created; reused windows do not call it
                    // again.
                    UIController.WhatsNewMainWindow.InteropKeyboardFix();
                    UIController.WhatsNewMainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    UIController.WhatsNewMainWindow.Height = SystemParameters.WorkArea.Height * .6;
                    UIController.WhatsNewMainWindow.Width = SystemParameters.WorkArea.Height * .7 * 1.73;
                    UIController.WhatsNewMainWindow.ShowInTaskbar = true;
                    UIController.WhatsNewMainWindow.Topmost = true;
                    UIController.WhatsNewMainWindow.ShowDialog();
                }
                FeatureTrackingAPIWrapper.MarkFeature(Constants.Feature_WhatsNew, CASessionInformation.WhatsNewTags, FeatureTrackingAPIWrapper.WhatsNewButtonClicked);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in ShowWhatsNew", ex);
            }
        }

        public void SaveUserSettingsToSession()
        {
            try
            {
                SessionDataUpload sd = new SessionDataUpload();
                sd.SessionDataList = new List<object>();
                // Called before the list is copied, so whatever it changes in sdcobj goes into the
                // upload.
                SwitchToDefaultGeneralTabSettings();
                foreach (SessionData sessionCollection in sdcobj.SessionDataList)
                {
                    // The JSON round trip turns each SessionData into a JObject, so the
                    // object-typed list serializes as plain JSON objects.
                    string jsonA = JsonConvert.SerializeObject(sessionCollection);
                    dynamic sessionObject = JObject.Parse(jsonA);
                    sd.SessionDataList.Add(sessionObject);
                }

                // EnsureHandle creates the native handle if it does not exist yet, so this works
                // before the window is shown.
                IntPtr windowHandle = new WindowInteropHelper(UIController.ConnectAdvisorMainWindow).EnsureHandle();
                // Placement is taken from the screen that matches the one holding the window; with
                // no match, the screen, size, position and state fields keep their defaults.
                foreach (Screen s in Screen.AllScreens)
                {
                    if (Equals(s, Screen.FromHandle(windowHandle)))
                    {
                        sd.screen = s.DeviceName;
                        sd.height = UIController.ConnectAdvisorMainWindow.Height;
                        sd.width = UIController.ConnectAdvisorMainWindow.Width;
                        sd.X = UIController.ConnectAdvisorMainWindow.Left;
                        sd.Y = UIController.ConnectAdvisorMainWindow.Top;
                        sd.windowState = UIController.ConnectAdvisorMainWindow.WindowState;
                    }
                }
                // Null expanded-content markers are stored as empty strings rather than null.
                sd.ExpandContentType_Recent = (CASessionInformation.ExpandContentType_Recent == (null) ? "" : CASessionInformation.ExpandContentType_Recent.ToString());
                sd.ExpandContentType_Search = (CASessionInformation.ExpandContentType_Search == (null) ? "" : CASessionInformation.ExpandContentType_Search.ToString());
                sd.ExpandContentType_Favorite = (CASessionInformation.ExpandContentType_Favorite == (null) ? "" : CASessionInformation.ExpandContentType_Favorite.ToString());
                sd.ExpandSubContentType_Favorite = (CASessionInformation.ExpandSubContentType_Favorite == (null) ? "" : CASessionInformation.ExpandSubContentType_Favorite.ToString());
                sd.ExpandContentType_OngoingTraining = CASessionInformation.ExpandContentType_OngoingTraining == (null) ? "" : CASessionInformation.ExpandContentType_OngoingTraining.ToString();

                sd.Expand_Height = CASessionInformation.ExpandScreenHeight;
                sd.Zoom_Level = CASessionInformation.ZoomLevel;
                // The search string is always saved empty, so a search is never restored from the
                // session.
                sd.searchstr = "";
                sd.SelectedTab = sdcobj.SelectedTab;
                sd.sessionCommonData = CASessionInformation.SessionComData;
                // Stored both in the field and in CASessionInformation; on an exception neither is
                // updated.
                savedUploadJson = JsonConvert.SerializeObject(sd);
                CASessionInformation.SavedUploadJson = savedUploadJson;
            }
            catch (Exception ex)
            {
                Logger.Error("SaveUserSettingsToSession() failed", ex);
            }
        }

        public void SetPositionOfWindow()
        {
            try
            {
                IntPtr windowHandle = new WindowInteropHelper(UIController.ConnectAdvisorMainWindow).EnsureHandle();
                bool IsScreenPresent = false;

                // The expanded height is restored from sdcobj even when the placement below falls
                // back to the default resize.
                CASessionInformation.ExpandScreenHeight = sdcobj.Expand_Height;
                // A window saved minimized is not restored; it gets the default size next to the
                // current process's main window.
                if (sdcobj.windowState == WindowState.Minimized)
                {
                    UIController.ResizeConnectAdvisorWindow(Process.GetCurrentProcess().MainWindowHandle);
                }
                else
                {
                    // The saved screen is matched by device name, so a monitor that is no longer
                    // attached finds no match and the default resize runs.
                    foreach (Screen s in Screen.AllScreens)
                    {
                        if (s.DeviceName.Equals(sdcobj.screen))
                        {
                            UIController.ConnectAdvisorMainWindow.Height = sdcobj.height;
                            UIController.ConnectAdvisorMainWindow.Width = sdcobj.width;
                            UIController.ConnectAdvisorMainWindow.Top = sdcobj.Y;
                            UIController.ConnectAdvisorMainWindow.Left = sdcobj.X;
                            UIController.ConnectAdvisorMainWindow.WindowState = sdcobj.windowState;
                            IsScreenPresent = true;

                            // Only the right edge is tested: on a screen at X 1920 with width 1920
                            // the edge is 3840, and a window at X 3000 with width 1000 reaches
                            // 4000, so the saved size and position set above are replaced by the
                            // default resize.
                            if (sdcobj.X + sdcobj.width > s.Bounds.X + s.Bounds.Width)
                            {
                                IsScreenPresent = false;
                            }
                        }
                    }
                }
                if (!IsScreenPresent)
                {
                    UIController.ResizeConnectAdvisorWindow(Process.GetCurrentProcess().MainWindowHandle);
                }
            }
            catch (Exception ex)
            {
                // Any failure leaves the window wherever the steps before it put it.
                Logger.Error("Exception occurred in setting current position of the advisor dialog", ex);
            }
        }
        #endregion
    }
}
