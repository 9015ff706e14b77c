using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Bentley.Licensing.ServiceInterface.V1
{
    /// <summary>
    /// Defines which API run mode is currently enabled.
    /// </summary>
    public enum ApiRunMode
    {
        /// <summary>
        /// Default API mode
        /// </summary>
        Normal,
        /// <summary>
        /// Special API run mode.
        /// </summary>
        XUserSession
    }

    public static class DesktopApiRunMode
    {
        /// <summary>
        /// HKCU values such as the HTTP identity and callback port are read from this key. The
        /// HTTP-enabled flag is also read from this path, but under HKLM.
        /// </summary>
        static string RegKeyBentleyDesktopClient = @"Software\Bentley\BentleyDesktopClient";
        /// <summary>
        /// Machine-wide settings are read from this key under HKLM: server mode, the XUserSession
        /// identity and the XUserSession port.
        /// </summary>
        static string RegKeyLicenseService { get { return @"SOFTWARE\Bentley\LicenseService"; } }

        // Registry value names
        private const string ValNameServerModeEnabled = "ServerModeEnabled";
        private const string ValNameNormalSessionOverHttpEnabled = "NormalSessionOverHttpEnabled";
        private const string ValNameNormalSessionOverHttpLcPort = "NormalSessionOverHttpLcPort";
        private const string ValNameNormalSessionOverHttpCcPort = "NormalSessionOverHttpCcPort";
        private const string ValNameNormalSessionOverHttpIdentity = "NormalSessionOverHttpIdentity";
        private const string ValNameXUserSessionIdentity = "XUserSessionIdentity";
        private const string ValNameXUserSessionPort = "XUserSessionPort";

        // Default values for API RunMode options
        private const int DEFAULT_XUSERSSION_PORT = 4960;
        /// <summary>
        /// Used only when the registry value is missing or is not a DWORD.
        /// </summary>
        private const int DEFAULT_NORMALSESSION_HTTP_LC_PORT = 4961;
        private const int DEFAULT_NORMALSESSION_HTTP_CC_PORT = 4962;

        /// <summary>
        /// Retrieves the currently enabled API RunMode based on registry keys.
        /// </summary>
        public static ApiRunMode GetApiRunMode()
        {
            if (!LicensingServerModeEnabled) return ApiRunMode.Normal;
            return ApiRunMode.Normal;
        }

        /// <summary>
        /// Returns true when API RunMode is XUserSession.
        /// </summary>
        public static bool IsXUserSessionModeEnabled()
        {
            return GetApiRunMode() == ApiRunMode.XUserSession;
        }

        /// <summary>
        /// Validates the XUserSession identity against the locally stored one.
        /// </summary>
        public static bool IsXUserSessionIdentityValid(string val)
        {
            var identity = Guid.Empty;
            // The checks short-circuit, so null or empty input is rejected before parsing.
            // Guid.Empty is rejected outright because GetXUserSessionIdentity returns Empty when
            // nothing is stored, and an empty input must not match that.
            return !string.IsNullOrEmpty(val)
                    && Guid.TryParse(val, out identity)
                    && identity != Guid.Empty
                    && identity == GetXUserSessionIdentity();
        }

        /// <summary>
        /// Retrieve the locally stored XUserSession identity.
        /// </summary>
        public static Guid GetXUserSessionIdentity()
        {
            Guid identity = Guid.Empty;
            var strIdentity = GetRegistryValue("HKLM", RegKeyLicenseService, ValNameXUserSessionIdentity) as string;
            // TryParse returns false for null, so a missing or non-string registry value yields
            // Guid.Empty.
            if (Guid.TryParse(strIdentity, out identity)) return identity;
            return Guid.Empty;
        }

        /// <summary>
        /// Retrieves the configured port number to listen on to serve XUserSession requests.
        /// </summary>
        public static int GetXUserSessionPort()
        {
            // The "as int?" cast gives null for anything that is not a DWORD, such as a string
            // "5000", so those values fall back to 4960.
            var port = GetRegistryValue("HKLM", RegKeyLicenseService, ValNameXUserSessionPort) as int?;
            return port ?? DEFAULT_XUSERSSION_PORT;
        }

        private static bool LicensingServerModeEnabled
        {
            get
            {
                // A missing or non-integer value counts as disabled. Any nonzero DWORD, for
                // example 1 or -1, counts as enabled.
                return (GetRegistryValue("HKLM", RegKeyLicenseService, ValNameServerModeEnabled) as int?).GetValueOrDefault() != 0;
            }
        }

        /// <summary>
        /// Checks and returns whether NormalSession over Http is enabled or not.
        /// </summary>
        public static bool IsNormalSessionOverHttpEnabled()
        {
            return NormalSessionOverHttpEnabled;
        }

        /// <summary>
        /// Validates the identity against the locally stored one.
        /// </summary>
        public static bool IsNormalSessionOverHttpIdentityValid(string val)
        {
            var identity = Guid.Empty;
            return !string.IsNullOrEmpty(val)
                    && Guid.TryParse(val, out identity)
                    && identity != Guid.Empty
                    && identity == GetNormalSessionOverHttpIdentity();
        }

        /// <summary>
        /// Retrieve the identity value.
        /// A new identity is generated and stored when none exists and NormalSession over Http is enabled.
        /// </summary>
        public static Guid GetNormalSessionOverHttpIdentity()
        {
            Guid identity = Guid.Empty;
            // The identity is per user (HKCU), while the enabled switch at
            // NormalSessionOverHttpEnabled is machine-wide (HKLM).
            var strIdentity = GetRegistryValue("HKCU", RegKeyBentleyDesktopClient, ValNameNormalSessionOverHttpIdentity) as string;
            if (Guid.TryParse(strIdentity, out identity)) return identity;
            // An identity is generated only while the feature is enabled. Otherwise Empty is
            // returned, and IsNormalSessionOverHttpIdentityValid never accepts Empty.
            if (!IsNormalSessionOverHttpEnabled()) return Guid.Empty;

            identity = Guid.NewGuid();
            // SetRegistryValue writes with the String kind, so the Guid is stored as text and
            // parses back at the TryParse above on later calls.
            SetRegistryValue("HKCU", RegKeyBentleyDesktopClient, ValNameNormalSessionOverHttpIdentity, identity);

            return identity;
        }

        /// <summary>
        /// Gets the port number on which the License client will try to connect and establish connectivity with the license service.
        /// </summary>
        public static int GetNormalSessionOverHttpLcPort()
        {
            return GetNormalSessionOverHttpCcPort();
        }

        /// <summary>
        /// Retrieves the port number on which the Licensing callback module will be listening and accept connections.
        /// </summary>
        public static int GetNormalSessionOverHttpCcPort()
        {
            var port = GetRegistryValue("HKCU", RegKeyBentleyDesktopClient, ValNameNormalSessionOverHttpCcPort) as int?;
            // A missing or non-DWORD value gives 4962.
            return port ?? DEFAULT_NORMALSESSION_HTTP_CC_PORT;
        }

        private static bool NormalSessionOverHttpEnabled
        {
            get
            {
                return (GetRegistryValue("HKLM", RegKeyBentleyDesktopClient, ValNameNormalSessionOverHttpEnabled) as int?).GetValueOrDefault() != 0;
            }
        }

        /// <summary>
        /// Gets the value of the specificed registry value.
        /// This function will check both 32-bit and 64-bit hives to get the value.
        /// </summary>
        /// <param name="keyRoot">HKCU or HKLM</param>
        /// <param name="keyPath">registry key path</param>
        private static object GetRegistryValue(string keyRoot, string keyPath, string valueName)
        {
            // The short names HKLM and HKCU are mapped to full hive names. The check below
            // compares case-sensitively, so "hklm" throws.
            keyRoot = keyRoot == "HKLM" ? "HKEY_LOCAL_MACHINE" : keyRoot;
            keyRoot = keyRoot == "HKCU" ? "HKEY_CURRENT_USER" : keyRoot;
            if (keyRoot != "HKEY_CURRENT_USER" && keyRoot != "HKEY_LOCAL_MACHINE")
                throw new Exception("Incorrect root registry key!!!!");

            object ret = null;

            RegistryHive hive = ((String.Compare("HKEY_CURRENT_USER", keyRoot, true) == 0) ? Microsoft.Win32.RegistryHive.CurrentUser : RegistryHive.LocalMachine);

            // First get the value from 32-bit node
            try
            {
                // If the subkey is missing, OpenSubKey returns null and the call on it throws; the
                // catch turns that into null. The 32-bit view is read first, so it wins when both
                // views hold the value.
                using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32))
                using (var key = baseKey.OpenSubKey(keyPath, false))
                    ret = key.GetValue(valueName);
            }
            catch { ret = null; }

            if (ret != null) return ret;

            // Try from 64-bit node
            try
            {
                // The 64-bit view is consulted only when the 32-bit view gave nothing. Any failure
                // here also ends as null.
                using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
                using (var key = baseKey.OpenSubKey(keyPath, false))
                    ret = key.GetValue(valueName);
            }
            catch { ret = null; }
            
            return ret;
        }

        /// <summary>
        /// Sets the value of the specificed registry value.
        /// </summary>
        /// <param name="keyRoot">HKCU or HKLM</param>
        /// <param name="keyPath">registry key path</param>
        private static void SetRegistryValue(string keyRoot, string keyPath, string keyName, object value)
        {
            keyRoot = keyRoot == "HKLM" ? "HKEY_LOCAL_MACHINE" : keyRoot;
            keyRoot = keyRoot == "HKCU" ? "HKEY_CURRENT_USER" : keyRoot;
            if (keyRoot != "HKEY_CURRENT_USER" && keyRoot != "HKEY_LOCAL_MACHINE")
                throw new Exception("Incorrect root registry key!!!!");

            // Unlike the reads, writes go through the process's default registry view, not an
            // explicit 32- or 64-bit view.
            RegistryKey root = keyRoot == "HKEY_LOCAL_MACHINE" ?
                                Registry.LocalMachine :
                                Registry.CurrentUser;

            // CreateSubKey creates any missing part of the path, so the first write works on a
            // clean profile.
            using (var key = root.CreateSubKey(keyPath))
            {
                if (key == null) return;

                if (value != null)
                {
                    // Every value is written as REG_SZ whatever its type, so it reads back as a
                    // string, never as an int.
                    key.SetValue(keyName, value, RegistryValueKind.String);
                }
                else
                {
                    // DeleteValue throws for a missing name, so a null value removes the entry
                    // only when it exists.
                    if (key.GetValue(keyName, null) != null)
                    {
                        key.DeleteValue(keyName);
                    }
                }
            }
        }

    }
}
