using System;

namespace Bentley.Licensing.LicenseManagement.Interfaces
{
    /// <summary>
    /// Contract for an entity that provides information about RPC agent version.
    /// </summary>
    public interface IVersionProvider
    {
        /// <summary>
        /// Get the current version.
        /// </summary>
        /// <returns>The current version.</returns>
        Version GetCurrent();
    }
}
