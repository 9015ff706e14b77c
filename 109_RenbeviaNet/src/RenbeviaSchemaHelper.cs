/*
 * Builds the ADO.NET metadata tables for a DSI connection. It serves both GetSchema collection
 * requests and the SchemaTable that describes the columns of a result. The two GetSchema overloads
 * that take a connection pick a collection by its exact name. Most collections then go through one
 * path: a builder checks the restriction count, defines its columns and copies the restrictions
 * into a filter list. FillMetadata then asks GetDataResultSet for an engine metadata result, asks
 * MapColumns which engine columns to read, and lets FillDataTable copy them row by row.
 * MetaDataCollections, ReservedWords and Restrictions come from constants, DataSourceInformation
 * from connection and driver properties, and DataTypes from a transformed type-info result.
 * GetResultSchema reuses the Columns, PrimaryKeys and Statistics builders to refine size and key
 * data for columns that name a base table.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Text.RegularExpressions;
using Renbevia.DotNetDSI;
using Renbevia.DotNetDSI.DataEngine;
using Renbevia.Net.Properties;

namespace Renbevia.Net
{
    /// <summary>
    /// This class helps us to populate the SchemaTable on ExecuteReader SchemaOnly calls.
    /// </summary>
    internal static class RenbeviaSchemaHelper
    {
        #region Internal Methods

        /// <summary>
        /// This method converts a IColumn to a DataRow.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="columns">The array of columns.</param>
        /// <param name="includeKeyInfo">Should key info be included in the datatable.</param>
        /// <returns>A data table representing this columns.</returns>
        internal static DataTable GetResultSchema(IConnection connection, IList<IColumn> columns, bool includeKeyInfo)
        {
            // Produces one SchemaTable row per entry in columns, in list order, so an empty list
            // gives a table with all 18 columns and no rows. Each column that carries a table name
            // costs one Columns lookup. With includeKeyInfo it also costs one PrimaryKeys lookup
            // and possibly one Statistics lookup. Each lookup opens and closes its own engine
            // statement and metadata result through FillMetadata.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, columns, includeKeyInfo });
            
            // The SchemaTable's 18 columns are added in a fixed order, and rowValues below fills
            // them only by position. Index 0 is ColumnName and index 17 is BaseColumnName, so
            // inserting or moving a column here means shifting every rowValues index to match.
            // Otherwise values land under the wrong heading or fail conversion when the row is
            // added.
            DataTable dataTable = new DataTable("SchemaTable");
            
            dataTable.Columns.Add(SchemaTableColumn.ColumnName, typeof(System.String));
            dataTable.Columns.Add(SchemaTableColumn.ColumnOrdinal, typeof(Int32));
            dataTable.Columns.Add(SchemaTableColumn.ColumnSize, typeof(Int32));
            dataTable.Columns.Add(SchemaTableColumn.NumericPrecision, typeof(Int16));
            dataTable.Columns.Add(SchemaTableColumn.NumericScale, typeof(Int16));
            // Unlike the DataTypes collection, which stores a type name as a string, this column
            // holds actual Type objects.
            dataTable.Columns.Add(SchemaTableColumn.DataType, typeof(Type));
            // ProviderType is declared Int32 but receives the internal RenbeviaType enum value at
            // index 6.
            dataTable.Columns.Add(SchemaTableColumn.ProviderType, typeof(Int32));
            dataTable.Columns.Add(SchemaTableColumn.IsLong, typeof(Boolean));
            dataTable.Columns.Add(SchemaTableColumn.AllowDBNull, typeof(Boolean));
            // Optional and required schema columns are interleaved here, so this order, not
            // grouping by class, is what rowValues has to follow.
            dataTable.Columns.Add(SchemaTableOptionalColumn.IsReadOnly, typeof(Boolean));
            dataTable.Columns.Add(SchemaTableOptionalColumn.IsRowVersion, typeof(Boolean));
            dataTable.Columns.Add(SchemaTableColumn.IsUnique, typeof(Boolean));
            dataTable.Columns.Add(SchemaTableColumn.IsKey, typeof(Boolean));
            dataTable.Columns.Add(SchemaTableOptionalColumn.IsAutoIncrement, typeof(Boolean));
            // BaseSchemaName comes before BaseCatalogName, which is why index 14 receives
            // column.Schema and index 15 receives column.Catalog.
            dataTable.Columns.Add(SchemaTableColumn.BaseSchemaName, typeof(System.String));
            dataTable.Columns.Add(SchemaTableOptionalColumn.BaseCatalogName, typeof(System.String));
            dataTable.Columns.Add(SchemaTableColumn.BaseTableName, typeof(System.String));
            dataTable.Columns.Add(SchemaTableColumn.BaseColumnName, typeof(System.String));
            
            // Ordinals are 1-based and advance only after a row is added: the first column gets 1,
            // the third gets 3.
            Int32 ordinal = 1;
            foreach (IColumn column in columns)
            {
                // This flag decides three things: whether ColumnSize comes from a Columns lookup,
                // whether key and uniqueness lookups run, and whether BaseColumnName is filled.
                // Null and empty table names are treated alike, as no table.
                Boolean isTablePresent = !string.IsNullOrEmpty(column.TableName);
                
                // Eighteen slots match the eighteen columns defined above, one value per column in
                // the same order.
                Object[] rowValues = new Object[18];
                // ColumnName takes the column's Label, while the column's Name is used only for
                // lookups and for BaseColumnName.
                rowValues[0] = column.Label;
                rowValues[1] = ordinal;

                if (isTablePresent)
                {
                    // If the table is specified, we can do better on size.
                    DataTable columnSchema = GetColumns(connection, new String[] { column.Catalog, column.Schema, column.TableName, column.Name });
                    // COLUMN_SIZE is read by name, so it depends on the column name chosen in
                    // GetColumns; renaming it there makes this indexer throw ArgumentException.
                    rowValues[2] = columnSchema.Rows[0]["COLUMN_SIZE"];
                }
                else
                {
                    // Without a table name there is nothing to look up, so the size reported by
                    // the column itself is used.
                    rowValues[2] = column.Size;
                }
                // Precision and scale come straight from the column's type metadata and go into
                // the Int16 NumericPrecision and NumericScale columns.
                rowValues[3] = column.TypeMetadata.Precision;
                rowValues[4] = column.TypeMetadata.Scale;

                SqlType type = column.TypeMetadata.Type;
                // The SQL type is first converted to the internal type. The internal type then
                // yields a framework type name, which Type.GetType resolves. Type.GetType returns
                // null for a name it cannot resolve, which leaves DataType empty for that row.
                RenbeviaType internalType = RenbeviaTypeHelper.ConvertSqlType(type);
                rowValues[5] = Type.GetType(RenbeviaTypeHelper.GetFrameworkType(internalType));
                rowValues[6] = internalType;
                // The enum values are compared as ints. Only LongVarChar, WLongVarChar and
                // LongVarBinary count as long, the same three types GetDataTypes marks as IsLong.
                rowValues[7] = ((int)type == (int)SqlType.LongVarChar || (int)type == (int)SqlType.WLongVarChar || (int)type == (int)SqlType.LongVarBinary);
                // AllowDBNull is true only for Nullability.Nullable; any other nullability value
                // reads as false.
                rowValues[8] = (column.IsNullable == Nullability.Nullable);
                // IsReadOnly is the negation of a single value: every Updatable state except Write
                // reports the column as read-only.
                rowValues[9] = (column.IsUpdatable != Updatable.Write);
                // column.IsAutoUnique feeds IsRowVersion here and is written again into
                // IsAutoIncrement at index 13, so both columns always carry the same value.
                rowValues[10] = column.IsAutoUnique;
                // IsUnique and IsKey start false. They stay false when key info is not requested
                // or the column has no table, because the block below is then skipped.
                rowValues[11] = false;
                rowValues[12] = false;

                // Both the primary-key and the statistics lookups sit behind this flag, so a
                // schema-only request without key info triggers no extra metadata queries for
                // keys.
                if (includeKeyInfo)
                {
                    if (isTablePresent)
                    {
                        Boolean isFound = false;
                        // Only three restrictions (catalog, schema, table) are valid for
                        // PrimaryKeys, so this returns every key row of the table. The loop below
                        // finds this column's rows by name.
                        DataTable primaryKeys = GetPrimaryKeys(connection, new String[] { column.Catalog, column.Schema, column.TableName });

                        // Check PrimaryKeys metadata first
                        Boolean first = false;
                        // The walk decides whether this column forms a key on its own. A matching
                        // row with KEY_SEQ 1 sets first. The next row then settles it: if that
                        // row's KEY_SEQ is also 1, the match was a complete one-column key. With
                        // rows ID(1) only, first is still set after the loop, so isFound becomes
                        // true. With rows A(1), B(2), checking A sees B's KEY_SEQ 2 and isFound
                        // stays false.
                        foreach (DataRow row in primaryKeys.Rows)
                        {
                            // first is only ever true here when the previous row matched this
                            // column with KEY_SEQ 1, so the current row's KEY_SEQ tells whether
                            // that key had further columns.
                            if (first)
                            {
                                first = false;
                                // first is cleared before the check so that later rows cannot
                                // re-evaluate the same match.
                                isFound = 1 == Convert.ToInt32(row["KEY_SEQ"]);
                            }
                            if (isFound) { break; } // Stop checking once a single key column has been found.

                            // The name test uses ordinal, case-sensitive string equality, so "Id"
                            // and "ID" do not match. A DBNull COLUMN_NAME converts to an empty
                            // string and never matches a named column.
                            if (row["COLUMN_NAME"].ToString() == column.Name)
                            {
                                // IsKey is set for any matching row whatever its KEY_SEQ, so each
                                // member of a multi-column key is reported as a key column even
                                // when it is not unique on its own.
                                rowValues[12] = true;
                                // Only a match at KEY_SEQ 1 arms the look-ahead; a match at a
                                // later sequence position sets IsKey but never isFound.
                                if (1 == Convert.ToInt32(row["KEY_SEQ"]))
                                {
                                    first = true;
                                }
                            }
                        }
                        // This covers a match on the last row: with no following row to inspect, a
                        // KEY_SEQ 1 match that ends the list is taken as a one-column key.
                        if (first) { isFound = true; }

                        // When no one-column primary key was found, uniqueness is sought in the
                        // table statistics instead.
                        if (!isFound)
                        {
                            // Check Statistics for unique columns
                            DataTable statistics = GetStatistics(connection, new String[] { column.Catalog, column.Schema, column.TableName, "0" });
                            // Only the first statistics row naming this column is examined; every
                            // path inside the match ends the loop.
                            foreach (DataRow row in statistics.Rows)
                            {
                                if (row["COLUMN_NAME"].ToString() == column.Name)
                                {
                                    Object isUnique = row["NON_UNIQUE"];
                                    // An absent NON_UNIQUE value ends the search with isFound
                                    // still false, so the column is not reported unique.
                                    if (isUnique == null || isUnique == DBNull.Value) { break; }
                                    // NON_UNIQUE of 0 marks the column unique. Any other number,
                                    // such as 1, leaves it non-unique.
                                    isFound = 0 == Convert.ToInt32(isUnique);
                                    break;
                                }
                            }
                        }
                        // IsUnique gets the combined outcome: true for a one-column primary key or
                        // a unique statistics entry, false otherwise.
                        rowValues[11] = isFound;
                    }
                }
                rowValues[13] = column.IsAutoUnique;
                // The base schema, catalog and table names are copied as given by the column, and
                // may be null or empty when no table is present.
                rowValues[14] = column.Schema;
                rowValues[15] = column.Catalog;
                rowValues[16] = column.TableName;
                // BaseColumnName is filled only for columns tied to a table; other columns, whose
                // ColumnName came from Label, get null here.
                if (isTablePresent)
                {
                    rowValues[17] = column.Name;
                }
                else
                {
                    rowValues[17] = null;
                }

                // Rows.Add converts each slot to its column's declared type, so a value that
                // cannot convert, such as a non-numeric COLUMN_SIZE, throws at this point.
                dataTable.Rows.Add(rowValues);
                ordinal++;
            }
            return dataTable;
        }

        /// <summary>
        /// This method returns the Core tables schema.
        /// </summary>
        /// <returns>The MetaDataCollections schema table.</returns>
        internal static DataTable GetSchema()
        {
            // Lists every collection the three-argument GetSchema accepts, with its restriction
            // count. Each NumberOfRestrictions value must equal the array length built by the
            // two-argument GetSchema and the count checked by that collection's builder;
            // ForeignKeys, for example, is 6 in all three places. A mismatch makes requests that
            // follow this table fail in CheckNumberRestrictions.
            RenbeviaLog.LogFunctionEntrance();

            // The object initializer uses collection-initializer syntax, so each Columns entry
            // calls Columns.Add(name, type) and each Rows entry calls Rows.Add with its array, in
            // the order written.
            DataTable dataTable = new DataTable(DbMetaDataCollectionNames.MetaDataCollections)
            {
                Columns =
                {
                    { DbMetaDataColumnNames.CollectionName, typeof(System.String) },
                    { DbMetaDataColumnNames.NumberOfRestrictions, typeof(System.Int32) },
                    { DbMetaDataColumnNames.NumberOfIdentifierParts, typeof(System.Int32) }
                },
                Rows =
                {
                    new Object[]{ DbMetaDataCollectionNames.MetaDataCollections, 0, 0},
                    new Object[]{ DbMetaDataCollectionNames.DataSourceInformation, 0, 0},
                    new Object[]{ DbMetaDataCollectionNames.ReservedWords, 0, 0},
                    new Object[]{ DbMetaDataCollectionNames.Restrictions, 0, 0},
                    new Object[]{ DbMetaDataCollectionNames.DataTypes, 0, 0},
                    new Object[]{ "CatalogsOnly", 1, 1},
                    new Object[]{ "ColumnPrivileges", 4, 4},
                    new Object[]{ "Columns", 4, 4},
                    new Object[]{ "ForeignKeys", 6, 4},
                    new Object[]{ "PrimaryKeys", 3, 4},
                    new Object[]{ "Procedures", 3, 3},
                    new Object[]{ "ProcedureColumns", 4, 4},
                    new Object[]{ "SchemasOnly", 1, 2},
                    new Object[]{ "SpecialColumns", 6, 4},
                    new Object[]{ "Statistics", 4, 4},
                    new Object[]{ "TablePrivileges", 3, 4},
                    new Object[]{ "Tables", 4, 3},
                    new Object[]{ "TableTypesOnly", 1, 1},
                }
            };
            return dataTable;
        }

        /// <summary>
        /// This method returns the restriction level schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="collectionName">The collection.</param>
        /// <returns>The restriction level schema.</returns>
        internal static DataTable GetSchema(IConnection connection, string collectionName)
        {
            // Requests a collection by name alone by building an array of the size that collection
            // expects, with every element left null, then passing it to the three-argument
            // overload. The array sizes here mirror NumberOfRestrictions in GetSchema() so that
            // the builder's count check passes.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, collectionName });

            // A null or empty name is rejected before any dispatch, so nothing reaches the
            // metadata engine.
            if (string.IsNullOrEmpty(collectionName))
            {
                throw new ArgumentOutOfRangeException(Resources.INVALID_SCHEMA_TYPE);
            }

            // String == compares ordinally and case-sensitively, so "metadatacollections" does not
            // match here and falls through to the default branch's exception.
            if (DbMetaDataCollectionNames.MetaDataCollections == collectionName)
            {
                return GetSchema();
            }

            // These four collections take no restrictions, so they receive an empty array.
            if (DbMetaDataCollectionNames.DataSourceInformation == collectionName ||
                DbMetaDataCollectionNames.DataTypes == collectionName ||
                DbMetaDataCollectionNames.ReservedWords == collectionName ||
                DbMetaDataCollectionNames.Restrictions == collectionName)
            {
                // A zero-length array satisfies CheckNumberRestrictions(0, ...) in each of these
                // builders.
                return GetSchema(connection, collectionName, new String[0]);
            }

            switch (collectionName)
            {
                case "CatalogsOnly":
                case "SchemasOnly":
                case "TableTypesOnly":
                    // new String[1] holds one null. Null restrictions pass CheckShortRestriction,
                    // which skips them, and reach the engine as null filters.
                    return GetSchema(connection, collectionName, new String[1]);

                case "PrimaryKeys":
                case "Procedures":
                case "TablePrivileges":
                    // Three nulls, matching the three restriction numbers listed for each of these
                    // collections in GetRestrictions.
                    return GetSchema(connection, collectionName, new String[3]);

                case "Columns":
                case "ColumnPrivileges":
                case "ProcedureColumns":
                case "Statistics":
                case "Tables":
                    // Four nulls. For Statistics the null Unique restriction is skipped by the
                    // Int16 check instead of failing it.
                    return GetSchema(connection, collectionName, new String[4]);

                case "ForeignKeys":
                case "SpecialColumns":
                    // Six nulls; SpecialColumns checks positions 0, 4 and 5 as Int16 values, and
                    // nulls pass.
                    return GetSchema(connection, collectionName, new String[6]);
                default:
                    // Any name not listed above, including a differently cased known name, raises
                    // ArgumentOutOfRangeException with the name appended to the message.
                    throw new ArgumentOutOfRangeException(Resources.UNSUPPORTED_SCHEMA_TYPE + collectionName);
            }
        }

        /// <summary>
        /// This method returns the restriction level schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="collectionName">The collection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The restriction level schema.</returns>
        internal static DataTable GetSchema(IConnection connection, string collectionName, string[] restrictionValues)
        {
            // Routes a collection name and caller-supplied restrictions to the builder for that
            // collection. Each builder validates the restriction count itself, except
            // MetaDataCollections, whose builder takes no array and is checked here.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, collectionName, restrictionValues });
            if (string.IsNullOrEmpty(collectionName))
            {
                throw new ArgumentOutOfRangeException(Resources.INVALID_SCHEMA_TYPE);
            }

            if (DbMetaDataCollectionNames.MetaDataCollections == collectionName)
            {
                // GetSchema() accepts no restrictions, so the count is verified here: passing any
                // non-empty array for MetaDataCollections throws.
                CheckNumberRestrictions(0, restrictionValues);
                return GetSchema();
            }

            if (DbMetaDataCollectionNames.DataSourceInformation == collectionName)
            {
                // The four standard collections below receive the array unchanged, and each of
                // them requires it to be empty.
                return GetDataSourceInformation(connection, restrictionValues);
            }

            if (DbMetaDataCollectionNames.DataTypes == collectionName)
            {
                return GetDataTypes(connection, restrictionValues);
            }

            if (DbMetaDataCollectionNames.ReservedWords == collectionName)
            {
                return GetReservedWords(connection, restrictionValues);
            }

            if (DbMetaDataCollectionNames.Restrictions == collectionName)
            {
                return GetRestrictions(connection, restrictionValues);
            }

            // Names are matched exactly and case-sensitively. Each case calls exactly one builder,
            // and the builder validates and uses the array.
            switch (collectionName)
            {
                case "CatalogsOnly":
                    return GetCatalogsOnly(connection, restrictionValues);

                case "SchemasOnly":
                    return GetSchemasOnly(connection, restrictionValues);

                case "TableTypesOnly":
                    return GetTableTypesOnly(connection, restrictionValues);

                case "PrimaryKeys":
                    // PrimaryKeys is also called directly by GetResultSchema when key info is
                    // requested.
                    return GetPrimaryKeys(connection, restrictionValues);

                case "Procedures":
                    return GetProcedures(connection, restrictionValues);

                case "TablePrivileges":
                    return GetTablePrivileges(connection, restrictionValues);

                case "Columns":
                    // Columns is also called directly by GetResultSchema to refine ColumnSize.
                    return GetColumns(connection, restrictionValues);

                case "ColumnPrivileges":
                    return GetColumnPrivileges(connection, restrictionValues);

                case "ProcedureColumns":
                    return GetProcedureColumns(connection, restrictionValues);

                case "Statistics":
                    // Statistics is also called directly by GetResultSchema to test column
                    // uniqueness.
                    return GetStatistics(connection, restrictionValues);

                case "Tables":
                    return GetTables(connection, restrictionValues);

                case "ForeignKeys":
                    return GetForeignKeys(connection, restrictionValues);

                case "SpecialColumns":
                    return GetSpecialColumns(connection, restrictionValues);
                default:
                    // The default branch matches the one in the two-argument overload, so both
                    // reject the same names.
                    throw new ArgumentOutOfRangeException(Resources.UNSUPPORTED_SCHEMA_TYPE + collectionName);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This method returns the Catalogs Only table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The Catalogs Only schema table.</returns>
        private static DataTable GetCatalogsOnly(IConnection connection, string[] restrictionValues)
        {
            // Requires exactly one restriction (the catalog) and returns a one-column table.
            // MapColumns reads only engine column 0 for the CatalogOnly source, which matches the
            // single TABLE_CAT column defined here.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(1, restrictionValues);

            DataTable dataTable = new DataTable("CatalogsOnly");

            dataTable.Columns.Add("TABLE_CAT", typeof(System.String));

            // The restrictions are copied in their original order into an object list, because the
            // engine call takes IList<object>. Position i carries restriction number i + 1 as
            // listed in GetRestrictions.
            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                filters.Add(filter);
            }

            // FillMetadata runs the query, copies every engine row into dataTable and closes the
            // result before returning.
            FillMetadata(connection, dataTable, MetadataSourceID.CatalogOnly, filters);

            return dataTable;
        }

        /// <summary>
        /// This method returns the Columns table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The Columns schema table.</returns>
        private static DataTable GetColumns(IConnection connection, string[] restrictionValues)
        {
            // Requires four restrictions in the order catalog, schema, table, column. The default
            // mapping in MapColumns copies engine columns 0 to n-1 into table columns 0 to n-1 by
            // position, so the 18 columns below must keep the engine's column order.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(4, restrictionValues);

            DataTable dataTable = new DataTable("Columns");

            // Engine column i is written into table column i. The names here label those positions
            // and are what callers, including GetResultSchema, use to read values back.
            dataTable.Columns.Add("TABLE_CAT", typeof(System.String));
            dataTable.Columns.Add("TABLE_SCHEM", typeof(System.String));
            dataTable.Columns.Add("TABLE_NAME", typeof(System.String));
            dataTable.Columns.Add("COLUMN_NAME", typeof(System.String));
            dataTable.Columns.Add("DATA_TYPE", typeof(System.Int16));
            dataTable.Columns.Add("TYPE_NAME", typeof(System.String));
            // GetResultSchema reads COLUMN_SIZE by this exact name, so renaming it breaks the size
            // lookup there.
            dataTable.Columns.Add("COLUMN_SIZE", typeof(System.Int32));
            dataTable.Columns.Add("BUFFER_LENGTH", typeof(System.Int32));
            dataTable.Columns.Add("DECIMAL_DIGITS", typeof(System.Int16));
            dataTable.Columns.Add("NUM_PREC_RADIX", typeof(System.Int16));
            dataTable.Columns.Add("NULLABLE", typeof(System.Int16));
            dataTable.Columns.Add("REMARKS", typeof(System.String));
            dataTable.Columns.Add("COLUMN_DEF", typeof(System.String));
            dataTable.Columns.Add("SQL_DATA_TYPE", typeof(System.Int16));
            dataTable.Columns.Add("SQL_DATETIME_SUB", typeof(System.Int16));
            dataTable.Columns.Add("CHAR_OCTET_LENGTH", typeof(System.Int32));
            dataTable.Columns.Add("ORDINAL_POSITION", typeof(System.Int32));
            dataTable.Columns.Add("IS_NULLABLE", typeof(System.String));

            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                filters.Add(filter);
            }

            // The Columns source is queried with the four filters in restriction order.
            FillMetadata(connection, dataTable, MetadataSourceID.Columns, filters);

            return dataTable;
        }

        /// <summary>
        /// This method returns the Column Privileges metadata.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The Column Privileges metadata.</returns>
        private static DataTable GetColumnPrivileges(IConnection connection, string[] restrictionValues)
        {
            // Requires four restrictions (catalog, schema, table, column) and produces eight
            // columns, which are filled positionally from the engine's ColumnPrivileges result.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(4, restrictionValues);

            DataTable dataTable = new DataTable("ColumnPrivileges");

            dataTable.Columns.Add("TABLE_CAT", typeof(System.String));
            dataTable.Columns.Add("TABLE_SCHEM", typeof(System.String));
            dataTable.Columns.Add("TABLE_NAME", typeof(System.String));
            dataTable.Columns.Add("COLUMN_NAME", typeof(System.String));
            dataTable.Columns.Add("GRANTOR", typeof(System.String));
            dataTable.Columns.Add("GRANTEE", typeof(System.String));
            dataTable.Columns.Add("PRIVILEGE", typeof(System.String));
            dataTable.Columns.Add("IS_GRANTABLE", typeof(System.String));

            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                filters.Add(filter);
            }

            // The filled table holds one row per privilege row returned by the engine for the
            // given filters.
            FillMetadata(connection, dataTable, MetadataSourceID.ColumnPrivileges, filters);

            return dataTable;
        }

        /// <summary>
        /// This method returns the DataSourceInformation table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The DataSourceInformation schema table.</returns>
        private static DataTable GetDataSourceInformation(IConnection connection, string[] restrictionValues)
        {
            // Builds a single row from connection and driver properties plus fixed patterns,
            // without querying the metadata engine. It accepts only an empty restriction array.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(0, restrictionValues);

            DataTable dataTable = new DataTable(DbMetaDataCollectionNames.DataSourceInformation);

            // Seventeen columns; rowValues indices 0 to 16 follow exactly this order.
            dataTable.Columns.Add(DbMetaDataColumnNames.CompositeIdentifierSeparatorPattern, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.DataSourceProductName, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.DataSourceProductVersion, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.DataSourceProductVersionNormalized, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.GroupByBehavior, typeof(GroupByBehavior));
            dataTable.Columns.Add(DbMetaDataColumnNames.IdentifierPattern, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.IdentifierCase, typeof(IdentifierCase));
            dataTable.Columns.Add(DbMetaDataColumnNames.OrderByColumnsInSelect, typeof(Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.ParameterMarkerFormat, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.ParameterMarkerPattern, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.ParameterNameMaxLength, typeof(System.Int32));
            dataTable.Columns.Add(DbMetaDataColumnNames.ParameterNamePattern, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.QuotedIdentifierPattern, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.QuotedIdentifierCase, typeof(IdentifierCase));
            dataTable.Columns.Add(DbMetaDataColumnNames.StatementSeparatorPattern, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.StringLiteralPattern, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.SupportedJoinOperators, typeof(SupportedJoinOperators));

            object[] rowValues = new object[17];
            // The catalog name separator is turned into a regular expression for
            // CompositeIdentifierSeparatorPattern: a separator of "." becomes "\." so it matches a
            // literal dot instead of any character.
            rowValues[0] = connection.GetProperty(ConnectionPropertyKey.DSI_CONN_CATALOG_NAME_SEPARATOR);
            // A missing separator stays null instead of being escaped, so the pattern column is
            // left empty.
            if (rowValues[0] != null)
            {
                rowValues[0] = Regex.Escape(rowValues[0].ToString());
            }
            // Product name and version come from the static DSIDriver shared by
            // RenbeviaConnection, not from this connection.
            rowValues[1] = RenbeviaConnection.DSIDriver.GetProperty(DriverPropertyKey.DSI_DRIVER_DRIVER_NAME);
            rowValues[2] = RenbeviaConnection.DSIDriver.GetProperty(DriverPropertyKey.DSI_DRIVER_VER);
            // The normalized version is the same value as the product version, copied without
            // reformatting.
            rowValues[3] = rowValues[2];

            // The unboxing cast requires the property to be a boxed UInt16. A boxed int or any
            // other type throws InvalidCastException, and null throws NullReferenceException.
            switch ((UInt16)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_GROUP_BY))
            {
                // Each of the four known data-source behaviours maps to its ADO.NET
                // GroupByBehavior counterpart; MustMatch becomes ExactMatch and
                // MustContainAllNonAggregates becomes MustContainAll.
                case (UInt16)DataSourceGroupByBehavior.NotSupported:
                    rowValues[4] = GroupByBehavior.NotSupported;
                    break;
                case (UInt16)DataSourceGroupByBehavior.MustMatch:
                    rowValues[4] = GroupByBehavior.ExactMatch;
                    break;
                case (UInt16)DataSourceGroupByBehavior.MustContainAllNonAggregates:
                    rowValues[4] = GroupByBehavior.MustContainAll;
                    break;
                case (UInt16)DataSourceGroupByBehavior.Unrelated:
                    rowValues[4] = GroupByBehavior.Unrelated;
                    break;
                default:
                    // Any other value, including one added to the DSI enumeration later, is
                    // reported as Unknown instead of failing.
                    rowValues[4] = GroupByBehavior.Unknown;
                    break;
            }

            // The first alternative accepts an unquoted identifier that starts with a letter or
            // underscore and continues with letters, digits or underscores. It matches "order_2"
            // but not "2order".
            rowValues[5] = "(^\\[\\p{Lo}\\p{Lu}\\p{Ll}_][\\p{Lo}\\p{Lu}\\p{Ll}\\p{Nd}_]*$)|(^\\\"[^\\\"\\0]|\\\"\\\"+\\\"$)";

            // The same UInt16 unboxing rule applies. Only Sensitive maps to Sensitive, while
            // LowerCase, Upper and Insensitive all collapse to Insensitive, since stored case does
            // not make lookups case-sensitive.
            switch ((UInt16)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_IDENTIFIER_CASE))
            {
                case (UInt16)UnquotedIdentifier.Sensitive:
                    rowValues[6] = IdentifierCase.Sensitive;
                    break;
                case (UInt16)UnquotedIdentifier.LowerCase:
                case (UInt16)UnquotedIdentifier.Upper:
                case (UInt16)UnquotedIdentifier.Insensitive:
                    rowValues[6] = IdentifierCase.Insensitive;
                    break;
                default:
                    rowValues[6] = IdentifierCase.Unknown;
                    break;
            }

            // ORDER BY columns in select is true only for the exact string "Y". A null property
            // compares false, and a non-string property makes the cast throw.
            rowValues[7] = "Y" == (String)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_ORDER_BY_COLUMNS_IN_SELECT);
            // Parameters are positional "?" markers: the format is "?", the pattern is the escaped
            // regex "\?", the maximum name length is 0 and no name pattern is given.
            rowValues[8] = "?";
            rowValues[9] = "\\?";
            rowValues[10] = 0;
            rowValues[11] = null;
            // A quoted identifier body is any run of characters other than a double quote, with a
            // doubled quote allowed inside, as in my""col.
            rowValues[12] = "(([^\"]|\"\")*)";

            // Quoted identifiers use the same mapping as unquoted ones, read from the
            // quoted-identifier property.
            switch ((ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_QUOTED_IDENTIFIER_CASE))
            {
                case (ushort)QuotedIdentifier.Sensitive:
                    rowValues[13] = IdentifierCase.Sensitive;
                    break;
                case (ushort)QuotedIdentifier.LowerCase:
                case (ushort)QuotedIdentifier.Upper:
                case (ushort)QuotedIdentifier.Insensitive:
                    rowValues[13] = IdentifierCase.Insensitive;
                    break;
                default:
                    rowValues[13] = IdentifierCase.Unknown;
                    break;
            }

            // A semicolon separates statements.
            rowValues[14] = ";";
            // A string literal is single-quoted, with doubled quotes as the escape, so 'it''s'
            // matches as one literal.
            rowValues[15] = "\'(([^\']|\'\')*)\'";
            // The join flags start empty and are OR-ed in one at a time below.
            rowValues[16] = SupportedJoinOperators.None;

            // The driver property must be a boxed uint for this unboxing cast to succeed.
            uint supportedJoins = (uint)RenbeviaConnection.DSIDriver.GetProperty(DriverPropertyKey.DSI_DRIVER_SQL92_RELATIONAL_JOIN_OPERATORS);
            // Each test masks one capability bit and compares the result with the flag itself. If
            // supportedJoins has the Inner and LeftOuter bits, the result is Inner | LeftOuter,
            // and FullOuter and RightOuter stay unset.
            if ((uint)JoinCapabilities.FullOuter == (supportedJoins & (uint)JoinCapabilities.FullOuter))
            {
                rowValues[16] = (SupportedJoinOperators)rowValues[16] | SupportedJoinOperators.FullOuter;
            }
            if ((uint)JoinCapabilities.Inner == (supportedJoins & (uint)JoinCapabilities.Inner))
            {
                rowValues[16] = (SupportedJoinOperators)rowValues[16] | SupportedJoinOperators.Inner;
            }
            if ((uint)JoinCapabilities.LeftOuter == (supportedJoins & (uint)JoinCapabilities.LeftOuter))
            {
                rowValues[16] = (SupportedJoinOperators)rowValues[16] | SupportedJoinOperators.LeftOuter;
            }
            if ((uint)JoinCapabilities.RightOuter == (supportedJoins & (uint)JoinCapabilities.RightOuter))
            {
                rowValues[16] = (SupportedJoinOperators)rowValues[16] | SupportedJoinOperators.RightOuter;
            }

            // The collection always has exactly one row.
            dataTable.Rows.Add(rowValues);

            return dataTable;
        }

        /// <summary>
        /// This method returns the DataTypes table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The DataTypes schema table.</returns>
        private static DataTable GetDataTypes(IConnection connection, string[] restrictionValues)
        {
            // Reads the engine's type-info result directly instead of through FillMetadata,
            // because each row is translated: some columns are derived from the SQL type and
            // others are fixed values. It accepts only an empty restriction array and returns one
            // row per type the engine reports.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(0, restrictionValues);

            DataTable dataTable = new DataTable(DbMetaDataCollectionNames.DataTypes);

            dataTable.Columns.Add(DbMetaDataColumnNames.TypeName, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.ProviderDbType, typeof(System.Int32));
            dataTable.Columns.Add(DbMetaDataColumnNames.ColumnSize, typeof(System.Int64));
            dataTable.Columns.Add(DbMetaDataColumnNames.CreateFormat, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.CreateParameters, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.DataType, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.IsAutoIncrementable, typeof(System.Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.IsBestMatch, typeof(System.Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.IsCaseSensitive, typeof(System.Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.IsFixedLength, typeof(System.Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.IsFixedPrecisionScale, typeof(System.Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.IsLong, typeof(System.Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.IsNullable, typeof(System.Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.IsSearchable, typeof(System.Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.IsSearchableWithLike, typeof(System.Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.IsUnsigned, typeof(System.Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.MaximumScale, typeof(System.Int16));
            dataTable.Columns.Add(DbMetaDataColumnNames.MinimumScale, typeof(System.Int16));
            dataTable.Columns.Add(DbMetaDataColumnNames.IsConcurrencyType, typeof(System.Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.IsLiteralSupported, typeof(System.Boolean));
            dataTable.Columns.Add(DbMetaDataColumnNames.LiteralPrefix, typeof(System.String));
            dataTable.Columns.Add(DbMetaDataColumnNames.LiteralSuffix, typeof(System.String));
            // SQLType is an extra column after the standard ones, at index 22, and holds the raw
            // SQL type of each row.
            dataTable.Columns.Add("SQLType", typeof(System.Int16));

            IList<object> filters = new List<object>();
            // The type-info source receives one null filter.
            filters.Add(null);
            // The result set is owned here and must be closed and disposed after the loop, as
            // FillMetadata does for the other collections.
            IResultSet metadataResult = GetDataResultSet(connection, MetadataSourceID.TypeInfo, filters);

            // Move returns false once the rows are exhausted; an empty type list yields a table
            // with columns and no rows.
            while (metadataResult.Move(MoveDirection.Next, 1))
            {
                // Each row has 23 slots, one per column. Slots that are never assigned, such as
                // index 3 (CreateFormat), stay null.
                object[] row = new object[dataTable.Columns.Count];

                object temp = null;
                // The SQL type is read first because IsFixedLength, IsLong and the SQLType column
                // are all derived from it in this row.
                metadataResult.GetData((int)0x01, 0, -1, out temp);
                SqlType sqlType = (SqlType)temp;
                metadataResult.GetData((int)0x00, 0, -1, out row[0]);
                // The provider type is the converted internal type. Rows 5 and 7 are derived from
                // it through RenbeviaTypeHelper, so the cast back to RenbeviaType relies on this
                // slot holding that enum.
                row[1] = RenbeviaTypeHelper.ConvertSqlType(sqlType);
                // ColumnSize, an Int64 column, is taken from the engine's column 2.
                metadataResult.GetData(0x02, 0, -1, out row[2]);
                row[5] = "";
                // Engine column 5 supplies CreateParameters at index 4.
                metadataResult.GetData(0x05, 0, -1, out row[4]);
                // DataType here is the framework type's name as a string, obtained from the
                // internal type stored at index 1.
                row[5] = RenbeviaTypeHelper.GetFrameworkType((RenbeviaType)row[1]);

                metadataResult.GetData(0x0B, 0, -1, out temp);
                // The (Int16) cast requires the engine value to be a boxed Int16. A value of 1
                // means true, and any other number, including 0, means false.
                row[6] = (1 == (Int16)temp);
                // IsBestMatch comes from RenbeviaTypeHelper for the converted internal type, not
                // from the engine.
                row[7] = RenbeviaTypeHelper.IsBestMatch((RenbeviaType)row[1]);
                metadataResult.GetData(0x07, 0, -1, out temp);
                // IsCaseSensitive is true only when the engine reports 1.
                row[8] = (1 == (Int16)temp);
                // IsFixedLength is false for exactly six variable-length types: VarChar,
                // LongVarChar, WVarChar, WLongVarChar, VarBinary and LongVarBinary. Every other
                // SQL type reports true.
                row[9] = (sqlType != SqlType.VarChar &&
                          (int)sqlType != (int)SqlType.LongVarChar && (int)sqlType != (int)SqlType.WVarChar &&
                          (int)sqlType != (int)SqlType.WLongVarChar && (int)sqlType != (int)SqlType.VarBinary &&
                          (int)sqlType != (int)SqlType.LongVarBinary);

                metadataResult.GetData(0x0A, 0, -1, out temp);
                // IsFixedPrecisionScale is true only for an engine value of 1.
                row[10] = (1 == (Int16)temp);
                // These are the same three long types that GetResultSchema flags as IsLong.
                row[11] = ((int)sqlType == (int)SqlType.LongVarChar || (int)sqlType == (int)SqlType.WLongVarChar || (int)sqlType == (int)SqlType.LongVarBinary);
                metadataResult.GetData(0x06, 0, -1, out temp);
                row[12] = (1 == (Int16)temp);
                // One engine value drives two flags. A value of 2 sets IsSearchable and clears
                // IsSearchableWithLike. A value of 1 or 3 sets IsSearchableWithLike and clears
                // IsSearchable, and any other value clears both.
                metadataResult.GetData(0x08, 0, -1, out temp);
                row[13] = (2 == (Int16)temp);
                row[14] = ((1 == (Int16)temp) || (3 == (Int16)temp));
                metadataResult.GetData(0x09, 0, -1, out temp);
                // IsUnsigned is true only when the engine reports 1.
                row[15] = (1 == (Int16)temp);
                // MaximumScale at index 16 is read from engine column 0x0E and MinimumScale at
                // index 17 from 0x0D; the engine and table orders differ here.
                metadataResult.GetData(0x0E, 0, -1, out row[16]);
                metadataResult.GetData(0x0D, 0, -1, out row[17]);
                // IsConcurrencyType is always false and IsLiteralSupported is always true for
                // every type.
                row[18] = false;
                row[19] = true;
                // The literal prefix and suffix are copied unchanged from the engine.
                metadataResult.GetData(0x03, 0, -1, out row[20]);
                metadataResult.GetData(0x04, 0, -1, out row[21]);
                // The raw SqlType enum is stored in the Int16 SQLType column.
                row[22] = sqlType;
                

                dataTable.Rows.Add(row);
            }

            // The cursor is closed before the result is disposed, in the same order FillMetadata
            // uses.
            metadataResult.CloseCursor();
            metadataResult.Dispose();

            return dataTable;
        }

        /// <summary>
        /// This method returns the ForeignKeys table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The ForeignKeys schema table.</returns>
        private static DataTable GetForeignKeys(IConnection connection, string[] restrictionValues)
        {
            // Requires six restrictions, three for the primary-key side and then three for the
            // foreign-key side, in that order. The 14 columns are filled positionally from the
            // ForeignKeys source.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(6, restrictionValues);

            DataTable dataTable = new DataTable("ForeignKeys");

            dataTable.Columns.Add("PKTABLE_CAT", typeof(System.String));
            dataTable.Columns.Add("PKTABLE_SCHEM", typeof(System.String));
            dataTable.Columns.Add("PKTABLE_NAME", typeof(System.String));
            dataTable.Columns.Add("PKCOLUMN_NAME", typeof(System.String));
            dataTable.Columns.Add("FKTABLE_CAT", typeof(System.String));
            dataTable.Columns.Add("FKTABLE_SCHEM", typeof(System.String));
            dataTable.Columns.Add("FKTABLE_NAME", typeof(System.String));
            dataTable.Columns.Add("FKCOLUMN_NAME", typeof(System.String));
            dataTable.Columns.Add("KEY_SEQ", typeof(System.Int16));
            dataTable.Columns.Add("UPDATE_RULE", typeof(System.Int16));
            dataTable.Columns.Add("DELETE_RULE", typeof(System.Int16));
            dataTable.Columns.Add("FK_NAME", typeof(System.String));
            dataTable.Columns.Add("PK_NAME", typeof(System.String));
            dataTable.Columns.Add("DEFERRABILITY", typeof(System.Int16));

            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                filters.Add(filter);
            }

            // Null entries in the six filters reach the engine unchanged.
            FillMetadata(connection, dataTable, MetadataSourceID.ForeignKeys, filters);

            return dataTable;
        }

        /// <summary>
        /// This method returns the PrimaryKeys table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The PrimaryKeys schema table.</returns>
        private static DataTable GetPrimaryKeys(IConnection connection, string[] restrictionValues)
        {
            // Requires three restrictions (catalog, schema, table). GetResultSchema reads
            // COLUMN_NAME and KEY_SEQ from this table by name, so those names must stay as defined
            // here.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(3, restrictionValues);

            DataTable dataTable = new DataTable("PrimaryKeys");

            dataTable.Columns.Add("TABLE_CAT", typeof(System.String));
            dataTable.Columns.Add("TABLE_SCHEM", typeof(System.String));
            dataTable.Columns.Add("TABLE_NAME", typeof(System.String));
            dataTable.Columns.Add("COLUMN_NAME", typeof(System.String));
            dataTable.Columns.Add("KEY_SEQ", typeof(System.Int16));
            dataTable.Columns.Add("PK_NAME", typeof(System.String));

            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                filters.Add(filter);
            }

            // Rows come back in the order the engine returns them, and GetResultSchema's
            // look-ahead over KEY_SEQ relies on that row order.
            FillMetadata(connection, dataTable, MetadataSourceID.PrimaryKeys, filters);

            return dataTable;
        }

        /// <summary>
        /// This method returns the Procedures table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The Procedures schema table.</returns>
        private static DataTable GetProcedures(IConnection connection, string[] restrictionValues)
        {
            // Requires three restrictions (catalog, schema, procedure name) and returns eight
            // columns filled positionally from the Procedures source.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(3, restrictionValues);

            DataTable dataTable = new DataTable("Procedures");

            dataTable.Columns.Add("PROCEDURE_CAT", typeof(System.String));
            dataTable.Columns.Add("PROCEDURE_SCHEM", typeof(System.String));
            dataTable.Columns.Add("PROCEDURE_NAME", typeof(System.String));
            dataTable.Columns.Add("NUM_INPUT_PARAMS", typeof(System.Int32));
            dataTable.Columns.Add("NUM_OUTPUT_PARAMS", typeof(System.Int32));
            dataTable.Columns.Add("NUM_RESULT_SETS", typeof(System.Int32));
            dataTable.Columns.Add("REMARKS", typeof(System.String));
            dataTable.Columns.Add("PROCEDURE_TYPE", typeof(System.Int16));

            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                filters.Add(filter);
            }

            FillMetadata(connection, dataTable, MetadataSourceID.Procedures, filters);

            return dataTable;
        }

        /// <summary>
        /// This method returns the ProcedureColumns table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The ProcedureColumns schema table.</returns>
        private static DataTable GetProcedureColumns(IConnection connection, string[] restrictionValues)
        {
            // Requires four restrictions (catalog, schema, procedure, column). Its 19 columns
            // mirror the Columns layout with COLUMN_TYPE inserted after COLUMN_NAME.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(4, restrictionValues);

            DataTable dataTable = new DataTable("ProcedureColumns");

            dataTable.Columns.Add("PROCEDURE_CAT", typeof(System.String));
            dataTable.Columns.Add("PROCEDURE_SCHEM", typeof(System.String));
            dataTable.Columns.Add("PROCEDURE_NAME", typeof(System.String));
            dataTable.Columns.Add("COLUMN_NAME", typeof(System.String));
            dataTable.Columns.Add("COLUMN_TYPE", typeof(System.Int16));
            dataTable.Columns.Add("DATA_TYPE", typeof(System.Int16));
            dataTable.Columns.Add("TYPE_NAME", typeof(System.String));
            dataTable.Columns.Add("COLUMN_SIZE", typeof(System.Int32));
            dataTable.Columns.Add("BUFFER_LENGTH", typeof(System.Int32));
            dataTable.Columns.Add("DECIMAL_DIGITS", typeof(System.Int16));
            dataTable.Columns.Add("NUM_PREC_RADIX", typeof(System.Int16));
            dataTable.Columns.Add("NULLABLE", typeof(System.Int16));
            dataTable.Columns.Add("REMARKS", typeof(System.String));
            dataTable.Columns.Add("COLUMN_DEF", typeof(System.String));
            dataTable.Columns.Add("SQL_DATA_TYPE", typeof(System.Int16));
            dataTable.Columns.Add("SQL_DATETIME_SUB", typeof(System.Int16));
            dataTable.Columns.Add("CHAR_OCTET_LENGTH", typeof(System.Int32));
            dataTable.Columns.Add("ORDINAL_POSITION", typeof(System.Int32));
            dataTable.Columns.Add("IS_NULLABLE", typeof(System.String));

            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                filters.Add(filter);
            }

            FillMetadata(connection, dataTable, MetadataSourceID.ProcedureColumns, filters);

            return dataTable;
        }

        /// <summary>
        /// This method returns the ReservedWords table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The ReservedWords schema table.</returns>
        private static DataTable GetReservedWords(IConnection connection, string[] restrictionValues)
        {
            // Returns a fixed list of reserved words held in code. It accepts only an empty
            // restriction array, and the connection is used only for logging, so the list is the
            // same for every data source.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(0, restrictionValues);
            DataTable dataTable = new DataTable(DbMetaDataCollectionNames.ReservedWords);

            dataTable.Columns.Add(DbMetaDataColumnNames.ReservedWord, typeof(System.String));
            // Each word becomes one single-column row, so callers can test a candidate identifier
            // by scanning ReservedWord.
            dataTable.Rows.Add(new Object[] { "ABSOLUTE" });
            dataTable.Rows.Add(new Object[] { "ACTION" });
            dataTable.Rows.Add(new Object[] { "ADA" });
            dataTable.Rows.Add(new Object[] { "ADD" });
            dataTable.Rows.Add(new Object[] { "ALL" });
            dataTable.Rows.Add(new Object[] { "ALLOCATE" });
            dataTable.Rows.Add(new Object[] { "ALTER" });
            dataTable.Rows.Add(new Object[] { "AND" });
            dataTable.Rows.Add(new Object[] { "ANY" });
            dataTable.Rows.Add(new Object[] { "ARE" });
            dataTable.Rows.Add(new Object[] { "AS" });
            dataTable.Rows.Add(new Object[] { "ASC" });
            dataTable.Rows.Add(new Object[] { "ASSERTION" });
            dataTable.Rows.Add(new Object[] { "AT" });
            dataTable.Rows.Add(new Object[] { "AUTHORIZATION" });
            dataTable.Rows.Add(new Object[] { "AVG" });
            dataTable.Rows.Add(new Object[] { "BEGIN" });
            dataTable.Rows.Add(new Object[] { "BETWEEN" });
            dataTable.Rows.Add(new Object[] { "BIT" });
            dataTable.Rows.Add(new Object[] { "BIT_LENGTH" });
            dataTable.Rows.Add(new Object[] { "BOTH" });
            dataTable.Rows.Add(new Object[] { "BY" });
            dataTable.Rows.Add(new Object[] { "CASCADE" });
            dataTable.Rows.Add(new Object[] { "CASCADED" });
            dataTable.Rows.Add(new Object[] { "CASE" });
            dataTable.Rows.Add(new Object[] { "CAST" });
            dataTable.Rows.Add(new Object[] { "CATALOG" });
            dataTable.Rows.Add(new Object[] { "CHAR" });
            dataTable.Rows.Add(new Object[] { "CHAR_LENGTH" });
            dataTable.Rows.Add(new Object[] { "CHARACTER" });
            dataTable.Rows.Add(new Object[] { "CHARACTER_LENGTH" });
            dataTable.Rows.Add(new Object[] { "CHECK" });
            dataTable.Rows.Add(new Object[] { "CLOSE" });
            dataTable.Rows.Add(new Object[] { "COALESCE" });
            dataTable.Rows.Add(new Object[] { "COLLATE" });
            dataTable.Rows.Add(new Object[] { "COLLATION" });
            dataTable.Rows.Add(new Object[] { "COLUMN" });
            dataTable.Rows.Add(new Object[] { "COMMIT" });
            dataTable.Rows.Add(new Object[] { "CONNECT" });
            dataTable.Rows.Add(new Object[] { "CONNECTION" });
            dataTable.Rows.Add(new Object[] { "CONSTRAINT" });
            dataTable.Rows.Add(new Object[] { "CONSTRAINTS" });
            dataTable.Rows.Add(new Object[] { "CONTINUE" });
            dataTable.Rows.Add(new Object[] { "CONVERT" });
            dataTable.Rows.Add(new Object[] { "CORRESPONDING" });
            dataTable.Rows.Add(new Object[] { "COUNT" });
            dataTable.Rows.Add(new Object[] { "CREATE" });
            dataTable.Rows.Add(new Object[] { "CROSS" });
            dataTable.Rows.Add(new Object[] { "CURRENT" });
            dataTable.Rows.Add(new Object[] { "CURRENT_DATE" });
            dataTable.Rows.Add(new Object[] { "CURRENT_TIME" });
            dataTable.Rows.Add(new Object[] { "CURRENT_TIMESTAMP" });
            dataTable.Rows.Add(new Object[] { "CURRENT_USER" });
            dataTable.Rows.Add(new Object[] { "CURSOR" });
            dataTable.Rows.Add(new Object[] { "DATE" });
            dataTable.Rows.Add(new Object[] { "DAY" });
            dataTable.Rows.Add(new Object[] { "DEALLOCATE" });
            dataTable.Rows.Add(new Object[] { "DEC" });
            dataTable.Rows.Add(new Object[] { "DECIMAL" });
            dataTable.Rows.Add(new Object[] { "DECLARE" });
            dataTable.Rows.Add(new Object[] { "DEFAULT" });
            dataTable.Rows.Add(new Object[] { "DEFERRABLE" });
            dataTable.Rows.Add(new Object[] { "DEFERRED" });
            dataTable.Rows.Add(new Object[] { "DELETE" });
            dataTable.Rows.Add(new Object[] { "DESC" });
            dataTable.Rows.Add(new Object[] { "DESCRIBE" });
            dataTable.Rows.Add(new Object[] { "DESCRIPTOR" });
            dataTable.Rows.Add(new Object[] { "DIAGNOSTICS" });
            dataTable.Rows.Add(new Object[] { "DISCONNECT" });
            dataTable.Rows.Add(new Object[] { "DISTINCT" });
            dataTable.Rows.Add(new Object[] { "DOMAIN" });
            dataTable.Rows.Add(new Object[] { "DOUBLE" });
            dataTable.Rows.Add(new Object[] { "DROP" });
            dataTable.Rows.Add(new Object[] { "ELSE" });
            dataTable.Rows.Add(new Object[] { "END" });
            dataTable.Rows.Add(new Object[] { "END-EXEC" });
            dataTable.Rows.Add(new Object[] { "ESCAPE" });
            dataTable.Rows.Add(new Object[] { "EXCEPT" });
            dataTable.Rows.Add(new Object[] { "EXCEPTION" });
            dataTable.Rows.Add(new Object[] { "EXEC" });
            dataTable.Rows.Add(new Object[] { "EXECUTE" });
            dataTable.Rows.Add(new Object[] { "EXISTS" });
            dataTable.Rows.Add(new Object[] { "EXTERNAL" });
            dataTable.Rows.Add(new Object[] { "EXTRACT" });
            dataTable.Rows.Add(new Object[] { "FALSE" });
            dataTable.Rows.Add(new Object[] { "FETCH" });
            dataTable.Rows.Add(new Object[] { "FIRST" });
            dataTable.Rows.Add(new Object[] { "FLOAT" });
            dataTable.Rows.Add(new Object[] { "FOR" });
            dataTable.Rows.Add(new Object[] { "FOREIGN" });
            dataTable.Rows.Add(new Object[] { "FORTRAN" });
            dataTable.Rows.Add(new Object[] { "FOUND" });
            dataTable.Rows.Add(new Object[] { "FROM" });
            dataTable.Rows.Add(new Object[] { "FULL" });
            dataTable.Rows.Add(new Object[] { "GET" });
            dataTable.Rows.Add(new Object[] { "GLOBAL" });
            dataTable.Rows.Add(new Object[] { "GO" });
            dataTable.Rows.Add(new Object[] { "GOTO" });
            dataTable.Rows.Add(new Object[] { "GRANT" });
            dataTable.Rows.Add(new Object[] { "GROUP" });
            dataTable.Rows.Add(new Object[] { "HAVING" });
            dataTable.Rows.Add(new Object[] { "HOUR" });
            dataTable.Rows.Add(new Object[] { "IDENTITY" });
            dataTable.Rows.Add(new Object[] { "IMMEDIATE" });
            dataTable.Rows.Add(new Object[] { "IN" });
            dataTable.Rows.Add(new Object[] { "INCLUDE" });
            dataTable.Rows.Add(new Object[] { "INDEX" });
            dataTable.Rows.Add(new Object[] { "INDICATOR" });
            dataTable.Rows.Add(new Object[] { "INITIALLY" });
            dataTable.Rows.Add(new Object[] { "INNER" });
            dataTable.Rows.Add(new Object[] { "INPUT" });
            dataTable.Rows.Add(new Object[] { "INSENSITIVE" });
            dataTable.Rows.Add(new Object[] { "INSERT" });
            dataTable.Rows.Add(new Object[] { "INT" });
            dataTable.Rows.Add(new Object[] { "INTEGER" });
            dataTable.Rows.Add(new Object[] { "INTERSECT" });
            dataTable.Rows.Add(new Object[] { "INTERVAL" });
            dataTable.Rows.Add(new Object[] { "INTO" });
            dataTable.Rows.Add(new Object[] { "IS" });
            dataTable.Rows.Add(new Object[] { "ISOLATION" });
            dataTable.Rows.Add(new Object[] { "JOIN" });
            dataTable.Rows.Add(new Object[] { "KEY" });
            dataTable.Rows.Add(new Object[] { "LANGUAGE" });
            dataTable.Rows.Add(new Object[] { "LAST" });
            dataTable.Rows.Add(new Object[] { "LEADING" });
            dataTable.Rows.Add(new Object[] { "LEFT" });
            dataTable.Rows.Add(new Object[] { "LEVEL" });
            dataTable.Rows.Add(new Object[] { "LIKE" });
            dataTable.Rows.Add(new Object[] { "LOCAL" });
            dataTable.Rows.Add(new Object[] { "LOWER" });
            dataTable.Rows.Add(new Object[] { "MATCH" });
            dataTable.Rows.Add(new Object[] { "MAX" });
            dataTable.Rows.Add(new Object[] { "MIN" });
            dataTable.Rows.Add(new Object[] { "MINUTE" });
            dataTable.Rows.Add(new Object[] { "MODULE" });
            dataTable.Rows.Add(new Object[] { "MONTH" });
            dataTable.Rows.Add(new Object[] { "NAMES" });
            dataTable.Rows.Add(new Object[] { "NATIONAL" });
            dataTable.Rows.Add(new Object[] { "NATURAL" });
            dataTable.Rows.Add(new Object[] { "NCHAR" });
            dataTable.Rows.Add(new Object[] { "NEXT" });
            dataTable.Rows.Add(new Object[] { "NO" });
            dataTable.Rows.Add(new Object[] { "NONE" });
            dataTable.Rows.Add(new Object[] { "NOT" });
            dataTable.Rows.Add(new Object[] { "NULL" });
            dataTable.Rows.Add(new Object[] { "NULLIF" });
            dataTable.Rows.Add(new Object[] { "NUMERIC" });
            dataTable.Rows.Add(new Object[] { "OCTET_LENGTH" });
            dataTable.Rows.Add(new Object[] { "OF" });
            dataTable.Rows.Add(new Object[] { "ON" });
            dataTable.Rows.Add(new Object[] { "ONLY" });
            dataTable.Rows.Add(new Object[] { "OPEN" });
            dataTable.Rows.Add(new Object[] { "OPTION" });
            dataTable.Rows.Add(new Object[] { "OR" });
            dataTable.Rows.Add(new Object[] { "ORDER" });
            dataTable.Rows.Add(new Object[] { "OUTER" });
            dataTable.Rows.Add(new Object[] { "OUTPUT" });
            dataTable.Rows.Add(new Object[] { "OVERLAPS" });
            dataTable.Rows.Add(new Object[] { "PAD" });
            dataTable.Rows.Add(new Object[] { "PARTIAL" });
            dataTable.Rows.Add(new Object[] { "PASCAL" });
            dataTable.Rows.Add(new Object[] { "POSITION" });
            dataTable.Rows.Add(new Object[] { "PRECISION" });
            dataTable.Rows.Add(new Object[] { "PREPARE" });
            dataTable.Rows.Add(new Object[] { "PRESERVE" });
            dataTable.Rows.Add(new Object[] { "PRIMARY" });
            dataTable.Rows.Add(new Object[] { "PRIOR" });
            dataTable.Rows.Add(new Object[] { "PRIVILEGES" });
            dataTable.Rows.Add(new Object[] { "PROCEDURE" });
            dataTable.Rows.Add(new Object[] { "PUBLIC" });
            dataTable.Rows.Add(new Object[] { "READ" });
            dataTable.Rows.Add(new Object[] { "REAL" });
            dataTable.Rows.Add(new Object[] { "REFERENCES" });
            dataTable.Rows.Add(new Object[] { "RELATIVE" });
            dataTable.Rows.Add(new Object[] { "RESTRICT" });
            dataTable.Rows.Add(new Object[] { "REVOKE" });
            dataTable.Rows.Add(new Object[] { "RIGHT" });
            dataTable.Rows.Add(new Object[] { "ROLLBACK" });
            dataTable.Rows.Add(new Object[] { "ROWS" });
            dataTable.Rows.Add(new Object[] { "SCHEMA" });
            dataTable.Rows.Add(new Object[] { "SCROLL" });
            dataTable.Rows.Add(new Object[] { "SECOND" });
            dataTable.Rows.Add(new Object[] { "SECTION" });
            dataTable.Rows.Add(new Object[] { "SELECT" });
            dataTable.Rows.Add(new Object[] { "SESSION" });
            dataTable.Rows.Add(new Object[] { "SESSION_USER" });
            dataTable.Rows.Add(new Object[] { "SET" });
            dataTable.Rows.Add(new Object[] { "SIZE" });
            dataTable.Rows.Add(new Object[] { "SMALLINT" });
            dataTable.Rows.Add(new Object[] { "SOME" });
            dataTable.Rows.Add(new Object[] { "SPACE" });
            dataTable.Rows.Add(new Object[] { "SQL" });
            dataTable.Rows.Add(new Object[] { "SQLCA" });
            dataTable.Rows.Add(new Object[] { "SQLCODE" });
            dataTable.Rows.Add(new Object[] { "SQLERROR" });
            dataTable.Rows.Add(new Object[] { "SQLSTATE" });
            dataTable.Rows.Add(new Object[] { "SQLWARNING" });
            dataTable.Rows.Add(new Object[] { "SUBSTRING" });
            dataTable.Rows.Add(new Object[] { "SUM" });
            dataTable.Rows.Add(new Object[] { "SYSTEM_USER" });
            dataTable.Rows.Add(new Object[] { "TABLE" });
            dataTable.Rows.Add(new Object[] { "TEMPORARY" });
            dataTable.Rows.Add(new Object[] { "THEN" });
            dataTable.Rows.Add(new Object[] { "TIME" });
            dataTable.Rows.Add(new Object[] { "TIMESTAMP" });
            dataTable.Rows.Add(new Object[] { "TIMEZONE_HOUR" });
            dataTable.Rows.Add(new Object[] { "TIMEZONE_MINUTE" });
            dataTable.Rows.Add(new Object[] { "TO" });
            dataTable.Rows.Add(new Object[] { "TRAILING" });
            dataTable.Rows.Add(new Object[] { "TRANSACTION" });
            dataTable.Rows.Add(new Object[] { "TRANSLATE" });
            dataTable.Rows.Add(new Object[] { "TRANSLATION" });
            dataTable.Rows.Add(new Object[] { "TRIM" });
            dataTable.Rows.Add(new Object[] { "TRUE" });
            dataTable.Rows.Add(new Object[] { "UNION" });
            dataTable.Rows.Add(new Object[] { "UNIQUE" });
            dataTable.Rows.Add(new Object[] { "UNKNOWN" });
            dataTable.Rows.Add(new Object[] { "UPDATE" });
            dataTable.Rows.Add(new Object[] { "UPPER" });
            dataTable.Rows.Add(new Object[] { "USAGE" });
            dataTable.Rows.Add(new Object[] { "USER" });
            dataTable.Rows.Add(new Object[] { "USING" });
            dataTable.Rows.Add(new Object[] { "VALUE" });
            dataTable.Rows.Add(new Object[] { "VALUES" });
            dataTable.Rows.Add(new Object[] { "VARCHAR" });
            dataTable.Rows.Add(new Object[] { "VARYING" });
            dataTable.Rows.Add(new Object[] { "VIEW" });
            dataTable.Rows.Add(new Object[] { "WHEN" });
            dataTable.Rows.Add(new Object[] { "WHENEVER" });
            dataTable.Rows.Add(new Object[] { "WHERE" });
            dataTable.Rows.Add(new Object[] { "WITH" });
            dataTable.Rows.Add(new Object[] { "WORK" });
            dataTable.Rows.Add(new Object[] { "WRITE" });
            dataTable.Rows.Add(new Object[] { "YEAR" });
            dataTable.Rows.Add(new Object[] { "ZONE" });

            return dataTable;
        }

        /// <summary>
        /// This method returns the Restrictions table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The Restrictions schema table.</returns>
        private static DataTable GetRestrictions(IConnection connection, string[] restrictionValues)
        {
            // Describes every restriction the builders accept. RestrictionNumber is the 1-based
            // position in the restriction array: the Columns "Table" restriction is number 3, so
            // it goes in restrictionValues[2]. The number of rows per collection must stay equal
            // to that collection's count in GetSchema() and its builder.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(0, restrictionValues);
            // RestrictionDefault names the result column that each restriction filters on, for
            // example TABLE_NAME for the Tables "Table" restriction.
            DataTable dataTable = new DataTable(DbMetaDataCollectionNames.Restrictions)
            {
                Columns =
                {
                    {DbMetaDataColumnNames.CollectionName, typeof(System.String) },
                    {"RestrictionName", typeof(System.String) },
                    {"RestrictionDefault", typeof(System.String) },
                    {"RestrictionNumber", typeof(System.Int32 ) }
                },
                Rows =
                {
                    new object[]{ "CatalogsOnly", "Catalog", "TABLE_CAT", 1 },

                    new object[]{ "Columns", "Catalog", "TABLE_CAT", 1},
                    new object[]{ "Columns", "Schema", "TABLE_SCHEM", 2},
                    new object[]{ "Columns", "Table", "TABLE_NAME", 3},
                    new object[]{ "Columns", "Column", "COLUMN_NAME", 4},

                    new object[]{ "ColumnPrivileges", "Catalog", "TABLE_CAT", 1},
                    new object[]{ "ColumnPrivileges", "Schema", "TABLE_SCHEM", 2},
                    new object[]{ "ColumnPrivileges", "Table", "TABLE_NAME", 3},
                    new object[]{ "ColumnPrivileges", "Column", "COLUMN_NAME", 4},

                    new object[]{ "ForeignKeys", "PrimaryKeyCatalog", "PKTABLE_CAT", 1},
                    new object[]{ "ForeignKeys", "PrimaryKeySchema", "PKTABLE_SCHEM", 2},
                    new object[]{ "ForeignKeys", "PrimaryKeyTable", "PKTABLE_NAME", 3},
                    new object[]{ "ForeignKeys", "ForeignKeyCatalog", "FKTABLE_CAT", 4},
                    new object[]{ "ForeignKeys", "ForeignKeySchema", "FKTABLE_SCHEM", 5},
                    new object[]{ "ForeignKeys", "ForeignKeyTable", "FKTABLE_NAME", 6},

                    new object[]{ "PrimaryKeys", "Catalog", "TABLE_CAT", 1 },
                    new object[]{ "PrimaryKeys", "Schema", "TABLE_SCHEM", 2 },
                    new object[]{ "PrimaryKeys", "Table", "TABLE_NAME", 3 },

                    new object[]{ "Procedures", "Catalog", "PROCEDURE_CAT", 1 },
                    new object[]{ "Procedures", "Schema", "PROCEDURE_SCHEM", 2 },
                    new object[]{ "Procedures", "Procedure", "PROCEDURE_NAME", 3 },

                    new object[]{ "ProcedureColumns", "Catalog", "PROCEDURE_CAT", 1 },
                    new object[]{ "ProcedureColumns", "Schema", "PROCEDURE_SCHEM", 2 },
                    new object[]{ "ProcedureColumns", "Procedure", "PROCEDURE_NAME", 3 },
                    new object[]{ "ProcedureColumns", "Column", "COLUMN_NAME", 4 },

                    new object[]{ "SchemasOnly", "Schema", "TABLE_SCHEM", 1 },

                    new object[]{ "SpecialColumns", "Identifier", "IDENTIFIER_TYPE", 1 },
                    new object[]{ "SpecialColumns", "Catalog", "TABLE_CAT", 2 },
                    new object[]{ "SpecialColumns", "Schema", "TABLE_SCHEM", 3 },
                    new object[]{ "SpecialColumns", "Table", "TABLE_NAME", 4 },
                    new object[]{ "SpecialColumns", "Scope", "SCOPE", 5 },
                    new object[]{ "SpecialColumns", "Nullability", "NULLABLE", 6 },

                    new object[]{ "Statistics", "Catalog", "TABLE_CAT", 1 },
                    new object[]{ "Statistics", "Schema", "TABLE_SCHEM", 2 },
                    new object[]{ "Statistics", "Table", "TABLE_NAME", 3 },
                    new object[]{ "Statistics", "Unique", "NON_UNIQUE", 4 },

                    new object[]{ "Tables", "Catalog", "TABLE_CAT", 1 },
                    new object[]{ "Tables", "Schema", "TABLE_SCHEM", 2 },
                    new object[]{ "Tables", "Table", "TABLE_NAME", 3 },
                    new object[]{ "Tables", "TableType", "TABLE_TYPE", 4 },

                    new object[]{ "TablePrivileges", "Catalog", "TABLE_CAT", 1 },
                    new object[]{ "TablePrivileges", "Schema", "TABLE_SCHEM", 2 },
                    new object[]{ "TablePrivileges", "Table", "TABLE_NAME", 3 },

                    new object[]{ "TableTypesOnly", "TableType", "TABLE_TYPE", 1 },
                }
            };
            // The table is built fresh on each call, so a caller that modifies it does not affect
            // later requests.
            return dataTable;
        }

        /// <summary>
        /// This method returns the SchemasOnly table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The SchemasOnly schema table.</returns>
        private static DataTable GetSchemasOnly(IConnection connection, string[] restrictionValues)
        {
            // Requires one restriction (the schema). MapColumns reads only engine column 1 for the
            // SchemaOnly source, matching the single TABLE_SCHEM column.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(1, restrictionValues);

            DataTable dataTable = new DataTable("SchemasOnly");

            dataTable.Columns.Add("TABLE_SCHEM", typeof(System.String));

            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                filters.Add(filter);
            }

            // Only engine column 1 of each metadata row is copied into this table.
            FillMetadata(connection, dataTable, MetadataSourceID.SchemaOnly, filters);

            return dataTable;
        }

        /// <summary>
        /// This method returns the SpecialColumns table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The SpecialColumns schema table.</returns>
        private static DataTable GetSpecialColumns(IConnection connection, string[] restrictionValues)
        {
            // Requires six restrictions. Three of them (Identifier at position 0, Scope at 4 and
            // Nullability at 5) must parse as Int16 when present. The eight result columns are
            // filled positionally from the SpecialColumns source.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(6, restrictionValues);

            DataTable dataTable = new DataTable("SpecialColumns");

            dataTable.Columns.Add("SCOPE", typeof(System.Int16));
            dataTable.Columns.Add("COLUMN_NAME", typeof(System.String));
            dataTable.Columns.Add("DATA_TYPE", typeof(System.Int16));
            dataTable.Columns.Add("TYPE_NAME", typeof(System.String));
            dataTable.Columns.Add("COLUMN_SIZE", typeof(System.Int32));
            dataTable.Columns.Add("BUFFER_LENGTH", typeof(System.Int32));
            dataTable.Columns.Add("DECIMAL_DIGITS", typeof(System.Int16));
            dataTable.Columns.Add("PSEUDO_COLUMN", typeof(System.Int16));

            // Positions 0, 4 and 5 correspond to restriction numbers 1, 5 and 6 in
            // GetRestrictions. The catalog, schema and table strings at positions 1 to 3 are not
            // checked.
            CheckShortRestriction(restrictionValues[0], "Identifier");
            CheckShortRestriction(restrictionValues[4], "Scope");
            CheckShortRestriction(restrictionValues[5], "Nullability");
            
            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                // Even after validation, the numeric restrictions are passed on as strings, not as
                // parsed shorts.
                filters.Add(filter);
            }

            FillMetadata(connection, dataTable, MetadataSourceID.SpecialColumns, filters);

            return dataTable;
        }

        /// <summary>
        /// This method returns the Statistics table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The Statistics schema table.</returns>
        private static DataTable GetStatistics(IConnection connection, string[] restrictionValues)
        {
            // Requires four restrictions, the fourth of which must parse as Int16. GetResultSchema
            // calls this with "0" as that value and reads COLUMN_NAME and NON_UNIQUE from the
            // result by name.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(4, restrictionValues);

            DataTable dataTable = new DataTable("Statistics");

            dataTable.Columns.Add("TABLE_CAT", typeof(System.String));
            dataTable.Columns.Add("TABLE_SCHEM", typeof(System.String));
            dataTable.Columns.Add("TABLE_NAME", typeof(System.String));
            dataTable.Columns.Add("NON_UNIQUE", typeof(System.Int16));
            dataTable.Columns.Add("INDEX_QUALIFIER", typeof(System.String));
            dataTable.Columns.Add("INDEX_NAME", typeof(System.String));
            dataTable.Columns.Add("TYPE", typeof(System.Int16));
            dataTable.Columns.Add("ORDINAL_POSITION", typeof(System.Int16));
            dataTable.Columns.Add("COLUMN_NAME", typeof(System.String));
            // ASC_OR_DESC is typed as a single Char, so the value the engine supplies must convert
            // to one character when the row is added.
            dataTable.Columns.Add("ASC_OR_DESC", typeof(System.Char));
            dataTable.Columns.Add("CARDINALITY", typeof(System.Int32));
            dataTable.Columns.Add("PAGES", typeof(System.Int32));
            dataTable.Columns.Add("FILTER_CONDITION", typeof(System.String));

            // Only the Unique restriction at position 3 is numeric; a null value there is
            // accepted.
            CheckShortRestriction(restrictionValues[3], "Unique");

            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                filters.Add(filter);
            }

            FillMetadata(connection, dataTable, MetadataSourceID.Statistics, filters);

            return dataTable;
        }

        /// <summary>
        /// This method returns the Tables table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The Tables schema table.</returns>
        private static DataTable GetTables(IConnection connection, string[] restrictionValues)
        {
            // Requires four restrictions, the fourth being the table type. Five columns are filled
            // positionally from the Tables source.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(4, restrictionValues);

            DataTable dataTable = new DataTable("Tables");

            dataTable.Columns.Add("TABLE_CAT", typeof(System.String));
            dataTable.Columns.Add("TABLE_SCHEM", typeof(System.String));
            dataTable.Columns.Add("TABLE_NAME", typeof(System.String));
            dataTable.Columns.Add("TABLE_TYPE", typeof(System.String));
            dataTable.Columns.Add("REMARKS", typeof(System.String));

            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                filters.Add(filter);
            }

            // The Tables source receives all four filters, including the table type.
            FillMetadata(connection, dataTable, MetadataSourceID.Tables, filters);

            return dataTable;
        }

        /// <summary>
        /// This method returns the TablePrivileges table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The TablePrivileges schema table.</returns>
        private static DataTable GetTablePrivileges(IConnection connection, string[] restrictionValues)
        {
            // Requires three restrictions (catalog, schema, table) and returns seven privilege
            // columns filled from the TablePrivileges source.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(3, restrictionValues);

            DataTable dataTable = new DataTable("TablePrivileges");

            dataTable.Columns.Add("TABLE_CAT", typeof(System.String));
            dataTable.Columns.Add("TABLE_SCHEM", typeof(System.String));
            dataTable.Columns.Add("TABLE_NAME", typeof(System.String));
            dataTable.Columns.Add("GRANTOR", typeof(System.String));
            dataTable.Columns.Add("GRANTEE", typeof(System.String));
            dataTable.Columns.Add("PRIVILEGE", typeof(System.String));
            dataTable.Columns.Add("IS_GRANTABLE", typeof(System.String));

            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                filters.Add(filter);
            }

            FillMetadata(connection, dataTable, MetadataSourceID.TablePrivileges, filters);

            return dataTable;
        }

        /// <summary>
        /// This method returns the TableTypesOnly table schema.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="restrictionValues">The restrictions.</param>
        /// <returns>The TableTypesOnly schema table.</returns>
        private static DataTable GetTableTypesOnly(IConnection connection, string[] restrictionValues)
        {
            // Requires one restriction (the table type). MapColumns reads engine column 3 for the
            // TableTypeOnly source into the single TABLE_TYPE column.
            RenbeviaLog.LogFunctionEntrance(new object[] { connection, restrictionValues });
            CheckNumberRestrictions(1, restrictionValues);

            DataTable dataTable = new DataTable("TableTypesOnly");

            dataTable.Columns.Add("TABLE_TYPE", typeof(System.String));

            List<object> filters = new List<object>();
            foreach (string filter in restrictionValues)
            {
                filters.Add(filter);
            }

            // Each returned row holds only the table type taken from engine column 3.
            FillMetadata(connection, dataTable, MetadataSourceID.TableTypeOnly, filters);

            return dataTable;
        }

        /// <summary>
        /// This method fills up the DataTable iwth a result set.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="dataTable">The mDatTable to fill.</param>
        /// <param name="sourceID">The metadata source tag.</param>
        /// <param name="filters">The filters to be passed on.</param>
        private static void FillMetadata(IConnection connection, DataTable dataTable, MetadataSourceID sourceID, IList<object> filters)
        {
            // Shared tail of every engine-backed builder except DataTypes: open the metadata
            // result, choose which engine columns to read, copy the rows, then release the result.
            // dataTable must already hold its columns in the order MapColumns reports.
            IResultSet metadataResult = GetDataResultSet(connection, sourceID, filters);
            IList<int> columns = MapColumns(sourceID);
            FillDataTable(dataTable, metadataResult, columns);

            // The cursor is closed and the result disposed only after FillDataTable has consumed
            // every row.
            metadataResult.CloseCursor();
            metadataResult.Dispose();
        }

        /// <summary>
        /// This method populated the result set after applying settings.
        /// </summary>
        /// <param name="connection">The open connection.</param>
        /// <param name="sourceID">The metadata source tag.</param>
        /// <param name="filters">The filters to be passed on.</param>
        /// <returns>The IResultSet populated with the appropriate metadata.</returns>
        private static IResultSet GetDataResultSet(IConnection connection, MetadataSourceID sourceID, IList<object> filters)
        {
            // Each call creates its own statement and data engine, so every metadata request opens
            // a separate result.
            IStatement statement = connection.CreateStatement();
            // The statement reports warnings to the connection's listener, so messages raised
            // while the metadata is produced reach the same place as the connection's own.
            statement.WarningListener = connection.WarningListener;
            // Each metadata result gets a freshly generated cursor name from RenbeviaCommand.
            statement.NotifyCursorNameChange(RenbeviaCommand.GetNewCursorName());
            
            Renbevia.DotNetDSI.DataEngine.IDataEngine dataEngine = statement.CreateDataEngine();
            // The as casts yield null when a property is missing or is not a string, and that null
            // is passed on to MakeNewMetadataResult.
            String translationDLL = connection.GetProperty(ConnectionPropertyKey.TranslationDLL) as string;
            String dataSourceErrorMessagesPath = RenbeviaConnection.DSIDriver.GetProperty(DriverPropertyKey.PathToErrorMessages) as String;
            // The filters list is handed to the engine as built, in restriction order, with nulls
            // intact.
            IResultSet result = dataEngine.MakeNewMetadataResult(sourceID, 
                                                                 filters,
                                                                 dataSourceErrorMessagesPath,
                                                                 translationDLL,
                                                                 true);
            
            // The engine and the statement are disposed before the result is returned, and the
            // result is still read afterwards by the caller. The caller owns the result and must
            // call CloseCursor and Dispose on it.
            dataEngine.Dispose();
            statement.Dispose();
            
            return result;
        }

        /// <summary>
        /// This method fills up the DataTable iwth a result set.
        /// </summary>
        /// <param name="dataTable">The mDatTable to fill.</param>
        /// <param name="metadataResult">The result to fill into the data table.</param>
        /// <param name="columns">The mapping of metadata columns to the select list.</param>
        private static void FillDataTable(DataTable dataTable, IResultSet metadataResult, IList<int> columns)
        {
            // The row width equals the number of mapped engine columns, not the DataTable's column
            // count.
            Int32 count = columns.Count;
            while (metadataResult.Move(MoveDirection.Next, 1))
            {
                object[] row = new object[columns.Count];
                for (int i = 0; i < count; i++)
                {
                    // Engine column columns[i] goes into row slot i. For CatalogOnly the mapping
                    // is [0], so engine column 0 becomes the table's first and only column.
                    metadataResult.GetData(columns[i], 0, -1, out row[i]);
                }

                // Rows.Add throws ArgumentException if the row holds more values than the table
                // has columns; a shorter row leaves the remaining columns at their defaults.
                dataTable.Rows.Add(row);
            }
        }

        /// <summary>
        /// This method maps the metadata columns to the select list.
        /// </summary>
        /// <param name="sourceID">The source tag for metadata.</param>
        /// <returns>The mapping of metadata columns to the select list.</returns>
        private static IList<int> MapColumns(MetadataSourceID sourceID)
        {
            // Returns the engine column indices to copy, in table-column order.
            IList<int> columns = new List<int>();

            switch (sourceID)
            {
                // The three single-value sources each read one engine column: 0 for catalogs, 1
                // for schemas and 3 for table types.
                case MetadataSourceID.CatalogOnly: columns.Add(0); break;
                case MetadataSourceID.SchemaOnly: columns.Add(1); break;
                case MetadataSourceID.TableTypeOnly: columns.Add(3); break;
                default:
                    {
                        // Every other source maps all of its column tags in order 0 to n-1, so the
                        // builder's table must define at least that many columns, laid out in the
                        // engine's order.
                        int count = MetadataColumnTagFactory.GetSourceTags(sourceID).Count;
                        for (int i = 0; i < count; ++i)
                        {
                            columns.Add(i);
                        }
                    }
                    break;
            }

            return columns;
        }

        /// <summary>
        /// This method checks for the proper number of restrictions.
        /// </summary>
        /// <param name="numberOfRestrictions">The expected number.</param>
        /// <param name="restrictionValues">The array to check.</param>
        private static void CheckNumberRestrictions(int numberOfRestrictions, string[] restrictionValues)
        {
            // The array length must equal numberOfRestrictions exactly. Both too few and too many
            // entries are rejected, so a partly filled array of the right length must be padded
            // with nulls.
            Utilities.NullCheck("restrictionValues", restrictionValues);

            if (numberOfRestrictions != restrictionValues.Length)
            {
                // The message ends with the length received; passing three restrictions for
                // Columns, which expects four, appends "3".
                throw new ArgumentException(Resources.INVALID_NUM_RESTRICTIONS + restrictionValues.Length);
            }
        }

        /// <summary>
        /// This method checks to see if a restriction is a short integer.
        /// </summary>
        /// <param name="restriction">The value of the restriction.</param>
        /// <param name="restrictionName">The name of the restriction.</param>
        private static void CheckShortRestriction(string restriction, string restrictionName)
        {
            // A null restriction is accepted without parsing, which is how the all-null arrays
            // built by GetSchema pass.
            if (restriction != null)
            {
                try
                {
                    // The parsed value is discarded; this call only validates the string, and the
                    // string itself is what reaches the engine as a filter.
                    short.Parse(restriction);
                }
                catch
                {
                    // The bare catch covers both non-numeric text and out-of-range numbers: "abc"
                    // fails to parse, and "40000" exceeds Int16's maximum of 32767. Either one
                    // produces an ArgumentException that names the restriction and appends the
                    // rejected value.
                    string mess = string.Format(Resources.INVALID_RESTRICTION_TYPE, restrictionName);
                    throw new ArgumentException(mess + restriction);
                }
            }
        }

        #endregion
    }
}
