/*
 * Runs as a short-lived host process. It checks that no other copy of itself is running and that
 * there are three arguments, verifies a manifest file against a supplied hash, loads it into
 * Packages.Instance and deletes it, then exposes App.V1.InstallSvc on a named-pipe endpoint built
 * from the first argument. Each failed check sets a distinct Environment.ExitCode and returns
 * before any pipe is created. Once the host is up, Main polls until InstallSvc.s_isServiceStopped
 * is set or the client process reported through ServerStream exits, then closes the host. Every
 * step logs to one LogFile in the temp folder, which Main opens first.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;

using Bentley.AppInstall.Helper;
using Bentley.AppInstall.Helper.V1;
using Bentley.InstllFramework.Common;

namespace Bentley.AppInstall.App
{
    internal class ApplicationInstaller
    {
        /// <summary>
        /// Backing field for LogFile; stays null until the property is first read.
        /// </summary>
        private static LogFile s_logFile;

        internal static LogFile LogFile
        {
            get
            {
                // Created on first access without locking, at a fixed name in the user's temp
                // folder, so every run uses the same path.
                if(s_logFile == null)
                {
                    s_logFile = new LogFile(Path.Combine(Path.GetTempPath(), "Bentley.AppInstall.App.exe.log"));
                }

                return s_logFile;
            }
        }

        private static bool IsSingleInstance()
        {
            // The module file name is only logged; the comparison below uses the name from
            // ProcessNames.Of instead.
            string currentFileName = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;

            LogFile.Write(LogLevel.Info, nameof(IsSingleInstance), "Current process name {0}", currentFileName);

            // An empty module or process name counts as a single instance, so startup is not
            // blocked when the name cannot be found.
            if (string.IsNullOrEmpty(currentFileName))
            {
                return true;
            }
            // Under Mono the main module is the runtime: the name is that of the program's .exe.
            string currentProcessName = DistributedProcessingController.ProcessNames.Of(System.Diagnostics.Process.GetCurrentProcess());

            if (string.IsNullOrEmpty(currentProcessName))
            {
                return true;
            }
            // The matches include the current process itself, so a count of exactly one means no
            // other copy is running; any other count returns false.
            System.Diagnostics.Process[] processes = Array.FindAll(System.Diagnostics.Process.GetProcesses(), p => DistributedProcessingController.ProcessNames.Of(p) == currentProcessName);

            if (processes == null)
            {
                return true;
            }
            LogFile.Write(LogLevel.Info, nameof(IsSingleInstance), "Processes count {0}", processes.Count());

            if (processes.Count() == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Expected arguments are the pipe service name, the manifest file name and the expected
        /// hash of that file, in that order; extra arguments are ignored.
        /// </summary>
        private static void Main(string[] args)
        {
            // Open must come before any Write, which is why it precedes IsSingleInstance and every
            // later step.
            LogFile.Open();
            LogFile.WriteSeparator();

            LogFile.Write(LogLevel.Info, nameof(Main), "Started AppInstall");
            LogFile.Write(LogLevel.Info, nameof(Main), "Setting TLS Version 1.2");

            // IMPORTANT!!!! - If we don't set this, and the server does not support TLS 1.0 then the connection will fail.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Only the presence of the variable matters; its value is never read.
            if (Environment.GetEnvironmentVariables().Contains("BentleyAppInstallDebugMode"))
            {
                System.Diagnostics.Debugger.Launch();
            }

            if (!IsSingleInstance())
            {
                Environment.ExitCode = 183;
                LogFile.Write(LogLevel.Error, nameof(Main), "Return with error code  {0}", Environment.ExitCode);
                return;
            }

            // This check comes before any indexing into args, so fewer than three arguments ends
            // with code 87 instead of an exception.
            if (args.Length < 3)
            {
                Environment.ExitCode = 87;
                LogFile.Write(LogLevel.Error, nameof(Main), "Return with error code {0}, args.Length {1}",
                    Environment.ExitCode, args.Length);
                return;
            }

            string serviceName = args[0];
            // The session passes the manifest's name in the temp folder (a full path stays as it is).
            string manifestFilePath = Path.Combine(Path.GetTempPath(), args[1]);
            string manifestHash = args[2];

            // A missing manifest returns with the file-not-found exit code.
            if (!File.Exists(manifestFilePath))
            {
                Environment.ExitCode = 2;
                LogFile.Write(LogLevel.Error, nameof(Main), "Manifest file ('" + manifestFilePath + "') not found.");
                return;
            }

            LogFile.Write(LogLevel.Info, nameof(Main), "Loading manifest file from {0}", manifestFilePath);
            // The comparison below is an exact, case-sensitive string match, so the caller must
            // send the hash in the same format Util.GetFileHash returns.
            string calculatedManifestHash = Util.GetFileHash(manifestFilePath);

            if (calculatedManifestHash != manifestHash)
            {
                Environment.ExitCode = 13;
                LogFile.Write(LogLevel.Error, nameof(Main),
                    "Return with error code {0}, CalculatedFileHash={1}, ProvidedFileHash={2}",
                    Environment.ExitCode, calculatedManifestHash, manifestHash);
                return;
            }

            // Load runs only after the hash matched; a false result ends with code 276 and leaves
            // the manifest on disk.
            if (!Packages.Instance.Load(manifestFilePath))
            {
                Environment.ExitCode = 276;
                LogFile.Write(LogLevel.Error, nameof(Main), "Return with error code {0}, Failed to load manifest file {1}",
                    Environment.ExitCode, manifestFilePath);
                return;
            }

            try
            {
                // Deletion happens only after a successful load, and any failure to delete is
                // swallowed so startup continues.
                if (!string.IsNullOrEmpty(manifestFilePath) && File.Exists(manifestFilePath))
                {
                    File.Delete(manifestFilePath);
                }

            }
            catch { }

            LogFile.Write(LogLevel.Info, nameof(Main), "Creating pipe with name {0}", serviceName);
            try
            {
                // The endpoint added below is relative to this base address, so its full address
                // is the base followed by InstallService.
                using (ServiceHost serviceHost = new ServiceHost(typeof(App.V1.InstallSvc),
                    new Uri("net.pipe://localhost/" + serviceName + "/")))
                {
                    //Use named pipe as we don't want to expose this endpoint on the network
                    NetNamedPipeBinding netNamedPipeBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.Transport);
                    // One connection at a time; the unlimited send and receive timeouts keep a
                    // long operation on the pipe from being cut off by the binding.
                    netNamedPipeBinding.MaxConnections = 1;
                    netNamedPipeBinding.OpenTimeout = TimeSpan.FromMinutes(10);
                    netNamedPipeBinding.CloseTimeout = TimeSpan.FromMinutes(10);

                    netNamedPipeBinding.SendTimeout = TimeSpan.MaxValue;
                    netNamedPipeBinding.ReceiveTimeout = TimeSpan.MaxValue;

                    LogFile.Write(LogLevel.Info, nameof(Main), "AddServiceEndpoint pipe with name {0}", "InstallService");
                    serviceHost.AddServiceEndpoint(typeof(IInstallSvc), netNamedPipeBinding, "InstallService");

                    try
                    {
                        serviceHost.Opened += delegate
                        {
                        };

                        serviceHost.OpenTimeout = TimeSpan.FromMinutes(10);
                        serviceHost.CloseTimeout = TimeSpan.FromMinutes(10);

                        LogFile.Write(LogLevel.Info, nameof(Main), "serviceHost Open Started");

                        // A failure to open is only logged; Main still looks up the client and
                        // waits instead of returning.
                        serviceHost.Open();
                        LogFile.Write(LogLevel.Info, nameof(Main), "serviceHost Open SUCCESS");
                    }
                    catch (Exception ex)
                    {
                        LogFile.Write(LogLevel.Error, nameof(Main), "Failed to created service host {0}", ex);
                    }
                    LogFile.Write(LogLevel.Info, nameof(Main), "Try to get client process id");

                    // If the id cannot be converted or no such process exists, the exception goes
                    // to the outer catch, skipping the wait loop and the explicit Close.
                    var proc = System.Diagnostics.Process.GetProcessById(Convert.ToInt32(ServerStream.GetServerStream(serviceName).GetClientId()));

                    LogFile.Write(LogLevel.Info, nameof(Main), "Obtained Client Process ID {0}", proc.Id);

                    LogFile.Write(LogLevel.Info, nameof(Main), "Starting waiting connection in loop");

                    // Polls every 250 ms, so the host stays open no longer than its client process
                    // runs.
                    while (!App.V1.InstallSvc.s_isServiceStopped && !proc.HasExited)
                    {
                        Thread.Sleep(250);
                    }

                    try
                    {
                        LogFile.Write(LogLevel.Info, nameof(Main), "Closing service host");
                        // Close has its own try so a failure is logged and the using block still
                        // disposes the host.
                        serviceHost.Close();
                        LogFile.Write(LogLevel.Info, nameof(Main), "Closed service host");
                    }
                    catch (Exception ex)
                    {
                        LogFile.Write(LogLevel.Info, nameof(Main), "Failed to close service host {0}", ex);
                    }

                }
            }
            catch (Exception ex)
            {
                // None of the pipe-host failures set Environment.ExitCode, so these paths end with
                // code 0 unless something else changed it.
                LogFile.Write(LogLevel.Info, nameof(Main), "Failed to create pipe service host {0}", ex);
            }
        }
    }
}
