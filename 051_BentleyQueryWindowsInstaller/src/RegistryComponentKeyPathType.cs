using Microsoft.Win32;

namespace Bentley.QueryWindowsInstaller
    {
    /// <summary>
    /// A Component's Keypath type that determines if the keypath points to a registry Key 
    /// </summary>
    class RegistryComponentKeyPathType : IComponentKeyPathType
        {
        /// <summary>
        /// Returns true if the keypath points to a registry key
        /// </summary>
        /// <param name="keyPath"></param>
        /// <returns></returns>
        public bool IsType (string keyPath)
            {
            // A key path counts as registry when its root index before the colon maps to a hive.
            return RegistryComponentKeyPath.GetRootKey (keyPath).HasValue;
            }


        /// <summary>
        /// Creates the object that describes the registry root, view, and subkey
        /// </summary>
        /// <param name="keyPath"></param>
        /// <returns></returns>
        public IComponentKeyPath CreateKeyPathObject (string keyPath)
            {
            RegistryComponentKeyPath registryKeyPath = new RegistryComponentKeyPath (keyPath);
            return registryKeyPath;
            }
        }
    }
