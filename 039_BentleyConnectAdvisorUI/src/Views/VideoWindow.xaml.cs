/*
 * Hosts two embedded browsers, one for video and one for an information panel, in a window whose
 * data and commands come from a VideoWindowViewModel. The constructor wires the view model and the
 * scripting helper's static events to handlers here, and these handlers marshal layout changes
 * onto the application dispatcher. Showing or hiding the information panel also resizes the window
 * and the grid column, saving the column's width and maximum width in fields so a later expand can
 * restore them. Closing or dispatcher shutdown detaches every event and lets the view model clean
 * up.
 */
using System;
using Bentley.Connect.Advisor.UI.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Common.Logging;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using System.Collections.Generic;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Advisor.UI.Helpers;
using System.Windows.Media.Imaging;

namespace Bentley.Connect.Advisor.UI.Views
{
    /// <summary>
    /// Interaction logic for VideoWindow.xaml
    /// </summary>
    public partial class VideoWindow : Window
    {
        private static ILog Logger = LogManager.GetLogger(typeof(VideoWindow));

        /// <summary>
        /// Upper bound for the information column, recomputed as 75% of the window width on every
        /// resize and saved from the column when it is collapsed.
        /// </summary>
        double m_playListMaxWidth;
        VideoWindowViewModel m_viewModel;
        /// <summary>
        /// Saved column width restored on expand; starts as one star so an expand before any
        /// collapse fills the remaining space.
        /// </summary>
        GridLength m_playListWidth = new GridLength(1, GridUnitType.Star);

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWindow"/> class.
        /// </summary> 
        public VideoWindow()
        {
            InitializeComponent();
            m_viewModel = new VideoWindowViewModel();
            DataContext = m_viewModel;
            // These events are static, so each holds a reference to this window until it is
            // removed in UnsubscribeEvents.
            VideoScriptingHelper.ToggleModulesPlaylistChanged += VideoWindowViewModel_ToggleModulesPlaylistChanged;
            VideoWindowViewModel.ToggleModulesPlaylistChanged += VideoWindowViewModel_ToggleModulesPlaylistChanged;
            VideoWindowViewModel.InvokeScriptInformationBrowser += VideoWindowViewModel_InvokeScriptInformationBrowser;
            VideoWindowViewModel.CollapseModulesPlaylist += VideoWindowViewModel_CollapseModulesPlaylist;
            this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
            this.Icon = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisor)));
            webBrowser_Video.AllowCookie(Constants.IMS_Domain);
            // The view model drives the video browser directly through this reference, so it must
            // be set before any command runs.
            m_viewModel.webbrowserCustom = webBrowser_Video;
            // With an initial width of 1000 the column may grow to 750 and shrink to no less than
            // 100.
            m_playListMaxWidth = this.Width * 0.75;
            infoColumnDefinition.MinWidth = this.Width * 0.1;
        }

        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            UnsubscribeEvents();
        }

        private void UnsubscribeEvents()
        {
            VideoScriptingHelper.ToggleModulesPlaylistChanged -= VideoWindowViewModel_ToggleModulesPlaylistChanged;
            VideoWindowViewModel.ToggleModulesPlaylistChanged -= VideoWindowViewModel_ToggleModulesPlaylistChanged;
            VideoWindowViewModel.InvokeScriptInformationBrowser -= VideoWindowViewModel_InvokeScriptInformationBrowser;
            VideoWindowViewModel.CollapseModulesPlaylist -= VideoWindowViewModel_CollapseModulesPlaylist;
            this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;

            // The view model is read back from DataContext rather than the field, so replacing the
            // DataContext changes which instance gets cleaned up.
            var viewModel = this.DataContext as VideoWindowViewModel;
            viewModel.OnVideoWindowClosing();
            viewModel.UnsubscribeEvents();
        }

        private void VideoWindowViewModel_ToggleModulesPlaylistChanged(object sender, EventArgs e)
        {
            ToggleModulesPlaylist();
            // Records the panel's visibility, read right after queuing the toggle and before the
            // queued change runs.
            FeatureTrackingAPIWrapper.MarkFeature(Constants.LearnExpander, webBrowser_Information.Visibility.ToString(), FeatureTrackingAPIWrapper.LearnExpanderClicked);
        }

        private void VideoWindowViewModel_InvokeScriptInformationBrowser(object sender, KeyValuePair<string, object[]> e)
        {
            try
            {
                // The script name and arguments arrive as the pair's key and value; script
                // failures are logged, not rethrown.
                webBrowser_Information.InvokeScript(e.Key, e.Value);
            }
            catch(Exception ex)
            {
                Logger.Error("Exception in VideoWindowViewModel_InvokeScriptInformationBrowser event of VideoWindow.", ex);
            }
        }

        private void VideoWindowViewModel_CollapseModulesPlaylist(object sender, EventArgs e)
        {
            // Unlike ToggleModulesPlaylist, this only hides the panel and zeroes its column,
            // leaving the window width and the expand image unchanged.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                webBrowser_Information.Visibility = Visibility.Collapsed;
                m_playListWidth = infoColumnDefinition.Width;
                m_playListMaxWidth = infoColumnDefinition.MaxWidth;
                infoColumnDefinition.Width = new GridLength(0);
                infoColumnDefinition.MinWidth = 0;
            }));
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Clearing the helper's reference to the window before the browsers are disposed.
            ScriptingHelper.videoWindow = null;
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Video_DialogClosed);
            webBrowser_Video.Dispose();
            webBrowser_Information.Dispose();
            UnsubscribeEvents();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            try
            {
                IntPtr handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                // The hook can be attached only once the window has a native handle, which is why
                // it is done here rather than in the constructor.
                System.Windows.Interop.HwndSource.FromHwnd(handle).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
            }
            catch (Exception ex)
            {
                Logger.Error("Error in video window for hooking the window handle", ex);
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                // Only message 0xA4 with a wParam of 2 is marked handled so WPF skips default
                // processing for it; all other messages pass through, and the hook always returns
                // zero.
                if (msg == 0xA4)
                {
                    if (wParam.ToInt32() == 2)
                    {
                        handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error in video window for WndProc", ex);
            }
            return IntPtr.Zero;
        }

        public void ToggleModulesPlaylist()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ExpandCollapse.Visibility = Visibility.Visible;
                // Collapsing shrinks the window to 75% and expanding divides by 0.75, so a width
                // of 1000 becomes 750 and then returns to 1000.
                if (webBrowser_Information.Visibility == Visibility.Visible)
                {
                    this.Width *= 0.75;
                    webBrowser_Information.Visibility = Visibility.Collapsed;
                    ExpandCollapseImage.Source = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCollapseVideo)));
                }
                else
                {
                    this.Width /= 0.75;
                    webBrowser_Information.Visibility = Visibility.Visible;
                    ExpandCollapseImage.Source = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpandVideo)));
                }
                // Queued from inside this dispatcher callback, so the grid update runs after the
                // visibility and width changes above.
                UpdatePlayListGrid();
            }));
        }

        private void UpdatePlayListGrid()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Collapses only when the column still has width and the panel is hidden; in every
                // other case the saved width and maximum are restored, with the minimum reset to
                // 10% of the current window width.
                if (infoColumnDefinition.Width.Value != 0 && webBrowser_Information.Visibility != Visibility.Visible)
                {
                    m_playListWidth = infoColumnDefinition.Width;
                    m_playListMaxWidth = infoColumnDefinition.MaxWidth;
                    infoColumnDefinition.Width = new GridLength(0);
                    infoColumnDefinition.MinWidth = 0;

                }
                else
                {
                    infoColumnDefinition.Width = m_playListWidth;
                    infoColumnDefinition.MaxWidth = m_playListMaxWidth;
                    infoColumnDefinition.MinWidth = (this.Width * 0.1);
                }
            }));
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A resize to 800 wide caps the information column at 600.
            m_playListMaxWidth = e.NewSize.Width * 0.75;
            infoColumnDefinition.MaxWidth = m_playListMaxWidth;
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
        }
    }
}
