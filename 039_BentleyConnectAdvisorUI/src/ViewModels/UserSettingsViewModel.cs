/*
 * Backs a settings dialog by editing a deep copy of the global session settings and writing a deep
 * copy of it back only when OK is pressed. The constructor clones the globals first and then calls
 * ApplySettingsOnDialogue to fill the bound properties, because some property setters write into
 * that copy. Each command property forwards to one private handler, which records a
 * feature-tracking mark, updates the working copy and sets SettingHint. The public Show* and
 * CompactUI fields keep the values loaded into the dialog, so OK can compare them with the
 * committed data and raise OnThemeChanged. Cancel raises OnClosingWindow and reloads the bound
 * properties from the unchanged globals.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Windows;
using System.Windows.Input;
using System.Resources;
using System.Windows.Controls;
using Common.Logging;
using System.Windows.Threading;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Business.Globals;
using SA = Bentley.Connect.SmartAdvisor.UI.Properties;
using System.Windows.Forms;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    /// <summary>
    /// Viewmodel for UserSettings Settings
    /// </summary>
    public class UserSettingsViewModel : ViewModelBase
    {
        #region Private and Public members


        /// <summary>
        /// Working copy of the session settings, made by deep clone in the constructor. Handlers
        /// and some setters write here, and nothing reaches the global SessionComData until
        /// OKButton_Click clones this object back. It must be assigned before
        /// ApplySettingsOnDialogue runs, because the refresh-rate and IsSharepointChannelChecked
        /// setters dereference it.
        /// </summary>
        public SessionCommonData localSessionCommonDataObject;

        public bool ClassicUI = true;
        /// <summary>
        /// Set only by RestoreButton_Click and SaveSettingsButton_Click and read only in
        /// OKButton_Click, where they decide whether ApplyUserSettings and
        /// SaveUserSettingsToSession are called on the main view model. No handler here clears
        /// them, so once set they stay set for the life of this instance.
        /// </summary>
        public bool IsResetPressed = false;
        public bool IsSavePressed = false;
        /// <summary>
        /// Holds "Y" or "N". OKButton_Click writes "N" into UseUserSaved when IsLastSettingsChecked
        /// is true and "Y" otherwise, and ApplySettingsOnDialogue maps "Y" to the saved-settings
        /// radio button and "N" to the last-settings one.
        /// </summary>
        public string m_lastsettings;
        /// <summary>
        /// CompactUI and the Show*Channel fields hold the values loaded by ApplySettingsOnDialogue,
        /// not the live check-box state. OKButton_Click compares them with the newly committed
        /// global data, and any difference raises OnThemeChanged. The initializers here are
        /// overwritten in the constructor before anything reads them.
        /// </summary>
        public bool CompactUI = false;
        public bool ShowLearnChannel = true;
        public bool ShowYoutubeChannel = true;
        public bool ShowCommunitiesChannel = true;
        public bool ShowEventsChannel = true;
        public bool ShowNewsChannel = true;
        public bool ShowSharepointChannel = true;
        public bool ShowYammerChannel = true;
        public bool ShowQuickStartsChannel = true;
        public bool ShowKnowledgeMapsChannel = true;
        public bool ShowLearningPathsChannel = true;
        public bool ShowMySuggestionsChannel = false;
        public bool ShowMyOngoingTrainingsChannel = true;
        public bool ShowFavoritesChannel = true;
        public bool ShowRecommendedToOthersChannel = true;
        public bool ShowContextualChannel = true;
        public bool ShowProjectsChannel = true;
        public bool ShowAssetsChannel = true;
        /// <summary>
        /// ShowLPs is loaded and reset like the channel fields but is not part of the
        /// OKButton_Click comparison, so changing it alone never raises OnThemeChanged.
        /// </summary>
        public bool ShowLPs = true;
        /// <summary>
        /// Starts at 60. When ApplySettingsOnDialogue loads a stored rate of 60, the setter returns
        /// early and the timer is not restarted. Any other stored value goes through
        /// RefreshRateNumericUpDown_ValueChanged.
        /// </summary>
        private double m_refreshRateNumericUpDownValue = 60;
        /// <summary>
        /// Backing fields for the bound properties below. Each setter compares the incoming value
        /// with its field and returns early when they are equal, so PropertyChanged is raised only
        /// on a real change.
        /// </summary>
        private bool m_isEnabledAutoRefreshCheck;
        private bool m_isSavedSettingsButtonEnabled;
        private bool m_isSavedSettingsChecked;
        private bool m_isAutoRefreshChecked;
        private bool m_isLastSettingsChecked;
        private bool m_isModernUIChecked;
        private bool m_isClassicUIChecked;
        private bool m_isCompactUIChecked;
        private bool m_isCheckedLaunchOnStartup;
        /// <summary>
        /// m_isAlwaysOnTopChecked, m_isShowLPsChecked and m_isOpenInBrowserChecked back
        /// IsCheckedAlwaysOnTop, IsCheckedShowLPs and IsCheckedOpenInBrowser. Their handlers read
        /// these fields directly, so the stored value is whatever the binding last wrote.
        /// </summary>
        private bool m_isAlwaysOnTopChecked;
        private bool m_isShowLPsChecked;
        private bool m_isOpenInBrowserChecked;
        /// <summary>
        /// Starts as an empty TabItem rather than null, so the first SelectedTabItem assignment can
        /// read its Name without a null check.
        /// </summary>
        private TabItem m_selectedTabItem = new TabItem();
        private int m_SelectedTabIndex;
        private bool m_isLearnChannelChecked;
        private bool m_isYoutubeChannelChecked;
        private bool m_isCommunitiesChannelChecked;
        private bool m_isEventsChannelChecked;
        private bool m_isNewsChannelChecked;
        private bool m_isSharepointChannelChecked;
        private bool m_isYammerChannelChecked;
        private bool m_isQuickStartsChannelChecked;
        private bool m_isKnowledgeMapsChannelChecked;
        private bool m_isLearningPathsChannelChecked;
        private bool m_isMySuggestionsChannelChecked;
        private bool m_isMyOngoingTrainingsChannelChecked;
        private bool m_isFavoritesChannelChecked;
        private bool m_isRecommendedToOthersChannelChecked;
        private bool m_isProjectsChannelChecked;
        private bool m_isAssetsChannelChecked;
        private string m_quickStartsChannelCheckBoxToolTip;
        private bool m_contextualChannelChecked;
        /// <summary>
        /// Description text for the setting last touched. Every handler assigns a resource string
        /// here, and the constructor sets the default one.
        /// </summary>
        private string m_SettingHint;


        #endregion

        #region ctor

        /// <summary>
        /// Order matters here. The field defaults are reset, then m_lastsettings and the working
        /// copy are taken from the globals, then feature tracking for the dialog starts. Only after
        /// that does ApplySettingsOnDialogue fill the bound properties from the globals.
        /// </summary>
        public UserSettingsViewModel()
        {
          
            ClassicUI = true;
            CompactUI = false;
            IsResetPressed = false;
            IsSavePressed = false;
            // Defaults for the baseline fields. ApplySettingsOnDialogue overwrites each of them
            // from the global data at the end of the constructor.
            ShowLearnChannel = ShowYoutubeChannel = ShowCommunitiesChannel =
            ShowEventsChannel = ShowNewsChannel = ShowSharepointChannel = ShowYammerChannel = ShowQuickStartsChannel = ShowKnowledgeMapsChannel = ShowLearningPathsChannel = ShowFavoritesChannel = ShowRecommendedToOthersChannel =  ShowContextualChannel = ShowProjectsChannel = ShowAssetsChannel = ShowLPs = true;
            ShowMyOngoingTrainingsChannel = true;
            ShowMySuggestionsChannel = false;
            m_lastsettings = Advisor.Entity.Globals.CASessionInformation.UseUserSaved;
            // A deep clone, so edits made while the dialog is open leave the global SessionComData
            // alone until OK. It must come before ApplySettingsOnDialogue, whose setters write
            // into this copy.
            localSessionCommonDataObject = Advisor.Business.Common.ExtensionMethods.DeepClone<SessionCommonData>(Advisor.Entity.Globals.CASessionInformation.SessionComData);
            SettingHint = SA.Resources.DefaultToolDescription;
            // Starts tracking for the dialog. ClosedWindow ends it with the same
            // FeatureTrackingAPIWrapper identifier.
            FeatureTrackingAPIWrapper.StartFeature(Constants.UserSettingsItemClicked, string.Empty, FeatureTrackingAPIWrapper.UserSettingsItemClicked);
            ApplySettingsOnDialogue();
        }

        /// <summary>
        /// These events are static, so subscribers are shared by every instance and stay attached
        /// after a dialog instance is gone. OnThemeChanged carries the main window's
        /// selected-feature string. OnClosingWindow is raised with null event args by both OK and
        /// Cancel.
        /// </summary>
        public static event EventHandler<string> OnThemeChanged;
        public static event EventHandler OnClosingWindow;

        #endregion

        #region private functions

        #region Refresh Rate Numeric Up Down Handler

        /// <summary>
        /// Called from the RefreshRateNumericUpDownValue setter on every real change, including the
        /// loads from ApplySettingsOnDialogue and RestoreButton_Click. It stores the rate in the
        /// working copy only, then disposes and reinitializes the auto-refresh timer. The global
        /// rate changes later, when OKButton_Click commits the copy.
        /// </summary>
        private void RefreshRateNumericUpDown_ValueChanged()
        {
            localSessionCommonDataObject.AutoRefreshRate = m_refreshRateNumericUpDownValue;
            AutoRefreshManager.DisposeTimer();
            AutoRefreshManager.Initialize();
        }

        #endregion

        /// <summary>
        /// Ends the tracking started in the constructor. It is reached through ClosedWindowCommand.
        /// </summary>
        private void ClosedWindow(object sender)
        {
            FeatureTrackingAPIWrapper.EndFeature(FeatureTrackingAPIWrapper.UserSettingsItemClicked);
        }

        /// <summary>
        /// Records the new state, stores it in the working copy and updates the hint. The window's
        /// Topmost flag changes only in OKButton_Click, from the committed value.
        /// </summary>
        private void AlwaysOnTopChecked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.AlwaysOnTopClicked, m_isAlwaysOnTopChecked.ToString(), FeatureTrackingAPIWrapper.AlwaysOnTopCheckClicked);
            localSessionCommonDataObject.AlwaysOnTop = m_isAlwaysOnTopChecked;
            SettingHint = SA.Resources.ToolDescriptionOnWindowsOnTopClicked;
           
        }

        /// <summary>
        /// Follows the same pattern as AlwaysOnTopChecked for the open-in-browser option. The
        /// IsSharepointChannelChecked setter can also clear this option when it turns that channel
        /// off.
        /// </summary>
        private void OpenInBrowserChecked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.OpenInBrowserClicked, m_isOpenInBrowserChecked.ToString(), FeatureTrackingAPIWrapper.OpenInBrowserCheckClicked);
            localSessionCommonDataObject.OpenInBrowser = m_isOpenInBrowserChecked;
            SettingHint = SA.Resources.ToolDescriptionOnOpenDocumentsClicked;
           
        }

        /// <summary>
        /// Unlike the other handlers, this one makes no feature-tracking mark. It only copies the
        /// check state into the working copy and sets the hint.
        /// </summary>
        private void ShowLPsChecked(object obj)
        {          
            localSessionCommonDataObject.ShowLPs = m_isShowLPsChecked;
            SettingHint = SA.Resources.ToolDescriptionOnShowLPsForVP;
           
        }

        /// <summary>
        /// Stores the flag in the working copy. Unchecking also stops the timer, while checking
        /// does not start it here.
        /// </summary>
        private void AutoRefreshChecked(object sender)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.AutoRefreshCheckClicked, m_isAutoRefreshChecked.ToString(), FeatureTrackingAPIWrapper.AutoRefreshCheckClicked);
            localSessionCommonDataObject.AutoRefresh = m_isAutoRefreshChecked ? true : false;

            // The stop takes effect at once, before OK or Cancel is pressed.
            if (m_isAutoRefreshChecked == false)
            {
                AutoRefreshManager.StopTimer();
            }

            SettingHint = SA.Resources.ToolDescriptionOnAutoRefreshContentClicked;
           
        }

        /// <summary>
        /// Public entry point for replacing the hint text. It goes through the SettingHint setter,
        /// so PropertyChanged is always raised.
        /// </summary>
        public void SetSettingHint(string settingHint)
        {
            SettingHint = settingHint;
        }

        private void UnloadWindow(object sender)
        {
        }

        /// <summary>
        /// Records the click and, when the last-settings radio button ends up checked, disables the
        /// save-settings button. The choice becomes the "N"/"Y" flag only in OKButton_Click.
        /// </summary>
        private void LastSettingsRadioButton_Click(object sender)
        {
            FeatureTrackingAPIWrapper.MarkFeature(string.Empty, string.Empty, FeatureTrackingAPIWrapper.LastSettingsRadioButtonClicked);
            if (IsLastSettingsChecked)
            {
                IsSavedSettingsButtonEnabled = false;
            }
            SettingHint = SA.Resources.ToolDescriptionOnLastSessionSettingsClicked;
        }

        /// <summary>
        /// Mirror of LastSettingsRadioButton_Click: it enables the save button when the
        /// saved-settings radio button is checked. Neither handler changes the other radio button's
        /// property.
        /// </summary>
        private void SavedSettingsRadioButton_Click(object sender)
        {
            FeatureTrackingAPIWrapper.MarkFeature(string.Empty, string.Empty, FeatureTrackingAPIWrapper.SavedSettingsRadioButtonClicked);
            if (IsSavedSettingsChecked)
            {
                IsSavedSettingsButtonEnabled = true;
            }
            SettingHint = SA.Resources.ToolDescriptionOnUseSavedSettingClicked;
        }

        /// <summary>
        /// Only sets IsSavePressed. The save through SaveUserSettingsToSession happens in
        /// OKButton_Click after the working copy has been committed, so pressing Cancel instead of
        /// OK does not call it.
        /// </summary>
        private void SaveSettingsButton_Click(object sender)
        {
            FeatureTrackingAPIWrapper.MarkFeature(string.Empty, string.Empty, FeatureTrackingAPIWrapper.SavedSettingsButtonClicked);
            IsSavePressed = true;
        }

        /// <summary>
        /// Copies the IsCompactUIChecked property into UseCompactUI in the working copy. The
        /// CompactUI baseline field is left unchanged, so OKButton_Click can see the difference.
        /// </summary>
        private void UseCompactUI_Checked(object sender)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.UseCompactUIbuttonClicked, IsCompactUIChecked.ToString(), FeatureTrackingAPIWrapper.UseCompactUIbuttonClicked);
            localSessionCommonDataObject.UseCompactUI = IsCompactUIChecked;
            SettingHint = SA.Resources.ToolDescriptionOnShowTitlesClicked;
        }

        /// <summary>
        /// Resets the working copy and every bound property to fixed defaults: modern UI on,
        /// auto-refresh off, ShowMySuggestionsChannel off and all other channels on. Nothing
        /// reaches the global data here. OKButton_Click commits the copy and, because
        /// IsResetPressed is set, also passes it to ApplyUserSettings.
        /// </summary>
        private void RestoreButton_Click(object sender)
        {
            FeatureTrackingAPIWrapper.MarkFeature(string.Empty, string.Empty, FeatureTrackingAPIWrapper.RestoreButtonClicked);
            localSessionCommonDataObject.LaunchCAOnStartup = true;
            localSessionCommonDataObject.UseClassicTabsUI = false;
            localSessionCommonDataObject.UseModernUI = true;
            localSessionCommonDataObject.AutoRefresh = false;
            localSessionCommonDataObject.AutoRefreshRate = ConnectAdvisorSettings.DEFAULT_AUTOREFRESH_TIMEOUT_RATE;
            localSessionCommonDataObject.AlwaysOnTop = false;
            localSessionCommonDataObject.OpenInBrowser = false;
            localSessionCommonDataObject.UseCompactUI = false;
            localSessionCommonDataObject.ShowWhatsNewOnStartUp = true;
            localSessionCommonDataObject.ShowLearnChannel = true;
            localSessionCommonDataObject.ShowYoutubeChannel = true;
            localSessionCommonDataObject.ShowCommunitiesChannel = true;
            localSessionCommonDataObject.ShowEventsChannel = true;
            localSessionCommonDataObject.ShowNewsChannel = true;
            localSessionCommonDataObject.ShowSharepointChannel = true;
            localSessionCommonDataObject.ShowYammerChannel = true;
            localSessionCommonDataObject.ShowQuickStartsChannel = true;
            localSessionCommonDataObject.ShowKnowledgeMapsChannel = true;
            localSessionCommonDataObject.ShowLearningPathsChannel = true;
            localSessionCommonDataObject.ShowMySuggestionsChannel = false;
            localSessionCommonDataObject.ShowMyOngoingTrainingsChannel = true;
            localSessionCommonDataObject.ShowFavoritesChannel = true;
            localSessionCommonDataObject.ShowRecommendedToOthersChannel = true;
            localSessionCommonDataObject.ShowContextualChannel = true;
            localSessionCommonDataObject.ShowProjectsChannel = true;
            localSessionCommonDataObject.ShowAssetsChannel = true;
            localSessionCommonDataObject.ShowLPs = true;
            IsResetPressed = true;
            // Selects the last-settings radio button and disables the save button, which matches
            // m_lastsettings being set to "N" further down.
            IsLastSettingsChecked = true;
            IsSavedSettingsChecked = false;
            IsSavedSettingsButtonEnabled = false;
            IsCheckedLaunchOnStartup = true;
            IsAutoRefreshChecked = false;
            // Assigned through the setter, so the default is written into the working copy a
            // second time. The timer restarts only if the displayed value differed from the
            // default.
            RefreshRateNumericUpDownValue = ConnectAdvisorSettings.DEFAULT_AUTOREFRESH_TIMEOUT_RATE;
            IsClassicUIChecked = false;
            IsModernUIChecked = true;
            IsAutoRefreshChecked = false;
            // ClassicUI, CompactUI and ShowLPs are baseline fields, not bound properties.
            // CompactUI is part of the OKButton_Click comparison, so after this assignment a
            // committed UseCompactUI of false compares equal to it.
            ClassicUI = true;
            IsCheckedAlwaysOnTop = false;
            IsCheckedOpenInBrowser = false;
            IsCompactUIChecked = false;
            CompactUI = false;
            IsLearnChannelChecked = true;
            IsYoutubeChannelChecked = true;
            IsCommunitiesChannelChecked = true;
            IsEventsChannelChecked = true;
            IsNewsChannelChecked = true;
            IsSharepointChannelChecked = true;
            IsYammerChannelChecked = true;
            IsQuickStartsChannelChecked = true;
            IsKnowledgeMapsChannelChecked = true;
            IsLearningPathsChannelChecked = true;
            // Matches the working copy, where ShowMySuggestionsChannel is the one channel reset to
            // false.
            IsMySuggestionsChannelChecked = false;
            IsMyOngoingTrainingsChannelChecked= true;
            IsFavoritesChannelChecked = true;
            IsRecommendedToOthersChannelChecked = true;
            IsContextualChannelChecked = true;
            IsProjectsChannelChecked = true;
            IsAssetsChannelChecked = true;
            ShowLPs = true;
            IsCheckedShowLPs = true;
            // OKButton_Click overwrites this from IsLastSettingsChecked. That property was set to
            // true above, so the value stays "N" unless the radio button is changed before OK.
            m_lastsettings= "N";
            SettingHint = SA.Resources.ToolDescriptionOnRestoreClicked;
        }

        /// <summary>
        /// Raises OnClosingWindow, then reloads the bound properties from the unchanged global
        /// data, so the dialog shows the committed settings again. localSessionCommonDataObject is
        /// not re-cloned. During this reload, only the refresh-rate and IsSharepointChannelChecked
        /// setters write to it.
        /// </summary>
        private void CancelButton_Click(object sender)
        {
            // The null check avoids invoking a null delegate when no handler is subscribed.
            // OnThemeChanged is guarded the same way in OKButton_Click.
            if (OnClosingWindow != null)
            {
                OnClosingWindow(this, null);
            }
            ApplySettingsOnDialogue();
        }

        /// <summary>
        /// Commits the dialog in this order: raise OnClosingWindow and replace the global
        /// SessionComData with a clone of the working copy. Then raise OnThemeChanged if a compared
        /// flag differs from the loaded baseline, and store the settings-source flag. Finally
        /// restart the timer on a rate change, apply Topmost, and run the save or re-apply that the
        /// Save and Restore flags request on the main view model.
        /// </summary>
        private void OKButton_Click(object sender)
        {
            if (OnClosingWindow != null)
            {
                OnClosingWindow(this, null);
            }
            // Read before the global object is replaced. Afterwards the global rate equals the
            // working copy's rate, and a change could no longer be detected.
            var previousrefreshrate = Advisor.Entity.Globals.CASessionInformation.SessionComData.AutoRefreshRate;
            // A clone, so the global object and the working copy remain separate objects after the
            // commit.
            Advisor.Entity.Globals.CASessionInformation.SessionComData = Advisor.Business.Common.ExtensionMethods.DeepClone<SessionCommonData>(localSessionCommonDataObject);
            // The cast throws InvalidCastException if the main window's DataContext is another
            // type. The selected feature is read here so it can be passed with OnThemeChanged.
            string SelectedFeature = ((ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext).GetSelectedFeature;

            // Each left side is the baseline set when the dialog loaded, and each right side is
            // the newly committed value. Example: ShowYoutubeChannel loaded as true and the user
            // unchecked it, so Equals(false) is false, the negation is true and the event fires.
            // One changed flag is enough because the conditions are joined by OR.
            if (!CompactUI.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.UseCompactUI) ||
                !ShowLearnChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel) ||
                 !ShowYoutubeChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowYoutubeChannel) ||
                !ShowCommunitiesChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowCommunitiesChannel) ||
                 !ShowEventsChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowEventsChannel) ||
                !ShowNewsChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowNewsChannel) ||
                !ShowProjectsChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowProjectsChannel) ||
                !ShowAssetsChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowAssetsChannel) ||
                !ShowSharepointChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowSharepointChannel) ||
                 !ShowYammerChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowYammerChannel) ||
                !ShowQuickStartsChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowQuickStartsChannel) ||
                !ShowKnowledgeMapsChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowKnowledgeMapsChannel) ||
                !ShowLearningPathsChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearningPathsChannel) ||
                !ShowMySuggestionsChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowMySuggestionsChannel) ||
                !ShowMyOngoingTrainingsChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel) ||
                !ShowFavoritesChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowFavoritesChannel) ||
                !ShowRecommendedToOthersChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowRecommendedToOthersChannel) ||
                !ShowContextualChannel.Equals(Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowContextualChannel))
            {
                if (OnThemeChanged != null)
                {
                    OnThemeChanged(this, SelectedFeature);
                }
            }
            // "N" when the last-settings radio button is checked, otherwise "Y".
            // ApplySettingsOnDialogue reads the same mapping back the next time the dialog loads.
            m_lastsettings = IsLastSettingsChecked ? "N" : "Y";
            Advisor.Entity.Globals.CASessionInformation.UseUserSaved = m_lastsettings;
            var localrefreshrate = localSessionCommonDataObject.AutoRefreshRate;
            // Example: a previous rate of 60 and a working rate of 30 are unequal, so the timer is
            // disposed and rebuilt. Equal rates skip the restart.
            if (localrefreshrate != previousrefreshrate)
            {
                Advisor.Entity.Globals.CASessionInformation.SessionComData.AutoRefreshRate = localSessionCommonDataObject.AutoRefreshRate;
                AutoRefreshManager.DisposeTimer();
                AutoRefreshManager.Initialize();
            }

            // Topmost is applied here rather than in AlwaysOnTopChecked, so a change that is then
            // cancelled never reaches the window.
            UIController.ConnectAdvisorMainWindow.Topmost = localSessionCommonDataObject.AlwaysOnTop;

            // Runs after the global data has been replaced, so the save on the main view model
            // comes after the commit.
            if (IsSavePressed)
            {
                ((ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext).SaveUserSettingsToSession();
            }

            // Passes the working copy itself, not the committed clone, together with the reset
            // flag.
            if (IsResetPressed)
            {
                ((ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext).ApplyUserSettings(localSessionCommonDataObject, IsResetPressed);
            }

        }

        /// <summary>
        /// Same pattern as the other check-box handlers: it copies the IsCheckedLaunchOnStartup
        /// property into LaunchCAOnStartup in the working copy.
        /// </summary>
        private void LaunchOnStartupCheckBoxChanged(object sender)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.LaunchOnStartupCheckClicked, IsCheckedLaunchOnStartup.ToString(), FeatureTrackingAPIWrapper.LaunchOnStartupCheckClicked);
            localSessionCommonDataObject.LaunchCAOnStartup = IsCheckedLaunchOnStartup;
            SettingHint = SA.Resources.ToolDescriptionOnLaunchCAClicked;
        }

        /// <summary>
        /// Fills every bound property and baseline field from the global SessionComData, not from
        /// the working copy. It is used at construction and by Cancel. Because it goes through the
        /// property setters, it can restart the refresh timer and, through
        /// IsSharepointChannelChecked, clear OpenInBrowser in the working copy.
        /// </summary>
        private void ApplySettingsOnDialogue()
        {
            // A value other than "Y" or "N" matches neither branch and leaves both radio-button
            // properties and the save button as they were.
            if (Advisor.Entity.Globals.CASessionInformation.UseUserSaved == "Y")
            {
                IsSavedSettingsChecked = true;
                IsSavedSettingsButtonEnabled = true;
            }
            if (Advisor.Entity.Globals.CASessionInformation.UseUserSaved == "N")
            {
                IsLastSettingsChecked = true;                   
                IsSavedSettingsButtonEnabled = false;
            }


            IsCheckedLaunchOnStartup = Advisor.Entity.Globals.CASessionInformation.SessionComData.LaunchCAOnStartup;
            IsAutoRefreshChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.AutoRefresh;
            // Goes through the setter. A rate different from the current field updates the working
            // copy and restarts the timer, and an equal rate does nothing.
            RefreshRateNumericUpDownValue = Advisor.Entity.Globals.CASessionInformation.SessionComData.AutoRefreshRate;
            IsClassicUIChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.UseClassicTabsUI;
            IsModernUIChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.UseModernUI;
            ClassicUI = Advisor.Entity.Globals.CASessionInformation.SessionComData.UseClassicTabsUI;
            IsCheckedAlwaysOnTop = Advisor.Entity.Globals.CASessionInformation.SessionComData.AlwaysOnTop;
            IsCheckedOpenInBrowser = Advisor.Entity.Globals.CASessionInformation.SessionComData.OpenInBrowser;
            CompactUI = Advisor.Entity.Globals.CASessionInformation.SessionComData.UseCompactUI;
            IsCompactUIChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.UseCompactUI;
            ShowLearnChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel;
            IsLearnChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel;
            ShowYoutubeChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowYoutubeChannel;
            IsYoutubeChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowYoutubeChannel;
            ShowCommunitiesChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowCommunitiesChannel;
            IsCommunitiesChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowCommunitiesChannel;
            ShowEventsChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowEventsChannel;
            IsEventsChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowEventsChannel;
            ShowNewsChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowNewsChannel;
            IsNewsChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowNewsChannel;
            ShowSharepointChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowSharepointChannel;
            // If this changes the property from true to false, the setter also clears
            // IsCheckedOpenInBrowser and the working copy's OpenInBrowser. That undoes the value
            // loaded a few statements earlier.
            IsSharepointChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowSharepointChannel;
            ShowYammerChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowYammerChannel;
            IsYammerChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowYammerChannel;
            // The four Learn sub-channels show as on only when both ShowLearnChannel and their own
            // flag are true. Example: ShowLearnChannel false with ShowQuickStartsChannel true
            // gives false for both QuickStarts values. ShowMyOngoingTrainingsChannel is not gated
            // this way.
            ShowQuickStartsChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel && Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowQuickStartsChannel;
            IsQuickStartsChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel && Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowQuickStartsChannel;
            ShowKnowledgeMapsChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel && Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowKnowledgeMapsChannel;
            IsKnowledgeMapsChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel && Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowKnowledgeMapsChannel;
            ShowLearningPathsChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel && Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearningPathsChannel;
            IsLearningPathsChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel && Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearningPathsChannel;
            ShowMySuggestionsChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel && Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowMySuggestionsChannel;
            IsMySuggestionsChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLearnChannel && Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowMySuggestionsChannel;
            ShowMyOngoingTrainingsChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel;
            IsMyOngoingTrainingsChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel;
            ShowFavoritesChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowFavoritesChannel;
            IsFavoritesChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowFavoritesChannel;
            ShowRecommendedToOthersChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowRecommendedToOthersChannel;
            IsRecommendedToOthersChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowRecommendedToOthersChannel;
            IsContextualChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowContextualChannel;
            ShowContextualChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowContextualChannel;
            ShowProjectsChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowProjectsChannel;
            IsProjectsChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowProjectsChannel;
            ShowAssetsChannel = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowAssetsChannel;
            IsAssetsChannelChecked = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowAssetsChannel;
            ShowLPs = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLPs;
            IsCheckedShowLPs = Advisor.Entity.Globals.CASessionInformation.SessionComData.ShowLPs;
            // This replacement comes after the rate was copied into RefreshRateNumericUpDownValue.
            // On this pass the control therefore still gets 0, and only the next load reads the
            // default.
            if (Advisor.Entity.Globals.CASessionInformation.SessionComData.AutoRefreshRate == 0)
            {
                Advisor.Entity.Globals.CASessionInformation.SessionComData.AutoRefreshRate = ConnectAdvisorSettings.DEFAULT_AUTOREFRESH_TIMEOUT_RATE;
            }
        }

        /// <summary>
        /// Cascades the Learn check state to its four sub-channels (QuickStarts, KnowledgeMaps,
        /// LearningPaths and MySuggestions) in both the bound properties and the working copy.
        /// Example: unchecking Learn sets all four to false, and checking it again turns all four
        /// on, including MySuggestions, which is off by default elsewhere.
        /// </summary>
        private void LearnChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.LearnChannelCheckBoxClicked, IsLearnChannelChecked.ToString(), FeatureTrackingAPIWrapper.LearnChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowLearnChannel = IsLearnChannelChecked;
            IsKnowledgeMapsChannelChecked = IsLearnChannelChecked;
            IsQuickStartsChannelChecked = IsLearnChannelChecked;
            IsLearningPathsChannelChecked = IsLearnChannelChecked;
            IsMySuggestionsChannelChecked = IsLearnChannelChecked;
            // The sub-channel values are copied from the properties just set, which all equal
            // IsLearnChannelChecked, so the dialog and the working copy agree.
            localSessionCommonDataObject.ShowKnowledgeMapsChannel = IsKnowledgeMapsChannelChecked;
            localSessionCommonDataObject.ShowQuickStartsChannel = IsQuickStartsChannelChecked;
            localSessionCommonDataObject.ShowLearningPathsChannel = IsLearningPathsChannelChecked;
            localSessionCommonDataObject.ShowMySuggestionsChannel = IsMySuggestionsChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnLearnChannelClicked;
        }

        /// <summary>
        /// This handler and the remaining channel handlers share one pattern. Each marks the
        /// feature with the current state, copies the bound property into the matching Show*Channel
        /// of the working copy, and sets that channel's hint.
        /// </summary>
        private void YoutubeChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.YoutubeChannelCheckBoxClicked, IsYoutubeChannelChecked.ToString(), FeatureTrackingAPIWrapper.YoutubeChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowYoutubeChannel = IsYoutubeChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnYouTubeChannelClicked;
        }

        private void CommunitiesChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.CommunitiesChannelCheckBoxClicked, IsCommunitiesChannelChecked.ToString(), FeatureTrackingAPIWrapper.CommunitiesChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowCommunitiesChannel = IsCommunitiesChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnCommunitiesChannelClicked;
        }

        private void EventsChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.EventsChannelCheckBoxClicked, IsEventsChannelChecked.ToString(), FeatureTrackingAPIWrapper.EventsChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowEventsChannel = IsEventsChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnEventsClicked;
        }

        private void NewsChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.NewsChannelCheckBoxClicked, IsNewsChannelChecked.ToString(), FeatureTrackingAPIWrapper.NewsChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowNewsChannel = IsNewsChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnNewsChannelClicked;
        }
        private void ProjectsChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.ProjectsChannelCheckBoxClicked, IsProjectsChannelChecked.ToString(), FeatureTrackingAPIWrapper.ProjectsChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowProjectsChannel = IsProjectsChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnProjectsChannelClicked;
        }
        private void AssetsChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.AssetsChannelCheckBoxClicked, IsAssetsChannelChecked.ToString(), FeatureTrackingAPIWrapper.ProjectsChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowAssetsChannel = IsAssetsChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnAssetsChannelClicked;
        }

        /// <summary>
        /// Only copies the channel flag. Clearing OpenInBrowser happens earlier, in the
        /// IsSharepointChannelChecked setter, when the binding sets the property to false.
        /// </summary>
        private void SharepointChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.SharepointChannelCheckBoxClicked, IsSharepointChannelChecked.ToString(), FeatureTrackingAPIWrapper.SharepointChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowSharepointChannel = IsSharepointChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnSharepointChannelClicked;
        }

        private void YammerChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.YammerChannelCheckBoxClicked, IsYammerChannelChecked.ToString(), FeatureTrackingAPIWrapper.YammerChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowYammerChannel = IsYammerChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnYammerChannelClicked;
        }

        /// <summary>
        /// The sub-channel handlers change only their own flag and never touch ShowLearnChannel, so
        /// a sub-channel can be turned on while Learn is off. The next ApplySettingsOnDialogue then
        /// shows it as off because of the Learn gating.
        /// </summary>
        private void QuickStartsChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.QuickStartsChannelCheckBoxClicked, IsQuickStartsChannelChecked.ToString(), FeatureTrackingAPIWrapper.QuickStartsChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowQuickStartsChannel = IsQuickStartsChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnQuickStartsChannelClicked;
        }

        private void KnowledgeMapsChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.KnowledgeMapsChannelCheckBoxClicked, IsKnowledgeMapsChannelChecked.ToString(), FeatureTrackingAPIWrapper.KnowledgeMapsChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowKnowledgeMapsChannel = IsKnowledgeMapsChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnKnowledgeMapsChannelClicked;
        }

        private void LearningPathsChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.LearningPathsChannelCheckBoxClicked, IsLearningPathsChannelChecked.ToString(), FeatureTrackingAPIWrapper.LearningPathsChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowLearningPathsChannel = IsLearningPathsChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnLearningPathsChannelClicked;
        }

        private void MySuggestionsChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.MySuggestionsChannelCheckBoxClicked, IsMySuggestionsChannelChecked.ToString(), FeatureTrackingAPIWrapper.MySuggestionsChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowMySuggestionsChannel = IsMySuggestionsChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnMySuggestionsChannelClicked;
        }

        /// <summary>
        /// Not tied to the Learn channel, either in LearnChannel_Checked or in the load gating.
        /// </summary>
        private void MyOngoingTrainingsChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.MyOngoingTrainingsChannelCheckBoxClicked, IsMyOngoingTrainingsChannelChecked.ToString(), FeatureTrackingAPIWrapper.MyOngoingTrainingsChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowMyOngoingTrainingsChannel = IsMyOngoingTrainingsChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnMyOngoingTrainingsChannelClicked;
        }

        private void FavoritesChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.FavoritesChannelCheckBoxClicked, IsFavoritesChannelChecked.ToString(), FeatureTrackingAPIWrapper.FavoritesChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowFavoritesChannel = IsFavoritesChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnFavoritesChannelClicked;
        }

        private void RecommendedToOthersChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.RecommendedToOthersChannelCheckBoxClicked, IsRecommendedToOthersChannelChecked.ToString(), FeatureTrackingAPIWrapper.RecommendedToOthersChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowRecommendedToOthersChannel = IsRecommendedToOthersChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnRecommendedToOthersChannelClicked;
        }

        /// <summary>
        /// ShowContextualChannel is part of the OKButton_Click comparison, so toggling it away from
        /// its loaded value and pressing OK raises OnThemeChanged.
        /// </summary>
        private void ContextualChannel_Checked(object obj)
        {
            FeatureTrackingAPIWrapper.MarkFeature(Constants.ContextualChannelCheckBoxClicked, IsContextualChannelChecked.ToString(), FeatureTrackingAPIWrapper.ContextualChannelCheckBoxClicked);
            localSessionCommonDataObject.ShowContextualChannel = IsContextualChannelChecked;
            SettingHint = SA.Resources.ToolDescriptionOnContextualClicked;
        }

      
        #endregion

        #region Properties
        /// <summary>
        /// An equal value returns early. Any other value notifies and then calls
        /// RefreshRateNumericUpDown_ValueChanged, so every distinct value written by the user, the
        /// load or the restore restarts the timer. Example: two successive distinct values mean two
        /// restarts.
        /// </summary>
        public double RefreshRateNumericUpDownValue
        {
            get => m_refreshRateNumericUpDownValue;
            set
            {
                if (m_refreshRateNumericUpDownValue == value)
                {
                    return;
                }
                m_refreshRateNumericUpDownValue = value;
                RaisePropertyChanged("RefreshRateNumericUpDownValue");
                RefreshRateNumericUpDown_ValueChanged();
            }
        }
        public bool IsEnabledAutoRefreshCheck
        {
            get => m_isEnabledAutoRefreshCheck;
            set
            {
                if (m_isEnabledAutoRefreshCheck == value)
                {
                    return;
                }
                m_isEnabledAutoRefreshCheck = value;
                RaisePropertyChanged("IsEnabledAutoRefreshCheck");
            }
        }

        /// <summary>
        /// Enabled state of the save-settings button. It is driven by the two radio-button
        /// handlers, ApplySettingsOnDialogue and RestoreButton_Click.
        /// </summary>
        public bool IsSavedSettingsButtonEnabled 
        {
            get => m_isSavedSettingsButtonEnabled;
            set
            {
                if (m_isSavedSettingsButtonEnabled == value)
                {
                    return;
                }
                m_isSavedSettingsButtonEnabled = value;
                RaisePropertyChanged("IsSavedSettingsButtonEnabled");
            }
        }

        public bool IsSavedSettingsChecked 
        {
            get => m_isSavedSettingsChecked;
            set
            {
                if (m_isSavedSettingsChecked == value)
                {
                    return;
                }
                m_isSavedSettingsChecked = value;
                RaisePropertyChanged("IsSavedSettingsChecked");
            }
        }

        /// <summary>
        /// Bound check state for auto-refresh. AutoRefreshChecked reads the backing field after the
        /// binding has written it.
        /// </summary>
        public bool IsAutoRefreshChecked 
        {
            get => m_isAutoRefreshChecked;
            set
            {
                if (m_isAutoRefreshChecked == value)
                {
                    return;
                }
                m_isAutoRefreshChecked = value;
                RaisePropertyChanged("IsAutoRefreshChecked");
            }
        }

        /// <summary>
        /// OKButton_Click reads only this property to choose the "N"/"Y" flag, so
        /// IsSavedSettingsChecked has no effect on the committed value.
        /// </summary>
        public bool IsLastSettingsChecked 
        {
            get => m_isLastSettingsChecked;
            set
            {
                if (m_isLastSettingsChecked == value)
                {
                    return;
                }
                m_isLastSettingsChecked = value;
                RaisePropertyChanged("IsLastSettingsChecked");
            }
        }

        public bool IsModernUIChecked 
        {
            get => m_isModernUIChecked;
            set
            {
                if (m_isModernUIChecked == value)
                {
                    return;
                }
                m_isModernUIChecked = value;
                RaisePropertyChanged("IsModernUIChecked");
            }
        }

        public bool IsClassicUIChecked 
        {
            get => m_isClassicUIChecked;
            set
            {
                if (m_isClassicUIChecked == value)
                {
                    return;
                }
                m_isClassicUIChecked = value;
                RaisePropertyChanged("IsClassicUIChecked");
            }
        }

        /// <summary>
        /// UseCompactUI_Checked reads this through the property rather than the field.
        /// </summary>
        public bool IsCompactUIChecked 
        {
            get => m_isCompactUIChecked;
            set
            {
                if (m_isCompactUIChecked == value)
                {
                    return;
                }
                m_isCompactUIChecked = value;
                RaisePropertyChanged("IsCompactUIChecked");
            }
        }

        public bool IsCheckedLaunchOnStartup 
        {
            get => m_isCheckedLaunchOnStartup;
            set
            {
                if (m_isCheckedLaunchOnStartup == value)
                {
                    return;
                }
                m_isCheckedLaunchOnStartup = value;
                RaisePropertyChanged("IsCheckedLaunchOnStartup");
            }
        }

        /// <summary>
        /// The property name differs from its field's name. Each setter passes its property name as
        /// a string literal, so renaming a property means updating that string as well.
        /// </summary>
        public bool IsCheckedAlwaysOnTop
        {
            get => m_isAlwaysOnTopChecked;
            set
            {
                if (m_isAlwaysOnTopChecked == value)
                {
                    return;
                }
                m_isAlwaysOnTopChecked = value;
                RaisePropertyChanged("IsCheckedAlwaysOnTop");
            }
        }

        public bool IsCheckedShowLPs
        {
            get => m_isShowLPsChecked;
            set
            {
                if (m_isShowLPsChecked == value)
                {
                    return;
                }
                m_isShowLPsChecked = value;
                RaisePropertyChanged("IsCheckedShowLPs");
            }
        }

        public bool IsCheckedOpenInBrowser
        {
            get => m_isOpenInBrowserChecked;
            set
            {
                if (m_isOpenInBrowserChecked == value)
                {
                    return;
                }
                m_isOpenInBrowserChecked = value;
                RaisePropertyChanged("IsCheckedOpenInBrowser");
            }
        }

        /// <summary>
        /// Tabs are compared by Name, not by reference, so assigning a different TabItem with the
        /// same Name is ignored. A null value throws NullReferenceException when Name is read.
        /// </summary>
        public TabItem SelectedTabItem
        {
            get => m_selectedTabItem;
            set
            {
                if (m_selectedTabItem.Name.Equals(value.Name))
                {
                    return;
                }
                m_selectedTabItem = value;
                RaisePropertyChanged("SelectedTabItem");
            }
        }

        /// <summary>
        /// Stored separately from SelectedTabItem, and neither setter updates the other.
        /// </summary>
        public int SelectedTabIndex
        {
            get => m_SelectedTabIndex;
            set
            {
                if (m_SelectedTabIndex == value)
                {
                    return;
                }
                m_SelectedTabIndex = value;
                RaisePropertyChanged("SelectedTabIndex");
            }
        }

        /// <summary>
        /// Setting this property does not cascade to the sub-channels. The cascade lives in
        /// LearnChannel_Checked, which runs from LearnChannelClickedCommand.
        /// </summary>
        public bool IsLearnChannelChecked
        {
            get => m_isLearnChannelChecked;
            set
            {
                if (m_isLearnChannelChecked == value)
                {
                    return;
                }
                m_isLearnChannelChecked = value;
                RaisePropertyChanged("IsLearnChannelChecked");
            }
        }

        public bool IsYoutubeChannelChecked
        {
            get => m_isYoutubeChannelChecked;
            set
            {
                if (m_isYoutubeChannelChecked == value)
                {
                    return;
                }
                m_isYoutubeChannelChecked = value;
                RaisePropertyChanged("IsYoutubeChannelChecked");
            }
        }
        public bool IsCommunitiesChannelChecked
        {
            get => m_isCommunitiesChannelChecked;
            set
            {
                if (m_isCommunitiesChannelChecked == value)
                {
                    return;
                }
                m_isCommunitiesChannelChecked = value;
                RaisePropertyChanged("IsCommunitiesChannelChecked");
            }
        }
        public bool IsEventsChannelChecked
        {
            get => m_isEventsChannelChecked;
            set
            {
                if (m_isEventsChannelChecked == value)
                {
                    return;
                }
                m_isEventsChannelChecked = value;
                RaisePropertyChanged("IsEventsChannelChecked");
            }
        }
        public bool IsNewsChannelChecked
        {
            get => m_isNewsChannelChecked;
            set
            {
                if (m_isNewsChannelChecked == value)
                {
                    return;
                }
                m_isNewsChannelChecked = value;
                RaisePropertyChanged("IsNewsChannelChecked");
            }
        }

        /// <summary>
        /// Turning this channel off also clears the open-in-browser option, in both the bound
        /// property and the working copy, before the new value is stored and notified. The clearing
        /// happens only on a real true-to-false change, because an equal value returns early first.
        /// </summary>
        public bool IsSharepointChannelChecked
        {
            get => m_isSharepointChannelChecked;
            set
            {
                if (m_isSharepointChannelChecked == value)
                {
                    return;
                }
                if (value == false)
                {
                    IsCheckedOpenInBrowser = false;
                    // Dereferences localSessionCommonDataObject, which is why the constructor
                    // clones it before calling ApplySettingsOnDialogue.
                    localSessionCommonDataObject.OpenInBrowser = false;
                }
                m_isSharepointChannelChecked = value;
                RaisePropertyChanged("IsSharepointChannelChecked");
            }
        }
        public bool IsYammerChannelChecked
        {
            get => m_isYammerChannelChecked;
            set
            {
                if (m_isYammerChannelChecked == value)
                {
                    return;
                }
                m_isYammerChannelChecked = value;
                RaisePropertyChanged("IsYammerChannelChecked");
            }
        }


        /// <summary>
        /// The sub-channels follow the Learn channel only when loaded by ApplySettingsOnDialogue
        /// and when cascaded by LearnChannel_Checked. The setters themselves have no such rule.
        /// </summary>
        public bool IsQuickStartsChannelChecked
        {
            get => m_isQuickStartsChannelChecked;
            set
            {
                if (m_isQuickStartsChannelChecked == value)
                {
                    return;
                }
                m_isQuickStartsChannelChecked = value;
                RaisePropertyChanged("IsQuickStartsChannelChecked");
            }
        }

        public bool IsKnowledgeMapsChannelChecked
        {
            get => m_isKnowledgeMapsChannelChecked;
            set
            {
                if (m_isKnowledgeMapsChannelChecked == value)
                {
                    return;
                }
                m_isKnowledgeMapsChannelChecked = value;
                RaisePropertyChanged("IsKnowledgeMapsChannelChecked");
            }
        }

        public bool IsLearningPathsChannelChecked
        {
            get => m_isLearningPathsChannelChecked;
            set
            {
                if (m_isLearningPathsChannelChecked == value)
                {
                    return;
                }
                m_isLearningPathsChannelChecked = value;
                RaisePropertyChanged("IsLearningPathsChannelChecked");
            }
        }

        public bool IsMySuggestionsChannelChecked
        {
            get => m_isMySuggestionsChannelChecked;
            set
            {
                if (m_isMySuggestionsChannelChecked == value)
                {
                    return;
                }
                m_isMySuggestionsChannelChecked = value;
                RaisePropertyChanged("IsMySuggestionsChannelChecked");
            }
        }

        public bool IsMyOngoingTrainingsChannelChecked
        {
            get => m_isMyOngoingTrainingsChannelChecked;
            set
            {
                if (m_isMyOngoingTrainingsChannelChecked == value)
                {
                    return;
                }
                m_isMyOngoingTrainingsChannelChecked = value;
                RaisePropertyChanged("IsMyOngoingTrainingsChannelChecked");
            }
        }

        public bool IsFavoritesChannelChecked
        {
            get => m_isFavoritesChannelChecked;
            set
            {
                if (m_isFavoritesChannelChecked == value)
                {
                    return;
                }
                m_isFavoritesChannelChecked = value;
                RaisePropertyChanged("IsFavoritesChannelChecked");
            }
        }

        public bool IsRecommendedToOthersChannelChecked
        {
            get => m_isRecommendedToOthersChannelChecked;
            set
            {
                if (m_isRecommendedToOthersChannelChecked == value)
                {
                    return;
                }
                m_isRecommendedToOthersChannelChecked = value;
                RaisePropertyChanged("IsRecommendedToOthersChannelChecked");
            }
        }
        public bool IsProjectsChannelChecked
        {
            get => m_isProjectsChannelChecked;
            set
            {
                if (m_isProjectsChannelChecked == value)
                {
                    return;
                }
                m_isProjectsChannelChecked = value;
                RaisePropertyChanged("IsProjectsChannelChecked");
            }
        }
        public bool IsAssetsChannelChecked
        {
            get => m_isAssetsChannelChecked;
            set
            {
                if (m_isAssetsChannelChecked == value)
                {
                    return;
                }
                m_isAssetsChannelChecked = value;
                RaisePropertyChanged("IsAssetsChannelChecked");
            }
        }
        public string QuickStartsChannelCheckBoxToolTip
        {
            get => m_quickStartsChannelCheckBoxToolTip;
            set
            {
                if (m_quickStartsChannelCheckBoxToolTip == value)
                {
                    return;
                }
                m_quickStartsChannelCheckBoxToolTip = value;
                RaisePropertyChanged("QuickStartsChannelCheckBoxToolTip");
            }
        }

        public bool IsContextualChannelChecked
        {
            get => m_contextualChannelChecked;
            set
            {
                if (m_contextualChannelChecked == value)
                {
                    return;
                }
                m_contextualChannelChecked = value;
                RaisePropertyChanged("IsContextualChannelChecked");
            }
        }

        /// <summary>
        /// Unlike the other setters, this one has no equality check, so every assignment raises
        /// PropertyChanged even when the text is unchanged.
        /// </summary>
        public String SettingHint { get => m_SettingHint; set {
                m_SettingHint = value;
                RaisePropertyChanged("SettingHint");
            } }

        /// <summary>
        /// Read-only and computed from the global session information on every get. No change
        /// notification is raised from here, so a later change to that value shows only when the
        /// binding reads it again.
        /// </summary>
        public string YammerChannelText
        {
            get
            {
                return Advisor.Entity.Globals.CASessionInformation.OrgSocialChannelName;
            }
        }

        /// <summary>
        /// Same as YammerChannelText, but returns the global OrgData value.
        /// </summary>
        public string SharePointChannelText
        {
            get
            {
                return Advisor.Entity.Globals.CASessionInformation.OrgData;
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each command getter builds a new RelayCommand on every read, so every binding evaluation
        /// receives a fresh instance. The lambda only forwards the command parameter to the private
        /// handler, and no can-execute delegate is passed.
        /// </summary>
        public ICommand AlwaysOnTopCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    AlwaysOnTopChecked(obj);
                });
            }
        }

        /// <summary>
        /// AutoRefreshCommand and AutoRefreshCheckCommand both forward to AutoRefreshChecked, so
        /// either binding runs the same tracking, storage and timer stop.
        /// </summary>
        public ICommand AutoRefreshCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    AutoRefreshChecked(obj);
                });
            }
        }

        public ICommand AutoRefreshCheckCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    AutoRefreshChecked(obj);
                });
            }
        }

       

        public ICommand UnloadedWindowCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    UnloadWindow(obj);
                });
            }
        }

        /// <summary>
        /// Forwards to ClosedWindow, which ends the feature tracking begun in the constructor.
        /// </summary>
        public ICommand ClosedWindowCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    ClosedWindow(obj);
                });
            }
        }

        /// <summary>
        /// Forwards to LastSettingsRadioButton_Click, which can disable the save-settings button.
        /// </summary>
        public ICommand LastSettingsRadioButtonCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    LastSettingsRadioButton_Click(obj);
                });
            }
        }

        public ICommand SavedSettingsRadioButtonCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    SavedSettingsRadioButton_Click(obj);
                });
            }
        }

        public ICommand CompactUIClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    UseCompactUI_Checked(obj);
                });
            }
        }

        /// <summary>
        /// Only marks the save request. The save itself runs when OkButtonClickedCommand executes.
        /// </summary>
        public ICommand SavedSettingsButtonCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    SaveSettingsButton_Click(obj);
                });
            }
        }

        /// <summary>
        /// Resets the dialog and the working copy to defaults. The changes stay uncommitted until
        /// OkButtonClickedCommand runs.
        /// </summary>
        public ICommand RestoreButtonClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    RestoreButton_Click(obj);
                });
            }
        }

        /// <summary>
        /// The only path in this class that writes the working copy to the global session data.
        /// </summary>
        public ICommand OkButtonClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    OKButton_Click(obj);
                });
            }
        }

        /// <summary>
        /// Raises OnClosingWindow and reloads the dialog from the global data without committing
        /// anything.
        /// </summary>
        public ICommand CancelButtonClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    CancelButton_Click(obj);
                });
            }
        }

        public ICommand LaunchOnStartupCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    LaunchOnStartupCheckBoxChanged(obj);
                });
            }
        }

        public ICommand OpenInBrowserCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    OpenInBrowserChecked(obj);
                });
            }
        }

        /// <summary>
        /// Forwards to ShowLPsChecked, the one handler without a feature-tracking mark.
        /// </summary>
        public ICommand ShowLPsCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    ShowLPsChecked(obj);
                });
            }
        }

        /// <summary>
        /// Runs the cascade that sets the four Learn sub-channels to the Learn channel's state.
        /// </summary>
        public ICommand LearnChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    LearnChannel_Checked(obj);
                });
            }
        }
        public ICommand YoutubeChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    YoutubeChannel_Checked(obj);
                });
            }
        }
        public ICommand CommunitiesChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    CommunitiesChannel_Checked(obj);
                });
            }
        }
        public ICommand EventsChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    EventsChannel_Checked(obj);
                });
            }
        }
        public ICommand NewsChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    NewsChannel_Checked(obj);
                });
            }
        }

        /// <summary>
        /// Forwards to SharepointChannel_Checked. If the channel was turned off, the property
        /// setter has already cleared open-in-browser.
        /// </summary>
        public ICommand SharepointChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    SharepointChannel_Checked(obj);
                });
            }
        }
        public ICommand YammerChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    YammerChannel_Checked(obj);
                });
            }
        }
      
       

        /// <summary>
        /// The four sub-channel commands change only their own channel flag and leave the Learn
        /// channel untouched.
        /// </summary>
        public ICommand QuickStartsChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    QuickStartsChannel_Checked(obj);
                });
            }
        }

        public ICommand KnowledgeMapsChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    KnowledgeMapsChannel_Checked(obj);
                });
            }
        }

        public ICommand LearningPathsChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    LearningPathsChannel_Checked(obj);
                });
            }
        }

        public ICommand MySuggestionsChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    MySuggestionsChannel_Checked(obj);
                });
            }
        }

        /// <summary>
        /// Forwards to MyOngoingTrainingsChannel_Checked, whose channel is independent of the Learn
        /// cascade.
        /// </summary>
        public ICommand MyOngoingTrainingsChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    MyOngoingTrainingsChannel_Checked(obj);
                });
            }
        }

        public ICommand FavoritesChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    FavoritesChannel_Checked(obj);
                });
            }
        }

        public ICommand RecommendedToOthersChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    RecommendedToOthersChannel_Checked(obj);
                });
            }
        }
       
        /// <summary>
        /// Toggling this channel and pressing OK can raise OnThemeChanged, because
        /// ShowContextualChannel is among the compared flags.
        /// </summary>
        public ICommand ContextualChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    ContextualChannel_Checked(obj);
                });
            }
        }

        public ICommand ProjectsChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    ProjectsChannel_Checked(obj);
                });
            }
        }
        /// <summary>
        /// Like the other channel commands, this one changes only the working copy, which reaches
        /// the global data when OK is pressed.
        /// </summary>
        public ICommand AssetsChannelClickedCommand
        {
            get
            {
                return new RelayCommand<object>((obj) =>
                {
                    AssetsChannel_Checked(obj);
                });
            }
        }
        #endregion
    }
}
