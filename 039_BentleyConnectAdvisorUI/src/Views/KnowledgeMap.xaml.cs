/*
 * Shows a knowledge map window backed by a KnowledgeMapViewModel, which can be built for a named
 * feature. Both constructors subscribe to two static ToggleModulesPlaylistChanged events. Each
 * raise of either event toggles the information browser, resizes the window and collapses or
 * restores the info column. Window_Closed unsubscribes and clears the static openWindow. The
 * maximize box is removed from the native window style once the handle exists.
 */
namespace Bentley.Connect.Advisor.UI.Views
{
    using Bentley.Connect.Advisor.Logging;
    using Bentley.Connect.Advisor.UI.ViewModels;
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using System.Windows.Interop;

    /// <summary>
    /// Window that displays a knowledge map.
    /// </summary>
    public partial class KnowledgeMap : Window
    {
        // Flag for maximize.
        private const int GWL_STYLE = -16;
        /// <summary>
        /// Win32 index of the window style word and the style bit for the maximize box.
        /// </summary>
        private const int WS_MAXIMIZEBOX = 0x10000;
        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        // Open window.
        public static KnowledgeMap openWindow;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public KnowledgeMap()
        {
            this.InitializeComponent();
            // DataContext is assigned after InitializeComponent, so the XAML bindings resolve
            // against this view model.
            this.DataContext = new KnowledgeMapViewModel();
            Icon = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisor)));
            // Static events hold a reference to this window until UnSubscribeEvents runs on close.
            SubscribeEvents();
        }

        /// <summary>
        /// Overriden constructor for the given feature.
        /// </summary>
        /// <param name="feature">Name of the feature</param>
        public KnowledgeMap(string feature)
        {
            this.InitializeComponent();
            Icon = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisor)));
			this.DataContext = new KnowledgeMapViewModel(feature);
            SubscribeEvents();
        }

        /// <summary>
        /// Sender and arguments are ignored: any raise toggles the window.
        /// </summary>
        private void KnowledgeMapDashboardViewModel_ToggleModulesPlaylistChanged(object sender, EventArgs e)
        {
            ToggleModulesPlaylist();
        }

        /// <summary>
        /// Shows or hides the playlist.
        /// </summary>
        public void ToggleModulesPlaylist()
        {
            // The change is queued on the application dispatcher, so the layout updates run on the
            // UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.webBrowser_Information.Visibility == Visibility.Visible)
                {
                    // Hide controls and reduce the width.
                    this.Width *= 0.75;
                    this.webBrowser_Information.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.Width /= 0.75;
                    this.webBrowser_Information.Visibility = Visibility.Visible;
                }

                // This queues a second dispatcher call, which runs after the visibility change
                // above.
                this.UpdatePlayListGrid();
            }));
        }

        #region UI EventHandlers
        /// <summary>
        /// Remembers the info column width from before it was collapsed, starting at one star.
        /// </summary>
        private GridLength m_playListWidth = new GridLength(1, GridUnitType.Star);

        /// <summary>
        /// Updates the column span of the playlist.
        /// </summary>
        private void UpdatePlayListGrid()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Collapse only when the column still has width and the browser is hidden.
                // Otherwise restore, so a saved 2* set to 0 comes back as 2* on the next toggle.
                if (this.infoColumnDefinition.Width.Value != 0
                    && this.webBrowser_Information.Visibility != Visibility.Visible)
                {
                    this.m_playListWidth = this.infoColumnDefinition.Width;
                    this.infoColumnDefinition.Width = new GridLength(0);
                }
                else
                {
                    this.infoColumnDefinition.Width = m_playListWidth;
                }
            }));
        }
        #endregion UI EventHandlers
        private void SubscribeEvents()
        {
            KnowledgeMapViewModel.ToggleModulesPlaylistChanged += KnowledgeMapDashboardViewModel_ToggleModulesPlaylistChanged;
            // The window reacts to toggles raised by the view model and by the scripting helper
            // alike.
            Helpers.KnowledgeMapScriptingHelper.ToggleModulesPlaylistChanged += KnowledgeMapDashboardViewModel_ToggleModulesPlaylistChanged;
        }

        /// <summary>
        /// Unsubscribes the events on window close.
        /// </summary>
        private void UnSubscribeEvents()
        {
            KnowledgeMapViewModel.ToggleModulesPlaylistChanged -= KnowledgeMapDashboardViewModel_ToggleModulesPlaylistChanged;
            Helpers.KnowledgeMapScriptingHelper.ToggleModulesPlaylistChanged -= KnowledgeMapDashboardViewModel_ToggleModulesPlaylistChanged;
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // SourceInitialized is the first point at which the native handle exists. Clearing the
            // bit below removes the maximize box.
            var hwnd = new WindowInteropHelper((Window)sender).Handle;
            var value = GetWindowLong(hwnd, GWL_STYLE);
            SetWindowLong(hwnd, GWL_STYLE, (int)(value & ~WS_MAXIMIZEBOX));
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Clears the static reference and releases the static event subscriptions so the
            // closed window is not kept alive.
            openWindow = null;
            this.UnSubscribeEvents();
        }
    }
}
