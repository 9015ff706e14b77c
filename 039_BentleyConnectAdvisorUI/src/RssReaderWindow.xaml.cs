/*
 * Hosts the feed reader in one reusable WPF window. GetSingletonInstance creates it once, and
 * closing it is cancelled so the window is only hidden; before hiding, its size, position, screen
 * and state are copied into session data and the reader's settings are saved. Status text raised
 * by RssReader and RssItemListManager goes into the Info text block. Once a native handle exists,
 * hooks on this window and on the parent application's window suppress one title-bar message and
 * make the dialog close, minimize and restore along with the parent. Keyboard focus starts and
 * stops an auto-refresh timer, and F1 opens help.
 */
using Bentley.Connect.Advisor.Logging;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Forms = System.Windows.Forms;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Interaction logic for RSSReaderWindow.xaml
    /// </summary>
    public partial class RssReaderWindow : Window
    {
        /// <summary>
        /// The single shared instance, created lazily under s_singletonConstructorClock and kept
        /// for the life of the process, because closing only hides it.
        /// </summary>
        static RssReaderWindow s_RSSReaderUISingleton = null;
        static Object s_singletonConstructorClock = new Object();

        const uint WM_SYSTEMMENU = 0x0A4; //// WM_SYSTEMMENU is used to allow the overriding of the right-click on the titlebar menu
        const uint WP_SYSTEMMENU = 2; //// WP_SYSTEMMENU is used to allow the overriding of a right-click on the titlebar menu
        const uint WM_CLOSE = 0x0010;

        const uint SC_WINMINMAXINFO = 0x0112; //// SC_WINMINMAXINFO screen command for overriding menu command. \0x112 used to prevent Maximize and Minimize
        // signal for minimize
        const uint SC_MINIMIZE = 0xF020;
        // signal for restored from minimized
        const uint SC_MAXIMIZE = 0xF120;

        /// <summary>
        /// Any failure while loading the XAML, the icon or the reader state is logged and
        /// swallowed, so GetSingletonInstance can still return a partly initialized window.
        /// </summary>
        private RssReaderWindow(string search = null, string guids = null)
        {
            try
            {
                InitializeComponent();
                Icon = new BitmapImage(new Uri(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameSmartAdvisor)));
                // Both sources report through the same handler, so the status bar shows whichever
                // message arrived last from either of them.
                RssReader.setStatusBartext += new StatusbarText(RssReaderWindow_setStatusBartext);
                RssItemListManager.setStatusBartext += new StatusbarText(RssReaderWindow_setStatusBartext);
                rssReader.Initialize(search, guids);
            }
            catch (Exception exception)
            {
                CALogger.Instance.Error("Unable to Initialize SmartAdvisor", exception);
            }
        }

        /// <summary>
        /// Only the first call constructs the window. The search and guids passed on later calls
        /// are ignored, and the existing instance is returned unchanged. The lock stops two threads
        /// from each creating a window.
        /// </summary>
        public static RssReaderWindow GetSingletonInstance(string search=null,string guids=null)
        {
            lock (s_singletonConstructorClock)
            {
                if (s_RSSReaderUISingleton == null)
                {
                    s_RSSReaderUISingleton = new RssReaderWindow(search,guids);
                }                
            }
            return s_RSSReaderUISingleton;        
         }

        private void RssReaderWindow_setStatusBartext(string Information)
        {
            Info.Text = Information;
        }

       
        /// <summary>
        /// Closing is turned into hiding so the single instance stays usable. Before it is hidden,
        /// the geometry of UIController.RSSReaderUI is logged and stored in session data.
        /// </summary>
        void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                Utilities.EndFeature(FeatureTracking.ShowDialog);
                SmartAdvisorInformation.SearchKeyword = string.Empty;
                //Logic to get current window screen
                var hwnd = new WindowInteropHelper(UIController.RSSReaderUI).EnsureHandle();
                CALogger.Instance.Info("CA height: " + UIController.RSSReaderUI.ActualHeight);
                CALogger.Instance.Info("CA Width: " + UIController.RSSReaderUI.ActualWidth);
                CALogger.Instance.Info("CA X position: " + UIController.RSSReaderUI.Left);
                CALogger.Instance.Info("CA Y position: " + UIController.RSSReaderUI.Top);

                // Only the screen equal to the one holding the window's handle is recorded. Its
                // device name is stored alongside the window's size, position and state.
                foreach (Forms.Screen screen in Forms.Screen.AllScreens)
                {
                    if (Equals(screen, Forms.Screen.FromHandle(hwnd)))
                    {
                        SessionDataController.sessionDataUploadObj.screen = screen.DeviceName;
                        SessionDataController.sessionDataUploadObj.height = UIController.RSSReaderUI.ActualHeight;
                        SessionDataController.sessionDataUploadObj.width = UIController.RSSReaderUI.ActualWidth;
                        SessionDataController.sessionDataUploadObj.X = UIController.RSSReaderUI.Left;
                        SessionDataController.sessionDataUploadObj.Y = UIController.RSSReaderUI.Top;
                        SessionDataController.sessionDataUploadObj.windowState = UIController.RSSReaderUI.WindowState;
                    }
                }
                // A closed WPF window cannot be shown again, so without cancelling,
                // GetSingletonInstance would go on returning a window that can no longer be
                // displayed.
                e.Cancel = true;
                UIController.RSSReaderUI.Hide();
                // Settings are saved every time the window is hidden, not only at process end. An
                // exception here is logged by the catch below.
                UIController.RSSReaderUI.rssReader.saveSettingstoDB();
                CALogger.Instance.Info("ReaderWindow Window_Closing");
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReaderWindow Window_Closing", ex);
            }
        }

        //Used for turning off the minimize button
        protected override void OnSourceInitialized(EventArgs e)
        {
            try
            {
                //turning off the minimize button from parent app so 
                //that user dont get access to it using the keyboard shortcut
                IntPtr s_parentWindowHandle = new WindowInteropHelper(this).Handle;
                // The handle exists at this point, so FromHwnd finds this window's source, and
                // WndProc sees its messages before WPF processes them.
                HwndSource source2 = HwndSource.FromHwnd(s_parentWindowHandle);
                //code to allow/override right-click on the titlebar
                source2.AddHook(new HwndSourceHook(WndProc));
                // The parent hook is installed only when a parent handle is known. FromHwnd
                // returns null when that handle does not belong to a WPF HwndSource in this
                // process, and that case is logged instead.
                if (UIController.s_parentWindowHandle != IntPtr.Zero)
                {
                    HwndSource src = HwndSource.FromHwnd(UIController.s_parentWindowHandle);
                    if (src != null)
                    {
                        src.AddHook(new HwndSourceHook(WndProcParent));
                    }
                    else
                    {
                        CALogger.Instance.Info("src parent is null");
                    }

                }

            }
            catch (Exception exc)
            {
                CALogger.Instance.Error("Exception in OnSourceInitiated", exc);
            }
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                // Setting handled stops further processing of this one message and parameter pair.
                // Every other message passes through, and zero is always returned.
                if (msg == WM_SYSTEMMENU && wParam.ToInt32()==WP_SYSTEMMENU)
                {
                    handled = true; //to handle right-click on titlebar
                }
            }
            catch (Exception exc)
            {
                CALogger.Instance.Error("Exception in WndProc", exc);
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// handled is never set here, so the parent still processes all of its own messages. This
        /// hook only mirrors the parent's close, minimize and restore onto the dialog.
        /// </summary>
        private IntPtr WndProcParent(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                //to close the dialog box when parent application closes
                if (msg == WM_CLOSE)
                {
                    // Close raises the Closing event; where Window_Closing handles it, the close
                    // is cancelled and the dialog is hidden with its settings saved.
                    Close();
                }
                //when the parent form is minimized or restored while the dialog is open,
                //the dialog box follows it
                if (msg == SC_WINMINMAXINFO && UIController.isDialogOpen())
                {
                    // wParam carries the command. SC_MINIMIZE minimizes the dialog, the value
                    // named SC_MAXIMIZE returns it to Normal, and any other command leaves it
                    // unchanged.
                    if (wParam == (IntPtr)SC_MINIMIZE)
                    {
                        WindowState = WindowState.Minimized;
                    }
                    //Restored To Normal
                    else if (wParam == (IntPtr)SC_MAXIMIZE)
                    {
                        WindowState = WindowState.Normal;
                    }
                }
            }
            catch (Exception exc)
            {
                CALogger.Instance.Error("Exception in WndProcParent", exc);
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// The search keyword is cleared here, on Closed and in Window_Closing, so it is reset
        /// however the window goes away.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            SmartAdvisorInformation.SearchKeyword = string.Empty;
            CALogger.Instance.Info("CONNECT Advisor  RssReader Window unloaded");
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            SmartAdvisorInformation.SearchKeyword = string.Empty;
            CALogger.Instance.Info("CONNECT Advisor RssReader Window closed");
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                try
                {
                    Utilities.ShowCAHelp();
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("CA Help failed with exception.", ex);
                }
                // The key is marked handled even when help fails, so F1 is not passed on to other
                // handlers.
                e.Handled = true;
            }
        }

        /// <summary>
        /// The auto-refresh timer is started on each loss of keyboard focus and stopped on each
        /// gain, so it runs while the user is not working in the window.
        /// </summary>
        private void Window_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            UI.Helpers.AutoRefreshMgr.StartTimer();
            CALogger.Instance.Debug("Focus Lost");
        }

        private void Window_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            UI.Helpers.AutoRefreshMgr.StopTimer();
            CALogger.Instance.Debug("Focus Got");
        }
    }
}
