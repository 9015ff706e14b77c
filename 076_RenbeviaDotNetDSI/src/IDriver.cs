using System;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// This represents a single instance of the low-level driver.
    /// </summary>
    public interface IDriver : IDisposable
    {
        /// <summary>
        /// Get the logger for the driver instance.
        /// </summary>
        ILogger Log
        {
            // The logger is owned by the driver instance, so callers should not assume it remains
            // usable after the driver is disposed.
            get;
        }

        /// <summary>
        /// Create a new environment that will use the driver.
        /// </summary>
        /// <returns>The new environment.</returns>
        IEnvironment CreateEnvironment();

        /// <summary>
        /// Get the value of a property of the driver.
        /// </summary>
        /// <param name="key">The key the property to get.</param>
        /// <returns>The value of the property.</returns>
        object GetProperty(DriverPropertyKey key);
    }
}
