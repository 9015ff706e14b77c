/*
 * Reads Bentley licensing settings from the Windows registry and derives data folders from them.
 * ServerModeEnabled, read from HKLM, decides whether DataPath gives the machine-wide or the
 * per-user folder, and whether proxy settings come from HKLM or HKCU under the same key. Every
 * property re-reads the registry on each access; nothing is cached. All lookups end in the
 * three-argument GetRegistryValue, which tries the 32-bit registry view before the 64-bit one and
 * turns any read failure into null, so callers see missing values as defaults.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Bentley.AppInstall.App
{
    public static class LicenseRegistry
    {
        const string BentleyDataSubfolderName = "Bentley";
        const string LicensingDataPathName = "Licensing";
        const string RegKeyLicenseService = @"SOFTWARE\Bentley\LicenseService";
        const string RegKeyLicenseServiceInstall = @"SOFTWARE\Bentley\LicenseService\Install";
        const string ValNameServerModeEnabled = "ServerModeEnabled";
        const string ValNameInstallLocation = "Location";
        const string ValNameProxyEnabled = "ProxyEnabled";
        const string ValNameSystemProxyEnabled = "SystemProxyEnabled";
        const string ValNameProxyName = "ProxyName";
        const string ValNameProxyNeedsAuthentication = "ProxyNeedsAuthentication";
        const string ValNameProxyUserName = "ProxyUserName";
        const string ValNameProxyPassword = "ProxyPassword";

        static readonly string[] s_valueNameList = { ValNameServerModeEnabled, ValNameInstallLocation };

        /// <summary>
        /// Per-user folder under local application data, returned by DataPath when server mode is
        /// off.
        /// </summary>
        public static readonly string DataPathUser = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), BentleyDataSubfolderName);
        /// <summary>
        /// Machine-wide folder under common application data, returned by DataPath when server mode
        /// is on.
        /// </summary>
        public static readonly string DataPathCommon = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), BentleyDataSubfolderName);

        public static string LicenseServiceInstallPath
        {
            get
            {
                // Always read from HKLM, whatever the server mode; a missing value or a non-string
                // value yields an empty string rather than null.
                var regVal = GetRegistryValue("HKLM", RegKeyLicenseServiceInstall, ValNameInstallLocation);
                return (regVal as string) ?? string.Empty;
            }
        }

        public static bool ServerModeEnabled
        {
            get
            {
                var regVal = GetRegistryValue("HKLM", RegKeyLicenseService, ValNameServerModeEnabled);
                // A DWORD reads back as a boxed int; absence, or any other value type, falls to 0,
                // so only a nonzero 32-bit value turns server mode on.
                return ((regVal as int?) ?? 0) != 0;
            }
        }

        /// <summary>
        /// Each call re-reads the registry, so a change to ServerModeEnabled takes effect on the
        /// next call.
        /// </summary>
        public static string DataPath()
        {
            if (!ServerModeEnabled)
                return DataPathUser;

            return DataPathCommon;
        }

        public static string LicensingDataPath()
        {
            // For example, with server mode off this yields the local application data folder,
            // then Bentley, then Licensing.
            return Path.Combine(DataPath(), LicensingDataPathName);
        }


        #region PROXY


        /// <summary>
        /// The proxy properties all use the one-argument GetRegistryValue, so each read also
        /// re-reads ServerModeEnabled to pick the hive.
        /// </summary>
        public static bool ProxyEnabled
        {
            get
            {
                var regVal = GetRegistryValue(ValNameProxyEnabled);
                return ((regVal as int?) ?? 0) != 0;
            }
        }

        public static bool SystemProxyEnabled
        {
            get
            {
                var regVal = GetRegistryValue(ValNameSystemProxyEnabled);
                return ((regVal as int?) ?? 0) != 0;
            }
        }

        public static string ProxyName
        {
            get
            {
                var regVal = GetRegistryValue(ValNameProxyName);
                // The string properties return null, not an empty string, when the value is absent
                // or not a string.
                return regVal as string;
            }
        }

        public static bool ProxyNeedsAuthentication
        {
            get
            {
                var regVal = GetRegistryValue(ValNameProxyNeedsAuthentication);
                return ((regVal as int?) ?? 0) != 0;
            }
        }

        public static string ProxyUserName
        {
            get
            {
                var regVal = GetRegistryValue(ValNameProxyUserName);
                return regVal as string;
            }
        }

        public static string ProxyPassword
        {
            get
            {
                var regVal = GetRegistryValue(ValNameProxyPassword);
                return regVal as string;
            }
        }

        #endregion

        private static object GetRegistryValue(string valueName)
        {
            // The proxy values sit under the same key path in both hives: machine-wide when server
            // mode is on, otherwise per user.
            return GetRegistryValue(ServerModeEnabled ? "HKLM" : "HKCU", RegKeyLicenseService, valueName);
        }

        private static object GetRegistryValue(string keyRoot, string keyPath, string valueName)
        {
            // Accepts HKLM and HKCU or the full hive names; anything else throws before the
            // registry is touched.
            keyRoot = keyRoot == "HKLM" ? "HKEY_LOCAL_MACHINE" : keyRoot == "HKCU" ? "HKEY_CURRENT_USER" : keyRoot;

            if ((keyRoot != "HKEY_CURRENT_USER") && (keyRoot != "HKEY_LOCAL_MACHINE"))
                throw new Exception("Incorrect root registry key!!!!");

            object returnValue = null;

            // Only the two exact full names pass the check above, so this picks CurrentUser or
            // LocalMachine.
            RegistryHive regHive = 0 == String.Compare("HKEY_CURRENT_USER", keyRoot, true) ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;

            try
            {
                // OpenSubKey returns null for a missing key, so GetValue then throws; that, like
                // any other failure here, is caught and treated as no value.
                using (var rootKey = RegistryKey.OpenBaseKey(regHive, RegistryView.Registry32))
                {
                    using (var key = rootKey.OpenSubKey(keyPath, writable: false))
                    {
                        returnValue = key.GetValue(valueName);
                    }
                }
            }
            catch { returnValue = null; }

            // A value found in the 32-bit view wins; the 64-bit view is read only when it is
            // absent there.
            if (returnValue != null)
                return returnValue;

            try
            {
                using (var rootKey = RegistryKey.OpenBaseKey(regHive, RegistryView.Registry64))
                {
                    using (var key = rootKey.OpenSubKey(keyPath, writable: false))
                    {
                        returnValue = key.GetValue(valueName);
                    }
                }
            }
            catch { returnValue = null; }

            // Null means the value was found in neither view or could not be read.
            return returnValue;
        }

    }

}
