/*
 * Code-behind for the settings panel. It lets the user pick a download directory through a folder
 * browser. When the creating thread's dispatcher begins shutting down, it passes its DataContext
 * to Utils.CheckAndDispose.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Bentley.Update.Client
    {

    /// <summary>
    /// Interaction logic for SettingsPage.xaml
    /// </summary>
    public partial class SettingsPage : UserControl
        {

        //=======================================================================================================

        public SettingsPage()
            {
            InitializeComponent ();

            // Attaches to the dispatcher of the thread that builds the control, so the handler
            // fires only when that particular thread's dispatcher shuts down.
            Dispatcher.CurrentDispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
            }

        //=================================================================================================================
        // Dispatcher shutdown was requested so dispose the data context
        private void Dispatcher_ShutdownStarted (object sender, System.EventArgs e)
            {
            Utils.CheckAndDispose (this.DataContext);
            }

        private void OK_Click (object sender, RoutedEventArgs e)
            {
            }

        private void Cancel_Click (object sender, RoutedEventArgs e)
            {
            }

        //========================================================================================================

        private void BrowseButton_Click (object sender, RoutedEventArgs e)
            {
            var folderBrowser                    =   new System.Windows.Forms.FolderBrowserDialog ();
            folderBrowser.ShowNewFolderButton    =   true;
            // Seeds the dialog with the current text. The dialog result is not checked, so after a
            // cancel SelectedPath still holds that seeded text and the box ends up with its old
            // value.
            folderBrowser.SelectedPath           =   DownloadDirectory.Text;
            folderBrowser.ShowDialog ();

            DownloadDirectory.Focus ();
            DownloadDirectory.Text = folderBrowser.SelectedPath;                        
            }
        }
    }
