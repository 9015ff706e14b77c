/*
 * Installs one package file, chosen by its extension: .msi goes through Windows Installer after a
 * version check, .msp is applied as a patch, .exe is started as a process, and anything else
 * returns -1. Before dispatching, InstallProduct pauses automatic updates through the native
 * library and waits for the Windows Installer mutex. Status text and progress leave only through
 * the static MessageEvent and ProgressEvent. The progress state is a set of static fields shared
 * by all calls, so it tracks one MSI operation at a time, and ResetProgress runs before each
 * install or repair.
 */
using Bentley.AppInstall.Helper.V1;
using Bentley.QueryWindowsInstaller;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;

using System.Runtime.InteropServices;

namespace Bentley.AppInstall.App
{
    internal static class InstallPackage
    {
        #region Member Variables

        /// <summary>
        /// Set by InstallMsiProduct and used as the package id for progress and for messages from
        /// the MSI helpers; the other paths leave it unchanged.
        /// </summary>
        private static string s_packageId;
        private static int s_pos; // Zero based position of progress bar
        private static int s_total; // Maximum value for position
        private static bool s_forwards; // True if progress is going [s_pos,s_total]
        /// <summary>
        /// Written only by ParseProgress for action-info messages and cleared by ResetProgress.
        /// </summary>
        private static int s_actionMove; // Num ticks in action 
        #endregion

        #region AUTO UPDATES

        /// <summary>
        /// Temporarily pauses Windows Automatic Updates
        /// </summary>
        [DllImport("AppInstallNative.dll")]
        internal static extern Int64 PauseAutomaticUpdates();

        /// <summary>
        /// Resumes already paused Windows Automatic Updates
        /// </summary>
        [DllImport("AppInstallNative.dll")]
        internal static extern Int64 ResumeAutomaticUpdates();

        #endregion

        #region MSI Installation API
        /// <summary>
        /// Forward to WindowsInstaller and return its code as an unsigned value, which callers turn
        /// into an int with Convert.ToInt32.
        /// </summary>
        internal static UInt32 MsiInstallProduct(string packagePath, string commandLine) => WindowsInstaller.MsiInstallProduct(packagePath, commandLine);

        internal static UInt32 MsiApplyPatch(string szPatchPackage, string szInstallPackage, int eInstallType, string szCommandLine) => WindowsInstaller.MsiApplyPatch(szPatchPackage, szInstallPackage, eInstallType, szCommandLine);
        #endregion

        #region Message Events

        internal static event EventHandler<ProgressArgs> ProgressEvent;

        internal static event EventHandler<MessageArgs> MessageEvent;

        /// <summary>
        /// Raised with a null sender because the class is static; with no subscriber nothing
        /// happens.
        /// </summary>
        internal static void OnProgress(ProgressArgs progress)
        {
            if (ProgressEvent != null)
            {
                ProgressEvent(null, progress);
            }
        }


        internal static void OnMessage(MessageArgs args)
        {
            if (MessageEvent != null)
            {
                MessageEvent(null, args);
            }
        }


        /// <summary>
        /// Determine package type by extension type (MSI, EXE, MSP)
        /// </summary>
        private static PackageType GetPackageType(string filePath)
        {
            // The suffix test ignores case, so setup.MSI counts as Msi; a null path throws here.
            if (filePath.EndsWith(".msi", StringComparison.InvariantCultureIgnoreCase))
            {
                return PackageType.Msi;
            }
            else if (filePath.EndsWith(".exe", StringComparison.InvariantCultureIgnoreCase))
            {
                return PackageType.Exe;
            }
            else if (filePath.EndsWith(".msp", StringComparison.InvariantCultureIgnoreCase))
            {
                return PackageType.Msp;
            }

            return PackageType.Unknown;
        }
        #endregion

        #region Package Installation Methods
        /// <summary>
        /// Returns the installer's result code, 0 for a skipped MSI or a self-update that is not
        /// waited for, or -1 when the package cannot be handled.
        /// </summary>
        internal static Int32 InstallProduct(string packageId, string filePath, string args, string formattedLogParameter, string logFile, bool selfUpdate = false)
        {
            // Pause Automatic Updates during installation
            WindowsAutoUpdates();

            // Blocks up to five minutes while another Windows Installer session holds the mutex,
            // then continues either way.
            EnsureMsiMutexAvailable(TimeSpan.FromMinutes(5));


            PackageType type = GetPackageType(filePath);

            switch (type)
            {
                case PackageType.Msi:
                    OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "Using MSI installer type"));
                    return InstallMsiProduct(packageId, filePath, args, logFile);

                case PackageType.Msp:
                    OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "Using MSP installer type"));
                    return InstallMspProduct(packageId, filePath, args, logFile);

                case PackageType.Exe:

                    // Only EXE packages get the log file on their command line:
                    // formattedLogParameter is a format string whose {0} receives logFile, so
                    // "/log {0}" with "setup.log" appends " /log setup.log". MSI and MSP pass
                    // logFile to SilentInstallUI instead.
                    if (!string.IsNullOrEmpty(formattedLogParameter) && !string.IsNullOrEmpty(logFile))
                    {
                        if (args == null)
                        {
                            args = string.Empty;
                        }

                        args += " " + string.Format(formattedLogParameter, logFile);
                    }

                    OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "Using EXE installer type"));
                    return InstallExeProduct(packageId, filePath, args, selfUpdate);

                default:
                    OnMessage(new MessageArgs(packageId, MessageLevel.Error, -1, "Cannot identify package type"));
                    // An unrecognised extension resumes automatic updates before returning -1.
                    WindowsAutoUpdates(false);
                    return -1;
            }
        }

        internal static Int32 InstallExeProduct(string packageId, string filePath, string args, bool selfUpdate)
        {
            OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "Starting the execution of file " + filePath));

            using (var pi = new Process())
            {
                pi.StartInfo.FileName = filePath;
                if (args != null)
                {
                    pi.StartInfo.Arguments = args;

                    OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "File Arguments " + filePath + " " + pi.StartInfo.Arguments));
                }

                pi.StartInfo.UseShellExecute = true;

                pi.Start();
                OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "Start and Wait for exit " + filePath + " " + pi.StartInfo.Arguments));

                // A self-update returns 0 right after Start; disposing the Process object at the
                // end of the using block does not stop the launched installer.
                if (!selfUpdate)
                {
                    OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "Not a SelfUpdate, wait for exit " + filePath + " " + pi.StartInfo.Arguments));
                    pi.WaitForExit();
                }
                else
                {
                    OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "SelfUpdate, do not wait for exit " + filePath + " " + pi.StartInfo.Arguments));
                    return 0;
                }

                OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, string.Format("Start and Wait for exit {0} {1}", filePath, pi.ExitCode)));

                // After WaitForExit the process has exited, so this returns the installer's own
                // exit code.
                if (pi.HasExited)
                {
                    return pi.ExitCode;
                }

                return 0;
            }
        }

        internal static int InstallMspProduct(string packageId, string filePath, string args, string logFile)
        {
            // No progress handler is given for patches, so ProgressEvent is not raised on this
            // path.
            using (new SilentInstallUI(null, logFile))
            {
                OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "Starting the execution of file " + filePath));

                // Here the fixed properties come first and the caller's arguments after them, the
                // reverse of the MSI path.
                string commandLineParametes = "MSIFASTINSTALL=7 REBOOT=ReallySuppress" + (args == null ? string.Empty : (" " + args));

                OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "Starting the execution of file " + filePath + " " + commandLineParametes));

                // No target package and install type 0 are passed; Convert.ToInt32 throws
                // OverflowException for a code above Int32.MaxValue.
                return Convert.ToInt32(MsiApplyPatch(filePath, null, 0, commandLineParametes));
            }
        }

        internal static int InstallMsiProduct(string packageId, string filePath, string args, string logFile)
        {
            s_packageId = packageId;

            string productCode = null;
            string upgradeCode = null;
            uint languageCode = 0;
            string productVersion = null;

            // The database is opened read-only and closed before any installer call; only these
            // four values are kept.
            using (var msiDb = new MsiDatabase(filePath, MsiDatbaseMode.MSIDBOPENREADONLY))
            {
                productCode = msiDb.GetProductCode();
                upgradeCode = msiDb.GetUpgradeCode();
                languageCode = msiDb.GetLanguage();
                productVersion = msiDb.ProductVersion();
            }

            // Both codes are needed by the checks below; a missing one returns -1 without
            // installing.
            if (string.IsNullOrEmpty(productCode) || string.IsNullOrEmpty(upgradeCode))
            {
                OnMessage(new MessageArgs(packageId, MessageLevel.Error, -1, "ProductCode\\UpgradeCode not found for file " + filePath));
                return -1;
            }

            Version version = null;

            try
            {
                // A null or malformed version string throws here; the failure is reported and
                // version stays null, which leads to the -1 return below.
                version = new Version(productVersion);
            }
            catch (Exception ex)
            {
                OnMessage(new MessageArgs(packageId, MessageLevel.Error, -1, string.Format("Product Version not found for file {0}. Exception {1}", filePath, ex)));
            }

            if (version == null)
            {
                OnMessage(new MessageArgs(packageId, MessageLevel.Error, -1, string.Format("Product Version not found for file {0}", filePath)));
                return -1;
            }

            OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, string.Format("Checking for ProductCode={0}, Version={1}", productCode, version)));

            // Not installed gives Install, an older installed version gives Reinstall, the same or
            // a newer one gives Skip. For example, installed 2.0.1 against package 2.1.0 is
            // LowerVersion, so the package goes through ReinstallMsi.
            ProductRelation relation = CheckProductCode(productCode, version);

            ProductInstallMode installMode = ProductInstallMode.Install;

            if (relation == ProductRelation.None)
            {
                installMode = ProductInstallMode.Install;
            }
            else if (relation == ProductRelation.LowerVersion)
            {
                installMode = ProductInstallMode.Reinstall;
            }
            else if (relation == ProductRelation.SameVersion || relation == ProductRelation.HigherVersion)
            {
                installMode = ProductInstallMode.Skip;
            }

            OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, string.Format("ProductCode check result in InstallMode={0}", installMode)));

            if (installMode == ProductInstallMode.Skip)
            {
                return 0;
            }

            if (installMode == ProductInstallMode.Install)
            {
                OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, string.Format("Checking for UpgradeCode={0}, Version={1}", upgradeCode, version)));
                // Only a fresh install checks related products: an installed product with the same
                // upgrade code and language at the same or a higher version turns it into a skip,
                // while an older one leaves Install.
                ProductRelation upgradeCodeRelation = CheckUpgradeCode(upgradeCode, version, languageCode);

                if (upgradeCodeRelation == ProductRelation.HigherVersion || upgradeCodeRelation == ProductRelation.SameVersion)
                {
                    installMode = ProductInstallMode.Skip;
                }
            }

            OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, string.Format("UpgradeCode check result in InstallMode={0}", installMode)));

            if (installMode == ProductInstallMode.Skip)
            {
                return 0;
            }

            // The fixed properties go after the caller's arguments, so with null args the string
            // starts with a space.
            string commandLineParametes = args == null ? string.Empty : args;
            commandLineParametes += " MSIFASTINSTALL=7 REBOOT=ReallySuppress";

            if (installMode == ProductInstallMode.Install)
            {
                return Convert.ToInt32(InstallMsi(filePath, commandLineParametes, logFile));
            }
            else if (installMode == ProductInstallMode.Reinstall)
            {
                return Convert.ToInt32(ReinstallMsi(filePath, commandLineParametes, logFile));
            }

            return 0;
        }
        #endregion

        #region MSI Installation Logic

        /// <summary>
        /// Fills data from the numbered fields of a progress message, at field number minus one;
        /// "1: 0 2: 1000 3: 0 4: 0 " gives {0, 1000, 0, 0} and missing fields stay 0. A field
        /// counts only when a space follows its value, and a field number of 0 or above 4 throws
        /// IndexOutOfRangeException, which ProgressMessageHandler swallows.
        /// </summary>
        private static void ParseProgress(string prog)
        {
            var m = new Regex("(?<index>\\d): (?<value>\\d+) ").Matches(prog);

            int[] data = new int[4];

            if (m.Count == 0)
            {
                return;
            }

            foreach (Match m1 in m)
            {
                int index = Int32.Parse(m1.Groups["index"].Value) - 1;
                int val = Int32.Parse(m1.Groups["value"].Value);
                data[index] = val;
            }

            // The first field selects the message kind; a kind outside 0 to 3 changes nothing.
            switch (data[0])
            {
                // A reset opens a new segment after the previous total. From the initial pos 0,
                // total 1, a reset of 1000 ticks with direction 0 gives pos 1, total 1001,
                // forwards; with direction 1 pos becomes 1001 and the segment runs backwards.
                case 0:
                    {
                        s_pos = s_total;
                        s_total += data[1];

                        s_forwards = data[2] == 0;

                        if (!s_forwards)
                        {
                            s_pos += data[1];
                        }

                        break;
                    }

                case 1:
                    {
                        // Only action-info messages whose third field is 1 record a tick count;
                        // others leave s_actionMove as it was.
                        if (data[2] != 1)
                        {
                            return;
                        }

                        s_actionMove = data[1];
                        break;
                    }

                case 2:
                    {
                        // Increments apply only when moving forwards and after a reset has grown
                        // the total past 1; in a backward segment these messages do not move the
                        // position.
                        if (s_total != 0 && s_total != 1 && s_forwards)
                        {
                            s_pos += data[1];
                        }
                        break;
                    }

                case 3:
                    {
                        break;
                    }
            }
        }


        /// <summary>
        /// Total starts at 1, a value the progress case in ParseProgress ignores, so increments
        /// have no effect until a reset message arrives.
        /// </summary>
        private static void ResetProgress()
        {
            s_pos = 0;
            s_total = 1;
            s_forwards = true;
            s_actionMove = 0;
        }

        /// <summary>
        /// Grows the total to the position if needed, so the reported position never exceeds the
        /// total; negative values raise no event, since they cannot become UInt32.
        /// </summary>
        private static void SetProgress()
        {
            if (s_pos > s_total)
            {
                s_total = s_pos;
            }

            if (s_pos < 0)
            {
                return;
            }
            if (s_total < 0)
            {
                return;
            }

            OnProgress(new ProgressArgs(s_packageId, Convert.ToUInt32(s_pos), Convert.ToUInt32(s_total)));
        }


        /// <summary>
        /// Handles the progress messages sent by Windows Installer.
        /// </summary>
        public static int ProgressMessageHandler(IntPtr context, uint messageType, IntPtr msgPtr)
        {
            // Always returns 0 and swallows every exception, so a malformed message never leaves
            // this callback; only messages of type InstallmessageProgress are parsed.
            try
            {
                if (msgPtr == IntPtr.Zero)
                {
                    return 0;
                }

                // Read as a null-terminated UTF-16 string.
                string msg = Marshal.PtrToStringUni(msgPtr);

                if (string.IsNullOrEmpty(msg))
                {
                    return 0;
                }

                try
                {
                    if (messageType == SilentInstallUI.InstallmessageProgress)
                    {
                        try
                        {
                            ParseProgress(msg);
                            SetProgress();
                        }
                        catch { }
                    }
                }
                catch { }
            }
            catch { }

            return 0;
        }

        /// <summary>
        /// Exceptions from the UI setup or the install call are reported with code 1063, and 1603
        /// is returned in their place.
        /// </summary>
        private static uint InstallMsi(string filePath, string commandLineParametes, string logFile)
        {
            // reset the progress
            ResetProgress();

            if (string.IsNullOrEmpty(commandLineParametes))
            {
                commandLineParametes = string.Empty;
            }

            if (!string.IsNullOrEmpty(logFile))
            {
                OnMessage(new MessageArgs(s_packageId, MessageLevel.Info, 0, "Log file is set to " + logFile));
            }

            OnMessage(new MessageArgs(s_packageId, MessageLevel.Info, 0, "Initializing installation with FilePath=" + filePath + ", CommandLineArgs" + commandLineParametes));

            try
            {
                using (new SilentInstallUI(ProgressMessageHandler, logFile))
                {
                    return MsiInstallProduct(filePath, commandLineParametes);
                }
            }
            catch (Exception ex)
            {
                OnMessage(new MessageArgs(s_packageId, MessageLevel.Error, 1063, ex.ToString()));
            }

            return 1603u;
        }

        /// <summary>
        /// Waiting for the global mutex and releasing it at once shows no other Windows Installer
        /// session holds it. On timeout it tries to stop the msiserver service if that service
        /// reports it can stop; a missing mutex means nothing is done.
        /// </summary>
        private static void EnsureMsiMutexAvailable(TimeSpan sp)
        {
            try
            {
                using (Mutex mt = Mutex.OpenExisting("Global\\_MSIExecute"))
                {
                    if (!mt.WaitOne(sp, false))
                    {
                        OnMessage(new MessageArgs(s_packageId, MessageLevel.Error, 0, "Cannot get the Mutex for Msi installation"));
                        try
                        {
                            using (var sc = new ServiceController("msiserver"))
                            {
                                if (sc.CanStop)
                                {
                                    sc.Stop();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            OnMessage(new MessageArgs(s_packageId, MessageLevel.Error, 0, string.Format("Cannot close MSIEXE Service. Error={0}", ex)));
                        }
                    }
                    else
                    {
                        mt.ReleaseMutex();
                    }
                }
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                OnMessage(new MessageArgs(s_packageId, MessageLevel.Error, 0, "MSIEXEC Mutex doesn't exist, so, do nothing"));
            }
        }

        /// <summary>
        /// Reports a nonzero code from the native call; if the call throws, for example because the
        /// DLL cannot be loaded, the exception is reported and 0 is returned.
        /// </summary>
        private static Int64 WindowsAutoUpdates(bool pause = true)
        {
            Int64 errorCode = 0;

            try
            {
                if (pause)
                {
                    errorCode = PauseAutomaticUpdates();
                }
                else
                {
                    errorCode = ResumeAutomaticUpdates();
                }

                if (errorCode != 0)
                {
                    OnMessage(new MessageArgs(s_packageId, MessageLevel.Error, 0,
                        string.Format("Cannot {0} Windows Auto Updates with error {1}", pause ? "Pause" : "Resume", errorCode)));
                }

            }
            catch (Exception ex)
            {
                OnMessage(new MessageArgs(s_packageId, MessageLevel.Error, 0,
                        string.Format("Cannot pause Windows Auto Updates {0}", ex)));
            }

            return errorCode;
        }

        /// <summary>
        /// Repair operation for a MSI Package
        /// </summary>
        private static uint ReinstallMsi(string filePath, string commandLineParameters, string logFile)
        {
            // reset the progress
            ResetProgress();

            if (string.IsNullOrEmpty(commandLineParameters))
            {
                commandLineParameters = string.Empty;
            }

            // REINSTALL=ALL asks Windows Installer to reinstall every feature of the already
            // installed product.
            commandLineParameters += " REINSTALL=ALL REINSTALLMODE=vomus";

            if (!string.IsNullOrEmpty(logFile))
            {
                OnMessage(new MessageArgs(s_packageId, MessageLevel.Info, 0, "Log file is set to " + logFile));
            }

            OnMessage(new MessageArgs(s_packageId, MessageLevel.Info, 0,
                "Initializing re-installation with FilePath=" + filePath + ", CommandLineArgs" + commandLineParameters));

            // Unlike InstallMsi there is no catch here, so an exception reaches the caller of
            // InstallMsiProduct.
            using (new SilentInstallUI(ProgressMessageHandler, logFile))
            {
                return MsiInstallProduct(filePath, commandLineParameters);
            }
        }

        #endregion

        #region Helper Functions
        /// <summary>
        /// Compares the installed version of this exact product code with the package version; a
        /// product that is not installed, or any exception while querying, gives None. Version
        /// counts a missing part as lower, so an installed 1.2 is older than a package 1.2.0.
        /// </summary>
        private static ProductRelation CheckProductCode(string productCode, Version version)
        {
            try
            {
                var prod = new MsiProduct(productCode);

                if (prod.IsInstalled)
                {
                    prod.GetVersion(out Version installedVersion);

                    if (installedVersion > version)
                    {
                        return ProductRelation.HigherVersion;
                    }
                    else if (installedVersion < version)
                    {
                        return ProductRelation.LowerVersion;
                    }
                    else if (installedVersion == version)
                    {
                        return ProductRelation.SameVersion;
                    }
                }
            }
            catch { }

            return ProductRelation.None;
        }

        /// <summary>
        /// Returns at the first installed related product in the package's language that is newer
        /// or equal; older ones are passed over, a product that throws while being read is skipped,
        /// and a failed query gives None.
        /// </summary>
        private static ProductRelation CheckUpgradeCode(string upgradeCode, Version version, uint language)
        {
            try
            {
                IEnumerable<MsiProduct> relatedProducts = QueryWindowsInstaller.QueryWindowsInstaller.GetRelatedProducts(upgradeCode);

                foreach (MsiProduct prod in relatedProducts)
                {
                    if (prod.IsInstalled && prod.GetLanguage() == language)
                    {
                        try
                        {
                            prod.GetVersion(out Version installedVersion);

                            if (installedVersion > version)
                            {
                                return ProductRelation.HigherVersion;
                            }
                            else if (installedVersion == version)
                            {
                                return ProductRelation.SameVersion;
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }

            return ProductRelation.None;
        }
        #endregion
    }
}
