/*
 * Builds the fixed column layout of each catalog metadata result set, such as tables, columns,
 * keys, privileges, procedures, statistics and type info, as a list of DSIMetadataColumn
 * descriptors. CreateMetadataColumns is the single entry point: it switches on the
 * MetadataSourceID and hands off to one private builder per layout. Most builders first read
 * name-length limits from the statement's connection and then use them as sizes for text columns;
 * the type-info builder uses only fixed sizes. Every column is marked read-only and PredicateNone,
 * and its Name is copied from its Label. The class keeps no state, so each call returns a newly
 * built list whose order is the column order.
 */
using System;
using System.Collections.Generic;

using Renbevia.DotNetDSI.Properties;

namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    /// A static class with no fields, so calls never share or cache anything. Every request
    /// rebuilds its descriptors from scratch and re-reads the connection limits. A change to a
    /// connection's length properties is therefore seen on the next call without any reset.
    /// </summary>
    internal static class DSIMetadataColumnFactory
    {
        /// <summary>
        /// Returns the descriptor list for one metadata request. The list's order is the order in
        /// which the chosen builder adds columns, so callers that index by position depend on that
        /// order. An unknown ID throws rather than returning an empty or partial list.
        /// </summary>
        public static IList<DSIMetadataColumn> CreateMetadataColumns(
            IStatement statement,
            MetadataSourceID metadataSourceID)
        {
            // The builders below read statement.Connection without checking statement themselves.
            // This call is the only handling of a null statement in this class. It runs even for
            // TypeInfo, whose builder never touches the statement.
            Utilities.NullCheck("statement", statement);

            // Each MetadataSourceID maps to exactly one builder. Most builders take only the
            // statement. The tables builder also takes the ID, because it shapes its nullness per
            // request.
            switch (metadataSourceID)
            {
            case MetadataSourceID.ColumnPrivileges:
                return CreateColumnPrivilegesMetadata(statement);
            case MetadataSourceID.Columns:
                return CreateColumnsMetadata(statement);
            case MetadataSourceID.ForeignKeys:
                return CreateForeignKeysMetadata(statement);
            case MetadataSourceID.PrimaryKeys:
                return CreatePrimaryKeysMetadata(statement);
            case MetadataSourceID.ProcedureColumns:
                return CreateProcedureColumnsMetadata(statement);
            case MetadataSourceID.Procedures:
                return CreateProceduresMetadata(statement);
            case MetadataSourceID.SpecialColumns:
                return CreateSpecialColumnsMetadata(statement);
            case MetadataSourceID.Statistics:
                return CreateStatisticsMetadata(statement);
            case MetadataSourceID.TablePrivileges:
                return CreateTablePrivilegesMetadata(statement);
            // These five IDs share one five-column layout, so TABLE_CAT through REMARKS always
            // keep the same positions. The ID is passed through so that CreateTablesMetadata can
            // mark the columns that a narrower enumeration leaves empty. For example, SchemaOnly
            // yields only TABLE_SCHEM as non-null.
            case MetadataSourceID.Tables:
            case MetadataSourceID.CatalogOnly:
            case MetadataSourceID.SchemaOnly:
            case MetadataSourceID.TableTypeOnly:
            case MetadataSourceID.CatalogSchemaOnly:
                return CreateTablesMetadata(statement, metadataSourceID);
            // Type info needs no connection limits, because all of its text sizes are constants.
            // For that reason no statement is passed.
            case MetadataSourceID.TypeInfo:
                return CreateTypeInfoMetadata();
            default:
                // Any MetadataSourceID value without a case ends here. This includes an integer
                // cast to the enum that matches no member. The message comes from the
                // INVALID_METADATA_ID resource, and nothing is returned.
                throw ExceptionBuilder.CreateException(Resources.INVALID_METADATA_ID);
            }
        }

        /// <summary>
        /// Builds the eight-column column-privileges layout: three table qualifiers, the column
        /// name, grantor, grantee, privilege and the grantable flag. The qualifier and name columns
        /// are sized from connection limits. PRIVILEGE and IS_GRANTABLE use constants.
        /// </summary>
        private static IList<DSIMetadataColumn> CreateColumnPrivilegesMetadata(IStatement statement)
        {
            // Five limits are read up front, before any column exists. If a property read or its
            // ushort cast fails, no partial list is produced. A ushort holds 0 to 65535, which
            // bounds every connection-derived Size here.
            IConnection connection = statement.Connection;
            ushort maxCatalogNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_CATALOG_NAME_LEN);
            ushort maxSchemaNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_SCHEMA_NAME_LEN);
            ushort maxTableNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_TABLE_NAME_LEN);
            ushort maxColumnNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_COLUMN_NAME_LEN);
            // One user-name limit serves both GRANTOR and GRANTEE. Changing this property
            // therefore resizes both columns together.
            ushort maxUserNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_USER_NAME_LEN);

            // A fresh List per call. Nothing in this class keeps a reference to it, so the caller
            // may change it without affecting later calls.
            IList<DSIMetadataColumn> columns = new List<DSIMetadataColumn>();

            // TABLE_CAT
            DSIMetadataColumn catalogName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.CATALOG_NAME);
            // In this layout TABLE_CAT, TABLE_SCHEM, TABLE_NAME, GRANTOR and IS_GRANTABLE are
            // Nullable. COLUMN_NAME, GRANTEE and PRIVILEGE are NoNulls.
            catalogName.IsNullable = Nullability.Nullable;
            catalogName.IsSearchable = Searchable.PredicateNone;
            catalogName.IsUpdatable = Updatable.ReadOnly;
            catalogName.Label = "TABLE_CAT";
            // Name is read from the Label set just above, so the two lines must stay in this
            // order. Swapped, Name would copy whatever Label held before assignment.
            catalogName.Name = catalogName.Label;
            // The catalog column's width follows the connection's catalog-name limit. For example,
            // a limit of 128 gives Size 128, and a limit of 0 gives Size 0.
            catalogName.Size = maxCatalogNameLength;
            columns.Add(catalogName);

            // TABLE_SCHEM
            DSIMetadataColumn schemaName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.SCHEMA_NAME);
            schemaName.IsNullable = Nullability.Nullable;
            schemaName.IsSearchable = Searchable.PredicateNone;
            schemaName.IsUpdatable = Updatable.ReadOnly;
            schemaName.Label = "TABLE_SCHEM";
            schemaName.Name = schemaName.Label;
            schemaName.Size = maxSchemaNameLength;
            columns.Add(schemaName);

            // TABLE_NAME
            DSIMetadataColumn tableName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.TABLE_NAME);
            tableName.IsNullable = Nullability.Nullable;
            tableName.IsSearchable = Searchable.PredicateNone;
            tableName.IsUpdatable = Updatable.ReadOnly;
            tableName.Label = "TABLE_NAME";
            tableName.Name = tableName.Label;
            tableName.Size = maxTableNameLength;
            columns.Add(tableName);

            // COLUMN_NAME
            DSIMetadataColumn columnName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.COLUMN_NAME);
            // COLUMN_NAME is the first NoNulls column in this layout. The three table qualifiers
            // before it accept nulls.
            columnName.IsNullable = Nullability.NoNulls;
            columnName.IsSearchable = Searchable.PredicateNone;
            columnName.IsUpdatable = Updatable.ReadOnly;
            columnName.Label = "COLUMN_NAME";
            columnName.Name = columnName.Label;
            columnName.Size = maxColumnNameLength;
            columns.Add(columnName);

            // GRANTOR
            DSIMetadataColumn grantor = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.GRANTOR);
            grantor.IsNullable = Nullability.Nullable;
            grantor.IsSearchable = Searchable.PredicateNone;
            grantor.IsUpdatable = Updatable.ReadOnly;
            grantor.Label = "GRANTOR";
            grantor.Name = grantor.Label;
            // GRANTOR uses the shared user-name limit but stays Nullable. GRANTEE, sized the same,
            // is NoNulls.
            grantor.Size = maxUserNameLength;
            columns.Add(grantor);

            // GRANTEE
            DSIMetadataColumn grantee = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.GRANTEE);
            grantee.IsNullable = Nullability.NoNulls;
            grantee.IsSearchable = Searchable.PredicateNone;
            grantee.IsUpdatable = Updatable.ReadOnly;
            grantee.Label = "GRANTEE";
            grantee.Name = grantee.Label;
            grantee.Size = maxUserNameLength;
            columns.Add(grantee);

            // PRIVILEGE
            DSIMetadataColumn privilege = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PRIVILEGE);
            privilege.IsNullable = Nullability.NoNulls;
            privilege.IsSearchable = Searchable.PredicateNone;
            privilege.IsUpdatable = Updatable.ReadOnly;
            privilege.Label = "PRIVILEGE";
            privilege.Name = privilege.Label;
            // PRIVILEGE has a constant width of 32. It does not follow any connection property, so
            // raising the connection limits does not widen it.
            privilege.Size = 32;
            columns.Add(privilege);

            // IS_GRANTABLE
            DSIMetadataColumn isGrantable = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.ISGRANTABLE);
            isGrantable.IsNullable = Nullability.Nullable;
            isGrantable.IsSearchable = Searchable.PredicateNone;
            isGrantable.IsUpdatable = Updatable.ReadOnly;
            isGrantable.Label = "IS_GRANTABLE";
            isGrantable.Name = isGrantable.Label;
            // IS_GRANTABLE is fixed at 3 and is Nullable here. The table-privileges layout gives
            // the same column the same size but marks it NoNulls.
            isGrantable.Size = 3;
            columns.Add(isGrantable);

            // Returns eight descriptors in add order, from TABLE_CAT first to IS_GRANTABLE last.
            return columns;
        }

        /// <summary>
        /// Builds the eighteen-column layout describing table columns: four name columns sized from
        /// the connection, followed by type, size, precision, nullability, default and position
        /// columns. The numeric columns are SmallInt or Integer and get no explicit Size.
        /// </summary>
        private static IList<DSIMetadataColumn> CreateColumnsMetadata(IStatement statement)
        {
            // Only catalog, schema, table and column limits are read. No user-name limit is needed
            // here, since this layout has no grantor or grantee.
            IConnection connection = statement.Connection;
            ushort maxCatalogNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_CATALOG_NAME_LEN);
            ushort maxSchemaNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_SCHEMA_NAME_LEN);
            ushort maxTableNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_TABLE_NAME_LEN);
            ushort maxColumnNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_COLUMN_NAME_LEN);

            IList<DSIMetadataColumn> columns = new List<DSIMetadataColumn>();

            // TABLE_CAT
            DSIMetadataColumn catalogName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.CATALOG_NAME);
            catalogName.IsNullable = Nullability.Nullable;
            catalogName.IsSearchable = Searchable.PredicateNone;
            catalogName.IsUpdatable = Updatable.ReadOnly;
            catalogName.Label = "TABLE_CAT";
            catalogName.Name = catalogName.Label;
            catalogName.Size = maxCatalogNameLength;
            columns.Add(catalogName);

            // TABLE_SCHEM
            DSIMetadataColumn schemaName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.SCHEMA_NAME);
            schemaName.IsNullable = Nullability.Nullable;
            schemaName.IsSearchable = Searchable.PredicateNone;
            schemaName.IsUpdatable = Updatable.ReadOnly;
            schemaName.Label = "TABLE_SCHEM";
            schemaName.Name = schemaName.Label;
            schemaName.Size = maxSchemaNameLength;
            columns.Add(schemaName);

            // TABLE_NAME
            DSIMetadataColumn tableName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.TABLE_NAME);
            tableName.IsNullable = Nullability.Nullable;
            tableName.IsSearchable = Searchable.PredicateNone;
            tableName.IsUpdatable = Updatable.ReadOnly;
            tableName.Label = "TABLE_NAME";
            tableName.Name = tableName.Label;
            tableName.Size = maxTableNameLength;
            columns.Add(tableName);

            // COLUMN_NAME
            DSIMetadataColumn columnName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.COLUMN_NAME);
            // COLUMN_NAME is NoNulls, while TABLE_NAME just above it is Nullable in this layout.
            columnName.IsNullable = Nullability.NoNulls;
            columnName.IsSearchable = Searchable.PredicateNone;
            columnName.IsUpdatable = Updatable.ReadOnly;
            columnName.Label = "COLUMN_NAME";
            columnName.Name = columnName.Label;
            columnName.Size = maxColumnNameLength;
            columns.Add(columnName);

            // DATA_TYPE
            DSIMetadataColumn dataType = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.DATA_TYPE);
            // DATA_TYPE is a NoNulls SmallInt with no Size assignment. It keeps whatever size its
            // constructor and type metadata leave, as every numeric column in this file does.
            dataType.IsNullable = Nullability.NoNulls;
            dataType.IsSearchable = Searchable.PredicateNone;
            dataType.IsUpdatable = Updatable.ReadOnly;
            dataType.Label = "DATA_TYPE";
            dataType.Name = dataType.Label;
            columns.Add(dataType);

            // TYPE_NAME
            DSIMetadataColumn dataTypeName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.DATA_TYPE_NAME);
            dataTypeName.IsNullable = Nullability.NoNulls;
            dataTypeName.IsSearchable = Searchable.PredicateNone;
            dataTypeName.IsUpdatable = Updatable.ReadOnly;
            dataTypeName.Label = "TYPE_NAME";
            dataTypeName.Name = dataTypeName.Label;
            // TYPE_NAME uses the constant width 128, independent of the connection limits. The
            // procedure-columns, special-columns and type-info layouts use the same value.
            dataTypeName.Size = 128;
            columns.Add(dataTypeName);

            // COLUMN_SIZE
            DSIMetadataColumn columnSize = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.COLUMN_SIZE);
            // COLUMN_SIZE, BUFFER_LENGTH, DECIMAL_DIGITS and NUM_PREC_RADIX are all Nullable
            // numerics. A row can leave any of them empty without breaking the declared layout.
            columnSize.IsNullable = Nullability.Nullable;
            columnSize.IsSearchable = Searchable.PredicateNone;
            columnSize.IsUpdatable = Updatable.ReadOnly;
            columnSize.Label = "COLUMN_SIZE";
            columnSize.Name = columnSize.Label;
            columns.Add(columnSize);

            // BUFFER_LENGTH
            DSIMetadataColumn bufferLength = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.BUFFER_LENGTH);
            bufferLength.IsNullable = Nullability.Nullable;
            bufferLength.IsSearchable = Searchable.PredicateNone;
            bufferLength.IsUpdatable = Updatable.ReadOnly;
            bufferLength.Label = "BUFFER_LENGTH";
            bufferLength.Name = bufferLength.Label;
            columns.Add(bufferLength);

            // DECIMAL_DIGITS
            DSIMetadataColumn decimalDigits = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.DECIMAL_DIGITS);
            decimalDigits.IsNullable = Nullability.Nullable;
            decimalDigits.IsSearchable = Searchable.PredicateNone;
            decimalDigits.IsUpdatable = Updatable.ReadOnly;
            decimalDigits.Label = "DECIMAL_DIGITS";
            decimalDigits.Name = decimalDigits.Label;
            columns.Add(decimalDigits);

            // NUM_PREC_RADIX
            DSIMetadataColumn numPrecRadix = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.NUM_PREC_RADIX);
            numPrecRadix.IsNullable = Nullability.Nullable;
            numPrecRadix.IsSearchable = Searchable.PredicateNone;
            numPrecRadix.IsUpdatable = Updatable.ReadOnly;
            numPrecRadix.Label = "NUM_PREC_RADIX";
            numPrecRadix.Name = numPrecRadix.Label;
            columns.Add(numPrecRadix);

            // NULLABLE
            DSIMetadataColumn isNullable = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.NULLABLE);
            // NULLABLE is a NoNulls SmallInt. IS_NULLABLE near the end of this list is a separate
            // Nullable text column.
            isNullable.IsNullable = Nullability.NoNulls;
            isNullable.IsSearchable = Searchable.PredicateNone;
            isNullable.IsUpdatable = Updatable.ReadOnly;
            isNullable.Label = "NULLABLE";
            isNullable.Name = isNullable.Label;
            columns.Add(isNullable);

            // REMARKS
            DSIMetadataColumn remarks = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.REMARKS);
            remarks.IsNullable = Nullability.Nullable;
            remarks.IsSearchable = Searchable.PredicateNone;
            remarks.IsUpdatable = Updatable.ReadOnly;
            remarks.Label = "REMARKS";
            remarks.Name = remarks.Label;
            // REMARKS uses the constant width 254. The same value is used for REMARKS in the
            // procedures and tables layouts and for IS_NULLABLE.
            remarks.Size = 254;
            columns.Add(remarks);

            // COLUMN_DEF
            DSIMetadataColumn columnDefault = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.COLUMN_DEF);
            columnDefault.IsNullable = Nullability.Nullable;
            columnDefault.IsSearchable = Searchable.PredicateNone;
            columnDefault.IsUpdatable = Updatable.ReadOnly;
            columnDefault.Label = "COLUMN_DEF";
            columnDefault.Name = columnDefault.Label;
            // COLUMN_DEF has width 4000, the largest constant Size in this file. It is shared only
            // with the procedure-columns layout.
            columnDefault.Size = 4000;
            columns.Add(columnDefault);

            // SQL_DATA_TYPE
            DSIMetadataColumn sqlDataType = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.SQL_DATA_TYPE);
            // SQL_DATA_TYPE is NoNulls, while SQL_DATETIME_SUB after it is Nullable. Only the
            // first must hold a value in every row.
            sqlDataType.IsNullable = Nullability.NoNulls;
            sqlDataType.IsSearchable = Searchable.PredicateNone;
            sqlDataType.IsUpdatable = Updatable.ReadOnly;
            sqlDataType.Label = "SQL_DATA_TYPE";
            sqlDataType.Name = sqlDataType.Label;
            columns.Add(sqlDataType);

            // SQL_DATETIME_SUB
            DSIMetadataColumn sqlDateTimeSub = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.SQL_DATETIME_SUB);
            sqlDateTimeSub.IsNullable = Nullability.Nullable;
            sqlDateTimeSub.IsSearchable = Searchable.PredicateNone;
            sqlDateTimeSub.IsUpdatable = Updatable.ReadOnly;
            sqlDateTimeSub.Label = "SQL_DATETIME_SUB";
            sqlDateTimeSub.Name = sqlDateTimeSub.Label;
            columns.Add(sqlDateTimeSub);

            // CHAR_OCTET_LENGTH
            DSIMetadataColumn charOctetLength = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.Integer, true), MetadataSourceColumnTag.CHAR_OCTET_LENGTH);
            // CHAR_OCTET_LENGTH is a Nullable Integer with no explicit Size, like the other
            // numeric columns.
            charOctetLength.IsNullable = Nullability.Nullable;
            charOctetLength.IsSearchable = Searchable.PredicateNone;
            charOctetLength.IsUpdatable = Updatable.ReadOnly;
            charOctetLength.Label = "CHAR_OCTET_LENGTH";
            charOctetLength.Name = charOctetLength.Label;
            columns.Add(charOctetLength);

            // ORDINAL_POSITION
            DSIMetadataColumn ordinalPosition = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.Integer, true), MetadataSourceColumnTag.ORDINAL_POSITION);
            // ORDINAL_POSITION is a NoNulls Integer here. The statistics layout declares a column
            // with the same label as a Nullable SmallInt, so the two must not be treated as
            // interchangeable.
            ordinalPosition.IsNullable = Nullability.NoNulls;
            ordinalPosition.IsSearchable = Searchable.PredicateNone;
            ordinalPosition.IsUpdatable = Updatable.ReadOnly;
            ordinalPosition.Label = "ORDINAL_POSITION";
            ordinalPosition.Name = ordinalPosition.Label;
            columns.Add(ordinalPosition);

            // IS_NULLABLE
            DSIMetadataColumn sqlIsNullable = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.IS_NULLABLE);
            sqlIsNullable.IsNullable = Nullability.Nullable;
            sqlIsNullable.IsSearchable = Searchable.PredicateNone;
            sqlIsNullable.IsUpdatable = Updatable.ReadOnly;
            sqlIsNullable.Label = "IS_NULLABLE";
            sqlIsNullable.Name = sqlIsNullable.Label;
            // IS_NULLABLE is text sized 254. It is distinct from the numeric NULLABLE column at
            // position eleven.
            sqlIsNullable.Size = 254;
            columns.Add(sqlIsNullable);            

            // Returns all eighteen descriptors, with TABLE_CAT at index 0 and IS_NULLABLE at index
            // 17.
            return columns;
        }

        /// <summary>
        /// Builds the fourteen-column foreign-key layout. Four primary-key-side name columns come
        /// first and four foreign-key-side columns mirror them with the same limits. These are
        /// followed by KEY_SEQ, the update and delete rules, both key names and DEFERRABILITY.
        /// </summary>
        private static IList<DSIMetadataColumn> CreateForeignKeysMetadata(IStatement statement)
        {
            // The same four limits serve both sides. For example, a table-name limit of 128 sizes
            // both PKTABLE_NAME and FKTABLE_NAME at 128.
            IConnection connection = statement.Connection;
            ushort maxCatalogNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_CATALOG_NAME_LEN);
            ushort maxSchemaNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_SCHEMA_NAME_LEN);
            ushort maxTableNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_TABLE_NAME_LEN);
            ushort maxColumnNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_COLUMN_NAME_LEN);

            IList<DSIMetadataColumn> columns = new List<DSIMetadataColumn>();

            // PKTABLE_CAT
            DSIMetadataColumn primaryKeyCatalogName =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PRIMARY_KEY_CATALOG_NAME);
            // On each side, the catalog and schema columns are Nullable, while the table and
            // column names are NoNulls.
            primaryKeyCatalogName.IsNullable = Nullability.Nullable;
            primaryKeyCatalogName.IsSearchable = Searchable.PredicateNone;
            primaryKeyCatalogName.IsUpdatable = Updatable.ReadOnly;
            primaryKeyCatalogName.Label = "PKTABLE_CAT";
            primaryKeyCatalogName.Name = primaryKeyCatalogName.Label;
            primaryKeyCatalogName.Size = maxCatalogNameLength;
            columns.Add(primaryKeyCatalogName);

            // PKTABLE_SCHEM
            DSIMetadataColumn primaryKeySchemaName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PRIMARY_KEY_SCHEMA_NAME);
            primaryKeySchemaName.IsNullable = Nullability.Nullable;
            primaryKeySchemaName.IsSearchable = Searchable.PredicateNone;
            primaryKeySchemaName.IsUpdatable = Updatable.ReadOnly;
            primaryKeySchemaName.Label = "PKTABLE_SCHEM";
            primaryKeySchemaName.Name = primaryKeySchemaName.Label;
            primaryKeySchemaName.Size = maxSchemaNameLength;
            columns.Add(primaryKeySchemaName);

            // PKTABLE_NAME
            DSIMetadataColumn primaryKeyTableName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PRIMARY_KEY_TABLE_NAME);
            primaryKeyTableName.IsNullable = Nullability.NoNulls;
            primaryKeyTableName.IsSearchable = Searchable.PredicateNone;
            primaryKeyTableName.IsUpdatable = Updatable.ReadOnly;
            primaryKeyTableName.Label = "PKTABLE_NAME";
            primaryKeyTableName.Name = primaryKeyTableName.Label;
            primaryKeyTableName.Size = maxTableNameLength;
            columns.Add(primaryKeyTableName);

            // PKCOLUMN_NAME
            DSIMetadataColumn primaryKeyColumnName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PRIMARY_KEY_COLUMN_NAME);
            primaryKeyColumnName.IsNullable = Nullability.NoNulls;
            primaryKeyColumnName.IsSearchable = Searchable.PredicateNone;
            primaryKeyColumnName.IsUpdatable = Updatable.ReadOnly;
            primaryKeyColumnName.Label = "PKCOLUMN_NAME";
            primaryKeyColumnName.Name = primaryKeyColumnName.Label;
            primaryKeyColumnName.Size = maxColumnNameLength;
            columns.Add(primaryKeyColumnName);

            // FKTABLE_CAT
            DSIMetadataColumn foreignKeyCatalogName =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.FOREIGN_KEY_CATALOG_NAME);
            // The foreign-key side repeats the primary-key side's nullability and sizes column for
            // column. Only the tags and labels differ.
            foreignKeyCatalogName.IsNullable = Nullability.Nullable;
            foreignKeyCatalogName.IsSearchable = Searchable.PredicateNone;
            foreignKeyCatalogName.IsUpdatable = Updatable.ReadOnly;
            foreignKeyCatalogName.Label = "FKTABLE_CAT";
            foreignKeyCatalogName.Name = foreignKeyCatalogName.Label;
            foreignKeyCatalogName.Size = maxCatalogNameLength;
            columns.Add(foreignKeyCatalogName);

            // FKTABLE_SCHEM
            DSIMetadataColumn foreignKeySchemaName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.FOREIGN_KEY_SCHEMA_NAME);
            foreignKeySchemaName.IsNullable = Nullability.Nullable;
            foreignKeySchemaName.IsSearchable = Searchable.PredicateNone;
            foreignKeySchemaName.IsUpdatable = Updatable.ReadOnly;
            foreignKeySchemaName.Label = "FKTABLE_SCHEM";
            foreignKeySchemaName.Name = foreignKeySchemaName.Label;
            foreignKeySchemaName.Size = maxSchemaNameLength;
            columns.Add(foreignKeySchemaName);

            // FKTABLE_NAME
            DSIMetadataColumn foreignKeyTableName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.FOREIGN_KEY_TABLE_NAME);
            foreignKeyTableName.IsNullable = Nullability.NoNulls;
            foreignKeyTableName.IsSearchable = Searchable.PredicateNone;
            foreignKeyTableName.IsUpdatable = Updatable.ReadOnly;
            foreignKeyTableName.Label = "FKTABLE_NAME";
            foreignKeyTableName.Name = foreignKeyTableName.Label;
            foreignKeyTableName.Size = maxTableNameLength;
            columns.Add(foreignKeyTableName);

            // FKCOLUMN_NAME
            DSIMetadataColumn foreignKeyColumnName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.FOREIGN_KEY_COLUMN_NAME);
            foreignKeyColumnName.IsNullable = Nullability.NoNulls;
            foreignKeyColumnName.IsSearchable = Searchable.PredicateNone;
            foreignKeyColumnName.IsUpdatable = Updatable.ReadOnly;
            foreignKeyColumnName.Label = "FKCOLUMN_NAME";
            foreignKeyColumnName.Name = foreignKeyColumnName.Label;
            foreignKeyColumnName.Size = maxColumnNameLength;
            columns.Add(foreignKeyColumnName);

            // KEY_SEQ
            DSIMetadataColumn keySequence = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.KEY_SEQ);
            // KEY_SEQ is a NoNulls SmallInt. The same KEY_SEQ tag is reused in the primary-keys
            // layout.
            keySequence.IsNullable = Nullability.NoNulls;
            keySequence.IsSearchable = Searchable.PredicateNone;
            keySequence.IsUpdatable = Updatable.ReadOnly;
            keySequence.Label = "KEY_SEQ";
            keySequence.Name = keySequence.Label;
            columns.Add(keySequence);

            // UPDATE_RULE
            DSIMetadataColumn updateRule =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.FOREIGN_KEY_UPDATE_RULE);
            // UPDATE_RULE and DELETE_RULE are Nullable SmallInts with their own foreign-key-rule
            // tags.
            updateRule.IsNullable = Nullability.Nullable;
            updateRule.IsSearchable = Searchable.PredicateNone;
            updateRule.IsUpdatable = Updatable.ReadOnly;
            updateRule.Label = "UPDATE_RULE";
            updateRule.Name = updateRule.Label;
            columns.Add(updateRule);

            // DELETE_RULE
            DSIMetadataColumn deleteRule =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.FOREIGN_KEY_DELETE_RULE);
            deleteRule.IsNullable = Nullability.Nullable;
            deleteRule.IsSearchable = Searchable.PredicateNone;
            deleteRule.IsUpdatable = Updatable.ReadOnly;
            deleteRule.Label = "DELETE_RULE";
            deleteRule.Name = deleteRule.Label;
            columns.Add(deleteRule);

            // FK_NAME
            DSIMetadataColumn foreignKeyName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.FOREIGN_KEY_NAME);
            foreignKeyName.IsNullable = Nullability.Nullable;
            foreignKeyName.IsSearchable = Searchable.PredicateNone;
            foreignKeyName.IsUpdatable = Updatable.ReadOnly;
            foreignKeyName.Label = "FK_NAME";
            foreignKeyName.Name = foreignKeyName.Label;
            // FK_NAME, and PK_NAME after it, take their width from the column-name limit. They are
            // Nullable.
            foreignKeyName.Size = maxColumnNameLength;
            columns.Add(foreignKeyName);

            // PK_NAME
            DSIMetadataColumn primaryKeyName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PRIMARY_KEY_NAME);
            primaryKeyName.IsNullable = Nullability.Nullable;
            primaryKeyName.IsSearchable = Searchable.PredicateNone;
            primaryKeyName.IsUpdatable = Updatable.ReadOnly;
            primaryKeyName.Label = "PK_NAME";
            primaryKeyName.Name = primaryKeyName.Label;
            primaryKeyName.Size = maxColumnNameLength;
            columns.Add(primaryKeyName);

            // DEFERRABILITY
            DSIMetadataColumn deferrability = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.DEFERRABILITY);
            // DEFERRABILITY is the last column, a Nullable SmallInt with no explicit Size.
            deferrability.IsNullable = Nullability.Nullable;
            deferrability.IsSearchable = Searchable.PredicateNone;
            deferrability.IsUpdatable = Updatable.ReadOnly;
            deferrability.Label = "DEFERRABILITY";
            deferrability.Name = deferrability.Label;
            columns.Add(deferrability);

            // Returns fourteen descriptors: primary-key side at indexes 0 to 3, foreign-key side
            // at 4 to 7, then six key-level columns.
            return columns;
        }

        /// <summary>
        /// Builds the six-column primary-key layout. Its table-qualifier columns carry the
        /// PRIMARY_KEY_* tags while their labels are TABLE_CAT, TABLE_SCHEM, TABLE_NAME and
        /// COLUMN_NAME. Tag and label are set independently.
        /// </summary>
        private static IList<DSIMetadataColumn> CreatePrimaryKeysMetadata(IStatement statement)
        {
            IConnection connection = statement.Connection;
            ushort maxCatalogNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_CATALOG_NAME_LEN);
            ushort maxSchemaNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_SCHEMA_NAME_LEN);
            ushort maxTableNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_TABLE_NAME_LEN);
            ushort maxColumnNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_COLUMN_NAME_LEN);

            IList<DSIMetadataColumn> columns = new List<DSIMetadataColumn>();

            // TABLE_CAT
            DSIMetadataColumn catalogName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PRIMARY_KEY_CATALOG_NAME);
            // As in the foreign-key layout, catalog and schema are Nullable while TABLE_NAME and
            // COLUMN_NAME are NoNulls.
            catalogName.IsNullable = Nullability.Nullable;
            catalogName.IsSearchable = Searchable.PredicateNone;
            catalogName.IsUpdatable = Updatable.ReadOnly;
            catalogName.Label = "TABLE_CAT";
            catalogName.Name = catalogName.Label;
            catalogName.Size = maxCatalogNameLength;
            columns.Add(catalogName);

            // TABLE_SCHEM
            DSIMetadataColumn schemaName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PRIMARY_KEY_SCHEMA_NAME);
            schemaName.IsNullable = Nullability.Nullable;
            schemaName.IsSearchable = Searchable.PredicateNone;
            schemaName.IsUpdatable = Updatable.ReadOnly;
            schemaName.Label = "TABLE_SCHEM";
            schemaName.Name = schemaName.Label;
            schemaName.Size = maxSchemaNameLength;
            columns.Add(schemaName);

            // TABLE_NAME
            DSIMetadataColumn tableName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PRIMARY_KEY_TABLE_NAME);
            // TABLE_NAME is NoNulls here, while the column-privileges and tables layouts mark
            // their TABLE_NAME Nullable.
            tableName.IsNullable = Nullability.NoNulls;
            tableName.IsSearchable = Searchable.PredicateNone;
            tableName.IsUpdatable = Updatable.ReadOnly;
            tableName.Label = "TABLE_NAME";
            tableName.Name = tableName.Label;
            tableName.Size = maxTableNameLength;
            columns.Add(tableName);

            // COLUMN_NAME
            DSIMetadataColumn columnName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PRIMARY_KEY_COLUMN_NAME);
            columnName.IsNullable = Nullability.NoNulls;
            columnName.IsSearchable = Searchable.PredicateNone;
            columnName.IsUpdatable = Updatable.ReadOnly;
            columnName.Label = "COLUMN_NAME";
            columnName.Name = columnName.Label;
            columnName.Size = maxColumnNameLength;
            columns.Add(columnName);

            // KEY_SEQ
            DSIMetadataColumn keySeq =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.KEY_SEQ);
            // KEY_SEQ is NoNulls and shares its tag with the foreign-key layout.
            keySeq.IsNullable = Nullability.NoNulls;
            keySeq.IsSearchable = Searchable.PredicateNone;
            keySeq.IsUpdatable = Updatable.ReadOnly;
            keySeq.Label = "KEY_SEQ";
            keySeq.Name = keySeq.Label;
            columns.Add(keySeq);

            // PK_NAME
            DSIMetadataColumn primaryKeyName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PRIMARY_KEY_NAME);
            primaryKeyName.IsNullable = Nullability.Nullable;
            primaryKeyName.IsSearchable = Searchable.PredicateNone;
            primaryKeyName.IsUpdatable = Updatable.ReadOnly;
            primaryKeyName.Label = "PK_NAME";
            primaryKeyName.Name = primaryKeyName.Label;
            // PK_NAME is sized by the column-name limit and may be null.
            primaryKeyName.Size = maxColumnNameLength;
            columns.Add(primaryKeyName);

            // Returns six descriptors, with KEY_SEQ at index 4 and PK_NAME at index 5.
            return columns;
        }

        /// <summary>
        /// Builds the nineteen-column procedure-columns layout. It matches the table-columns layout
        /// except that procedure qualifiers replace the table ones and a COLUMN_TYPE column is
        /// inserted after COLUMN_NAME.
        /// </summary>
        private static IList<DSIMetadataColumn> CreateProcedureColumnsMetadata(IStatement statement)
        {
            IConnection connection = statement.Connection;
            ushort maxCatalogNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_CATALOG_NAME_LEN);
            ushort maxSchemaNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_SCHEMA_NAME_LEN);
            // The procedure-name limit sizes PROCEDURE_NAME. No table-name limit is read, since
            // this layout has no table column.
            ushort maxProcedureNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_PROCEDURE_NAME_LEN);
            ushort maxColumnNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_COLUMN_NAME_LEN);

            IList<DSIMetadataColumn> columns = new List<DSIMetadataColumn>();

            // PROCEDURE_CAT
            DSIMetadataColumn catalogName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.CATALOG_NAME);
            // The catalog and schema columns reuse the generic CATALOG_NAME and SCHEMA_NAME tags,
            // labelled with procedure prefixes.
            catalogName.IsNullable = Nullability.Nullable;
            catalogName.IsSearchable = Searchable.PredicateNone;
            catalogName.IsUpdatable = Updatable.ReadOnly;
            catalogName.Label = "PROCEDURE_CAT";
            catalogName.Name = catalogName.Label;
            catalogName.Size = maxCatalogNameLength;
            columns.Add(catalogName);

            // PROCEDURE_SCHEM
            DSIMetadataColumn schemaName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.SCHEMA_NAME);
            schemaName.IsNullable = Nullability.Nullable;
            schemaName.IsSearchable = Searchable.PredicateNone;
            schemaName.IsUpdatable = Updatable.ReadOnly;
            schemaName.Label = "PROCEDURE_SCHEM";
            schemaName.Name = schemaName.Label;
            schemaName.Size = maxSchemaNameLength;
            columns.Add(schemaName);

            // PROCEDURE_NAME
            DSIMetadataColumn procedureName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PROCEDURE_NAME);
            // PROCEDURE_NAME is Nullable here. The procedures layout marks its PROCEDURE_NAME
            // NoNulls.
            procedureName.IsNullable = Nullability.Nullable;
            procedureName.IsSearchable = Searchable.PredicateNone;
            procedureName.IsUpdatable = Updatable.ReadOnly;
            procedureName.Label = "PROCEDURE_NAME";
            procedureName.Name = procedureName.Label;
            procedureName.Size = maxProcedureNameLength;
            columns.Add(procedureName);

            // COLUMN_NAME
            DSIMetadataColumn columnName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.COLUMN_NAME);
            columnName.IsNullable = Nullability.NoNulls;
            columnName.IsSearchable = Searchable.PredicateNone;
            columnName.IsUpdatable = Updatable.ReadOnly;
            columnName.Label = "COLUMN_NAME";
            columnName.Name = columnName.Label;
            columnName.Size = maxColumnNameLength;
            columns.Add(columnName);

            // COLUMN_TYPE
            DSIMetadataColumn routineColumnType = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.PROCEDURE_COLUMN_TYPE);
            // COLUMN_TYPE uses the PROCEDURE_COLUMN_TYPE tag and is NoNulls. Inserting it at index
            // 4 shifts every later column one position past its place in the table-columns layout.
            routineColumnType.IsNullable = Nullability.NoNulls;
            routineColumnType.IsSearchable = Searchable.PredicateNone;
            routineColumnType.IsUpdatable = Updatable.ReadOnly;
            routineColumnType.Label = "COLUMN_TYPE";
            routineColumnType.Name = routineColumnType.Label;
            columns.Add(routineColumnType);

            // DATA_TYPE
            DSIMetadataColumn dataType = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.DATA_TYPE);
            dataType.IsNullable = Nullability.NoNulls;
            dataType.IsSearchable = Searchable.PredicateNone;
            dataType.IsUpdatable = Updatable.ReadOnly;
            dataType.Label = "DATA_TYPE";
            dataType.Name = dataType.Label;
            columns.Add(dataType);

            // TYPE_NAME
            DSIMetadataColumn typeName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.DATA_TYPE_NAME);
            typeName.IsNullable = Nullability.NoNulls;
            typeName.IsSearchable = Searchable.PredicateNone;
            typeName.IsUpdatable = Updatable.ReadOnly;
            typeName.Label = "TYPE_NAME";
            typeName.Name = typeName.Label;
            // TYPE_NAME is fixed at 128, matching the table-columns layout.
            typeName.Size = 128;
            columns.Add(typeName);

            // COLUMN_SIZE
            DSIMetadataColumn columnSize = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.COLUMN_SIZE);
            columnSize.IsNullable = Nullability.Nullable;
            columnSize.IsSearchable = Searchable.PredicateNone;
            columnSize.IsUpdatable = Updatable.ReadOnly;
            columnSize.Label = "COLUMN_SIZE";
            columnSize.Name = columnSize.Label;
            columns.Add(columnSize);

            // BUFFER_LENGTH
            DSIMetadataColumn bufferLength = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.BUFFER_LENGTH);
            bufferLength.IsNullable = Nullability.Nullable;
            bufferLength.IsSearchable = Searchable.PredicateNone;
            bufferLength.IsUpdatable = Updatable.ReadOnly;
            bufferLength.Label = "BUFFER_LENGTH";
            bufferLength.Name = bufferLength.Label;
            columns.Add(bufferLength);

            // DECIMAL_DIGITS
            DSIMetadataColumn decimalDigits = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true), MetadataSourceColumnTag.DECIMAL_DIGITS);
            decimalDigits.IsNullable = Nullability.Nullable;
            decimalDigits.IsSearchable = Searchable.PredicateNone;
            decimalDigits.IsUpdatable = Updatable.ReadOnly;
            decimalDigits.Label = "DECIMAL_DIGITS";
            decimalDigits.Name = decimalDigits.Label;
            columns.Add(decimalDigits);

            // NUM_PREC_RADIX
            DSIMetadataColumn numPrecRadix = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true), MetadataSourceColumnTag.NUM_PREC_RADIX);
            numPrecRadix.IsNullable = Nullability.Nullable;
            numPrecRadix.IsSearchable = Searchable.PredicateNone;
            numPrecRadix.IsUpdatable = Updatable.ReadOnly;
            numPrecRadix.Label = "NUM_PREC_RADIX";
            numPrecRadix.Name = numPrecRadix.Label;
            columns.Add(numPrecRadix);

            // NULLABLE
            DSIMetadataColumn isNullable = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.NULLABLE);
            isNullable.IsNullable = Nullability.NoNulls;
            isNullable.IsSearchable = Searchable.PredicateNone;
            isNullable.IsUpdatable = Updatable.ReadOnly;
            isNullable.Label = "NULLABLE";
            isNullable.Name = isNullable.Label;
            columns.Add(isNullable);

            // REMARKS
            DSIMetadataColumn remarks = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.REMARKS);
            remarks.IsNullable = Nullability.Nullable;
            remarks.IsSearchable = Searchable.PredicateNone;
            remarks.IsUpdatable = Updatable.ReadOnly;
            remarks.Label = "REMARKS";
            remarks.Name = remarks.Label;
            // REMARKS and COLUMN_DEF keep the same 254 and 4000 widths as the table-columns
            // layout, so values of equal length fit in both.
            remarks.Size = 254;
            columns.Add(remarks);

            // COLUMN_DEF
            DSIMetadataColumn columnDefault = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.COLUMN_DEF);
            columnDefault.IsNullable = Nullability.Nullable;
            columnDefault.IsSearchable = Searchable.PredicateNone;
            columnDefault.IsUpdatable = Updatable.ReadOnly;
            columnDefault.Label = "COLUMN_DEF";
            columnDefault.Name = columnDefault.Label;
            columnDefault.Size = 4000;
            columns.Add(columnDefault);

            // SQL_DATA_TYPE
            DSIMetadataColumn sqlDataType = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.SQL_DATA_TYPE);
            // SQL_DATA_TYPE is NoNulls, as it is in the table-columns and type-info layouts.
            sqlDataType.IsNullable = Nullability.NoNulls;
            sqlDataType.IsSearchable = Searchable.PredicateNone;
            sqlDataType.IsUpdatable = Updatable.ReadOnly;
            sqlDataType.Label = "SQL_DATA_TYPE";
            sqlDataType.Name = sqlDataType.Label;
            columns.Add(sqlDataType);

            // SQL_DATETIME_SUB
            DSIMetadataColumn sqlDateTimeSub = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.SQL_DATETIME_SUB);
            sqlDateTimeSub.IsNullable = Nullability.Nullable;
            sqlDateTimeSub.IsSearchable = Searchable.PredicateNone;
            sqlDateTimeSub.IsUpdatable = Updatable.ReadOnly;
            sqlDateTimeSub.Label = "SQL_DATETIME_SUB";
            sqlDateTimeSub.Name = sqlDateTimeSub.Label;
            columns.Add(sqlDateTimeSub);

            // CHAR_OCTET_LENGTH
            DSIMetadataColumn charOctetLength =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.CHAR_OCTET_LENGTH);
            charOctetLength.IsNullable = Nullability.Nullable;
            charOctetLength.IsSearchable = Searchable.PredicateNone;
            charOctetLength.IsUpdatable = Updatable.ReadOnly;
            charOctetLength.Label = "CHAR_OCTET_LENGTH";
            charOctetLength.Name = charOctetLength.Label;
            columns.Add(charOctetLength);

            // ORDINAL_POSITION
            DSIMetadataColumn ordinalPosition =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.ORDINAL_POSITION);
            // ORDINAL_POSITION is a NoNulls Integer, matching the table-columns layout.
            ordinalPosition.IsNullable = Nullability.NoNulls;
            ordinalPosition.IsSearchable = Searchable.PredicateNone;
            ordinalPosition.IsUpdatable = Updatable.ReadOnly;
            ordinalPosition.Label = "ORDINAL_POSITION";
            ordinalPosition.Name = ordinalPosition.Label;
            columns.Add(ordinalPosition);

            // IS_NULLABLE
            DSIMetadataColumn sqlIsNullable = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.IS_NULLABLE);
            sqlIsNullable.IsNullable = Nullability.Nullable;
            sqlIsNullable.IsSearchable = Searchable.PredicateNone;
            sqlIsNullable.IsUpdatable = Updatable.ReadOnly;
            sqlIsNullable.Label = "IS_NULLABLE";
            sqlIsNullable.Name = sqlIsNullable.Label;
            sqlIsNullable.Size = 254;
            columns.Add(sqlIsNullable);

            // Returns nineteen descriptors, with COLUMN_TYPE at index 4 and IS_NULLABLE at index
            // 18.
            return columns;
        }

        /// <summary>
        /// Builds the eight-column procedures layout: three name columns sized from the connection,
        /// three parameter and result-set counts, REMARKS and PROCEDURE_TYPE.
        /// </summary>
        private static IList<DSIMetadataColumn> CreateProceduresMetadata(IStatement statement)
        {
            IConnection connection = statement.Connection;
            ushort maxCatalogNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_CATALOG_NAME_LEN);
            ushort maxSchemaNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_SCHEMA_NAME_LEN);
            // Only three limits are read, because no column, table or user name appears in this
            // layout.
            ushort maxProcedureNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_PROCEDURE_NAME_LEN);

            IList<DSIMetadataColumn> columns = new List<DSIMetadataColumn>();

            // PROCEDURE_CAT
            DSIMetadataColumn catalogName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.CATALOG_NAME);
            catalogName.IsNullable = Nullability.Nullable;
            catalogName.IsSearchable = Searchable.PredicateNone;
            catalogName.IsUpdatable = Updatable.ReadOnly;
            catalogName.Label = "PROCEDURE_CAT";
            catalogName.Name = catalogName.Label;
            catalogName.Size = maxCatalogNameLength;
            columns.Add(catalogName);

            // PROCEDURE_SCHEM
            DSIMetadataColumn schemaName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.SCHEMA_NAME);
            schemaName.IsNullable = Nullability.Nullable;
            schemaName.IsSearchable = Searchable.PredicateNone;
            schemaName.IsUpdatable = Updatable.ReadOnly;
            schemaName.Label = "PROCEDURE_SCHEM";
            schemaName.Name = schemaName.Label;
            schemaName.Size = maxSchemaNameLength;
            columns.Add(schemaName);

            // PROCEDURE_NAME
            DSIMetadataColumn procedureName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PROCEDURE_NAME);
            // PROCEDURE_NAME is NoNulls here, while the catalog and schema before it are Nullable.
            procedureName.IsNullable = Nullability.NoNulls;
            procedureName.IsSearchable = Searchable.PredicateNone;
            procedureName.IsUpdatable = Updatable.ReadOnly;
            procedureName.Label = "PROCEDURE_NAME";
            procedureName.Name = procedureName.Label;
            procedureName.Size = maxProcedureNameLength;
            columns.Add(procedureName);

            // NUM_INPUT_PARAMS
            DSIMetadataColumn numInputParams = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.NUM_INPUT_PARAMS);
            // NUM_INPUT_PARAMS, NUM_OUTPUT_PARAMS and NUM_RESULT_SETS are Nullable Integers with
            // no explicit Size.
            numInputParams.IsNullable = Nullability.Nullable;
            numInputParams.IsSearchable = Searchable.PredicateNone;
            numInputParams.IsUpdatable = Updatable.ReadOnly;
            numInputParams.Label = "NUM_INPUT_PARAMS";
            numInputParams.Name = numInputParams.Label;
            columns.Add(numInputParams);

            // NUM_OUTPUT_PARAMS
            DSIMetadataColumn numOutputParams = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.NUM_OUTPUT_PARAMS);
            numOutputParams.IsNullable = Nullability.Nullable;
            numOutputParams.IsSearchable = Searchable.PredicateNone;
            numOutputParams.IsUpdatable = Updatable.ReadOnly;
            numOutputParams.Label = "NUM_OUTPUT_PARAMS";
            numOutputParams.Name = numOutputParams.Label;
            columns.Add(numOutputParams);

            // NUM_RESULT_SETS
            DSIMetadataColumn numResultSets =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.NUM_RESULT_SETS);
            numResultSets.IsNullable = Nullability.Nullable;
            numResultSets.IsSearchable = Searchable.PredicateNone;
            numResultSets.IsUpdatable = Updatable.ReadOnly;
            numResultSets.Label = "NUM_RESULT_SETS";
            numResultSets.Name = numResultSets.Label;
            columns.Add(numResultSets);

            // REMARKS
            DSIMetadataColumn remarks = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.REMARKS);
            remarks.IsNullable = Nullability.Nullable;
            remarks.IsSearchable = Searchable.PredicateNone;
            remarks.IsUpdatable = Updatable.ReadOnly;
            remarks.Label = "REMARKS";
            remarks.Name = remarks.Label;
            // REMARKS uses the constant 254, like the other layouts that carry REMARKS.
            remarks.Size = 254;
            columns.Add(remarks);

            // PROCEDURE_TYPE
            DSIMetadataColumn routineType = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.PROCEDURE_TYPE);
            // PROCEDURE_TYPE is the last column, a Nullable SmallInt.
            routineType.IsNullable = Nullability.Nullable;
            routineType.IsSearchable = Searchable.PredicateNone;
            routineType.IsUpdatable = Updatable.ReadOnly;
            routineType.Label = "PROCEDURE_TYPE";
            routineType.Name = routineType.Label;
            columns.Add(routineType);

            // Returns eight descriptors, from PROCEDURE_CAT to PROCEDURE_TYPE.
            return columns;
        }

        /// <summary>
        /// Builds the eight-column special-columns layout. It has no catalog, schema or table
        /// columns, so only the column-name limit is read from the connection.
        /// </summary>
        private static IList<DSIMetadataColumn> CreateSpecialColumnsMetadata(IStatement statement)
        {
            IConnection connection = statement.Connection;
            ushort maxColumnNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_COLUMN_NAME_LEN);
            
            // The list starts with SCOPE rather than a name column, so COLUMN_NAME sits at index
            // 1.
            IList<DSIMetadataColumn> columns = new List<DSIMetadataColumn>();

            // SCOPE
            DSIMetadataColumn scope = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.SCOPE);
            // SCOPE is a Nullable SmallInt with no explicit Size.
            scope.IsNullable = Nullability.Nullable;
            scope.IsSearchable = Searchable.PredicateNone;
            scope.IsUpdatable = Updatable.ReadOnly;
            scope.Label = "SCOPE";
            scope.Name = scope.Label;
            columns.Add(scope);

            // COLUMN_NAME
            DSIMetadataColumn columnName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.COLUMN_NAME);
            // COLUMN_NAME is NoNulls and is the only column here whose width comes from the
            // connection.
            columnName.IsNullable = Nullability.NoNulls;
            columnName.IsSearchable = Searchable.PredicateNone;
            columnName.IsUpdatable = Updatable.ReadOnly;
            columnName.Label = "COLUMN_NAME";
            columnName.Name = columnName.Label;
            columnName.Size = maxColumnNameLength;
            columns.Add(columnName);

            // DATA_TYPE
            DSIMetadataColumn dataType =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.DATA_TYPE);
            dataType.IsNullable = Nullability.NoNulls;
            dataType.IsSearchable = Searchable.PredicateNone;
            dataType.IsUpdatable = Updatable.ReadOnly;
            dataType.Label = "DATA_TYPE";
            dataType.Name = dataType.Label;
            columns.Add(dataType);

            // TYPE_NAME
            DSIMetadataColumn typeName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.DATA_TYPE_NAME);
            // TYPE_NAME is NoNulls and fixed at 128, like the other layouts with this column.
            typeName.IsNullable = Nullability.NoNulls;
            typeName.IsSearchable = Searchable.PredicateNone;
            typeName.IsUpdatable = Updatable.ReadOnly;
            typeName.Label = "TYPE_NAME";
            typeName.Name = typeName.Label;
            typeName.Size = 128;
            columns.Add(typeName);

            // COLUMN_SIZE
            DSIMetadataColumn columnSize = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.COLUMN_SIZE);
            columnSize.IsNullable = Nullability.Nullable;
            columnSize.IsSearchable = Searchable.PredicateNone;
            columnSize.IsUpdatable = Updatable.ReadOnly;
            columnSize.Label = "COLUMN_SIZE";
            columnSize.Name = columnSize.Label;
            columns.Add(columnSize);

            // BUFFER_LENGTH
            DSIMetadataColumn bufferLength = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.BUFFER_LENGTH);
            bufferLength.IsNullable = Nullability.Nullable;
            bufferLength.IsSearchable = Searchable.PredicateNone;
            bufferLength.IsUpdatable = Updatable.ReadOnly;
            bufferLength.Label = "BUFFER_LENGTH";
            bufferLength.Name = bufferLength.Label;
            columns.Add(bufferLength);

            // DECIMAL_DIGITS
            DSIMetadataColumn decimalDigits = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.DECIMAL_DIGITS);
            decimalDigits.IsNullable = Nullability.Nullable;
            decimalDigits.IsSearchable = Searchable.PredicateNone;
            decimalDigits.IsUpdatable = Updatable.ReadOnly;
            decimalDigits.Label = "DECIMAL_DIGITS";
            decimalDigits.Name = decimalDigits.Label;
            columns.Add(decimalDigits);

            // PSEUDO_COLUMN
            DSIMetadataColumn pseudoColumn =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.PSEUDO);
            // PSEUDO_COLUMN is tagged PSEUDO and is Nullable. It closes the layout.
            pseudoColumn.IsNullable = Nullability.Nullable;
            pseudoColumn.IsSearchable = Searchable.PredicateNone;
            pseudoColumn.IsUpdatable = Updatable.ReadOnly;
            pseudoColumn.Label = "PSEUDO_COLUMN";
            pseudoColumn.Name = pseudoColumn.Label;
            columns.Add(pseudoColumn);

            // Returns eight descriptors, from SCOPE to PSEUDO_COLUMN.
            return columns;
        }

        /// <summary>
        /// Builds the thirteen-column statistics layout. It has three table qualifiers, then index
        /// columns: uniqueness, qualifier, name, type, position, column, sort order, cardinality,
        /// pages and filter. Five limits are read, including the identifier limit used only by
        /// INDEX_QUALIFIER.
        /// </summary>
        private static IList<DSIMetadataColumn> CreateStatisticsMetadata(IStatement statement)
        {
            IConnection connection = statement.Connection;
            ushort maxCatalogNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_CATALOG_NAME_LEN);
            ushort maxSchemaNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_SCHEMA_NAME_LEN);
            ushort maxTableNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_TABLE_NAME_LEN);
            ushort maxColumnNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_COLUMN_NAME_LEN);
            // The identifier limit is the only one read solely by this builder. It sizes
            // INDEX_QUALIFIER alone.
            ushort maxIdentifierLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_IDENTIFIER_LEN);

            IList<DSIMetadataColumn> columns = new List<DSIMetadataColumn>();

            // TABLE_CAT
            DSIMetadataColumn catalogName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.CATALOG_NAME);
            catalogName.IsNullable = Nullability.Nullable;
            catalogName.IsSearchable = Searchable.PredicateNone;
            catalogName.IsUpdatable = Updatable.ReadOnly;
            catalogName.Label = "TABLE_CAT";
            catalogName.Name = catalogName.Label;
            catalogName.Size = maxCatalogNameLength;
            columns.Add(catalogName);

            // TABLE_SCHEM
            DSIMetadataColumn schemaName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.SCHEMA_NAME);
            schemaName.IsNullable = Nullability.Nullable;
            schemaName.IsSearchable = Searchable.PredicateNone;
            schemaName.IsUpdatable = Updatable.ReadOnly;
            schemaName.Label = "TABLE_SCHEM";
            schemaName.Name = schemaName.Label;
            schemaName.Size = maxSchemaNameLength;
            columns.Add(schemaName);

            // TABLE_NAME
            DSIMetadataColumn tableName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.TABLE_NAME);
            // TABLE_NAME is NoNulls, while catalog and schema are Nullable.
            tableName.IsNullable = Nullability.NoNulls;
            tableName.IsSearchable = Searchable.PredicateNone;
            tableName.IsUpdatable = Updatable.ReadOnly;
            tableName.Label = "TABLE_NAME";
            tableName.Name = tableName.Label;
            tableName.Size = maxTableNameLength;
            columns.Add(tableName);

            // NON_UNIQUE
            DSIMetadataColumn nonUnique = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.NON_UNIQUE_INDEX);
            // NON_UNIQUE carries the NON_UNIQUE_INDEX tag and is a Nullable SmallInt.
            nonUnique.IsNullable = Nullability.Nullable;
            nonUnique.IsSearchable = Searchable.PredicateNone;
            nonUnique.IsUpdatable = Updatable.ReadOnly;
            nonUnique.Label = "NON_UNIQUE";
            nonUnique.Name = nonUnique.Label;
            columns.Add(nonUnique);

            // INDEX_QUALIFIER
            DSIMetadataColumn indexQualifier = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.INDEX_QUALIFIER);
            indexQualifier.IsNullable = Nullability.Nullable;
            indexQualifier.IsSearchable = Searchable.PredicateNone;
            indexQualifier.IsUpdatable = Updatable.ReadOnly;
            indexQualifier.Label = "INDEX_QUALIFIER";
            indexQualifier.Name = indexQualifier.Label;
            // INDEX_QUALIFIER is sized by the identifier limit rather than a name-specific one.
            // For example, an identifier limit of 128 gives Size 128.
            indexQualifier.Size = maxIdentifierLength;
            columns.Add(indexQualifier);

            // INDEX_NAME
            DSIMetadataColumn indexName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.INDEX_NAME);
            indexName.IsNullable = Nullability.Nullable;
            indexName.IsSearchable = Searchable.PredicateNone;
            indexName.IsUpdatable = Updatable.ReadOnly;
            indexName.Label = "INDEX_NAME";
            indexName.Name = indexName.Label;
            // INDEX_NAME takes the column-name limit as its width.
            indexName.Size = maxColumnNameLength;
            columns.Add(indexName);

            // TYPE
            DSIMetadataColumn indexType = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.INDEX_TYPE);
            // TYPE is NoNulls, the only NoNulls column among the index-level ones here.
            indexType.IsNullable = Nullability.NoNulls;
            indexType.IsSearchable = Searchable.PredicateNone;
            indexType.IsUpdatable = Updatable.ReadOnly;
            indexType.Label = "TYPE";
            indexType.Name = indexType.Label;
            columns.Add(indexType);

            // ORDINAL_POSITION
            DSIMetadataColumn ordinalPosition = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.ORDINAL_POSITION);
            // ORDINAL_POSITION is a Nullable SmallInt here. The table-columns and
            // procedure-columns layouts declare it as a NoNulls Integer.
            ordinalPosition.IsNullable = Nullability.Nullable;
            ordinalPosition.IsSearchable = Searchable.PredicateNone;
            ordinalPosition.IsUpdatable = Updatable.ReadOnly;
            ordinalPosition.Label = "ORDINAL_POSITION";
            ordinalPosition.Name = ordinalPosition.Label;
            columns.Add(ordinalPosition);

            // COLUMN_NAME
            DSIMetadataColumn columnName = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.COLUMN_NAME);
            // COLUMN_NAME is Nullable in this layout. The other layouts with a COLUMN_NAME mark it
            // NoNulls.
            columnName.IsNullable = Nullability.Nullable;
            columnName.IsSearchable = Searchable.PredicateNone;
            columnName.IsUpdatable = Updatable.ReadOnly;
            columnName.Label = "COLUMN_NAME";
            columnName.Name = columnName.Label;
            columnName.Size = maxColumnNameLength;
            columns.Add(columnName);

            // ASC_OR_DESC
            DSIMetadataColumn indexSortSequence =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WChar),
                MetadataSourceColumnTag.INDEX_SORT_SEQUENCE);
            // ASC_OR_DESC is the only fixed-width WChar column in the file, and its width is 1.
            indexSortSequence.IsNullable = Nullability.Nullable;
            indexSortSequence.IsSearchable = Searchable.PredicateNone;
            indexSortSequence.IsUpdatable = Updatable.ReadOnly;
            indexSortSequence.Label = "ASC_OR_DESC";
            indexSortSequence.Name = indexSortSequence.Label;
            indexSortSequence.Size = 1;
            columns.Add(indexSortSequence);

            // CARDINALITY
            DSIMetadataColumn cardinality = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.INDEX_CARDINALITY);
            // CARDINALITY and PAGES are Nullable Integers with no explicit Size.
            cardinality.IsNullable = Nullability.Nullable;
            cardinality.IsSearchable = Searchable.PredicateNone;
            cardinality.IsUpdatable = Updatable.ReadOnly;
            cardinality.Label = "CARDINALITY";
            cardinality.Name = cardinality.Label;
            columns.Add(cardinality);

            // PAGES
            DSIMetadataColumn pages = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.INDEX_PAGES);
            pages.IsNullable = Nullability.Nullable;
            pages.IsSearchable = Searchable.PredicateNone;
            pages.IsUpdatable = Updatable.ReadOnly;
            pages.Label = "PAGES";
            pages.Name = pages.Label;
            columns.Add(pages);

            // FILTER_CONDITION
            DSIMetadataColumn filterCondition = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.INDEX_FILTER_CONDITION);
            filterCondition.IsNullable = Nullability.Nullable;
            filterCondition.IsSearchable = Searchable.PredicateNone;
            filterCondition.IsUpdatable = Updatable.ReadOnly;
            filterCondition.Label = "FILTER_CONDITION";
            filterCondition.Name = filterCondition.Label;
            // FILTER_CONDITION is text sized by the column-name limit.
            filterCondition.Size = maxColumnNameLength;
            columns.Add(filterCondition);

            // Returns thirteen descriptors, with TYPE at index 6 and FILTER_CONDITION at index 12.
            return columns;
        }

        /// <summary>
        /// Builds the seven-column table-privileges layout. It is the column-privileges layout
        /// without COLUMN_NAME, so no column-name limit is read.
        /// </summary>
        private static IList<DSIMetadataColumn> CreateTablePrivilegesMetadata(IStatement statement)
        {
            IConnection connection = statement.Connection;
            ushort maxCatalogNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_CATALOG_NAME_LEN);
            ushort maxSchemaNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_SCHEMA_NAME_LEN);
            ushort maxTableNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_TABLE_NAME_LEN);
            // The user-name limit again sizes both GRANTOR and GRANTEE.
            ushort maxUserNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_USER_NAME_LEN);

            IList<DSIMetadataColumn> columns = new List<DSIMetadataColumn>();

            // TABLE_CAT
            DSIMetadataColumn catalogName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.CATALOG_NAME);
            catalogName.IsNullable = Nullability.Nullable;
            catalogName.IsSearchable = Searchable.PredicateNone;
            catalogName.IsUpdatable = Updatable.ReadOnly;
            catalogName.Label = "TABLE_CAT";
            catalogName.Name = catalogName.Label;
            catalogName.Size = maxCatalogNameLength;
            columns.Add(catalogName);

            // TABLE_SCHEM
            DSIMetadataColumn schemaName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.SCHEMA_NAME);
            schemaName.IsNullable = Nullability.Nullable;
            schemaName.IsSearchable = Searchable.PredicateNone;
            schemaName.IsUpdatable = Updatable.ReadOnly;
            schemaName.Label = "TABLE_SCHEM";
            schemaName.Name = schemaName.Label;
            schemaName.Size = maxSchemaNameLength;
            columns.Add(schemaName);

            // TABLE_NAME
            DSIMetadataColumn tableName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.TABLE_NAME);
            // TABLE_NAME is NoNulls here. The column-privileges layout marks it Nullable.
            tableName.IsNullable = Nullability.NoNulls;
            tableName.IsSearchable = Searchable.PredicateNone;
            tableName.IsUpdatable = Updatable.ReadOnly;
            tableName.Label = "TABLE_NAME";
            tableName.Name = tableName.Label;
            tableName.Size = maxTableNameLength;
            columns.Add(tableName);

            // GRANTOR
            DSIMetadataColumn grantor = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.GRANTOR);
            grantor.IsNullable = Nullability.Nullable;
            grantor.IsSearchable = Searchable.PredicateNone;
            grantor.IsUpdatable = Updatable.ReadOnly;
            grantor.Label = "GRANTOR";
            grantor.Name = grantor.Label;
            grantor.Size = maxUserNameLength;
            columns.Add(grantor);

            // GRANTEE
            DSIMetadataColumn grantee = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.GRANTEE);
            grantee.IsNullable = Nullability.NoNulls;
            grantee.IsSearchable = Searchable.PredicateNone;
            grantee.IsUpdatable = Updatable.ReadOnly;
            grantee.Label = "GRANTEE";
            grantee.Name = grantee.Label;
            grantee.Size = maxUserNameLength;
            columns.Add(grantee);

            // PRIVILEGE
            DSIMetadataColumn privilege = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.PRIVILEGE);
            privilege.IsNullable = Nullability.NoNulls;
            privilege.IsSearchable = Searchable.PredicateNone;
            privilege.IsUpdatable = Updatable.ReadOnly;
            privilege.Label = "PRIVILEGE";
            privilege.Name = privilege.Label;
            // PRIVILEGE keeps the constant width 32, as in the column-privileges layout.
            privilege.Size = 32;
            columns.Add(privilege);

            // IS_GRANTABLE
            DSIMetadataColumn isGrantable = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.ISGRANTABLE);
            // IS_GRANTABLE is NoNulls here with width 3. The column-privileges layout marks the
            // same column Nullable.
            isGrantable.IsNullable = Nullability.NoNulls;
            isGrantable.IsSearchable = Searchable.PredicateNone;
            isGrantable.IsUpdatable = Updatable.ReadOnly;
            isGrantable.Label = "IS_GRANTABLE";
            isGrantable.Name = isGrantable.Label;
            isGrantable.Size = 3;
            columns.Add(isGrantable);

            // Returns seven descriptors, from TABLE_CAT to IS_GRANTABLE.
            return columns;
        }

        /// <summary>
        /// Builds the five-column tables layout shared by the five table-enumeration IDs. This is
        /// the only builder that sets IsNull, and it flags each column unused by the given ID. For
        /// CatalogOnly, only TABLE_CAT is non-null. For TableTypeOnly, only TABLE_TYPE is non-null.
        /// For Tables, none of the five is null.
        /// </summary>
        private static IList<DSIMetadataColumn> CreateTablesMetadata(
            IStatement statement,
            MetadataSourceID metadataSourceID)
        {
            // Three limits are read. TABLE_TYPE and REMARKS use constants.
            IConnection connection = statement.Connection;
            ushort maxCatalogNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_CATALOG_NAME_LEN);
            ushort maxSchemaNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_SCHEMA_NAME_LEN);
            ushort maxTableNameLength =
                (ushort)connection.GetProperty(ConnectionPropertyKey.DSI_CONN_MAX_TABLE_NAME_LEN);

            IList<DSIMetadataColumn> columns = new List<DSIMetadataColumn>();

            // TABLE_CAT
            DSIMetadataColumn catalogName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.CATALOG_NAME);
            // Nullability and IsNull are independent settings: every column here is Nullable,
            // while IsNull varies with the requested ID.
            catalogName.IsNullable = Nullability.Nullable;
            catalogName.IsSearchable = Searchable.PredicateNone;
            catalogName.IsUpdatable = Updatable.ReadOnly;
            catalogName.Label = "TABLE_CAT";
            catalogName.Name = catalogName.Label;
            catalogName.Size = maxCatalogNameLength;
            // Only the catalog-only, catalog-schema-only and full tables requests carry catalog
            // values, so this column is marked null for schema-only and table-type-only requests.
            catalogName.IsNull = (MetadataSourceID.CatalogOnly != metadataSourceID)
                && (MetadataSourceID.CatalogSchemaOnly != metadataSourceID)
                && (MetadataSourceID.Tables != metadataSourceID);
            columns.Add(catalogName);

            // TABLE_SCHEM
            DSIMetadataColumn schemaName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.SCHEMA_NAME);
            schemaName.IsNullable = Nullability.Nullable;
            schemaName.IsSearchable = Searchable.PredicateNone;
            schemaName.IsUpdatable = Updatable.ReadOnly;
            schemaName.Label = "TABLE_SCHEM";
            schemaName.Name = schemaName.Label;
            schemaName.Size = maxSchemaNameLength;
            // TABLE_SCHEM holds values only for SchemaOnly, CatalogSchemaOnly and Tables. Every
            // other enumeration mode marks it null.
            schemaName.IsNull = (MetadataSourceID.SchemaOnly != metadataSourceID)
                && (MetadataSourceID.CatalogSchemaOnly != metadataSourceID)
                && (MetadataSourceID.Tables != metadataSourceID);
            columns.Add(schemaName);

            // TABLE_NAME
            DSIMetadataColumn tableName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.TABLE_NAME);
            tableName.IsNullable = Nullability.Nullable;
            tableName.IsSearchable = Searchable.PredicateNone;
            tableName.IsUpdatable = Updatable.ReadOnly;
            tableName.Label = "TABLE_NAME";
            tableName.Name = tableName.Label;
            tableName.Size = maxTableNameLength;
            // TABLE_NAME is non-null only for Tables. For CatalogSchemaOnly, for example, the
            // comparison is true, so the column is flagged null.
            tableName.IsNull = (MetadataSourceID.Tables != metadataSourceID);
            columns.Add(tableName);

            // TABLE_TYPE
            DSIMetadataColumn tableType = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.TABLE_TYPE);
            tableType.IsNullable = Nullability.Nullable;
            tableType.IsSearchable = Searchable.PredicateNone;
            tableType.IsUpdatable = Updatable.ReadOnly;
            tableType.Label = "TABLE_TYPE";
            tableType.Name = tableType.Label;
            // TABLE_TYPE has the constant width 32.
            tableType.Size = 32;
            // Non-null for TableTypeOnly and Tables only. For SchemaOnly both comparisons are
            // true, so the column is flagged null.
            tableType.IsNull = (MetadataSourceID.TableTypeOnly != metadataSourceID)
                && (MetadataSourceID.Tables != metadataSourceID);
            columns.Add(tableType);

            // REMARKS
            DSIMetadataColumn remarks = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.REMARKS);
            remarks.IsNullable = Nullability.Nullable;
            remarks.IsSearchable = Searchable.PredicateNone;
            remarks.IsUpdatable = Updatable.ReadOnly;
            remarks.Label = "REMARKS";
            remarks.Name = remarks.Label;
            remarks.Size = 254;
            // REMARKS, like TABLE_NAME, carries values only for the full Tables request.
            remarks.IsNull = (MetadataSourceID.Tables != metadataSourceID);
            columns.Add(remarks);

            // Returns five descriptors in a fixed order whatever the ID. Only their IsNull flags
            // differ between requests.
            return columns;
        }

        /// <summary>
        /// Builds the nineteen-column type-info layout. It takes no statement and reads no
        /// connection property. Every text width here is a constant, so the result is the same for
        /// any connection.
        /// </summary>
        private static IList<DSIMetadataColumn> CreateTypeInfoMetadata()
        {
            // A new list is built on every call, even though its contents never vary.
            IList<DSIMetadataColumn> columns = new List<DSIMetadataColumn>();

            // TYPE_NAME
            DSIMetadataColumn typeName = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.DATA_TYPE_NAME);
            // TYPE_NAME leads this layout and is NoNulls with width 128.
            typeName.IsNullable = Nullability.NoNulls;
            typeName.IsSearchable = Searchable.PredicateNone;
            typeName.IsUpdatable = Updatable.ReadOnly;
            typeName.Label = "TYPE_NAME";
            typeName.Name = typeName.Label;
            typeName.Size = 128;
            columns.Add(typeName);

            // DATA_TYPE
            DSIMetadataColumn dataType = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.DATA_TYPE);
            // DATA_TYPE is Nullable here, while the other layouts containing DATA_TYPE mark it
            // NoNulls.
            dataType.IsNullable = Nullability.Nullable;
            dataType.IsSearchable = Searchable.PredicateNone;
            dataType.IsUpdatable = Updatable.ReadOnly;
            dataType.Label = "DATA_TYPE";
            dataType.Name = dataType.Label;
            columns.Add(dataType);

            // COLUMN_SIZE
            DSIMetadataColumn columnSize = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.Integer, true),
                MetadataSourceColumnTag.COLUMN_SIZE);
            columnSize.IsNullable = Nullability.Nullable;
            columnSize.IsSearchable = Searchable.PredicateNone;
            columnSize.IsUpdatable = Updatable.ReadOnly;
            columnSize.Label = "COLUMN_SIZE";
            columnSize.Name = columnSize.Label;
            columns.Add(columnSize);

            // LITERAL_PREFIX
            DSIMetadataColumn literalPrefix = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.LITERAL_PREFIX);
            literalPrefix.IsNullable = Nullability.Nullable;
            literalPrefix.IsSearchable = Searchable.PredicateNone;
            literalPrefix.IsUpdatable = Updatable.ReadOnly;
            literalPrefix.Label = "LITERAL_PREFIX";
            literalPrefix.Name = literalPrefix.Label;
            // LITERAL_PREFIX, LITERAL_SUFFIX and CREATE_PARAM share the constant width 32 and are
            // Nullable.
            literalPrefix.Size = 32;
            columns.Add(literalPrefix);

            // LITERAL_SUFFIX
            DSIMetadataColumn literalSuffix = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.LITERAL_SUFFIX);
            literalSuffix.IsNullable = Nullability.Nullable;
            literalSuffix.IsSearchable = Searchable.PredicateNone;
            literalSuffix.IsUpdatable = Updatable.ReadOnly;
            literalSuffix.Label = "LITERAL_SUFFIX";
            literalSuffix.Name = literalSuffix.Label;
            literalSuffix.Size = 32;
            columns.Add(literalSuffix);

            // CREATE_PARAM
            DSIMetadataColumn createParams = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.CREATE_PARAM);
            createParams.IsNullable = Nullability.Nullable;
            createParams.IsSearchable = Searchable.PredicateNone;
            createParams.IsUpdatable = Updatable.ReadOnly;
            createParams.Label = "CREATE_PARAM";
            createParams.Name = createParams.Label;
            createParams.Size = 32;
            columns.Add(createParams);

            // NULLABLE
            DSIMetadataColumn isNullable = new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.NULLABLE);
            // NULLABLE, CASE_SENSITIVE, SEARCHABLE and FIXED_PREC_SCALE are NoNulls SmallInts.
            isNullable.IsNullable = Nullability.NoNulls;
            isNullable.IsSearchable = Searchable.PredicateNone;
            isNullable.IsUpdatable = Updatable.ReadOnly;
            isNullable.Label = "NULLABLE";
            isNullable.Name = isNullable.Label;
            columns.Add(isNullable);

            // CASE_SENSITIVE
            DSIMetadataColumn caseSensitive =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.CASE_SENSITIVE);
            caseSensitive.IsNullable = Nullability.NoNulls;
            caseSensitive.IsSearchable = Searchable.PredicateNone;
            caseSensitive.IsUpdatable = Updatable.ReadOnly;
            caseSensitive.Label = "CASE_SENSITIVE";
            caseSensitive.Name = caseSensitive.Label;
            columns.Add(caseSensitive);

            // SEARCHABLE
            DSIMetadataColumn searchable = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.SEARCHABLE);
            searchable.IsNullable = Nullability.NoNulls;
            searchable.IsSearchable = Searchable.PredicateNone;
            searchable.IsUpdatable = Updatable.ReadOnly;
            searchable.Label = "SEARCHABLE";
            searchable.Name = searchable.Label;
            columns.Add(searchable);

            // UNSIGNED_ATTRIBUTE
            DSIMetadataColumn unsignedAttribute =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.UNSIGNED_ATTRIBUTE);
            // UNSIGNED_ATTRIBUTE and AUTO_UNIQUE_VALUE are Nullable SmallInts.
            unsignedAttribute.IsNullable = Nullability.Nullable;
            unsignedAttribute.IsSearchable = Searchable.PredicateNone;
            unsignedAttribute.IsUpdatable = Updatable.ReadOnly;
            unsignedAttribute.Label = "UNSIGNED_ATTRIBUTE";
            unsignedAttribute.Name = unsignedAttribute.Label;
            columns.Add(unsignedAttribute);

            // FIXED_PREC_SCALE
            DSIMetadataColumn fixedPrecScale =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.FIXED_PREC_SCALE);
            fixedPrecScale.IsNullable = Nullability.NoNulls;
            fixedPrecScale.IsSearchable = Searchable.PredicateNone;
            fixedPrecScale.IsUpdatable = Updatable.ReadOnly;
            fixedPrecScale.Label = "FIXED_PREC_SCALE";
            fixedPrecScale.Name = fixedPrecScale.Label;
            columns.Add(fixedPrecScale);

            // AUTO_UNIQUE_VALUE
            DSIMetadataColumn autoUniqueValue = new DSIMetadataColumn(
                TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.AUTO_UNIQUE);
            autoUniqueValue.IsNullable = Nullability.Nullable;
            autoUniqueValue.IsSearchable = Searchable.PredicateNone;
            autoUniqueValue.IsUpdatable = Updatable.ReadOnly;
            autoUniqueValue.Label = "AUTO_UNIQUE_VALUE";
            autoUniqueValue.Name = autoUniqueValue.Label;
            columns.Add(autoUniqueValue);

            // LOCAL_TYPE_NAME
            DSIMetadataColumn localTypeName =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar),
                MetadataSourceColumnTag.LOCAL_TYPE_NAME);
            localTypeName.IsNullable = Nullability.Nullable;
            localTypeName.IsSearchable = Searchable.PredicateNone;
            localTypeName.IsUpdatable = Updatable.ReadOnly;
            localTypeName.Label = "LOCAL_TYPE_NAME";
            localTypeName.Name = localTypeName.Label;
            // LOCAL_TYPE_NAME uses 128, the same width as TYPE_NAME.
            localTypeName.Size = 128;
            columns.Add(localTypeName);

            // MINIMUM_SCALE
            DSIMetadataColumn minimumScale =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.MINIMUM_SCALE);
            // MINIMUM_SCALE and MAXIMUM_SCALE are Nullable SmallInts with no explicit Size.
            minimumScale.IsNullable = Nullability.Nullable;
            minimumScale.IsSearchable = Searchable.PredicateNone;
            minimumScale.IsUpdatable = Updatable.ReadOnly;
            minimumScale.Label = "MINIMUM_SCALE";
            minimumScale.Name = minimumScale.Label;
            columns.Add(minimumScale);

            // MAXIMUM_SCALE
            DSIMetadataColumn maximumScale =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.MAXIMUM_SCALE);
            maximumScale.IsNullable = Nullability.Nullable;
            maximumScale.IsSearchable = Searchable.PredicateNone;
            maximumScale.IsUpdatable = Updatable.ReadOnly;
            maximumScale.Label = "MAXIMUM_SCALE";
            maximumScale.Name = maximumScale.Label;
            columns.Add(maximumScale);

            // SQL_DATA_TYPE
            DSIMetadataColumn sqlDataType =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.SQL_DATA_TYPE);
            // SQL_DATA_TYPE is NoNulls, matching the table-columns and procedure-columns layouts.
            sqlDataType.IsNullable = Nullability.NoNulls;
            sqlDataType.IsSearchable = Searchable.PredicateNone;
            sqlDataType.IsUpdatable = Updatable.ReadOnly;
            sqlDataType.Label = "SQL_DATA_TYPE";
            sqlDataType.Name = sqlDataType.Label;
            columns.Add(sqlDataType);

            // SQL_DATETIME_SUB
            DSIMetadataColumn sqlDatetimeSub =
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.SQL_DATETIME_SUB);
            sqlDatetimeSub.IsNullable = Nullability.Nullable;
            sqlDatetimeSub.IsSearchable = Searchable.PredicateNone;
            sqlDatetimeSub.IsUpdatable = Updatable.ReadOnly;
            sqlDatetimeSub.Label = "SQL_DATETIME_SUB";
            sqlDatetimeSub.Name = sqlDatetimeSub.Label;
            columns.Add(sqlDatetimeSub);

            // NUM_PREC_RADIX
            DSIMetadataColumn numPrecRadix = 
                new DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.NUM_PREC_RADIX);
            numPrecRadix.IsNullable = Nullability.Nullable;
            numPrecRadix.IsSearchable = Searchable.PredicateNone;
            numPrecRadix.IsUpdatable = Updatable.ReadOnly;
            numPrecRadix.Label = "NUM_PREC_RADIX";
            numPrecRadix.Name = numPrecRadix.Label;
            columns.Add(numPrecRadix);

            // INTERVAL_PRECISION
            DSIMetadataColumn intervalPrecision = new 
                DSIMetadataColumn(TypeMetadata.CreateTypeMetadata(SqlType.SmallInt, true),
                MetadataSourceColumnTag.INTERVAL_PRECISION);
            // INTERVAL_PRECISION is a Nullable SmallInt and the last column added.
            intervalPrecision.IsNullable = Nullability.Nullable;
            intervalPrecision.IsSearchable = Searchable.PredicateNone;
            intervalPrecision.IsUpdatable = Updatable.ReadOnly;
            intervalPrecision.Label = "INTERVAL_PRECISION";
            intervalPrecision.Name = intervalPrecision.Label;
            columns.Add(intervalPrecision);

            // Returns nineteen descriptors, with TYPE_NAME at index 0 and INTERVAL_PRECISION at
            // index 18.
            return columns;
        }
    }
}
