namespace Bentley.Connect.Client
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Threading;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Globalization;
    using Select.Shareable;
    using Bentley.Connect.Cloud.Interface;
    using Bentley.Connect.Client.CloudLib.Cloud;
    using Bentley.Cloud.ThickClient.Util;
    using System.Net;
    using System.Management;
    using System.Windows.Markup;
    using static Bentley.Connect.Client.Service.Server.Services;
    using Bentley.Connect.Client.Service.Interface;
    using System.Diagnostics.CodeAnalysis;
    using Bentley.Discovery.Buddi.Client;
    using System.Windows.Media.Imaging;
    using GalaSoft.MvvmLight.Command;
    using System.Runtime.CompilerServices;
    using Bentley.Cloud.ThickClient.CrashReporting;
    using Bentley.Connect.Client.Framework;
    using Bentley.Update.Data;
    using Bentley.Connect.Client.Service;
    using global::Common.Logging;
    using Microsoft.Win32;
    using System.Security;
    using System.Security.Principal;
    using System.Net.Http;

    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Enum AppIcons
        /// </summary>
        public enum AppIcon { Default, Notification, Warning };

        static ILog s_logger = LogManager.GetLogger("App");
        private static NetworkConnectivityListener m_networkConnectivityListener = new NetworkConnectivityListener();
        public static bool isShuttingDown = false;

        Timer m_timerLicSvcExeRunning = null;
        public static int licenseFailCount = 0;
        public static bool IsExiting = false;

        internal bool IsCitrixRunning { get; set; }
        internal System.Windows.Forms.NotifyIcon NotifyIcon { get; set; }

        internal NetworkConnectivityListener NetworkConnectivityListener { get { return m_networkConnectivityListener; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public App()
        {
            // The constructor runs before OnStartup; its order matters. A shutdown-only call and a
            // duplicate instance both end the process here, before logging, settings or the proxy
            // check are touched.
            TestForShutdownCall();
            // Exits the process with code 1 when another instance already holds the startup lock,
            // after trying to bring that instance's window forward.
            EnsureOneInstance();
            Bentley.Cloud.ThickClient.Util.ProcessHelper.DumpProcessInfo(s_logger, null);
            // Settings storage must be ready before the proxy check and the setting reads below
            // (MinimizeOnSignIn, DisableNetConListener).
            Manager.InitializeApplicationSettingsStorage();
            // Runs before any sign-in traffic so that WebRequest.DefaultWebProxy and its
            // credentials are already set when the first request goes out.
            TestForProxyConfiguration();
            // With no current Application object, the handlers below cannot be attached, so the
            // process exits with -1.
            if (Current == null)
            {
                // This can happen during a second session in Citrix. Bailout of initialization.
                Environment.Exit(-1);
            }
            // Three handlers are attached: the main dispatcher, other threads through the
            // AppDomain, and this object's dispatcher. Dispatcher exceptions are marked handled;
            // AppDomain ones only produce a crash report.
            Current.DispatcherUnhandledException += Current_DispatcherUnhandledException; // Catch exceptions from the main UI thread.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException; // Catch exceptions from all other threads.
            this.Dispatcher.UnhandledException += Dispatcher_UnhandledException; // Catch exceptions from all UI threads.
            IsCitrixRunning = CheckIsCitrixRunning();
            s_logger.DebugFormat(String.Format("IsCitrixRunning={0}", IsCitrixRunning));
            s_logger.DebugFormat(String.Format("ServicePointManager.SecurityProtocol={0}", ServicePointManager.SecurityProtocol));

            // The Manager raises these events from outside the UI thread. The handlers marshal to
            // the dispatcher where they touch UI.
            Manager.GetManager().ManagerNotificationEvent += OnNotificationFromManager;
            // Update checks are tied to the sign-in state: a login subscribes and schedules them,
            // and a logout unsubscribes and stops them. This keeps handlers and scheduled jobs
            // from piling up across repeated logins.
            Manager.UserHasLoggedIn += (s, e) => { InitProductUpdateCheck(); };
            Manager.UserHasLoggedOut += (s, e) => { UnInitProductUpdateCheck(); };

            // Skipped entirely when DisableNetConListener is set. AppShutdown checks the same
            // setting before stopping the listener.
            InitializeNetworkConnectivityWatch();
            InitializeScreenLockWatch();

            if (Globals.Arguments.Exists("MinimizeOnSignInTrue"))
            {
                s_logger.DebugFormat(@"Setting MinimizeOnSignIn=true (MinimizeOnSignInTrue)");
                ApplicationSettings.SetBoolSetting("MinimizeOnSignIn", true);
            }

            // Test hook: throws from the constructor so the unhandled-exception path can be
            // exercised.
            if (Globals.Arguments.Exists("throwex1"))
            {
                throw new Exception("Test Exception 1");
            }
        }

        /// <summary>
        /// Returns TimeSpan for license service check interval from either database or settings service
        /// </summary>
        private TimeSpan LicSvcCheckIntervalValue ()
        {
            // Precedence: a positive local setting, then a positive setting-service value (only
            // after a successful login), then 3600 seconds. Zero or a negative value falls through
            // to the next source.
            int cs = ApplicationSettings.GetIntSetting("CC.Licensing.ExeCheckIntervalInSeconds");
            if (cs > 0)
            {
                s_logger.DebugFormat("Using database notification frequency setting: {0} seconds", cs);
                // new TimeSpan(0,0,s) takes whole seconds; for example 900 gives a check every 15
                // minutes.
                return new TimeSpan(0, 0, cs);
            }

            int i;

            // Before login the setting service is not consulted, so a timer set up at startup uses
            // the local value or the default.
            if (Manager.GetManager().UserLoginSucceeded)
            {
                int ss = Manager.GetManager().UserManager.GetULASIntClientSetting("CC.Licensing.ExeCheckIntervalInSeconds", 0);
                if (ss > 0)
                {
                    s_logger.DebugFormat("Using setting service notification frequency setting: {0} seconds", ss);
                    return new TimeSpan(0, 0, ss);
                }
            }

            i = 3600; // default is every one hour;
            s_logger.DebugFormat("Using default notification frequency setting: {0} seconds", i);
            return new TimeSpan(0, 0, i);
        } // LicSvcCheckIntervalValue ()

        /// <summary>
        /// Called by the timer interval to ensure that the license service is running.
        /// </summary>
        /// <param name="StateObject"></param>
        private void LicSvcCheckTime(object StateObject)
        {
            // Checked on every tick, so changing the setting takes effect on the next cycle
            // without restarting the timer.
            if (ApplicationSettings.GetBoolSetting("SkipLicenseServiceStart"))
            {
                s_logger.DebugFormat("Skipping license service start");
                return;
            }
            //__No_miltilingual__
            string processName = "Bentley.Licensing.Service";
            s_logger.DebugFormat("Checking if {0}.exe running... ", processName);
            // Only processes in this session count. In a multi-user or Citrix setup, another
            // user's copy of the service does not satisfy this user.
            if (Process.GetProcessesByName(processName).Where(p => p.SessionId == Process.GetCurrentProcess().SessionId).Count() > 0)
            {
                s_logger.DebugFormat("{0}.exe found to be already running. ", processName);
            }
            else
            {
                s_logger.DebugFormat("{0}.exe not running. Attempting start... ", processName);
                int numTries = 5;
                // Up to 5 launch attempts, 2 seconds apart, until LaunchLicenseService returns
                // true.
                bool started = Retry.Do(() => Utils.LaunchLicenseService(), true, TimeSpan.FromSeconds(2), numTries);
                if (started)
                {
                    // A successful launch call does not prove the process stays up. This waits 10
                    // seconds on the timer thread and then checks again by name in this session.
                    System.Threading.Thread.Sleep(10000);
                    started = Process.GetProcessesByName(processName).Where(p => p.SessionId == Process.GetCurrentProcess().SessionId).Count() > 0;
                }
                if (!started)
                {
                    // Counts consecutive failed cycles; any later success resets it to zero.
                    licenseFailCount++;
                    s_logger.ErrorFormat("Failed to start {0}.exe after {1} retries. Will try again at next scheduled check cycle.", processName, numTries);
                }
                else
                {
                    licenseFailCount = 0;
                }
            }

        } // LicSvcCheckTime ()

        /// <summary>
        /// Sets up the timer that checks if the license service EXE is running
        /// </summary>
        private void SetupLicSvcExeRunningCheck()
        {

            // The old timer is disposed first so that calling this again never leaves two timers
            // checking in parallel.
            if (m_timerLicSvcExeRunning != null)
            {
                m_timerLicSvcExeRunning.Dispose();
                m_timerLicSvcExeRunning = null;
            }

            TimeSpan CheckInterval = LicSvcCheckIntervalValue();

            s_logger.DebugFormat("Will check for license service @ {0} ", (DateTime.Now.ToUniversalTime() + CheckInterval).ToLocalTime().ToString("MM-dd-yyyyTHH:mm:ss"));

            // Due time is zero, so the first check runs right away on a thread-pool thread; later
            // checks follow every CheckInterval. The logged time shows only the second check.
            m_timerLicSvcExeRunning = new Timer(new TimerCallback(LicSvcCheckTime), null, TimeSpan.Zero, CheckInterval);
        } // SetupLicSvcExeRunningCheck ()

        /// <summary>
        /// This event is generated by the Manager whenever there is a change in license info. Notifications are shown via desktop notification.
        /// </summary>
        private void OnNotificationFromManager(object sender, Manager.ManagerNotificationEventArgs e)
        {
            s_logger.DebugFormat("{0}(): [Title={1}, Message={2}]", MethodBase.GetCurrentMethod().Name, e.Title, e.Message);

            // Invoke blocks the calling thread until the alert has been queued on the UI thread.
            // The alert stays for 5000 ms.
            this.Dispatcher.Invoke(() =>
            {
                DesktopNotificationManager.ShowAlert(KnownDnids.Generic_Message, e.Title, e.Message, 5000);
            });

        } // OnNotificationFromManager

        /// <summary>
        /// Destroys the notification icon
        /// </summary>
        public static void DestroyNotifyIcon()
        {
            // Safe to call more than once: the icon is disposed only once and the property is set
            // to null.
            App app = Current as App;
            if (app != null)
            {
                if (app.NotifyIcon != null)
                {
                    app.NotifyIcon.Dispose();
                    app.NotifyIcon = null;
                }
            }
        }

        /// <summary>
        /// Handles App shutting down.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void App_Exit(object sender, ExitEventArgs e)
        {
            IsExiting = true;
        }

        /// <summary>
        /// Test to see if citrix is running.
        /// </summary>
        private bool CheckIsCitrixRunning()
        {
            bool isCitrixRunning = false;

            String sessionName = Environment.GetEnvironmentVariable("SESSIONNAME");
            // Substring(0, 3) throws on a SESSIONNAME shorter than three characters. "ICA" is
            // matched case-sensitively.
            if ((sessionName != null) && (sessionName.Substring(0, 3) == "ICA"))
            {
                isCitrixRunning = true;
            }
            return isCitrixRunning;
        }

        /// <summary>
        /// Test for --shutdown command line flag. If this flag is set, 
        /// the UI will send a shutdown signal to the service and exit this instance.
        /// </summary>
        private void TestForShutdownCall()
        {
            // A --shutdown instance only signals the running instance and always exits with code
            // 1. Any error while signalling is ignored.
            if (Globals.Arguments.Exists("shutdown"))
            {
                try
                {
                    ClientSessionEvents.CallEvent(ConnectionClient.Model.SessionEventNames.Shutdown);
                }
                catch (Exception)
                {
                }

                // This instance is intended to call shutdown only.
                // Always exit.
                Environment.Exit(1);
            }
        }

        private static void SetupProxy()
        {
            WebProxy proxy = null;
            s_logger.Debug("SetupProxy - Checking for License Client proxy");
            // Uses the proxy found by the license client, if any. The same proxy goes to the
            // default WebRequest proxy, the URL cache and the embedded Edge sign-in browser.
            ProxyHelper.ProxyCheckFromLicenseClient(out proxy);
            if (proxy != null)
            {
                s_logger.Info("SetupProxy: Setting proxy information");
                WebRequest.DefaultWebProxy = proxy;
                UrlCache.Proxy = proxy;
                Bentley.STS.Client.WPF.Views.SingleSignOnControl.AdditionalEdgeBrowserArguments.Add("--proxy-server=" + proxy.Address.ToString().TrimEnd('/'));
            }
            else
            {
                s_logger.Info("SetupProxy: Proxy not found");
            }
        }

        /// <summary>
        /// Test if network proxy requires authentication; if so and an automatic configuration script is set
        /// in the IE settings, prompt for credentials; otherwise offer to launch LMT.
        /// </summary>
        private void TestForProxyConfiguration()
        {
            try
            {
                SetupProxy(); // see if license service has determined a proxy, if so, use it

                bool httpEx = false;
                // .Result blocks the constructor thread for up to 15 seconds while it probes the
                // sign-in host.
                HttpClient client = NetworkHelper.GetClient(false);
                client.Timeout = TimeSpan.FromSeconds(15);

                HttpResponseMessage response = null;
                try
                {
                    s_logger.InfoFormat("Checking for access to ims.example"); //No Multilingual 
                    response = client.GetAsync("https://ims.example/").Result;
                }
                catch (AggregateException aex)
                {
                    // A 407 reached as a WebException inside HttpRequestException inside
                    // AggregateException still sets httpEx. Any other failure just leaves response
                    // null.
                    HttpRequestException hre = aex.InnerException as HttpRequestException;
                    WebException we = hre?.InnerException as WebException;
                    HttpWebResponse wr = we?.Response as HttpWebResponse;
                    if (wr != null && wr.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        httpEx = true;
                    }
                }
                catch (Exception e)
                {
                    s_logger.InfoFormat("Exception checking for IMS access: {0}", e.ToString());
                }

                // Proxy authentication is needed only for a 407, whether it came back as a
                // response or as an exception. Any other status or failure skips the prompt.
                if (httpEx || response != null && HttpStatusCode.ProxyAuthenticationRequired == response.StatusCode)
                {
                    s_logger.WarnFormat("Unable to access ims.example, 401 response");  //No Multilingual
                    // Reads the current user's Internet Settings. When AutoConfigURL is set, the
                    // user is asked for credentials; otherwise a dialog offers the license
                    // management tool.
                    RegistryKey LMReg = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings"); //No Multilingual
                    string autoCfg = LMReg.GetValue("AutoConfigURL") as string;
                    if (!String.IsNullOrEmpty(autoCfg))
                    {
                        s_logger.DebugFormat("407 &&  Auto Proxy Config [AutoConfigFile = '{0}'] set. Prompting for credentials", autoCfg);
                        NetworkCredential creds = new NetworkCredential();
                        IEnumerable<string> proxyAuthenticateHeader;
                        // The Proxy-Authenticate header is available only from a real response.
                        // When the 407 came through an exception, an empty header value is passed
                        // to the prompt.
                        if (response == null || !response.Headers.TryGetValues("Proxy-Authenticate", out proxyAuthenticateHeader))
                            proxyAuthenticateHeader = Enumerable.Empty<string>();
                        // The prompt runs on a pool thread, and the constructor blocks on Wait
                        // until the user answers.
                        Task task = new Task(() =>
                            {
                                string proxyAuthTitle = String.Format("{0} ({1})",
                                Connect.Client.Properties.Resources.ProxyAuthReq_Title, Connect.Client.Properties.Resources.App_Title);
                                string proxyAuthenticateHeaderValue = string.Join(",", proxyAuthenticateHeader);
                                Utils.PromptForNetworkCredentials(proxyAuthTitle, proxyAuthenticateHeaderValue, out creds);
                                if (creds != null)
                                {
                                    s_logger.DebugFormat("Credentials supplied via prompt. Configuring for further requests");
                                    // Credentials are set on the process-wide default proxy, so
                                    // later requests that use it authenticate too.
                                    WebRequest.DefaultWebProxy.Credentials = creds;

                                }
                                else
                                    s_logger.DebugFormat("No credentials supplied via prompt. This will cause problems.");
                            });
                        task.Start();
                        task.Wait();
                    }
                    else
                    {
                        string title = Connect.Client.Properties.Resources.ProxyAuthReq_Title;
                        string message = Connect.Client.Properties.Resources.ProxyAuthReq_Message;
                        CustomizableMessageBox mb = new CustomizableMessageBox(title, message);
                        mb.AddButton(Connect.Client.Properties.Resources.OpenLMT, (s, e) =>
                            {
                                ((System.Windows.Controls.Button)s).IsEnabled = false;
                                Utils.LaunchLicenseManagementTool();
                                ((System.Windows.Controls.Button)s).IsEnabled = true;
                            });
                        mb.AddButton(Connect.Client.Properties.Resources.CloseButton, (s, e) =>
                        { mb.Close(); });

                        // Shown modeless, so startup continues while the dialog stays open.
                        mb.Show();
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat(e.Message);
                s_logger.DebugFormat(e.StackTrace);
            }
        }

        private bool IsSystemAccount()
        {
            using (WindowsIdentity current = WindowsIdentity.GetCurrent())
            {
                s_logger.DebugFormat(@"Instance (PID:{0}) running as user = {1}...", Process.GetCurrentProcess().Id, current.User.ToString());
                StringBuilder sb = new StringBuilder();
                sb.Append(string.Format(@"Current User SID: {0}", current.User.Value));
                sb.Append(string.Format(@" ( Local System SID: {0}", new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null).Value));
                sb.Append(string.Format(@", Local Service SID: {0}", new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null).Value));
                sb.Append(string.Format(@", Network Service SID: {0} )", new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null).Value));
                s_logger.DebugFormat(sb.ToString());

                // We never want to allow the “System Account”. 
                // “Local Service” and “Network Service” accounts I don’t think of as “user” accounts. They never login or interact with the desktop.
                if (current.IsSystem || current.User.IsWellKnown(WellKnownSidType.LocalServiceSid) || current.User.IsWellKnown(WellKnownSidType.NetworkServiceSid))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A decision whether this application instance should run.
        /// </summary>
        private bool ShouldThisInstanceRun()
        {
            s_logger.DebugFormat(@"Testing if this instance (PID:{0}) should run...", Process.GetCurrentProcess().Id);
            s_logger.DebugFormat(@"Checking process user account...");

            // 1) Never allow if running as System or service account
            if (IsSystemAccount())
            {
                s_logger.ErrorFormat("Attempting to run the CONNECTION Client under System or Service account. This is not allowed nor supported. Please run as user account."); //No Multilingual

                return false;
            }
            else
            {

                // 2) Only allow one instance to run per machine, but that instance only runs for one user.
                // Try and get a lock to a EventWaitHandle.  Only 1 instance of the client per machine (per user) is allowed to run at any one time;
                // this system-wide lock is going to reflect that behavior.
                s_logger.DebugFormat("Attempting startup lock (PID:{0})", Process.GetCurrentProcess().Id);
                // Returns false when another process already holds the startup lock. This is the
                // main single-instance test.
                bool lockCreated = ClientSessionEvents.CreateStartupLockEvent();
                s_logger.DebugFormat("Startup lock (PID:{0}) created - {1}", Process.GetCurrentProcess().Id, lockCreated.ToString());

                // 3) Check to see if XUserSessionMode is enabled - in which case we need to determine if an existing instance is running.
                // If XUserSessionMode is enabled, then we allow this instance to run (i.e. alert existing instance to display existing window)
                if (DesktopApiRunMode.IsXUserSessionModeEnabled())
                {
                    s_logger.DebugFormat(@"Detected XUserSessionMode. Checking lock file...");
                    string lockFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Bentley\CONNECTIONClient\startup.lock");
                    bool isLocked = FileLock.IsLocked(lockFilePath);
                    s_logger.DebugFormat(@"Is file locked = {0}", isLocked);

                    // In XUserSessionMode this instance runs only if it got the lock and the
                    // shared file under CommonApplicationData is not locked.
                    bool shouldRun = !isLocked && lockCreated;
                    s_logger.DebugFormat(@"This instance (PID:{0}) *{1}* run.", Process.GetCurrentProcess().Id, shouldRun ? @"SHOULD" : @"SHOULD NOT");
                    return shouldRun; // If file is locked, by definition another instance is running, so this instance *should not* run.
                }
                else
                {
                    s_logger.DebugFormat(@"This instance (PID:{0}) *{1}* run.", Process.GetCurrentProcess().Id, lockCreated ? @"SHOULD" : @"SHOULD NOT");
                    return lockCreated;
                }
            }
        }

        /// <summary>
        /// Tests to see if the application has another instance already running.
        /// Also, sets up to handle arguments to call API.
        /// </summary>
        private void EnsureOneInstance()
        {
            int numTries = 5;
            // Up to 5 attempts, 1 second apart. This lets a previous instance that is still
            // closing release the lock before this one gives up.
            bool shouldRun = Retry.Do(() => ShouldThisInstanceRun(), true, TimeSpan.FromSeconds(1), numTries);

            if (!shouldRun)
            {
                // Another instance has been found and we should exit, but not before doing something that the user expects:
                // bring the already running instance's main window to the foreground.
                // Typically this arises from a user re-starting the app expecting it to restore to the foreground after it's been minimized.
                try
                {
                    int selfProcessId = Process.GetCurrentProcess().Id;
                    // Matches by name substring, so any process whose name contains
                    // "Bentley.Connect.Client" counts, not just this executable.
                    var processes = Process.GetProcesses()
                        .Where(p => p.ProcessName.Contains("Bentley.Connect.Client"));
                    bool shouldBringExistingWindowToForeground = false;
                    foreach (var p in processes)
                    {
                        TimeSpan processRunTime;
                        try
                        {
                            // Skip self.
                            if (p.Id == selfProcessId)
                            {
                                continue;
                            }
                            // The window is only brought forward if another instance has run for
                            // at least 3 minutes. A just-started duplicate, for example from a
                            // double launch, is exited quietly.
                            processRunTime = DateTime.Now - p.StartTime;
                        }
                        catch (System.ComponentModel.Win32Exception ex)
                        {
                            // Access denied to StartTime. Rethrow unknown exception.
                            if (ex.NativeErrorCode == 5) //ERROR_ACCESS_DENIED
                            {
                                continue;
                            }
                            throw;
                        }
                        // Check to see if this process has been running for at least 3 minutes.
                        if (processRunTime.TotalMinutes >= 3)
                        {
                            shouldBringExistingWindowToForeground = true;
                        }
                    }
                    
                    if (shouldBringExistingWindowToForeground)
                    {
                        using (API.V1.ConnectClientAPI clientEntry = new API.V1.ConnectClientAPI())
                        {            
                            if (clientEntry.IsRunning())
                            {
                                clientEntry.DisplayUI();
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
                // This instance always exits here once it decided not to run, whether or not the
                // existing window could be shown.
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// Initialize Product Update Service and schedule update process if it has not run till now and user has enabled product updates
        /// </summary>
        public void InitProductUpdateCheck()
        {
            try
            {
                // Subscribed again on every login. UnInitProductUpdateCheck removes only
                // CheckUpdateBegin, so UpdateActivitySendBegin gains one more handler with each
                // login.
                Bentley.Update.Client.UpdateClientModel.Model.CheckUpdateBegin += new EventHandler<Bentley.Update.Client.CheckBeginArgs>(OnCheckUpdateBegin);
                Bentley.Update.Client.UpdateService.V1.UpdateClientActivity.Instance.UpdateActivitySendBegin += this.OnUpdateActivitySendBegin;

                // Jobs are scheduled only when both the scheduler option and the database setting
                // allow update checks.
                if (SchedulerSettings.Settings.CheckUpdateOption != Bentley.Update.Client.CheckUpdateOptions.Disabled && Bentley.Update.Data.Database.INSTANCE.Settings.IsCheckUpdateEnabled)
                {
                    s_logger.DebugFormat("Initializing product update check process...");
                    Bentley.Update.Client.ScheduledJobs.Run(SchedulerSettings.Settings, Bentley.Update.Data.Database.INSTANCE.Settings);
                }
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Error During Setup for Update service (Register and Scheduled) - {0}", ex.Message);
            }
        }

        /// <summary>
        /// UnSubscribe Update Events if the user logs off and unschedule the scheduled task.
        /// Check if there is a current session then close the Update Activity client session.
        /// Unsubscribption is done so that when the same user logs in back. We do not keep updating already registered Events and scheduled task. 
        /// It can duplicate events and schedule task if not removed.
        /// </summary>
        public void UnInitProductUpdateCheck()
        {
            // Runs on logout. It unsubscribes, stops the scheduled jobs and closes an open update
            // session.
            Bentley.Update.Client.UpdateClientModel.Model.CheckUpdateBegin -= OnCheckUpdateBegin;
            Bentley.Update.Client.ScheduledJobs.Stop();
            if (Bentley.Update.Client.UpdateClientModel.Model.IsSessionStarted)
                Bentley.Update.Client.UpdateClientModel.Model.CloseSession();
        }

        // Update Client Web request set the token before it uses for get api calls (for track usage event).
        private void OnUpdateActivitySendBegin(object sender, Bentley.Update.Client.UpdateService.V1.UpdateActivitySendBeginArgs args)
        {
            try
            {
                string CMILUrl = new Uri(URLManager.GetAppUpdateServiceV1Url()).GetLeftPart(UriPartial.Authority);
                args.UserRequestInfo = new Bentley.Update.Client.UpdateRequestUserInfo(
                        Manager.GetManager().UserManager.CreateTokenRequestDelegate(CMILUrl).Invoke(), Manager.GetManager().UseSAML ? Bentley.Update.Client.UpdateRequestUserInfo.UserTokenType.SAML : Bentley.Update.Client.UpdateRequestUserInfo.UserTokenType.OIDC,
                        new Dictionary<string, object>
                        {
                            {"UltimateSite", Manager.GetManager()?.UserManager?.UltimateSite },
                            {"IsMarketingProspect", Manager.GetManager()?.UserManager?.IsMarketingProspect }
                        });

                s_logger.DebugFormat("Successfully set User Token for OnUpdateActivitySendBegin");
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Cannot set User Token for OnUpdateActivitySendBegin {0}", ex.ToString());
            }
        }

        // Update Client Web request set the token before it uses for get api calls.
        void OnCheckUpdateBegin(object sender, Bentley.Update.Client.CheckBeginArgs args)
        {
            WebProxy itsWebproxy = null;
            try
            {
                string CMILUrl = new Uri(URLManager.GetAppUpdateServiceV1Url()).GetLeftPart(UriPartial.Authority);
                // This update client takes the signed-in user's security token with the check.
                args.SecurityToken = Manager.GetManager().UserManager.SecurityToken;

                s_logger.DebugFormat("Successfully set User Token for CheckUpdateBegin");
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Cannot set User Token for CheckUpdateBegin {0}", ex.ToString());
            }

            // A proxy already supplied by the caller is kept. The license client's proxy is only a
            // fallback.
            if (args.WebProxy == null)
            {
                s_logger.Debug("OnCheckUpdateBegin - Checking for License Client proxy");
                Bentley.Connect.Client.Framework.ProxyHelper.ProxyCheckFromLicenseClient(out itsWebproxy);
                if (itsWebproxy != null)
                {
                    args.WebProxy = itsWebproxy as WebProxy;
                }
                else
                {
                    s_logger.Debug("OnCheckUpdateBegin - Proxy not found");
                }
            }
        } // OnCheckUpdateBegin 

        private void DealWithDispatcherUnhandledExceptions(DispatcherUnhandledExceptionEventArgs dueeArgs)
        {
            try
            {
                StringBuilder txtBuilder = new StringBuilder();
                Common.Utils.PrintAllExceptions(dueeArgs.Exception, txtBuilder);
                s_logger.ErrorFormat("Unhandled Exception caught: {0}", txtBuilder.ToString());
            }
            catch (Exception)
            {
                //Do not let any exceptions escape from this handler, as they would destabilize the process.
            }
            // Marking the exception handled keeps the dispatcher and the app running after any
            // UI-thread exception.
            dueeArgs.Handled = true;
        }

        //Handles exceptions on secondary dispatchers.
        private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            DealWithDispatcherUnhandledExceptions(e);
        }

        //Handles exceptions from the main UI thread, as registered in App constructor.
        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            DealWithDispatcherUnhandledExceptions(e);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                //__No_miltilingual__
                string errMsg = "";
                String errMessage = "";
                //shouldn't ever see these unless running in debugger, but still want to log and handle if possible.
                if (e.ExceptionObject == null)
                {
                    // The null and non-Exception messages go into errMsg, which is never logged.
                    // Only errMessage is written.
                    errMsg = string.Format("{0}() caught unhandled exception, but ExceptionObject was null", System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
                else if (e.ExceptionObject is Exception)
                {
                    Exception unhandledException = (Exception)e.ExceptionObject;
                    System.Text.StringBuilder txtBuilder = new System.Text.StringBuilder();
                    Common.Utils.PrintAllExceptions(unhandledException, txtBuilder);
                    errMessage = string.Format("CurrentDomain_UnhandledException Unhandled Exception caught: {0}", txtBuilder.ToString());
                }
                else
                {
                    errMsg = string.Format("{0}() caught unhandled exception, but ExceptionObject was not a System.Exception, Object is {1}", System.Reflection.MethodBase.GetCurrentMethod().Name, e.ExceptionObject.ToString());
                }

                if (string.IsNullOrEmpty(errMessage))
                {
                }
                else
                {
                    s_logger.ErrorFormat(errMessage);
                }

                //__No_miltilingual__
                string crashReportDirectory = DesktopApiRunMode.IsXUserSessionModeEnabled() ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), string.Format("Bentley\\CrashReports\\{0}", DateTime.Now.ToString("yyyyMMddTHHmmss.FFF", CultureInfo.InvariantCulture).ToUpper()))
                    : System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), string.Format("Bentley\\CrashReports\\{0}", DateTime.Now.ToString("yyyyMMddTHHmmss.FFF", CultureInfo.InvariantCulture).ToUpper()));

                if (!Directory.Exists(crashReportDirectory))
                {
                    Directory.CreateDirectory(crashReportDirectory);
                }
                // From here on the variable holds the log file path, not the directory.
                crashReportDirectory = Path.Combine(crashReportDirectory, @"Exception.log");
                string outFile = BentleyCrashReport.Create<DesktopClientCrashReport>(crashReportDirectory, e.ExceptionObject); 

                string message = string.Format("Crash report generated at: \"{0}\"", crashReportDirectory);

                s_logger.ErrorFormat(message);

                string mshtaFilePath;

                mshtaFilePath = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), @"manageExceptionLogs.hta");
                string argStr = string.Format("\"{0}\" \"{1}\"", mshtaFilePath, outFile);
                string commandLine = Path.Combine(Environment.GetEnvironmentVariable(@"windir"), @"system32\mshta.exe");
                // Opens the crash report in the HTA next to the executable, passing the path
                // returned by the crash report writer.
                Process.Start(commandLine, argStr);
            }
            catch (Exception)
            {
                //Do not let any exceptions escape from this handler, as they would destabilize the process.
                //Also we are already in crash mode. Don't make it worse.
            }
        }
        
        private static void App_ApplicationBackgroundProcessErrorOccurred(object sender, ApplicationBackgroundProcessErrorEventArgs e)
        {
            App app = Current as App;
            // The message box runs on its own thread, and Join blocks the dispatcher until the
            // user closes it.
            app.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate ()
            {
                Thread thread = new Thread(
                    new ThreadStart(delegate ()
                    {
                        MessageBox.Show(Connect.Client.Properties.Resources.APIService_Error_Text, Connect.Client.Properties.Resources.APIService_Error_Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }));
                thread.Start();
                thread.Join();
            }));
        }

        /// <summary>
        /// Session end processing
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            base.OnSessionEnding(e);

            // Shutdown can be cancelled by the user during a file transfer, but the session-ending
            // event itself is never cancelled here.
            AppShutdown();
        }

        /// <summary>
        ///  Set the Installed user interface culture based on the language set during the installation
        /// </summary>
        private void SetInstalledUICulture()
        {
            try
            {
                string filepath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                string culturePath = Path.Combine(Path.GetDirectoryName(filepath), @"MultiLingualSupport.ini");
                if (File.Exists(culturePath))
                {
                    using (StreamReader sr = new StreamReader(culturePath))
                    {
                        while (!sr.EndOfStream)
                        {
                            string cultureInfo = sr.ReadLine();
                            // Only the first DEFAULT_LANGUAGE line is used. A line without "="
                            // logs an error, then throws IndexOutOfRange, which the catch logs at
                            // debug level.
                            if (cultureInfo.StartsWith("DEFAULT_LANGUAGE"))
                            {
                                //Format should be like this
                                // DEFAULT_LANGUAGE=fr-FR
                                string[] CultureLangage = cultureInfo.Split('=');
                                if (CultureLangage.Count() < 2)
                                {
                                    //Wrong format did not find =
                                    s_logger.ErrorFormat("Wrong language format is provided {0}", cultureInfo);
                                }
                                if (CultureLangage[1] == null || CultureLangage[1].Trim().Length == 0)
                                {
                                    //No language was not provided
                                    s_logger.ErrorFormat("No language is provided {0}", cultureInfo);
                                }
                                // Runs even when the value is empty after an error is logged. Only
                                // an exception from SetUICulture stops it.
                                Manager.GetManager().SetUICulture(CultureLangage[1].Trim());
                                break;
                            }
                        }// while
                    } // using
                }
            }
            catch (Exception Ex)
            {
                s_logger.DebugFormat("Failed to set installed language with error {0}", Ex);
            }
        }


        /// <summary>
        /// Method is called when application is started
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            s_logger.DebugFormat("Entering App.OnStartup");

            ApplicationIndicators.IndicateAppStarted();

            // A culture given on the command line overrides the installer's ini file.
            if (Globals.Arguments.Exists("culture"))
                Manager.GetManager().SetUICulture(Globals.Arguments["culture"].Value);
            else
                SetInstalledUICulture();

            //  wpf runtime localization uses FrameworkElement.Language to inject LocBaml. Framework elements default to the 
            // inherited culture at the time of creation - typically InvariantCulture. This forceses all framework elements to the
            // current culture at the time of creation.
            try
            {
                XmlLanguage newLanguage = XmlLanguage.GetLanguage(Manager.GetManager().UICulture.IetfLanguageTag);
                // OverrideMetadata may be called only once per type. Calling it a second time
                // throws and is logged.
                FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(newLanguage));
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("An error occurred while overriding the wpf framework culture - {0}", ex.Message);
            }

            s_logger.DebugFormat(@"Checking for running license service...");
            // Started before the background services and sign-in. The first check runs right away
            // with the default or local interval, since no user has logged in yet.
            SetupLicSvcExeRunningCheck(); // start the timer that will check for license service running
            //////////////////////////////////////////////////////////////////////////////
            // Need to start background processes for topic, loc and shared cache
            //////////////////////////////////////////////////////////////////////////////
            ApplicationBackgroundProcessErrorOccurred += new EventHandler<ApplicationBackgroundProcessErrorEventArgs>(App_ApplicationBackgroundProcessErrorOccurred);
            s_logger.DebugFormat("Starting application services...");
            try
            {
                StartApplicationBackgroundServices();
            }
            catch (Exception)
            {
                ///////////////////////////////////////////
                // Assume that error has been reported
                //////////////////////////////////////////
            }
            s_logger.DebugFormat("Starting taskbar icon...");
            // Creates the tray icon before the icon changes below. SetAppIcon dereferences
            // NotifyIcon, which is null if the mutex is not acquired.
            RunInTaskbar(); // Ensure that stuff gets loaded, especially reading the settings
            s_logger.DebugFormat("Loading Manager object");
            Manager mgr = Manager.GetManager();
            bool restored = false;
            try
            {
                // Automatic sign-in needs both: no noautosso argument and AutoLogin on. Otherwise
                // cookies are cleared and the user is logged off, leaving the warning icon.
                if (!Globals.Arguments.Exists("noautosso")
                && ApplicationSettings.GetBoolSetting("AutoLogin"))
                {
                    s_logger.DebugFormat("Looking for stored login token");
                    restored = mgr.RestoreToken();
                    if (restored)
                        s_logger.InfoFormat("Logged in using stored bootstrap token");
                    else
                    {
                        s_logger.DebugFormat("No stored token");
                        SetAppIcon(AppIcon.Warning);
                    }
                }
                else
                {
                    if (Globals.Arguments.Exists("noautosso") || !ApplicationSettings.GetBoolSetting("AutoLogin"))
                    {
                        var noautosso = Globals.Arguments.Exists("noautosso");
                        var autologin = ApplicationSettings.GetBoolSetting("AutoLogin");
                        s_logger.Debug($"Auto Login procedure explicitly turned off, possible flags: noautosso={noautosso}, AutoLogin={autologin} ");
                        Bentley.STS.Client.WPF.Views.SingleSignOnControl.RequestClearCookies();
                        mgr.Logoff();
                    }

                    SetAppIcon(AppIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Unable to restore boostrap token: {0}", ex.ToString());
            }
            s_logger.DebugFormat("Leaving App.OnStartup");
            base.OnStartup(e);
        }

        public static void AppShutdown()
        {
            IActiveFileTransferCollection iftCollection = ActiveFileTransferCollection.GetCollection();

            // Any active transfer gives the user a way out; answering No returns before anything
            // is closed.
            if (iftCollection.GetCurrentFileTransferCount() != 0)
            {
                if (MessageBoxResult.No == MessageBox.Show(
                        Connect.Client.Properties.Resources.Shutdown_FileTransfer,
                        Connect.Client.Properties.Resources.Shutdown_FileTransfer_Title,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question))
                    return;      // the file transfer is on progress, and the user wants to cancel shutdown.
            }

            // Close the Main Window to do clean-up

            Bentley.Connect.Client.MainWindow.Instance.Shutdown();

            // The tray icon is disposed before the windows close, so no icon is left in the tray
            // after exit.
            DestroyNotifyIcon();
            CloseAllWindows();

            try
            {
                // Stop is called only when the listener was started, under the same setting.
                // Errors are ignored.
                if (!ApplicationSettings.GetBoolSetting("DisableNetConListener"))
                    m_networkConnectivityListener.Stop();
            }
            catch
            {
            }

            if (Bentley.Update.Client.UpdateClientModel.Model.IsSessionStarted)
                Bentley.Update.Client.UpdateClientModel.Model.CloseSession();

            s_logger.DebugFormat("Stopping application services...");
            // Background processes stop before the Manager closes, and Current.Shutdown comes
            // last.
            StopApplicationBackgroundProcesses();
            Manager.GetManager().Close();
            s_logger.DebugFormat("Services stopped, shutting down application...");
            ApplicationIndicators.IndicateAppStopped();

            // And shutdown this instance of the app.
            Current.Shutdown();
        }

        private static void CloseAllWindows()
        {
            //Set flag so we don't unregister. The try to unregister will fail since we are in STA thread.
            isShuttingDown = true;
            // close all the windows
            for (var i = App.Current.Windows.Count - 1; i >= 0; --i)
                App.Current.Windows[i].Close();
        }

        /// <summary>
        /// Prevent multiple copies from running
        /// </summary>
        public void RunInTaskbar()
        {
            s_logger.DebugFormat("In RunInTaskbar");
            Mutex TaskbarApplication;

            // Prevent multiple copies from running. Synchronize with other threads to ensure
            // proper initialization.

            s_logger.DebugFormat("before app mutex creation");
            // The mutex object is not kept; a copy that cannot take it without waiting gets no
            // tray icon and no session-end handler.
            TaskbarApplication = new System.Threading.Mutex(false,
                "TaskbarApplication");
            s_logger.DebugFormat("after app mutex creation");
            if (TaskbarApplication.WaitOne(0, false))
            {
                s_logger.DebugFormat("before InitializeNotifyIcon()");
                InitializeNotifyIcon();
                s_logger.DebugFormat("after InitializeNotifyIcon()");

                Microsoft.Win32.SystemEvents.SessionEnded += new Microsoft.Win32.SessionEndedEventHandler(SystemEvents_SessionEnded);
            }
            s_logger.DebugFormat("Leaving RunInTaskbar");
        } // RunInTaskbar

        private static void SystemEvents_SessionEnded(object sender, Microsoft.Win32.SessionEndedEventArgs e)
        {
            s_logger.DebugFormat("SystemEvents_SessionEnded...");
            AppShutdown();
        }

        private void InitializeScreenLockWatch()
        {
            Microsoft.Win32.SystemEvents.SessionSwitch += new Microsoft.Win32.SessionSwitchEventHandler((sender, e) =>
            {
                if (e.Reason == Microsoft.Win32.SessionSwitchReason.SessionLock)
                {
                    s_logger.DebugFormat("screen locked at {0}", DateTime.Now);
                }

                if (e.Reason == Microsoft.Win32.SessionSwitchReason.SessionUnlock)
                {
                    s_logger.DebugFormat("screen unlocked at {0}", DateTime.Now);
                    s_logger.DebugFormat("Checking if product updates are available...");

                    // Update properties are reloaded only after an unlock with a user signed in.
                    // The reload runs on the UI thread because it goes through the view model.
                    bool shouldCheckForProductUpdates = Manager.GetManager().UserManager.LoginSuccessFul;

                    if (shouldCheckForProductUpdates)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<ViewModel.ApplicationsControlViewModel>().LoadUpdateProperties(true);
                        });
                    }
                }
            });
        }

        public void RestoreSavedIcon()
        {
            if (Manager.GetManager().UserLoginSucceeded)
            {
                try
                {
                    ViewModel.ViewModelLocator locator = Application.Current.Resources["Locator"] as ViewModel.ViewModelLocator;
                    var notificationService = locator.NotificationService;
                    // Any unread notification selects the notification icon. An error while
                    // reading them falls back to the default icon.
                    if (notificationService.GetNotifications().Any(n => n.IsRead == false))
                    {
                        SetAppIcon(AppIcon.Notification);
                    }
                    else
                    {
                        SetAppIcon(AppIcon.Default);
                    }
                }
                catch
                {
                    SetAppIcon(AppIcon.Default);
                }
            }
            else
            {
                SetAppIcon(AppIcon.Warning);
            }
        }
        /// <summary>
        /// Setup connectivity watch
        /// </summary>
        private void InitializeNetworkConnectivityWatch()
        {
            if (ApplicationSettings.GetBoolSetting("DisableNetConListener"))
            {
                s_logger.Warn("Network Connectivity Listener disabled via setting");
                return;
            }
            //////////////////////////////////////
            // Setup the Connectivity listener
            //////////////////////////////////////

            m_networkConnectivityListener.NetworkConnectivityChanged += (o, e) =>
            {
                s_logger.DebugFormat("Network Status Changed: IsConnectedToInternet={0}", e.IsConnectedToInternet);
                App app = Current as App;
                if (e.IsConnectedToInternet)
                {
                    // The icon is restored on the UI thread first. A token refresh missed while
                    // offline is then checked off the UI thread, only when a user is signed in.
                    this.Dispatcher.Invoke(() =>
                    {
                        app.RestoreSavedIcon();
                    });
                    if (Manager.GetManager().UserLoginSucceeded)
                    {
                        Manager.GetManager().UserManager.CheckForMissedTokenRefresh();
                    }
                }
                else
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        SetAppIcon(AppIcon.Warning);
                    });
                }
            };

            try
            {
                m_networkConnectivityListener.Start();
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("Failed to initialize network listener: {0}", ex.ToString());
            }
        }

        /// <summary>
        /// Initialize the notification icon.
        /// </summary>
        public static void InitializeNotifyIcon()
        {
            String appName = Connect.Client.Properties.Resources.AppName;
            s_logger.DebugFormat("Entering InitializeNotifyIcon");
            App app = Current as App;
            app.NotifyIcon = new System.Windows.Forms.NotifyIcon();
            app.NotifyIcon.Text = appName;
            // The tray starts with the warning icon until sign-in or connectivity sets another
            // one.
            app.NotifyIcon.Icon = GetIcon(AppIcon.Warning);
            app.NotifyIcon.Visible = true;
            app.NotifyIcon.BalloonTipText = appName;
            app.NotifyIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(NotifyIcon_MouseDown);
            app.NotifyIcon.DoubleClick += new System.EventHandler(NotifyIcon_DoubleClick);
            s_logger.DebugFormat("Leaving InitializeNotifyIcon");
        }

        /// <summary>
        /// Get the icon associated with the specified icon enumeration.
        /// </summary>
        /// <param name="icon"></param>
        private static System.Drawing.Icon GetIcon(AppIcon icon)
        {
            System.IO.Stream imageStream = null;
            if (icon == AppIcon.Notification)
                imageStream = Utils.GetApplicationNotificationImageAsStream();
            else if (icon == AppIcon.Warning)
                imageStream = Utils.GetApplicationWarningImageAsStream();
            else
                imageStream = Utils.GetApplicationSignedInImageAsStream();

            // A new Icon is created on each call and the previous one is not disposed here.
            return new System.Drawing.Icon(imageStream);

        }

        /// <summary>
        /// Get the icons from the specified enumeration as an imagesource, which
        /// can be assigned to a window. Overlays are not included.
        /// </summary>
        /// <param name="icon"></param>
        private static BitmapFrame GetTaskbarIcon(AppIcon icon)
        {
            System.IO.Stream imageStream = null;
            if (icon == AppIcon.Notification)
                imageStream = Utils.GetApplicationNotificationImageAsStream();
            else if (icon == AppIcon.Warning)
                imageStream = Utils.GetApplicationWarningImageAsStream();
            else
                imageStream = Utils.GetApplicationSignedInImageAsStream();
            return BitmapFrame.Create(imageStream);
        }

        /// <summary>
        /// Set the notification and taskbar icons to the specified enumeration.
        /// </summary>
        /// <param name="icon"></param>
        public static void SetAppIcon(AppIcon icon)
        {
            SetIcons(GetIcon(icon), GetTaskbarIcon(icon));
        }

        /// <summary>
        /// Sets the application icons.
        /// </summary>
        /// <param name="appIcon"></param>
        /// <param name="taskbarIcon"></param>
        private static void SetIcons(System.Drawing.Icon appIcon, System.Windows.Media.ImageSource taskbarIcon)
        {
            App app = Current as App;
            // Queued at Input priority so it can be called from any thread. It runs later, after
            // the caller returns.
            app.Dispatcher.BeginInvoke(DispatcherPriority.Input, new ThreadStart(delegate ()
            {
                app.NotifyIcon.Icon = appIcon;
                // With a null taskbar image, only the tray icon changes.
                if (taskbarIcon != null)
                {
                    // Update the windows icons, which will update the taskbar icon(s)
                    System.Windows.Media.ImageSource trayIcon = taskbarIcon;
                    foreach (Window w in app.Windows)
                    {
                        try
                        {
                            w.Icon = trayIcon;
                        }
                        catch (System.InvalidOperationException e)
                        {
                            s_logger.WarnFormat("Error changing icons - {0}", e.Message);
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Handles mouse down events on the notification icon.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void NotifyIcon_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            App app = Current as App;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Bring up the hidden item, the context menu.
                MethodInfo mi = typeof(System.Windows.Forms.NotifyIcon).GetMethod("ShowContextMenu",
                    BindingFlags.Instance | BindingFlags.NonPublic);

                mi.Invoke(app.NotifyIcon, null);
            }
        }

        /// <summary>
        /// Handle doubleclick events on the taskbar icon.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void NotifyIcon_DoubleClick(object sender, System.EventArgs e)
        {
            // Sends the restore session event instead of showing a window directly. It goes
            // through the same path used to raise an existing instance.
            ClientSessionEvents.CallEvent(ConnectionClient.Model.SessionEventNames.Restore);
        }
    }
}
