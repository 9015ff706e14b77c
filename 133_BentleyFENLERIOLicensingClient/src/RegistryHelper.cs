/*
 * Reads a registry value by trying HKLM and then HKCU, and within each hive the 32-bit view before
 * the 64-bit view, so the first non-null value found wins. The public method calls the private
 * overload once per hive. Read failures are swallowed and come back as null; only an unknown root
 * name throws.
 */
using Microsoft.Win32;
using System;

namespace Bentley.FENLERIO.Licensing.Client
{
    /// <summary>
    /// A helper for registry access
    /// </summary>
    public class RegistryHelper
    {
        /// <summary>
        /// Get a value on HKEY_LOCAL_MACHINE, falling back to HKEY_CURRENT_USER
        /// </summary>
        /// <param name="keyPath">key path</param>
        /// <param name="valueName">value name</param>
        /// <returns>null is the value has not been found, the value otherwise</returns>
        public static object GetRegistryValue(string keyPath, string valueName)
        {
            // HKCU is read only when HKLM yields null, so a machine-wide value shadows a per-user
            // one.
            object val = GetRegistryValue("HKLM", keyPath, valueName);
            if (val == null)
                val = GetRegistryValue("HKCU", keyPath, valueName);
            return val;
        }

        private static object GetRegistryValue(string keyRoot, string keyPath, string valueName)
        {
            // Expands the short aliases; any other string passes through unchanged and is rejected
            // by the check below unless it is already a full hive name.
            keyRoot = keyRoot == "HKLM" ? "HKEY_LOCAL_MACHINE" : keyRoot == "HKCU" ? "HKEY_CURRENT_USER" : keyRoot;

            if ((keyRoot != "HKEY_CURRENT_USER") && (keyRoot != "HKEY_LOCAL_MACHINE"))
                throw new Exception("Incorrect root registry key");

            object val = null;
            RegistryHive hive = (0 == string.Compare("HKEY_CURRENT_USER", keyRoot, true)) ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
            try
            {
                using (RegistryKey wowKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32))
                {
                    using (RegistryKey key = wowKey.OpenSubKey(keyPath, false))
                    {
                        // A missing subkey gives a null key, and the null-conditional turns that
                        // into a null value instead of an exception.
                        val = key?.GetValue(valueName);
                    }
                }
            }
            catch
            {
                // Any failure, such as denied access, counts as a missing value, so the 64-bit
                // view and then HKCU are still tried.
                val = null;
            }
            // The 64-bit view is read only when the 32-bit view gave nothing.
            if (null != val)
                return val;
            try
            {
                using (RegistryKey wowKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
                {
                    using (RegistryKey key = wowKey.OpenSubKey(keyPath, false))
                    {
                        val = key?.GetValue(valueName);
                    }
                }
            }
            catch
            {
                val = null;
            }
            return val;
        }
    }
}
