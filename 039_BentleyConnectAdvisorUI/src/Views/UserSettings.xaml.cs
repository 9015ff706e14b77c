/*
 * Shows the user settings window bound to a fresh UserSettingsViewModel. When the session is not
 * IsSharepoint, it hides the open-in-browser option and shortens the window to match. It closes
 * itself when the view model raises its static closing event. Hovering a setting button passes
 * that button's Tag to the view model as the hint key.
 */
using Bentley.Connect.Advisor.UI.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Common.Logging;

namespace Bentley.Connect.Advisor.UI.Views
{
    /// <summary>
    /// UserSettings.xaml
    /// </summary>
    public partial class UserSettings : Window
    {
        private static ILog Logger = LogManager.GetLogger(typeof(UserSettings));

        /// <summary>
        /// Gets or sets the ViewModel.
        /// </summary>
        /// <value>
        /// The ViewModel.
        /// </value>
        public UserSettingsViewModel ViewModel { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSettings"/> class.
        /// </summary>
        public UserSettings()
        {
            InitializeComponent();
            ViewModel = new UserSettingsViewModel();
            DataContext = ViewModel;
            if (!Entity.Globals.CASessionInformation.IsSharepoint)
            {
                OpenInBrowserCheckBox.Visibility = Visibility.Collapsed;
                // The 10 units taken off the height make up for the collapsed checkbox row.
                UserSettings1.Height = UserSettings1.Height - 10;
            }
            // OnClosingWindow is static, so the event keeps this window referenced until the
            // handler is removed.
            UserSettingsViewModel.OnClosingWindow += UserSettingsViewModel_OnClosingWindow;
        }

        private void UserSettingsViewModel_OnClosingWindow(object sender, EventArgs e)
        {
            // Detaching before Close keeps a later raise from reaching a closed window and lets
            // the window be collected.
            UserSettingsViewModel.OnClosingWindow -= UserSettingsViewModel_OnClosingWindow;
            Close();
        }

        private void OnMouseEnter_SettingHint(object sender, MouseEventArgs e)
        {
            try
            {
                ButtonBase button = e.Source as ButtonBase;
                // Convert.ToString gives an empty string for a null Tag, so buttons without a Tag
                // set no hint. A Source that is not a ButtonBase leaves button null, and the
                // exception that follows is logged below.
                string tToolSelected = Convert.ToString(button.Tag);
                if (!string.IsNullOrEmpty(tToolSelected))
                {
                    ViewModel.SetSettingHint(tToolSelected);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error in OnMouseEnter_SettingHint ", ex);
            }
        }
    }
}
