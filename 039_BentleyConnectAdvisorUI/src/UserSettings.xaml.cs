/*
 * A WPF settings window that copies the shared session settings into its controls when it loads,
 * then writes each control change straight back into that shared state. Checkbox handlers also
 * apply effects at once: they start or stop the auto-refresh timer and set the reader window's
 * Topmost flag. The layout choice is recorded at load and compared when the window unloads, so the
 * reader's layout is switched once on leaving rather than on each click. Feature-usage tracking
 * starts at load and ends on OK and on close.
 */
using System;
using System.Windows;
using Bentley.Connect.Advisor.UI.Properties;
using System.Windows.Controls;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Interaction logic for UserSettings.xaml
    /// </summary>
    public partial class DialogueSettings : Window
    {
        /// <summary>
        /// Snapshot of the layout choice at load, also reset by Restore; Unload compares it with
        /// the session value to decide whether the reader's layout must be switched.
        /// </summary>
        private bool ClassicUI = true;
        public DialogueSettings()
        {
            InitializeComponent();
        }

        private void UserSettings_load(object sender, RoutedEventArgs e)
        {
            Utilities.StartFeature(Constants.UserSettingsItemClicked, string.Empty, FeatureTracking.UserSettingsItemClicked);
            // UseUserSaved is a "Y"/"N" string; any other value leaves both radio buttons and the
            // save button as the markup sets them.
            if (SmartAdvisorInformation.UseUserSaved == "Y")
            {
                this.SavedSettings.IsChecked = true;
            }
            if (SmartAdvisorInformation.UseUserSaved == "N")
            {
                this.LastSettings.IsChecked = true;
                this.SavedSettingsButton.IsEnabled = false;
            }

            this.LaunchOnStartupCheck.IsChecked = SmartAdvisorInformation.SessionComData.LaunchCAOnStartup;
            this.AutoRefreshCA.IsChecked = SmartAdvisorInformation.SessionComData.AutoRefresh;
            // IsChecked is bool?, so a null state does not equal false and takes the else branch,
            // which enables the spinner.
            if (this.AutoRefreshCA.IsChecked == false)
            {
                this.AutoRefreshSpinnerLabel.IsEnabled = false;
                this.RefreshRateNumericUpDown.IsEnabled = false;
            }
            else
            {
                this.AutoRefreshSpinnerLabel.IsEnabled = true;
                this.RefreshRateNumericUpDown.IsEnabled = true;
            }

            // A zero rate means it was never set; the default is written back into the session
            // data, not only into the spinner.
            if (SmartAdvisorInformation.SessionComData.AutoRefreshRate == 0)
            {
                //This is an old user whose the value is not set
                SmartAdvisorInformation.SessionComData.AutoRefreshRate = Utilities.DEFAULT_AUTOREFRESH_TIMEOUT_RATE;
            }

            RefreshRateNumericUpDown.Value = SmartAdvisorInformation.SessionComData.AutoRefreshRate;

            this.UseClassicTabsUI.IsChecked = SmartAdvisorInformation.SessionComData.UseClassicTabsUI;
            this.UseModernUI.IsChecked = SmartAdvisorInformation.SessionComData.UseModernUI;
            ClassicUI = SmartAdvisorInformation.SessionComData.UseClassicTabsUI;
            this.AlwaysOnTopCheck.IsChecked = SmartAdvisorInformation.SessionComData.AlwaysOnTop;
            // Subscribing only after the spinner's value is assigned above means that assignment
            // does not trigger the timer rebuild in the handler.
            RefreshRateNumericUpDown.ValueChanged += RefreshRateNumericUpDown_ValueChanged;
        }

        /// <summary>
        /// Stores the new rate in the shared session data, then disposes the auto-refresh timer and
        /// initializes a new one.
        /// </summary>
        private void RefreshRateNumericUpDown_ValueChanged(object sender, RoutedEventArgs e)
        {
            SmartAdvisorInformation.SessionComData.AutoRefreshRate = RefreshRateNumericUpDown.Value;
            Helpers.AutoRefreshMgr.DisposeTimer();
            Helpers.AutoRefreshMgr.Initialize();
        }

        private void RestoreButton_Click(object sender, RoutedEventArgs e)
        {
            Utilities.MarkFeature(string.Empty, string.Empty, FeatureTracking.RestoreButtonClicked);
            // After the reader resets its own settings, the controls below are set to their
            // defaults; assigning IsChecked raises the usual WPF Checked or Unchecked event
            // whenever a box's state actually changes.
            UIController.RSSReaderUI.rssReader.resetAllSettings();
            this.LastSettings.IsChecked = true;
            this.SavedSettings.IsChecked = false;
            this.SavedSettingsButton.IsEnabled = false;
            this.LaunchOnStartupCheck.IsChecked = true;
            this.AutoRefreshCA.IsChecked = false;
            this.RefreshRateNumericUpDown.IsEnabled = false;
            this.AutoRefreshSpinnerLabel.IsEnabled = false;
            RefreshRateNumericUpDown.Value = Utilities.DEFAULT_AUTOREFRESH_TIMEOUT_RATE;
            this.UseClassicTabsUI.IsChecked = true;
            this.UseModernUI.IsChecked = false;
            // Resets the load-time snapshot, so Unload compares the final choice against the
            // classic layout.
            ClassicUI = true;
            this.AlwaysOnTopCheck.IsChecked = true;
        }

        private void LastSettingsRadioButton_Click(object sender, RoutedEventArgs e)
        {
            Utilities.MarkFeature(string.Empty, string.Empty, FeatureTracking.LastSettingsRadioButtonClicked);
            // Choosing last settings also disables the save button, and choosing saved settings
            // enables it again, so the button is only usable in saved mode.
            if (this.LastSettings.IsChecked == true)
            {
                SmartAdvisorInformation.UseUserSaved = "N";
                this.SavedSettingsButton.IsEnabled = false;
            }
            else
            {
                SmartAdvisorInformation.UseUserSaved = "Y";
            }
        }

        private void SavedSettingsRadioButton_Click(object sender, RoutedEventArgs e)
        {
            Utilities.MarkFeature(string.Empty, string.Empty, FeatureTracking.SavedSettingsRadioButtonClicked);
            if (this.SavedSettings.IsChecked == true)
            {
                SmartAdvisorInformation.UseUserSaved = "Y";
                this.SavedSettingsButton.IsEnabled = true;
            }
            else
            {
                SmartAdvisorInformation.UseUserSaved = "N";
            }
        }

        private void SaveSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            Utilities.MarkFeature(string.Empty, string.Empty, FeatureTracking.SavedSettingsButtonClicked);
            // Saving is delegated to the reader; this window only records the click.
            UIController.RSSReaderUI.rssReader.OnClickSave();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window, then ends the tracking that started when the window loaded.
            this.Close();
            Utilities.EndFeature(FeatureTracking.UserSettingsItemClicked);
        }

        private void CASettings_Closed(object sender, EventArgs e)
        {
            Utilities.EndFeature(FeatureTracking.UserSettingsItemClicked);
        }

        private void LaunchOnStartupCheck_Checked(object sender, RoutedEventArgs e)
        {
            Utilities.MarkFeature(string.Empty, string.Empty, FeatureTracking.LaunchOnStartupCheckClicked);
            var checkBox = (CheckBox)sender;
            // A null state counts as on here, while the Unchecked handler below counts null as
            // off.
            SmartAdvisorInformation.SessionComData.LaunchCAOnStartup = checkBox.IsChecked ?? true;
        }

        private void LaunchOnStartupCheck_UnChecked(object sender, RoutedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            SmartAdvisorInformation.SessionComData.LaunchCAOnStartup = checkBox.IsChecked ?? false;
        }

        private void UseClassicTabsUI_Checked(object sender, RoutedEventArgs e)
        {
            // The classic and modern flags are always written as opposites, so after this handler
            // or the modern one, exactly one of them is true in the session data.
            Utilities.MarkFeature(string.Empty, string.Empty, FeatureTracking.UseClassicTabsUIRadioButtonClicked);
            if (this.UseClassicTabsUI.IsChecked == true)
            {
                SmartAdvisorInformation.SessionComData.UseClassicTabsUI = true;
                SmartAdvisorInformation.SessionComData.UseModernUI = false;
            }
            else
            {
                SmartAdvisorInformation.SessionComData.UseClassicTabsUI = false;
                SmartAdvisorInformation.SessionComData.UseModernUI = true;
            }
        }

        private void UseModernUI_Checked(object sender, RoutedEventArgs e)
        {
            Utilities.MarkFeature(string.Empty, string.Empty, FeatureTracking.UseModernUIRadioButtonClicked);
            if (this.UseModernUI.IsChecked == true)
            {
                SmartAdvisorInformation.SessionComData.UseModernUI = true;
                SmartAdvisorInformation.SessionComData.UseClassicTabsUI = false;
            }
            else
            {
                SmartAdvisorInformation.SessionComData.UseModernUI = false;
                SmartAdvisorInformation.SessionComData.UseClassicTabsUI = true;
            }
        }

        private void UserSettings_Unload(object sender, RoutedEventArgs e)
        {
            // Example: the window opens with classic tabs (snapshot true) and the user picks
            // modern, so the session flag becomes false, the values differ and changeUI runs once.
            // Picking modern and then classic again leaves them equal, and nothing is switched.
            if(!ClassicUI.Equals(SmartAdvisorInformation.SessionComData.UseClassicTabsUI))
            {
                UIController.RSSReaderUI.rssReader.changeUI();
            }
        }
        private void AutoRefreshCheck_Checked(object sender, RoutedEventArgs e)
        {
            Utilities.MarkFeature(string.Empty, string.Empty, FeatureTracking.AutoRefreshCheckClicked);
            var checkBox = (CheckBox)sender;
            SmartAdvisorInformation.SessionComData.AutoRefresh = checkBox.IsChecked ?? true;
            RefreshRateNumericUpDown.IsEnabled = true;
            AutoRefreshSpinnerLabel.IsEnabled = true;
            // Turning auto-refresh on starts the timer straight away and enables the rate
            // controls; the Unchecked handler reverses both.
            Helpers.AutoRefreshMgr.StartTimer();
        }

        private void AutoRefreshCheck_UnChecked(object sender, RoutedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            SmartAdvisorInformation.SessionComData.AutoRefresh = checkBox.IsChecked ?? false;
            RefreshRateNumericUpDown.IsEnabled = false;
            AutoRefreshSpinnerLabel.IsEnabled = false;
            Helpers.AutoRefreshMgr.StopTimer();
        }

        private void AlwaysOnTopCheck_Checked(object sender, RoutedEventArgs e)
        {
            Utilities.MarkFeature(string.Empty, string.Empty, FeatureTracking.AlwaysOnTopCheckClicked);
            var checkBox = (CheckBox)sender;
            SmartAdvisorInformation.SessionComData.AlwaysOnTop = checkBox.IsChecked ?? true;
            // The reader window's Topmost is set straight away, as well as being stored in the
            // session data.
            UIController.RSSReaderUI.Topmost = true;
        }
        private void AlwaysOnTopCheck_UnChecked(object sender, RoutedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            SmartAdvisorInformation.SessionComData.AlwaysOnTop = checkBox.IsChecked ?? false;
            // Clearing the box drops the reader window out of topmost at once; a null state is
            // stored as off.
            UIController.RSSReaderUI.Topmost = false;
        }
    }
}
