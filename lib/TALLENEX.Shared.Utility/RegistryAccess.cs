using System;
using Microsoft.Win32;

namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// Reads and writes string values under HKEY_LOCAL_MACHINE. The NoLog calls report failure
    /// only through their result and log nothing.
    /// </summary>
    public static class RegistryAccess
    {
        /// <summary>
        /// False, with value null, when the key or value is missing or cannot be read.
        /// </summary>
        public static bool GetLocalMachineValueNoLog(string keyPath, string valueName, out string value)
        {
            value = null;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath))
                {
                    object stored = key == null ? null : key.GetValue(valueName);
                    if (stored == null)
                    {
                        return false;
                    }

                    value = stored.ToString();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the key when missing. False when it cannot be written, for example without
        /// rights to the machine hive.
        /// </summary>
        public static bool SetLocalMachineValueNoLog(string keyPath, string valueName, string value)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyPath))
                {
                    key.SetValue(valueName, value);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
