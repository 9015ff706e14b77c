/*
 * Saves the advisor's user settings and builds the feature lists for the left pane.
 * SaveUserSettingsToDb first records which screen the main window is on and its size and position.
 * It then resets the tab selection to a default and copies expand states, zoom and each session
 * entry into SessionDataManager.sessionDataUploadObj, merging each entry with its stored
 * difference JSON. The result is serialized and passed to SetUserSettings and then to
 * UpdateCloudUserSettings. The feature-list helpers build fixed collections of Feature items,
 * where three channels are shown only when flags in CASessionInformation allow it, and
 * UpdateGeneralFeaturesVisibility applies that same rule again to an existing collection.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Bentley.Connect.Client;
using Bentley.Connect.Client.Framework;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PluginContract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        /// <summary>
        /// Save user settings to DB.
        /// </summary>
        public void SaveUserSettingsToDb(bool isAsync=false)
        {
            // This runs before the try block but has its own try, so a failure while reading the
            // window geometry is logged there and the settings are still saved. The geometry it
            // writes into sessionDataUploadObj becomes part of the JSON serialized below.
            SaveDialogConfiguration();
            try
            {
                Logger.Info("User settings are getting stored to DB");
                // This must run before SelectedTab is copied further down, because it may change
                // sdcobj.SelectedTab to the General tab.
                SwitchToDefaultGeneralTabSettings();
                // Each expand state is stored as its ToString() text, or as null when it is unset.
                SessionDataManager.sessionDataUploadObj.ExpandContentType_Recent = CASessionInformation.ExpandContentType_Recent == null ? null
                                                    : CASessionInformation.ExpandContentType_Recent.ToString();
                // The expand state of search results is never saved; it is always cleared.
                SessionDataManager.sessionDataUploadObj.ExpandContentType_Search = null;
                SessionDataManager.sessionDataUploadObj.ExpandContentType_Favorite = CASessionInformation.ExpandContentType_Favorite == null ? null
                                                    : CASessionInformation.ExpandContentType_Favorite.ToString();
                SessionDataManager.sessionDataUploadObj.ExpandSubContentType_Favorite = CASessionInformation.ExpandSubContentType_Favorite == null ? null
                                                    : CASessionInformation.ExpandSubContentType_Favorite.ToString();
                SessionDataManager.sessionDataUploadObj.ExpandContentType_OngoingTraining = CASessionInformation.ExpandContentType_OngoingTraining == null ? null
                                                    : CASessionInformation.ExpandContentType_OngoingTraining.ToString();
                SessionDataManager.sessionDataUploadObj.Expand_Height = CASessionInformation.ExpandScreenHeight;
                SessionDataManager.sessionDataUploadObj.Zoom_Level = CASessionInformation.ZoomLevel;
                SessionDataManager.sessionDataUploadObj.sessionCommonData = CASessionInformation.SessionComData;
                // j advances in both branches together with i, so entry i of
                // sdcobj.SessionDataList always lands at index i of the upload list. Upload
                // entries beyond the count of sdcobj.SessionDataList are left as they are.
                int i = 0, j = 0;
                string dbUploadJson = null;
                for (i = 0; (i < sdcobj.SessionDataList.Count); i++)
                {
                    var saveSessionData = JsonConvert.SerializeObject(sdcobj.SessionDataList[i]);
                    if (CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Info("count" + i.ToString() + " currentversionstring" + saveSessionData);
                    }
                    
                    // diffjsonstring may be shorter than SessionDataList; entries past its end
                    // take the else branch and are stored without merging.
                    if (i < SessionDataManager.diffjsonstring.Length)
                    {
                        if (!string.IsNullOrEmpty(SessionDataManager.diffjsonstring[i]))
                        {
                            var differenceString = SessionDataManager.diffjsonstring[i];
                            if (CASessionInformation.IsDeveloperMode)
                            {
                                Logger.Info("count" + i.ToString() + " diffjsonstring" + differenceString);
                            }
                            // This strips the outer braces from both JSON object texts and joins
                            // their bodies, so the stored object holds the current properties
                            // followed by those from the difference string. For example,
                            // "{\"a\":1}" becomes "\"a\":1": Remove(0,1) shortens the text by one,
                            // so Length - 2 of the original text is the last index of the
                            // shortened text. With a difference of "{\"b\":2}" the result is
                            // "{\"a\":1,\"b\":2}".
                            var newSettingsString = saveSessionData.Remove(0, 1).Remove(saveSessionData.Length - 2, 1);
                            var oldSettingsString = differenceString.Remove(0, 1).Remove(differenceString.Length - 2, 1);

                            saveSessionData = "{" + newSettingsString + "," + oldSettingsString + "}";
                        }

                        var sds = JObject.Parse(saveSessionData);
                        if (SessionDataManager.sessionDataUploadObj.SessionDataList.Count > j)
                            SessionDataManager.sessionDataUploadObj.SessionDataList[j] = sds;
                        else
                            SessionDataManager.sessionDataUploadObj.SessionDataList.Add(sds);
                        j++;
                    }
                    else
                    {
                        // Entries without a stored difference string are replaced in place or
                        // appended, the same way as above.
                        var sds = JObject.Parse(saveSessionData);
                        if (SessionDataManager.sessionDataUploadObj.SessionDataList.Count > j)
                            SessionDataManager.sessionDataUploadObj.SessionDataList[j] = sds;
                        else
                            SessionDataManager.sessionDataUploadObj.SessionDataList.Add(sds);
                        j++;
                    }
                }

                // The search string is always cleared before upload, in line with the cleared
                // search keyword and search expand state.
                SessionDataManager.sessionDataUploadObj.searchstr = "";
                SessionDataManager.sessionDataUploadObj.SelectedTab = sdcobj.SelectedTab;
                // This is serialized after the loop and the tab copy, so dbUploadJson reflects
                // every assignment above.
                dbUploadJson = JsonConvert.SerializeObject(SessionDataManager.sessionDataUploadObj);

                var sessionComDataJson = JsonConvert.SerializeObject(CASessionInformation.SessionComData);
                // This stays empty unless login succeeded and UserDetails carries a UserId;
                // otherwise both database calls receive an empty string as the user id.
                string userId = "";
                if(Manager.GetManager().UserManager.LoginSuccessFul)
                {
                    if (UserDetails != null && UserDetails.UserId != null)
                    {
                        userId = UserDetails.UserId.ToString();
                    }
                }
                // One timestamp is taken and passed to both database calls, so both carry the same
                // last-updated time.
                var lastUpdated = DateTime.UtcNow;
                // This call always runs on the calling thread; only the UpdateCloudUserSettings
                // call below can be moved to a task.
                Business.Database.UserSettingsDatabase.SetUserSettings(userId, dbUploadJson, CASessionInformation.SavedUploadJson, CASessionInformation.UseUserSaved, 
                    sessionComDataJson, CASessionInformation.CurentSettingsVersion, lastUpdated);

                // Get deserialized object to be stored into DB.
                if (isAsync)
                {
                    // The lambda captures userId, dbUploadJson and lastUpdated as they are now,
                    // but reads the CASessionInformation members only when the task runs. An
                    // exception thrown inside the task is held by the task and does not reach this
                    // method's catch block.
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        // The previously saved JSON is read as SessionDataUpload, while the new
                        // JSON is read as SessionDataCombine; UpdateCloudUserSettings receives
                        // both.
                        var savedUploadSessionData = JsonConvert.DeserializeObject<SessionDataUpload>(CASessionInformation.SavedUploadJson);
                        SessionDataCombine dbUploadSessionData = JsonConvert.DeserializeObject<SessionDataCombine>(dbUploadJson);
                        Business.Database.UserSettingsDatabase.UpdateCloudUserSettings(userId, dbUploadSessionData, savedUploadSessionData, CASessionInformation.UseUserSaved,
                                                                                        CASessionInformation.SessionComData, lastUpdated, CASessionInformation.CurentSettingsVersion);

                    });
                }
                else
                {
                    // These are the same steps as in the task body, run on the calling thread, so
                    // any failure here is logged by the catch below.
                    var savedUploadSessionData = JsonConvert.DeserializeObject<SessionDataUpload>(CASessionInformation.SavedUploadJson);
                    SessionDataCombine dbUploadSessionData = JsonConvert.DeserializeObject<SessionDataCombine>(dbUploadJson);
                    Business.Database.UserSettingsDatabase.UpdateCloudUserSettings(userId, dbUploadSessionData, savedUploadSessionData, CASessionInformation.UseUserSaved,
                                                                                    CASessionInformation.SessionComData, lastUpdated, CASessionInformation.CurentSettingsVersion);
                }

                
                Logger.Info("User settings stored successfully");
            }
            catch (Exception exception)
            {
                // Every exception in the save is logged and swallowed, so the caller never sees a
                // failure.
                Logger.Error("Save settings to DB ", exception);
            }
        }

        /// <summary>
        /// Need default first time feature for left Pane and selected filter in products and content type to Show All when connect advisor opens
        /// </summary>
        private void SwitchToDefaultGeneralTabSettings()
        {
            // The current tab and feature are saved first, so their state is kept even when the
            // selection is moved to the default below.
            SaveTabState(m_SelectedTabIndex, GetSelectedFeature); // Save selected feature and tab

            // The Contextual and Favorites tabs, and the General tab while Search Results is
            // selected, are replaced by the General tab with the Recent feature at index 0. Any
            // other General tab feature stays selected.
            if (m_selectedTabItem.Name.Equals(Constants.ContextualTab) || m_selectedTabItem.Name.Equals(Constants.FavoritesTab) ||
                (m_selectedTabItem.Name.Equals(Constants.General) && GetSelectedFeature.Equals(Constants.Feature_SearchResults)))
            {
                sdcobj.SelectedTab = TabName.GeneralTab;
                SaveTabState(0, Constants.Feature_Recent); // Reorder features and save state
            }
        }

        /// <summary>
        /// Save connect advisor dialog configuration. Ex. height width x, y axis and screen information
        /// </summary>
        private void SaveDialogConfiguration()
        {
            try
            {
                // With no main window nothing is recorded, and sessionDataUploadObj keeps whatever
                // geometry it already holds.
                if (UIController.ConnectAdvisorMainWindow != null)
                {
                    // The search keyword is cleared here, so it is not carried into the saved
                    // session.
                    CASessionInformation.SearchKeyword = string.Empty;
                    // EnsureHandle creates the Win32 handle if the window has none yet, and
                    // Screen.FromHandle needs that handle to find the monitor.
                    IntPtr handl = new WindowInteropHelper(UIController.ConnectAdvisorMainWindow).EnsureHandle();
                    Logger.Debug("CA height: " + UIController.ConnectAdvisorMainWindow.ActualHeight);
                    Logger.Debug("CA Width: " + UIController.ConnectAdvisorMainWindow.ActualWidth);
                    Logger.Debug("CA X position: " + UIController.ConnectAdvisorMainWindow.Left);
                    Logger.Debug("CA Y position: " + UIController.ConnectAdvisorMainWindow.Top);

                    // Screen.FromHandle returns the monitor that holds the largest part of the
                    // window. Only the screen equal to it triggers the writes, so the saved device
                    // name, size, position and window state all belong to that monitor.
                    foreach (var screen in System.Windows.Forms.Screen.AllScreens)
                    {                        
                        if(Equals(screen, System.Windows.Forms.Screen.FromHandle(handl)))
                        {
                            SessionDataManager.sessionDataUploadObj.screen = screen.DeviceName;
                            // ActualHeight, ActualWidth, Left and Top are in WPF
                            // device-independent units, not pixels.
                            SessionDataManager.sessionDataUploadObj.height = UIController.ConnectAdvisorMainWindow.ActualHeight;
                            SessionDataManager.sessionDataUploadObj.width = UIController.ConnectAdvisorMainWindow.ActualWidth;
                            SessionDataManager.sessionDataUploadObj.X = UIController.ConnectAdvisorMainWindow.Left;
                            SessionDataManager.sessionDataUploadObj.Y = UIController.ConnectAdvisorMainWindow.Top;
                            SessionDataManager.sessionDataUploadObj.windowState = UIController.ConnectAdvisorMainWindow.WindowState;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Error("Setting dialog sizes ", exception);
            }
        }

        /// <summary>
        /// Add all general features in left pane.
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<Feature> GetAllGeneralFeatures()
        {
            // Recent and Search Results are always visible. Each of the other three features is
            // visible only when both its enabled flag and its channel flag on SessionComData are
            // true. UpdateGeneralFeaturesVisibility applies the same rule, so the two must change
            // together.
            var generalFeatures =
                new ObservableCollection<Feature>
                    {
                        new Feature { FeatureName = Resources.Feature_Recent, Tag = Constants.Feature_Recent,IsVisible= Visibility.Visible },
                        new Feature { FeatureName = Resources.Feature_SearchResults, Tag = Constants.Feature_SearchResults,IsVisible= Visibility.Visible},
                        new Feature { FeatureName = Resources.Feature_QuickStarts, Tag = Constants.Feature_QuickStarts, IsVisible = CASessionInformation.IsEnabledQuickStarts && CASessionInformation.SessionComData.ShowQuickStartsChannel ? Visibility.Visible : Visibility.Collapsed},
                        new Feature { FeatureName = Resources.Feature_Events, Tag = Constants.Feature_Events, IsVisible = CASessionInformation.IsEnabledEvents && CASessionInformation.SessionComData.ShowEventsChannel ? Visibility.Visible : Visibility.Collapsed},
                        new Feature { FeatureName = Resources.Feature_NewsAndAnnouncements, Tag = Constants.Feature_NewsAndAnnouncements, IsVisible = CASessionInformation.IsEnabledNews && CASessionInformation.SessionComData.ShowNewsChannel ? Visibility.Visible : Visibility.Collapsed}
                    };
            return generalFeatures;
        }        

       
        #region Public Methods
        /// <summary>
        /// A null argument means the view model's own GeneralFeatures collection is updated. Only
        /// the three channel features are recomputed, and other features keep their current
        /// visibility. The existing items are changed in place rather than the collection being
        /// replaced.
        /// </summary>
        public void UpdateGeneralFeaturesVisibility(ObservableCollection<Feature> features = null)
        {
            if(features == null)
            {
                features = GeneralFeatures;
            }
            foreach (Feature feature in features)
            {
                if (feature.Tag == Constants.Feature_QuickStarts)
                {
                    feature.IsVisible = CASessionInformation.IsEnabledQuickStarts && CASessionInformation.SessionComData.ShowQuickStartsChannel ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
                if (feature.Tag == Constants.Feature_Events)
                {
                    feature.IsVisible = CASessionInformation.IsEnabledEvents && CASessionInformation.SessionComData.ShowEventsChannel ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
                if (feature.Tag == Constants.Feature_NewsAndAnnouncements)
                {
                    feature.IsVisible = CASessionInformation.IsEnabledNews && CASessionInformation.SessionComData.ShowNewsChannel ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                }
            }
        }
        #endregion

        #region Learn personal features

        /// <summary>
        /// Add all learning personal features in left pane.
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<Feature> GetAllLearnPersonalFeatures()
        {
            // All three learning features are created with IsSelectable set to false.
            var learnPersonalFeatures =
                new ObservableCollection<Feature>
                    {
                        new Feature { FeatureName = Resources.Feature_OngoingTraining, Tag = Constants.Feature_OngoingTraining, IsSelectable = false},
                        new Feature { FeatureName = Resources.Feature_Suggestions, Tag = Constants.Feature_Suggestions, IsSelectable = false},
                        new Feature { FeatureName = Resources.Feature_RecommendedByOthers, Tag = Constants.Feature_RecommendedByOthers, IsSelectable = false}
                    };
            return learnPersonalFeatures;
        }
        #endregion
        #region Background worker methods
        private void InitializeBackgroundWorker()
        {
            // Each call creates a new worker and overwrites m_backgroundWorker, and only DoWork is
            // hooked here. Progress reporting and cancellation are enabled so that ReportProgress
            // and CancelAsync calls on the worker do not throw.
            m_backgroundWorker = new BackgroundWorker();
            m_backgroundWorker.WorkerReportsProgress = true;
            m_backgroundWorker.WorkerSupportsCancellation = true;
            m_backgroundWorker.DoWork += BackgroundWorker_DoWork;
        }
        #endregion
    }
}
