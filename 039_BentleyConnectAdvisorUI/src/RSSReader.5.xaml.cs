/*
 * Toggles a favorites-only view on and off, saves window placement and per-tab session data as
 * JSON to the user settings database, restores the window's position, takes a saved-settings
 * snapshot, resets everything to defaults, and re-renders the current feature. The favorites
 * toggle and the reset both edit the same state: the two feature combo boxes, the m_enableFavorite
 * flag and the ShowSmartTab flags in sdcobj.SessionDataList. To change which entry is flagged for
 * a tab, the code clears the first flagged entry for that tab and then flags the target entry.
 * saveSettingstoDB fills the shared static SessionDataController.sessionDataUploadObj, merges the
 * per-entry fragments from SessionDataController.diffjsonstring, and writes the result together
 * with the snapshot that OnClickSave stores in SmartAdvisorInformation.SavedUploadJson. Every
 * public method catches and logs its own exceptions, so any change already made before a throw is
 * left in place.
 */
using System.Linq;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Interaction logic for RssReader.xaml
    /// </summary>
    public partial class RssReader : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The branch depends on m_enableFavorite. When favorites is off, it adds a Favorites item
        /// to both feature combo boxes and locks them, moves the ShowSmartTab flag to Favorite on
        /// both tabs and shows the favorites feed. When favorites is on, it undoes those steps and
        /// restores each tab's remembered feature.
        /// </summary>
        private void OnClickFavorites()
        {
            try
            {
                // If nothing is selected, the cast gives null and reading Name throws; the catch
                // at the end then logs the error and nothing changes.
                string TabName = ((System.Windows.Controls.TabItem)this.ConnectAdvisorTabControl.SelectedItem).Name;
                // This localized text is used three ways: as the key into FeedReaderInstances, and
                // as both the Tag and the Content of the temporary combo items. Matching and
                // removing those items depends on that.
                var favorites = Bentley.Connect.Advisor.UI.Properties.Resources.ResourceManager.GetString("Feature_Favorite");
                // With no favorites reader loaded, the click does nothing: the icon, the combo
                // boxes and m_enableFavorite all keep their current state.
                if (FeedReaderInstances == null || FeedReaderInstances.Count == 0 || !FeedReaderInstances.ContainsKey(favorites))
                {
                    return;
                }

                // A false value means the favorites view is currently off, so this branch turns it
                // on.
                if (!this.m_enableFavorite)
                {
                    button_Favorites_image.Content = this.TryFindResource("icon-favoritesOn");

                    var comboBoxItemFavorite = new System.Windows.Controls.ComboBoxItem();
                    comboBoxItemFavorite.Tag = favorites;
                    comboBoxItemFavorite.Content = favorites;
                    // Both combo boxes stay disabled while favorites is shown, so the user cannot
                    // pick another feature; the off branch enables them again.
                    LearnPersonalFeaturesComboBox.IsEnabled = false;
                    this.LearnPersonalFeaturesComboBox.Items.Add(comboBoxItemFavorite);

                    // The General tab's flag moves to Favorite only if some General entry was
                    // flagged before. If no entry was flagged, the Favorite entry is not flagged
                    // either.
                    SessionDataController.SessionData sessionData = sdcobj.SessionDataList.Find(x => x.ShowSmartTab == true && x.TabName == Enums.TabName.General);
                    if (sessionData != null)
                    {
                        sessionData.ShowSmartTab = false;
                        sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab == Properties.Resources.Feature_Favorite && x.TabName == Enums.TabName.General);
                        if (sessionData != null)
                        {
                            sessionData.ShowSmartTab = true;
                        }
                    }

                    // This repeats the same flag move for the LearnPersonal tab, with the same
                    // condition that a previously flagged entry must exist.
                    sessionData = sdcobj.SessionDataList.Find(x => x.ShowSmartTab == true && x.TabName == Enums.TabName.LearnPersonal);
                    if (sessionData != null)
                    {
                        sessionData.ShowSmartTab = false;
                        sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab == Properties.Resources.Feature_Favorite && x.TabName == Enums.TabName.LearnPersonal);
                        if (sessionData != null)
                        {
                            sessionData.ShowSmartTab = true;
                        }

                    }

                    var comboBoxItem = new System.Windows.Controls.ComboBoxItem();
                    comboBoxItem.Tag = favorites;
                    comboBoxItem.Content = favorites;
                    comboBox_Features.IsEnabled = false;
                    this.comboBox_Features.Items.Add(comboBoxItem);
                    // The search box is emptied on the way into favorites. The off branch restores
                    // the keyword only when it returns to search results on the General tab.
                    textBox_Search.Text = string.Empty;

                    // UpdateCurrentUI renders the favorites reader under its feature name, which
                    // replaces the content that was displayed.
                    if (FeedReaderInstances.ContainsKey(favorites))
                        UpdateCurrentUI(FeedReaderInstances[favorites], favorites);

                    // The flag is set only after the UI has been updated. If an earlier step
                    // throws, the flag stays false and the next click runs this branch again.
                    m_enableFavorite = true;
                    // The feature-use event, carrying the user and the product id, is recorded
                    // only when favorites is turned on, never when it is turned off.
                    Utilities.MarkFeature(new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>()
                    {
                        new System.Collections.Generic.KeyValuePair<string, string>(Properties.Constants.Username, ConnectAPI.getUserInfo()),
                        new System.Collections.Generic.KeyValuePair<string, string>(Properties.Constants.ProductId,SmartAdvisorInformation.ProductId.ToString())
                    }, FeatureTracking.FavoriteIconClicked);
                }
                else
                {
                    button_Favorites_image.Content = this.TryFindResource("icon-favoritesOff");

                    // While online, if the current tab's cache is still being built, a spinner is
                    // shown in that tab's browser and the other browser is blanked. The work is
                    // queued on the application dispatcher with BeginInvoke, so it runs after this
                    // method returns.
                    if (m_isOnline && !UserBasedSuggestion.IsCCDependentCacheCreated && TabName.Equals(Properties.Constants.LearnPersonal))
                    {
                        System.Windows.Threading.Dispatcher disp = System.Windows.Application.Current.Dispatcher;
                        disp.BeginInvoke(new System.Action(() =>
                        {
                            webBrowser_Content.NavigateToString(string.Empty);
                            LearnPersonalWebBrowserContent.NavigateToString(HtmlProviders.BaseHtmlProvider.GetSpinnerDocument());
                        }));
                    }
                    else if (m_isOnline && !RssItemListManager.cacheBuildCompleted && TabName.Equals(Properties.Constants.General))
                    {
                        System.Windows.Threading.Dispatcher disp = System.Windows.Application.Current.Dispatcher;
                        disp.BeginInvoke(new System.Action(() =>
                        {
                            LearnPersonalWebBrowserContent.NavigateToString(string.Empty);
                            webBrowser_Content.NavigateToString(HtmlProviders.BaseHtmlProvider.GetSpinnerDocument());
                        }));
                    }

                    // The loop runs backwards so that RemoveAt does not shift items the loop has
                    // yet to visit. Every item whose Content equals the favorites text is removed,
                    // duplicates included. An item that is not a ComboBoxItem makes the cast
                    // throw.
                    for (int i = comboBox_Features.Items.Count - 1; i >= 0; i--)
                    {
                        var item = (System.Windows.Controls.ComboBoxItem)comboBox_Features.Items[i];
                        if (item.Content.Equals(favorites))
                        {
                            comboBox_Features.Items.RemoveAt(i);
                        }
                    }

                    for (int i = LearnPersonalFeaturesComboBox.Items.Count - 1; i >= 0; i--)
                    {
                        var item = (System.Windows.Controls.ComboBoxItem)LearnPersonalFeaturesComboBox.Items[i];
                        if (item.Content.Equals(favorites))
                        {
                            LearnPersonalFeaturesComboBox.Items.RemoveAt(i);
                        }
                    }
                    // The combo boxes are enabled again before the remembered selections are
                    // restored below.
                    LearnPersonalFeaturesComboBox.IsEnabled = true;
                    comboBox_Features.IsEnabled = true;
                    // If the remembered feature is Favorite itself, it falls back to Recent for
                    // General and to OngoingTraining for LearnPersonal. Otherwise the restore
                    // would select the item that was just removed.
                    if (Properties.Resources.Feature_Favorite.Equals(m_previousSelectedFeature))
                        m_previousSelectedFeature = Properties.Resources.Feature_Recent;
                    if (Properties.Resources.Feature_Favorite.Equals(m_previousLearnPersonalSelectedFeature))
                        m_previousLearnPersonalSelectedFeature = Properties.Resources.Feature_OngoingTraining;
                    // These calls restore each combo box to its remembered feature; the fallbacks
                    // above ensure neither one names Favorite.
                    this.UpdateFeaturesComboBox(m_previousSelectedFeature, null, true);
                    this.UpdateLearnPersonalFeaturesComboBox(m_previousLearnPersonalSelectedFeature, null, true);

                    // Moves each tab's ShowSmartTab flag off Favorite and back to that tab's
                    // remembered feature. As in the on branch, the target is flagged only if some
                    // entry of that tab was flagged first.
                    SessionDataController.SessionData sessionData = sdcobj.SessionDataList.Find(x => x.ShowSmartTab == true && x.TabName == Enums.TabName.General);
                    if (sessionData != null)
                    {
                        sessionData.ShowSmartTab = false;
                        sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab == m_previousSelectedFeature && x.TabName == Enums.TabName.General);
                        if (sessionData != null)
                        {
                            sessionData.ShowSmartTab = true;
                        }
                    }

                    sessionData = sdcobj.SessionDataList.Find(x => x.ShowSmartTab == true && x.TabName == Enums.TabName.LearnPersonal);
                    if (sessionData != null)
                    {
                        sessionData.ShowSmartTab = false;
                        sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab == m_previousLearnPersonalSelectedFeature && x.TabName == Enums.TabName.LearnPersonal);
                        if (sessionData != null)
                        {
                            sessionData.ShowSmartTab = true;
                        }
                    }

                    // The keyword comes back only for search results on the General tab, with the
                    // caret placed after its last character. For example, a keyword of "beam" puts
                    // the caret at index 4.
                    if (TabName.Equals(Properties.Constants.General) && m_previousSelectedFeature.Equals(Properties.Resources.Feature_SearchResults))
                    {
                        textBox_Search.Text = SmartAdvisorInformation.SearchKeyword;
                        textBox_Search.CaretIndex = SmartAdvisorInformation.SearchKeyword.Length;
                    }
                    else
                    {
                        textBox_Search.Text = string.Empty;
                    }

                    // Only the current tab's remembered feature is re-rendered. If the tab matches
                    // neither constant, or no reader exists for that feature, no feed is rendered
                    // here.
                    if (TabName.Equals(Properties.Constants.General) && FeedReaderInstances.ContainsKey(m_previousSelectedFeature))
                        UpdateCurrentUI(FeedReaderInstances[m_previousSelectedFeature], m_previousSelectedFeature);
                    else if (TabName.Equals(Properties.Constants.LearnPersonal) && FeedReaderInstances.ContainsKey(m_previousLearnPersonalSelectedFeature))
                        UpdateCurrentUI(FeedReaderInstances[m_previousLearnPersonalSelectedFeature], m_previousLearnPersonalSelectedFeature);
                    // The flag is cleared last, so a throw earlier in this branch leaves favorites
                    // marked on.
                    m_enableFavorite = false;
                }
            }
            catch (System.Exception ex)
            {
                // A logged exception leaves any combo, flag or session edits made before it in
                // place.
                Bentley.Connect.Advisor.Logging.CALogger.Instance.Error("OnClickFavorites", ex);
            }
        }
        /// <summary>
        /// Settings are saved first, while the advisor window can still be read, and only then are
        /// the auto-refresh timer and the two events disposed.
        /// </summary>
        private void UserControl_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            saveSettingstoDB();

            Helpers.AutoRefreshMgr.DisposeTimer();
            m_GlobalSearchLaunchedEvent.Dispose();
            m_RefreshLaunchedEvent.Dispose();
        }

        /// <summary>
        /// The method has two separate try blocks, so a failure while reading the window placement
        /// still lets the session data be written to the database.
        /// </summary>
        public void saveSettingstoDB()
        {
            try
            {
                if (null != UIController.RSSReaderUI)
                {
                    // The stored search keyword is cleared as part of every save, before anything
                    // is written.
                    SmartAdvisorInformation.SearchKeyword = string.Empty;
                    // EnsureHandle creates the Win32 handle if it does not yet exist, which
                    // Screen.FromHandle needs in order to find the screen that holds the window.
                    System.IntPtr handle = new System.Windows.Interop.WindowInteropHelper(UIController.RSSReaderUI).EnsureHandle();

                    Logging.CALogger.Instance.Info("CA height: " + UIController.RSSReaderUI.ActualHeight);
                    Logging.CALogger.Instance.Info("CA Width: " + UIController.RSSReaderUI.ActualWidth);
                    Logging.CALogger.Instance.Info("CA X position: " + UIController.RSSReaderUI.Left);
                    Logging.CALogger.Instance.Info("CA Y position: " + UIController.RSSReaderUI.Top);

                    // Only the screen equal to the window's screen matches. Its device name is
                    // recorded together with the window's actual rendered size, position and
                    // state; OnClickSave records the requested Height and Width instead.
                    foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
                    {
                        if (object.Equals(screen, System.Windows.Forms.Screen.FromHandle(handle)))
                        {
                            SessionDataController.sessionDataUploadObj.screen = screen.DeviceName;
                            SessionDataController.sessionDataUploadObj.height = UIController.RSSReaderUI.ActualHeight;
                            SessionDataController.sessionDataUploadObj.width = UIController.RSSReaderUI.ActualWidth;
                            SessionDataController.sessionDataUploadObj.X = UIController.RSSReaderUI.Left;
                            SessionDataController.sessionDataUploadObj.Y = UIController.RSSReaderUI.Top;
                            SessionDataController.sessionDataUploadObj.windowState = UIController.RSSReaderUI.WindowState;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logging.CALogger.Instance.Error("Setting dialog sizes ", ex);
            }
            try
            {
                Logging.CALogger.Instance.Info("User settings are getting stored to DB");
                // If the General tab is flagged on ContextualAdvices or SearchResults, the flag
                // moves to Recent, so the next launch opens Recent. The Recent lookup does not
                // filter by tab, so it takes the first Recent entry anywhere in the list.
                SessionDataController.SessionData sessionData = sdcobj.SessionDataList.Find(x => x.ShowSmartTab == true && x.TabName == Enums.TabName.General);
                //Reason behind below if checking is, if General comes in selected state (Because of setings from db),
                //And as always we will set Selected tab to General while closing the tab. So, below if check is next
                //iteration of logic mentioned is SetSelectedTabInSettings(). To avoid shift of Tab selection from Favorite to
                //Get setting while again opening the CA.
                if (sessionData != null && (sessionData.SmartTab.Equals(Properties.Resources.Feature_ContextualAdvices) ||
                    sessionData.SmartTab.Equals(Properties.Resources.Feature_SearchResults)))
                {
                    sessionData.ShowSmartTab = false;
                    sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab == Properties.Resources.Feature_Recent);
                    sessionData.ShowSmartTab = true;
                }
                // An unset expand type is saved as null here, while OnClickSave stores an empty
                // string for the same case.
                SessionDataController.sessionDataUploadObj.ExpandContentType_Recent = (!SmartAdvisorInformation.ExpandContentType_Recent.HasValue) ? null : SmartAdvisorInformation.ExpandContentType_Recent.ToString();
                SessionDataController.sessionDataUploadObj.ExpandContentType_Search = (!SmartAdvisorInformation.ExpandContentType_Search.HasValue) ? null : SmartAdvisorInformation.ExpandContentType_Search.ToString();
                SessionDataController.sessionDataUploadObj.ExpandContentType_Favorite = (!SmartAdvisorInformation.ExpandContentType_Favorite.HasValue) ? null : SmartAdvisorInformation.ExpandContentType_Favorite.ToString();
                int count = 0;
                string jsontostring = null;

                // Removes the outer braces from each non-empty diff fragment so it can be spliced
                // into another JSON object; for example, {"x":1} becomes "x":1. The count advances
                // in both branches, so it always equals the foreach position.
                foreach (string difference in SessionDataController.diffjsonstring)
                {
                    if (!string.IsNullOrEmpty(SessionDataController.diffjsonstring[count]))
                    {
                        SessionDataController.diffjsonstring[count] = difference.Trim(new char[] { '{', '}' });
                        count++;
                    }
                    else
                    {
                        count++;
                    }
                }

                count = 0;
                int tabcount = 0;
                // Each session entry is serialized, and the diff fragment at the same index is
                // appended to it. For example, {"A":1} plus the fragment "x":1 gives
                // {"A":1,"x":1}, which is then parsed into a JObject.
                foreach (SessionDataController.SessionData sessionv in sdcobj.SessionDataList)
                {
                    string jsonstring = Newtonsoft.Json.JsonConvert.SerializeObject(sessionv);
                    // Entries past the end of the diff array are stored without a merge. Because
                    // count and tabcount rise together, each entry always lands in the upload slot
                    // at its own list index.
                    if (count < SessionDataController.diffjsonstring.Length)
                    {
                        if (!string.IsNullOrEmpty(SessionDataController.diffjsonstring[count]))
                        {
                            jsonstring = "{" + jsonstring.Trim(new char[] { '{', '}' }) + "," + SessionDataController.diffjsonstring[count] + "}";
                        }
                        dynamic jsonobj = Newtonsoft.Json.Linq.JObject.Parse(jsonstring);

                        // Existing upload slots are overwritten by position and new ones are
                        // appended, here and past the diff range below.
                        if (SessionDataController.sessionDataUploadObj.SessionDataList.Count > tabcount)
                        {
                            SessionDataController.sessionDataUploadObj.SessionDataList[tabcount] = jsonobj;
                        }
                        else
                        {
                            SessionDataController.sessionDataUploadObj.SessionDataList.Add(jsonobj);
                        }
                        tabcount++;

                    }
                    else
                    {
                        dynamic jsonobj = Newtonsoft.Json.Linq.JObject.Parse(jsonstring);
                        if (SessionDataController.sessionDataUploadObj.SessionDataList.Count > tabcount)
                            SessionDataController.sessionDataUploadObj.SessionDataList[tabcount] = jsonobj;
                        else
                            SessionDataController.sessionDataUploadObj.SessionDataList.Add(jsonobj);
                        tabcount++;
                    }

                    count++;
                }
                // The saved search string is always empty. SelectedTab is copied from sdcobj as it
                // stands after the flag changes above.
                SessionDataController.sessionDataUploadObj.searchstr = "";
                SessionDataController.sessionDataUploadObj.SelectedTab = sdcobj.SelectedTab;

                // The whole upload object and the common session data are serialized separately.
                // The database row is keyed by the Connect user id and also carries the last
                // OnClickSave snapshot and the UseUserSaved flag.
                jsontostring = Newtonsoft.Json.JsonConvert.SerializeObject(SessionDataController.sessionDataUploadObj);
                string sessionComdatauploadjson = Newtonsoft.Json.JsonConvert.SerializeObject(SmartAdvisorInformation.SessionComData);
                UserSettingsDatabase.SetUserSettings(ConnectAPI.getUserID(), jsontostring, SmartAdvisorInformation.SavedUploadJson, SmartAdvisorInformation.UseUserSaved, sessionComdatauploadjson);
                Logging.CALogger.Instance.Info("User settings stored successfully");
            }
            catch (System.Exception ex)
            {
                Logging.CALogger.Instance.Error("Save settings to DB ", ex);
            }



        }
        /// <summary>
        /// If the saved state was minimized, or no connected screen has the saved device name, the
        /// window is resized to its default instead. If a screen matches, the saved size, position
        /// and state are applied first. The fallback still runs when the window's right edge (X
        /// plus width) passes the screen's right edge; for example, a screen at X 0 with width
        /// 1920, a saved X of 1500 and a width of 600 give 2100, which is greater than 1920. Only
        /// the right edge is checked.
        /// </summary>
        public void setPositionOfWindow()
        {
            try
            {
                System.IntPtr handle = new System.Windows.Interop.WindowInteropHelper(UIController.RSSReaderUI).EnsureHandle();
                bool isWindowOnScreen = false;
                if (sdcobj.windowState == System.Windows.WindowState.Minimized)
                {
                    UIController.resizeAdvisorWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
                }
                else
                {
                    foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
                    {
                        if (screen.DeviceName.Equals(sdcobj.screen))
                        {
                            UIController.RSSReaderUI.Height = sdcobj.height;
                            UIController.RSSReaderUI.Width = sdcobj.width;
                            UIController.RSSReaderUI.Top = sdcobj.Y;
                            UIController.RSSReaderUI.Left = sdcobj.X;
                            UIController.RSSReaderUI.WindowState = sdcobj.windowState;
                            isWindowOnScreen = true;

                            if ((sdcobj.X + sdcobj.width) > (screen.Bounds.X + screen.Bounds.Width))
                            {
                                isWindowOnScreen = false;
                            }
                        }
                    }
                }
                if (!isWindowOnScreen)
                {
                    UIController.resizeAdvisorWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
                }

            }
            catch (System.Exception ex)
            {
                Logging.CALogger.Instance.Error("Exception occurred in setting current position of the advisor dialog", ex);
            }
        }

        /// <summary>
        /// Builds a new upload object rather than filling the shared static one, and stores its
        /// JSON in savedUploadJson and SmartAdvisorInformation.SavedUploadJson. saveSettingstoDB
        /// later passes that value to the database. No diff fragments are merged into this
        /// snapshot.
        /// </summary>
        public void OnClickSave()
        {
            try
            {
                SessionDataController.SessionDataUpload sessionDataUploadObj = new SessionDataController.SessionDataUpload();
                sessionDataUploadObj.SessionDataList = new System.Collections.Generic.List<dynamic>();
                // The TabName enum value is cast to int and compared with SelectedIndex, so this
                // lookup relies on the enum values following the tab order.
                SessionDataController.SessionData sessionData = sdcobj.SessionDataList.Find(x => x.ShowSmartTab == true && (int)x.TabName == ConnectAdvisorTabControl.SelectedIndex);

                //Reason behind below if checking is, if General comes in selected state (Because of setings from db),
                //And as always we will set Selected tab to General while closing the tab. So, below if check is next
                //iteration of logic mentioned is SetSelectedTabInSettings(). To avoid shift of Tab selection from Favorite to
                //Get setting while again opening the CA.
                if (GetSelectedFeature.Equals(Properties.Resources.Feature_ContextualAdvices) ||
                    GetSelectedFeature.Equals(Properties.Resources.Feature_SearchResults))
                {
                    sessionData.ShowSmartTab = false;
                    sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab == Properties.Resources.Feature_Recent);
                    sessionData.ShowSmartTab = true;
                }

                string currentSelectedFeature = GetSelectedFeature;
                // While favorites is showing, the snapshot flags the current tab's Favorite entry
                // in place of the feature flagged before.
                if (currentSelectedFeature.Equals(Properties.Resources.Feature_Favorite))
                {
                    sessionData.ShowSmartTab = false;
                    sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(Properties.Resources.Feature_Favorite) && (int)x.TabName == ConnectAdvisorTabControl.SelectedIndex);
                    sessionData.ShowSmartTab = true;
                }

                // Entries are copied as parsed JObjects in list order, without the diff fragments
                // that saveSettingstoDB merges.
                foreach (SessionDataController.SessionData sessionv in sdcobj.SessionDataList)
                {
                    string jsonstring = Newtonsoft.Json.JsonConvert.SerializeObject(sessionv);
                    dynamic jsonobj = Newtonsoft.Json.Linq.JObject.Parse(jsonstring);

                    sessionDataUploadObj.SessionDataList.Add(jsonobj);
                }

                System.IntPtr handle = new System.Windows.Interop.WindowInteropHelper(UIController.RSSReaderUI).EnsureHandle();

                foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
                {
                    if (object.Equals(screen, System.Windows.Forms.Screen.FromHandle(handle)))
                    {
                        sessionDataUploadObj.screen = screen.DeviceName;
                        sessionDataUploadObj.height = UIController.RSSReaderUI.Height;
                        sessionDataUploadObj.width = UIController.RSSReaderUI.Width;
                        sessionDataUploadObj.X = UIController.RSSReaderUI.Left;
                        sessionDataUploadObj.Y = UIController.RSSReaderUI.Top;
                        sessionDataUploadObj.windowState = UIController.RSSReaderUI.WindowState;
                    }
                }
                // An unset expand type is stored as an empty string here, where saveSettingstoDB
                // writes null.
                sessionDataUploadObj.ExpandContentType_Recent = (!SmartAdvisorInformation.ExpandContentType_Recent.HasValue) ? "" : SmartAdvisorInformation.ExpandContentType_Recent.ToString();
                sessionDataUploadObj.ExpandContentType_Search = (!SmartAdvisorInformation.ExpandContentType_Search.HasValue) ? "" : SmartAdvisorInformation.ExpandContentType_Search.ToString();
                sessionDataUploadObj.ExpandContentType_Favorite = (!SmartAdvisorInformation.ExpandContentType_Favorite.HasValue) ? "" : SmartAdvisorInformation.ExpandContentType_Favorite.ToString();
                sessionDataUploadObj.searchstr = "";
                sessionDataUploadObj.SelectedTab = sdcobj.SelectedTab;
                savedUploadJson = Newtonsoft.Json.JsonConvert.SerializeObject(sessionDataUploadObj);
                SmartAdvisorInformation.SavedUploadJson = savedUploadJson;
            }
            catch (System.Exception ex)
            {
                Logging.CALogger.Instance.Error("OnClickSave() failed", ex);
            }
        }

        /// <summary>
        /// Replaces sdcobj with the default settings and resets the search, expand and common
        /// options. It turns the favorites UI off if it is showing, puts the window back to its
        /// default size and replaces the search and contextual readers with new ones. Finally it
        /// renders Recent and resets the LearnPersonal box to OngoingTraining.
        /// </summary>
        public void resetAllSettings()
        {
            try
            {
                SessionDataController.SessionData sessionData = new SessionDataController.SessionData();
                sdcobj.searchstr = null;
                sdcobj.SessionDataList = new System.Collections.Generic.List<SessionDataController.SessionData>();
                sdcobj = SessionDataController.SetDefaultSettings();
                string UIModelName = Properties.Resources.Feature_Recent;
                SmartAdvisorInformation.UseUserSaved = "N";
                SmartAdvisorInformation.SearchKeyword = string.Empty;
                SmartAdvisorInformation.ExpandContentType_Recent = null;
                SmartAdvisorInformation.ExpandContentType_Search = null;
                SmartAdvisorInformation.ExpandContentType_Favorite = null;
                SmartAdvisorInformation.SessionComData.LaunchCAOnStartup = true;
                SmartAdvisorInformation.SessionComData.AutoRefresh = false;
                SmartAdvisorInformation.SessionComData.AutoRefreshRate = Utilities.DEFAULT_AUTOREFRESH_TIMEOUT_RATE;
                SmartAdvisorInformation.SessionComData.ShowOnboardingOnStartUp = true;
                SmartAdvisorInformation.SessionComData.UseModernUI = false;
                SmartAdvisorInformation.SessionComData.UseClassicTabsUI = true;
                // The tab control moves to the default tab stored in the new sdcobj.
                ConnectAdvisorTabControl.SelectedIndex = (int)sdcobj.SelectedTab;
                // The favorites view is undone inline here, without the flag moves or
                // remembered-feature restore of OnClickFavorites, because sdcobj has already been
                // replaced and Recent is rendered below.
                if (GetSelectedFeature.Equals(Properties.Resources.Feature_Favorite))
                {
                    button_Favorites_image.Content = this.TryFindResource("icon-favoritesOff");
                    comboBox_Features.IsEnabled = true;
                    LearnPersonalFeaturesComboBox.IsEnabled = true;
                    m_enableFavorite = false;
                    for (int i = comboBox_Features.Items.Count - 1; i >= 0; i--)
                    {
                        var item = (System.Windows.Controls.ComboBoxItem)comboBox_Features.Items[i];
                        if (item.Content.Equals(Properties.Resources.Feature_Favorite))
                        {
                            comboBox_Features.Items.RemoveAt(i);
                        }
                    }

                    for (int i = LearnPersonalFeaturesComboBox.Items.Count - 1; i >= 0; i--)
                    {
                        var item = (System.Windows.Controls.ComboBoxItem)LearnPersonalFeaturesComboBox.Items[i];
                        if (item.Content.Equals(Properties.Resources.Feature_Favorite))
                        {
                            LearnPersonalFeaturesComboBox.Items.RemoveAt(i);
                        }
                    }
                }

                // The window is set to Normal before resizing; the resize is sized against the
                // parent window handle.
                UIController.RSSReaderUI.WindowState = System.Windows.WindowState.Normal;
                UIController.resizeAdvisorWindow(UIController.s_parentWindowHandle);
                // Without a Recent reader the reset stops here: the old readers, the search text
                // and the displayed feed are left unchanged.
                if (FeedReaderInstances == null || FeedReaderInstances.Count == 0 || !FeedReaderInstances.ContainsKey(UIModelName))
                    return;
                // The key is removed and then added again with a new, empty RssFeedReader, which
                // drops the earlier search results. The same is done for contextual advices below.
                if (FeedReaderInstances.ContainsKey(Properties.Resources.Feature_SearchResults))
                {
                    FeedReaderInstances.Remove(Properties.Resources.Feature_SearchResults);
                    FeedReaderInstances.Add(Properties.Resources.Feature_SearchResults, new RssFeedReader());
                }
                if (FeedReaderInstances.ContainsKey(Properties.Resources.Feature_ContextualAdvices))
                {
                    FeedReaderInstances.Remove(Properties.Resources.Feature_ContextualAdvices);
                    FeedReaderInstances.Add(Properties.Resources.Feature_ContextualAdvices, new RssFeedReader());
                }
                // Finds the search-results combo item by its Tag and resets its displayed Content
                // to the Tag text. If the item is absent, FirstOrDefault gives null and the reset
                // is skipped.
                var selectAdvisorAndResults = this.comboBox_Features.Items.Cast<System.Windows.Controls.ComboBoxItem>().Where(comboItem => comboItem.Tag.ToString().Equals(Properties.Resources.Feature_SearchResults)).FirstOrDefault();
                if (selectAdvisorAndResults != null)
                {
                    selectAdvisorAndResults.Content = selectAdvisorAndResults.Tag.ToString();
                }
                textBox_Search.Text = string.Empty;
                // Recent is rendered no matter which feature was selected before the reset.
                UpdateCurrentUI(this.FeedReaderInstances[UIModelName], UIModelName);
                UpdateLearnPersonalFeaturesComboBox(Properties.Resources.Feature_OngoingTraining, null, true);

            }
            catch (System.Exception ex)
            {
                Logging.CALogger.Instance.Error("resetAllSettings()", ex);
            }

        }

        /// <summary>
        /// Re-renders the current feature from its reader. If FeedReaderInstances has no key for
        /// that feature, the lookup throws, the error is logged and nothing is rendered.
        /// </summary>
        public void changeUI()
        {
            try
            {
                string currentSelectedFeature = GetSelectedFeature;
                UpdateCurrentUI(this.FeedReaderInstances[currentSelectedFeature], currentSelectedFeature);

            }
            catch (System.Exception ex)
            {
                Logging.CALogger.Instance.Error("changeUI()", ex);
            }

        }

    }
}
