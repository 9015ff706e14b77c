using System;
using System.Collections.Generic;

namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    /// Helper for creating metadata column tags.
    /// </summary>
    public static class MetadataColumnTagFactory
    {
        #region Static Functions

        /// <summary>
        /// Gets a list of source tags given a specific metadata source ID.
        /// </summary>
        /// <param name="sourceID">The given metadata source ID.</param>
        /// <returns>
        /// The corresponding metadata source tag IDs.
        /// </returns>
        public static IList<MetadataSourceColumnTag> GetSourceTags(MetadataSourceID sourceID)
        {
            // Each case returns a fresh list, so callers may modify it without affecting other
            // calls.
            switch (sourceID)
            {
                case MetadataSourceID.CatalogOnly:
                    return GetCatalogOnlyTags();
                case MetadataSourceID.ColumnPrivileges:
                    return GetColumnPrivilegesTags();
                case MetadataSourceID.Columns:
                    return GetColumnsTags();
                case MetadataSourceID.ForeignKeys:
                    return GetForeignKeysTags();
                case MetadataSourceID.PrimaryKeys:
                    return GetPrimaryKeysTags();
                case MetadataSourceID.ProcedureColumns:
                    return GetProcedureColumnsTags();
                case MetadataSourceID.Procedures:
                    return GetProceduresTags();
                case MetadataSourceID.SchemaOnly:
                    return GetSchemaOnlyTags();
                case MetadataSourceID.SpecialColumns:
                    return GetSpecialColumnsTags();
                case MetadataSourceID.Statistics:
                    return GetStatisticsTags();
                case MetadataSourceID.TablePrivileges:
                    return GetTablePrivilegesTags();
                case MetadataSourceID.Tables:
                    return GetTablesTags();
                case MetadataSourceID.TableTypeOnly:
                    return GetTableTypeOnlyTags();
                case MetadataSourceID.TypeInfo:
                    return GetTypeInfoTags();
                default:
                    // Any source ID not listed above throws, so a new MetadataSourceID member
                    // needs its own case here.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Gets a list of source tags for the CatalogOnly source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the CatalogOnly source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetCatalogOnlyTags()
        {
            // The order of the tags is the column order of the result, so reordering these lines
            // changes column positions.
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            tagList.Add(MetadataSourceColumnTag.CATALOG_NAME);

            return tagList;
        }

        /// <summary>
        /// Gets a list of source tags for the ColumnPrivileges source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the ColumnPrivileges source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetColumnPrivilegesTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            // These eight columns are the Tables privilege columns with COLUMN_NAME inserted after
            // TABLE_NAME.
            tagList.Add(MetadataSourceColumnTag.CATALOG_NAME);
            tagList.Add(MetadataSourceColumnTag.SCHEMA_NAME);
            tagList.Add(MetadataSourceColumnTag.TABLE_NAME);
            tagList.Add(MetadataSourceColumnTag.COLUMN_NAME);
            tagList.Add(MetadataSourceColumnTag.GRANTOR);
            tagList.Add(MetadataSourceColumnTag.GRANTEE);
            tagList.Add(MetadataSourceColumnTag.PRIVILEGE);
            tagList.Add(MetadataSourceColumnTag.ISGRANTABLE);

            return tagList;
        }

        /// <summary>
        /// Gets a list of source tags for the Columns source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the Columns source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetColumnsTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            // This list must stay in step with GetProcedureColumnsTags. The differences are
            // TABLE_NAME here against PROCEDURE_NAME there, and PROCEDURE_COLUMN_TYPE there after
            // COLUMN_NAME.
            tagList.Add(MetadataSourceColumnTag.CATALOG_NAME);
            tagList.Add(MetadataSourceColumnTag.SCHEMA_NAME);
            tagList.Add(MetadataSourceColumnTag.TABLE_NAME);
            tagList.Add(MetadataSourceColumnTag.COLUMN_NAME);
            tagList.Add(MetadataSourceColumnTag.DATA_TYPE);
            tagList.Add(MetadataSourceColumnTag.DATA_TYPE_NAME);
            tagList.Add(MetadataSourceColumnTag.COLUMN_SIZE);
            tagList.Add(MetadataSourceColumnTag.BUFFER_LENGTH);
            tagList.Add(MetadataSourceColumnTag.DECIMAL_DIGITS);
            tagList.Add(MetadataSourceColumnTag.NUM_PREC_RADIX);
            tagList.Add(MetadataSourceColumnTag.NULLABLE);
            tagList.Add(MetadataSourceColumnTag.REMARKS);
            tagList.Add(MetadataSourceColumnTag.COLUMN_DEF);
            tagList.Add(MetadataSourceColumnTag.SQL_DATA_TYPE);
            tagList.Add(MetadataSourceColumnTag.SQL_DATETIME_SUB);
            tagList.Add(MetadataSourceColumnTag.CHAR_OCTET_LENGTH);
            tagList.Add(MetadataSourceColumnTag.ORDINAL_POSITION);
            tagList.Add(MetadataSourceColumnTag.IS_NULLABLE);

            return tagList;
        }

        /// <summary>
        /// Gets a list of source tags for the Foreign Keys source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the Foreign Keys source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetForeignKeysTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            // The four primary-key name columns come first and are then repeated for the foreign
            // key side. KEY_SEQ and the rules come after them.
            tagList.Add(MetadataSourceColumnTag.PRIMARY_KEY_CATALOG_NAME);
            tagList.Add(MetadataSourceColumnTag.PRIMARY_KEY_SCHEMA_NAME);
            tagList.Add(MetadataSourceColumnTag.PRIMARY_KEY_TABLE_NAME);
            tagList.Add(MetadataSourceColumnTag.PRIMARY_KEY_COLUMN_NAME);
            tagList.Add(MetadataSourceColumnTag.FOREIGN_KEY_CATALOG_NAME);
            tagList.Add(MetadataSourceColumnTag.FOREIGN_KEY_SCHEMA_NAME);
            tagList.Add(MetadataSourceColumnTag.FOREIGN_KEY_TABLE_NAME);
            tagList.Add(MetadataSourceColumnTag.FOREIGN_KEY_COLUMN_NAME);
            tagList.Add(MetadataSourceColumnTag.KEY_SEQ);
            tagList.Add(MetadataSourceColumnTag.FOREIGN_KEY_UPDATE_RULE);
            tagList.Add(MetadataSourceColumnTag.FOREIGN_KEY_DELETE_RULE);
            tagList.Add(MetadataSourceColumnTag.FOREIGN_KEY_NAME);
            tagList.Add(MetadataSourceColumnTag.PRIMARY_KEY_NAME);
            tagList.Add(MetadataSourceColumnTag.DEFERRABILITY);

            return tagList;
        }

        /// <summary>
        /// Gets a list of source tags for the Primary Keys source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the Primary Keys source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetPrimaryKeysTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            // These columns are the first four of GetForeignKeysTags, plus KEY_SEQ and
            // PRIMARY_KEY_NAME, in that order.
            tagList.Add(MetadataSourceColumnTag.PRIMARY_KEY_CATALOG_NAME);
            tagList.Add(MetadataSourceColumnTag.PRIMARY_KEY_SCHEMA_NAME);
            tagList.Add(MetadataSourceColumnTag.PRIMARY_KEY_TABLE_NAME);
            tagList.Add(MetadataSourceColumnTag.PRIMARY_KEY_COLUMN_NAME);
            tagList.Add(MetadataSourceColumnTag.KEY_SEQ);
            tagList.Add(MetadataSourceColumnTag.PRIMARY_KEY_NAME);

            return tagList;
        }

        /// <summary>
        /// Gets a list of source tags for the Procedure Columns source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the Procedure Columns source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetProcedureColumnsTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            // This matches GetColumnsTags except at position three, where PROCEDURE_NAME replaces
            // TABLE_NAME, and at position five, where PROCEDURE_COLUMN_TYPE is added.
            tagList.Add(MetadataSourceColumnTag.CATALOG_NAME);
            tagList.Add(MetadataSourceColumnTag.SCHEMA_NAME);
            tagList.Add(MetadataSourceColumnTag.PROCEDURE_NAME);
            tagList.Add(MetadataSourceColumnTag.COLUMN_NAME);
            tagList.Add(MetadataSourceColumnTag.PROCEDURE_COLUMN_TYPE);
            tagList.Add(MetadataSourceColumnTag.DATA_TYPE);
            tagList.Add(MetadataSourceColumnTag.DATA_TYPE_NAME);
            tagList.Add(MetadataSourceColumnTag.COLUMN_SIZE);
            tagList.Add(MetadataSourceColumnTag.BUFFER_LENGTH);
            tagList.Add(MetadataSourceColumnTag.DECIMAL_DIGITS);
            tagList.Add(MetadataSourceColumnTag.NUM_PREC_RADIX);
            tagList.Add(MetadataSourceColumnTag.NULLABLE);
            tagList.Add(MetadataSourceColumnTag.REMARKS);
            tagList.Add(MetadataSourceColumnTag.COLUMN_DEF);
            tagList.Add(MetadataSourceColumnTag.SQL_DATA_TYPE);
            tagList.Add(MetadataSourceColumnTag.SQL_DATETIME_SUB);
            tagList.Add(MetadataSourceColumnTag.CHAR_OCTET_LENGTH);
            tagList.Add(MetadataSourceColumnTag.ORDINAL_POSITION);
            tagList.Add(MetadataSourceColumnTag.IS_NULLABLE);

            return tagList;
        }

        /// <summary>
        /// Gets a list of source tags for the Procedures source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the Procedures source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetProceduresTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            // The procedure list has eight columns, and REMARKS comes before PROCEDURE_TYPE.
            tagList.Add(MetadataSourceColumnTag.CATALOG_NAME);
            tagList.Add(MetadataSourceColumnTag.SCHEMA_NAME);
            tagList.Add(MetadataSourceColumnTag.PROCEDURE_NAME);
            tagList.Add(MetadataSourceColumnTag.NUM_INPUT_PARAMS);
            tagList.Add(MetadataSourceColumnTag.NUM_OUTPUT_PARAMS);
            tagList.Add(MetadataSourceColumnTag.NUM_RESULT_SETS);
            tagList.Add(MetadataSourceColumnTag.REMARKS);
            tagList.Add(MetadataSourceColumnTag.PROCEDURE_TYPE);

            return tagList;
        }

        /// <summary>
        /// Gets a list of source tags for the SchemaOnly source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the SchemaOnly source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetSchemaOnlyTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            tagList.Add(MetadataSourceColumnTag.SCHEMA_NAME);

            return tagList;
        }

        /// <summary>
        /// Gets a list of source tags for the Special Columns source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the Special Columns source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetSpecialColumnsTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            // SCOPE comes first, and no catalog, schema or table columns are included.
            tagList.Add(MetadataSourceColumnTag.SCOPE);
            tagList.Add(MetadataSourceColumnTag.COLUMN_NAME);
            tagList.Add(MetadataSourceColumnTag.DATA_TYPE);
            tagList.Add(MetadataSourceColumnTag.DATA_TYPE_NAME);
            tagList.Add(MetadataSourceColumnTag.COLUMN_SIZE);
            tagList.Add(MetadataSourceColumnTag.BUFFER_LENGTH);
            tagList.Add(MetadataSourceColumnTag.DECIMAL_DIGITS);
            tagList.Add(MetadataSourceColumnTag.PSEUDO);

            return tagList;
        }
        
        /// <summary>
        /// Gets a list of source tags for the Statistics source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the Statistics source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetStatisticsTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            // ORDINAL_POSITION comes before COLUMN_NAME here, unlike the column lists above.
            tagList.Add(MetadataSourceColumnTag.CATALOG_NAME);
            tagList.Add(MetadataSourceColumnTag.SCHEMA_NAME);
            tagList.Add(MetadataSourceColumnTag.TABLE_NAME);
            tagList.Add(MetadataSourceColumnTag.NON_UNIQUE_INDEX);
            tagList.Add(MetadataSourceColumnTag.INDEX_QUALIFIER);
            tagList.Add(MetadataSourceColumnTag.INDEX_NAME);
            tagList.Add(MetadataSourceColumnTag.INDEX_TYPE);
            tagList.Add(MetadataSourceColumnTag.ORDINAL_POSITION);
            tagList.Add(MetadataSourceColumnTag.COLUMN_NAME);
            tagList.Add(MetadataSourceColumnTag.INDEX_SORT_SEQUENCE);
            tagList.Add(MetadataSourceColumnTag.INDEX_CARDINALITY);
            tagList.Add(MetadataSourceColumnTag.INDEX_PAGES);
            tagList.Add(MetadataSourceColumnTag.INDEX_FILTER_CONDITION);

            return tagList;
        }

        /// <summary>
        /// Gets a list of source tags for the TablePrivileges source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the TablePrivileges source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetTablePrivilegesTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            // These match GetColumnPrivilegesTags without COLUMN_NAME.
            tagList.Add(MetadataSourceColumnTag.CATALOG_NAME);
            tagList.Add(MetadataSourceColumnTag.SCHEMA_NAME);
            tagList.Add(MetadataSourceColumnTag.TABLE_NAME);
            tagList.Add(MetadataSourceColumnTag.GRANTOR);
            tagList.Add(MetadataSourceColumnTag.GRANTEE);
            tagList.Add(MetadataSourceColumnTag.PRIVILEGE);
            tagList.Add(MetadataSourceColumnTag.ISGRANTABLE);

            return tagList;
        }

        /// <summary>
        /// Gets a list of source tags for the Tables source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the Tables source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetTablesTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            tagList.Add(MetadataSourceColumnTag.CATALOG_NAME);
            tagList.Add(MetadataSourceColumnTag.SCHEMA_NAME);
            tagList.Add(MetadataSourceColumnTag.TABLE_NAME);
            tagList.Add(MetadataSourceColumnTag.TABLE_TYPE);
            tagList.Add(MetadataSourceColumnTag.REMARKS);

            return tagList;
        }

        /// <summary>
        /// Gets a list of source tags for the TableTypeOnly source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the TableTypeOnly source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetTableTypeOnlyTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            tagList.Add(MetadataSourceColumnTag.TABLE_TYPE);

            return tagList;
        }

        /// <summary>
        /// Gets a list of source tags for the TypeInfo source ID.
        /// </summary>
        /// <returns>
        /// A list of source tags for the TypeInfo source ID.
        /// </returns>
        private static IList<MetadataSourceColumnTag> GetTypeInfoTags()
        {
            List<MetadataSourceColumnTag> tagList = new List<MetadataSourceColumnTag>();

            // DATA_TYPE_NAME comes before DATA_TYPE here, the reverse of the column lists above.
            tagList.Add(MetadataSourceColumnTag.DATA_TYPE_NAME);
            tagList.Add(MetadataSourceColumnTag.DATA_TYPE);
            tagList.Add(MetadataSourceColumnTag.COLUMN_SIZE);
            tagList.Add(MetadataSourceColumnTag.LITERAL_PREFIX);
            tagList.Add(MetadataSourceColumnTag.LITERAL_SUFFIX);
            tagList.Add(MetadataSourceColumnTag.CREATE_PARAM);
            tagList.Add(MetadataSourceColumnTag.NULLABLE);
            tagList.Add(MetadataSourceColumnTag.CASE_SENSITIVE);
            tagList.Add(MetadataSourceColumnTag.SEARCHABLE);
            tagList.Add(MetadataSourceColumnTag.UNSIGNED_ATTRIBUTE);
            tagList.Add(MetadataSourceColumnTag.FIXED_PREC_SCALE);
            tagList.Add(MetadataSourceColumnTag.AUTO_UNIQUE);
            tagList.Add(MetadataSourceColumnTag.LOCAL_TYPE_NAME);
            tagList.Add(MetadataSourceColumnTag.MINIMUM_SCALE);
            tagList.Add(MetadataSourceColumnTag.MAXIMUM_SCALE);
            tagList.Add(MetadataSourceColumnTag.SQL_DATA_TYPE);
            tagList.Add(MetadataSourceColumnTag.SQL_DATETIME_SUB);
            tagList.Add(MetadataSourceColumnTag.NUM_PREC_RADIX);
            tagList.Add(MetadataSourceColumnTag.INTERVAL_PRECISION);

            return tagList;
        }

        #endregion
    }
}
