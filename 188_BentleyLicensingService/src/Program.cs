/*
 * Runs the license service as one desktop process per session. Main sets up logging and lets a
 * "shutdown" launch signal the running copy and exit. It then retries a named startup-lock event
 * to decide whether this process may run, and starts a thread that waits on the named shutdown
 * event. After that it calls the license service's Run; the shutdown thread later calls
 * RequestStop and releases the startup file lock. Named EventWaitHandles from SessionEvents are
 * the only state shared across processes, and RegistryHelper reads optional settings from HKLM or
 * HKCU in either registry view.
 */
using Bentley.Cloud.ThickClient;
using Bentley.Cloud.ThickClient.CrashReporting;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Discovery.Buddi.Client;
using Bentley.Licensing.Common;
using Bentley.Licensing.LicenseManagement;
using Bentley.Licensing.Service.License;
using Bentley.Licensing.ServiceInterface.V1;
using Bentley.Licensing.ServiceUI;
using Common.Logging;
using Microsoft.Win32;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using YACLAP = Bentley.Cloud.ThickClient.Util.YACLAP;

namespace Bentley.Licensing.Service
{
    /// <summary>
    /// Helper class to access the Registry.
    /// </summary>
    public class RegistryHelper
    {
        /// <summary>
        /// Get the value from the registry. Keyroot does not matter, so check both HKLM and HKCU
        /// </summary>
        /// <param name="keyPath">Path of the registry key.</param>
        /// <param name="valueName">Name of the value to fetch.</param>
        /// <returns>Value in the registry. Null if exception or value not found.</returns>
        public static object GetRegistryValue(string keyPath, string valueName)
        {
            // HKLM wins: HKCU is read only when the machine-wide lookup, across both the 32-bit
            // and 64-bit views, gives null.
            object regValue = GetRegistryValue("HKLM", keyPath, valueName);
            if (regValue == null)
                regValue = GetRegistryValue("HKCU", keyPath, valueName);
            return regValue;
        }


        /// <summary>
        /// Get the value from the registry.
        /// </summary>
        /// <param name="keyRoot">Root of the registry key.</param>
        /// <param name="keyPath">Path of the registry key.</param>
        /// <param name="valueName">Name of the value to fetch.</param>
        /// <returns>Value in the registry. Null if exception or value not found.</returns>
        private static object GetRegistryValue(string keyRoot, string keyPath, string valueName)
        {
            object value = null;

            // Short forms are mapped to full hive names, and any other root is left unchanged and
            // rejected by the next check. That check sits outside the try, but the public overload
            // only passes "HKLM" or "HKCU".
            keyRoot = (keyRoot == "HKLM") ? "HKEY_LOCAL_MACHINE" : (keyRoot == "HKCU") ? "HKEY_CURRENT_USER" : keyRoot;
            if (keyRoot != "HKEY_CURRENT_USER" && keyRoot != "HKEY_LOCAL_MACHINE")
                throw new Exception("Incorrect root registry key");

            // By this point keyRoot is exactly one of the two full names, so anything not
            // HKEY_CURRENT_USER means LocalMachine.
            RegistryHive hive = (string.Compare("HKEY_CURRENT_USER", keyRoot, true) == 0) ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
            try
            {
                // The 32-bit view is tried first. A missing subkey gives null through sKey?, and
                // any exception, such as denied access, is turned into null.
                using (var key = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32))
                {
                    using (var sKey = key.OpenSubKey(keyPath, false))
                    {
                        value = sKey?.GetValue(valueName);
                    }
                }
            }
            catch
            {
                value = null;
            }
            if (value != null)
                return value;

            // Reached only when the 32-bit view had no value, so a value present in both views is
            // taken from the 32-bit one.
            try
            {
                using (RegistryKey key = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
                {
                    using (var sKey = key.OpenSubKey(keyPath, false))
                    {
                        value = sKey?.GetValue(valueName);
                    }
                }
            }
            catch
            {
                value = null;
            }
            return value;
        }

    }

    /*
    This is a session handling class, internal as nothing should need this outside the license
    service. Really simple, this creates(connects) to, and dispose(disconnect) from events. One
    static creation that has a readonly list atached to it so that once created all instances can
    set/reset events. That also means there is no need to pass around the instance unless you
    need specific interactions with the event, so minimal contact points.
    */
    class SessionEvents
    {
        private static ILog s_logger = LogManager.GetLogger<SessionEvents>();
        /// <summary>
        /// Holds handles this process created, by event name. Keeping them referenced stops them
        /// being finalized, which would close this process's handle to the named event.
        /// </summary>
        private ConcurrentDictionary<string, System.Threading.EventWaitHandle> m_dict = new ConcurrentDictionary<string, System.Threading.EventWaitHandle>();

        /// <summary>
        /// The getter returns null for a null or unknown key instead of throwing; the setter adds
        /// the handle or overwrites whatever is stored under the key.
        /// </summary>
        System.Threading.EventWaitHandle this[string key]
        {
            get
            {
                if (key == null) return null;
                System.Threading.EventWaitHandle val;
                if (!m_dict.TryGetValue(key, out val))
                    return null;
                return val;
            }
            set
            {
                m_dict.AddOrUpdate(key, value, (k, ov) => value);
            }
        }


        //Events
        static SessionEvents m_instance = new SessionEvents();

        /// <summary>
        /// Returns true only when this call created the named event. If TryOpenExisting already
        /// finds it, nothing is created and false is returned. A race where another process creates
        /// it between the check and the constructor also yields false, through the constructor's
        /// createdNew out value. The event starts unsignaled.
        /// </summary>
        private static bool CreateEvent(string eventName, System.Threading.EventResetMode mode)
        {
            if (EventExists(eventName))
            {
                s_logger.DebugFormat("{0} (\"{1}\") - event already exists. no-op",
                     MethodBase.GetCurrentMethod().Name, eventName);
                return false;
            }
            s_logger.DebugFormat("{0} (\"{1}\")...",
                MethodBase.GetCurrentMethod().Name, eventName);

            bool featureAccessAvailable = false;
            // featureAccessAvailable receives createdNew, so it is true only if the name did not
            // exist at construction.
            m_instance[eventName] = new System.Threading.EventWaitHandle(false, mode, eventName, out featureAccessAvailable);
            return featureAccessAvailable;
        }

        /// <summary>
        /// Startup event allows us to keep the service startup alive until this service is up, the event is reset at startup and Set after the process has initialized
        /// </summary>
        /// <returns>if featureAccess is available</returns>
        public static bool CreateStartupEvent()
        {
            return CreateEvent(SessionEventNames.Startup, System.Threading.EventResetMode.ManualReset);
        }

        /// <summary>
        /// StartupLock event allows us know a startup event is in progress
        /// </summary>
        /// <returns>if featureAccess is available</returns>
        public static bool CreateStartupLockEvent()
        {
            // AutoReset require that we access the WaitOne() immediately else it's back in reset state
            return CreateEvent(SessionEventNames.StartupLock, System.Threading.EventResetMode.ManualReset);
        }

        /// <summary>
        /// AutoReset: one Set releases a single waiter and the event drops back to unsignaled,
        /// which suits the single shutdown thread that waits on it.
        /// </summary>
        public static bool CreateShutdownEvent()
        {
            // AutoReset require that we access the WaitOne() immediately else it's back in reset state
            return CreateEvent(SessionEventNames.Shutdown, System.Threading.EventResetMode.AutoReset);
        }

        /// <summary>
        /// True when some process anywhere in this namespace has the event open, not only this one.
        /// Exceptions from the probe are logged and reported as not existing.
        /// </summary>
        public static bool EventExists(string eventName)
        {
            try
            {
                System.Threading.EventWaitHandle nameWaitHandle = null;
                if (System.Threading.EventWaitHandle.TryOpenExisting(eventName, out nameWaitHandle) && nameWaitHandle != null)
                    return true;
            }
            catch (System.Exception ex)
            {
                s_logger.ErrorFormat("{0}({1}) exception - {2}", MethodBase.GetCurrentMethod().Name, eventName, ex);
            }
            return false;
        }

        /// <summary>
        /// Signals an event created elsewhere. If no event by that name exists, the
        /// WaitHandleCannotBeOpenedException is swallowed and the call does nothing; other
        /// exceptions propagate.
        /// </summary>
        public static void CallEvent(string eventName)
        {
            s_logger.DebugFormat("{0} (\"{1}\")...", MethodBase.GetCurrentMethod().Name, eventName);
            try
            {
                System.Threading.EventWaitHandle eventWaitHandle = System.Threading.EventWaitHandle.OpenExisting(eventName);
                if (eventWaitHandle != null)
                    eventWaitHandle.Set();
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException )
            {
            }
        }
    }


    /// <summary>
    /// Names carry no "Global\" prefix, so Windows places these events in the caller's session
    /// namespace and each logon session gets its own set.
    /// </summary>
    public static class SessionEventNames
    {
        public static string Startup { get { return "licenseservice#startup"; } }
        public static string StartupLock { get { return "licenseservice#startupLock"; } }
        public static string Shutdown { get { return "licenseservice#shutdown"; } }
        public static string RunningApps { get { return "licenseservice#runningapps"; } }
    }
    static class Program
    {
        /// <summary>
        /// Carries the exception from a license-service start error to subscribers of
        /// ApplicationBackgroundProcessErrorOccurred.
        /// </summary>
        public class ApplicationBackgroundProcessErrorEventArgs : EventArgs
        {
            private Exception m_ex;

            public Exception Exception
            {
                get
                {
                    return m_ex;
                }
            }

            public ApplicationBackgroundProcessErrorEventArgs(Exception ex)
            {
                m_ex = ex;
            }
        }
        private static global::Common.Logging.ILog s_logger;
        /// <summary>
        /// Built once at type initialization from the full command line, with '-', '/' and ':'
        /// passed as the parser's marker characters.
        /// </summary>
        private static YACLAP.ArgParser s_argParser =
            new YACLAP.ArgParser(System.Environment.GetCommandLineArgs(),
                new char[] { '-', '/' }, ':');
        /// <summary>
        /// Assigned in StartAPIService and read from the shutdown thread; it stays null until the
        /// service object is created.
        /// </summary>
        private static ILicenseService m_licenseServiceV1;
        public static event EventHandler<ApplicationBackgroundProcessErrorEventArgs> ApplicationBackgroundProcessErrorOccurred;

        /// <summary>
        /// The value must be a string that bool.Parse accepts, such as "True" or "false" in any
        /// case. A missing value, a DWORD (the as-cast gives null) or an unparsable string such as
        /// "yes" all yield false.
        /// </summary>
        private static bool ShouldUseProcessIdLogging()
        {
            try
            {
                var regSetting = RegistryHelper.GetRegistryValue(@"Software\Bentley\BentleyDesktopClient\Install", @"CCLogByProcessId") as string;
                if (!string.IsNullOrEmpty(regSetting))
                    return bool.Parse(regSetting);
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Same pattern as the process-id setting, reading EndSystemProcesses under the
        /// LicenseService key.
        /// </summary>
        private static bool ShouldKillSystemProcesses()
        {
            try
            {
                var regSetting = RegistryHelper.GetRegistryValue(@"SOFTWARE\Bentley\LicenseService", @"EndSystemProcesses") as string;
                if (!string.IsNullOrEmpty(regSetting))
                    return bool.Parse(regSetting);
            }
            catch (Exception) { }
            return false;
        }



        /// <summary>
        /// Created without setting IsBackground, so it is a foreground thread: while it waits, the
        /// process stays alive even after Main returns.
        /// </summary>
        static Thread m_threadShutdown;


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // QADebug brings up the just-in-time debugger prompt before anything else runs.
            if (s_argParser.Exists("QADebug"))
            {
                System.Diagnostics.Debugger.Launch();
            }

            // Order matters. SetupLogger assigns s_logger, which the later steps use. A shutdown
            // request exits before EnsureOneInstance could create the startup-lock event and block
            // a real instance.
            SetupLogger();
            TestForShutdownCall();
            EnsureOneInstance();

            // Registered only after the single-instance check, so failures before this point do
            // not reach the crash-report handler.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;          
            //Start Listening to Shutdown Event
            InitShutdownEventThread();

            SetupOIDCRegistry();
            //Self throttle
            s_logger.Debug(string.Format(" SetProcessThrottling returned: {0}", QoSThrottling.SetProcessThrottling()));

            //Startup event
            ApplicationIndicators.IndicateAppStarted();

            //Blocking call until doneski
            StartApplicationBackgroundServices();

            // Reached only after StartApplicationBackgroundServices returns.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
        }

        private static void SetupOIDCRegistry()
        {            
            // Only the scheme part of the URI, "com-bentley-2572", is passed to RegistryConfig.
            new RegistryConfig(new Uri("com-bentley-2572://desktop").Scheme).Configure();
        }

        /// <summary>
        /// Creates the shutdown event, or finds an existing one, then opens its own handle by name,
        /// so the thread has a handle either way. The thread blocks until a "shutdown" launch calls
        /// CallEvent, then stops the service and releases the startup file lock.
        /// </summary>
        private static void InitShutdownEventThread()
        {
            //Create .NET levent
            SessionEvents.CreateShutdownEvent();

            //Open .NET event
            EventWaitHandle ewh = EventWaitHandle.OpenExisting(SessionEventNames.Shutdown);
            //Thread
            m_threadShutdown = new Thread(() =>
            {
                // Exceptions other than abort or interrupt are not caught here and would reach
                // CurrentDomain_UnhandledException.
                try
                {
                    //Blocking call until event is stop
                    ewh.WaitOne();

                    s_logger.Debug("ShutdownEvent received.");

                    // The service is asked to stop before the startup lock file is released, so
                    // the file outlives the running service.
                    StopApplicationBackgroundProcesses();

                    ApplicationIndicators.IndicateAppStopped();
                }
                catch (ThreadAbortException)
                {
                    // Abort and interrupt are the ways this wait ends without the event being set;
                    // the handle is closed on these paths.
                    s_logger.Trace("ShutdownEventThread stopped.");
                    ewh.Close();
                }
                catch (ThreadInterruptedException)
                {
                    s_logger.Trace("ShutdownEvenThread Interrupted");
                    ewh.Close();
                }
            });
            //Start thread to listen to event shutdown
            m_threadShutdown.Start();
        }

        /// <summary>
        /// When "shutdown" is on the command line, this process never becomes the service; it only
        /// signals the running instance, if any, and then ends.
        /// </summary>
        private static void TestForShutdownCall()
        {
            //Will exit if another instance exists. i.e. this is a duplicate process startup and shutdown flag passed in.
            if (s_argParser.Exists("shutdown"))
            {
                try
                {
                    SessionEvents.CallEvent(SessionEventNames.Shutdown);
                }
                catch (Exception) { ; }

                // Exit code 1 is used whether or not a running instance received the signal.
                System.Environment.Exit(1);
            }
        }

        /// <summary>
        /// Returns true only when this process newly created the startup-lock event. Because the
        /// handle stays in SessionEvents for the process lifetime, a second launch in the same
        /// session finds the event existing and gets false.
        /// </summary>
        private static bool ShouldThisInstanceRun()
        {
            s_logger.DebugFormat("Testing if this instance (PID:{0}) should run...", Process.GetCurrentProcess().Id);
            s_logger.Debug("Checking process user account...");
            // With EndSystemProcesses set to "true" and the process running under a system or
            // service account, this instance refuses to run.
            if (ShouldKillSystemProcesses() && MachineConfiguration.IsSystemAccount())
            {
                s_logger.ErrorFormat("Attempting to run the License Service under System or Service account with Shutdown_System_Instances turned on. Shutting this instance down.");
                return false;
            }

            s_logger.DebugFormat ("Attempting startup lock (PID:{0})", System.Diagnostics.Process.GetCurrentProcess().Id);

            bool notStarting = false;
            try
            {
                // Despite its name, notStarting being true means this process created the lock and
                // may proceed.
                notStarting = SessionEvents.CreateStartupLockEvent();
            }
            catch (Exception ex)
            {
                s_logger.Error("Error accessing create startup lock event -- does user have permissions ??");
                s_logger.Error(ex.Message);
                s_logger.Error(ex.PrintAllExceptions());
                notStarting = false;

                // In BMAP, an exception while creating the lock is treated as success and the
                // process is let through.
                if (MachineConfiguration.IsBMAP())
                {
                    s_logger.Warn("startup event lock failed in BMAP -- lets see what happens if we let the process through anyways");
                    notStarting = true;
                }
            }


            s_logger.DebugFormat("Startup lock (PID:{0}) created - {1}", Process.GetCurrentProcess().Id, notStarting.ToString());
            s_logger.DebugFormat("This instance (PID:{0}) *{1}* run.", Process.GetCurrentProcess().Id, (notStarting ? "SHOULD" : "SHOULD NOT"));
            return notStarting;
        }

        /// <summary>
        /// Retry.Do is given ShouldThisInstanceRun, true, a one-second interval and a count of 5.
        /// For example, a second launch while the first is running keeps getting false, and the
        /// process exits with code 1.
        /// </summary>
        private static void EnsureOneInstance()
        {
            // GetFrame(1) is the caller, Main, so the logger gets Program's full type name, the
            // same one SetupLogger assigned.
            s_logger = LogManager.GetLogger(
                new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().DeclaringType.ToString());

            int retryCount = 5;
            var atStartup = Cloud.ThickClient.Util.Retry.Do(() => ShouldThisInstanceRun(), true, TimeSpan.FromSeconds(1), retryCount);

            if (atStartup == false)
            {
                System.Environment.Exit(1);
            }
        }
        public static void StartApplicationBackgroundServices()
        {
            StartAPIService();
        }

        /// <summary>
        /// The null check covers a shutdown that arrives before the service object exists or after
        /// its creation threw.
        /// </summary>
        public static void StopApplicationBackgroundProcesses()
        {
            if (m_licenseServiceV1 != null)
                m_licenseServiceV1.RequestStop();
        }

        /// <summary>
        /// The error handler is subscribed and the field assigned before Run, so start errors are
        /// forwarded and the shutdown thread can call RequestStop while Run is in progress.
        /// Exceptions from construction or Run are logged and swallowed, and Main then continues.
        /// </summary>
        public static void StartAPIService()
        {
            try
            {

                s_logger.Debug("Starting APIService");
                s_logger.DebugFormat("API Run Mode = {0}", Enum.GetName(typeof(ApiRunMode), DesktopApiRunMode.GetApiRunMode()));
                s_logger.DebugFormat("Region: {0}", UrlCache.GetBUDDIRegionCode());

                var licenseServiceV1 = new Service.License.LicenseService();
                licenseServiceV1.LicenseServiceStartErrorOccurred += licenseService_LicenseServiceStartErrorOccurred;
                m_licenseServiceV1 = licenseServiceV1;

                s_logger.Debug("Created LicenseService.");

                s_logger.Debug("Calling LicenseService.Run().");
                m_licenseServiceV1.Run();
            }
            catch (Exception ex)
            {
                s_logger.Error("An error occurred starting the license Service - {0}", ex.Message);
                s_logger.Error("An error occurred starting the API Service - {0}", ex.PrintAllExceptions() );
            }
        }

        /// <summary>
        /// Logs the start error and then forwards the same exception to any subscribers of
        /// ApplicationBackgroundProcessErrorOccurred, with the original sender.
        /// </summary>
        private static void licenseService_LicenseServiceStartErrorOccurred(object sender, LicenseService.LicenseServiceErrorEventArgs e)
        {
            s_logger.Error("{0} -  An error occurred starting the API Service - {1}", MethodBase.GetCurrentMethod().Name, e.Exception.PrintAllExceptions());

            if (ApplicationBackgroundProcessErrorOccurred != null)
                ApplicationBackgroundProcessErrorOccurred(sender, new ApplicationBackgroundProcessErrorEventArgs(e.Exception));
        }


        /// <summary>
        /// Handles three cases for the exception object: null, a System.Exception, or some other
        /// object. Only a real Exception is logged at Error level; the other two go to Trace. A
        /// crash report is written in every case. Any failure inside the handler is traced and
        /// rethrown.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = "";
                string fatalMsg = "";
                if (e.ExceptionObject == null)
                    errorMsg = string.Format("{0}() caught unhandled exception, but ExceptionObject was null", MethodBase.GetCurrentMethod().Name);
                else if (e.ExceptionObject is Exception)
                {
                    var ex = ((Exception)e.ExceptionObject);
                    StringBuilder sb = new StringBuilder();
                    sb.Append(ex.PrintAllExceptions());
                    fatalMsg =
                        String.Format("CurrentDomain_UnhandledException Unhandled Exception caught: {0}", sb);
                }
                else
                    errorMsg = string.Format("{0}() caught unhandled exception, but ExceptionObject was not a System.Exception, Object is {1}", MethodBase.GetCurrentMethod().Name, e.ExceptionObject);


                if (string.IsNullOrEmpty(fatalMsg))
                    s_logger.Trace(errorMsg);
                else
                    s_logger.Error(fatalMsg);

                {
                    // Save exception details to unique crash report location
                    var CrashReportLocation = Path.Combine(MachineConfiguration.DataPath, string.Format(@"Bentley\CrashReports\{0}", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")));
                    // CreateDirectory also creates the intermediate Bentley\CrashReports folders.
                    // Two crashes in the same second share one timestamped folder.
                    if (!Directory.Exists(CrashReportLocation))
                        Directory.CreateDirectory(CrashReportLocation);
                    CrashReportLocation = Path.Combine(CrashReportLocation, "Exception.log");
                    // The crash-report writer is given the full Exception.log path and the raw
                    // exception object; the location it returns is what gets logged.
                    var outputLocation = BentleyCrashReport.Create<Bentley.Licensing.LicenseManagement.LicenseServiceCrashReport>(CrashReportLocation, e.ExceptionObject);
                    var message = string.Format("Crash report generated at: \"{0}\"", outputLocation);
                    s_logger.Error(message);
                }
            }
            catch (Exception ex)
            {
                s_logger.TraceFormat("Unhandled Exception caught: {0}", ex.Message);
                // Rethrowing keeps the original handler failure visible instead of hiding it.
                throw;
            }
        }

        /// <summary>
        /// Reads the Serilog file path and rolling limits from app settings. With process-id
        /// logging on, each ".log" in the path gains the PID: "service.log" for PID 1234 becomes
        /// "service.1234.log", so concurrent processes write separate files. The registry check
        /// runs before any logger exists.
        /// </summary>
        private static void SetupLogger()
        {
            //****Serilog section ******
            string path = ConfigurationManager.AppSettings["Serilog_File_Path"];
            if (ShouldUseProcessIdLogging())
                path = path.Replace(".log", string.Format(".{0}.log", Process.GetCurrentProcess().Id));

            Log.Logger = SerilogLoggerFactory.ConvertToLogger(
                            path,
                            ConfigurationManager.AppSettings["Serilog_Roll_On_Size_Limit"],
                            ConfigurationManager.AppSettings["Serilog_File_Size_Limit_Bytes"],
                            ConfigurationManager.AppSettings["Serilog_Max_Retained_Files"],
                            true,
                            false
                        );
            // Frame 1 is Main, so s_logger is named for Program.
            s_logger = LogManager.GetLogger(
                new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().DeclaringType.ToString());
        }
    }
}

namespace Bentley.Licensing.Service
{
    #region nativeCode

    /// <summary>
    /// Calls SetProcessInformation with ProcessPowerThrottling and a state whose ControlMask and
    /// StateMask are both zero, which leaves Windows to choose the power-throttling policy for this
    /// process. The result is only logged by Main.
    /// </summary>
    public static class QoSThrottling
    {
        /// <summary>
        /// Any exception other than the two missing-native-code kinds still propagates to the
        /// caller.
        /// </summary>
        public static bool SetProcessThrottling()
        {
            // Off Windows (under Mono) kernel32 has no such calls: that is a failure too.
            try { return SetProcessThrottlingNative(); }
            catch (Exception e) when (e is EntryPointNotFoundException || e is DllNotFoundException) { return false; }
        }

        private static bool SetProcessThrottlingNative()
        {
            // GetCurrentProcess returns a pseudo-handle for this process, which does not need to
            // be closed.
            var handle = NativeCode.GetCurrentProcess();
            var state = new NativeCode.PROCESS_POWER_THROTTLING_STATE
            {
                Version = 1,
                ControlMask = 0,
                StateMask = 0,
            };
            // The size is three uints, 12 bytes; the const member takes no space in the layout.
            var stateSize = (uint)Marshal.SizeOf(typeof(NativeCode.PROCESS_POWER_THROTTLING_STATE));
            var result = NativeCode.SetProcessInformation(handle,
                NativeCode.PROCESS_INFORMATION_CLASS.ProcessPowerThrottling,
                ref state,
                stateSize);
            // False means the Win32 call failed. SetLastError = true makes the error code
            // available through Marshal.GetLastWin32Error, which is not read here.
            return result;
        }

        private static class NativeCode
        {
            // https://learn.microsoft.com/en-us/windows/win32/api/processthreadsapi/nf-processthreadsapi-getcurrentprocess
            [DllImport("kernel32.dll", SetLastError = true)]
            internal static extern IntPtr GetCurrentProcess();

            // https://learn.microsoft.com/en-us/windows/win32/api/processthreadsapi/nf-processthreadsapi-setprocessinformation
            [DllImport("kernel32.dll", SetLastError = true)]
            internal static extern bool SetProcessInformation(
                [In] IntPtr handle, 
                [In] PROCESS_INFORMATION_CLASS processInformationClass,
                [In, MarshalAs(UnmanagedType.Struct)] ref PROCESS_POWER_THROTTLING_STATE processInformation,
                [In] uint processInformationSize);


            // https://learn.microsoft.com/en-us/windows/win32/api/processthreadsapi/ne-processthreadsapi-process_information_class
            internal enum PROCESS_INFORMATION_CLASS
            {
                /// <summary>
                /// Members take implicit values from 0 in declaration order, so
                /// ProcessPowerThrottling is 4. Reordering or inserting members would send a
                /// different class to SetProcessInformation.
                /// </summary>
                ProcessMemoryPriority,
                ProcessMemoryExhaustionInfo,
                ProcessAppMemoryInfo,
                ProcessInPrivateInfo,
                ProcessPowerThrottling,
                ProcessReservedValue1,
                ProcessTelemetryCoverageInfo,
                ProcessProtectionLevelInfo,
                ProcessLeapSecondInfo,
                ProcessInformationClassMax,
            }

            // https://learn.microsoft.com/en-us/windows/win32/api/processthreadsapi/ns-processthreadsapi-process_power_throttling_state
            internal struct PROCESS_POWER_THROTTLING_STATE
            {
                /// <summary>
                /// A const is not an instance field, so it is not part of the marshalled struct;
                /// Version is set to 1 directly where the state is built.
                /// </summary>
                public const uint PROCESS_POWER_THROTTLING_CURRENT_VERSION = 1;
                /// <summary>
                /// Field order is the marshalled layout, since C# structs default to sequential
                /// layout: Version, then ControlMask, then StateMask.
                /// </summary>
                public uint Version;
                public uint ControlMask;
                public uint StateMask;
            }
        }
    }
    #endregion
}
