using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Bentley.AppInstall.Helper;
using Bentley.AppInstall.Helper.V1;
using Microsoft.Win32;

namespace Bentley.AppInstall
    {
    /// <summary>
    /// Various states of pending reboot
    /// </summary>
    public enum PendingRebootType : int
        {
            /// <summary>
            /// Returned if there is no pending reboot or pending reboot could not be determined.
            /// </summary>
            NONE                        = 0,
            /// <summary>
            /// Windows Update has requested a reboot
            /// </summary>
            WINDOWS_UPDATE              = 1,
            /// <summary>
            /// One of the file changes requires a reboot.
            /// </summary>
            FILE_RENAME                 = 2,
            /// <summary>
            /// One of the runonce program installers requires a reboot.
            /// </summary>
            RUNONCE                     = 3,
            /// <summary>
            /// One of the drivers or services requires to be restarted.
            /// </summary>
            COMPONENT_SERVICE_FLAGSET   = 4,
            /// <summary>
            /// Windows Update Flag is set
            /// </summary>
            WINDOWS_UPDATE_FLAGSET = 5,
            /// <summary>
            /// The name the update client gives NONE.
            /// </summary>
            None = NONE
        }

    /// <summary>
    /// AppInstall Session allows installation of packages using bai manifest files.
    /// </summary>
    public class AppInstall
        {
        /// <summary>
        /// The pipe name is a braced GUID, fresh per instance, and doubles as the WCF endpoint path
        /// so separate instances never share a pipe.
        /// </summary>
        private string m_sessionPipeName = Guid.NewGuid().ToString("B");
        /// <summary>
        /// Created lazily by Session; the check there has no locking, so first use from two threads
        /// at once can build two instances.
        /// </summary>
        private static AppInstall m_session = null;
        private ProgressCallBack m_progressCallBack = new ProgressCallBack();
        private static readonly string BenteyAppInstallExeFileName = "Bentley.AppInstall.App.exe";
        private Bentley.AppInstall.Helper.AppInstallManifest m_appInstallManifest = new Bentley.AppInstall.Helper.AppInstallManifest();

        private Process m_svcProcess;
        private Bentley.AppInstall.Helper.V1.AppInstallSettings m_appInstallSettings;
        private Bentley.AppInstall.Helper.V1.InstallSvcProxy m_installSvcProxy;
        private ClientStream m_clientStream;

        /// <summary>
        /// Event raised to notify the AppInstall process messages
        /// </summary>
        public event EventHandler<InstallAppMessageArgs> InstallAppMessage;
        /// <summary>
        /// Event raised to notify the initialize messages
        /// </summary>
        public event EventHandler<InstallInitializeArgs> InstallInitialize
            {
            // The install events forward to the callback object handed to WCF, so handlers attach
            // directly to the object the service calls.
            add
                {
                m_progressCallBack.InstallInitialize += value;
                }
            remove
                {
                m_progressCallBack.InstallInitialize -= value;
                }
            }

        /// <summary>
        /// Event raised to start the install messages
        /// </summary>
        public event EventHandler<InstallBeginArgs> InstallBegin
            {
            add
                {
                m_progressCallBack.InstallBegin += value;
                }
            remove
                {
                m_progressCallBack.InstallBegin -= value;
                }
            }

        /// <summary>
        /// Event raised to notify the install progress messages
        /// </summary>
        public event EventHandler<InstallProgressArgs> InstallProgress
            {
            add
                {
                m_progressCallBack.InstallProgress += value;
                }
            remove
                {
                m_progressCallBack.InstallProgress -= value;
                }
            }
        /// <summary>
        /// Event raised to notify the install complete messages
        /// </summary>
        public event EventHandler<InstallCompleteArgs> InstallComplete
            {
            add
                {
                m_progressCallBack.InstallComplete += value;
                }
            remove
                {
                m_progressCallBack.InstallComplete -= value;
                }
            }

        /// <summary>
        /// Event raised to provide the more detailed installation messages
        /// </summary>
        public event EventHandler<InstallMessageArgs> InstallMessage
            {
            add
                {
                m_progressCallBack.InstallMessage += value;
                }
            remove
                {
                m_progressCallBack.InstallMessage -= value;
                }
            }

        /// <summary>
        /// Every message is prefixed with "AppInstall: "; errorCode defaults to 0 for plain status
        /// lines and raising is skipped when there are no subscribers.
        /// </summary>
        private void SendInstallAppMessage(string message, int errorCode = 0)
            {
            if (InstallAppMessage != null)
                InstallAppMessage(this, new InstallAppMessageArgs(string.Format("AppInstall: {0}", message), errorCode));
            }

        /// <summary>
        /// Default AppInstall singleton instance for installing packages with bai manifest files
        /// </summary>
        /// <remarks>
        /// AddInstall packages should be invoked on default AppInstall singleton instance and should not be called on multi session instances
        /// </remarks>
        public static AppInstall Session
            {
            // Built on first access and kept for the life of the process.
            get
                {
                if (m_session == null)
                    m_session = new AppInstall();
                return m_session;
                }
            }

        /// <summary>
        /// Returns the Error Message on Start
        /// </summary>
        public string ErrorMessage
            {
            get; internal set;
            }

        /// <summary>
        /// Adds a package for installation.
        /// </summary>
        /// <param name="packageId">The unique id identifying the package. The installer service will pass back this id while notifying events.</param>
        /// <param name="filePath">Exe/MSI package file path</param>
        /// <param name="commandLineArgs">Specify the command line arguments that you would use for a package if you were going to install the package from a command prompt</param>
        /// <param name="fileHash">If specified, it will check the file hash before installing the package.</param>
        /// <param name="logFilePath">If specified, and the package is an msi, it will enable logging for the package in the specified file path</param>
        /// <param name="logArgs">If specified, it will use these arguments in addition to the command line args</param>
        /// <returns>Status</returns>
        public bool AddInstallPackage(string packageId, string filePath, string commandLineArgs, string fileHash, string logFilePath, string logArgs)
            {
            // Only records the package in the in-memory manifest; nothing reaches the installer
            // until Start writes the manifest and launches the process.
            SendInstallAppMessage(string.Format("Scheduling package PackageId={0}, FilePath={1}", packageId, filePath));
            return m_appInstallManifest.Add(packageId, filePath, commandLineArgs, fileHash, logFilePath, logArgs);
            }

        /// <summary>
        /// Writes the manifest as XML to a fresh GUID-named .bai file in the temp folder and
        /// returns only the file name, because the installer receives the name and Start looks the
        /// file up in the temp folder again to hash it. Returns an empty string on any failure.
        /// </summary>
        private string SaveManifestFile()
            {
            string manifestFileName = Guid.NewGuid().ToString() + ".bai";
            string mainifestFilePath = Path.Combine(Path.GetTempPath(), manifestFileName);

            try
                {
                using (var textWriter = new StreamWriter(mainifestFilePath))
                    {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof (AppInstallManifest));
                    serializer.Serialize(textWriter, m_appInstallManifest);
                    }
                SendInstallAppMessage(string.Format("Successfully created manifest file {0}", mainifestFilePath));
                return manifestFileName;
                }
            catch(Exception e)
                {
                SendInstallAppMessage(string.Format("Failed to create manifest file {0}, Error={1}", mainifestFilePath, e.ToString()));
                return string.Empty;
                }
            }

        /// <summary>
        /// True when the path is a reparse point, such as a symbolic link or junction.
        /// </summary>
        private bool IsSymbolic(string path)
            {
            FileInfo pathInfo = new FileInfo(path);
            return pathInfo.Attributes.HasFlag(FileAttributes.ReparsePoint);
            }

        private string m_tempAppInstallExeFilePath;
        /// <summary>
        /// Copies the installer exe and its listed DLLs into a fixed temp subfolder, overwriting
        /// older copies. Returns the copied exe path, or null if any copy fails; the folder path is
        /// still recorded so Close can delete a partial copy.
        /// </summary>
        private string CopyAppInstall(string exeDir)
            {
            try
                {
                string tempAppInstallDir = Path.Combine(Path.GetTempPath(), "Bentley.AppInstall");
                if (!Directory.Exists(tempAppInstallDir))
                    Directory.CreateDirectory(tempAppInstallDir);
                m_tempAppInstallExeFilePath = tempAppInstallDir;
                string[] fileNames = { BenteyAppInstallExeFileName, "AppInstallNative.dll", "Bentley.AppInstall.Helper.dll", "Bentley.QueryWindowsInstaller.dll", "Newtonsoft.Json.dll" };
                foreach(var fileName in fileNames)
                    {
                    var fileFrom = Path.Combine(exeDir, fileName);
                    var fileTo = Path.Combine(tempAppInstallDir, fileName);
                    File.Copy(fileFrom,fileTo, true);
                    }
                return Path.Combine(m_tempAppInstallExeFilePath, BenteyAppInstallExeFileName);
                }
            catch
                {
                return null;
                }
            }

        /// <summary>
        /// Deletes the temp copy made by CopyAppInstall; delete failures are ignored so Close can
        /// finish.
        /// </summary>
        private void CleanTempFolder()
            {
            if (!string.IsNullOrEmpty(m_tempAppInstallExeFilePath) && Directory.Exists(m_tempAppInstallExeFilePath))
                {
                try
                    {
                    Directory.Delete(m_tempAppInstallExeFilePath, true);
                    }
                catch { }
                }
            }

        /// <summary>
        /// Sets the AppInstall settings
        /// </summary>
        /// <param name="settings">Settings object</param>
        public void SetAppInstallSettings(Bentley.AppInstall.Helper.V1.AppInstallSettings settings)
            {
            m_appInstallSettings = settings;
            }

        /// <summary>
        /// Starts the installation of packages added to manifest file. Returns immediately.
        /// </summary>
        /// <param name="startAsAdmin">It starts Bentley.AppInstall.App.exe with admin rights if true, otherwise normal rights</param>
        /// <returns>HResult Status Code from the invocation of Bentley.AppInstall</returns>
        public int Start(bool startAsAdmin = false)
            {
            // A process that already exited is dropped so the block below launches a new one
            // instead of reporting the stale instance.
            if (m_svcProcess != null && m_svcProcess.HasExited == true)
                {
                m_svcProcess.Dispose();
                m_svcProcess = null;
                }
            // Save the Manifest
            string manifestFile = SaveManifestFile();
            // 2 is returned both when the manifest cannot be written and when the installer exe is
            // missing.
            if (string.IsNullOrEmpty(manifestFile))
                {
                return 2;
                }

            // A running process is reused; the new manifest was still saved, but it is not handed
            // to that process here.
            if (m_svcProcess == null)
                {
                try
                    {
                    string modPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                    var path = Directory.GetParent(modPath).FullName;

                    var installAppExeFilePath = Path.Combine(path, BenteyAppInstallExeFileName);
                    if (!File.Exists(installAppExeFilePath))
                        {
                        return 2;
                        }

                    // When the exe is a link, the files are run from a temp copy. If copying
                    // fails, the linked path is used as is.
                    if (IsSymbolic(installAppExeFilePath))
                        {
                        // Copy Bentley.AppInstall.App.exe, and all its dependent DLLs into Temp folder
                        string tempInstallPath = CopyAppInstall(path);
                        if (!string.IsNullOrEmpty(tempInstallPath))
                            {
                            installAppExeFilePath = tempInstallPath;
                            }
                        }

                    m_svcProcess = new Process();
                    m_svcProcess.StartInfo.FileName = installAppExeFilePath;
                    // The working directory stays the assembly folder even when the exe runs from
                    // the temp copy.
                    m_svcProcess.StartInfo.WorkingDirectory = path;
                    // Shell execute is needed for the runas verb below to raise elevation.
                    m_svcProcess.StartInfo.UseShellExecute = true;
                    // Arguments are the pipe name, the manifest file name and the manifest's hash,
                    // so the installer can find the file in the temp folder and verify its
                    // contents.
                    m_svcProcess.StartInfo.Arguments = string.Format("{0} {1} {2}", m_sessionPipeName, manifestFile, Bentley.AppInstall.Helper.Util.GetFileHash(Path.Combine(Path.GetTempPath(), manifestFile)));
                    SendInstallAppMessage(string.Format("Starting AppInstall with {0} {1}", m_svcProcess.StartInfo.FileName, m_svcProcess.StartInfo.Arguments));

                    if (startAsAdmin)
                        {
                        m_svcProcess.StartInfo.Verb = "runas";
                        }
                    m_svcProcess.Start();

                    // Connecting blocks until the installer creates the pipe. Retry.Do makes up to
                    // 6 attempts of up to 10 s each with 1 s between them, about 66 s at most.
                    m_clientStream = new ClientStream(m_sessionPipeName);

                    // Proxy
                    InstanceContext instanceContext = new InstanceContext(m_progressCallBack);
                    // Transport security; open and close may take 10 minutes, and receive and send
                    // never time out, so long installs do not drop the channel.
                    NetNamedPipeBinding netNamedPipeBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.Transport);
                    netNamedPipeBinding.CloseTimeout = TimeSpan.FromMinutes(10);
                    netNamedPipeBinding.OpenTimeout = TimeSpan.FromMinutes(10);
                    netNamedPipeBinding.ReceiveTimeout = TimeSpan.MaxValue;
                    netNamedPipeBinding.SendTimeout = TimeSpan.MaxValue;

                    m_installSvcProxy = new InstallSvcProxy(instanceContext, string.Format("net.pipe://localhost/{0}/InstallService", m_sessionPipeName), netNamedPipeBinding);
                    m_installSvcProxy.Open();
                    // Settings are pushed right after the channel opens; if SetAppInstallSettings
                    // was never called, this sends null.
                    m_installSvcProxy.AppInstallSettings(this.m_appInstallSettings);
                    }
                catch (Win32Exception e)
                    {
                    // A Win32Exception, for example when the elevation prompt is declined, is
                    // reported and rethrown to the caller; every other exception becomes an
                    // HResult return.
                    SendInstallAppMessage(string.Format("Failed to start AppInstall with error {0}", e.ToString()), e.ErrorCode);

                    if (m_svcProcess != null)
                        {
                        m_svcProcess.Dispose();
                        m_svcProcess = null;
                        }
                    throw e;
                    }
                catch(Exception e)
                    {
                    SendInstallAppMessage(string.Format("Failed to start AppInstall with error {0}", e.ToString()), (int)-1);

                    if (m_svcProcess != null)
                        {
                        m_svcProcess.Dispose();
                        m_svcProcess = null;
                        }

                    this.ErrorMessage = e.Message;

                    // The pipe stream and proxy, if already created, are left in place for Close
                    // to release.
                    return e.HResult;
                    }
                }
            else
                {
                if (m_svcProcess.HasExited == true)
                    {
                    this.ErrorMessage = "The installation instance has already exited";
                    return (int)-1;
                    }
                }

            return 0;
            }

        /// <summary>
        /// Checks if the the AppInstall instance is running
        /// </summary>
        public bool IsInstallAppRunning
            {
            get
                {
                if (m_svcProcess == null)
                    return false;

                if (m_svcProcess.HasExited)
                    return false;

                return true;
                }
            }

        /// <summary>
        /// Closes the AppInstall instance and cleans up any resources. Always call this when you are done with AppInstall instance.
        /// </summary>
        public void Close()
            {
            // Order matters for callers only in that every resource is released and nulled, so
            // Start can build a new process afterwards.
            SendInstallAppMessage(string.Format("Closing AppInstallApp"));

            if (m_svcProcess != null)
                {
                // Disposing releases the Process handle only; it does not end the installer
                // process.
                m_svcProcess.Dispose();
                m_svcProcess = null;
                }

            if (m_clientStream != null)
                {
                m_clientStream.Dispose();
                m_clientStream = null;
                }

            if (m_installSvcProxy != null)
                {
                // Stop is sent to the service before the channel closes.
                m_installSvcProxy.Stop();
                m_installSvcProxy.Close();
                m_installSvcProxy = null;
                }

            CleanTempFolder();
            }

        /// <summary>
        /// Schedules Automatic updates for installation. 
        /// </summary>
        public void Install(string packageId)
            {
            SendInstallAppMessage(string.Format("Scheduled package for installation PackageId={0}", packageId));
            // Throws a NullReferenceException if Start has not built the proxy.
            m_installSvcProxy.ExecuteInstall(packageId);
            }

        /// <summary>
        /// Checks if system requires a pending reboot to continue installing packages
        /// </summary>
        public static PendingRebootType IsPendingSystemReboot()
            {
            // Checks run in order and the first hit wins. RUNONCE is never returned, because
            // IsPendingRunOnce is not called.
            if (IsWindowsUpdatePendingReboot())
                {
                return PendingRebootType.WINDOWS_UPDATE;
                }
            else if (IsPendingFileRename())
                {
                return PendingRebootType.FILE_RENAME;
                }
            else if (IsComponentBasedServiceFlagSet())
                {
                return PendingRebootType.COMPONENT_SERVICE_FLAGSET;
                }
            else if (IsWindowsAutoUpdatePendingReboot())
                {
                return PendingRebootType.WINDOWS_UPDATE_FLAGSET;
                }

            return PendingRebootType.NONE;
            }
        [DllImport("AppInstallNative.dll")]
        internal static extern long PauseAutomaticUpdates();

        [DllImport("AppInstallNative.dll")]
        internal static extern long ResumeAutomaticUpdates();

        [DllImport("AppInstallNative.dll")]
        internal static extern int IsAutomaticUpdateRequireRestart();

        // Note that this doesn't check if Windows Update is actually running
        private static bool IsWindowsUpdatePendingReboot()
            {
            // Any failure, including AppInstallNative.dll not loading, counts as no pending
            // restart.
            try
                {
                //We invoke the AppInstallNative.lib to query the status of the win update reboot
                var needRestart = IsAutomaticUpdateRequireRestart();
                if (needRestart == 0) return false;
                else return true;
                }
            catch
                {
                return false;
                }
            }

        /// <summary>
        /// Checks a subkey named PendingFileRenameOperations first, then a value of that name under
        /// Session Manager. A missing key throws inside the try and counts as not pending.
        /// </summary>
        private static bool IsPendingFileRename()
            {
            bool pending = false;
            try
                {
                RegistryKey session = null;
                session = Registry.LocalMachine;
                session = session.OpenSubKey(@"System\CurrentControlSet\Control\Session Manager\PendingFileRenameOperations");
                var values = session.GetValueNames();
                values = session.GetValueNames();
                if (values.Length != 0)
                    pending = true;
                }
            catch { }

            if (pending) return pending;

            try
                {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Control\Session Manager");
                if (key.ValueExists("PendingFileRenameOperations"))
                    {

                    // The value is read as a string array; any other type throws a cast error,
                    // which is swallowed and leaves the result false.
                    var values = (string[])key.GetValue("PendingFileRenameOperations", null, RegistryValueOptions.None);
                    if (values != null && values.Length > 0)
                        pending = true;
                    }
                }
            catch (Exception)
                {
                }

            return pending;
            }

        /// <summary>
        /// True if either the machine or the current user RunOnce key holds any value; a missing
        /// key counts as none.
        /// </summary>
        private static bool IsPendingRunOnce()
            {
            bool pending = false;
            try
                {
                RegistryKey runOnceOrig = null;
                runOnceOrig = Registry.LocalMachine;
                runOnceOrig = runOnceOrig.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce");
                var valuesOrig = runOnceOrig.GetValueNames();
                if (valuesOrig.Length != 0)
                    pending = true;
                }
            catch { }

            if (pending) return pending;

            try
                {
                RegistryKey runOnce = null;
                runOnce = Registry.CurrentUser;
                runOnce = runOnce.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce");
                var values = runOnce.GetValueNames();
                values = runOnce.GetValueNames();
                if (values.Length != 0)
                    pending = true;
                }
            catch { }
            return pending;
            }

        /// <summary>
        /// True when a RebootPending subkey exists; a missing parent key is swallowed as false.
        /// </summary>
        private static bool IsComponentBasedServiceFlagSet()
            {
            try
                {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Component Based Servicing");
                if (key.SubKeyExists("RebootPending"))
                    {
                    return true;
                    }
                }
            catch (Exception)
                {
                }
            return false;
            }

        /// <summary>
        /// True when a RebootRequired subkey exists under the Auto Update key; a missing parent key
        /// gives false.
        /// </summary>
        private static bool IsWindowsAutoUpdatePendingReboot()
            {
            try
                {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update");
                if (key.SubKeyExists("RebootRequired"))
                    {
                    return true;
                    }
                }
            catch (Exception)
                {
                }
            return false;
            }

        /// <summary>
        /// Pauses the Automatic updates of windows
        /// </summary>
        public static long PauseAutomaticUpdateService()
            {
            // Passes the native result through unchanged.
            return PauseAutomaticUpdates();
            }

        /// <summary>
        /// Resumes the Automatic updates of windows
        /// </summary>
        public static long ResumeAutomaticUpdateService()
            {
            return ResumeAutomaticUpdates();
            }
        }

    /// <summary>
    /// Represents the client side named pipe stream where server writes progress for a package installation
    /// </summary>
    internal class ClientStream : IDisposable
        {
        private NamedPipeClientStream m_clientStream;

        /// <summary>
        /// Opens a read-only client end of the session pipe and blocks until it connects or retries
        /// run out, then rethrows the first failure.
        /// </summary>
        internal ClientStream(string pipeName)
            {
            m_clientStream = new NamedPipeClientStream(".", pipeName, PipeDirection.In);
            Retry.Do(()=>
                {
                m_clientStream.Connect(10 * 1000);
                return (int)0;
                }, TimeSpan.FromSeconds(1), 5);
            }

        /// <summary>
        /// Dispose the resources
        /// </summary>
        public void Dispose()
            {
            try
                {
                m_clientStream.Dispose();
                }
            catch { }
            }
        }

    /// <summary>
    /// Helper for registry operations
    /// </summary>
    public static class RegistryExtensions
        {
        /// <summary>
        /// Does a sub key exist ?
        /// </summary>
        public static bool SubKeyExists(this RegistryKey regKey, string subKeyName)
            {
            // Subkey names compare case-insensitively, as registry names do.
            if (regKey.SubKeyCount > 0)
                {
                foreach (var subKey in regKey.GetSubKeyNames())
                    {
                    if (String.Compare(subKey, subKeyName, true) == 0)
                        return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Does a value exist ?
        /// </summary>
        public static bool ValueExists(this RegistryKey regKey, string valueName)
            {
            // Value names compare case-insensitively; this can only report names, not whether the
            // value is readable.
            if (regKey.ValueCount > 0)
                {
                foreach (var value in regKey.GetValueNames())
                    {
                    if (String.Compare(value, valueName, true) == 0)
                        return true;
                    }
                }
            return false;
            }
        }

    /// <summary>
    /// Class to simulate retry logic
    /// </summary>
    public static class Retry
        {
        /// <summary>
        /// Action to retry
        /// </summary>
        /// <param name="action">Action to retry</param>
        /// <param name="retryInterval">Time to retry the action on failure</param>
        /// <param name="retryCount">Number of times to retry the action</param>
        /// <returns>Result of the action</returns>
        public static T Do<T>(Func<T> action, TimeSpan retryInterval, int retryCount)
            {
            // Runs the action at most retryCount + 1 times, sleeping retryInterval after every
            // failure, the last one included. On total failure the first exception is rethrown;
            // retryCount 0 means one attempt.
            var exceptions = new List<Exception>();

            for (int retry = 0; retry <= retryCount; retry++)
                {
                try
                    {
                    var result = action();
                    return result;
                    }
                catch (Exception ex)
                    {
                    exceptions.Add(ex);
                    System.Threading.Thread.Sleep(retryInterval);
                    }
                }
            // Rethrowing with throw resets the exception's stack trace to this line.
            throw exceptions[0];
            }
        }
    }
