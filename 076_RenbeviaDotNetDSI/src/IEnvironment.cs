using System;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// This represents the context in which connections are established.
    /// </summary>
    public interface IEnvironment : IDisposable
    {
        /// <summary>
        /// Gets the low level driver instance that created this environment.
        /// </summary>
        IDriver Driver
        {
            // Each environment keeps a reference back to the driver that created it, so the driver
            // has to outlive every environment it hands out.
            get;
        }

        /// <summary>
        /// The default warning listener for connections created in this
        /// environment. This follows the attribute semantics for warning
        /// listener in that the value will be copied to newly created
        /// connections. Changing the value does not affect already created
        /// connections.
        /// </summary>
        IWarningListener WarningListener
        {
            // Reading this gives the default that a connection created from now on will copy;
            // existing connections keep the listener they copied when they were created.
            get;
            // Assigning a new listener only affects connections created afterwards, so set it
            // before creating connections that should use it.
            set;
        }

        /// <summary>
        /// Create a new connection associated with this environment.
        /// </summary>
        /// <returns>The new connection.</returns>
        IConnection CreateConnection();

        /// <summary>
        /// Get the value of a property of the environment.
        /// </summary>
        /// <param name="key">The key the property to get.</param>
        /// <returns>The value of the property.</returns>
        object GetProperty(EnvironmentPropertyKey key);

        /// <summary>
        /// Set the value of a property of the environment.
        /// </summary>
        /// <param name="key">The key the property to set.</param>
        /// <param name="value">The value of the property.</param>
        void SetProperty(EnvironmentPropertyKey key, object value);
    }
}
