using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Timers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using Bentley.Licensing.Client.API.V1;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Cloud.ThickClient.Util.YACLAP;

namespace ZenriDor
{
    /// <summary>
    /// Windows service that starts the licensing process, checks it every 15 minutes and restarts
    /// it when it is missing or its checks do not finish in time. All switches (killonstart,
    /// notimer, killover20) are read from the process command line, not from the args passed to
    /// OnStart.
    /// </summary>
    public class BentleyServerPrimer : ServiceBase
    {
        private EventLog eventLog;
        private System.Timers.Timer timer;
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// Process.GetProcessesByName matches this name without the ".exe" extension.
        /// </summary>
        private static string processName = "Bentley.Licensing.Service";
        private static ArgParser argParser = new ArgParser(Environment.GetCommandLineArgs(), new char[] { '-', '/' }, ':');

        /// <summary>
        /// Both are replaced on every check, so they only refer to the most recent run of
        /// OtherChecks.
        /// </summary>
        private static CancellationTokenSource cancellationTokenSource;
        private static Task<bool> workflowTask;

        
        public BentleyServerPrimer()
        {
            InitializeComponent();
            eventLog = new EventLog();

            
            // Creating an event source needs administrative rights, so it is done once and then
            // reused.
            if (!EventLog.SourceExists("BentleyServerLicensePrimer"))
            {
                EventLog.CreateEventSource("BentleyServerLicensePrimer", "BentleyServerLicensePrimerLog");
            }
            eventLog.Source = "BentleyServerLicensePrimer";
            eventLog.Log = "BentleyServerLicensePrimerLog";

            
            timer = new System.Timers.Timer();
            // 900000 ms = 15 × 60 × 1000, so 15 minutes. AutoReset is left at its default, so the
            // timer keeps firing.
            timer.Interval = 900000; // Set the interval to 15 min
            timer.Elapsed += Timer_Elapsed;            
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // This method is called every time the timer interval elapses
            // Log entry indicating the method call
            eventLog.WriteEntry("BentleyServerLicensePrimer 15 min Timer_Elapsed call.", EventLogEntryType.Information);
            // Check if the process is running
            bool isRunning = IsProcessRunning(eventLog);

            // If the process is not running, launch it           
            if (isRunning)
            {
                // Log entry indicating the process is running
                eventLog.WriteEntry("BentleyServerLicensePrimer - LCS process is running.", EventLogEntryType.Information);
                // Runs only when the process was found, because OtherChecks talks to the running
                // licensing process.
                detectTimeoutOtherChecks(eventLog);
            }
            else
            {
                // Log entry indicating the process is not running
                eventLog.WriteEntry("The process is not running. Attempting to restart it.", EventLogEntryType.Warning);

                LaunchLicenseService();
            }
        }

        private static void KillLicenseService(EventLog log)
        {
            // Get all processes with the name "Bentley.Licensing.Service"
            var licensingServices = Array.FindAll(Process.GetProcesses(), p => DistributedProcessingController.ProcessNames.Of(p) == processName);
            // Kills every matching process, so a launch that should survive it has to come after
            // this call.
            foreach (var licensingService in licensingServices)
            {
                // Write entry indicating the service is being stopped
                log.WriteEntry($"Stopping the Licensing Service...", EventLogEntryType.Information);
                // Kill the process
                licensingService.Kill();
            }
        }

        /// <summary>
        /// Determines whether the process "Bentley.Licensing.Service" is running.
        /// </summary>
        /// <param name="log">The event log.</param>
        /// <returns>
        /// True if the process is running; otherwise, false.
        /// </returns>
        private static bool IsProcessRunning(EventLog log)
        {
            // Get all processes with the name "Bentley.Licensing.Service"
            var licensingServices = Array.FindAll(Process.GetProcesses(), p => DistributedProcessingController.ProcessNames.Of(p) == processName);
            // Copies are counted before anything is killed, so the return value reflects that
            // count even after a kill and relaunch.
            if (licensingServices.Length > 20)
            {
                // Only logs a warning unless killover20 is passed. With the switch, all copies are
                // stopped and a single one is started.
                log.WriteEntry($"BentleyServerLicensePrimer detected more than 20 instances of LCS",
                           EventLogEntryType.Warning);
                // Check if argParser has "killover20" command
                if (argParser.Exists("killover20"))
                {
                    // Log entry indicating the killover20 command is being executed
                    log.WriteEntry($"BentleyServerLicensePrimer passed kill over 20 command.",
                            EventLogEntryType.Information);
                    // Kill the LCS Service
                    KillLicenseService(log);
                    // Launch the LCS Service
                    LaunchLicenseService();
                }
            }
            // Return true if there is at least one process with the name "Bentley.Licensing.Service", otherwise return false
            return licensingServices.Length > 0;
        }

        /// <summary>
        /// Retrieves the installation path of a software from the Windows Registry using the specified subkey.
        /// </summary>
        /// <param name="subKey">The subkey within the Windows Registry that contains the installation path.</param>
        /// <returns>The directory path of the software installation, or null if the installation path is not found.</returns>
        public static string GetInstallPath(string subKey)
        {
            // Open the specified registry key under HKEY_LOCAL_MACHINE with read-only access
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(subKey, false))
            {
                // Check if the key is null, meaning the specified subkey does not exist
                if (key == null) { return null; }

                // Retrieve the value of the "Location" name within the registry key
                // If the value is not found or is null, use an empty string as the default value
                string installPath = (key.GetValue("Location", string.Empty) ?? string.Empty) as string;

                // Check if the installation path is null or empty
                if (string.IsNullOrEmpty(installPath)) { return null; }

                // Return the directory path of the installation path
                return System.IO.Path.GetDirectoryName(installPath);
            }

        }

        /// <summary>
        /// Retrieves the installation path of the LicenseService software from the Windows Registry.
        /// </summary>
        /// <returns>The directory path where the LicenseService is installed.</returns>
        public static string GetLicSvcInstallPath()
        {
            // Call the overloaded GetInstallPath method with the specified subkey path
            return GetInstallPath(@"Software\Bentley\LicenseService\Install");
        }

        protected override void OnStart(string[] args)
        {
            // Log entry indicating the start of the OnStart method
            eventLog.WriteEntry("BentleyServerLicensePrimer entered OnStart.", EventLogEntryType.Information);

            // The kill must run before LaunchLicenseService, or the fresh process would be killed
            // too.
            if (argParser.Exists("killonstart"))
            {
                // Log entry indicating the killonstart command is being executed
                eventLog.WriteEntry("BentleyServerLicensePrimer passed killonstart command.", EventLogEntryType.Information);
                // Kill the LCS Service
                KillLicenseService(eventLog);
            }
            // Start the License Service
            var psi = LaunchLicenseService();
            // Ensure the License Service is running
            EnsureLicenseServiceIsRunning(psi, processName, eventLog);

            // Start the timer - this runs every 15 min unless notimer is passed
            if (!argParser.Exists("notimer"))
            {
                // The timer starts only after the service was confirmed running. If
                // EnsureLicenseServiceIsRunning throws, OnStart fails and the timer never starts.
                timer.Start();
            }
            
            // Write a log entry indicating the completion of the OnStart method
            eventLog.WriteEntry("BentleyServerLicensePrimer completed OnStart.", EventLogEntryType.Information);

        }


        public static ProcessStartInfo LaunchLicenseService()
        {
            // If the registry key or its Location value is missing, GetLicSvcInstallPath returns
            // null and Path.Combine throws ArgumentNullException.
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(GetLicSvcInstallPath(), "Bentley.Licensing.Service.exe"));
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            Process process = Process.Start(psi);
            return psi;
        }

        /// <summary>
        /// Ensures that the License Service is running by launching it if it is not already running.
        /// </summary>
        /// <param name="psi">The ProcessStartInfo object containing the start configuration for the License Service.</param>
        /// <param name="processName">The name of the process for the License Service.</param>
        /// <param name="log">The EventLog object to write log entries.</param>
        private static void EnsureLicenseServiceIsRunning(ProcessStartInfo psi, string processName, EventLog log)
        {
            // The first launch gets 5 seconds to come up before polling starts. OnStart therefore
            // blocks for at least 5.5 seconds.
            Thread.Sleep(5000);
            // Initialize the current try count
            int currentTry = 0;
            // Checks run at tries 0 through 9. A relaunch follows a failed check at tries 0, 3, 6
            // and 9, so there are at most 4 relaunches. The longest wait is 5 s + 10 × 0.5 s + 4 ×
            // 3 s = 22 s.
            bool isRunning = false;

            // Loop until the License Service is running or the maximum number of tries is reached
            for (; currentTry < 10; currentTry++)
            {
                // Wait for the process to start
                Thread.Sleep(500);

                try
                {
                    // Check if the License Service is running
                    isRunning = IsProcessRunning(log);
                }
                catch (Exception ex)
                {
                    // Log any exception that occurs while checking if the process is running
                    log.WriteEntry("Error checking if process is running " + ex.PrintAllExceptions(), EventLogEntryType.Error);
                    // An error while checking ends the method without throwing, so OnStart carries
                    // on and starts the timer.
                    return;
                }

                // If the License Service is running, log information and break the loop
                if (isRunning)
                {
                    // Log entry indicating the process is running
                    log.WriteEntry("BentleyServerLicensePrimer - LCS process is running.", EventLogEntryType.Information);
                    detectTimeoutOtherChecks(log);
                    break;
                }

                // Relaunch the process on every third try
                if (currentTry % 3 == 0)
                {
                    // Try to start the License Service process
                    Process process = Process.Start(psi);
                    // Wait for the process to start
                    Thread.Sleep(3000);
                }
            }

            // If the License Service is still not running after the maximum number of tries, log an error and throw an exception
            if (!isRunning)
            {
                log.WriteEntry("Bentley.Licensing.Service.exe not running after 3 tries.", EventLogEntryType.Error);
                throw new Exception("Bentley.Licensing.Service.exe not running after 3 tries");
            }
        }

        /// <summary>
        /// Gives OtherChecks 6 seconds. If it does not finish in time, the licensing process is
        /// treated as hung, killed and started again. An exception inside OtherChecks comes out of
        /// Wait as an AggregateException.
        /// </summary>
        private static void detectTimeoutOtherChecks(EventLog log)
        {
            // Create a new cancellation token source.
            cancellationTokenSource = new CancellationTokenSource();

            // Run the OtherChecks method asynchronously
            workflowTask = Task.Run(() => OtherChecks(cancellationTokenSource.Token, log));
            // Wait for the task to complete or timeout after 6 seconds
            if (!workflowTask.Wait(TimeSpan.FromSeconds(6)))
            {
                log.WriteEntry("Other checks workflow timed out. Restarting License Service", EventLogEntryType.Error);

                // Kill before launch, so the new process is not among those killed.
                KillLicenseService(log);
                LaunchLicenseService();
                return;
            }

            // Get the result of the task
            bool result = workflowTask.Result;

            log.WriteEntry($"Other checks Workflow completed. Everything looks good",
                        EventLogEntryType.Information);
        }

        /// <summary>
        /// Performs additional checks to ensure server-mode is used correctly with PW key
        /// </summary>
        /// <param name="cancellationToken">A CancellationToken used to cancel the operation.</param>
        /// <param name="log">The event log used for logging.</param>
        /// <returns>True if the method was successful; otherwise false.</returns>
        private static bool OtherChecks(CancellationToken cancellationToken, EventLog log)
        {
            // Everything found here is only logged as a warning. The method always returns true
            // once every lookup has returned.
            using (ServiceClientAPI licServ = new ServiceClientAPI())
            {
                bool serverModeEnabled = licServ.IsServerModeEnabled();
                if (!serverModeEnabled)
                {
                    log.WriteEntry($"BentleyServerLicensePrimer - Servermode is not on, turn on servermode!",
                            EventLogEntryType.Warning);
                }

                // Guid.Empty is treated as "key not present" for this lookup and for each one
                // below.
                Guid id = licServ.GetNamedAccessKeyIMS("");
                if (id == Guid.Empty)
                {
                    log.WriteEntry($"BentleyServerLicensePrimer - Server is not registered, register server",
                            EventLogEntryType.Warning);
                }

                Guid pw = licServ.GetNamedAccessKeyIMS("PWServer");
                if (pw == Guid.Empty)
                {
                    log.WriteEntry($"BentleyServerLicensePrimer - Server is missing PW key, could prevent logins",
                            EventLogEntryType.Warning);
                }

                Guid pwLeg = licServ.GetNamedAccessKeyIMS("PWServerLegacy");
                if (pwLeg == Guid.Empty)
                {
                    log.WriteEntry($"BentleyServerLicensePrimer - Server is missing PW Legacy key, could legacy prevent logins",
                            EventLogEntryType.Warning);
                }
            }
            return true;
        }

        /// <summary>
        /// Only the timer is stopped. The licensing process started by this service keeps running.
        /// </summary>
        protected override void OnStop()
        {
            // Log entry indicating the start of the OnStop method
            eventLog.WriteEntry("BentleyServerLicensePrimer entered OnStop.", EventLogEntryType.Information);

            // Stop the timer
            timer.Stop();

            // Log entry indicating the end of the OnStop method
            eventLog.WriteEntry("BentleyServerLicensePrimer completed OnStop.", EventLogEntryType.Information);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ServiceName must match the name the service was installed under, or the service control
        /// manager cannot start it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "BentleyServerPrimer";
        }

    }
}
