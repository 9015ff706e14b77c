/*
 * Defines the abstract base for a driver connection. It keeps a per-instance map of connection
 * properties, filled with defaults when the object is built, and serves reads and writes of that
 * map. It creates a log file for each connection on first use, numbered from a process-wide static
 * counter. Transactions and custom properties are refused by logging an error and throwing.
 * Statement creation, connect, disconnect and settings negotiation are left to subclasses, which
 * get helpers for checking request settings. The environment must be non-null at construction, and
 * Dispose calls Disconnect before it drops the environment and the property map.
 */
using System.Collections.Generic;
using Renbevia.DotNetDSI.DataEngine;
using Renbevia.DotNetDSI.Properties;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// Connection represents a session with a data source.
    /// </summary>
    public abstract class DSIConnection : IConnection
    {
        #region Members

        /// <summary>
        /// Static number for naming the log file
        /// </summary>
        protected static int s_ConnectionNumber = 0;
        
        /// <summary>
        /// Reference to the DSILogger instance.
        /// </summary>
        protected DSILogger m_Logger = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Create a new connection.
        /// </summary>
        protected DSIConnection(IEnvironment environment)
        {
            // Validation comes first, so a null environment fails before any logger or property
            // state is created for this instance.
            Utilities.NullCheck("environment", environment);
            Environment = environment;

            // Reading Log here goes through the virtual getter, so the base getter builds the
            // logger and uses up one connection number during construction. A derived class that
            // overrides Log runs that override before its own constructor body has run.
            LogUtilities.LogFunctionEntrance(Log, environment);

            // The property map is a field initializer, so it already exists when this runs. The
            // defaults must be loaded before any caller can reach GetProperty, which throws for
            // absent keys rather than returning null.
            LoadDefaultProperties();
        }

        #endregion

        #region IConnection Implementation

        /// <summary>
        /// Cleanup the object.
        /// </summary>
        public virtual void Dispose()
        {
            // Disconnect runs while Environment and the property map are still set, so a derived
            // Disconnect can still read them. After the two assignments below, the property
            // accessors have no map to work on.
            Disconnect();
            Environment = null;
            m_ConnectionSettings = null;
        }

        /// <summary>
        /// Commit the current transaction and start a new one.
        /// </summary>
        public virtual void Commit()
        {
            // Every call logs the entry and the error before throwing, so a refused commit is
            // recorded in this connection's log. A subclass that supports transactions must
            // override this without calling the base.
            LogUtilities.LogFunctionEntrance(Log);
            LogUtilities.LogError(Log, Resources.FUNC_NOT_SUPPORTED);

            throw ExceptionBuilder.CreateException(Resources.FUNC_NOT_SUPPORTED);
        }

        /// <summary>
        /// Rollback the current transaction and starts a new one.
        /// </summary>
        public virtual void Rollback()
        {
            // Same pattern as Commit: log the entry, log the error, then throw. Any rollback
            // support has to come from an override.
            LogUtilities.LogFunctionEntrance(Log);
            LogUtilities.LogError(Log, Resources.FUNC_NOT_SUPPORTED);

            throw ExceptionBuilder.CreateException(Resources.FUNC_NOT_SUPPORTED);
        }

        /// <summary>
        /// Set a connection property.
        /// </summary>
        public virtual void SetProperty(ConnectionPropertyKey key, object value)
        {
            // The key and the raw value are both logged before the write, so the log shows values
            // that are set even if later code rejects them.
            LogUtilities.LogFunctionEntrance(Log, key, value);
            // The indexer adds a new key or overwrites an existing one, and it does no type check.
            // A value stored with a different boxed type than the default changes what readers
            // must cast to.
            m_ConnectionSettings[key] = value;
        }

        /// <summary>
        /// Set a custom connection property.
        /// </summary>
        public virtual void SetCustomProperty(int key, object value)
        {
            // Custom properties are not supported at this level. IsCustomProperty returns false
            // for every key, so callers that check first never reach this throw.
            LogUtilities.LogFunctionEntrance(Log, key, value);
            LogUtilities.LogError(Log, Resources.FUNC_NOT_SUPPORTED);
            throw ExceptionBuilder.CreateException(Resources.FUNC_NOT_SUPPORTED);
        }

        /// <summary>
        /// Determine whether the specified connection property represents a custom property.
        /// </summary>
        public virtual bool IsCustomProperty(int key)
        {
            // Returning false for every key matches the three custom-property methods, which all
            // throw. An override that returns true should also override those methods.
            LogUtilities.LogFunctionEntrance(Log, key);
            return false;
        }

        /// <summary>
        /// Get the value of a connection property.
        /// </summary>
        public virtual object GetProperty(ConnectionPropertyKey key)
        {
            // Only keys present in the map resolve. The defaults loaded in the constructor and any
            // keys added later through SetProperty are the full set.
            LogUtilities.LogFunctionEntrance(Log, key);
            object value;
            // TryGetValue separates a missing key, which throws below, from a key stored with a
            // null value, which is returned as null.
            if (false == m_ConnectionSettings.TryGetValue(key, out value))
            {
                LogUtilities.LogError(Log, Resources.CONN_PROP_NOT_FOUND);
                // The exception carries the same resource text that was just logged. The key
                // itself is not in the message, so the entry log line above is where it appears.
                throw ExceptionBuilder.CreateException(Resources.CONN_PROP_NOT_FOUND);
            }
            // The value comes back boxed in the exact type used when it was stored. For example,
            // DSI_CONN_PACKET_SIZE holds a uint, so unboxing it as int throws
            // InvalidCastException.
            return value;
        }

        /// <summary>
        /// Get a custom connection property.
        /// </summary>
        public virtual object GetCustomProperty(int key)
        {
            // Always throws; no custom property values are stored by this class.
            LogUtilities.LogFunctionEntrance(Log, key);
            LogUtilities.LogError(Log, Resources.FUNC_NOT_SUPPORTED);
            throw ExceptionBuilder.CreateException(Resources.FUNC_NOT_SUPPORTED);
        }

        /// <summary>
        /// Get the data type of a user-defined connection property.
        /// </summary>
        public virtual int GetCustomPropertyType(int key)
        {
            // Always throws, for the same reason as GetCustomProperty.
            LogUtilities.LogFunctionEntrance(Log, key);
            LogUtilities.LogError(Log, Resources.FUNC_NOT_SUPPORTED);
            throw ExceptionBuilder.CreateException(Resources.FUNC_NOT_SUPPORTED);
        }

        /// <summary>
        /// Retrieve the database DSIDataEngine (DBMS) specific output given the input SQL statement.
        /// </summary>
        public virtual string ToNativeSQL(string sql)
        {
            // The SQL text is logged and returned unchanged, so null comes back as null. A
            // subclass overrides this when its engine needs rewritten SQL.
            LogUtilities.LogFunctionEntrance(Log, sql);
            return sql;
        }

        /// <summary>
        /// Begins a manually controlled transaction.
        /// </summary>
        public virtual void BeginTransaction()
        {
            // Manual transactions are refused here in the same way as Commit and Rollback.
            LogUtilities.LogFunctionEntrance(Log);
            LogUtilities.LogError(Log, Resources.FUNC_NOT_SUPPORTED);
            throw ExceptionBuilder.CreateException(Resources.FUNC_NOT_SUPPORTED);
        }

        #endregion

        #region Abstract methods

        /// <summary>
        /// CreateStatement Factory that returns a statement object.
        /// </summary>
        /// <returns></returns>
        public abstract IStatement CreateStatement();

        /// <summary>
        /// Connects to the datasource requested by the ConnectionSetting.
        /// </summary>
        public abstract void Connect(Dictionary<string, object> requestSettings);

        /// <summary>
        /// Disconnects from the given datasource.
        /// </summary>
        public abstract void Disconnect();

        /// <summary>
        /// Checks for required and optional connection settings and informs the DSI users.
        /// </summary>
        public abstract Dictionary<string, ConnectionSetting> UpdateConnectionSettings(Dictionary<string, object> requestSettings);

        #endregion

        #region Public properties

        /// <summary>
        /// get or set a warning listener.
        /// </summary>
        /// <remarks>
        /// WarningListener should only be set by the driver.
        /// </remarks>
        public IWarningListener WarningListener { get; set; }

        /// <summary>
        /// Logger used for logging operations.
        /// </summary>
        /// <remarks>You should use the connection's logger when you create
        /// an environment, connection and statement. The environment's logger 
        /// is passed to you.
        /// </remarks>
        public virtual ILogger Log
        {
            get
            {
                // The logger is created lazily, on the first read of Log, and then reused for the
                // life of this instance.
                if (null == m_Logger)
                {
                    // The number in the file name comes from the static counter before it is
                    // incremented. The first connection in the process writes to
                    // "connection0.log", the next to "connection1.log", and so on.
                    m_Logger = new DSILogger("connection" + s_ConnectionNumber.ToString() + ".log");
                    // The counter is static, so every DSIConnection in the process shares it and
                    // no two of them pick the same number through this path.
                    s_ConnectionNumber++;
                }
                return m_Logger;
            }
        }

        /// <summary>
        /// Get the data source that the driver is currently connected to. 
        ///
        /// Currently, just return the DSI_CONN_DBMS_NAME read-only property 
        /// as the data source is supposed to be the DBMS name, for example TEXT.
        ///
        /// If this turns out to be inappropriate for your plugin, make
        /// this an abstract function or instead have this function return 
        /// something different.    
        /// </summary>
		public virtual string DataSource
        {
            get
            {
                // Reads the DBMS name property, which defaults to "TEXT" unless SetProperty
                // replaced it. The "as string" cast gives null if a non-string value was stored,
                // and GetProperty throws if the key is absent.
                return GetProperty(ConnectionPropertyKey.DSI_CONN_DBMS_NAME) as string;
            }
		}

        /// <summary>
        /// Read only reference to current enviroment.
        /// </summary>
        public IEnvironment Environment { get; private set; }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Verify the necessary information is being adequately provided.
        /// </summary>
        protected void VerifyRequiredSetting(string settingName, Dictionary<string, object> requestSettings, Dictionary<string, ConnectionSetting> responseSettings)
        {
            // Only a missing name produces an entry, so a setting the requester already supplied
            // adds nothing to the response. The lookup uses whatever key comparer the caller built
            // the request dictionary with.
            if (!requestSettings.ContainsKey(settingName))
            {
                // Inform the requester of each missing and unsupplied entity.
                ConnectionSetting requestable = new ConnectionSetting(ConnectionSettingStatus.Required);
                // The entry is labelled with the setting name exactly as the caller passed it.
                requestable.Label = settingName;

                // The connection's current WarningListener is registered on the entry, so it
                // should be set before UpdateConnectionSettings runs these checks.
                requestable.RegisterWarningListener(WarningListener);

                IList<object> values = new List<object>();
                // The values list holds a single "?" entry and no real choices.
                values.Add("?");
                requestable.Values = values;    // Provide the requesters a list of options, in this specific case a list of values given.

                // The indexer overwrites an earlier entry under the same name. Checking the same
                // setting twice leaves one entry, and the later call wins.
                responseSettings[settingName] = requestable;
            }
        }

        /// <summary>
        /// Verify the necessary optional information is being adequately provided.
        /// </summary>
        protected void VerifyOptionalSetting(string settingName, Dictionary<string, object> requestSettings, Dictionary<string, ConnectionSetting> responseSettings)
        {
            // Same check as VerifyRequiredSetting. The only difference in the result is that the
            // entry is marked Optional rather than Required.
            if (!requestSettings.ContainsKey(settingName))
            {
                // Inform the requester of that the settings is optional.
                ConnectionSetting requestable = new ConnectionSetting(ConnectionSettingStatus.Optional);
                requestable.Label = settingName;

                // The same WarningListener registration as the required case, so optional entries
                // report to the same listener.
                requestable.RegisterWarningListener(WarningListener);

                IList<object> values = new List<object>();
                values.Add("?");
                requestable.Values = values;    // Provide the requesters a list of options, in this specific case a list of values given.

                // Overwrites any earlier entry with this name, including one that
                // VerifyRequiredSetting added as Required.
                responseSettings[settingName] = requestable;
            }
        }

        /// <summary>
        /// Retrieve the required setting with the corresponding name, or throw an exception 
        /// if the setting is not defined.
        /// </summary>
        protected object GetRequiredSetting(string settingName, Dictionary<string, object> requestSettings)
        {
            object value = null;
            // A present key with a null value is returned as null. Only an absent key throws.
            if (requestSettings.TryGetValue(settingName, out value))
            {
                return value;
            }
            // The setting name is appended directly to the resource text with no separator. For a
            // missing "UID", the message ends with that text immediately followed by "UID".
            throw ExceptionBuilder.CreateException(Resources.CONN_SETTINGS_REC_NOTFOUND + settingName);
        }

        /// <summary>
        /// Retrieve the optional setting with the corresponding name; returns false 
        /// if the setting is not defined.
        /// </summary>
        protected bool GetOptionalSetting(string settingName, Dictionary<string, object> requestSettings, out object out_data)
        {            
            // When the key is absent, out_data is set to null and false is returned. No exception
            // is thrown, unlike GetRequiredSetting.
            return requestSettings.TryGetValue(settingName, out out_data);
        }

        #endregion

        #region Private properties/methods

        /// <summary>
        /// Map of connection properties to their settings.
        /// </summary>
        private IDictionary<ConnectionPropertyKey, object> m_ConnectionSettings = new Dictionary<ConnectionPropertyKey, object>();

        /// <summary>
        /// Loads the default properties.
        /// </summary>
        private void LoadDefaultProperties()
        {
            // These helpers receive this half-built instance and run before any of the Add calls
            // below.
            PropertyUtilities.SetCatalogSupport(this, true);
            PropertyUtilities.SetReadOnly(this, true);
            PropertyUtilities.SetSchemaSupport(this, true);
            PropertyUtilities.SetStoredProcedureSupport(this, false);

            // Add, unlike the indexer in SetProperty, throws ArgumentException on a key already in
            // the map. Each key may appear only once in this list, and none may collide with a key
            // the helper calls above stored.
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_ACCESSIBLE_PROCEDURES, "Y");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_ACCESSIBLE_TABLES, "Y");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CATALOG_NAME_SEPARATOR, ".");
            // Several string properties default to the empty string rather than null, so
            // GetProperty returns "" for them.
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_COLLATION_SEQ, "");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_COLUMN_ALIAS, "Y");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CURRENT_CATALOG, "");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DBMS_NAME, "TEXT");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DBMS_VER, "00.00.0000");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DESCRIBE_PARAMETER, "N");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_EXPRESSIONS_IN_ORDERBY, "Y");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_IDENTIFIER_QUOTE_CHAR, "\"");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_INTEGRITY, "N");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_KEYWORDS, "");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_LIKE_ESCAPE_CLAUSE, "Y");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_ROW_SIZE_INCLUDES_LONG, "N");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MULTIPLE_ACTIVE_TXN, "Y");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_ORDER_BY_COLUMNS_IN_SELECT, "N");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_OUTER_JOINS, "N");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SERVER_NAME, "");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SPECIAL_CHARACTERS, "");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_TABLE_TERM, "table");
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_USER_NAME, "");
            // Numeric defaults are boxed in specific types: ushort, uint, int or short. The cast
            // on each line decides which type a reader must unbox to.
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_ADVANCED_CURSOR_TYPES, (ushort)0);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_AGGREGATE_FUNCTIONS, (uint)0x7F);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_ALTER_DOMAIN, (uint)0x0001);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_ALTER_TABLE, (uint)0x0100);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_BOOKMARK_PERSISTENCE, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CATALOG_LOCATION, (ushort)1);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CONCAT_NULL_BEHAVIOR, (ushort)0);
            // This one is a plain int literal, so it is boxed as int, while the uint-suffixed
            // entries below are boxed as uint.
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_ANSI_APP, 0);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_AUTO_IPD, 1U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_AUTOCOMMIT, 1U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CONNECTION_DEAD, 0U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CONNECTION_TIMEOUT, 0U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_LOGIN_TIMEOUT, 0U);
            // 4096U is a uint, like the other U-suffixed defaults in this group.
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_PACKET_SIZE, 4096U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_QUIET_MODE, 0U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_TRANSACTION_ISOLATION, 1U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CONVERT_FUNCTIONS, 1U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CORRELATION_NAME, (ushort)2);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CREATE_ASSERTION, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CREATE_CHARACTER_SET, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CREATE_COLLATION, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CREATE_DOMAIN, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CREATE_SCHEMA, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CREATE_TABLE, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CREATE_TRANSLATION, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CREATE_VIEW, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CURSOR_COMMIT_BEHAVIOR, (ushort)1);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CURSOR_ROLLBACK_BEHAVIOR, (ushort)1);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_CURSOR_SENSITIVITY, 0U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DATETIME_LITERALS, (uint)0x0007);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DDL_INDEX, 0U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DEFAULT_TXN_ISOLATION, 1U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DROP_ASSERTION, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DROP_CHARACTER_SET, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DROP_COLLATION, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DROP_DOMAIN, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DROP_SCHEMA, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DROP_TABLE, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DROP_TRANSLATION, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_DROP_VIEW, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_GROUP_BY, (ushort)2);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_IDENTIFIER_CASE, (ushort)4);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_INDEX_KEYWORDS, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_INSERT_STATEMENT, (uint)0x0004);
            // (uint)0x000 is still a uint zero; the number of hex digits does not change the
            // stored type.
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_ASYNC_CONCURRENT_STATEMENTS, (uint)0x000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_BINARY_LITERAL_LEN, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_CATALOG_NAME_LEN, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_CHAR_LITERAL_LEN, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_COLUMN_NAME_LEN, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_COLUMNS_IN_GROUP_BY, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_COLUMNS_IN_INDEX, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_COLUMNS_IN_ORDER_BY, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_COLUMNS_IN_SELECT, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_COLUMNS_IN_TABLE, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_CONCURRENT_ACTIVITIES, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_CURSOR_NAME_LEN, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_IDENTIFIER_LEN, (ushort)0x00FF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_INDEX_SIZE, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_PROCEDURE_NAME_LEN, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_ROW_SIZE, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_STATEMENT_LEN, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_TABLE_NAME_LEN, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_TABLES_IN_SELECT, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_MAX_USER_NAME_LEN, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_NON_NULLABLE_COLUMNS, (ushort)0);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_NULL_COLLATION, (ushort)1);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_NUMERIC_FUNCTIONS, (uint)0xFFFFFF);
            // Stored as short, the only short-typed default in this list, so readers must unbox it
            // as short.
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_ODBC_SQL_CONFORMANCE, (short)1);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_OJ_CAPABILITIES, (uint)0x7F);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_QUOTED_IDENTIFIER_CASE, (ushort)3);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SQL_CONFORMANCE, 1U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_STRING_FUNCTIONS, (uint)0x51F7D);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUBQUERIES, (uint)0x1F);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_CHAR_CONVERSIONS, (uint)0xE7FFFF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_VARCHAR_CONVERSIONS, (uint)0xE7FFFF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_LONGVARCHAR_CONVERSIONS, (uint)0xE3F3FF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_WCHAR_CONVERSIONS, (uint)0xE7FFFF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_WVARCHAR_CONVERSIONS, (uint)0xE7FFFF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_WLONGVARCHAR_CONVERSIONS, (uint)0xE3F3FF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_BIT_CONVERSIONS, (uint)0xE47FFF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_BINARY_CONVERSIONS, (uint)0xE40F01);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_VARBINARY_CONVERSIONS, (uint)0xE40F01);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_LONGVARBINARY_CONVERSIONS, (uint)0xE40F01);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_NUMERIC_CONVERSIONS, (uint)0xA061FF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_DECIMAL_CONVERSIONS, (uint)0xA061FF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_TINYINT_CONVERSIONS, (uint)0xE07FFF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_SMALLINT_CONVERSIONS, (uint)0xE07FFF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_INTEGER_CONVERSIONS, (uint)0xE07FFF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_BIGINT_CONVERSIONS, (uint)0xE07FFF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_REAL_CONVERSIONS, (uint)0xE07FFF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_FLOAT_CONVERSIONS, (uint)0xE07FFF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_DOUBLE_CONVERSIONS, (uint)0xE07FFF);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_DATE_CONVERSIONS, (uint)0xE28F01);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_TIME_CONVERSIONS, (uint)0xE30F01);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_TIMESTAMP_CONVERSIONS, (uint)0xE38F01);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_INTERVAL_YEAR_MONTH_CONVERSIONS, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_INTERVAL_DAY_TIME_CONVERSIONS, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SUPPORTED_SQL_GUID_CONVERSIONS, (uint)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_SYSTEM_FUNCTIONS, (uint)0x7);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_TIMEDATE_ADD_INTERVALS, 0U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_TIMEDATE_DIFF_INTERVALS, 0U);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_TIMEDATE_FUNCTIONS, (uint)0xF9FFF);
            // Stored as ushort zero, so a reader must unbox it as ushort.
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_TXN_CAPABLE, (ushort)0x0000);
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_TXN_ISOLATION_OPTION, 1U);
            // The final default. A new default key belongs in this method so it exists before any
            // GetProperty call, and it must not repeat a key already added.
            m_ConnectionSettings.Add(ConnectionPropertyKey.DSI_CONN_UNION, (uint)0x3);
        }
        #endregion
    }
}
