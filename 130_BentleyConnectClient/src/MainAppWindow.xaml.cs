/*
 * Hosts the tray-based main window, which wires the notify-icon context menu, update
 * notifications, a background server sync and three listener threads that react to named system
 * events signalled by another process. The constructor sets the static instance, builds the menu
 * and starts the listeners. Later calls such as ResetMenu, SignOut and the refresh handler reach
 * this window through that static instance. Update-check results and download completions are
 * turned into taskbar or balloon notifications, and a pending notice is replayed when the
 * workstation is unlocked. Window_Closing interrupts the listener threads and stops the update
 * scheduler and session in a fixed order.
 */
namespace Bentley.Connect.Client
{
    using Bentley.Connect.Client.API;
    using Bentley.Connect.Client.Framework;
    using Bentley.Connect.Client.Menus;
    using Bentley.Connect.Client.Menus.Interface;
    using static Bentley.Connect.Client.Views.Messaging;
    using Bentley.Connect.Client.Views;
    using Bentley.Update.Client;
    using Bentley.QueryWindowsInstaller;
    using Bentley.STS.Client;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Management;
    using System.Threading;
    using System.Timers;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using Bentley.Connect.Client.Properties;
    using System.Net;
    using Microsoft.Win32;
    using System.Security.Principal;

    public partial class MainAppWindow : Window, INotifyPropertyChanged
    {
        #region Size Variables

        /// <summary>
        /// Byte thresholds for FormatFileSize; KB is 1024 while MB and GB are built from it with a
        /// factor of 1000, so MB is 1,024,000 and GB is 1,024,000,000 bytes.
        /// </summary>
        static readonly UInt64 KB = 1024;
        static readonly UInt64 MB = 1000 * KB;
        static readonly UInt64 GB = 1000 * MB;

        #endregion

        #region member variables
        /// <summary>
        /// Static so the update-check and unlock lambdas and the click handler share the one
        /// notifier created in InitializeTaskbarNotifier.
        /// </summary>
        private static TaskBarUpdateNotification m_taskbarNotifier;
        /// <summary>
        /// Set in InitializeTaskbarNotifier during construction; the static ResetMenu and the
        /// sign-out handlers reach the window through it and check it for null first.
        /// </summary>
        private static MainAppWindow m_instance;

        /// <summary>
        /// Property for controlling whether or not attempts to call CheckUpdate should be blocked
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private bool m_canCallUpdateCheck = false;
        /// <summary>
        /// Raises PropertyChanged only when the stored value actually changes, so bindings are not
        /// notified by repeated writes of the same value.
        /// </summary>
        public bool CanCallUpdateCheck
        {
            get
            {
                return this.m_canCallUpdateCheck;
            }
            set
            {
                if (m_canCallUpdateCheck == value)
                    return;
                m_canCallUpdateCheck = value;
                if (null != this.PropertyChanged)
                    PropertyChanged(this, new PropertyChangedEventArgs("CanCallUpdateCheck"));

            }
        }

        EventHandler updateEventHandler;
        Dictionary<string, NotifyObject> m_downloadUIObjs;
        LogonSessionWatcher watcher;

        /// <summary>
        /// Background worker is used to handle the Sync operation with the server so that the UI is not blocked
        /// </summary>
        private BackgroundWorker m_bwServerSync;

        /// <summary>
        /// this thread waits for the event to come from the other instance telling this instance to be restored.
        /// </summary>
        Thread m_threadRestore;

        /// <summary>
        /// this thread waits for the event to come from the other instance telling this instance to shutdown.
        /// </summary>
        Thread m_threadShutdown;

        /// <summary>
        /// this thread waits for the event to come from the other instance telling this instance to be refreshed.(i.e. something happened with the server which should cause the client menu to be refreshed).
        /// </summary>
        Thread m_threadRefresh;

        #endregion

        /// <summary>
        /// Order matters: InitializeTaskbarNotifier must run first because it sets m_instance and
        /// the notifier that later steps and event handlers use, and InitializeServerSync must
        /// create the worker before any ResetMenu can call SyncServers.
        /// </summary>
        public MainAppWindow()
        {
            this.InitializeTaskbarNotifier();

            InitializeComponent();

            InitializeUpdateCheck();

            InitializeServerSync();

            InitWaitEvents();

            // Fills the tray menu with the application entries only; user entries are added later
            // by ResetMenu.
            this.InitializeMenu();

            this.updateEventHandler = new EventHandler(updateCheck_Click);
            this.Loaded += MainAppWindow_Loaded;
            
            // Manager notifications are shown as tray balloons through OnNotificationFromManager.
            Manager.GetManager().ManagerNotificationEvent += OnNotificationFromManager;
            this.RegisterForSignoutEvent();
        }

        /// <summary>
        /// Returns null until a MainAppWindow has been constructed; after that, the most recently
        /// constructed window.
        /// </summary>
        public static MainAppWindow GetInstance()
        {
            return m_instance;
        }

        private Bentley.Connect.Client.Menus.MenuManager m_menuManager = null;

        /// <summary>
        /// Creates and loads the menu manager on first use and returns the same loaded object on
        /// every later access.
        /// </summary>
        private Bentley.Connect.Client.Menus.MenuManager MenuManager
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


        #region Wait Threads

        /// <summary>
        /// Starts the three listener threads before subscribing the update-check and session-switch
        /// handlers.
        /// </summary>
        private void InitWaitEvents()
        {
            this.InitRestoreEventThread();
            this.InitShutdownEventThread();
            this.InitRefreshEventThread();

            this.InitCheckUpdatesEvent();
        }

        private void MainAppWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion


        #region For testing

        /// <summary>
        /// Initializes the logon watch.
        /// </summary>
        public void InitializeLogonWatch()
        {
            // A WMI watcher that polls every three seconds for instance operations on entries of
            // the Security event log and shows a balloon for each one.
            ManagementEventWatcher watcher = null;

            watcher = new ManagementEventWatcher(new WqlEventQuery()
            {
                EventClassName = "__InstanceOperationEvent",
                WithinInterval = new TimeSpan(0, 0, 3),
                Condition = @"TargetInstance ISA 'Win32_NTLogEvent' and TargetInstance.Logfile = 'Security'"
            });

            // Privileges are enabled and impersonation set so the query can read Security log
            // entries.
            watcher.Scope.Options.EnablePrivileges = true;
            watcher.Scope.Options.Impersonation = ImpersonationLevel.Impersonate;
            watcher.EventArrived += new EventArrivedEventHandler(this.LogonEventArrived);
            watcher.Start();

            // A second, independent watcher; both it and the WMI watcher show the same balloon
            // text.
            this.watcher = new LogonSessionWatcher();
            this.watcher.LogonCreated += new LogonSessionWatcher.LogonCreatedEventHandler(watcher_LogonCreated);
            this.watcher.Start(5);
        }

        /// <summary>
        /// Handles the LogonCreated event of the watcher control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Bentley.Connect.Client.LogonSessionWatcher.LogonEventArgs"/> instance containing the event data.</param>
        private void watcher_LogonCreated(object sender, LogonSessionWatcher.LogonEventArgs e)
        {
            this.GetNotifyIcon().ShowBalloonTip(10000, "Logon Event", "Logon Even Occurred", ToolTipIcon.Info);
        }

        /// <summary>
        /// Handles the LogonEventArrived event of the watcher control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Management.EventArrivedEventArgs"/> instance containing the event data.</param>
        private void LogonEventArrived(object sender, EventArrivedEventArgs e)
        {
            this.GetNotifyIcon().ShowBalloonTip(10000, "Logon Event", "Logon Even Occurred", ToolTipIcon.Info);
        }

        #endregion

        /// <summary>
        /// Gets the notify icon.
        /// </summary>
        /// <returns></returns>
        private System.Windows.Forms.NotifyIcon GetNotifyIcon()
        {
            // Assumes the running application is of type App, which owns the single tray
            // NotifyIcon.
            App app = System.Windows.Application.Current as App;
            return app.NotifyIcon;
        }

        /// <summary>
        /// Initializes the taskbar notifier.
        /// </summary>
        private void InitializeTaskbarNotifier()
        {
            LoggerManager.GetLogger().Trace("Entering InitializeTaskbarNotifier");
            // The notifier's item click closes it and launches the update client (see
            // m_taskbarNotifier_NotifyItemClicked).
            m_taskbarNotifier = new Views.TaskBarUpdateNotification();
            m_taskbarNotifier.NotifyItemClicked += new EventHandler<NotificationEventArgs>(m_taskbarNotifier_NotifyItemClicked);
            m_instance = this;
            m_downloadUIObjs = new Dictionary<string, NotifyObject>();
            LoggerManager.GetLogger().Trace("Leaving InitializeTaskbarNotifier");
        }

        private void InitializeMenu()
        {
            // Reuses an existing context menu strip by clearing it, or creates and attaches a new
            // one, so the icon always ends up with exactly one strip.
            ContextMenuStrip menu = this.GetNotifyIcon().ContextMenuStrip;
            if (menu != null)
            {
                this.GetNotifyIcon().ContextMenuStrip.Items.Clear();
            }
            else
            {
                menu = new ContextMenuStrip();
                this.GetNotifyIcon().ContextMenuStrip = menu;
            }

            this.MenuManager.ApplicationTrayMenuEntries.ForEach(m => menu.Items.Add(m.ToolStripItem));
        }

        #region Update Checks
        private void InitCheckUpdatesEvent()
        {
            // Holds the notice to replay on the next unlock: level 0 means none, 1 means updates
            // are available, 2 means updates were downloaded; the two text items are the balloon
            // title and body.
            Tuple<Int32, string, string> unlockMessage = Tuple.Create(0, (string)null, (string)null);

            UpdateClientModel.Model.CheckUpdateComplete += new EventHandler<CheckCompleteArgs>((object sender, CheckCompleteArgs args) =>
            {
                //only in this case show balloon tips
                if (CallingAgent.AutoExit != args.CallingAgent)
                    return;

                // While the update client window is open the user already sees the results, so no
                // notification is raised.
                if (UpdateClient.Client.IsShowingWindow)
                {
                    return;
                }

                // we need to show updates available icon only when we have  updates
                if ((args.Products.Count > 0 || args.Updates.Count > 0) && args.CallingAgent == CallingAgent.AutoExit)
                {
                    // The previous list is cleared so that only the latest check's entries appear;
                    // updates are listed with name and version, then new products by name.
                    m_taskbarNotifier.NotifyContent.Clear();
                    NotifyObject sampleNotify = null;

                    foreach (CheckUpdatePackage update in args.Updates)
                    {
                        sampleNotify = new NotifyObject(string.Empty, string.Format(Properties.Resources.Notification_PackageTitle, update.Name, update.Version));
                        m_taskbarNotifier.NotifyContent.Add(sampleNotify);
                    }

                    foreach (CheckUpdatePackage product in args.Products)
                    {
                        sampleNotify = new NotifyObject(string.Empty, product.Name);
                        m_taskbarNotifier.NotifyContent.Add(sampleNotify);
                    }
                    // The notifier is a WPF window, so showing it is marshalled onto its own
                    // dispatcher thread.
                    m_taskbarNotifier.Dispatcher.Invoke(() =>
                    {
                        m_taskbarNotifier.Show();
                        m_taskbarNotifier.Notify();
                    });

                    // A level 2 "downloaded" notice is never downgraded to level 1 by a later
                    // check; for example, after a download (2) followed by a check (1), the unlock
                    // still shows the download balloon.
                    if(unlockMessage==null||unlockMessage.Item1 <= 1)
                        unlockMessage = Tuple.Create(1, Properties.Resources.Notification_UpdateClientTitle, Properties.Resources.Notification_UpdatesAvailable);
                }
            });

            UpdateClientModel.Model.DownloadComplete += new EventHandler<DownloadCompleteArgs>((object sender, DownloadCompleteArgs args) =>
            {
                if (CallingAgent.AutoExit != args.CallingAgent)
                    return;

                if (UpdateClient.Client.IsShowingWindow)
                {
                    return;
                }
                // A download that produced no new packages shows nothing and leaves the pending
                // notice unchanged.
                if (args.NewDownloadedPackages != 0)
                {
                    this.GetNotifyIcon().ShowBalloonTip(10000, Properties.Resources.Notification_UpdateClientTitle, Properties.Resources.Notification_UpdatesDownloaded, ToolTipIcon.Info);

                    // Level 2 replaces any pending level, so the next unlock repeats this balloon.
                    unlockMessage = Tuple.Create(2, Properties.Resources.Notification_UpdateClientTitle, Properties.Resources.Notification_UpdatesDownloaded);
                }
            });

            // On lock only a log entry is written; on unlock the pending notice is replayed on the
            // window's dispatcher and then cleared.
            Microsoft.Win32.SystemEvents.SessionSwitch
                += new SessionSwitchEventHandler((object sender, SessionSwitchEventArgs e) =>
                {
                    if (e.Reason == SessionSwitchReason.SessionLock)
                    {
                       LoggerManager.GetLogger().Debug("screen locked at {0}" , DateTime.Now);
                    }
                    if (e.Reason == SessionSwitchReason.SessionUnlock)
                    {
                        LoggerManager.GetLogger().Debug("screen unlocked at {0}" , DateTime.Now);
                        LoggerManager.GetLogger().Debug("kicking off update check...");
                            this.Dispatcher.Invoke(()=>{
                            // Level 2 shows the stored balloon; level 1 re-shows the taskbar
                            // notifier only if it still has entries from the last check.
                            if (unlockMessage != null && unlockMessage.Item1 == 2)
                            {
                                this.GetNotifyIcon().ShowBalloonTip(10000, unlockMessage.Item2, unlockMessage.Item3, ToolTipIcon.Info);
                            }
                            else if (unlockMessage != null && unlockMessage.Item1 == 1)
                            {
                                if (m_taskbarNotifier.NotifyContent.Count() > 0)
                                {
                                    m_taskbarNotifier.Dispatcher.Invoke(() =>
                                    {
                                        m_taskbarNotifier.Show();
                                        m_taskbarNotifier.Notify();
                                    });
                                }
                            }
                            // Reset so a notice is replayed at most once per unlock.
                            unlockMessage = Tuple.Create(0, (string)null, (string)null);
                        });
                    }
                });
        }
        #endregion

        private void updateCheck_Click(object sender, EventArgs e)
        {
        }

        #region Update Check Scheduler

        /// <summary>
        /// Called at application startup (or if user goes through the sign out process and signs back in)
        /// </summary>
        private void InitializeUpdateCheck()
        {
            LoggerManager.GetLogger().Trace("Entering InitializeUpdateCheck");

        }

        /// <summary>
        /// Sets the check scheduler.
        /// </summary>
        private void SetCheckScheduler()
        {
        }


        /// <summary>
        /// Handles the PropertyChanged event for the settings object.  Just so we are in line with the settings
        /// that the user chose
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
                this.SetCheckScheduler();
        }

        #endregion

        #region Thread Start Functions

        /// <summary>
        /// Runs for the life of the window: each time the named restore event is signalled, the
        /// messaging window is shown on the UI thread.
        /// </summary>
        private void InitRestoreEventThread()
        {
            m_threadRestore = new Thread(() =>
            {
                // The handle opens or creates a system-wide named event, so a different process
                // using the same name can signal this thread.
                EventWaitHandle hdnlRestoreEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "selectconnect#restore");
                try
                {
                    while (true)
                    {
                        // AutoReset means each signal releases exactly one wait, so one signal
                        // produces one restore.
                        hdnlRestoreEvent.WaitOne();

                        LoggerManager.GetLogger().Debug("RestoreEvent received.");

                        // Invoke blocks this thread until the UI thread has shown the window, so
                        // signals are handled one after another.
                        Dispatcher.Invoke(new Action(
                            () =>
                            {
                                ShowMessagingWindow();
                            })
                        );
                    }
                }
                catch (ThreadAbortException tae)
                {
                    // Window_Closing calls Interrupt, which ends the blocking wait with
                    // ThreadInterruptedException; either exit path closes the handle.
                    LoggerManager.GetLogger().Trace("WaitForRestoreEvent thread stopped.");
                    hdnlRestoreEvent.Close();
                }
                catch (ThreadInterruptedException exi)
                {
                    LoggerManager.GetLogger().Trace("WaitForRestoreEvent Interrupted");
                    hdnlRestoreEvent.Close();
                }
            });

            m_threadRestore.Start();
        }

        private void InitRefreshEventThread()
        {
            // Unlike the restore thread, the handle is created on the calling thread and captured
            // by the lambda.
            EventWaitHandle hdnlRefreshEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "selectconnect#refresh");
            m_threadRefresh = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        hdnlRefreshEvent.WaitOne();

                        LoggerManager.GetLogger().Debug("RefreshEvent received.");

                        Dispatcher.Invoke(new Action(
                            () =>
                            {
                                // Runs the same logic as the tray Refresh item, on the UI thread.
                                refreshDisplay_Click(null, null);
                            })
                        );
                    }
                }
                catch (ThreadAbortException tae)
                {
                    LoggerManager.GetLogger().Trace("RefreshEventThread  stopped.");
                    hdnlRefreshEvent.Close();
                }
                catch (ThreadInterruptedException exi)
                {
                    LoggerManager.GetLogger().Trace("RefreshEventThread Interrupted");
                    hdnlRefreshEvent.Close();
                }
            });
            m_threadRefresh.Start();
        }

        private void InitShutdownEventThread()
        {
            // Waits for a single signal only; after the first shutdown request the thread ends.
            EventWaitHandle hdnlShutdownEvent = new EventWaitHandle(false, EventResetMode.AutoReset, "selectconnect#shutdown");
            m_threadShutdown = new Thread(() =>
            {
                try
                {
                    hdnlShutdownEvent.WaitOne();

                    LoggerManager.GetLogger().Debug("ShutdownEvent received.");

                    Dispatcher.Invoke(new Action(
                        () =>
                        {
                            // Signalling the shutdown event from another process leads to
                            // App.AppShutdown here on the UI thread.
                            ExitClick(null, null);
                        })
                    );
                }
                catch (ThreadAbortException tae)
                {
                    LoggerManager.GetLogger().Trace("ShutdownEventThread stopped.");
                    hdnlShutdownEvent.Close();
                }
                catch (ThreadInterruptedException exi)
                {
                    LoggerManager.GetLogger().Trace("ShutdownEvenThread Interrupted");
                    hdnlShutdownEvent.Close();
                }
            });

            m_threadShutdown.Start();
        }

        #endregion

        /// <summary>
        /// Exits the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private static void ExitClick(object sender, EventArgs e)
        {
            App.AppShutdown();
        }

        /// <summary>
        /// Handles the UpdateErrorOccured event of the m_updateCheck control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.IO.ErrorEventArgs"/> instance containing the event data.</param>
        void m_updateCheck_UpdateErrorOccured(object sender, System.IO.ErrorEventArgs e)
        {
            // Logs the error message, then always unlocks the display on the UI thread whatever
            // the exception type.
            Exception exception = e.GetException();

            LoggerManager.GetLogger().Error("UpdateCheck encountered an error - {0}", exception.Message);

            if (exception is TimeoutException)
            {
                //we don't really want the user to see the messages, so just swallow the ex
            }

            this.Dispatcher.Invoke(new Action(() =>
            {
                this.StopWait();
            }));
        }

        /// <summary>
        /// Handles the NotifyItemClicked event of the m_taskbarNotifier control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Bentley.Connect.Client.Views.NotificationEventArgs"/> instance containing the event data.</param>
        void m_taskbarNotifier_NotifyItemClicked(object sender, NotificationEventArgs e)
        {
            // Hides the notifier before launching the update client with the Client agent.
            m_taskbarNotifier.ForceHidden();
            Utils.LaunchUpdateClient(CallingAgent.Client);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            LoggerManager.GetLogger().Debug("Cancel clicked. App will exit.");
            // Shuts the WPF application down directly, without the shutdown steps used by
            // App.AppShutdown.
            System.Windows.Application.Current.Shutdown();
        }

        #region Server Sync



        /// <summary>
        /// No need to call this directly.  Call ResetMenu()
        /// </summary>
        /// <param name="cleanLocalCopy">if set to <c>true</c> [clean local copy].</param>
        private void SyncServers(bool cleanLocalCopy)
        {
            // The clean flag is passed in a dictionary under the "cleancopy" key, which
            // m_bwServerSync_DoWork reads back.
            Dictionary<string, object> values = new Dictionary<string, object>();
            values.Add("cleancopy", cleanLocalCopy);
            // If a sync is already running the new request is dropped, including its clean flag;
            // the running sync's completion still calls StopWait.
            if (!this.m_bwServerSync.IsBusy)
                this.m_bwServerSync.RunWorkerAsync(values);
        }

        /// <summary>
        /// Initializes the server sync.
        /// </summary>
        private void InitializeServerSync()
        {
            // Guarded so repeated calls keep a single worker with a single set of handlers.
            if (this.m_bwServerSync == null)
            {
                this.m_bwServerSync = new BackgroundWorker();
                this.m_bwServerSync.DoWork += new DoWorkEventHandler(m_bwServerSync_DoWork);
                this.m_bwServerSync.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_bwServerSync_RunWorkerCompleted);
            }
        }

        /// <summary>
        /// Handles the DoWork event of the m_bwServerSync control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        void m_bwServerSync_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread; every exception is caught and logged, so RunWorkerCompleted
            // always follows without an error result.
            try
            {
                LoggerManager.GetLogger().Debug("Synchronization of Client with Server starting...");
                // Throws if the argument is not the dictionary built by SyncServers with a boolean
                // "cleancopy" entry.
                Dictionary<string, object> values = (Dictionary<string, object>)e.Argument;
                bool clean = (bool)values["cleancopy"];
                Manager manager = Manager.GetManager();
                manager.SyncWithServer(clean);
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("MySELECT Sync Error: {0}", ex.Message);
            }
        }


        /// <summary>
        /// Handles the RunWorkerCompleted event of the m_bwServerSync control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        void m_bwServerSync_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            LoggerManager.GetLogger().Debug("Synchronization of Client with Server Completed");

            // Pairs with the StartWait in ResetMenu: re-enables the window content and the
            // messaging wait state once the sync has ended.
            this.Dispatcher.Invoke(new Action(() =>
            {
                //our job is complete...unlock the display
                this.StopWait();
            }));

            // StopWait already resets the cursor; this line sets it to the arrow again after the
            // dispatcher call returns.
            System.Windows.Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        #endregion

        #region User Interface

        /// <summary>
        /// Shows the messaging window.
        /// </summary>
        public static void ShowMessagingWindow()
        {
            LoggerManager.GetLogger().Trace("In ShowMessagingWindow(void)..");
            // Passing null shows or restores the window without switching its view.
            ShowMessagingWindow(null);
        }

        public static void HideMessagingWindow()
        {
            // Does nothing when no messaging window has been created; otherwise it either hides it
            // or only minimizes it, depending on an App flag.
            App app = System.Windows.Application.Current as App;
            if (app.Messaging == null)
                return;

            if (!app.IsCitrixRunning)
            {
                app.Messaging.Hide();
            }else
            {
                app.Messaging.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>
        /// Messagings the start wait.
        /// </summary>
        private void MessagingStartWait()
        {
            // Forwards the wait state to the messaging window only if that window exists.
            App app = System.Windows.Application.Current as App;

            if (app.Messaging == null)
                return;

            app.Messaging.StartWait();
        }

        /// <summary>
        /// Messagings the stop wait.
        /// </summary>
        private void MessagingStopWait()
        {
            App app = System.Windows.Application.Current as App;

            if (app.Messaging == null)
                return;

            app.Messaging.StopWait();
        }

        /// <summary>
        /// Shows the messaging window.
        /// </summary>
        /// <param name="mwv">The MWV.</param>
        /// <param name="show">if set to <c>true</c> [show].</param>
        public static void ShowMessagingWindow(MessageWindowView? mwv, bool show = true)
        {
            // Returns at once while the application is exiting so no messaging window is created
            // during shutdown.
            if (App.IsExiting)
                return;
            try
            {
                LoggerManager.GetLogger().Trace("Entered ShowMessagingWindow ...");
                App app = System.Windows.Application.Current as App;
                LoggerManager.GetLogger().Trace("Got the current app object");
                // A new window is shown with Topmost briefly set to true so it comes to the front,
                // then reset so it does not stay above other windows.
                if (app.Messaging == null)
                {
                    LoggerManager.GetLogger().Trace("Messaging windows is null (hasn't been created). Creating new window now...");
                    app.Messaging = new Messaging();
                    LoggerManager.GetLogger().Trace("New Messaging Window object created. About to call .Show() ...");
                    LoggerManager.GetLogger().Trace("Setting Topmost to true to force it to show.");
                    app.Messaging.Topmost = true;
                    LoggerManager.GetLogger().Trace("Calling Show () on messaging window");
                    app.Messaging.Show();
                    LoggerManager.GetLogger().Trace("Setting Topmost to false to make sure it doesn't stay on top");
                    app.Messaging.Topmost = false;
                }
                else
                {
                    LoggerManager.GetLogger().Trace("Existing Messaging window found.");
                    // With show false, an existing hidden or minimized window is left as it is and
                    // only the view switch below can apply.
                    if (app.Messaging.Visibility != Visibility.Visible && show)
                    {
                        LoggerManager.GetLogger().Trace("Switching  visibility to Visible...");
                        app.Messaging.Visibility = Visibility.Visible;
                        LoggerManager.GetLogger().Trace("Window visibility set to Visible");
                    }

                    // Show is called before restoring the state so a minimized window that was
                    // also hidden becomes visible at normal size.
                    if (app.Messaging.WindowState == WindowState.Minimized && show)
                    {
                        LoggerManager.GetLogger().Trace("Window state set to Minimized");
                        app.Messaging.Dispatcher.Invoke(() =>
                        {
                            LoggerManager.GetLogger().Trace("calling .Show");
                            app.Messaging.Show();
                            LoggerManager.GetLogger().Trace("Setting WindowState to Normal");
                            app.Messaging.WindowState = WindowState.Normal;
                        });
                    }

                    //if we want to show the window, we need to make sure focus goes to it, too
                    //up top we force topmost, here we make it visible 
                    if (show)
                    {
                        LoggerManager.GetLogger().Trace("Calling Activate() on messaging window");
                        app.Messaging.Activate();
                    }
                }

                // The view switch applies to both a newly created and an existing window.
                if (mwv != null)
                {
                    LoggerManager.GetLogger().Trace("Calling SwitchView");
                    app.Messaging.SwitchView(mwv.Value);
                }
            }
            catch (Exception x)
            {
                // All failures are logged with the full exception chain and not rethrown, so
                // callers on listener threads keep running.
                LoggerManager.GetLogger().Error("Error from ShowMessagingWindow - {0}", ExceptionHelper.PrintAllExceptions(x));
            }
        }

        /// <summary>
        /// Forces the resetMenu
        /// </summary>
        public static void ResetMenu()
        {
            LoggerManager.GetLogger().Trace("Entering MainAppWindow.ResetMenu");
            // Throws if no window has been constructed yet, since m_instance would be null; it
            // never requests a clean local copy.
            m_instance.ResetMenu(false);
            LoggerManager.GetLogger().Trace("Leaving MainAppWindow.ResetMenu");
        }

        /// <summary>
        /// Starts the wait.
        /// </summary>
        private void StartWait()
        {
            LoggerManager.GetLogger().Trace("Entering StartWait");
            // Disables the window content, puts the messaging window into its wait state and shows
            // the wait cursor; StopWait reverses these steps.
            this.EnableScreen(false);
            this.MessagingStartWait();

            System.Windows.Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Wait;
            LoggerManager.GetLogger().Trace("Leaving StartWait");
        }

        /// <summary>
        /// Stops the wait.
        /// </summary>
        private void StopWait()
        {
            LoggerManager.GetLogger().Trace("Entering StopWait");
            this.MessagingStopWait();
            this.EnableScreen(true);

            System.Windows.Application.Current.MainWindow.Cursor = System.Windows.Input.Cursors.Arrow;
            LoggerManager.GetLogger().Trace("Leaving StopWait");
        }

        /// <summary>
        /// Enables the screen.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        private void EnableScreen(bool enable)
        {
            // Does nothing when the window has no content; otherwise the content is assumed to be
            // a UIElement.
            if (this.Content != null)
                ((UIElement)this.Content).IsEnabled = enable;
        }

        /// <summary>
        /// Starts the update check.
        /// </summary>
        private void StartUpdateCheck()
        {

        }        

        #endregion

        /// <summary>
        /// Resets the menu.
        /// </summary>
        public void ResetMenu(bool cleanLocalCopy)
        {
            // The display is locked before the sync starts and is unlocked in
            // m_bwServerSync_RunWorkerCompleted, so the sync and the menu rebuild below run at the
            // same time.
            StartWait();
            App app = System.Windows.Application.Current as App;
            SyncServers(cleanLocalCopy);

            // The menu is rebuilt at once from the menu manager and does not wait for the sync to
            // finish.
            ContextMenuStrip menu = app.NotifyIcon.ContextMenuStrip;
            Manager manager = Manager.GetManager();
            if (menu != null)
            {
                app.NotifyIcon.ContextMenuStrip.Items.Clear();
            }
            else
            {
                menu = new ContextMenuStrip();
                app.NotifyIcon.ContextMenuStrip = menu;
            }

            // User entries come first, followed by the application entries, so after sign-in the
            // user items appear above the fixed application items.
            this.MenuManager.UserTrayMenuEntries.ForEach(m => menu.Items.Add(m.ToolStripItem));

            this.MenuManager.ApplicationTrayMenuEntries.ForEach(m => menu.Items.Add(m.ToolStripItem));

            try
            {
                // Only the first call to ResetMenu adds the CheckUpdateBegin handler, so each check
                // runs the token, proxy and package setup once and adds the client package once.
                this.RegisterCheckUpdateBegin();
                // Starts the scheduled update jobs with the scheduler settings and the update
                // database settings; any failure here is only logged.
                ScheduledJobs.Run(SchedulerSettings.Settings, Bentley.Update.Data.Database.INSTANCE.Settings);
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("Error During Setup for Update service (Register and Scheduled) - {0}", ex.Message);
            }
        }

        private bool m_checkUpdateBeginRegistered = false;

        /// <summary>
        /// Uses a flag to subscribe the handler once per window, even though ResetMenu may run many
        /// times.
        /// </summary>
        private void RegisterCheckUpdateBegin()
        {
            if (m_checkUpdateBeginRegistered)
                return;
            m_checkUpdateBeginRegistered = true;
            UpdateClientModel.Model.CheckUpdateBegin += new EventHandler<CheckBeginArgs>((object sender, CheckBeginArgs args) =>
            {
                try
                {
                    // Each update check carries the current user's security token; if reading it
                    // throws, the check still proceeds without it.
                    args.SecurityToken = Manager.GetManager().UserManager.SecurityToken;
                    LoggerManager.GetLogger().Error("Successfully set User Token for CheckUpdateBegin");
                }
                catch(Exception x)
                {
                    LoggerManager.GetLogger().Error("Cannot set User Token for CheckUpdateBegin {0}", x.ToString());
                }
                //to cover the case when the IMS URL is hidden behind a proxy, but not in the update.config file
                if (args.WebProxy == null)
                {
                    //check the current config for any proxy setting value
                    WebProxy proxyObj = null;
                    // Fills the proxy only when the check brought none, taking it from the license
                    // client's configuration if one is found.
                    BentleyLicensingHelper.ProxyCheckFromLicenseClient(out proxyObj);
                    if (proxyObj != null)
                    {
                        args.WebProxy = proxyObj;
                        LoggerManager.GetLogger().Info("RegisterCheckUpdateBegin (): Using proxy configuration from the license client");
                    }
                }
                //add Client GUID
                InstalledPackageParams installedPackageParam = new InstalledPackageParams("{95926386-BC47-4F32-8BAF-BE09EE20CB34}", true);
                // InstalledIProducts may arrive as null, so the list is created before the client's
                // own package entry is appended.
                if (args.InstalledIProducts == null)
                {
                    args.InstalledIProducts = new List<IProduct>();
                }
                args.InstalledIProducts.Add(installedPackageParam);
            });
        }


        /// <summary>
        /// RemoveLoggedInMenuItems
        /// </summary>
        public void RemoveLoggedInMenuItems()
        {
            // Leaves the menu untouched if there is no App, no notify icon, no menu strip or an
            // empty strip.
            try
            {
                App app = System.Windows.Application.Current as App;

                if (app == null || app.NotifyIcon == null)
                {
                    return;
                }

                ContextMenuStrip menu = app.NotifyIcon.ContextMenuStrip;
                if (menu == null || menu.Items.Count <= 0)
                {
                    return;
                }

                //iterate over all menu entries and remove if flag is settings to successful login 
                this.MenuManager.UserTrayMenuEntries.ForEach(m =>
                {
                    // Entries are matched by name key, so only user entries are removed and the
                    // application entries stay.
                    if (menu.Items.ContainsKey(m.Name))
                        menu.Items.RemoveByKey(m.Name);
                });
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("{0}(): Error encountered  - {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                LoggerManager.GetLogger().Trace("{0}(): Error encountered  - {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ExceptionHelper.PrintAllExceptions(ex));
            }
        }



        /// <summary>
        /// Formats the size of the file.
        /// </summary>
        /// <param name="sizeInBytes">The size in bytes.</param>
        /// <returns></returns>
        public static string FormatFileSize(UInt64 sizeInBytes)
        {
            // Picks the largest unit the size exceeds, with one decimal: 5,000,000 bytes is above
            // MB but not GB, so 5,000,000 / 1,024,000 gives "4.9 MB"; 2,048 gives "2.0 KB";
            // exactly 1,024 is not above KB and gives "1024 Bytes".
            if (sizeInBytes > GB)
                return ((float)sizeInBytes / (float)GB).ToString("0.0 GB");
            else if (sizeInBytes > MB)
                return ((float)sizeInBytes / (float)MB).ToString("0.0 MB");
            else if (sizeInBytes > KB)
                return ((float)sizeInBytes / (float)KB).ToString("0.0 KB");
            else
                return string.Format("{0} Bytes", (float)sizeInBytes);
        }

        #region Menu Click Actions
        /// <summary>
        /// Callback handler when the "Refresh" option is selected from the system tray
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private static void refreshDisplay_Click(object sender, EventArgs e)
        {
            // After sign-in with the EULA accepted the menu is rebuilt and the web view shown
            // unless the app starts minimized; after sign-in without acceptance the license view
            // is shown; when not signed in only the app refresh runs.
            if (Manager.GetManager().UserLoginSucceeded && Manager.GetManager().UserAcceptedEULA)
            {
                ResetMenu();
                if (!Globals.MinimizeOnStartup)
                    ShowMessagingWindow(MessageWindowView.ViewOnWeb, true);
            }
            else if (Manager.GetManager().UserLoginSucceeded && !Manager.GetManager().UserAcceptedEULA)
            {
                ShowMessagingWindow(MessageWindowView.LicenseAgreement, true);
            }

            // Runs in every case, including when the user is not signed in.
            App app = System.Windows.Application.Current as App;
            app.Refresh();
        }

        /// <summary>
        /// Sign Out clicked.
        /// </summary>
        internal static void SignOut()
        {
            try
            {
                // The null check covers only the feature tracking; the later Logoff call would
                // throw without a manager, and the catch below would log it.
                if (Manager.GetManager() != null)
                    Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_SignOut_FromClient);
 
                // The scheduler, the update window and the update session are all closed before
                // the manager logs the user off.
                ScheduledJobs.Stop();
                if (UpdateClient.Client.IsShowingWindow)
                    UpdateClient.Client.CloseWindow();
                if (UpdateClientModel.Model.IsSessionWorking)
                    UpdateClientModel.Model.CloseSession(true);
                Manager.GetManager().Logoff();
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("{0}(): Error encountered  - {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                LoggerManager.GetLogger().Trace("{0}(): Error encountered  - {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ExceptionHelper.PrintAllExceptions(ex));
            }
        }


        /// <summary>
        /// Invokes window related signoff procedures.
        /// </summary>
        private void InvokeWindowRelatedSignoffProcedures()
        {
            try
            {
                // Removes the user menu entries, runs the general shutdown steps and subscribes
                // the manager notification handler again.
                if (m_instance != null)
                    m_instance.RemoveLoggedInMenuItems();

                if (m_instance != null)
                    m_instance.InvokeGeneralShutdownProcedures();

                if (m_instance != null)
                    Manager.GetManager().ManagerNotificationEvent += m_instance.OnNotificationFromManager;

                // Depending on the startup setting, the login view is shown or the messaging
                // window is hidden, both on the UI thread.
                if(!Globals.MinimizeOnStartup)
                    this.Dispatcher.Invoke(new Action(() =>
                {
                    ShowMessagingWindow(MessageWindowView.LOGIN, true);
                }));
                else
                    this.Dispatcher.Invoke(new Action(() => {
                    HideMessagingWindow();
                }));
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("{0}(): Error encountered  - {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                LoggerManager.GetLogger().Trace("{0}(): Error encountered  - {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ExceptionHelper.PrintAllExceptions(ex));
            }
        }

        /// <summary>
        /// Registers for signout event.
        /// </summary>
        private void RegisterForSignoutEvent()
        {
            // Runs whenever the Manager raises UserHasLoggedOut and hands the UI clean-up to the
            // current window instance.
            Manager.UserHasLoggedOut += new EventHandler<EventArgs>((object s, EventArgs e) =>
                {
                    LoggerManager.GetLogger().Debug("The user has logged out of the client. Update UI...");

                    if (m_instance != null)
                        m_instance.InvokeWindowRelatedSignoffProcedures();

                });
        }

        #endregion

        #region Shutdown Functions

        /// <summary>
        /// Called both on sign-out and on window closing; it currently only writes a log entry.
        /// </summary>
        public void InvokeGeneralShutdownProcedures()
        {
            try
            {
                LoggerManager.GetLogger().Debug("Executing general shutdown procedures");
            }
            catch (Exception ex)
            {
                LoggerManager.GetLogger().Error("{0}(): Error encountered  - {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message);
                LoggerManager.GetLogger().Trace("{0}(): Error encountered  - {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, ExceptionHelper.PrintAllExceptions(ex));
            }
        }

        /// <summary>
        /// Shutdown order: interrupt the three listener threads, save the manager context, stop its
        /// processes, run the general shutdown steps, then stop the update scheduler, window and
        /// session.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {            
            LoggerManager.GetLogger().Debug("In Window_Closing");

            LoggerManager.GetLogger().Debug("shutting down restore event thread...");
            // Interrupt ends each thread's blocking wait, and the thread closes its event handle
            // in its catch block.
            m_threadRestore.Interrupt();

            LoggerManager.GetLogger().Debug("shutting down refresh event thread...");
            m_threadRefresh.Interrupt();


            LoggerManager.GetLogger().Debug("shutting down shutdown event thread...");
            m_threadShutdown.Interrupt();

            // The context is saved before the manager's processes are stopped.
            Manager.GetManager().SaveContext();

            Manager.GetManager().StopProcesses();

            m_instance.InvokeGeneralShutdownProcedures();

            LoggerManager.GetLogger().Debug("Exiting application, Stop CheckUpdate scheduler");
            // Mirrors the update clean-up in SignOut, so closing also stops scheduled checks and
            // any running session.
            ScheduledJobs.Stop();
            if (UpdateClient.Client.IsShowingWindow)
            {
                LoggerManager.GetLogger().Debug("Exiting application, closing UpdateClient UI window");
                UpdateClient.Client.CloseWindow();
            }

            if (UpdateClientModel.Model.IsSessionWorking)
            {
                LoggerManager.GetLogger().Debug("Exiting application, Shutting down UpdateClientModel Session");
                UpdateClientModel.Model.CloseSession(true);
            }

            LoggerManager.GetLogger().Debug("exiting.");
        }

        #endregion

        private void OnNotificationFromManager(object sender, Manager.ManagerNotificationEventArgs e)
        {
            // Forwards every manager notification to the tray; messages that are null or empty are
            // dropped by ShowSystemTrayNotification.
            LoggerManager.GetLogger().Debug("{0}(): [Title={1}, Message={2}]", System.Reflection.MethodBase.GetCurrentMethod().Name, e.Title, e.Message);
            ShowSystemTrayNotification(e.Title, e.Message);
        }

        public void ShowSystemTrayNotification(string title, string message)
        {
            // Nothing is shown for a null or empty message, even if a title is given.
            if (string.IsNullOrEmpty(message))
                return;

            App app = System.Windows.Application.Current as App;
            
            if (app.NotifyIcon != null)
            {
                // A null title falls back to the application name resource; the balloon is
                // requested for 1000 milliseconds with no icon.
                app.NotifyIcon.ShowBalloonTip(1000, title ?? Bentley.Connect.Client.Properties.Resources.AppName, message, ToolTipIcon.None);
                
            }
        }               
    }
}
