using System;
using System.Security.Principal;
using Microsoft.Win32;

namespace Bentley.Licensing.LicenseManagement.Utils
{
    /// <summary>
    /// The machine and user a usage is recorded for. In a remote session the usage belongs to the
    /// client machine (CLIENTNAME), otherwise to this machine. SIDs come from the Windows account
    /// database; where the OS has none (Mono on Linux) they are empty.
    /// </summary>
    public static class HostInfo
    {
        public static string GetPhysicalMachineName()
        {
            return Environment.MachineName;
        }

        public static string GetRealMachineName()
        {
            return GetPhysicalMachineName();
        }

        /// <summary>Null when this process does not run in a remote session.</summary>
        public static string GetRemoteMachineNameIfExists()
        {
            var clientName = Environment.GetEnvironmentVariable("CLIENTNAME");
            if (string.IsNullOrWhiteSpace(clientName) || clientName.Equals("Console", StringComparison.OrdinalIgnoreCase)
                || clientName.Equals(GetPhysicalMachineName(), StringComparison.OrdinalIgnoreCase))
                return null;
            return clientName;
        }

        public static string GetMachineName()
        {
            return GetRemoteMachineNameIfExists() ?? GetPhysicalMachineName();
        }

        /// <summary>SID of the named machine account (this machine when the name is null).</summary>
        public static string GetMachineSID(string machineName = null)
        {
            var name = string.IsNullOrEmpty(machineName) ? GetMachineName() : machineName;
            // Looking a computer name up in the account database yields the machine's own SID.
            return LookupSid(name) ?? string.Empty;
        }

        public static string GetRealMachineSID()
        {
            return GetMachineSID(GetRealMachineName());
        }

        public static string GetUserName()
        {
            return Environment.UserName;
        }

        /// <summary>SID of the named user (the current user when the name is null).</summary>
        public static string GetUserSID(string userName = null)
        {
            if (string.IsNullOrEmpty(userName))
            {
                try
                {
                    var current = WindowsIdentity.GetCurrent().User?.Value;
                    if (!string.IsNullOrEmpty(current) && current.StartsWith("S-", StringComparison.Ordinal))
                        return current;
                }
                catch (Exception)
                {
                }
                userName = GetUserName();
            }
            return LookupSid(userName) ?? string.Empty;
        }

        public static bool IsDesktopOS()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return true;
            var type = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "InstallationType", null) as string;
            return !string.Equals(type, "Server", StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsRunningWindowsTerminalServer()
        {
            return !IsDesktopOS() && GetRemoteMachineNameIfExists() != null;
        }

        private static string LookupSid(string accountName)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || string.IsNullOrEmpty(accountName))
                return null;
            try
            {
                return ((SecurityIdentifier)new NTAccount(accountName).Translate(typeof(SecurityIdentifier))).Value;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
