using Microsoft.Win32;
using System;

namespace Bentley.QueryWindowsInstaller
    {
    /// <summary>
    /// Describes the root, subkey and view for a registry location
    /// </summary>
    public sealed class RegistryComponentKeyPath : IComponentKeyPath
        {
        /// <summary>
        /// Gets the registry root
        /// </summary>
        public RegistryHive Hive { get; private set; }
        /// <summary>
        /// Gets the registry subkey
        /// </summary>
        public string SubKey { get; private set; }
        /// <summary>
        /// Gets the registry view for 32/64 bit registry
        /// </summary>
        public RegistryView View { get; private set; }

        private string _fullKeyPath;

        /// <summary>
        /// Constructs the RegistryComponentKeyPath object. it parses the 
        /// keyPath string passed in (located in the MSI IdtComponentKeyPath table)
        /// to determine the registry root, subkey, and view properties.
        /// </summary>
        /// <param name="keyPath"></param>
        public RegistryComponentKeyPath (string keyPath)
            {
            // Kept unparsed so Path() returns exactly what came in.
            _fullKeyPath = keyPath;

            var hive = GetRootKey (keyPath);
            if (!hive.HasValue)
                throw new Exception ("Not a valid registry root");

            Hive = hive.Value;

            // hive root is index 0, so remove it from the path
            var subkey = keyPath.Replace (GetPathRoot (keyPath) + ":", "");

            // if we have ProductRegistryID, remove it and everything after it to get the subkey
            var found = subkey.LastIndexOf ("ProductRegistryID");
            if (found > 0)
                subkey = subkey.Remove (found);

            // trim extra backslashes from simple ProductRegistryKey strings
            SubKey = subkey.Trim (new char[] { '\\' });

            // View is 32 or 64 bit registry access. view represents XX-bit view of the registry
            View = GetView (GetPathRoot (keyPath));
            }

        /// <summary>
        /// retrieves the root of a registry key (like 'Hive:SubKey'). if no root can be
        /// determined, returns an empty string.
        /// </summary>
        /// <param name="path">path to look at</param>
        /// <returns>root string</returns>
        static string GetPathRoot (string path)
            {
            // path root is seperated from the rest of the keypath with a colon
            var pathRootIndex = path.IndexOf (":");

            // A colon at position 0 gives no root, the same as no colon at all.
            if (pathRootIndex > 0)
                {
                return path.Substring (0, pathRootIndex);
                }

            return string.Empty;
            }

        /// <summary>
        /// gets the registry view of that particular key path
        /// </summary>
        /// <param name="rootPath"></param>
        /// <returns></returns>
        static RegistryView GetView (string rootPath)
            {
            try
                {
                // window's registry views are the range of (20-28). so subract by 20 after cast to ascertain whether it is 32 or 64
                int rootIdx = System.Convert.ToInt32 (rootPath);

                // 64 bit display
                if (rootIdx >= 20)
                    return RegistryView.Registry64;
                else // (including rootIdx < 20) < 20 means probably bottom of range of (0 - 3)
                    return RegistryView.Registry32;
                }
            catch { } // int32 conversion failed

            return RegistryView.Default;
            }

        /// <summary>
        /// given a registry path string, returns the RegistryHive that
        /// represnets the location's root (like HKEY_LOCAL_MACHINE). if
        /// the path has no valid root, then <value>null</value> is returned.
        /// </summary>
        /// <param name="registryPath"></param>
        /// <returns>null if has no valid root</returns>
        internal static RegistryHive? GetRootKey (string registryPath)
            {
            // split out the root key (HKEY_LOCAL_MACHINE\Software\Blah)
            string root = GetPathRoot (registryPath);

            if (string.IsNullOrEmpty (root))
                return null;

            int rootIdx;
            try
                {
                // window's registry views are the range of (20-42). so subract by 20 after cast to ascertain
                rootIdx = System.Convert.ToInt32 (root);

                // 0 to 3 and 20 to 23 name the same four hives; the tens digit only chooses the
                // view.
                switch (rootIdx)
                    {
                    case 0:
                    case 20:
                        return RegistryHive.ClassesRoot;
                    case 1:
                    case 21:
                        return RegistryHive.CurrentUser;
                    case 2:
                    case 22:
                        return RegistryHive.LocalMachine;
                    case 3:
                    case 23:
                        return RegistryHive.Users;
                    default:
                        // bad paths go boom :)
                        break;
                    }
                }
            catch { } // conversion of root to int failed

            return null;
            }

        /// <summary>
        /// returns the full key path
        /// </summary>
        /// <returns></returns>
        public string Path ()
            {
            return _fullKeyPath;
            }
        }
    }
