using Microsoft.Win32;
using System;
using System.IO;

namespace Bentley.Connect.Client.Framework.Licensing
{
    /// <summary>
    /// Reads licensing settings from the Bentley LicenseService registry keys. Proxy values come
    /// from HKLM in server mode and from HKCU otherwise.
    /// </summary>
    public static class LicenseRegistry
    {
        #region Constants 

        #region BaseNodeSettingsNames. Maintain

        private const string BentleyDataSubfolderName = @"Bentley";

        #endregion

        private const string LicensingDataPathName = @"Licensing";

        // value names
        private const string ValNameServerModeEnabled = "ServerModeEnabled";
        private const string ValNameInstallLocation = "Location";
        private const string ValNameProxyEnabled = "ProxyEnabled";
        private const string ValNameSystemProxyEnabled = "SystemProxyEnabled";
        private const string ValNameProxyName = "ProxyName";
        private const string ValNameProxyNeedsAuthentication = "ProxyNeedsAuthentication";
        private const string ValNameProxyUserName = "ProxyUserName";
        private const string ValNameProxyPassword = "ProxyPassword";

        //older registry values
        private const string ValNameUltimateID = "UltimateID";
        private const string ValNameProxyUseDefaultCredentials = "ProxyUseDefaultCredentials";


        #endregion

        #region Locals

        /// <summary>
        /// Lists the two value names read from machine-level keys.
        /// </summary>
        private static readonly string[] ValueNameList = new[] { ValNameServerModeEnabled, ValNameInstallLocation };

        private static string RegKeyLicenseService => @"SOFTWARE\Bentley\LicenseService";

        private static string RegKeyLicenseServiceInstall => @"SOFTWARE\Bentley\LicenseService\Install";

        // Only read legacy UltimateId from this key, NOT from RegKeyLicenseService
        // RegKeyLicenseService gets overwritten on connectclient logoff - when User related entries are deleted
        private static string RegKeyLegacyLicenseRegistry11 => @"SOFTWARE\Bentley\Licensing\1.1";

        #endregion

        #region Public methods

        /// <summary> Get the value of the 'Location' value, or "" if not found
        /// </summary>
        /// <returns>The Install-time value of the 'Location' value of the license registry Install key.</returns>
        public static string LicenseServiceInstallPath
        {
            get
            {
                var loc = GetRegistryValue("HKLM", RegKeyLicenseServiceInstall, ValNameInstallLocation);
                // A missing value or a non-string value gives an empty string, never null.
                return (loc as string) ?? "";
            }
        }

        #endregion
        #region "configurables"
        /// <summary>
        /// Cache for ServerModeEnabled. It starts at MinValue, so the first read always goes to the
        /// registry.
        /// </summary>
        private static bool _ServerModeEnabledCache = false;
        private static DateTime _LastServerModeCacheTime = DateTime.MinValue;

        public static bool ServerModeEnabled
        {
            get
            {
                // The value is cached for one minute, because GetRegistryValue checks it on every
                // proxy read. A change in the registry can take up to a minute to be seen.
                if (_LastServerModeCacheTime.AddMinutes(1) > DateTime.Now)
                    return _ServerModeEnabledCache;

                // Only a DWORD value counts. A non-zero int means enabled, and a missing or
                // non-int value means disabled.
                var found = GetRegistryValue("HKLM", RegKeyLicenseService, ValNameServerModeEnabled) as int?;
                var serverModeEnabled = found.HasValue && (found != 0);

                _LastServerModeCacheTime = DateTime.Now;
                _ServerModeEnabledCache = serverModeEnabled;

                return serverModeEnabled;
            }
        }

        /// <summary>
        /// These are computed once at type initialization. DataPath switches between them per call,
        /// depending on server mode.
        /// </summary>
        public static readonly string DataPathUser = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), BentleyDataSubfolderName);
        public static readonly string DataPathCommon = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), BentleyDataSubfolderName);

        public static string DataPath => ServerModeEnabled ? DataPathCommon : DataPathUser;
        public static string LicensingDataPath => Path.Combine(DataPath, LicensingDataPathName);

        #endregion

        #region proxy info
        public static bool ProxyEnabled
        {
            get
            {
                var found = GetRegistryValue(ValNameProxyEnabled) as int?;
                return found.HasValue && (found != 0);
            }
        }
        public static bool SystemProxyEnabled
        {
            get
            {
                var found = GetRegistryValue(ValNameSystemProxyEnabled) as int?;
                return found.HasValue && (found != 0);
            }
        }
        public static bool ProxyUseDefaultCredentials
        {
            get
            {
                // Unlike the other proxy values, this one is read from both hives regardless of
                // server mode. A value of exactly 1 in either hive enables it; other non-zero
                // values do not.
                var userFound = GetRegistryValue("HKCU", RegKeyLicenseService, ValNameProxyUseDefaultCredentials) as int?;
                var machineFound = GetRegistryValue("HKLM", RegKeyLicenseService, ValNameProxyUseDefaultCredentials) as int?;

                var found = (userFound == 1 || machineFound == 1) ? 1 : 0;

                return (found == 1);
            }
        }
        public static string ProxyName
        {
            get
            {
                // Returns null when the value is missing or not a string.
                var found = GetRegistryValue(ValNameProxyName) as string;
                return found;
            }
        }
        public static bool ProxyNeedsAuthentication
        {
            get
            {
                var found = GetRegistryValue(ValNameProxyNeedsAuthentication) as int?;
                return found.HasValue && (found != 0);
            }
        }
        public static string ProxyUserName
        {
            get
            {
                var found = GetRegistryValue(ValNameProxyUserName) as string;
                return found;
            }
        }
        public static string ProxyPassword
        {
            get
            {
                // This is the stored value, still encrypted, and callers decrypt it.
                var found = GetRegistryValue(ValNameProxyPassword) as string;
                return found;
            }
        }
        #endregion

        /// <summary> Get the value of the legacy 'UltimateID' value
        /// </summary>
        /// <returns>The legacy Ultimate ID, or null if not found
        /// </returns>
        public static string LegacyUltimateId
        {
            get
            {
                // note: we want to look in the CU entry before the LM key
                var found = GetRegistryValue("HKCU", RegKeyLegacyLicenseRegistry11, ValNameUltimateID) as string;

                if (!String.IsNullOrEmpty(found))
                    return found;

                // even weirder: we want to also look in the LM key directly, for admin - case, when logged in as admin
                return GetRegistryValue("HKLM", RegKeyLegacyLicenseRegistry11, ValNameUltimateID) as string;
            }
        }

        #region Private - Get the value of a registry key value
        // Make sure the value being read is plain text or a simple value without commas - this method does not (currently)
        // support returning the value as binary or correctly handle any values that include commas.

        /// <summary> Gets the given value of the license service key, from HKLM in server mode, otherwise from HKCU. </summary>
        /// <param name="valueName"> Name of the given value. </param>
        /// <returns> The registry value, or null if not found. </returns>
        static object GetRegistryValue(string valueName)
        {
            // Server mode selects the machine hive, so every user shares one proxy configuration.
            // Otherwise each user has their own.
            var toolsMode = ServerModeEnabled ? "HKLM" : "HKCU";
            return GetRegistryValue(toolsMode, RegKeyLicenseService, valueName);
        }

        /// <summary> Gets the subject value in the given registry. </summary>
        /// <param name="keyRoot"> The given registry key. </param>
        /// <param name="keyPath"> The given registry path. </param>
        /// <param name="valueName"> The given value name. </param>
        /// <returns> The registry value, or null if not found </returns>
        static object GetRegistryValue(string keyRoot, string keyPath, string valueName)
        {
            // Accepts the short names "HKLM" and "HKCU" as well as the full hive names. Any other
            // root throws.
            keyRoot = (keyRoot == "HKLM") ? "HKEY_LOCAL_MACHINE" :
                      (keyRoot == "HKCU") ? "HKEY_CURRENT_USER" : keyRoot;
            if (keyRoot != "HKEY_CURRENT_USER" && keyRoot != "HKEY_LOCAL_MACHINE")
                throw new Exception("Incorrect root registry key!!!!");

            object result = null;

            // Avoid built-in wrongly redirected values for 64bit platforms - needs access to real HKLM on machines
            var keyRootHive = (string.Compare("HKEY_CURRENT_USER", keyRoot, true) == 0) ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
            // The 32-bit view is read first and the 64-bit view only when the value is absent, so
            // on a 64-bit OS a value under WOW6432Node takes precedence. A missing key makes key
            // null, and the resulting exception is swallowed as "not found".
            try { using (var hklm = RegistryKey.OpenBaseKey(keyRootHive, RegistryView.Registry32)) using (var key = hklm.OpenSubKey(keyPath, writable: false)) { result = key.GetValue(valueName); } } catch { result = null; }
            if (result != null)
                return result;

            // Fallback to the native 64-bit view. On a 32-bit OS both views resolve to the same
            // registry.
            try { using (var rKey = RegistryKey.OpenBaseKey(keyRootHive, RegistryView.Registry64)) using (var key = rKey.OpenSubKey(keyPath, writable: false)) { result = key.GetValue(valueName); } } catch { result = null; }
            return result;

        }

        #endregion

    }
}
