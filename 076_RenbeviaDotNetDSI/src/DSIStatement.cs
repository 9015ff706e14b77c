using Renbevia.DotNetDSI.DataEngine;
using Renbevia.DotNetDSI.Properties;
using System;
using System.Collections.Generic;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// An abstract base DSI statement class.
    /// </summary>
    public abstract class DSIStatement : IStatement
    {
        #region Fields

        /// <summary>
        /// Holds every statement property value by key. The constructor seeds defaults, and
        /// SetProperty can add or overwrite any key without checks.
        /// </summary>
        private IDictionary<StatementPropertyKey, object> m_StatementSettings =
            new Dictionary<StatementPropertyKey, object>();

        /// <summary>
        /// Maps a statement property to the pair of setting keys that bound it. The pair's Key is
        /// the first limit key registered in LoadDefaultProperties, and its Value is the second.
        /// </summary>
        private IDictionary<StatementPropertyKey, KeyValuePair<StatementPropertyKey, StatementPropertyKey>>
            m_StatementLimits =
            new Dictionary<StatementPropertyKey, KeyValuePair<StatementPropertyKey, StatementPropertyKey>>();

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Returns a new instance of an implementation specific the data engine.
        /// </summary>
        /// <returns>
        /// Returns a new instance of an implementation specific the data engine.
        /// </returns>
        public abstract Renbevia.DotNetDSI.DataEngine.IDataEngine CreateDataEngine();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <seealso cref="DSIStatement"/> class
        /// using the specified connection.
        /// </summary>
        /// <param name="connection">The specified connection.</param>
        protected DSIStatement(IConnection connection)
        {
            // The connection is checked before anything else, because the log call below and every
            // later method read Connection.Log.
            Utilities.NullCheck("connection", connection);
            Connection = connection;
            LogUtilities.LogFunctionEntrance(Connection.Log, connection);
            // Defaults must be loaded after Connection is set. Until then, GetProperty would throw
            // for the standard keys.
            LoadDefaultProperties();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the connection for the statement.
        /// The connection was specified in the class constructor.
        /// </summary>
        public IConnection Connection
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the warning listener
        /// </summary>
        public IWarningListener WarningListener
        {
            get;
            set;
        }

        #endregion

        #region IStatement Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Returns the current value of a driver or data source specific custom
        /// statement attribute.
        /// </summary>
        /// <param name="key">Custom statement attribute identifier.</param>
        /// <returns>
        /// Value of a driver or data source specific custom statement attribute.
        /// </returns>
        /// <remarks>
        /// Should not be implemented unless we need to use custom statement properties which differ
        /// from the standard ones.
        /// </remarks>
        public virtual object GetCustomProperty(int key)
        {
            // The base class supports no custom properties, so it logs the call and throws. A
            // subclass must override all of the custom property methods together.
            LogUtilities.LogFunctionEntrance(Connection.Log, key);
            LogUtilities.LogError(Connection.Log, Resources.FUNC_NOT_SUPPORTED);
            throw ExceptionBuilder.CreateException(Renbevia.DotNetDSI.Properties.Resources.FUNC_NOT_SUPPORTED);
        }

        /// <summary>
        /// Gets the type of a driver or data source specific custom statement attribute.
        /// </summary>
        /// <param name="key">
        /// The custom statement attribute relative to the custom property extension range.
        /// </param>
        /// <returns>
        /// Type of a driver or data source specific custom statement attribute.
        /// </returns>
        /// <remarks>
        /// Should not be implemented unless we need to use custom statement properties which differ
        /// from the standard ones.
        /// </remarks>
        public virtual int GetCustomPropertyType(int key)
        {
            LogUtilities.LogFunctionEntrance(Connection.Log, key);
            LogUtilities.LogError(Connection.Log, Resources.FUNC_NOT_SUPPORTED);
            throw ExceptionBuilder.CreateException(Renbevia.DotNetDSI.Properties.Resources.FUNC_NOT_SUPPORTED);
        }

        /// <summary>
        /// Gets a statement property.
        /// </summary>
        /// <param name="key">The statement property to get.</param>
        /// <returns>
        /// Statement property.
        /// </returns>
        public virtual object GetProperty(StatementPropertyKey key)
        {
            LogUtilities.LogFunctionEntrance(Connection.Log, key);

            object value;
            // A key that was never seeded or set is an error, not a null. A stored null value is
            // still returned as null.
            if (!m_StatementSettings.TryGetValue(key, out value))
            {
                LogUtilities.LogError(Connection.Log, Resources.STMT_PROP_NOT_FOUND);
                throw ExceptionBuilder.CreateException(Renbevia.DotNetDSI.Properties.Resources.STMT_PROP_NOT_FOUND);
            }

            return value;
        }

        /// <summary>
        /// Returns a valid but similar statement property value given an unsupported value
        /// as a reference.
        /// </summary>
        /// <param name="key">The specified key.</param>
        /// <param name="value">The given value.</param>
        /// <returns>
        /// Returns a valid statement property value similar to the given value, or <see langword="null"/>
        /// if either the given value is supported or the similar value cannot determined.
        /// </returns>
        /// <exception cref="RenbeviaException">
        /// There is no statement property limit value for the given key.
        /// </exception>
        public object GetSimilarValue(StatementPropertyKey key, object value)
        {
            LogUtilities.LogFunctionEntrance(Connection.Log, key, value);
            // A null value is rejected here, before the limit lookup, so it never reaches the cast
            // below.
            Utilities.NullCheck("value", value);

            KeyValuePair<StatementPropertyKey, StatementPropertyKey> statementPropertyPair;
            // Only keys registered in LoadDefaultProperties have limits. By default these are
            // MAX_LENGTH, MAX_ROWS and QUERY_TIMEOUT; any other key throws.
            if (!m_StatementLimits.TryGetValue(
                key,
                out statementPropertyPair))
            {
                LogUtilities.LogError(Connection.Log, Resources.STMT_PROP_LIMIT_NOT_FOUND);
                throw ExceptionBuilder.CreateException(
                    Renbevia.DotNetDSI.Properties.Resources.STMT_PROP_LIMIT_NOT_FOUND);
            }

            // The value must be a boxed uint. A boxed int or short throws InvalidCastException
            // even if it is numerically in range.
            uint queryTimeout = (uint)value;
            uint? minimumLimit = null;
            // A limit key that has no stored setting is ignored. By default, MAX_ROWS has neither
            // of its limit keys stored, so it always yields null.
            if (m_StatementSettings.ContainsKey(statementPropertyPair.Key))
            {
                // The stored limit must also be a boxed uint, or this cast throws.
                minimumLimit = (uint)m_StatementSettings[statementPropertyPair.Key];
            }

            uint? maximumLimit = null;
            if (m_StatementSettings.ContainsKey(statementPropertyPair.Value))
            {
                maximumLimit = (uint)m_StatementSettings[statementPropertyPair.Value];
            }

            // When both bounds are present and equal, there is no other value to offer. With the
            // default QUERY_TIMEOUT limits of 0 and 0, the method returns null.
            if (minimumLimit != null && maximumLimit != null && minimumLimit == maximumLimit)
            {
                return null;
            }

            // This returns the pair's Key setting when that setting is less than the given value.
            // For example, a stored 30 and a given 60 return 30.
            if (minimumLimit != null && minimumLimit < queryTimeout)
            {
                return minimumLimit.Value;
            }

            // This returns the pair's Value setting when that setting is greater than the given
            // value. For example, a stored 5 and a given 2 return 5.
            if (maximumLimit != null && maximumLimit > queryTimeout)
            {
                return maximumLimit.Value;
            }

            // A value that neither check changes counts as already supported, and the method
            // returns null.
            return null;
        }

        /// <summary>
        /// Determines whether the custom statement property identified by
        /// argument is a Unicode or ANSI function.
        /// </summary>
        /// <param name="key">
        /// The custom statement property relative to the custom property extension range.
        /// </param>
        /// <returns>
        /// Whether the custom statement property identified by
        /// argument is a Unicode or ANSI function.
        /// </returns>
        public virtual bool IsCustomProperty(int key)
        {
            LogUtilities.LogFunctionEntrance(Connection.Log, key);
            // The base class declares no custom properties.
            return false;
        }

        /// <summary>
        /// Notifies the driver that an applications has changed the cursor name.
        /// </summary>
        /// <param name="cursorName">
        /// The changed cursor name.
        /// </param>
        public virtual void NotifyCursorNameChange(string cursorName)
        {
            // The base class only logs the new cursor name and keeps no state of its own.
            LogUtilities.LogFunctionEntrance(Connection.Log, cursorName);
        }

        /// <summary>
        /// Sets the current value of a driver or data source specific custom
        /// statement attribute.
        /// </summary>
        /// <param name="key">Custom statement attribute identifier.</param>
        /// <param name="value">Value of a driver or data source specific custom
        /// statement attribute.</param>
        /// <remarks>
        /// Should not be implemented unless we need to use custom statement properties which differ
        /// from the standard ones.
        /// </remarks>
        public virtual void SetCustomProperty(int key, object value)
        {
            LogUtilities.LogFunctionEntrance(Connection.Log, key, value);
            LogUtilities.LogError(Connection.Log, Resources.FUNC_NOT_SUPPORTED);
            throw ExceptionBuilder.CreateException(Renbevia.DotNetDSI.Properties.Resources.FUNC_NOT_SUPPORTED);
        }

        /// <summary>
        /// Sets a statement property.
        /// </summary>
        /// <param name="key">The statement property to set.</param>
        /// <param name="value">The value associated with the statement property.</param>
        public virtual void SetProperty(StatementPropertyKey key, object value)
        {
            LogUtilities.LogFunctionEntrance(Connection.Log, key, value);

            // The indexer adds or replaces the entry. No type or range check is made here, so
            // GetSimilarValue may later fail to cast what was stored.
            m_StatementSettings[key] = value;
        }

        #endregion

        #region Functions
        /// <summary>
        /// Sets the default statement property values.
        /// </summary>
        private void LoadDefaultProperties()
        {
            // The numeric defaults are boxed as uint. GetSimilarValue casts them back to uint, so
            // changing their type breaks it.
            m_StatementSettings.Add(
                StatementPropertyKey.DSI_STMT_MAX_LENGTH,
                0U);
            m_StatementSettings.Add(
                StatementPropertyKey.DSI_STMT_MAX_ROWS,
                0U);
            m_StatementSettings.Add(
                StatementPropertyKey.DSI_STMT_QUERY_TIMEOUT,
                0U);
            // This default is boxed as short, unlike the uint defaults around it. Readers must
            // unbox it as short.
            m_StatementSettings.Add(
                StatementPropertyKey.DSI_STMT_ADVANCED_CURSOR_TYPES,
                (short)0);

            // Only the max limit for MAX_LENGTH is seeded, so GetSimilarValue sees just one bound
            // for that key.
            m_StatementSettings.Add(
                StatementPropertyKey.DSI_STMT_MAX_LENGTH_MAX_LIMIT,
                uint.MaxValue);
            m_StatementSettings.Add(
                StatementPropertyKey.DSI_STMT_QUERY_TIMEOUT_MAX_LIMIT,
                0U);
            m_StatementSettings.Add(
                StatementPropertyKey.DSI_STMT_QUERY_TIMEOUT_MIN_LIMIT,
                0U);

            // Add throws on duplicate keys, so this method may run only once per instance. The
            // constructor is its only caller.
            m_StatementLimits.Add(
                StatementPropertyKey.DSI_STMT_MAX_LENGTH,
                new KeyValuePair<StatementPropertyKey, StatementPropertyKey>(
                    StatementPropertyKey.DSI_STMT_MAX_LENGTH_MAX_LIMIT,
                    StatementPropertyKey.DSI_STMT_MAX_LENGTH_MIN_LIMIT));
            m_StatementLimits.Add(
                StatementPropertyKey.DSI_STMT_MAX_ROWS,
                new KeyValuePair<StatementPropertyKey, StatementPropertyKey>(
                    StatementPropertyKey.DSI_STMT_MAX_ROWS_MAX_LIMIT,
                    StatementPropertyKey.DSI_STMT_MAX_ROWS_MIN_LIMIT));
            m_StatementLimits.Add(
                StatementPropertyKey.DSI_STMT_QUERY_TIMEOUT,
                new KeyValuePair<StatementPropertyKey, StatementPropertyKey>(
                    StatementPropertyKey.DSI_STMT_QUERY_TIMEOUT_MAX_LIMIT,
                    StatementPropertyKey.DSI_STMT_QUERY_TIMEOUT_MIN_LIMIT));
        }
        #endregion
    }
}
