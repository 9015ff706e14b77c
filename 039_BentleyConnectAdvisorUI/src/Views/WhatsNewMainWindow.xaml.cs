/*
 * Hosts the What's New view. It binds a new WhatsNewViewModel as DataContext and starts the view
 * model's load work on a background task when the window is loaded. Closing is cancelled and the
 * shared UIController.WhatsNewMainWindow instance is hidden instead, so it can be shown again
 * later. The startup checkbox saves ShowWhatsNewOnStartUp to session data and records each change
 * with feature tracking.
 */
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.UI.ViewModels;
using Common.Logging;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Bentley.Connect.Advisor.UI.Views
{
    public partial class WhatsNewMainWindow : Window
    {
        public WhatsNewViewModel ViewModel { get; set; }

        public WhatsNewMainWindow()
        {
            InitializeComponent();
            // Builds the window icon from a resource path turned into a Uri; this runs outside any
            // try, so a failure here propagates out of the constructor.
            this.Icon = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisorIcon)));
            ViewModel = new WhatsNewViewModel();
            DataContext = ViewModel;
        }

        private void WhatsNewWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Topmost is cleared only when the session says AlwaysOnTop is false; otherwise
                // the setting from the XAML stays as it is.
                if (CASessionInformation.SessionComData.AlwaysOnTop == false)
                {
                    UIController.WhatsNewMainWindow.Topmost = false;
                }
                // WindowLoaded runs on a thread-pool thread so the UI thread is not blocked. This
                // try/catch only covers scheduling the task, not exceptions thrown inside
                // WindowLoaded.
                Task.Run(() =>
                {
                    ViewModel.WindowLoaded();
                    return;
                });
            }
            catch (Exception e1)
            {
                Logger.Error("Error in WhatsNewWindow_Loaded methos", e1);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // Cancelling the close keeps the window object alive so UIController can reuse it;
                // hiding it gives the user the look of a close.
                e.Cancel = true;
                if (UIController.WhatsNewMainWindow != null)
                {
                    UIController.WhatsNewMainWindow.Hide();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error in Window_Closing methos of WhatsNew", ex);
            }
        }

        private void checkbox_Startup_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox checkBox = (CheckBox)sender;
                CASessionInformation.SessionComData.ShowWhatsNewOnStartUp = false;
                // Stores false in session data and records the change, with the checkbox state
                // written as a culture-formatted boolean.
                FeatureTrackingAPIWrapper.MarkFeature(Connect.SmartAdvisor.UI.Properties.Constants.ShowWhatsNewOnStartUpClicked, checkBox.IsChecked.Value.ToString(CultureInfo.CurrentCulture), FeatureTrackingAPIWrapper.WhatsNewShowOnStartupClicked);
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in WhatsNew startup checkbox unchecked", ex);
            }
        }

        private void checkbox_Startup_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox checkBox = (CheckBox)sender;
                CASessionInformation.SessionComData.ShowWhatsNewOnStartUp = true;
                FeatureTrackingAPIWrapper.MarkFeature(Connect.SmartAdvisor.UI.Properties.Constants.ShowWhatsNewOnStartUpClicked, checkBox.IsChecked.Value.ToString(CultureInfo.CurrentCulture), FeatureTrackingAPIWrapper.WhatsNewShowOnStartupClicked);
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in WhatsNew screen startup checkbox checked", ex);
            }
        }

        /// <summary>
        /// Static logger shared by all instances of this window.
        /// </summary>
        private static ILog Logger = LogManager.GetLogger(typeof(WhatsNewMainWindow));
    }
}
