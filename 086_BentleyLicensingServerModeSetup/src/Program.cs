using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Security.Principal;
using Bentley.Licensing.Common;
using DocoptNet;

namespace Bentley.Licensing.ServerModeSetup
{
    /// <summary>
    /// Applies the options of MainArgs to the machine configuration. Exit codes as the activation wizard reads
    /// them: 0 done, 1 a port (or the command line) is invalid, 2 a port is unavailable.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            MainArgs options;
            try
            {
                // The activation wizard appends -nowait when it forwards its headless switches: nothing here
                // waits for a key.
                options = new MainArgs(args.Where(a => !string.Equals(a.TrimStart('-', '/'), "nowait", StringComparison.OrdinalIgnoreCase)).ToList());
            }
            catch (DocoptExitException e)
            {
                Console.WriteLine(e.Message);
                return e.ErrorCode;
            }

            if (options.OptPermissions)
            {
                ResetPermissions();
                return 0;
            }

            if (options.OptClear)
            {
                // Switching server mode off deletes its values; the ports go with them.
                MachineConfiguration.ServerModeEnabled = false;
                MachineConfiguration.ServerModeCCPort = null;
                MachineConfiguration.ServerModeLicensingPort = null;
                Console.WriteLine("Server mode settings cleared.");
            }
            else
            {
                int ccPort = 0, licPort = 0;
                if ((options.OptCcport && !TryParsePort(options.ArgCcport, out ccPort)) ||
                    (options.OptLicport && !TryParsePort(options.ArgLicport, out licPort)) ||
                    (options.OptCcport && options.OptLicport && ccPort == licPort))
                {
                    Console.WriteLine("Provided port was invalid.");
                    return 1;
                }

                var listening = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Select(p => p.Port).ToList();
                if (listening.Contains(ccPort) || listening.Contains(licPort))
                {
                    Console.WriteLine("Provided port was unavailable.");
                    return 2;
                }

                if (options.OptCcport)
                    MachineConfiguration.ServerModeCCPort = ccPort;
                if (options.OptLicport)
                    MachineConfiguration.ServerModeLicensingPort = licPort;
                MachineConfiguration.ServerModeEnabled = true;
                Console.WriteLine($"Server mode enabled (CONNECTION Client API port {MachineConfiguration.ServerModeCCPort?.ToString() ?? "default"}, Licensing API port {MachineConfiguration.ServerModeLicensingPort?.ToString() ?? "default"}).");
            }

            if (!options.OptSkiprestart)
            {
                Utils.RestartServices(new List<string>());
            }

            return 0;
        }

        /// <summary>
        /// A port from 1 to 65535; the activation wizard forwards a value with '/' in front of it.
        /// </summary>
        private static bool TryParsePort(string text, out int port)
        {
            return int.TryParse(text?.TrimStart('/'), out port) && port > 0 && port <= 65535;
        }

        /// <summary>
        /// The machine-wide licensing folders that server mode uses, made when missing; on Windows every user
        /// may change their contents (Mono has no Windows access lists).
        /// </summary>
        private static void ResetPermissions()
        {
            foreach (string folder in new[] { "Licensing", "FeatureTracking" })
            {
                DirectoryInfo directory = Directory.CreateDirectory(Path.Combine(MachineConfiguration.DataPathCommon, folder));
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    DirectorySecurity security = directory.GetAccessControl();
                    security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                        FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));
                    directory.SetAccessControl(security);
                }
                Console.WriteLine("Permissions reset: " + directory.FullName);
            }
        }
    }
}
