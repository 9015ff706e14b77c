using System;
using System.Collections.Generic;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// The contract a driver implements for one connection. It is disposable, and Disconnect is the
    /// documented point after which backend operations stop. Properties come as enum-keyed standard
    /// ones and int-keyed custom ones, which are told apart with IsCustomProperty. Connect and
    /// UpdateConnectionSettings receive the same kind of request dictionary, and by the Connect
    /// documentation names of required settings start with "?" (Constants.CONN_SETTING_INDICATOR).
    /// UpdateConnectionSettings may return null when the driver does not support describing
    /// connection state, so callers must check for null before using the result.
    /// </summary>
    public interface IConnection : IDisposable
    {
        /// <summary>
        /// Driver specific data source name.
        /// </summary>
        string DataSource { get; }

        /// <summary>
        /// The environment that this connection was created from.
        /// </summary>
        IEnvironment Environment { get; }

        /// <summary>
        /// Logger configured for this connection. Logs to environment if connection has not been configured with one.
        /// </summary>
        ILogger Log { get; }

        /// <summary>
        /// Listener implementation for handling non-error warnings.
        /// </summary>
        /// <remarks>If null, warnings will not be handled.</remarks>
        IWarningListener WarningListener { get; set; }

        /// <summary>
        /// Starts a transaction.
        /// </summary>
        void BeginTransaction();

        /// <summary>
        /// Commits the current transaction.
        /// </summary>
        void Commit();

        /// <summary>
        /// Connects to the backend datastore, using the connection settings passed through the requestSettings collection
        /// <para/>
        /// Details on the status of the setting are included on the ConnectionSetting object.
        /// </summary>
        /// <param name="requestSettings">Mapping of connection setting names to values. Required connection settings are prepended with the "?" character.</param>
        void Connect(Dictionary<string, object> requestSettings);

        /// <summary>
        /// Creates a statement on the connection.
        /// </summary>
        /// <returns>The statement created on this connection.</returns>
        IStatement CreateStatement();

        /// <summary>
        /// Disconnects from the backend datastore. Connection can no longer be used to perform backend operations.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Gets the value of a custom property for this connection.
        /// </summary>
        /// <param name="key">The identifier of the custom property to get.</param>
        /// <returns>The value of the property.</returns>
        /// <exception cref="DataEngine.PropertyNotFoundException">Thrown when the identifier is not found in the collection of custom properties.</exception>
        /// <remarks>This is a simple interface for getting custom properties. It is advisable for the driver to also implement strongly-typed properties using this method where applicable for a better developer interface.</remarks>
        object GetCustomProperty( int key );

        /// <summary>
        /// Gets the type of the custom property corresponding to the provided key.
        /// </summary>
        /// <param name="key">The key for the custom property.</param>
        /// <returns>The type of the property as a System.Data.DbType enum value.</returns>
        /// <remarks>Any object can be used as the type of the value in a custom property within DSI. This method allows type queriers to query for the sub-type of the object being returned.</remarks>
        int GetCustomPropertyType( int key );

        /// <summary>
        /// Gets the value associated with the provided property.
        /// </summary>
        /// <param name="key">The identifier of the property to get.</param>
        /// <returns>The value of the property.</returns>
        object GetProperty( ConnectionPropertyKey key );

        /// <summary>
        /// Determines whether this key refers to a custom property.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns><c>true</c> if the key corresponds to a custom property otherwise, <c>false</c>.</returns>
        bool IsCustomProperty( int key );

        /// <summary>
        /// Rolls back the current transaction.
        /// </summary>
        void Rollback();

        /// <summary>
        /// Sets the value of a custom property for this connection.
        /// </summary>
        /// <param name="key">The identifier of the custom property.</param>
        /// <param name="value">The value of the property.</param>
        void SetCustomProperty( int key, object value );

        /// <summary>
        /// Sets the value of the specified property for this connection. Invalid properties will throw the appropriate PropertyException.
        /// </summary>
        /// <param name="key">The identifier for the property to set.</param>
        /// <param name="value">The value of the property being set.</param>
        void SetProperty( ConnectionPropertyKey key, object value );

        /// <summary>
        /// Translates a given SQL statement according to the driver-specific SQL syntax.
        /// </summary>
        /// <param name="sql">The statement to translate.</param>
        /// <returns>A string containing the translated SQL.</returns>
        string ToNativeSQL( string sql );

        /// <summary>
        /// Returns the connection settings that fully describe the state of the connection, or null if the driver does not support that functionality.
        /// </summary>
        /// <param name="requestSettings">All settings required to connect according to the driver configuration.</param>
        /// <exception cref="DataEngine.ConnectionSettingException">Thrown when the driver detects an invalid connection setting.</exception>
        Dictionary<string, ConnectionSetting> UpdateConnectionSettings( Dictionary<string, object> requestSettings );
    }
}
