/*
 * Window hosting the settings panel. A close request just closes it, while an update request first
 * sets SettingsChanged, so the caller can tell an applied update from a plain close once the
 * window is gone.
 */
using Bentley.Connect.Advisor.Logging;
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Interaction logic for RSSSettingsWindow.xaml
    /// </summary>
    public partial class RssSettingsWindow : Window
    {
        /// <summary>
        /// Stays false until an update request arrives. The public setter lets callers reset it.
        /// </summary>
        private bool settingsChanged = false;
        public bool SettingsChanged
        {
            get { return settingsChanged; }
            set { settingsChanged = value; }
        }

        public RssSettingsWindow()
        {
            InitializeComponent();
            Icon = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameBentley)));
        }

         void RssSettingsWindow_Load(object sender, RoutedEventArgs e)
         {
        }

        private void rssSettings_CloseButtonClicked(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception exc)
            {
                CALogger.Instance.Error("rssSettingsWindow rssSettings_CloseButtonClicked", exc);
            }
        }

        private void rssSettings_UpdateButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // Set before Close, so the flag is already true by the time closing completes.
                settingsChanged = true;
                this.Close();
            }
            catch (Exception exc)
            {
                CALogger.Instance.Error("rssSettingsWindow rssSettings_UpdateButtonClicked", exc);
            }
        }
       }
}
