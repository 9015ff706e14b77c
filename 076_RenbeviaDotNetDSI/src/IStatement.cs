using System;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// This represents an executable statement that will be sent to the
    /// DSN.
    /// </summary>
    public interface IStatement : IDisposable
    {
        /// <summary>
        /// Gets the connection that created this statement.
        /// </summary>
        IConnection Connection
        {
            // Each statement keeps a reference back to the connection that created it, so the
            // connection has to outlive its statements.
            get;
        }

        /// <summary>
        /// The overriding warning listener for the statement. This follows the
        /// attribute semantics for warning listener in that, if not set, the
        /// statement will use the connection's warning listener. Setting this
        /// property means that the statement will use this value instead of
        /// the connection's value. Changing the connection's value afterwards
        /// will have no effect on this statement, unless this property is
        /// reset to null.
        /// </summary>
        IWarningListener WarningListener
        {
            // A null value here means the statement falls back to the connection's listener, so
            // the effective listener can be the connection's rather than this property.
            get;
            // Once a non-null listener is assigned, later changes to the connection's listener are
            // ignored until this is set back to null, which restores the fallback.
            set;
        }

        /// <summary>
        /// Create a new data engine for the result set.
        /// </summary>
        /// <returns>The new data engine.</returns>
        Renbevia.DotNetDSI.DataEngine.IDataEngine CreateDataEngine();

        /// <summary>
        /// Get the value of a custom property of the statement.
        /// </summary>
        /// <param name="key">The key of the custom property to get.</param>
        /// <returns>The value of the property.</returns>
        object GetCustomProperty(int key);

        /// <summary>
        /// Get the type of a custom property of the statement.
        /// </summary>
        /// <param name="key">The key of the custom property to get the type
        /// of.</param>
        /// <returns>A SQL data type constant.</returns>
        int GetCustomPropertyType(int key);

        /// <summary>
        /// Get the value of a property of the statement.
        /// </summary>
        /// <param name="key">The key the property to get.</param>
        /// <returns>The value of the property.</returns>
        object GetProperty(StatementPropertyKey key);

        /// <summary>
        /// Get the closest value to a value of a property of the statement.
        /// </summary>
        /// <param name="key">The key the property to get.</param>
        /// <param name="value">The existing value of the property.</param>
        /// <returns>The closest value of the property.</returns>
        object GetSimilarValue(StatementPropertyKey key, object value);

        /// <summary>
        /// Determine if a property is a custom property of the statement.
        /// </summary>
        /// <param name="key">The key of the property.</param>
        /// <returns>true if the property is a custom property of the
        /// statement, false otherwise.</returns>
        bool IsCustomProperty(int key);

        /// <summary>
        /// Notify the statement of the cursor name that has been set by the
        /// Driver Manager.
        /// </summary>
        /// <param name="cursorName">The new cursor name.</param>
        void NotifyCursorNameChange(string cursorName);

        /// <summary>
        /// Set the value of a custom property of the statement.
        /// </summary>
        /// <param name="key">The key of the custom property to set.</param>
        /// <param name="value">The value of the property.</param>
        void SetCustomProperty(int key, object value);

        /// <summary>
        /// Set the value of a property of the statement.
        /// </summary>
        /// <param name="key">The key the property to set.</param>
        /// <param name="value">The value of the property.</param>
        void SetProperty(StatementPropertyKey key, object value);
    }
}
