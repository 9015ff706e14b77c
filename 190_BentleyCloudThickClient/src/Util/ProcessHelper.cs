using Bentley.Select.Shareable;
using Common.Logging;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;

namespace Bentley.Cloud.ThickClient.Util
{
    /// <summary>
    /// Writes a diagnostic snapshot of the machine, OS, runtime and loaded assemblies to a log, and
    /// holds the smaller probes it uses.
    /// </summary>
    public class ProcessHelper
    {
        public static bool Is64BitProcess()
        {
            // IntPtr is 8 bytes in a 64-bit process and 4 in a 32-bit one.
            return (8 == IntPtr.Size);
        }

        /// <summary>Dumps the process information.</summary>
        /// <param name="logger">The logger.</param>
        /// <param name="assembly">
        ///     The main view assembly. If null, the executing assembly is used -- which is probably the wrong one!
        /// </param>
        public static void DumpProcessInfo(ILog logger, Assembly assembly)
        {
            // Any failure in the environment section is logged as a warning and falls through, so
            // the loaded-assembly listing below is still written.
            try
            {
                string ieVersion = null;

                try
                {
                    // The null-conditional calls turn a missing key or value into null instead of
                    // an exception. The empty check below then substitutes a placeholder.
                    ieVersion = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Internet Explorer")?.GetValue("svcVersion")?.ToString();

                    if (string.IsNullOrEmpty(ieVersion))
                        {
                            // The placeholder keeps the IE VERSION line version-shaped whether the
                            // value is missing or unreadable.
                            ieVersion = "00.00.00.00";
                            logger.Warn("IE Version registry entry not found");
                        }
                }
                catch (Exception)
                {
                    ieVersion = "00.00.00.00";
                    logger.Warn("Could not detect IE Version");
                }

                string osVsn = string.Format(@"{0} {1} {2} ({3})", OSInfo.GetOSName(), OSInfo.GetOSProductType(), OSInfo.GetOSServicePack(), OSInfo.OSVersion);

                // Only 10.0.x versions get the DisplayVersion suffix. The key is read through the
                // 32-bit registry view.
                if (OSInfo.OSVersion.StartsWith("10.0.")) // Windows 10, Win 2016
                {
                    // Divine the actual version of Windows, because Microsoft lies to us on purpose. 
                    // Only applicable to 10.0 at the moment. We need to implement others should other versions
                    // get updates.
                    using (RegistryKey hklm = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    {
                        using (RegistryKey versionInfo = hklm.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", false))
                        {
                            // When DisplayVersion is absent, osVsn keeps its base form with no "
                            // AKA " suffix.
                            object disp = versionInfo.GetValue("DisplayVersion");
                            if (null != disp)
                            {
                                osVsn = osVsn + " AKA " + disp.ToString();
                            }
                        }
                    }
                }

                // "-".PadRight(80, '-') produces an 80-character separator rule.
                logger.Info("-".PadRight(80, '-'));
                logger.Info("PROCESS ({0}) INFORMATION ", Process.GetCurrentProcess().MainModule.ModuleName);
                logger.Info("-".PadRight(80, '-'));
                logger.Info("  MACHINE NAME    :  {0}", Environment.MachineName);
                logger.Info("  MACHINE LOCALE  :  {0}", System.Threading.Thread.CurrentThread.CurrentCulture.EnglishName);
                logger.Info("  LOCALE NAME     :  {0}", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                logger.Info("  OS VERSION      :  {0}", osVsn);
                logger.Info("  OS ARCHITECTURE :  {0}", OSInfo.GetPlatform());
                logger.Info("  IE VERSION      :  {0}", ieVersion);
                logger.Info("  WEBVIEW2 VER    :  {0}", GetWebview2Version());
                logger.Info("  RUNTIME VER     :  {0}", Environment.Version.ToString());
                logger.Info("  WORKING MEM     :  {0}", Environment.WorkingSet.ToString());
                logger.Info("  PROCESSOR COUNT :  {0}", Environment.ProcessorCount.ToString());
                logger.Info("  USERNAME        :  {0}", Environment.UserName.ToString());
                logger.Info("  DOMAIN          :  {0}", GetDomain());
                logger.Info("  RUNAS ADMIN     :  {0}", IsRunningAsAdmin() ? "YES" : "NO");
                logger.Info("  UAC ENABLED     :  {0}", IsUACEnabled() ? "YES" : "NO");
                logger.Info("  UTC OFFSET      :  {0}", System.TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow));

                // The parent lookup can fail in several ways: the native query can fail, the
                // parent can be inaccessible, or StartTime can throw. Any of these only drops the
                // PARENT PROCESS line.
                try
                {
                    Process parentProcess = ParentProcessUtilities.GetParentProcess();
                    if (null != parentProcess)
                    {
                        logger.Info("  PARENT PROCESS  :  {0} ({1}) started at {2}", parentProcess.ProcessName, parentProcess.Id, parentProcess.StartTime.ToUniversalTime().ToString("O"));
                    }
                }
                catch (Exception)
                {
                    // Just swallow, not a big deal
                }

                // With no assembly given, INSTALL DIR reports the folder of this library's own
                // assembly.
                if (null == assembly)
                {
                    assembly = Assembly.GetExecutingAssembly();
                }

                // CodeBase is a file URI. LocalPath converts it back to a file-system path for
                // Path.GetDirectoryName.
                var ExeLocation = new Uri(assembly.CodeBase);

                logger.Info("  INSTALL DIR     :  {0}",
                    Path.GetDirectoryName(ExeLocation.LocalPath)
                    );

                logger.Info(string.Empty);
            }
            catch (Exception e)
            {
                logger.Warn("Error Getting Environment Information: " + e.Message);
            }

            logger.Info("LOADED ASSEMBLIES");
            logger.Info("-".PadRight(80, '-'));

            // This lists whatever the current AppDomain has loaded at this moment. Assemblies
            // loaded later do not appear.
            Assembly[] assems = Thread.GetDomain().GetAssemblies();

            Assembly assem = null;
            for (int i = 0; i < assems.Length; i++)
            {
                // Each assembly gets its own try, so one unreadable entry does not end the
                // listing.
                try
                {
                    assem = assems[i];
                    // Dynamic assemblies have no file behind them, so they are skipped before
                    // CodeBase is touched.
                    if (assem.IsDynamic)
                    {
                        continue;
                    }

                    var codebase = new Uri(assem.CodeBase);

                    // FileVersionInfo needs a local path, so assemblies loaded from non-file
                    // locations are left out.
                    if (codebase.IsFile)
                    {
                        // {0,-62} left-aligns the name in 62 columns so the VERSION column lines
                        // up.
                        logger.Info("  NAME: {0,-62}  VERSION: {1}",
                            assem.GetName().Name,
                            FileVersionInfo.GetVersionInfo(codebase.LocalPath).FileVersion
                            );

                    }
                }
                catch
                {
                }
            }

            // The mixed-framework check runs after the listing, so its warning appears under the
            // assembly names.
            CheckForCorruptDotNet(logger);

            logger.Info("-".PadRight(80, '-'));
            logger.Info(string.Empty);
            logger.Info(string.Empty);

            return;
        }

        /// <summary>
        /// Returns USERDNSDOMAIN when it is set and non-empty, otherwise null.
        /// </summary>
        private static string GetDomain()
        {
            // Fetch the Win domain from the env vars if possible, this avoids all the AD system spam
            try
            {
                string domain = null;
                domain = Environment.GetEnvironmentVariable("USERDNSDOMAIN");
                if (!string.IsNullOrEmpty(domain)) 
                {
                    return domain; 
                }
            }
            catch (Exception)
            {
                // Not a big deal
            }

            return null;
        }

        /// <summary>Determines whether user running as administrator.</summary>
        /// <returns><c>true</c> if the user is running as administrator; otherwise, <c>false</c>.</returns>
        public static bool IsRunningAsAdmin()
        {
            // Any failure while reading the identity or role is reported as not running as
            // administrator.
            try
            {
                var identity = WindowsIdentity.GetCurrent();
                var principal = new WindowsPrincipal(identity);
                if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception)
            {
                return false; // We can't get at the buits, no rights for us...
            }
        }

        /// <summary>Determines whether UAC is enabled on the system.</summary>
        /// <returns>true of UAC is enabled</returns>
        public static bool IsUACEnabled()
        {
            try
            {
                // EnableLUA equal to 0 means UAC is off. A missing value yields the -1 default,
                // which counts as on. A missing key or a non-integer value throws and falls to the
                // catch, which also reports on.
                return (((int)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", "EnableLUA", -1)) != 0);
            }
            catch (Exception)
            {
                return true; // We can't get at the buits, assume we can't do stuff
            }
        }

        /// <summary>Determines WebView2 Version</summary>
        public static string GetWebview2Version()
        {
            // Cribbed from https://learn.microsoft.com/en-us/microsoft-edge/webview2/concepts/distribution
            try
            {
                using (RegistryKey hklm = Microsoft.Win32.RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    using (RegistryKey versionInfo = hklm.OpenSubKey(@"SOFTWARE\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}", false))
                    {
                        // A missing key or missing "pv" value throws NullReferenceException here,
                        // which the catch turns into "NONE".
                        string disp = versionInfo.GetValue("pv").ToString();
                        if (null != disp)
                        {
                            return disp.ToString();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // This is normal if Edge is not installed.
            }

            // "NONE" is returned whenever no version string could be read.
            return "NONE";
        }

        /// <summary>
        /// Warns when the listed framework assemblies report more than one major.minor.patch
        /// version. Build numbers are ignored.
        /// </summary>
        private static void CheckForCorruptDotNet( ILog logger )
        {
            string[] dotNetAssemblies =
            {
                "System",
                "System.Core",
                "System.Configuration",
                "System.Xml",
                "System.Xaml",
                "PresentationCore",
                "mscorlib",
                "WindowsBase",
                "System.Configuration",
                "System.Web",
                "System.Windows.Forms",
                "System.Drawing"
            };

            List<string> majorMinorPatchVersions = new List<string>();

            Assembly[] assems = Thread.GetDomain().GetAssemblies();

            Assembly assem = null;
            for (int i = 0; i < assems.Length; i++)
            {
                try
                {
                    assem = assems[i];
                    if (assem.IsDynamic)
                    {
                        continue;
                    }

                    var codebase = new Uri(assem.CodeBase);

                    if (codebase.IsFile)
                    {
                        var asmName = assem.GetName().Name;
                        var fvi = FileVersionInfo.GetVersionInfo(codebase.LocalPath);

                        // Only consider .NET assemblies
                        if (!dotNetAssemblies.Any(s => s.Equals(asmName, StringComparison.OrdinalIgnoreCase)))
                        { 
                            continue; 
                        }

                        try
                        {
                            // Remove the trailing build number because tha MIGHT be different between two different .NET builds and also still be OK.
                            var mmp = fvi.ProductVersion.Split('.')[0] + "." + fvi.ProductVersion.Split('.')[1] + "." + fvi.ProductVersion.Split('.')[2][0];

                            majorMinorPatchVersions.Add(mmp);
                        }
                        catch(Exception)
                        {
                            // No product version or badly formatted product version or something weird going on.    
                        }
                    }
                }
                catch
                {
                }
            }

            // Distinct runs before the count, so many assemblies sharing one version count once.
            majorMinorPatchVersions = majorMinorPatchVersions.Distinct().ToList();

            // There can be (must by design) only one presence by distinct presence in majorMinorPatchVersions
            if (majorMinorPatchVersions.Count > 1)
            {
                // The warning lists every distinct version found, separated by commas.
                logger.Warn("Possible corrupt .NET installation found. Multiple versions of the .NET system assemblies are loaded: {0}", string.Join(", ", majorMinorPatchVersions.ToArray()));
            }
        }

        /// <summary>
        /// A utility class to determine a process parent.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct ParentProcessUtilities
        {
            // These members must match PROCESS_BASIC_INFORMATION
            internal IntPtr Reserved1;
            /// <summary>
            /// These six pointer-sized fields and their order are the buffer handed to the native
            /// query. Its size comes from Marshal.SizeOf, so adding or reordering fields changes
            /// what the call writes.
            /// </summary>
            internal IntPtr PebBaseAddress;
            internal IntPtr Reserved2_0;
            internal IntPtr Reserved2_1;
            internal IntPtr UniqueProcessId;
            internal IntPtr InheritedFromUniqueProcessId;

            /// <summary>
            /// Returns an NTSTATUS, where 0 means success.
            /// </summary>
            [DllImport("ntdll.dll")]
            private static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass, ref ParentProcessUtilities processInformation, int processInformationLength, out int returnLength);

            /// <summary>
            /// Gets the parent process of the current process.
            /// </summary>
            /// <returns>An instance of the Process class.</returns>
            public static Process GetParentProcess()
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    return GetParentProcessFromProcFs(Process.GetCurrentProcess().Id);
                return GetParentProcess(Process.GetCurrentProcess().Handle);
            }

            /// <summary>
            /// Gets the parent process of specified process.
            /// </summary>
            /// <param name="id">The process id.</param>
            /// <returns>An instance of the Process class.</returns>
            public static Process GetParentProcess(int id)
            {
                // GetProcessById throws ArgumentException when no running process has this id.
                var process = Process.GetProcessById(id);
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    return GetParentProcessFromProcFs(id);

                return GetParentProcess(process.Handle);
            }

            /// <summary>
            /// Gets the parent process of a specified process.
            /// </summary>
            /// <param name="handle">The process handle.</param>
            /// <returns>An instance of the Process class or null if an error occurred.</returns>
            /// <summary>
            /// The managed equivalent of the ntdll query where there is no ntdll (Mono on Linux):
            /// the parent id is the field after the state in /proc/&lt;id&gt;/stat.
            /// </summary>
            private static Process GetParentProcessFromProcFs(int id)
            {
                // The command name in brackets may hold spaces, so the fields are read after its ')'.
                string stat = File.ReadAllText("/proc/" + id + "/stat");
                int parentId = int.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
                try
                {
                    return Process.GetProcessById(parentId);
                }
                catch (ArgumentException)
                {
                    return null;
                }
            }

            public static Process GetParentProcess(IntPtr handle)
            {
                var pbi = new ParentProcessUtilities();
                // The struct is passed by reference as the output buffer, and its marshalled size
                // is given as the buffer length.
                var status = NtQueryInformationProcess(handle, 0, ref pbi, Marshal.SizeOf(pbi), out _);

                if (status != 0)
                {
                    // A nonzero status becomes a Win32Exception carrying that status.
                    // DumpProcessInfo swallows it.
                    throw new System.ComponentModel.Win32Exception(status);
                }

                try
                {
                    // If the parent has already exited, GetProcessById throws ArgumentException
                    // and null is returned.
                    return Process.GetProcessById(pbi.InheritedFromUniqueProcessId.ToInt32());
                }
                catch (ArgumentException)
                {
                    // not found
                    return null;
                }
            }
        }

    }
}
