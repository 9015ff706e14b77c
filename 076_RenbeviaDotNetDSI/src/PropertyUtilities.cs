namespace Renbevia.DotNetDSI
{
    /// <summary>
    /// A utility class for working with connection properties.
    /// </summary>
    public static class PropertyUtilities
    {
        #region Static Functions

        /// <summary>
        /// Returns whether the driver supports catalog.
        /// </summary>
        /// <param name="connection">The connection instance.</param>
        /// <returns>Whether the driver supports catalog.</returns>
        public static bool HasCatalogSupport(IConnection connection)
        {
            Utilities.NullCheck("connection", connection);

            // Any exception, including a missing property or a value of the wrong type, is
            // reported as no support rather than passed to the caller.
            try
            {
                object propertyValue = connection.GetProperty(ConnectionPropertyKey.DSI_CONN_CATALOG_NAME);
                // A value that is not a string counts as empty through the "as" cast, so it also
                // yields false.
                if (string.IsNullOrEmpty(propertyValue as string))
                {
                    return false;
                }

                propertyValue = connection.GetProperty(ConnectionPropertyKey.DSI_CONN_CATALOG_TERM);
                if (string.IsNullOrEmpty(propertyValue as string))
                {
                    return false;
                }

                propertyValue = connection.GetProperty(ConnectionPropertyKey.DSI_CONN_CATALOG_USAGE);
                // The usage value must be a boxed uint, or the cast throws and the method returns
                // false. Any nonzero bit counts as support.
                return 0u != (uint)propertyValue;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns whether the driver supports schema.
        /// </summary>
        /// <param name="connection">The connection instance.</param>
        /// <returns>Whether the driver supports schema.</returns>
        public static bool HasSchemaSupport(IConnection connection)
        {
            Utilities.NullCheck("connection", connection);

            try
            {
                object propertyValue = connection.GetProperty(ConnectionPropertyKey.DSI_CONN_SCHEMA_TERM);
                if (string.IsNullOrEmpty(propertyValue as string))
                {
                    return false;
                }

                propertyValue = connection.GetProperty(ConnectionPropertyKey.DSI_CONN_SCHEMA_USAGE);
                // The same rule applies here: a nonzero boxed uint means support.
                return 0u != (uint)propertyValue;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns whether the driver supports stored procedures.
        /// </summary>
        /// <param name="connection">The connection instance.</param>
        /// <returns>Whether the driver supports stored procedures.</returns>
        public static bool HasStoredProcedureSupport(IConnection connection)
        {
            Utilities.NullCheck("connection", connection);

            try
            {
                object propertyValue = connection.GetProperty(ConnectionPropertyKey.DSI_CONN_PROCEDURE_TERM);
                if (string.IsNullOrEmpty(propertyValue as string))
                {
                    return false;
                }

                propertyValue = connection.GetProperty(ConnectionPropertyKey.DSI_CONN_PROCEDURES);
                // Only the exact string "Y" counts as support. A non-string value throws, which is
                // caught and returns false.
                return "Y" == (string)propertyValue;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns whether the connection is read-only.
        /// </summary>
        /// <param name="connection">The connection instance.</param>
        /// <returns>Whether the connection is read-only.</returns>
        public static bool IsReadOnly(IConnection connection)
        {
            Utilities.NullCheck("connection", connection);

            try
            {
                object propertyValue = connection.GetProperty(ConnectionPropertyKey.DSI_CONN_ACCESS_MODE);
                // Only the value 1 means read-only. Any other uint, or an unreadable value, yields
                // false.
                return 1u == (uint)propertyValue;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the driver's ability to support or not support catalogs.
        /// </summary>
        /// <param name="connection">The connection instance.</param>
        /// <param name="isEnabled">Indicates whether to enabled catalog support or not.</param>
        public static void SetCatalogSupport(IConnection connection, bool isEnabled)
        {
            Utilities.NullCheck("connection", connection);

            if (isEnabled)
            {
                // All three properties are written so that HasCatalogSupport, which checks every
                // one of them, returns true.
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_CATALOG_NAME, "Y");
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_CATALOG_TERM, "catalog");
                // The value is written as uint, because HasCatalogSupport casts it back to uint.
                connection.SetProperty(
                    ConnectionPropertyKey.DSI_CONN_CATALOG_USAGE,
                    31u);
            }
            else
            {
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_CATALOG_NAME, "N");
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_CATALOG_TERM, "");
                // Clearing a single one of these properties would be enough to make
                // HasCatalogSupport return false. All three are reset so that they stay
                // consistent.
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_CATALOG_USAGE, 0u);
            }
        }

        /// <summary>
        /// Sets the driver to have read-only access or not.
        /// </summary>
        /// <param name="connection">The connection instance.</param>
        /// <param name="isReadOnly">Indicates whether the driver has read-only access or not.</param>
        public static void SetReadOnly(IConnection connection, bool isReadOnly)
        {
            Utilities.NullCheck("connection", connection);

            if (isReadOnly)
            {
                // The access mode is written as uint 1, the only value that IsReadOnly treats as
                // read-only. The data source flag is kept in step.
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_ACCESS_MODE, 1u);
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_DATA_SOURCE_READ_ONLY, "Y");
            }
            else
            {
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_ACCESS_MODE, 0u);
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_DATA_SOURCE_READ_ONLY, "N");
            }
        }

        /// <summary>
        /// Sets the driver's ability to support or not support schemas.
        /// </summary>
        /// <param name="connection">The connection instance.</param>
        /// <param name="isEnabled">Indicates whether to enabled schema support or not.</param>
        public static void SetSchemaSupport(IConnection connection, bool isEnabled)
        {
            Utilities.NullCheck("connection", connection);

            if (isEnabled)
            {
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_SCHEMA_TERM, "schema");
                connection.SetProperty(
                    ConnectionPropertyKey.DSI_CONN_SCHEMA_USAGE,
                    31u);
                // The maximum name length is stored as a ushort. Readers must unbox it with that
                // type.
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_MAX_SCHEMA_NAME_LEN, (ushort)256);
            }
            else
            {
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_SCHEMA_TERM, "");
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_SCHEMA_USAGE, 0u);
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_MAX_SCHEMA_NAME_LEN, (ushort)0);
            }
        }

        /// <summary>
        /// Sets the driver's ability to support or not support stored procedures.
        /// </summary>
        /// <param name="connection">The connection instance.</param>
        /// <param name="isEnabled">Indicates whether to enabled stored procedure support or not.</param>
        public static void SetStoredProcedureSupport(IConnection connection, bool isEnabled)
        {
            Utilities.NullCheck("connection", connection);

            if (isEnabled)
            {
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_PROCEDURE_TERM, "procedure");
                // HasStoredProcedureSupport needs both a non-empty term and "Y" here.
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_PROCEDURES, "Y");
            }
            else
            {
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_PROCEDURE_TERM, "");
                connection.SetProperty(ConnectionPropertyKey.DSI_CONN_PROCEDURES, "N");
            }
        }

        #endregion
    }
}
