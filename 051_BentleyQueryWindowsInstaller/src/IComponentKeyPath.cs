namespace Bentley.QueryWindowsInstaller
    {
    /// <summary>
    /// Wrapper to a keypath type that is found in the file, registry, of odbcEntry.
    /// </summary>
    internal interface IComponentKeyPath
        {
        /// <summary>
        /// Returns the key path text unchanged.
        /// </summary>
        string Path ();
        }
    }
