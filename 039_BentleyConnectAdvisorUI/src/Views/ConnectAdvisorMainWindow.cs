/*
 * Hosts the advisor content as a single main window and ties it to the host application.
 * GetSingletonInstance creates the window through the private constructor, which starts the
 * content and routes status messages to the status bar. OnSourceInitialized hooks this window's
 * messages and those of an optional parent window, so the window follows the parent's close,
 * minimize and restore. The zoom slider handlers store and track the zoom level, guarded by the
 * public flags. Window_Closing saves settings and the window's placement, releases resources and
 * clears the singleton, so the next request builds a fresh window.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.Handlers;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using WinForms = System.Windows.Forms;

namespace Bentley.Connect.Advisor.UI.Views
{
    /// <summary>
    /// Interaction logic for ConnectAdvisorMainWindow.xaml
    /// </summary>
    public partial class ConnectAdvisorMainWindow : Window
    {
        /// <summary>
        /// Gates ZoomSliderF_ValueChanged: while false, slider changes neither store a zoom level
        /// nor reprocess the current view. Window_Loaded clears it around the initial slider
        /// assignment so that restoring the saved level does not trigger a refresh.
        /// </summary>
        public bool SetZoom;
        /// <summary>
        /// When this or IsSavePressed is true, slider changes still reprocess the current view but
        /// are not written to the session zoom level.
        /// </summary>
        public bool ResetZoom;
        public bool IsSavePressed;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="search"></param>
        /// <param name="guids"></param>
        private ConnectAdvisorMainWindow(string search = null, string guids = null)
        {
            // Failures are logged, not thrown, so GetSingletonInstance still caches and returns a
            // window even if setup stopped partway.
            try
            {
                InitializeComponent();
                // Hooking dispatcher shutdown lets UnsubscribeEvents run even if the application
                // exits without raising this window's Closing event.
                this.Dispatcher.ShutdownStarted += Dispatcher_ShutdownStarted;
                // Each new window starts from a freshly reset feed reader; Window_Closing resets
                // it again on the way out.
                CAFeedReaderInstances.ResetFeedReader();
                Icon = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisorIcon)));
                // Both publishers report to the same handler, which writes the message into the
                // status bar text.
                ConnectAdvisor.StatusBarMessage += CacheProvider_StatusBarMessage;
                CacheProvider.StatusBarMessage += CacheProvider_StatusBarMessage;
                connectAdvisor.Initialize(search, guids);
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to Initialize ConnectAdvisor", ex);
            }
        }

        private void Dispatcher_ShutdownStarted(object sender, EventArgs e)
        {
            UnsubscribeEvents();
        }

        /// <summary>
        /// Detaches the handlers this window attached to other objects, so those publishers no
        /// longer hold a reference to it. It runs from both Window_Closing and dispatcher shutdown,
        /// and it also removes its own shutdown handler.
        /// </summary>
        private void UnsubscribeEvents()
        {
            ConnectAdvisor.StatusBarMessage -= CacheProvider_StatusBarMessage;
            CacheProvider.StatusBarMessage -= CacheProvider_StatusBarMessage;
            KeyboardHandler.Instance.KeyboardPressed -= OnKeyPressed;
            this.Dispatcher.ShutdownStarted -= Dispatcher_ShutdownStarted;
        }

        /// <summary>
        /// Ensure only one instance of CONNECT Advisor is active at a time
        /// </summary>
        /// <param name="search"></param>
        /// <param name="guids"></param>
        /// <returns></returns>
        public static ConnectAdvisorMainWindow GetSingletonInstance(string search = null, string guids = null)
        {
            // The lock keeps two simultaneous callers from both seeing null and building two
            // windows. Only the first call's search and guids reach the constructor; later calls
            // return the existing window and ignore their arguments until Window_Closing clears
            // the field.
            lock (s_singletonConstructorClock)
            {
                if (null == m_SingletonConnectAdvisorMainWindow)
                {
                    m_SingletonConnectAdvisorMainWindow = new ConnectAdvisorMainWindow(search, guids);
                }
                return m_SingletonConnectAdvisorMainWindow;
            }
        }

        /// <summary>
        /// Close auto-complete popup on window location changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void window_main_LocationChanged(object sender, EventArgs e)
        {
            // A WPF popup does not move with its window, so the open dropdown is closed instead of
            // being left at the old screen position.
            if (connectAdvisor.textBox_Search.IsDropDownOpen)
            {
                connectAdvisor.textBox_Search.IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// When window loses focus , start the AutoRefresh timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // Keyboard focus events are routed, so focus moving between controls inside the window
            // can also raise this, followed by the got-focus handler that stops the timer again.
            AutoRefreshManager.StartTimer();
            Logger.Debug("Focus Lost");
        }

        /// <summary>
        /// When window gets keyboard focus , stop the AutoRefresh timer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_GotKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            AutoRefreshManager.StopTimer();
            Logger.Debug("Focus Got");
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // The search keyword is cleared on unload, on close and during closing, so a later
            // window does not start with the previous search.
            CASessionInformation.SearchKeyword = string.Empty;
            Logger.Info("CONNECT Advisor Window unloaded");
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            CASessionInformation.SearchKeyword = string.Empty;
            Logger.Info("CONNECT Advisor Window closed");
            try
            {
                // The field is set only when OnSourceInitialized hooked a parent. A new delegate
                // over the same method and instance compares equal, so RemoveHook finds the hook
                // added earlier and the parent's messages stop reaching this closed window.
                if (m_ParentHwndSource != null)
                {
                    m_ParentHwndSource.RemoveHook(new HwndSourceHook(WndProcParent));
                    m_ParentHwndSource = null;
                }
                GC.Collect();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Register for Keyboard is pressed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Subscribed here and removed in UnsubscribeEvents, so F1 help is active only
                // while a loaded window exists.
                KeyboardHandler.Instance.KeyboardPressed += OnKeyPressed;

                SetZoom = false;
                // The stored level is turned to text and parsed back. If anything throws, the
                // catch sets the slider to 100, and on that path SetZoom stays false, so the
                // assignment does not refresh the view.
                ZoomSliderF.Value = double.Parse(CASessionInformation.ZoomLevelValue.ToString());
                SetZoom = true;
            }
            catch (Exception ex)
            {
                ZoomSliderF.Value = 100;
                Logger.Error("Exception in CONNECT Advisor window loaded", ex);
            }
        }

        /// <summary>
        /// If F1 key is pressed then show the CA help
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyPressed(object sender, GlobalKeyboardHookEventArgs e)
        {
            try
            {
                // Only the key-down of F1 counts, so releasing the key does not open help a second
                // time.
                if (e.KeyboardData.VirtualCode == (int)WinForms.Keys.F1 && e.KeyboardState == KeyboardHandler.KeyboardState.KeyDown)
                {
                    Utilities.ShowCAHelp();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in CONNECT Advisor keypressed event.", ex);
            }
        }

        /// <summary>
        /// Release resources and save the window and user settings when the CONNECT Advisor window is closing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Organization settings are written before any teardown, while the data they come
                // from is still in place.
                LocalCacheDatabase.UpdateOrganizationCASettingsData();
                UnsubscribeEvents();
                // Both browser controls are disposed explicitly when present; either may be null
                // if its content was never created.
                if (connectAdvisor.webBrowser_Content != null)
                {
                    connectAdvisor.webBrowser_Content.Dispose();
                }

                if (connectAdvisor.LearnPersonalWebBrowserContent != null)
                {
                    connectAdvisor.LearnPersonalWebBrowserContent.Dispose();
                }
                AutoRefreshManager.DisposeTimer();
                FeatureTrackingAPIWrapper.EndFeature(FeatureTrackingAPIWrapper.ShowDialog);
                CASessionInformation.SearchKeyword = string.Empty;
                // EnsureHandle returns the window handle, creating it if needed, which
                // Screen.FromHandle uses to find the monitor that holds the window.
                IntPtr windHelper = new WindowInteropHelper(UIController.ConnectAdvisorMainWindow).EnsureHandle();
                Logger.Debug("CA height: " + UIController.ConnectAdvisorMainWindow.ActualHeight);
                Logger.Debug("CA Width: " + UIController.ConnectAdvisorMainWindow.ActualWidth);
                Logger.Debug("CA X position: " + UIController.ConnectAdvisorMainWindow.Left);
                Logger.Debug("CA Y position: " + UIController.ConnectAdvisorMainWindow.Top);

                // Only the screen equal to the window's monitor writes its name and the window's
                // size, position and state into the session upload object; if none match, those
                // fields keep earlier values.
                foreach (var screen in WinForms.Screen.AllScreens)
                {
                    if (screen.Equals(WinForms.Screen.FromHandle(windHelper)))
                    {
                        SessionDataManager.sessionDataUploadObj.screen = screen.DeviceName;
                        SessionDataManager.sessionDataUploadObj.height = UIController.ConnectAdvisorMainWindow.ActualHeight;
                        SessionDataManager.sessionDataUploadObj.width = UIController.ConnectAdvisorMainWindow.ActualWidth;
                        SessionDataManager.sessionDataUploadObj.X = UIController.ConnectAdvisorMainWindow.Left;
                        SessionDataManager.sessionDataUploadObj.Y = UIController.ConnectAdvisorMainWindow.Top;
                        SessionDataManager.sessionDataUploadObj.windowState = UIController.ConnectAdvisorMainWindow.WindowState;
                    }
                }

                // User settings are saved while UIController still refers to this window; the
                // following lines clear that reference, so this step must come before them.
                var viewModel = (ViewModels.ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext;
                viewModel.SaveUserSettingsToDb(true);

                // Clearing both UIController's reference and the singleton field makes the next
                // GetSingletonInstance call build a new window.
                UIController.ConnectAdvisorMainWindow = null;
                CAFeedReaderInstances.ResetFeedReader();
                m_SingletonConnectAdvisorMainWindow = null;
                CASessionInformation.SearchKeyword = string.Empty;
                // GetCurrentProcess gives a pseudo-handle for this process, and passing -1 for
                // both sizes asks Windows to trim the process working set, releasing pages the
                // closing window used.
                var handle = GetCurrentProcess();
                SetProcessWorkingSetSize(handle, -1, -1);

                // Only owned windows tagged as the video window or the knowledge map window are
                // closed here; owned windows with other tags or no tag are not touched by this
                // loop.
                foreach (Window child in OwnedWindows.Cast<Window>())
                {
                    if (child != null && child.Tag != null && child.Tag.ToString().Equals("ConnectAdvisor-VideoWindow"))
                    {
                        child.Close();
                    }
                    if (child != null && child.Tag != null && child.Tag.ToString().Equals("ConnectAdvisor-KMapMainWindow"))
                    {
                        child.Close();
                    }
                }

                // The scripting helper's video window is closed separately because it is reached
                // through that helper and not through this window's owned windows.
                if (WhatsNewScriptingHelper.videoWindow != null) WhatsNewScriptingHelper.videoWindow.Close();

                Logger.Info("ConnectAdvisorMainWindow Window_Closing");
            }
            catch(Exception ex)
            {
                // The singleton is cleared even after a failure, so GetSingletonInstance does not
                // hand back a window that is closing.
                m_SingletonConnectAdvisorMainWindow = null;
                Logger.Error("ConnectAdvisorMainWindow Window_Closing", ex);
            }
        }

        /// <summary>
        /// UpdateStatusBar method to update the status bar with current status of CAHelper
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="message"></param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters")]
        private void CacheProvider_StatusBarMessage(object sender, string message)
        {
            // BeginInvoke queues the update on the application's UI dispatcher, so the event may
            // come from any thread and the caller does not wait for the text to change.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                Info.Text = message;
            }));
        }

        /// <summary>
        /// Add a hook when main window is initialized to block the right click on the title bar
        /// </summary>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        protected override void OnSourceInitialized(EventArgs e)
        {
            try
            {
                // By the time OnSourceInitialized runs the window handle exists, so its HwndSource
                // can be hooked before the window is shown.
                IntPtr windowHandle = new WindowInteropHelper(this).Handle;
                HwndSource hwndSource = HwndSource.FromHwnd(windowHandle);
                hwndSource.AddHook(new HwndSourceHook(WndProc));

                // A parent hook is added only when a parent handle is set and it belongs to a WPF
                // HwndSource; FromHwnd gives null for other windows, and that case is only logged.
                // The source is kept so Window_Closed can remove the hook.
                if (UIController.s_parentWindowHandle != IntPtr.Zero)
                {
                    HwndSource hwndSrcParent = HwndSource.FromHwnd(UIController.s_parentWindowHandle);
                    if (hwndSrcParent != null)
                    {
                        hwndSrcParent.AddHook(new HwndSourceHook(WndProcParent));
                        m_ParentHwndSource = hwndSrcParent;
                    }
                    else
                    {
                        Logger.Info("src parent is null");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in OnSourceInitiated", ex);
            }
        }

        /// <summary>
        /// Block the right mouse click on the title bar of the window
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                const int nonClientRightButtonDown = 0x00A4;	//WM_NCRBUTTONDOWN
                const int captionHitTest = 0x0002;	//HTCAPTION

                // Marking only a right-button press on the caption as handled suppresses the
                // system menu there; every other message, including right clicks elsewhere,
                // continues to default handling.
                if (msg == nonClientRightButtonDown && wParam.ToInt32() == captionHitTest)
                {
                    handled = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in WndProc", ex);
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Handle parent form events
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr WndProcParent(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                const int closeCommand = 0x0010;		//WM_CLOSE
                const int minMaxCommand = 0x0112;		//WM_SYSCOMMAND
                const int specialMinCommand = 0xF020;	//SC_MINIMIZE
                const int specialMaxCommand = 0xF120;	//SC_RESTORE
                // When the parent receives a close message this window closes too; handled stays
                // false, so the parent still processes its own close.
                if (msg == closeCommand)
                {
                    this.Close();
                }
                // The parent's minimize and restore commands are mirrored onto this window only
                // while UIController reports a dialog open, and wParam must equal the command
                // value exactly.
                if ((msg == minMaxCommand) && UIController.isDialogOpen())
                {
                    if (wParam == new IntPtr(specialMinCommand))
                    {
                        this.WindowState = WindowState.Minimized;

                    }
                    else if (wParam == new IntPtr(specialMaxCommand))
                    {
                        this.WindowState = WindowState.Normal;
                    }
                }

            }

            catch (Exception ex)
            {
                Logger.Error("Exception in WndProcParent", ex);
            }
            return IntPtr.Zero;
        }

        private void ZoomSliderF_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // The slider value goes through text and back, then Ceiling rounds it up: 99.2
                // becomes 100 and is stored as "100".
                double zoomSlider = double.Parse(ZoomSliderF.Value.ToString());
                int zoomSliderInt = (int)System.Math.Ceiling(zoomSlider);
                // The view is refreshed only when the content control exists and SetZoom is true;
                // ResetZoom or IsSavePressed only skip storing the level.
                if (connectAdvisor != null & SetZoom)
                {
                    if (!ResetZoom && !IsSavePressed)
                    {
                        CASessionInformation.ZoomLevel = zoomSliderInt.ToString();
                    }
                    // The view model re-renders the currently selected feature so the new zoom
                    // takes effect.
                    var viewModel = (ViewModels.ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext;
                    viewModel.ProcessCurrentUI(viewModel.GetSelectedFeature, null);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception while changing zoom level on Main Window", ex);
            }
        }

        private void ZoomSliderF_OnPreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The mouse-down handler stores the start value and this compares it: dragging
                // from 100 to 120 records "120", while a click that leaves the slider at 100
                // records nothing.
                if (CASessionInformation.ZoomSliderMovementStartValue != ZoomSliderF.Value) // Checking if the start value of zoom and end value are the same.
                {
                    FeatureTrackingAPIWrapper.MarkFeature(Constants.ZoomChanged, ZoomSliderF.Value.ToString(), FeatureTrackingAPIWrapper.ZoomValueChanged);
                }
            }
            catch (Exception) { }
        }

        private void ZoomSliderF_OnPreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {         
            try
            {
                CASessionInformation.ZoomSliderMovementStartValue = ZoomSliderF.Value; // Saving the start value of zoom change
            }
            catch (Exception) { }
        }

        private void ZoomOutButton_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Button clicks record the slider value without checking for a change, unlike the
                // drag path.
                FeatureTrackingAPIWrapper.MarkFeature(Constants.ZoomChanged, ZoomSliderF.Value.ToString(), FeatureTrackingAPIWrapper.ZoomValueChanged);
            }
            catch (Exception) { }
        }

        private void ZoomInButton_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                FeatureTrackingAPIWrapper.MarkFeature(Constants.ZoomChanged, ZoomSliderF.Value.ToString(), FeatureTrackingAPIWrapper.ZoomValueChanged);
            }
            catch (Exception) { }
        }

        #region Private Event Handler

        /// <summary>
        /// Opens the modal dialog 'Feedback Form' when Feedback link is clicked.
        /// </summary>
        /// <param name="sender">Object describing the control sending the event</param>
        /// <param name="e">Event Argument containing information about the event</param>
        private void Link_Feedback_Click(object sender, RoutedEventArgs e)
        {
            FeedbackForm window = new FeedbackForm();
            // With this window as Owner, the feedback form stays tied to it, and ShowDialog blocks
            // until the form closes.
            window.Owner = this;
            window.ShowDialog();
        }

        #endregion

        #region Private members
        private static ILog Logger = LogManager.GetLogger(typeof(OnboardingWindow));
        /// <summary>
        /// Holds the single live window; set by GetSingletonInstance and cleared in Window_Closing,
        /// on both success and failure.
        /// </summary>
        private static ConnectAdvisorMainWindow m_SingletonConnectAdvisorMainWindow = null;
        /// <summary>
        /// Lock object that serializes the null check and creation in GetSingletonInstance.
        /// </summary>
        private static Object s_singletonConstructorClock = new Object();
        /// <summary>
        /// Parent window source hooked in OnSourceInitialized and kept so Window_Closed can remove
        /// that hook.
        /// </summary>
        private HwndSource m_ParentHwndSource = null;
        /// <summary>
        /// Sets the minimum and maximum working set sizes of the given process.
        /// </summary>
        /// <param name="pProcess">Process handle</param>
        /// <param name="dwMinimumWorkingSetSize">Minimum working set size</param>
        /// <param name="dwMaximumWorkingSetSize">Maximum working set size</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
        [DllImport("KERNEL32.DLL", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        [SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        internal static extern bool SetProcessWorkingSetSize
        (
           IntPtr pProcess,
           int dwMinimumWorkingSetSize,
           int dwMaximumWorkingSetSize
        );

        /// <summary>
        /// Returns a pseudo-handle for the current process, which does not need to be closed;
        /// Window_Closing passes it to SetProcessWorkingSetSize.
        /// </summary>
        [SuppressMessage("Microsoft.Interoperability", "CA1401:PInvokesShouldNotBeVisible")]
        [DllImport("KERNEL32.DLL", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        internal static extern IntPtr GetCurrentProcess();

        #endregion
    }
}
