/*
 * Turns the positional filter values of a metadata request into two outputs: a list of IFilter
 * objects and a dictionary of restriction strings keyed by column tag. CreateFilters picks a
 * per-source builder from the MetadataSourceID. Each builder reads filterValues at fixed positions
 * and, depending on filterAsIdentifier, wraps each value either as an identifier filter using the
 * quote character or as an exact-string or pattern filter using the escape character. Every filter
 * except the table-type list filter is paired with an AddRestriction call, which records the
 * value's text only when it is non-null and, for pattern filters, only when the filter reports no
 * pattern.
 */
using System.Collections.Generic;
using Renbevia.DotNetDSI.DataEngine.Filters;
using Renbevia.DotNetDSI.Properties;

namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    /// Stateless helper: everything it builds lives in the collections handed back through
    /// CreateFilters, so concurrent calls share nothing.
    /// </summary>
    internal static class DSIMetadataFilterFactory
    {
        /// <summary>
        /// filterValues must hold at least as many entries as the chosen builder reads, for example
        /// four for Columns or six for ForeignKeys; a shorter list fails on the first out-of-range
        /// index. Null entries are accepted and still produce a filter, but no restriction.
        /// </summary>
        public static void CreateFilters(
            MetadataSourceID metadataSourceID,
            IList<object> filterValues,
            string escapeChar,
            string identifierQuoteChar,
            bool filterAsIdentifier,
            out IList<IFilter> filters,
            out IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            // Both outputs are created here on every call, before the switch, so CatalogOnly,
            // SchemaOnly and TableTypeOnly still return empty but non-null collections.
            filters = new List<IFilter>();
            restrictions = new Dictionary<MetadataSourceColumnTag, string>();

            // The builders below only fill the two fresh collections and never read back what an
            // earlier builder added, so exactly one builder runs per call.
            switch (metadataSourceID)
            {
                case MetadataSourceID.CatalogSchemaOnly:
                    CreateCatalogSchemaOnlyFilters(
                        filterValues, escapeChar, identifierQuoteChar, filterAsIdentifier, filters, restrictions);
                    break;
                case MetadataSourceID.ColumnPrivileges:
                    CreateColumnPrivilegesFilters(
                        filterValues, escapeChar, identifierQuoteChar, filterAsIdentifier, filters, restrictions);
                    break;
                case MetadataSourceID.Columns:
                    CreateColumnsFilters(
                        filterValues, escapeChar, identifierQuoteChar, filterAsIdentifier, filters, restrictions);
                    break;
                case MetadataSourceID.ForeignKeys:
                    CreateForeignKeysFilters(
                        filterValues, escapeChar, identifierQuoteChar, filterAsIdentifier, filters, restrictions);
                    break;
                case MetadataSourceID.PrimaryKeys:
                    CreatePrimaryKeysFilters(
                        filterValues, escapeChar, identifierQuoteChar, filterAsIdentifier, filters, restrictions);
                    break;
                case MetadataSourceID.ProcedureColumns:
                    CreateProcedureColumnsFilters(
                        filterValues, escapeChar, identifierQuoteChar, filterAsIdentifier, filters, restrictions);
                    break;
                case MetadataSourceID.Procedures:
                    CreateProceduresFilters(
                        filterValues, escapeChar, identifierQuoteChar, filterAsIdentifier, filters, restrictions);
                    break;
                case MetadataSourceID.SpecialColumns:
                    CreateSpecialColumnsFilters(
                        filterValues, escapeChar, identifierQuoteChar, filterAsIdentifier, filters, restrictions);
                    break;
                case MetadataSourceID.Statistics:
                    CreateStatisticsFilters(
                        filterValues, escapeChar, identifierQuoteChar, filterAsIdentifier, filters, restrictions);
                    break;
                case MetadataSourceID.TablePrivileges:
                    CreateTablePrivilegesFilters(
                        filterValues, escapeChar, identifierQuoteChar, filterAsIdentifier, filters, restrictions);
                    break;
                case MetadataSourceID.Tables:
                    CreateTablesFilters(
                        filterValues, escapeChar, identifierQuoteChar, filterAsIdentifier, filters, restrictions);
                    break;
                case MetadataSourceID.TypeInfo:
                    // TypeInfo takes no escape or quote character because its single value is a
                    // numeric data type, not a name.
                    CreateTypeInfoFilters(filterValues, filters, restrictions);
                    break;

                // These sources return their rows unfiltered, so filterValues is not read at all
                // and may even be empty.
                case MetadataSourceID.CatalogOnly:
                case MetadataSourceID.SchemaOnly:
                case MetadataSourceID.TableTypeOnly:
                    // No filters here
                    break;
                // Any MetadataSourceID not listed above is rejected with an exception instead of
                // silently returning empty filters.
                default:
                    throw ExceptionBuilder.CreateException(Resources.INVALID_METADATA_ID);
            }
        }

        /// <summary>
        /// Reads positions 0 and 1 as catalog and schema. In the non-identifier branch both are
        /// pattern filters, so a restriction is recorded only for a value the pattern filter
        /// reports as having no pattern.
        /// </summary>
        private static void CreateCatalogSchemaOnlyFilters(
            IList<object> filterValues,
            string escapeChar,
            string identifierQuoteChar,
            bool filterAsIdentifier,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            // filterAsIdentifier switches every name in this source between identifier matching
            // with the quote character and string or pattern matching with the escape character;
            // the two modes are never mixed within one call.
            if (!filterAsIdentifier)
            {
                CreatePatternFilter(
                    MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], escapeChar, filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], escapeChar, filters, restrictions);
            }
            else
            {
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], identifierQuoteChar, filters, restrictions);
            }
        }

        /// <summary>
        /// Reads four positions: catalog, schema and table at 0 to 2, then column at 3. Only the
        /// column name is pattern-matched in the non-identifier branch.
        /// </summary>
        private static void CreateColumnPrivilegesFilters(
            IList<object> filterValues,
            string escapeChar,
            string identifierQuoteChar,
            bool filterAsIdentifier,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            if (!filterAsIdentifier)
            {
                // Exact-string filters always record a restriction when their value is non-null,
                // because no pattern can widen the match.
                CreateStringFilter(MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], filters, restrictions);
                CreateStringFilter(MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], filters, restrictions);
                CreateStringFilter(MetadataSourceColumnTag.TABLE_NAME, filterValues[2], filters, restrictions);
                // Column name is the only pattern position here, so its restriction is dropped
                // whenever its value is reported as a pattern, while catalog, schema and table
                // restrictions are still recorded.
                CreatePatternFilter(
                    MetadataSourceColumnTag.COLUMN_NAME, filterValues[3], escapeChar, filters, restrictions);

            }
            else
            {
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.TABLE_NAME, filterValues[2], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.COLUMN_NAME, filterValues[3], identifierQuoteChar, filters, restrictions);
            }
        }

        /// <summary>
        /// Reads catalog, schema, table and column at positions 0 to 3.
        /// </summary>
        private static void CreateColumnsFilters(
            IList<object> filterValues,
            string escapeChar,
            string identifierQuoteChar,
            bool filterAsIdentifier,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            if (!filterAsIdentifier)
            {
                // The catalog is matched exactly while schema, table and column accept patterns,
                // so for catalog, schema, table and column values such as "C", null, "T" and a
                // pattern, the restrictions hold CATALOG_NAME and TABLE_NAME only.
                CreateStringFilter(MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], escapeChar, filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.TABLE_NAME, filterValues[2], escapeChar, filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.COLUMN_NAME, filterValues[3], escapeChar, filters, restrictions);

            }
            else
            {
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.TABLE_NAME, filterValues[2], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.COLUMN_NAME, filterValues[3], identifierQuoteChar, filters, restrictions);
            }
        }

        /// <summary>
        /// Reads six positions: the primary-key catalog, schema and table at 0 to 2, then the
        /// foreign-key catalog, schema and table at 3 to 5. None of them is pattern-matched.
        /// </summary>
        private static void CreateForeignKeysFilters(
            IList<object> filterValues,
            string escapeChar,
            string identifierQuoteChar,
            bool filterAsIdentifier,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            // Every foreign-key position uses its own column tag. restrictions.Add throws on a
            // duplicate key, so giving two positions the same tag would fail as soon as both
            // values are non-null.
            if (!filterAsIdentifier)
            {
                CreateStringFilter(
                    MetadataSourceColumnTag.PRIMARY_KEY_CATALOG_NAME, filterValues[0], filters, restrictions);
                CreateStringFilter(
                    MetadataSourceColumnTag.PRIMARY_KEY_SCHEMA_NAME, filterValues[1], filters, restrictions);
                CreateStringFilter(
                    MetadataSourceColumnTag.PRIMARY_KEY_TABLE_NAME, filterValues[2], filters, restrictions);
                CreateStringFilter(
                    MetadataSourceColumnTag.FOREIGN_KEY_CATALOG_NAME, filterValues[3], filters, restrictions);
                CreateStringFilter(
                    MetadataSourceColumnTag.FOREIGN_KEY_SCHEMA_NAME, filterValues[4], filters, restrictions);
                // This branch tags position 5 as FOREIGN_KEY_TABLE_NAME, as the identifier branch
                // below does for the same position.
                CreateStringFilter(
                    MetadataSourceColumnTag.FOREIGN_KEY_TABLE_NAME, filterValues[5], filters, restrictions);

            }
            else
            {
                // Identifier filters receive the quote character so each filter can deal with
                // quoted names itself; this method only passes the character through.
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.PRIMARY_KEY_CATALOG_NAME, filterValues[0], identifierQuoteChar,
                    filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.PRIMARY_KEY_SCHEMA_NAME, filterValues[1], identifierQuoteChar,
                    filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.PRIMARY_KEY_TABLE_NAME, filterValues[2], identifierQuoteChar,
                    filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.FOREIGN_KEY_CATALOG_NAME, filterValues[3], identifierQuoteChar,
                    filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.FOREIGN_KEY_SCHEMA_NAME, filterValues[4], identifierQuoteChar,
                    filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.FOREIGN_KEY_TABLE_NAME, filterValues[5], identifierQuoteChar,
                    filters, restrictions);
            }
        }

        /// <summary>
        /// Reads the three primary-key positions, catalog, schema and table, tagged with the
        /// PRIMARY_KEY_* column tags rather than the plain CATALOG_NAME and related tags.
        /// </summary>
        private static void CreatePrimaryKeysFilters(
            IList<object> filterValues,
            string escapeChar,
            string identifierQuoteChar,
            bool filterAsIdentifier,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            if (!filterAsIdentifier)
            {
                CreateStringFilter(
                    MetadataSourceColumnTag.PRIMARY_KEY_CATALOG_NAME, filterValues[0], filters, restrictions);
                CreateStringFilter(
                    MetadataSourceColumnTag.PRIMARY_KEY_SCHEMA_NAME, filterValues[1], filters, restrictions);
                CreateStringFilter(
                    MetadataSourceColumnTag.PRIMARY_KEY_TABLE_NAME, filterValues[2], filters, restrictions);
            }
            else
            {
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.PRIMARY_KEY_CATALOG_NAME, filterValues[0], identifierQuoteChar,
                    filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.PRIMARY_KEY_SCHEMA_NAME, filterValues[1], identifierQuoteChar,
                    filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.PRIMARY_KEY_TABLE_NAME, filterValues[2], identifierQuoteChar,
                    filters, restrictions);
            }
        }

        /// <summary>
        /// Reads catalog, schema, procedure and column at positions 0 to 3. In the non-identifier
        /// branch the catalog is exact and the other three accept patterns.
        /// </summary>
        private static void CreateProcedureColumnsFilters(
            IList<object> filterValues,
            string escapeChar,
            string identifierQuoteChar,
            bool filterAsIdentifier,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            if (!filterAsIdentifier)
            {
                CreateStringFilter(MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], escapeChar, filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.PROCEDURE_NAME, filterValues[2], escapeChar, filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.COLUMN_NAME, filterValues[3], escapeChar, filters, restrictions);

            }
            else
            {
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.PROCEDURE_NAME, filterValues[2], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.COLUMN_NAME, filterValues[3], identifierQuoteChar, filters, restrictions);
            }
        }

        /// <summary>
        /// Same layout as the procedure-columns builder without the column position: catalog at 0,
        /// schema at 1 and procedure at 2.
        /// </summary>
        private static void CreateProceduresFilters(
            IList<object> filterValues,
            string escapeChar,
            string identifierQuoteChar,
            bool filterAsIdentifier,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            if (!filterAsIdentifier)
            {
                CreateStringFilter(MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], escapeChar, filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.PROCEDURE_NAME, filterValues[2], escapeChar, filters, restrictions);
            }
            else
            {
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.PROCEDURE_NAME, filterValues[2], identifierQuoteChar, filters, restrictions);
            }
        }

        /// <summary>
        /// Reads catalog, schema and table at 0 to 2 as exact names or identifiers, plus a scope
        /// value at position 3 that is handled the same way in both modes.
        /// </summary>
        private static void CreateSpecialColumnsFilters(
            IList<object> filterValues,
            string escapeChar,
            string identifierQuoteChar,
            bool filterAsIdentifier,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            if (!filterAsIdentifier)
            {
                CreateStringFilter(MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], filters, restrictions);
                CreateStringFilter(MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], filters, restrictions);
                CreateStringFilter(MetadataSourceColumnTag.TABLE_NAME, filterValues[2], filters, restrictions);

            }
            else
            {
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.TABLE_NAME, filterValues[2], identifierQuoteChar, filters, restrictions);
            }

            // The scope is added after the name filters and outside the if/else, so it is always
            // filtered as a plain object, whatever filterAsIdentifier says.
            filters.Add(new ObjectFilter(MetadataSourceColumnTag.SCOPE, filterValues[3]));
            // A non-null scope is recorded through its ToString text, like any other object
            // restriction.
            AddRestriction(filterValues[3], MetadataSourceColumnTag.SCOPE, restrictions);

        }

        /// <summary>
        /// Reads catalog, schema and table at 0 to 2. Unlike the Tables builder, none of the names
        /// accepts a pattern in the non-identifier branch.
        /// </summary>
        private static void CreateStatisticsFilters(
            IList<object> filterValues,
            string escapeChar,
            string identifierQuoteChar,
            bool filterAsIdentifier,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            if (!filterAsIdentifier)
            {
                CreateStringFilter(MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], filters, restrictions);
                CreateStringFilter(MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], filters, restrictions);
                CreateStringFilter(MetadataSourceColumnTag.TABLE_NAME, filterValues[2], filters, restrictions);

            }
            else
            {
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.TABLE_NAME, filterValues[2], identifierQuoteChar, filters, restrictions);
            }
        }

        /// <summary>
        /// Reads catalog at 0 as an exact name and schema and table at 1 and 2 as patterns when not
        /// in identifier mode.
        /// </summary>
        private static void CreateTablePrivilegesFilters(
            IList<object> filterValues,
            string escapeChar,
            string identifierQuoteChar,
            bool filterAsIdentifier,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            if (!filterAsIdentifier)
            {
                CreateStringFilter(MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], escapeChar, filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.TABLE_NAME, filterValues[2], escapeChar, filters, restrictions);

            }
            else
            {
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.TABLE_NAME, filterValues[2], identifierQuoteChar, filters, restrictions);
            }
        }

        /// <summary>
        /// The only builder in which the catalog position is also pattern-matched. Position 3 holds
        /// the table-type value, which is handled after the name filters.
        /// </summary>
        private static void CreateTablesFilters(
            IList<object> filterValues,
            string escapeChar,
            string identifierQuoteChar,
            bool filterAsIdentifier,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            if (!filterAsIdentifier)
            {
                // With three pattern positions, any of catalog, schema and table can end up
                // missing from the restrictions when its value is a pattern, while its filter is
                // still added.
                CreatePatternFilter(
                    MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], escapeChar, filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], escapeChar, filters, restrictions);
                CreatePatternFilter(
                    MetadataSourceColumnTag.TABLE_NAME, filterValues[2], escapeChar, filters, restrictions);
            }
            else
            {
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.CATALOG_NAME, filterValues[0], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.SCHEMA_NAME, filterValues[1], identifierQuoteChar, filters, restrictions);
                CreateIdentifierFilter(
                    MetadataSourceColumnTag.TABLE_NAME, filterValues[2], identifierQuoteChar, filters, restrictions);
            }

            // The table-type value at position 3 gets a list filter in both modes but no
            // restriction entry, so it narrows the filter list only and never appears in the
            // restrictions dictionary.
            filters.Add(new StringListFilter(MetadataSourceColumnTag.TABLE_TYPE, filterValues[3]));
        }

        /// <summary>
        /// Reads only position 0, the data type. No filter or restriction is produced when that
        /// value is null or zero.
        /// </summary>
        private static void CreateTypeInfoFilters(
            IList<object> filterValues,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            // The null test comes first so the unboxing cast is skipped for null. A non-null value
            // must be a boxed short, because unboxing any other type throws. For example a boxed 0
            // adds nothing, while a boxed 5 adds a DATA_TYPE filter and the restriction "5".
            if (filterValues[0] != null && (short)filterValues[0] != 0)
            {
                filters.Add(new ObjectFilter(MetadataSourceColumnTag.DATA_TYPE, filterValues[0]));
                AddRestriction(filterValues[0], MetadataSourceColumnTag.DATA_TYPE, restrictions);
            }
        }

        /// <summary>
        /// Adds the identifier filter and then its restriction. Both use the same column tag, which
        /// keeps the filter list and the restrictions aligned by tag.
        /// </summary>
        private static void CreateIdentifierFilter(
            MetadataSourceColumnTag column,
            object value,
            string identifierQuoteChar,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            filters.Add(new IdentifierFilter(column, value, identifierQuoteChar));
            // The restriction stores the raw value's text as given, not any unquoted form the
            // identifier filter might use.
            AddRestriction(value, column, restrictions);
        }

        /// <summary>
        /// Exact-match counterpart of CreateIdentifierFilter without a quote character; the
        /// restriction rule is the same non-null test.
        /// </summary>
        private static void CreateStringFilter(
            MetadataSourceColumnTag column,
            object value,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            filters.Add(new StringFilter(column, value));
            AddRestriction(value, column, restrictions);
        }

        /// <summary>
        /// The filter must be built before its restriction is considered, because the restriction
        /// decision reads the filter's HasPatternFilter result.
        /// </summary>
        private static void CreatePatternFilter(
            MetadataSourceColumnTag column,
            object value,
            string escapeChar,
            IList<IFilter> filters,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            // The escape character goes to the pattern filter, which decides what in the value
            // counts as a pattern; this class only consumes that decision.
            var filter = new StringPatternFilter(column, value, escapeChar);
            filters.Add(filter);
            // Calls the overload that takes the filter, not the plain-object one, so a pattern
            // value is kept out of the restrictions while the filter still applies it.
            AddRestriction(filter, value, column, restrictions);
        }

        /// <summary>
        /// Overload for pattern filters: it needs both the filter and the value, because the value
        /// alone does not say whether it is a pattern.
        /// </summary>
        private static void AddRestriction(
            StringPatternFilter filter,
            object value,
            MetadataSourceColumnTag columnTag,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            // Both conditions must hold. A null value adds nothing, and a value reported as a
            // pattern adds nothing, so the dictionary only ever holds names meant to match
            // exactly.
            if (value != null && !filter.HasPatternFilter)
            {
                // Dictionary.Add throws on a tag that is already present, so each builder must use
                // a given tag at most once per call.
                restrictions.Add(columnTag, value.ToString());
            }
        }

        /// <summary>
        /// General overload for exact, identifier and object filters. It records any non-null
        /// value, whatever its type, through ToString.
        /// </summary>
        private static void AddRestriction(
            object value,
            MetadataSourceColumnTag columnTag,
            IDictionary<MetadataSourceColumnTag, string> restrictions)
        {
            // A null value means the position was not given, so it is left out of the
            // restrictions; the matching filter has already been added by the caller.
            if (value != null)
            {
                restrictions.Add(columnTag, value.ToString());
            }
        }
    }
}
