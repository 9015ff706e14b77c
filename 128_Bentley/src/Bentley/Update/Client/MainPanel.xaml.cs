/*
 * Provides a Settings class that names a download folder under the user's profile and builds file
 * paths inside it. Also holds the main panel's code-behind, which loads the system warning and
 * shield icons into its images and disposes its DataContext when the dispatcher shuts down.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Bentley.Update.Client
    {
    public class Settings
        {
        private string m_downloadLocalFolder;

        public string DownloadLocalFolder
            {
            get { return m_downloadLocalFolder;  }
            set { m_downloadLocalFolder = value; }
            }

        public Settings ()
            {
            // The default folder is "BentleyDownloads" directly under the current user's profile
            // folder.
            this.DownloadLocalFolder = System.IO.Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), "BentleyDownloads");
            }

        /// <summary>
        /// Joins fileName onto DownloadLocalFolder with Path.Combine; a rooted fileName replaces
        /// the folder entirely.
        /// </summary>
        public string CreateLocalFilePath (string fileName)
            {
            return System.IO.Path.Combine (this.DownloadLocalFolder, fileName);
            }
        }
    /// <summary>
    /// Interaction logic for ActionPanel.xaml
    /// </summary>
    public partial class MainPanel : System.Windows.Controls.UserControl
        {
        public MainPanel ()
            {
            InitializeComponent ();
            // Hooks the shutdown of the dispatcher of the thread creating the panel, so the
            // DataContext gets disposed when the application ends.
            Dispatcher.CurrentDispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
            LoadIcons ();
            }

        private void Dispatcher_ShutdownStarted (object sender, EventArgs e)
            {
            Utils.CheckAndDispose (this.DataContext);
            }

        /// <summary>
        /// Load icons
        /// </summary>
        private void LoadIcons ()
            {
            // Each icon is hidden first and shown only when an image was obtained, so a null
            // result leaves it hidden instead of blank.
            this.RebootWarningIcon.Visibility = Visibility.Hidden;
            BitmapSource rebootSource = Utils.GetSystemImage (System.Drawing.SystemIcons.Warning);
            if (rebootSource != null)
                {
                this.RebootWarningIcon.Source = rebootSource;
                this.RebootWarningIcon.Visibility = Visibility.Visible;
                }
            this.ShieldIcon.Visibility = Visibility.Hidden;
            BitmapSource shieldSource = Utils.GetSystemImage (System.Drawing.SystemIcons.Shield);
            if (shieldSource != null)
                {
                this.ShieldIcon.Source = shieldSource;
                this.ShieldIcon.Visibility = Visibility.Visible;
                }
            }

        private void CriticalUpdateList_MouseDown (object sender, MouseButtonEventArgs e)
            {

            }
        }
    }
