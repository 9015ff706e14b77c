/*
 * Declares P/Invoke signatures for the advapi32 registry functions and the predefined root-key
 * handles, so callers can open, read, enumerate and delete keys with explicit control of the WOW64
 * view. Each function returns its Win32 status code as a uint, with 0 meaning success, so callers
 * check the return value instead of catching exceptions. RegistryKeyX opens a key from one of the
 * root handles with RegOpenKeyEx, reads and enumerates through the resulting handle, and releases
 * it with RegCloseKey.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;

namespace WixInstallBA
{
    /// <summary>
    /// The extern methods are public so other classes in this assembly can call them, while the
    /// internal class keeps them out of reach of other assemblies; that is why CA1401 is
    /// suppressed.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1401:PInvokesShouldNotBeVisible")]
    internal sealed class RegistryInterop
    {
        /// <summary>
        /// samDesired combines access rights with KEY_WOW64_64KEY or KEY_WOW64_32KEY to pick the
        /// registry view; after a nonzero return phkResult is not a usable handle, which is why
        /// RegistryKeyX resets its handle to zero.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint RegOpenKeyEx(
            UIntPtr hKey,
            string lpSubKey,
            uint ulOptions,
            int samDesired,
            out UIntPtr phkResult);

        /// <summary>
        /// Each handle opened through RegOpenKeyEx must be passed here once; the predefined root
        /// handles need no closing.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint RegCloseKey(UIntPtr hKey);

        /// <summary>
        /// Meant to be called twice: with lpData as IntPtr.Zero it only reports the type and the
        /// byte count in lpcbData, then a buffer of that size fetches the data; lpcbData counts
        /// bytes, including a string's terminator.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint RegQueryValueEx(
     UIntPtr hKey,
     string lpValueName,
     IntPtr lpReserved,
     ref uint lpType,
     IntPtr lpData,
     ref int lpcbData);

        /// <summary>
        /// samDesired selects the WOW64 view of the key to delete, as in RegOpenKeyEx, and the key
        /// must have no subkeys, whereas RegDeleteTree removes a whole subtree with its values.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint RegDeleteKeyEx(UIntPtr hKey, [MarshalAs(UnmanagedType.LPWStr)] string lpSubKey, uint samDesired, IntPtr reserved);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint RegDeleteTree(UIntPtr hKey, [MarshalAs(UnmanagedType.LPWStr)] string lpSubKey);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint RegDeleteValue(UIntPtr keyHandle, string valueName);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint RegQueryInfoKey(
            UIntPtr hkey,
            out StringBuilder lpClass,
            ref uint lpcbClass,
            IntPtr lpReserved,
            out uint lpcSubKeys,
            out uint lpcbMaxSubKeyLen,
            out uint lpcbMaxClassLen,
            out uint lpcValues,
            out uint lpcbMaxValueNameLen,
            out uint lpcbMaxValueLen,
            out uint lpcbSecurityDescriptor,
            IntPtr lpftLastWriteTime);

        /// <summary>
        /// lpcbName is in characters and is overwritten with the name length, so it must be reset
        /// before each call; a nonzero code such as ERROR_NO_MORE_ITEMS once index passes the last
        /// subkey is what ends enumeration loops.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegEnumKeyExW", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint RegEnumKeyEx(
            UIntPtr hkey,
            uint index,
            [MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpName,
            ref uint lpcbName,
            IntPtr reserved,
            IntPtr lpClass,
            IntPtr lpcbClass,
            out Int64 lpftLastWriteTime);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint RegEnableReflectionKey(UIntPtr hBase);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint RegDisableReflectionKey(UIntPtr hBase);


        #region WellKnownKeys

        /// <summary>
        /// Predefined Key HKEY_LOCAL_MACHINE
        /// </summary>
        public static readonly UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002);

        /// <summary>
        /// Predefined Key HKEY_CURRENT_USER
        /// </summary>
        public static readonly UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001);

        /// <summary>
        /// Predefined Key HKEY_CLASSES_ROOT
        /// </summary>
        public static readonly UIntPtr HKEY_CLASSES_ROOT = new UIntPtr(0x80000000);

        /// <summary>
        /// Predefined Key HKEY_USERS
        /// </summary>
        public static readonly UIntPtr HKEY_USERS = new UIntPtr(0x80000003);

        /// <summary>
        /// Predefined Key HKEY_CURRENT_CONFIG
        /// </summary>
        public static readonly UIntPtr HKEY_CURRENT_CONFIG = new UIntPtr(0x80000005);

        #endregion
    }
}
