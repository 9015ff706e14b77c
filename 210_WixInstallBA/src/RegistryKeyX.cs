using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace WixInstallBA
{
    /// <summary>
    /// Thin wrapper over a raw advapi32 key handle, so the 32-bit or 64-bit registry view can be
    /// chosen explicitly. A zero handle means "not open"; every member checks for it instead of
    /// throwing.
    /// </summary>
    public class RegistryKeyX : IDisposable
    {
        private RegistryViewX _registryViewX;
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed.")]
        private static RegistryKeyX _localMachine32;
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Reviewed.")]
        private static RegistryKeyX _localMachine64;
        /// <summary>
        /// Registry key of hive HKEY_LOCAL_MACHINE for 32-bit view.
        /// This only accessible for Read/Enum/Query operations
        /// </summary>
        public static RegistryKeyX LocalMachine32
        {
            get
            {
                // Lazily opened and cached for the process lifetime. If opening fails, the field
                // stays null and the next access tries again.
                if (_localMachine32 == null)
                {
                    try
                    {
                        // An empty subkey makes RegOpenKeyEx return a handle to the predefined
                        // hive itself, forced into the 32-bit view.
                        _localMachine32 = new RegistryKeyX(RegistryInterop.HKEY_LOCAL_MACHINE, string.Empty, REGOPTIONS.Read, RegistryViewX.X86);
                    }
                    catch { }
                }

                return _localMachine32;
            }
        }

        /// <summary>
        /// Registry key of hive HKEY_LOCAL_MACHINE for 64-bit view.
        /// This only accessible for Read/Enum/Query operations
        /// </summary>
        public static RegistryKeyX LocalMachine64
        {
            get
            {
                if (_localMachine64 == null)
                {
                    try
                    {
                        // Same as the 32-bit root, but forced into the 64-bit view.
                        _localMachine64 = new RegistryKeyX(RegistryInterop.HKEY_LOCAL_MACHINE, string.Empty, REGOPTIONS.Read, RegistryViewX.X64);
                    }
                    catch { }
                }

                return _localMachine64;
            }
        }


        private UIntPtr _registryKeyPtr = new UIntPtr(0);

        /// <summary>
        /// Delimited Paths
        /// </summary>
        /// <param name="rootKey"></param>
        /// <param name="subKey"></param>
        /// <param name="openOptions"></param>
        /// <param name="view"></param>
        private RegistryKeyX(UIntPtr rootKey, [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources", Justification = "Reserved.")] string subKey, REGOPTIONS openOptions, RegistryViewX view = RegistryViewX.NONE)
        {
            _registryViewX = view;
            // The view flag is added to every open, so child keys opened through OpenSubKey stay
            // in the same view as their parent.
            if (_registryViewX == RegistryViewX.X64)
            {
                openOptions = openOptions | REGOPTIONS.KEY_WOW64_64KEY;
            }
            else if (_registryViewX == RegistryViewX.X86)
            {
                openOptions = openOptions | REGOPTIONS.KEY_WOW64_32KEY;
            }

            uint ret = RegistryInterop.RegOpenKeyEx(
                                        rootKey,
                                        subKey,
                                        0,
                                        (int)(openOptions),
                                        out _registryKeyPtr);
            // A failed open leaves a zero handle instead of throwing. Callers get a key object
            // whose reads return null or an empty list.
            if (ret != 0)
            {
                _registryKeyPtr = new UIntPtr(0);
            }
        }

        // Right now this framework has limitation as follow:
        // 1. It doesn't have all thenecessaryAPIs
        // 2. It doesn't support all the type of RegistryValueKind. 

        /// <summary>
        /// Open the Sub-key inside the registry keys
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="options"></param>
        /// <returns>RegistryKeyX if the operation is successful else this operation will return null</returns>
        public RegistryKeyX OpenSubKey(string subkey, REGOPTIONS options = REGOPTIONS.Read)
        {
            RegistryKeyX openedSubKey = null;
            // Opening under a closed or never-opened key returns null, not an invalid wrapper.
            if (_registryKeyPtr != new UIntPtr(0))
            {
                try
                {
                    openedSubKey = new RegistryKeyX(_registryKeyPtr, subkey, options, _registryViewX);
                }
                catch
                {
                    // Nothing to do if this fail to open the registry.
                }
            }
            else
            {
                return null;
            }

            return openedSubKey;
        }

        /// <summary>
        /// Enumerate all the sub keys in the base rkey
        /// </summary>
        /// <returns>A list of the sub key names if the base key is successfully opened else an empty list</returns>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public IEnumerable<string> GetSubKeyNames()
        {
            List<string> subkeys = new List<string>();
            uint subKeyIndex = 0;
            if (_registryKeyPtr != new UIntPtr(0))
            {
                // Keeps enumerating until RegEnumKeyEx returns a nonzero code. That is normally
                // ERROR_NO_MORE_ITEMS, but any error also ends the loop.
                for (uint ret = 0; ret == 0;)
                {
                    // The buffer and size are reset on every call, because RegEnumKeyEx overwrites
                    // the size with the length actually written. 256 characters covers the
                    // registry's 255-character key-name limit plus the terminator.
                    StringBuilder subKeyName = new StringBuilder(256);
                    uint subKeyNameSize = 256;
                    Int64 lastWriteTime = 0;
                    ret = RegistryInterop.RegEnumKeyEx(
                                _registryKeyPtr,
                                subKeyIndex,
                                subKeyName,
                                ref subKeyNameSize,
                                IntPtr.Zero,
                                IntPtr.Zero,
                                IntPtr.Zero,
                                out lastWriteTime);

                    // ret is unsigned, so this test is always true. The empty-name check below is
                    // what skips the final failed call.
                    if (ret >= 0)
                    {
                        if (subKeyName.Length > 0)
                        {
                            subkeys.Add(subKeyName.ToString());
                        }
                    }

                    subKeyIndex++;
                }
            }

            return subkeys;

        }

        /// <summary>
        /// Get the registry value
        /// </summary>
        /// <param name="name"></param>
        /// <returns>Returns unboxed value if execution is successful or else return null</returns>
        public object GetValue(string name)
        {
            if (_registryKeyPtr == new UIntPtr(0))
            {
                return null;
            }

            // Two-step query: first ask for the size with a null buffer, then allocate exactly
            // that many bytes and read again.
            int bufferSize = 0;
            uint type = 0;
            string resultString = string.Empty;
            IntPtr buffer = IntPtr.Zero;
            try
            {
                // get the size of the data to return
                uint ret = RegistryInterop.RegQueryValueEx(
                           _registryKeyPtr,       // handle of key to query 
                           name,               // address of name of value to query 
                           IntPtr.Zero, // reserved 
                           ref type, // address of buffer for value type 
                           IntPtr.Zero,       // address of data buffer 
                           ref bufferSize); ; // address of data buffer size 
                // A missing value, or one with zero bytes of data, returns null.
                if (ret != 0 || bufferSize == 0)
                {
                    return null;
                }

                // allocate memory for the value string
                buffer = Marshal.AllocHGlobal(bufferSize);

                // get the value string
                ret = RegistryInterop.RegQueryValueEx(
                                         _registryKeyPtr,    // handle of key to query 
                                         name,               // address of name of value to query 
                                         IntPtr.Zero, // reserved 
                                         ref type, // address of buffer for value type 
                                         buffer, // address of data buffer 
                                         ref bufferSize);   // address of data buffer size 
                if (ret != 0)
                {
                    // A failure on the second read returns an empty string, not null, unlike a
                    // failure on the first.
                    return string.Empty;
                }

                // Only REG_SZ, returned as a string, and REG_DWORD, returned as a boxed int, are
                // decoded. Every other type falls through and returns null.
                switch ((RegistryValueKind)type)
                {
                    case RegistryValueKind.String:
                        resultString = Marshal.PtrToStringUni(buffer);
                        return resultString;
                    case RegistryValueKind.DWord:
                        int intResult = Marshal.ReadInt32(buffer);
                        return intResult;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(string.Format("Exception message: {0}, Stack: {1}", e.Message, e.StackTrace));
            }
            finally
            {
                // FreeHGlobal accepts IntPtr.Zero, so this is also reached when the early return
                // happens before allocation.
                Marshal.FreeHGlobal(buffer);
            }

            return null;
        }

        public void Close()
        {

            if (_registryKeyPtr != new UIntPtr(0))
            {
                try
                {
                    RegistryInterop.RegCloseKey(_registryKeyPtr);
                }
                catch
                {
                }

                // The handle is zeroed even if RegCloseKey threw, so a second Close or Dispose
                // never closes it twice.
                _registryKeyPtr = new UIntPtr(0);
            }

        }

        public void Dispose()
        {
            Close();
        }
    }
}
