using Microsoft.Win32;
using System;

namespace Bentley.FENLERIO.Licensing.Client
{
    /// <summary>
    /// Helpers functions for using X session
    /// </summary>
    public static class XSessionHelpers
    {
        /// <summary>
        /// These defaults are used when the matching registry value is absent or is not a DWORD.
        /// </summary>
        private const int DEFAULT_XUSERSSION_PORT = 4949;

        private const int DEFAULT_NORMALSESSION_HTTP_LC_PORT = 4950;
        private const int DEFAULT_NORMALSESSION_HTTP_CC_PORT = 4951;

        /// <summary>
        /// API run mode enum
        /// </summary>
        public enum ApiRunMode
        {
            /// <summary>
            /// Normal mode, single API instance
            /// </summary>
            Normal,

            /// <summary>
            /// X user session mode, API instances managed by activity service
            /// </summary>
            XUserSession
        }

        /// <summary>
        /// Get how the API should run
        /// </summary>
        public static ApiRunMode GetApiRunMode()
        {
            return ApiRunMode.Normal;
        }

        /// <summary>
        /// Check if XUserSession mode is enabled, i.e. the API run mode is XUserSession.
        /// </summary>
        /// <returns>True if XUserSession mode is enabled</returns>
        public static bool IsXUserSessionModeEnabled()
        {
            return GetApiRunMode() == ApiRunMode.XUserSession;
        }

        /// <summary>
        /// Check if identity is valid i.e. non empty guid matching the stored one
        /// </summary>
        /// <param name="val">identity to check</param>
        /// <returns>True if valid</returns>
        public static bool IsXUserSessionIdentityValid(string val)
        {
            // Guid.Empty is rejected explicitly, so when no identity is stored
            // (GetXUserSessionIdentity returns Guid.Empty) no input can be valid.
            Guid guidVal = Guid.Empty;
            return
                !string.IsNullOrEmpty(val) &&
                Guid.TryParse(val, out guidVal) &&
                guidVal != Guid.Empty &&
                guidVal == GetXUserSessionIdentity();
        }

        private static string RegKeyLicenseService
        {
            get { return @"SOFTWARE\Bentley\LicenseService"; }
        }

        private static string RegKeyLicenseServiceInstall
        {
            get { return @"SOFTWARE\Bentley\LicenseService\Install"; }
        }

        private static string RegKeyBentleyDesktopClient = @"Software\Bentley\BentleyDesktopClient";
        private const string ValNameServerModeEnabled = "ServerModeEnabled";

        private const string ValNameNormalSessionOverHttpEnabled = "NormalSessionOverHttpEnabled";
        private const string ValNameNormalSessionOverHttpLcPort = "NormalSessionOverHttpLcPort";
        private const string ValNameNormalSessionOverHttpCcPort = "NormalSessionOverHttpCcPort";
        private const string ValNameNormalSessionOverHttpIdentity = "NormalSessionOverHttpIdentity";
        private const string ValNameXUserSessionPort = "XUserSessionPort";
        private const string ValNameXUserSessionIdentity = "XUserSessionIdentity";

        /// <summary>
        /// Get the XUserSession identity
        /// </summary>
        /// <returns>Identity or empty guid if not specified</returns>
        public static Guid GetXUserSessionIdentity()
        {
            Guid identity = Guid.Empty;

            // Read from HKLM only. A missing value, a non-string value or unparsable text all give
            // Guid.Empty, since TryParse leaves identity as Guid.Empty on failure.
            var val = GetRegistryValue("HKLM", RegKeyBentleyDesktopClient, ValNameXUserSessionIdentity) as string;
            if (Guid.TryParse(val, out identity))
                return identity;

            return identity;
        }

        /// <summary>
        /// Get the XUserSession port to use for Named Pipe
        /// </summary>
        /// <returns>the default port if not defined, the port to use otherwise</returns>
        public static int GetXUserSessionPort()
        {
            // "as int?" matches only a REG_DWORD. A string or QWORD value falls back to 4949, as
            // does a missing one.
            int port = (GetRegistryValue("HKLM", RegKeyBentleyDesktopClient, ValNameXUserSessionPort) as int?) ?? DEFAULT_XUSERSSION_PORT;
            return port;
        }

        private static bool LicensingServerModeEnabled
        {
            get { return ((GetRegistryValue("HKLM", RegKeyLicenseService, ValNameServerModeEnabled) as int?) ?? 0) != 0; }
        }

        /// <summary>
        /// Check if NormalSessionOverHttp mode is enabled, i.e. the "NormalSessionOverHttpEnabled" registry value is non zero.
        /// </summary>
        /// <returns>True if NormalSessionOverHttp mode is enabled</returns>
        public static bool IsNormalSessionOverHttpEnabled()
        {
            return NormalSessionOverHttpEnabled;
        }

        /// <summary>
        /// Check if NormalSessionOverHttp identity is valid i.e. non empty guid matching the stored one
        /// </summary>
        /// <param name="val">identity to check</param>
        /// <returns>True if valid</returns>
        public static bool IsNormalSessionOverHttpIdentityValid(string val)
        {
            // The stored identity comes from HKCU and may be created by this very call (see
            // GetNormalSessionOverHttpIdentity).
            Guid guidVal = Guid.Empty;
            return
                !string.IsNullOrEmpty(val) &&
                Guid.TryParse(val, out guidVal) &&
                guidVal != Guid.Empty &&
                guidVal == GetNormalSessionOverHttpIdentity();
        }

        /// <summary>
        /// Get the NormalSessionOverHttp identity
        /// </summary>
        /// <returns>Identity or empty guid if not specified</returns>
        public static Guid GetNormalSessionOverHttpIdentity()
        {
            Guid identity = Guid.Empty;

            // The identity is kept per user in HKCU, while the enable flag is machine-wide in
            // HKLM.
            var val = GetRegistryValue("HKCU", RegKeyBentleyDesktopClient, ValNameNormalSessionOverHttpIdentity) as string;
            if (!Guid.TryParse(val, out identity))
            {
                // With the mode off nothing is written and Guid.Empty is returned, so every
                // identity check fails.
                if (!IsNormalSessionOverHttpEnabled())
                    return Guid.Empty;

                // The first call with the mode on creates a random identity and stores it, so
                // later calls for this user read back the same GUID.
                identity = Guid.NewGuid();
                SetRegistryValue("HKCU", RegKeyBentleyDesktopClient, ValNameNormalSessionOverHttpIdentity, identity);
            }

            return identity;
        }

        /// <summary>
        /// Get LC port to use for HTTP communication in NormalSessionOverHttp mode
        /// </summary>
        /// <returns>the CC port</returns>
        public static int GetNormalSessionOverHttpLcPort()
        {
            return GetNormalSessionOverHttpCcPort();
        }

        /// <summary>
        /// Get CC port to use for HTTP communication in NormalSessionOverHttp mode
        /// </summary>
        /// <returns>the default port if not defined, the port to use otherwise</returns>
        public static int GetNormalSessionOverHttpCcPort()
        {
            // Only a REG_DWORD is used, as for the XUserSession port. Anything else gives 4951.
            return (GetRegistryValue("HKCU", RegKeyBentleyDesktopClient, ValNameNormalSessionOverHttpCcPort) as int?) ?? DEFAULT_NORMALSESSION_HTTP_CC_PORT;
        }

        private static bool NormalSessionOverHttpEnabled
        {
            // A non-zero DWORD enables the mode. A missing or non-DWORD value means disabled.
            get { return ((GetRegistryValue("HKLM", RegKeyBentleyDesktopClient, ValNameNormalSessionOverHttpEnabled) as int?) ?? 0) != 0; }
        }

        /// <summary>
        /// Generic method for reading tied in XSessionHelpers registry values for HKCU and HKLM (no HKLM\Machine though)
        /// </summary>
        /// <param name="keyRoot">specify if read from HKLM or HKCU (or HKEY_LOCAL_MACHINE or HKEY_CURRENT_USER)</param>
        /// <param name="keyPath">registry key path</param>
        /// <param name="valueName">registry value name to read</param>
        /// <returns>A variant for the value or null if not existing</returns>
        private static object GetRegistryValue(string keyRoot, string keyPath, string valueName)
        {
            // Unlike RegistryHelper, there is no HKLM-to-HKCU fallback here. Only the given root
            // is read, 32-bit view first, then 64-bit.
            keyRoot = keyRoot == "HKLM" ? "HKEY_LOCAL_MACHINE" : keyRoot == "HKCU" ? "HKEY_CURRENT_USER" : keyRoot;

            if ((keyRoot != "HKEY_CURRENT_USER") && (keyRoot != "HKEY_LOCAL_MACHINE"))
                throw new Exception("Incorrect root registry key!!!!");

            object val = null;
            RegistryHive hive = (0 == string.Compare("HKEY_CURRENT_USER", keyRoot, true)) ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
            try
            {
                using (RegistryKey wowKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32))
                {
                    using (RegistryKey key = wowKey.OpenSubKey(keyPath, false))
                    {
                        // When the key does not exist, key is null and this call throws. The catch
                        // turns that into null, so the 64-bit view is still tried.
                        val = key.GetValue(valueName);
                    }
                }
            }
            catch
            {
                val = null;
            }

            if (null != val)
                return val;

            try
            {
                using (RegistryKey wowKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
                {
                    using (RegistryKey key = wowKey.OpenSubKey(keyPath, false))
                    {
                        val = key.GetValue(valueName);
                    }
                }
            }
            catch
            {
                val = null;
            }

            return val;
        }

        /// <summary>
        /// Generic method for writing tied in XSessionHelpers registry values for HKCU (no HKLM\Machine though)
        /// </summary>
        /// <param name="keyRoot">specify if read from HKLM or HKCU (or HKEY_LOCAL_MACHINE or HKEY_CURRENT_USER)</param>
        /// <param name="keyPath">registry key path</param>
        /// <param name="keyName">registry key name to write</param>
        /// <param name="value">value to write</param>
        private static void SetRegistryValue(string keyRoot, string keyPath, string keyName, object value)
        {
            keyRoot = keyRoot == "HKLM" ? "HKEY_LOCAL_MACHINE" : keyRoot == "HKCU" ? "HKEY_CURRENT_USER" : keyRoot;

            if ((keyRoot != "HKEY_CURRENT_USER") && (keyRoot != "HKEY_LOCAL_MACHINE"))
                throw new Exception("Incorrect root registry key!!!!");

            var rk = keyRoot == "HKEY_LOCAL_MACHINE" ? Registry.LocalMachine : Registry.CurrentUser;
            // CreateSubKey opens the key for writing, creating it if needed. Its exceptions, such
            // as lacking write access, are not caught and reach the caller.
            using (RegistryKey keyHndle = rk.CreateSubKey(keyPath))
            {
                if (keyHndle == null)
                    return;

                // A non-null value is stored as REG_SZ in its string form. A Guid becomes its
                // standard hyphenated text, which Guid.TryParse reads back. Null deletes the value
                // if present.
                if (value != null)
                    keyHndle.SetValue(keyName, value, RegistryValueKind.String);
                else if (keyHndle.GetValue(keyName) != null)
                    keyHndle.DeleteValue(keyName);
            }
        }
    }
}
