/*
 * Validates class maps before statements are built and works out which columns an insert or update
 * writes, grouped by table through WritableColumns. BasicCheck is the common precondition;
 * CheckFKMappings builds on it and must pass before GetFKUpdateAndWhere, which indexes the
 * relationship's single table and reads one of its keys. GetInsertableColumns, GetUpdatableColumns
 * and GetUpdatableColumnsOfFK differ only in whether instance ID and key columns come before the
 * property columns. The remaining helpers turn a comparison enum into SQL text and strip quotes
 * from literal values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Bentley.EC.DBStructure;

namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>Constants shared by the statement builders.</summary>
    public static class SQLBuilderConstants
        {
        /// <summary>Primary key generator name meaning the database fills the key (identity column).</summary>
        public const string PKIsGeneratedByDatabase = "Database";
        }

    /// <summary>Tells which database types hold text.</summary>
    public static class DbTypeClassesHelper
        {
        /// <summary>
        /// True for the five text-holding types: String, AnsiString, their fixed-length forms, and
        /// Xml.
        /// </summary>
        public static bool IsString(DbType type)
            {
            return type == DbType.String || type == DbType.AnsiString || type == DbType.StringFixedLength
                || type == DbType.AnsiStringFixedLength || type == DbType.Xml;
            }
        }

    /// <summary>A list of values, e.g. the right side of IN.</summary>
    public class ValuesListToken : Token
        {
        public ValuesListToken(List<object> values) : base(values) { }
        }

    /// <summary>Checks of class maps and the column sets that statements write.</summary>
    [CLSCompliant(false)]
    public static class SQLBuilderHelper
        {
        /// <summary>
        /// Formats with the invariant culture, so numbers in messages read the same whatever the
        /// thread culture.
        /// </summary>
        private static string F(string format, params object[] args) { return string.Format(CultureInfo.InvariantCulture, format, args); }

        /// <summary>The class map must exist, have tables and, unless it is a relationship, instance ID columns.</summary>
        public static void BasicCheck(ECClassMap classMap)
            {
            if (null == classMap)
                throw new SQLStatementBuilderException(LocalizedStrings.ECClassMappingObjectThatIsNeededToBuildSQLStatementsIsNULL);
            if (classMap.Tables.Count == 0)
                throw new SQLStatementBuilderException(F(LocalizedStrings.NoTablesDefinedToStore0SMapping, classMap.ECClassName));
            // Empty is also true when every listed column is null or empty, so such a list fails
            // here too, except for relationship maps.
            if (classMap.InstanceIDColumns.Empty && !(classMap is ECRelationshipMap))
                throw new SQLStatementBuilderException(F(LocalizedStrings.InstanceIDIsNotDefinedInTheMappingOfClass0ThisIsAllowedOnlyForRelationshipsMappings, classMap.ECClassName));
            }

        /// <summary>
        /// Selecting needs nothing beyond the basic check.
        /// </summary>
        public static void CheckAbilityToSelect(ECClassMap classMap)
            {
            BasicCheck(classMap);
            }

        /// <summary>An FK-stored relationship is written through the relationship statements only.</summary>
        public static void EnsureNotAnFKStoredRelationship(ECClassMap classMap)
            {
            ECRelationshipMap relMap = classMap as ECRelationshipMap;
            // Plain class maps and separate-table relationships pass without error.
            if (null != relMap && relMap.IsFKRelationship)
                throw new SQLStatementBuilderException(relMap.ECClassName + ": " + LocalizedStrings.IsARelationshipThatIsStoredWelvaLixForeignKeyPleaseUseGetRelationshipStatementsFunctionsAndProvideValidSourceAndTargetClassMappings);
            }

        /// <summary>An FK relationship needs valid source and target maps, exactly one key and one table.</summary>
        public static void CheckFKMappings(ECClassMap sourceMap, ECClassMap targetMap, ECRelationshipMap relationshipMap)
            {
            // The relationship map is checked first, so a null relationship map raises the generic
            // null-map message.
            BasicCheck(relationshipMap);
            string name = relationshipMap.ECClassName;
            if (null == sourceMap)
                throw new SQLStatementBuilderException(F(LocalizedStrings.ForBuildingAnINSERTUPDATEStatementOfARelationship0ThatIsStoredWelvaLixForeignKeyASourceClassMappingShouldBeProvided, name));
            if (null == targetMap)
                throw new SQLStatementBuilderException(F(LocalizedStrings.ForBuildingAnINSERTUPDATEStatementOfARelationship0ThatIsStoredWelvaLixForeignKeyATargetClassMappingShouldBeProvided, name));
            // The inner failure's message is wrapped with the relationship's name, so the caller
            // sees which side was wrong.
            try { BasicCheck(sourceMap); }
            catch (SQLStatementBuilderException e)
                { throw new SQLStatementBuilderException(F(LocalizedStrings.ForBuildingAnINSERTUPDATEStatementOfARelationship0ThatIsStoredWelvaLixForeignKeyAnIncorrectSourceClassMappingHasBeenProvided1, name, e.Message)); }
            try { BasicCheck(targetMap); }
            catch (SQLStatementBuilderException e)
                { throw new SQLStatementBuilderException(F(LocalizedStrings.ForBuildingAnINSERTUPDATEStatementOfARelationship0ThatIsStoredWelvaLixForeignKeyAnIncorrectTargetClassMappingHasBeenProvided1, name, e.Message)); }
            // Only the case of both keys empty is rejected; if both are set, GetFKUpdateAndWhere
            // takes SourceKey.
            if (relationshipMap.SourceKey.Empty && relationshipMap.TargetKey.Empty)
                throw new SQLStatementBuilderException(F(LocalizedStrings.ForeignKeyStoredRelationship0HasBothSourceKeyAndTargetKeyEmptyShouldHaveOnlyOne, name));
            // GetFKUpdateAndWhere reads Tables[0] as the FK table, so exactly one table is
            // required.
            if (relationshipMap.Tables.Count != 1)
                throw new SQLStatementBuilderException(F(LocalizedStrings.Relationship0IsStoredAsForeignKeySoItsMappingMustContainOnlyOneTableNot1, name, relationshipMap.Tables.Count));
            }

        /// <summary>
        /// The non-empty key holds the foreign key columns, set to the ID of the class on the empty side.
        /// The where clause picks the row of the class on the other side by its ID columns in the relationship table.
        /// </summary>
        public static void GetFKUpdateAndWhere(ECRelationshipMap relationshipMap, CommitOperationType action,
            ECClassMap sourceMap, ECClassMap targetMap, out ListOfColumns updateableColumns, out TokenSequence fkWhere)
            {
            // An empty source key means the foreign key lives on the target side: the target key
            // columns are written and the target row is located.
            bool keyInTarget = relationshipMap.SourceKey.Empty;
            // A new list is built from the key, so changes to the returned list leave the map's
            // key as it is.
            updateableColumns = new ListOfColumns(keyInTarget ? relationshipMap.TargetKey : relationshipMap.SourceKey);
            ECClassMap rowMap = keyInTarget ? targetMap : sourceMap;
            string table = relationshipMap.Tables[0];
            fkWhere = new TokenSequence();
            // Only ID columns in the relationship's table take part, compared case-insensitively;
            // if none match, fkWhere stays empty.
            foreach (TableColumn c in rowMap.InstanceIDColumns)
                {
                if (!string.Equals(c.TableName, table, StringComparison.OrdinalIgnoreCase)) continue;
                // AND goes only between terms. For ID columns A and B the result is A = value of A
                // AND B = value of B.
                if (fkWhere.Length > 0) fkWhere.AppendLogicalOperator("AND");
                fkWhere.AppendColumnToken(c);
                fkWhere.AppendRelationalOperator(ValueComparisonOperation.EqualTo);
                fkWhere.AppendColumnValueReference(c);
                }
            }

        /// <summary>Instance ID columns not filled by the database, relationship keys and mapped property columns.</summary>
        public static WritableColumns GetInsertableColumns(ECClassMap classMap)
            {
            WritableColumns wcs = new WritableColumns();
            foreach (TableColumn c in classMap.InstanceIDColumns)
                {
                string generator;
                // PrimaryKeyGenerators is keyed by table name, case-insensitively; a column is
                // left out only when its table's generator is "Database".
                if (classMap.InsertStatement.PrimaryKeyGenerators.TryGetValue(c.TableName, out generator) && generator == SQLBuilderConstants.PKIsGeneratedByDatabase)
                    continue;
                // Every other ID column must be supplied by the caller; the description names that
                // source in messages.
                wcs.AddColumn(c, LocalizedStrings.GeneratedByAnUpperLayerPlugin);
                }
            // These are added after the ID columns. WritableColumns ignores a repeated column, so
            // a column already added as an ID keeps the ID description.
            AddKeysAndProperties(classMap, wcs);
            return wcs;
            }

        /// <summary>Relationship keys and mapped property columns; the instance ID is never updated.</summary>
        public static WritableColumns GetUpdatableColumns(ECClassMap classMap)
            {
            // Instance ID columns are not added here; only keys and properties are.
            WritableColumns wcs = new WritableColumns();
            AddKeysAndProperties(classMap, wcs);
            return wcs;
            }

        /// <summary>The FK relationship's own mapped property columns.</summary>
        public static WritableColumns GetUpdatableColumnsOfFK(ECRelationshipMap relationshipMap)
            {
            // Only the relationship's own properties; the FK key columns come from
            // GetFKUpdateAndWhere.
            WritableColumns wcs = new WritableColumns();
            AddProperties(relationshipMap, wcs);
            return wcs;
            }

        private static void AddKeysAndProperties(ECClassMap classMap, WritableColumns wcs)
            {
            ECRelationshipMap relMap = classMap as ECRelationshipMap;
            if (null != relMap)
                {
                // The source key is added before the target key, which fixes the column order
                // within each table group.
                wcs.AddListOfColumns(relMap.SourceKey, LocalizedStrings.IDOfTheSourceClass);
                wcs.AddListOfColumns(relMap.TargetKey, LocalizedStrings.IDOfTheTargetClass);
                }
            AddProperties(classMap, wcs);
            }

        /// <summary>Adds the columns of mapped properties; one column may not map two properties.</summary>
        private static void AddProperties(ECClassMap classMap, WritableColumns wcs)
            {
            // The owner map is local to this call, so conflicts are checked only among properties.
            // A property column equal to an earlier key column raises no error; WritableColumns
            // drops it instead.
            Dictionary<TableColumn, string> owners = new Dictionary<TableColumn, string>();
            foreach (ECPropertyMap pm in classMap.PropertyMaps)
                {
                // Unmapped properties are skipped, so their columns never count as conflicts.
                if (pm.State != States.Mapped) continue;
                foreach (TableColumn c in pm.Columns)
                    {
                    string owner;
                    // This also throws when one property lists the same column twice, since the
                    // owner is then the property itself.
                    if (owners.TryGetValue(c, out owner))
                        throw new SQLStatementBuilderException(F(LocalizedStrings.Column0IsUsedToMapBoth1And2InTheMappingOfClass3, c.FullName, owner, pm.ECPropertyName, classMap.ECClassName));
                    owners.Add(c, pm.ECPropertyName);
                    wcs.AddColumn(c, pm.ECPropertyName);
                    }
                }
            }

        public static string ComparisonOperationToSQL(ValueComparisonOperation operation)
            {
            switch (operation)
                {
                case ValueComparisonOperation.EqualTo: return "=";
                case ValueComparisonOperation.NotEqualTo: return "<>";
                case ValueComparisonOperation.LessThan: return "<";
                case ValueComparisonOperation.LessThanOrEqualTo: return "<=";
                case ValueComparisonOperation.GreaterThan: return ">";
                case ValueComparisonOperation.GreaterThanOrEqualTo: return ">=";
                case ValueComparisonOperation.Like: return "LIKE";
                case ValueComparisonOperation.In: return "IN";
                case ValueComparisonOperation.NotIn: return "NOT IN";
                case ValueComparisonOperation.IsNull: return "IS NULL";
                case ValueComparisonOperation.IsNotNull: return "IS NOT NULL";
                // Reached by any value outside the listed members, for example one cast from an
                // int.
                default: throw new SQLStatementBuilderException(F(LocalizedStrings.UnsupportedValueComparisonOperation0, operation));
                }
            }

        /// <summary>A string in single quotes loses them, and doubled quotes inside become single; other values stay.</summary>
        public static object UnQuoteIfNeeded(object value)
            {
            string s = value as string;
            // A value needs at least two characters: "'" alone is returned unchanged, "''" becomes
            // an empty string, and 'it''s' becomes it's.
            if (s != null && s.Length >= 2 && s[0] == '\'' && s[s.Length - 1] == '\'')
                return s.Substring(1, s.Length - 2).Replace("''", "'");
            return value;
            }
        }
    }
