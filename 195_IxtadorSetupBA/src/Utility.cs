/*
 * Collects static helpers for the bootstrapper: starting external programs and logging what was
 * started, running two external checks whose output or exit code becomes a CheckResult, reading
 * registry values, validating and opening paths, and deleting files. The two check helpers start
 * their tool without a window, read all of its standard output, wait for it to exit and then
 * classify the result. The registry and Program Files helpers depend on Is64BitContent, which is
 * fixed to true, so they pick the 64-bit registry view and the 64-bit Program Files folder. Every
 * helper that logs goes through IxtadorBA.Model.Engine, so Run must have created the Model first.
 */
using System;
using System.Globalization;
using System.IO;
using System.Diagnostics;
using System.Windows;
using Ixtador.Setup.BA.View;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;

namespace Ixtador.Setup.BA
{
    public class Utility
    {
        /// <summary>
        /// Starts exePath directly rather than through the shell and returns without waiting for
        /// it; a missing file is only logged. The End line is logged in both cases.
        /// </summary>
        public static void LaunchExe(string exePath, string args)
        {
            if (File.Exists(exePath))
            {
                IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"LaunchExe: ""{0}"" {1}", exePath, args));
                ProcessStartInfo startInfo = new ProcessStartInfo(exePath, args);
                startInfo.UseShellExecute = false;
                Process.Start(startInfo);
            }
            else
            {
                IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"LaunchExe: {0} does not exist", exePath));
            }

            IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"LaunchExe: End"));
        }

        /// <summary>
        /// Runs the license tool under installLocation\Bin with /tscheck and parses its output. A
        /// null location or a missing tool yields Error. Otherwise the status depends only on
        /// whether any conflict lines were found; the exit code is only logged.
        /// </summary>
        public static CheckResult IxtadorTrustedStorageCheck(string installLocation)
        {
            IxtadorBA.Model.Engine.Log(LogLevel.Standard, @"IxtadorTrustedStorageCheck: Begin");
            if (installLocation == null)
            {
                IxtadorBA.Model.Engine.Log(LogLevel.Standard, @"IxtadorTrustedStorageCheck: installLocation=null");
            }
            else
            {
                IxtadorBA.Model.Engine.Log(LogLevel.Standard, @"IxtadorTrustedStorageCheck: installLocation=" + installLocation);
            }

            CheckResult res = new CheckResult();

            if (installLocation == null)
            {
                res.checkStatus = CheckStatus.Error;
                IxtadorBA.Model.Engine.Log(LogLevel.Standard, @"IxtadorTrustedStorageCheck: installLocation is null - can't run GeoLicense");
            }
            else
            {
                string tsCheckPath = Path.Combine(installLocation, "Bin");
                tsCheckPath = Path.Combine(tsCheckPath, "GeoLicense.exe");

                if (File.Exists(tsCheckPath))
                {

                    // Unlike the other exe on the trustedstorage screen this forks,
                    // waits for completion, and captures the console output
                    string tsArgs = "/tscheck";

                    IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"IxtadorTrustedStorageCheck: ""{0}"" {1}", tsCheckPath, tsArgs));

                    ProcessStartInfo startInfo = new ProcessStartInfo(tsCheckPath, tsArgs);
                    startInfo.CreateNoWindow = true;
                    startInfo.UseShellExecute = false;
                    startInfo.RedirectStandardOutput = true;
                    Process proc = Process.Start(startInfo);

                    // Reading all output before WaitForExit keeps the child from blocking on a
                    // full output pipe while this thread waits.
                    string result = proc.StandardOutput.ReadToEnd();
                    proc.WaitForExit();

                    IxtadorBA.Model.Engine.Log(LogLevel.Standard, result);
                    IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"IxtadorTrustedStorageCheck: GeoLicense returned {0}", proc.ExitCode));

                    string conflictStr = "";
                    // Empty entries are dropped, so CRLF line ends and blank lines add nothing to
                    // the parse.
                    string[] lines = result.Split(new string[] { "\r", "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    bool isConflictRange = false;

                    // Collects the lines between the first line starting with ---- and the next
                    // such line, each followed by a comma. Example: output header, ----, A, B,
                    // ----, footer gives details "A,B," and Conflict. With no ---- line, details
                    // stays empty and the status is NoConflict; with only one marker, every line
                    // after it is collected.
                    foreach (string strLine in lines)
                    {
                        if (strLine.StartsWith("----") && !isConflictRange)
                            isConflictRange = true;
                        else if (strLine.StartsWith("----") && isConflictRange)
                        {
                            isConflictRange = false;
                            break;
                        }
                        else if (isConflictRange)
                            conflictStr += strLine + ",";
                    }

                    res.details = conflictStr;

                    if (string.IsNullOrEmpty(conflictStr))
                        res.checkStatus = CheckStatus.NoConflict;
                    else
                        res.checkStatus = CheckStatus.Conflict;
                }
                else
                {
                    res.checkStatus = CheckStatus.Error;
                    IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"IxtadorTrustedStorageCheck: GeoLicense.exe does not exist at {0}", tsCheckPath));
                }
            }


            IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"IxtadorTrustedStorageCheck: End ({0})", res));

            return res;
        }


        /// <summary>
        /// Runs the checker at checkerLocation with a reference build date and maps its exit code:
        /// 0 to NoConflict, 1 to Conflict, 2 to LicServerOld and anything else to Error. A missing
        /// checker also yields Error.
        /// </summary>
        public static CheckResult IxtadorMaintenanceCheck(string checkerLocation, int versionBuildDay, int versionBuildMonth, int versionBuildYear)
        {
            IxtadorBA.Model.Engine.Log(LogLevel.Standard, @"IxtadorMaintenanceCheck: Begin");
            CheckResult res = new CheckResult();

            if (File.Exists(checkerLocation))
            {
                // The year is written unpadded and the month and day as two digits each, so month
                // 3 and day 5 appear after the year and dot as 0305.
                string arguments = string.Format(CultureInfo.CurrentCulture, "maintenancecheck /refdate:{0}.{1:D2}{2:D2}", versionBuildYear, versionBuildMonth, versionBuildDay);

                IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"IxtadorMaintenanceCheck: ""{0}"" {1}", checkerLocation, arguments));

                ProcessStartInfo startInfo = new ProcessStartInfo(checkerLocation, arguments);
                // An existing IXTADOR_FORCE_32BIT in the inherited environment is kept as it is;
                // the variable is set to "1" only when absent.
                if (!startInfo.EnvironmentVariables.ContainsKey("IXTADOR_FORCE_32BIT"))
                {
                    startInfo.EnvironmentVariables.Add("IXTADOR_FORCE_32BIT", "1");
                }
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                Process proc = Process.Start(startInfo);

                // As in the trusted-storage check, output is drained before waiting for the
                // process to exit.
                string result = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();

                IxtadorBA.Model.Engine.Log(LogLevel.Standard, result);
                IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"IxtadorMaintenanceCheck: maintenance checker binary returned {0}", proc.ExitCode));

                if (proc.ExitCode == 0)
                    res.checkStatus = CheckStatus.NoConflict;
                else if (proc.ExitCode == 1)
                    res.checkStatus = CheckStatus.Conflict;
                else if (proc.ExitCode == 2)
                    res.checkStatus = CheckStatus.LicServerOld;
                else
                    res.checkStatus = CheckStatus.Error;
            }
            else
            {
                res.checkStatus = CheckStatus.Error;
                IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"IxtadorMaintenanceCheck: maintenance checker binary does not exist at {0}", checkerLocation));
            }

            IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"IxtadorMaintenanceCheck: End ({0})", res));

            return res;
        }

        /// <summary>
        /// Opens a fresh base key on each access. With Is64BitContent true this is the 64-bit view,
        /// even from a 32-bit process on a 64-bit OS; CurrentUser below follows the same rule.
        /// </summary>
        public static RegistryKey LocalMachine
        {
            get
            {
                return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Is64BitContent ? RegistryView.Registry64 : RegistryView.Registry32);
            }
        }

        public static RegistryKey CurrentUser
        {
            get
            {
                return RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, Is64BitContent ? RegistryView.Registry64 : RegistryView.Registry32);
            }
        }

        public static string ProgramFilesFolder
        {
            get
            {
                // ProgramW6432 names the 64-bit Program Files folder even from a 32-bit process,
                // where SpecialFolder.ProgramFiles would give the x86 folder. On a 32-bit OS the
                // special-folder path is used.
                if (Is64BitContent && Environment.Is64BitOperatingSystem)
                {
                    return Environment.GetEnvironmentVariable("ProgramW6432");
                }

                return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }
        }

        /// <summary>
        /// Leaves output unchanged when the key or the value is missing or when anything throws,
        /// including a failed cast such as a DWORD value read into a string, so callers should
        /// preset output to their default.
        /// </summary>
        public static void RegSearch<Type>(RegistryKey regRoot, string key, string name, ref Type output)
        {
            try
            {
                RegistryKey regKey = regRoot.OpenSubKey(key);

                if (regKey != null)
                {
                    Object ret = regKey.GetValue(name);

                    if (ret != null)
                    {
                        output = (Type)ret;
                    }
                }
            }
            catch (Exception)
            {
                return;
            }

            return;
        }

        /// <summary>
        /// The path must both parse and be rooted. Input that GetFullPath rejects returns that
        /// exception's message; sub\dir parses but is relative, so the localized PathNotRooted text
        /// is returned. On success, message is set to empty.
        /// </summary>
        public static bool IsPathValid(string path, ref string message)
        {
            try
            {
                System.IO.Path.GetFullPath(path);
            }
            catch (Exception e)
            {
                message = e.Message;
                return false;
            }
            if (!System.IO.Path.IsPathRooted(path))
            {
                message = IxtadorBA.GetLocalizedString("PathNotRooted");
                return false;
            }
            message = "";
            return true;
        }

        /// <summary>
        /// Opens fileName with a default ProcessStartInfo. A missing file is logged, and start
        /// failures are caught and logged rather than thrown.
        /// </summary>
        public static void OpenFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"OpenFile: ""{0}""", fileName));
                    Process.Start(new ProcessStartInfo(fileName));
                }
                else
                {
                    IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"OpenFile: {0} does not exist", fileName));
                }
            }
            catch (Exception e)
            {
                IxtadorBA.Model.Engine.Log(LogLevel.Standard, string.Format(CultureInfo.CurrentCulture, @"OpenFile: couldn't open {0}, {1}", fileName, e.Message));
            }
        }

        /// <summary>
        /// Returns true only when the file existed and was deleted. A missing file, a null path or
        /// a failed delete gives false without an exception.
        /// </summary>
        public static bool DeleteFile(string path)
        {
            bool ret = false;

            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                    ret = true;
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Fixed to true, which selects the 64-bit registry view and Program Files folder in the
        /// members above.
        /// </summary>
        private static bool Is64BitContent
        {
            get
            {
                return true;
            }
        }

        public static bool OSCompatibleWithPackage
        {
            get
            {
                // With Is64BitContent true, this reduces to Environment.Is64BitOperatingSystem and
                // is false on a 32-bit OS.
                return !Is64BitContent || Environment.Is64BitOperatingSystem;
            }
        }
    }
}
