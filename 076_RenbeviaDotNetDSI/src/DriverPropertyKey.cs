namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// Defines all properties of a driver that are represented using a C# enum.
    /// </summary>
    public enum DriverPropertyKey
    {
        /// <summary>
        /// Values are implicit and order-dependent, so append only.
        /// DSI_RETRIEVE_DATA_ORDER_RESTRICTION lacks the DSI_DRIVER_ prefix, but its position still
        /// sets its value.
        /// </summary>
        DSI_DRIVER_ALL = 0,  // Note: Keep a starting value of zero (0), in case clients/apps perform some early-out optimization based on an expected value.
        DSI_DRIVER_ACTIVE_ENVIRONMENTS,
        DSI_DRIVER_ASYNC_MODE,
        DSI_DRIVER_BATCH_ROW_COUNT,
        DSI_DRIVER_BATCH_SUPPORT,
        DSI_DRIVER_DRIVER_NAME,
        DSI_DRIVER_ODBC_VER,
        DSI_DRIVER_VER,
        DSI_DRIVER_DYNAMIC_CURSOR_ATTRIBUTES1,
        DSI_DRIVER_DYNAMIC_CURSOR_ATTRIBUTES2,
        DSI_DRIVER_FORWARD_ONLY_CURSOR_ATTRIBUTES1,
        DSI_DRIVER_FORWARD_ONLY_CURSOR_ATTRIBUTES2,
        DSI_DRIVER_FILE_USAGE,
        DSI_DRIVER_INFO_SCHEMA_VIEWS,
        DSI_DRIVER_KEYSET_CURSOR_ATTRIBUTES1,
        DSI_DRIVER_KEYSET_CURSOR_ATTRIBUTES2,
        DSI_DRIVER_MAXIMUM_EXTRA_RETRIEVE_DATA_FOR_LENGTH,
        DSI_DRIVER_MAXIMUM_PUSH_PARAM_DATA_CHUNK_SIZE,
        DSI_DRIVER_MAXIMUM_RETRIEVE_DATA_CHUNK_SIZE,
        DSI_DRIVER_NATIVE_SQL_BEFORE_PREPARE,
        DSI_DRIVER_ODBC_INTERFACE_CONFORMANCE,
        DSI_DRIVER_PARAM_ARRAY_ROW_COUNTS,
        DSI_DRIVER_PARAM_ARRAY_SELECTS,
        DSI_DRIVER_ROW_UPDATES,
        DSI_DRIVER_SEARCH_PATTERN_ESCAPE,
        DSI_DRIVER_STATIC_CURSOR_ATTRIBUTES1,
        DSI_DRIVER_STATIC_CURSOR_ATTRIBUTES2,
        DSI_DRIVER_SQL92_DATETIME_FUNCTIONS,
        DSI_DRIVER_SQL92_FOREIGN_KEY_DELETE_RULE,
        DSI_DRIVER_SQL92_FOREIGN_KEY_UPDATE_RULE,
        DSI_DRIVER_SQL92_NUMERIC_VALUE_FUNCTIONS,
        DSI_DRIVER_SQL92_PREDICATES,
        DSI_DRIVER_SQL92_GRANT,
        DSI_DRIVER_SQL92_RELATIONAL_JOIN_OPERATORS,
        DSI_RETRIEVE_DATA_ORDER_RESTRICTION,
        DSI_DRIVER_SQL92_REVOKE,
        DSI_DRIVER_SQL92_ROW_VALUE_CONSTRUCTOR,
        DSI_DRIVER_SQL92_STRING_FUNCTIONS,
        DSI_DRIVER_SQL92_VALUE_EXPRESSIONS,
        DSI_DRIVER_STANDARD_CLI_CONFORMANCE,
        DSI_DRIVER_STRING_DATA_ENCODING,
        DSI_DRIVER_WIDE_STRING_DATA_ENCODING,
        DSI_DRIVER_XOPEN_CLI_YEAR,
        /// <summary>
        /// The last member. New keys belong after it so that existing numeric values are kept.
        /// </summary>
        DSI_DRIVER_KEEP_NUMSTRING_LEADING_ZERO,

        // Keys the ADO.NET provider (Renbevia.Net) reads: rewrite into native SQL (1) or not, the driver's type name,
        // and the folder of the data source's error messages.
        OutputNativeString,
        DSITypeName,
        PathToErrorMessages
    }
}
