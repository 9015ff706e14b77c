/*
 * Code-behind for the client's main window, which the tray icon hides and reshows instead of
 * closing, and which builds the tray context menu from the menu manager's item lists. The
 * constructor creates three named session events (restore, shutdown, refresh) and starts one
 * worker thread per event. Each thread blocks on its event and marshals the reaction onto the UI
 * thread through the Dispatcher. Shutdown interrupts all three threads so that they close their
 * handles and end. Other code reaches this window through the static Instance to rebuild or trim
 * the tray menu as sign-in state changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Wf = System.Windows.Forms;
using Bentley.Connect.Client.Helpers;
using Bentley.Connect.Client.ConnectionClient.Model;
using Bentley.Connect.Client.Menus;
using Bentley.Connect.Client.Menus.Interface;
using Bentley.Connect.Client.ViewModel;
using Common.Logging;
using Bentley.Connect.Client.Framework;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Bentley.Discovery.Buddi.Client;
using Bentley.Select.Shareable;
using Bentley.Cloud.ThickClient.Util;

namespace Bentley.Connect.Client
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// One logger shared by all instances; every method below logs through it, including errors
        /// swallowed by the menu methods.
        /// </summary>
        static ILog s_logger = LogManager.GetLogger(typeof(MainWindow));
        
        /// <summary>
        /// Worker threads for the restore, shutdown and refresh events. Shutdown interrupts them,
        /// so all three must already have been started by the constructor.
        /// </summary>
        private Thread m_threadRestore;
        private Thread m_threadShutdown;
        private Thread m_threadRefresh;
        /// <summary>
        /// Backing field for Instance; it is set at the end of the constructor.
        /// </summary>
        private static MainWindow _instance;
        /// <summary>
        /// Created on first use, and Load runs exactly once then. Every later caller, including the
        /// menu rebuilds, gets the same loaded lists.
        /// </summary>
        Bentley.Connect.Client.Menus.MenuManager MenuManager
        {
            get
            {
                if (m_menuManager == null)
                {
                    m_menuManager = new Bentley.Connect.Client.Menus.MenuManager();
                    m_menuManager.Load();
                }
                return m_menuManager;
            }
        }

        /// <summary>
        /// Stays null until the MenuManager property first reads it.
        /// </summary>
        MenuManager m_menuManager = null;

        /// <summary>
        /// The three events must be created before the Init*EventThread calls, because those open
        /// them with EventWaitHandle.OpenExisting. OpenExisting throws when no event of that name
        /// exists.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // The tray's hidden window (update notices, the menu reset and the sign-in/EULA messaging window that
            // sign-in goes through) is created here, after this window has become the application's main window and
            // before this window's fuller tray menu replaces the one it builds.
            new MainAppWindow();
            // Builds the first tray menu without user entries. ResetContextMenu later rebuilds it
            // with them.
            InitializeMenu();
            ClientSessionEvents.CreateRestoreEvent();
            ClientSessionEvents.CreateShutdownEvent();
            ClientSessionEvents.CreateRefreshEvent();
            InitRestoreEventThread();
            InitShutdownEventThread();
            InitRefreshEventThread();
            // Assigned last, so Instance is never set to a window whose threads and menu are not
            // yet in place.
            Instance = this;
        }

        /// <summary>
        /// Assumes DataContext holds a MainWindowViewModel. Any other object makes the cast throw,
        /// and a null DataContext makes Window_Loaded fail when it reaches the command.
        /// </summary>
        private MainWindowViewModel ViewModel
        {
            get { return (MainWindowViewModel)DataContext; }
        }

        // store Window state to track restore only after window was minimized
        private WindowState m_storedWindowState = WindowState.Normal;

        public static MainWindow Instance { get => _instance; set => _instance = value; }

        /// <summary>
        /// Interrupt raises ThreadInterruptedException in a thread blocked in WaitOne; each thread
        /// catches it and closes its handle. These threads are foreground threads, so until they
        /// end they keep the process alive. Interrupting a thread that has already finished, such
        /// as the shutdown thread after its event fired, has no effect.
        /// </summary>
        public void Shutdown()
        {
            s_logger.DebugFormat("Shutting down main window", new object[] { });
            m_threadRestore.Interrupt();
            m_threadShutdown.Interrupt();
            m_threadRefresh.Interrupt();
        }

        /// <summary>
        /// When minimized, the window leaves the taskbar by hiding, except when the app's
        /// IsCitrixRunning flag is set, where it stays minimized. Every other state is recorded in
        /// m_storedWindowState.
        /// </summary>
        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
            if (WindowState == WindowState.Minimized)
            {
                var app = Application.Current as App;
                // Hide the window
                if (!app.IsCitrixRunning) Hide(); // Citrix minimize to taskbar only.
            }
            else
            {
                m_storedWindowState = WindowState;
            }
        }

        /// <summary>
        /// Minimize instead of close
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // During application shutdown the close goes ahead. Otherwise it is cancelled below,
            // and the window is only hidden or minimized.
            if (App.isShuttingDown)
            {
                return;
            }

            // Cancelling keeps the window object alive, so the restore and refresh threads can
            // show it again later.
            e.Cancel = true;
            var app = Application.Current as App;
            if (app.IsCitrixRunning) WindowState = WindowState.Minimized;
            else Hide();
        }

        /// <summary>
        /// call Frame to login and navigate to main page
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            s_logger.DebugFormat("Available screens:", new object[] { });
            foreach (Wf.Screen s in Wf.Screen.AllScreens)
            {
                s_logger.DebugFormat("Screen {0}", s.ToString());
            }
            // TransformToPixels supplies the device-pixel-per-unit factors. The working area is in
            // device pixels and Left/Top are in WPF units, so the code divides by these factors.
            double scalingFactorX, scalingFactorY;
            this.TransformToPixels(out scalingFactorX, out scalingFactorY);
            s_logger.DebugFormat("Scaling X,Y ({0}, {1})", scalingFactorX, scalingFactorY);
            
            // Puts the window in the bottom-right corner of the primary screen's working area.
            // Example: a working width of 1920 pixels at a factor of 1.5 gives 1280 units, and
            // with an ActualWidth of 400 Left becomes 880. The cast to int drops any fraction.
            this.Left = (int)(Wf.SystemInformation.WorkingArea.Size.Width / scalingFactorX - this.ActualWidth);
            this.Top = (int)(Wf.SystemInformation.WorkingArea.Size.Height / scalingFactorY - this.ActualHeight);

            s_logger.DebugFormat("Moving window to - ({0},{1})", Top, Left);

            // Positioning happens first; then the view model's load command starts the rest of the
            // startup work, passing along the event args.
            ViewModel.WindowLoadedCommand.Execute(e);
        }

        private void InitializeMenu()
        {
            // Create a menu to display with the tray icon
            Wf.ContextMenuStrip menu = GetNotifyIcon().ContextMenuStrip;
            // Reuses an existing strip by clearing it rather than replacing it, so a strip already
            // attached to the tray icon keeps being the one shown.
            if (menu != null)
            {
                GetNotifyIcon().ContextMenuStrip.Items.Clear();
            }
            else
            {
                menu = new Wf.ContextMenuStrip();
                GetNotifyIcon().ContextMenuStrip = menu;
            }

            MenuManager.HelpInfoTrayMenuItems.ForEach(mi => menu.Items.Add(mi.ToolStripItem));
            // Separators are given names so that later code can find them by key.
            // RemoveUserContextMenuItems removes "sep_auth_tools" by that name.
            menu.Items.Add(new Wf.ToolStripSeparator { Name = "sep_helpinfo_tools" });

            MenuManager.UserToolTrayMenuItems.ForEach(mi => menu.Items.Add(mi.ToolStripItem));
            MenuManager.LicensingTrayMenuItems.ForEach(mi => menu.Items.Add(mi.ToolStripItem));
            menu.Items.Add(new Wf.ToolStripSeparator { Name = "sep_auth_tools" });

            MenuManager.ApplicationTrayMenuEntries.ForEach(m => menu.Items.Add(m.ToolStripItem));
        }

        /// <summary>
        /// Rebuilds the whole tray menu in a fixed order: help/info items, then tool and licensing
        /// items, then user entries, then application entries. Named separators sit between the
        /// groups. Unlike InitializeMenu, it sets the custom renderer and includes the user
        /// entries. Any exception is logged and not rethrown, so a failed rebuild can leave a
        /// partly filled menu.
        /// </summary>
        public void ResetContextMenu()
        {
            try
            {
                var app = Application.Current as App;
                Wf.ContextMenuStrip menu = app.NotifyIcon.ContextMenuStrip;
                if (menu != null)
                {
                    app.NotifyIcon.ContextMenuStrip.Items.Clear();
                }
                else
                {
                    menu = new Wf.ContextMenuStrip();
                    app.NotifyIcon.ContextMenuStrip = menu;
                }
                menu.Renderer = new SystemTrayMenuRenderer();

                MenuManager.HelpInfoTrayMenuItems.ForEach(mi => menu.Items.Add(mi.ToolStripItem));
                menu.Items.Add(new Wf.ToolStripSeparator { Name = "sep_helpinfo_tools" });

                MenuManager.UserToolTrayMenuItems.ForEach(mi => menu.Items.Add(mi.ToolStripItem));
                MenuManager.LicensingTrayMenuItems.ForEach(mi => menu.Items.Add(mi.ToolStripItem));
                menu.Items.Add(new Wf.ToolStripSeparator {Name = "sep_auth_tools" });

                MenuManager.UserTrayMenuEntries.ForEach(mi => menu.Items.Add(mi.ToolStripItem));
                menu.Items.Add(new Wf.ToolStripSeparator { Name = "sep_auth_user" });
                MenuManager.ApplicationTrayMenuEntries.ForEach(mi => menu.Items.Add(mi.ToolStripItem));

                // After a successful sign-in the tooltip gets a second line with the user's email.
                // NotifyIcon.Text has a length limit and throws when it is exceeded; the catch
                // below logs that case.
                if (Manager.GetManager().UserLoginSucceeded)
                {
                    app.NotifyIcon.Text = Properties.Resources.App_Title + "\n" + Manager.GetManager().UserManager.Email;
                }
                else
                {
                    app.NotifyIcon.Text = Properties.Resources.App_Title;
                }
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("{0}(): Error encountered  - {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                s_logger.DebugFormat("{0}(): Error encountered  - {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.PrintAllExceptions());
            }
        }
        /// <summary>
        /// Remove user specific Set and Authentication Set Context menu items from the System Tray Context menu
        /// </summary>
        public void RemoveUserContextMenuItems()
        {
            try
            {
                var app = Application.Current as App;
                if (app == null || app.NotifyIcon == null) return;

                Wf.ContextMenuStrip menu = app.NotifyIcon.ContextMenuStrip;
                if (menu == null || menu.Items.Count <= 0) return;

                app.NotifyIcon.Text = Properties.Resources.App_Title;

                // The single-element list wraps the user entries so that more entry groups could
                // be removed in the same pass. Entries whose names are not in the strip are
                // skipped.
                new List<IEnumerable<IMenu>>() { MenuManager.UserTrayMenuEntries}
                    .ForEach(trayMenu => trayMenu.ForEach(
                    menuItem => {
                        if (menu.Items.ContainsKey(menuItem.Name)) menu.Items.RemoveByKey(menuItem.Name);
                    }));
                    
                menu.Items.RemoveByKey("sep_auth_tools");
            }
            catch(Exception ex)
            {
                s_logger.ErrorFormat("{0}(): Error encountered  - {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                s_logger.DebugFormat("{0}(): Error encountered  - {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.PrintAllExceptions());
            }
        }
        /// <summary>
        /// The event is opened inside the thread, so an OpenExisting failure surfaces on this
        /// worker thread and not in the constructor. The loop answers every signal until Shutdown
        /// interrupts it.
        /// </summary>
        private void InitRestoreEventThread()
        {
            m_threadRestore = new Thread(() =>
            {
                EventWaitHandle ewh = EventWaitHandle.OpenExisting(SessionEventNames.Restore);
                try
                {
                    while (true)
                    {
                        ewh.WaitOne();

                        s_logger.DebugFormat("RestoreEvent received.", new object[] { });
                        // you cannot use Windows.Current from external event thread as this object is mean to called accross windows.
                        this.Dispatcher.Invoke(() =>
                        {
                            var app = Application.Current as App;
                            if (app.IsCitrixRunning)
                            {
                                s_logger.DebugFormat("Citrix Environment true", new object[] { });
                                WindowState = WindowState.Normal;
                            }
                            else
                            {
                                s_logger.DebugFormat("Citrix Environment false", new object[] { });
                                Show();     //FLS: Starting CONNECT Client from Start menu if CC is already running while the window is hidden, shows a blank CC window (blank) in taskbar - Fix
                                Activate();  //moves this window to foreground
                                // Setting Topmost on and then off lifts the window above others
                                // without leaving it permanently on top.
                                Topmost = true;  //bring to top
                                Focus();         //gets user focus 
                                Topmost = false;  //remove constant status and back to normal window state
                                WindowState = WindowState.Normal;
                            }
                        });
                    }
                }
                catch (ThreadAbortException)
                {
                    s_logger.DebugFormat("WaitForRestoreEvent thread stopped.", new object[] { });
                    ewh.Close();
                }
                catch (ThreadInterruptedException)
                {
                    s_logger.DebugFormat("WaitForRestoreEvent Interrupted", new object[] { });
                    ewh.Close();
                }
            });
            m_threadRestore.Start();
        }

        private void InitShutdownEventThread()
        {
            // Unlike the restore thread, this handle is opened on the constructing thread, so a
            // missing event fails the constructor. The thread itself waits only once.
            EventWaitHandle ewh = EventWaitHandle.OpenExisting(SessionEventNames.Shutdown);
            m_threadShutdown = new Thread(() =>
            {
                try
                {
                    ewh.WaitOne();
                    s_logger.DebugFormat("ShutdownEvent received.", new object[] { });
                    // you cannot use Windows.Current from external event thread as this object is mean to called accross windows.
                    this.Dispatcher.Invoke(() =>
                    {
                        // App.AppShutdown runs on the UI thread. It may close this window;
                        // Window_Closing lets that through only when App.isShuttingDown is set.
                        App.AppShutdown();
                    });
                }
                catch (ThreadAbortException)
                {
                    s_logger.DebugFormat("ShutdownEventThread stopped.", new object[] { });
                    ewh.Close();
                }
                catch (ThreadInterruptedException)
                {
                    s_logger.DebugFormat("ShutdownEvenThread Interrupted", new object[] { });
                    ewh.Close();
                }
            });
            m_threadShutdown.Start();
        }

        /// <summary>
        /// Same pattern as the restore thread, but it only shows, activates and normalizes the
        /// window, without the Topmost toggle or its logging. Its handle is opened on the
        /// constructing thread, as for the shutdown thread.
        /// </summary>
        private void InitRefreshEventThread()
        {
            EventWaitHandle ewh = EventWaitHandle.OpenExisting(SessionEventNames.Refresh);
            m_threadRefresh = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        ewh.WaitOne();

                        s_logger.DebugFormat("RefreshEvent received.", new object[] { });

                        this.Dispatcher.Invoke(() =>
                        {
                            var app = Application.Current as App;
                            if (app.IsCitrixRunning)
                            {
                                WindowState = WindowState.Normal;
                            }
                            else
                            {
                                Show();     //FLS: Starting CONNECT Client from Start menu if CC is already running while the window is hidden, shows a blank CC window (blank) in taskbar - Fix
                                Activate();  //moves this window to foreground
                                WindowState = WindowState.Normal;
                            }
                        });
                    }
                }
                catch (ThreadAbortException)
                {
                    s_logger.DebugFormat("RefreshEventThread stopped.", new object[] { });
                    ewh.Close();
                }
                catch (ThreadInterruptedException)
                {
                    s_logger.DebugFormat("RefreshEvenThread Interrupted", new object[] { });
                    ewh.Close();
                }
            });
            m_threadRefresh.Start();
        }

        /// <summary>
        /// Assumes Application.Current is an App. For any other application object the `as` cast
        /// yields null and reading NotifyIcon throws.
        /// </summary>
        private Wf.NotifyIcon GetNotifyIcon()
        {
            var app = Application.Current as App;
            return app.NotifyIcon;
        }

        /// <summary>
        /// Opens the usage-reporting help page when the license warning is clicked. The address
        /// comes from URLManager, and a fixed address is used when it returns null or empty.
        /// </summary>
        private void LicenseWarning_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Open link for more information
            var manualLink = URLManager.GetEvdHelpGuideUrl();
            if (string.IsNullOrEmpty(manualLink))
            {
                // If the URLManager is not available, fall back to the old URL for help for support.
                manualLink = "https://communities.example/licensing/wiki/issue-with-usage-reporting-detected-message";
            }
            // Passing only a URL to ProcessStartInfo relies on shell execution, which .NET
            // Framework uses by default, to open the user's default browser.
            var processLink = new System.Diagnostics.Process
            {
                StartInfo = new System.Diagnostics.ProcessStartInfo(manualLink)
            };
            processLink.Start();
        }


    }
}
