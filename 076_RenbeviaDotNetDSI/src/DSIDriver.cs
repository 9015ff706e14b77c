using System;
using System.Collections.Generic;

namespace Renbevia.DotNetDSI
{
    /// <summary>
    ///  The abstract class represents a driver.
    ///  It is responsible for MANAGING a driver's state and for CREATING <see cref="IEnvironment"/> objects.
    /// </summary>
    public abstract class DSIDriver : IDriver
    {
        /// <summary>
        /// The logger.
        /// </summary>
        protected DSILogger m_Logger = null;

        /// <summary>
        ///  Initializes a new instance of the DSIDriver class.
        /// </summary>
        protected DSIDriver()
        {
            // Called from the base constructor, so the defaults are in place before any subclass
            // constructor runs or overrides a value.
            LoadDefaultProperties();
        }

#region "Public Methods"

        /// <summary>
        ///  Creates a new <see cref="IEnvironment"/> object.
        /// </summary>
        /// <returns> An <see cref="IEnvironment"/> object. </returns>
        public abstract IEnvironment CreateEnvironment();

        /// <summary>
        ///  Releases all resources.
        /// </summary>
        public virtual void Dispose()
        {
            // Reading Log builds a logger when none exists yet, so Dispose may create one just to
            // dispose of it.
            Log.Dispose();
            // After Dispose, GetProperty and SetProperty hit a null dictionary and throw.
            m_driverSettings = null;
        }

        /// <summary>
        ///  Returns the value of the driver property corresponding to the specified key.
        /// </summary>
        /// <param name="key"> A <see cref="DriverPropertyKey"/> specifying the property whose value is to be returned. </param>
        /// <returns> The value of the property specified by key. </returns>
        /// <exception cref="InvalidOperationException"> If the specified property does not exist. </exception>
        public virtual object GetProperty(DriverPropertyKey key)
        {
            LogUtilities.LogFunctionEntrance(Log, key);

            object result;
            // A missing key is logged and then thrown; the method never returns null for an
            // unknown key.
            if (false == m_driverSettings.TryGetValue(key, out result))
            {
                LogUtilities.LogError(Log, Properties.Resources.DRIVER_PROP_NOT_FOUND);
                throw ExceptionBuilder.CreateException(Properties.Resources.DRIVER_PROP_NOT_FOUND);
            }

            return result;
        }

        /// <summary>
        ///  Sets the value of the entry corresponding to the specified key.
        /// </summary>
        /// <param name="key"> A <see cref="DriverPropertyKey"/> specifying the property whose value is to be set. </param>
        /// <param name="value"> A new value for the specified property. </param>
        public virtual void SetProperty(DriverPropertyKey key, object value)
        {
            LogUtilities.LogFunctionEntrance(Log, key, value);

            // The indexer adds a missing key or overwrites an existing one, so any key can be set,
            // including ones without a default.
            m_driverSettings[key] = value;
        }
#endregion

#region "Private Methods"

        /// <summary>
        ///  Load default driver properties.
        /// </summary>
        private void LoadDefaultProperties()
        {
            // Add throws on a duplicate key, so each key may appear only once in this list.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_ACTIVE_ENVIRONMENTS, (ushort)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_ASYNC_MODE, (uint)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_BATCH_ROW_COUNT, (uint)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_BATCH_SUPPORT, (uint)0); // Unsupported.
            // Empty by default; a concrete driver is expected to set its own name.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_DRIVER_NAME, ""); // Needs to be filled.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_ODBC_VER, "03.52");
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_VER, "08.00.0000");
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_DYNAMIC_CURSOR_ATTRIBUTES1, (uint)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_DYNAMIC_CURSOR_ATTRIBUTES2, (uint)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_FORWARD_ONLY_CURSOR_ATTRIBUTES1, (uint)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_FORWARD_ONLY_CURSOR_ATTRIBUTES2, (uint)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_FILE_USAGE, (ushort)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_INFO_SCHEMA_VIEWS, (uint)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_KEYSET_CURSOR_ATTRIBUTES1, (uint)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_KEYSET_CURSOR_ATTRIBUTES2, (uint)0); // Unsupported.
            // The three chunk limits share 65532; these are boxed int, not uint like most of the
            // flags.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_MAXIMUM_EXTRA_RETRIEVE_DATA_FOR_LENGTH, 65532);
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_MAXIMUM_RETRIEVE_DATA_CHUNK_SIZE, 65532);
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_MAXIMUM_PUSH_PARAM_DATA_CHUNK_SIZE, 65532);
            // Stored as int 1, unlike the uint flags around it, so readers must unbox it as int.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_NATIVE_SQL_BEFORE_PREPARE, 1);
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_ODBC_INTERFACE_CONFORMANCE, 1U); // Level 1.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_PARAM_ARRAY_ROW_COUNTS, 2U); // No row counts.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_PARAM_ARRAY_SELECTS, 2U); // No results.
            m_driverSettings.Add(DriverPropertyKey.DSI_RETRIEVE_DATA_ORDER_RESTRICTION, (short)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_ROW_UPDATES, "N"); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_SEARCH_PATTERN_ESCAPE, @"\");
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_STATIC_CURSOR_ATTRIBUTES1, (uint)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_STATIC_CURSOR_ATTRIBUTES2, (uint)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_SQL92_DATETIME_FUNCTIONS, (uint)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_SQL92_FOREIGN_KEY_DELETE_RULE, (uint)0); // Unsupported.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_SQL92_FOREIGN_KEY_UPDATE_RULE, (uint)0); // Unsupported.

            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_SQL92_NUMERIC_VALUE_FUNCTIONS, (uint)0); // Unsupported.
            // A bitmask of supported predicates; readers test single bits, so the value has to
            // stay a uint.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_SQL92_PREDICATES, (uint)16135); // Supports expect for DSI_PRED_QUANTIFIED, DSI_PRED_UNIQUE.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_SQL92_GRANT, (uint)16); // Supports DSI_SQL92_GRANT_EXECUTE.

            // A bitmask of join operators; changing support means changing bits in 346, not adding
            // a key.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_SQL92_RELATIONAL_JOIN_OPERATORS, (uint)346); // Supports all except DSI_RELATIONAL_OP_CROSS.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_SQL92_REVOKE, (uint)16); // Supports all except DSI_SQL92_REVOKE_EXECUTE.

            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_SQL92_ROW_VALUE_CONSTRUCTOR, (uint)15);
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_SQL92_STRING_FUNCTIONS, (uint)239); // Supports all except DSI_SQL92_STRING_OCTET_LENGTH.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_SQL92_VALUE_EXPRESSIONS, (uint)15);
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_STANDARD_CLI_CONFORMANCE, 2U); // ODBC compliance.
            // The two encoding entries are boxed short, so callers must unbox them as short.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_STRING_DATA_ENCODING, (short)1); // UTF 8
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_WIDE_STRING_DATA_ENCODING, (short)1); // UTF-16.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_XOPEN_CLI_YEAR, "1995");

            // The following property indicates the number of significant leading zeroes when a numeric data type is
            // converted to a string data types. Since we are an ODBC 3.0 driver, we should only support keeping 
            // leading zeroes, as the application can decide whether to add trailing zero.
            m_driverSettings.Add(DriverPropertyKey.DSI_DRIVER_KEEP_NUMSTRING_LEADING_ZERO, (uint)0);
        }

#endregion

        /// <summary>
        /// Filled by the constructor; SetProperty later changes entries in place.
        /// </summary>
        private IDictionary<DriverPropertyKey, object> m_driverSettings = new Dictionary<DriverPropertyKey, object>();

        public ILogger Log
        {
            get
            {
                return DSILog;
            }
        }

        public virtual DSILogger DSILog
        {
            get
            {
                // Created on first use and not locked, so two threads reading at once may each
                // build a logger.
                if (null == m_Logger)
                {
                    // The one-argument constructor also reads the level from the registry.
                    m_Logger = new DSILogger("driver.log");
                }
                return m_Logger;
            }
        }
    }
}
