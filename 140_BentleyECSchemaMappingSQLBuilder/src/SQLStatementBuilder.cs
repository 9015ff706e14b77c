using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using Bentley.ECObjects.Schema;
using Bentley.EC.DBStructure;
using Bentley.EC.SchemaMapping;


namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>
    /// Class that possess API to gets SQL statements built from ECClass to DB mapping.
    /// </summary>
 [System.CLSCompliant(false)]
 public class SQLStatementBuilder
        {
        #region Variable Declaration
        internal const string _sqlAs = "AS";
        /// <summary>
        /// Cache that stores column names per ECClassMap.
        /// </summary>
        private Dictionary<ECClassMap, ListOfColumns> _classMapStdColumns = new Dictionary<ECClassMap, ListOfColumns>();

        /// <summary>
        /// Cache that stores row data columns per ECClassMap.
        /// </summary>
        private Dictionary<ECClassMap, ListOfColumns> _classMapExColumns = new Dictionary<ECClassMap, ListOfColumns>();

        /// <summary>
        /// The current class map.
        /// </summary>
        private ECClassMap m_classMap;

        /// <summary>
        /// source map set for Foreign Key relationship.
        /// </summary>
        private ECClassMap m_sourceMap;

        /// <summary>
        /// Target map set for Foreign Key relationship.
        /// </summary>
        private ECClassMap m_targetMap;

        /// <summary>
        /// The database structure that we using map to.
        /// </summary>
        private DatabaseCollection m_databases;

        /// <summary>
        /// object that converts sql nodes to sql statements.
        /// </summary>
        private TokenSequenceConverter m_tokenSequenceConverter;

        /// <summary>
        /// Gets and/or sets additional where clauses for current statements.
        /// </summary>
        private AdditionalWhereClause m_additionalWhereClause;

        /// <summary>
        /// Gets and/or sets delegate to get additional columns for current statements.
        /// </summary>
        private AdditionalColumns m_additionalColumns;

        /// <summary>
        /// Disable cache flag is used only to debug sql builder, may be removed if something happens.
        /// </summary>
        private bool _disableCache;
        #endregion

        /// <summary>
        /// Constructor for the builder instance:
        /// builder is permanent and can be reused.
        /// </summary>
        /// <param name="databases">Database definitions to be used in build operations</param>
        /// <param name="dbOptions">DB Options to be used in build operations</param>
        public SQLStatementBuilder(DatabaseCollection databases, DBOptions dbOptions)
            {
            // The builder keeps no per-call state besides m_classMap, the FK source and target
            // maps, and the column caches. It can be reused, but only from one caller at a time.
            m_databases = databases;
            // The converter gets the same databases, so table lookups here and its own resolution
            // use one structure.
            m_tokenSequenceConverter = new TokenSequenceConverter(databases, dbOptions);
            }

        #region Properties
        /// <summary>
        /// Gets and/or sets delegate, that is used to modify a table name prior to making a SQL statement.
        /// </summary>
        public SubstituteTableName SubstituteTableNameDelegate
            {
            set
                {
                m_tokenSequenceConverter.SubstituteTableNameDelegate = value;
                }
            }

        /// <summary>
        /// Gets and/or sets delegate, that is used to modify TokenSequence prior to making a SQL statement.
        /// </summary>
        public ModifyTokenSequence ModifyTokenSequenceDelegate
            {
            set
                {
                m_tokenSequenceConverter.ModifyTokenSequenceDelegate = value;
                }
            }
        
        /// <summary>
        /// Gets and/or sets delegate to pack additional where clauses for current statements.
        /// </summary>
        public AdditionalWhereClause AdditionalWhereClauseDelegate
            {
            set
                {
                m_additionalWhereClause = value;
                }
            }

        /// <summary>
        /// Gets and/or sets delegate to get additional columns for current statements.
        /// </summary>
        public AdditionalColumns AdditionalColumnsDelegate
            {
            set
                {
                m_additionalColumns = value;
                }
            }
        /// <summary>
        /// Gets and/or sets flag to format statements.
        /// </summary>
        public bool FormatStatements
            {
            get
                {
                // The converter is created in the only constructor, so this check fails only if
                // that field is later set to null.
                if (null == m_tokenSequenceConverter)
                    throw new SQLStatementBuilderException("Token Sequence Converter is not initialized.");
                return m_tokenSequenceConverter.FormatStatements;    
                }

            set
                {
                if (null == m_tokenSequenceConverter)
                    throw new SQLStatementBuilderException("Token Sequence Converter is not initialized.");
                m_tokenSequenceConverter.FormatStatements = value;
                }
            }

        /// <summary>
        /// Gets and/or sets flag to disable statement caching.
        /// </summary>        
        public bool DisableCache
            {
            get
                {
                return _disableCache;
                }
            set
                {
                // Re-enabling the cache rebuilds both column caches for the current class map. The
                // flag is still true at this point, so the existing entries are cleared and
                // refilled with the full, unfiltered column set. This undoes any filtered list
                // written while caching was off.
                if (value == false && null != m_classMap)
                    {
                    BuildStdColumns(m_classMap, null, true);
                    BuildExColumns(m_classMap, null, true);
                    }
                // The flag is set only after the rebuild, because BuildStdColumns and
                // BuildExColumns return early for cached entries when caching is on.
                _disableCache = value;
                }
            }

        /// <summary>
        /// If true then gets and/or sets flag to embed all know-to-runtime parameters directly into generated statement.
        /// It will override 'formatted statements' flag.
        /// </summary>        
        public bool EmbedKnownValuesInStatements
            {
            get
                {
                return m_tokenSequenceConverter.EmbedKnownValuesInStatements;
                }
            set
                {
                m_tokenSequenceConverter.EmbedKnownValuesInStatements = value;
                }
            }
        #endregion

        /// <summary>
        /// Gets Table that is current for last call.
        /// </summary>
        /// <param name="tableName">Name of the table</param>
        /// <returns>Table if found or null if not found</returns>
        private Table GetTable(String tableName)
            {
            return GetTable(m_classMap, tableName);
            }

        /// <summary>
        /// Gets Table that is current for last call.
        /// </summary>
        /// <param name="cMap">classMap containing the database name to search through.</param>
        /// <param name="tableName">the table name being searched in databaseCollection.</param>
        /// <returns>Table if found or null if not found</returns>
        private Table GetTable(ECClassMap cMap, String tableName)
            {
            if (null == m_databases)
                {
                throw new SQLStatementBuilderException(string.Format(
                    CultureInfo.InvariantCulture,
                    LocalizedStrings.NoDatabaseStructureProvidedToBuildStatementForClass0,
                    cMap.ECClassName));
                }

            // The checks go from database structure to database to table, so the error names the
            // first thing missing.
            if (false == m_databases.Contains(cMap.DatabaseName))
                {
                throw new SQLStatementBuilderException(string.Format(
                    CultureInfo.InvariantCulture, 
                    LocalizedStrings.CannotFindStructureOfThe0DatabaseThatIsSpecifiedToStoreClassTablesWhereClass1Resides, 
                    cMap.DatabaseName, 
                    cMap.ECClassName));
                }

            // Table names are matched only within the database named by the class map, not across
            // all databases.
            if (false == m_databases[cMap.DatabaseName].Tables.Contains(tableName))
                {
                throw new SQLStatementBuilderException(string.Format(
                    CultureInfo.InvariantCulture, 
                    LocalizedStrings.Database0HasNoTableWithName1ThatIsSupposedToStoreClass2, 
                    cMap.DatabaseName, tableName, 
                    cMap.ECClassName));
                }

            return m_databases[cMap.DatabaseName].Tables[tableName];
            }

        #region select statement builders
        /// <summary>
        /// Builds SELECT statement for the ECClassMap.
        /// </summary>
        /// <param name="classMap">classMap to build select statement for.</param>
        /// <param name="whereTokenSequence">Where condition TokenSequence for select statement</param>
        /// <returns>StatementAndParams containing select statement</returns>
        public StatementAndParams GetSelectStatement(ECClassMap classMap, TokenSequence whereTokenSequence)
            {
            return GetSelectStatement(classMap, whereTokenSequence, false, null, true);
            }
        /// <summary>
        /// Builds SELECT statement for the ECClassMap.
        /// </summary>
        /// <param name="classMap">classMap to build select statement for.</param>
        /// <param name="joinClassMaps">dictionary with pairs (ECClassMap, [(ECClassMap, TokenSequence)]) to define join condition in where clause</param>
        /// <param name="whereTokenSequence">Where condition TokenSequence for select statement</param>
        /// <returns>StatementAndParams containing select statement</returns>
        public StatementAndParams GetSelectStatement(
            ECClassMap classMap, 
            Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps, 
            TokenSequence whereTokenSequence)
            {
            return GetSelectStatement(classMap, joinClassMaps, whereTokenSequence, false, null, true);
            }

        /// <summary>
        /// Builds SELECT statement for the ECClassMap to select only specified properties.
        /// </summary>
        /// <param name="classMap">classMap to build select statement for.</param>
        /// <param name="whereTokenSequence">Where condition TokenSequence for select statement</param>
        /// <param name="propertiesToSelect">names of ECProperties which are supposed to be selected, other are ignored</param>
        /// <param name="includeInstanceId">this flag controls selection of instance identifiers</param>
        /// <returns>StatementAndParams containing select statement</returns>
        public StatementAndParams GetSelectStatement(ECClassMap classMap, TokenSequence whereTokenSequence, 
            ICollection<String> propertiesToSelect, bool includeInstanceId)
            {
            return GetSelectStatement(classMap, whereTokenSequence, false, propertiesToSelect, includeInstanceId);
            }

        /// <summary>
        /// Builds SELECT statement for the ECClassMap to select only specified properties.
        /// </summary>
        /// <param name="classMap">classMap to build select statement for.</param>
        /// <param name="joinClassMaps">dictionary with pairs (ECClassMap, [(ECClassMap, TokenSequence)]) to define join condition in where clause</param>
        /// <param name="whereTokenSequence">Where condition TokenSequence for select statement</param>
        /// <param name="propertiesToSelect">names of ECProperties which are supposed to be selected, other are ignored</param>
        /// <param name="includeInstanceId">this flag controls selection of instance identifiers</param>
        /// <returns>StatementAndParams containing select statement</returns>
        public StatementAndParams GetSelectStatement(
            ECClassMap classMap, 
            Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps, 
            TokenSequence whereTokenSequence,
            ICollection<String> propertiesToSelect, 
            bool includeInstanceId)
            {
            return GetSelectStatement(classMap, joinClassMaps, whereTokenSequence, false, propertiesToSelect, includeInstanceId);
            }

        /// <summary>
        /// Builds SELECT statement for the ECClassMap to select only specified properties.
        /// </summary>
        /// <param name="classMap">classMap to build select statement for.</param>
        /// <param name="whereTokenSequence">Where condition TokenSequence for select statement</param>
        /// <param name="propertiesToSelect">ECProperties which are supposed to be selected, other are ignored</param>
        /// <param name="includeInstanceId">this flag controls selection of instance identifiers</param>
        /// <returns>StatementAndParams containing select statement</returns>
        public StatementAndParams GetSelectStatement(ECClassMap classMap, TokenSequence whereTokenSequence, 
            ICollection<IECProperty> propertiesToSelect, bool includeInstanceId)
            {
            List<String> names = new List<String>();
            // Only names are passed on, so properties are matched against PropertyMaps by name.
            foreach (IECProperty property in propertiesToSelect)
                {
                names.Add(property.Name);
                }
            return GetSelectStatement(classMap, whereTokenSequence, false, names, includeInstanceId);
            }

        /// <summary>
        /// Builds SELECT statement for the ECRelationshipClassMap for the Foreign Key Relationship.
        /// </summary>
        /// <param name="classMap">classMap to build select statement for.</param>
        /// <param name="sourceMap">Source ClassMap</param>        
        /// <param name="targetMap">Target ClassMap</param>
        /// <param name="whereTokenSequence">Where condition TokenSequence for select statement</param>
        /// <returns>StatementAndParams containing select statement</returns>
        public StatementAndParams GetSelectStatement(
            ECRelationshipMap classMap,
            ECClassMap sourceMap,
            ECClassMap targetMap,
            TokenSequence whereTokenSequence)            
            {
            try
                {
                // Each failed check is rethrown with a message naming the relationship and which
                // side failed. The original exception is dropped.
                SQLBuilderHelper.CheckAbilityToSelect(sourceMap);
                }
            catch (SQLStatementBuilderException)
                {
                throw new SQLStatementBuilderException(string.Format(
                    CultureInfo.InvariantCulture, 
                    LocalizedStrings.SourceClassMappingNeededToBuild0StatementsOfTheForeignKeyRelationship1IsNotDefinedOrIncorrect, 
                    "SELECT", 
                    classMap.ECClassName));
                }

            try
                {
                SQLBuilderHelper.CheckAbilityToSelect(targetMap);
                }
            catch (SQLStatementBuilderException)
                {
                throw new SQLStatementBuilderException(string.Format(
                    CultureInfo.InvariantCulture, 
                    LocalizedStrings.TargetClassMappingNeededToBuild0StatementsOfTheForeignKeyRelationship1IsNotDefinedOrIncorrect, 
                    "SELECT", 
                    classMap.ECClassName));
                }

            // These stay set after the call and are read by any later relationship select on this
            // instance.
            this.m_sourceMap = sourceMap;
            this.m_targetMap = targetMap;
            return GetSelectStatement(classMap, whereTokenSequence, false, null, true);
            }
        #endregion

        #region count statement builder
        /// <summary>
        /// Builds COUNT statement for the ECClassMap.
        /// </summary>
        /// <param name="classMap">classMap to build select count statement for.</param>
        /// <param name="rootWhereTokenSequence">Where condition TokenSequence for select count statement</param>
        /// <returns>StatementAndParams containing select count statement</returns>
        public StatementAndParams GetCountStatement(ECClassMap classMap, TokenSequence rootWhereTokenSequence)
            {
            return GetSelectStatement(classMap, rootWhereTokenSequence, true, null, true);
            }
        #endregion

        /// <summary>
        /// returns _columns but in cashe returns value from _cashedDS
        /// </summary>
        /// <param name="classMap">the current classMap we are working for</param>
        /// <returns>list of columns</returns>
        public ListOfColumns GetClassMapStdColumns(ECClassMap classMap)
            {
            return GetClassMapStdColumns(classMap, null);
            }

        /// <summary>
        /// returns _columns but returns value from _cashedDS if possible
        /// </summary>
        /// <param name="classMap">the current classMap we are working for</param>
        /// <param name="propertiesToSelect">filter out properties that we want</param>
        /// <returns>list of TableColumn</returns>
        public ListOfColumns GetClassMapStdColumns(ECClassMap classMap, ICollection<String> propertiesToSelect)
            {
            // can't use cache now
            ListOfColumns result;
            if (null == propertiesToSelect)
                {
                BuildStdColumns(classMap, null, true);
                // A copy is returned so callers cannot change the cached list.
                result = new ListOfColumns(_classMapStdColumns[classMap]);
                }
            else
                {
                // build temporary column list for this step only 
                // and prevent it to be written into the cache
                bool oldcache = DisableCache;
                DisableCache = true;
                BuildStdColumns(classMap, propertiesToSelect, true);
                result = new ListOfColumns(_classMapStdColumns[classMap]);
                BuildStdColumns(classMap, null, true);
                DisableCache = oldcache;
                }
            return result;
            }

        /// <summary>
        /// returns columns for relationship select statement
        /// </summary>
        /// <param name="relMap">relationship classMap</param>
        /// <param name="sourceMap">source classMap</param>
        /// <param name="targetMap">target classMap</param>
        /// <returns>list of TableColumns</returns>
        public ListOfColumns GetRelationshipMapStdColumns(ECRelationshipMap relMap, ECClassMap sourceMap, ECClassMap targetMap)
            {
            BuildStdColumns(relMap, null, true);
            ListOfColumns res = new ListOfColumns(_classMapStdColumns[relMap]);

            // In an FK relationship the empty key marks the side whose class ID columns supply the
            // link. Those ID columns are appended after the relationship's own columns.
            if (relMap.IsFKRelationship)
                {
                if (relMap.SourceKey.Empty)
                    {
                    if (sourceMap == null)
                        {
                        throw new SQLStatementBuilderException(
                            string.Format(CultureInfo.InvariantCulture, LocalizedStrings.NoSourceClassMappingProvidedForBuildingSelectStatementOfForeignKeyRelationship0, relMap.ECClassName));
                        }
                    res.AddRange(sourceMap.Instance.ID.Columns);
                    }

                if (relMap.TargetKey.Empty)
                    {
                    if (targetMap == null)
                        throw new SQLStatementBuilderException(
                            string.Format(CultureInfo.InvariantCulture, LocalizedStrings.NoTargetClassMappingProvidedForBuildingSelectStatementOfForeignKeyRelationship0, relMap.ECClassName));
                    res.AddRange(targetMap.Instance.ID.Columns);
                    }

                // With both keys empty there is no foreign key at all. This is checked only after
                // any ID columns have been added, so the same class maps still raise this error.
                if (relMap.SourceKey.Empty && relMap.TargetKey.Empty)
                    {
                    throw new SQLStatementBuilderException(
                        string.Format(CultureInfo.InvariantCulture, LocalizedStrings.NoSourceAndNoTargetClassMappingProvidedForBuildingSelectStatementOfForeignKeyRelationship0, relMap.ECClassName));
                    }
                }

            if (relMap.IsSeparateTableRelationship)
                {
                // A separate-table relationship must map both its source and target keys.
                if (relMap.SourceKey.Empty || relMap.TargetKey.Empty)
                    {
                    throw new SQLStatementBuilderException(
                        string.Format(CultureInfo.InvariantCulture, LocalizedStrings.NoTargetOrSourceClassMappingProvidedForBuildingSelectStatementOfSeparateTableRelationship0, relMap.ECClassName));
                    }
                } 
            return res;            
            }

        /// <summary>
        /// returns _rowDataColumns but returns value from _cashedDS if possible
        /// </summary>
        /// <param name="classMap">the current classMap we are working for</param>
        /// <returns>list of TableColumn</returns>
        public ListOfColumns GetClassMapExColumns(ECClassMap classMap)
            {
            BuildExColumns(classMap, null, true);
            return new ListOfColumns(_classMapExColumns[classMap]);
            }

        /// <summary>
        /// builds the _columns
        /// </summary>
        /// <param name="classMap">the current classMap we are building _columns for</param>
        /// <param name="propertiesToSelect">filter out properties that we want</param>
        /// <param name="includeInstanceId">tells,whether to include instance Id in selection</param> 
        private void BuildStdColumns(ECClassMap classMap, ICollection<string> propertiesToSelect, bool includeInstanceId)
            {
            //nothing found in cache for this classMap->create new record and proceed
            if (false == _classMapStdColumns.ContainsKey(classMap))
                {
                _classMapStdColumns.Add(classMap, new ListOfColumns());
                }
                //found in cache, DisableCache=false -> return
            else if (false == _disableCache)
                {
                return;
                }

            //found in cache, DisableCache=true -> clear all columns and proceed
            _classMapStdColumns[classMap].Clear();

            ECRelationshipMap relationshipMap = classMap as ECRelationshipMap;
            ListOfColumns relationColumns;

            // include instance id
            if (includeInstanceId)
                {
                // Column order is fixed: instance ID first, then relationship source and target
                // keys, then mapped properties in PropertyMaps order. Readers of the result rely
                // on these positions.
                AppendColumn(_classMapStdColumns[classMap],
                    classMap.Instance.ID.Columns);
                }

            // extra columns because of the ReferencedEnd
            if (relationshipMap != null)
                {
                relationColumns = new ListOfColumns();
                // Both keys are added. AppendColumn drops whichever one is empty, so an FK
                // relationship contributes only its non-empty key here.
                relationColumns.Add(relationshipMap.SourceKey);
                relationColumns.Add(relationshipMap.TargetKey);
                AppendColumn(_classMapStdColumns[classMap],
                    relationColumns);
                }

            //normal properties 
            foreach (ECPropertyMap ecpropertymap in classMap.PropertyMaps)
                {
                if (ecpropertymap.State == States.Mapped)
                    {
                    //_columns empty or contains current property right now
                    if (null == propertiesToSelect ||
                        (null != propertiesToSelect && propertiesToSelect.Contains(ecpropertymap.ECPropertyName)))
                        {
                        AppendColumn(_classMapStdColumns[classMap],
                                    ecpropertymap.Columns);
                        }
                    }
                }
            }

        /// <summary>
        /// builds the _rowDataColumns
        /// </summary>
        /// <param name="classMap">the current classMap we are building _rowDataColumns for</param>
        /// <param name="propertiesToSelect">filter out properties that we want</param>
        /// <param name="includeInstanceId">tells,whether to include instance Id in selection</param> 
        private void BuildExColumns(ECClassMap classMap, ICollection<string> propertiesToSelect, bool includeInstanceId)
            {
            //nothing found in cache for this classMap->create new record and proceed
            if (false == _classMapExColumns.ContainsKey(classMap))
                {
                _classMapExColumns.Add(classMap, new ListOfColumns()); 
                }
                //found in cache, DisableCache=false -> return
            else if (false == _disableCache)
                {
                return;
                }

            //found in cache, DisableCache=true -> clear all columns and proceed
            BuildStdColumns(classMap, propertiesToSelect, includeInstanceId);
            _classMapExColumns[classMap].Clear();

            switch (classMap.XDataSupport)
                {
                // In this mode the column list is filled for the cache, but GetSelectFields emits
                // a per-table "all columns" token instead.
                case XDataSupportTypes.AllUsingTableAllColumns:
                    {
                    foreach (string table in classMap.Tables)
                        {
                        foreach (Column column in GetTable(classMap, table).Columns)
                            {
                            TableColumn tableColumn = new TableColumn(table, column.Name);
                            _classMapExColumns[classMap].Add(tableColumn);
                            }
                        }
                    break;
                    }
                case XDataSupportTypes.Selected:
                    {
                    _classMapExColumns[classMap].AddRange(classMap.XData.SelectedColumns);
                    break;
                    }
                case XDataSupportTypes.AllInStandardMode:
                    {
                    foreach (string table in classMap.Tables)
                        {
                        foreach (Column column in GetTable(classMap, table).Columns)
                            {
                            TableColumn tableColumn = new TableColumn(table, column.Name);
                            // For example, with table T having columns ID, A and B, where ID and A
                            // are standard columns, only T.B is added as an extra column.
                            if (false == _classMapStdColumns[classMap].Contains(tableColumn))
                                {
                                _classMapExColumns[classMap].Add(tableColumn);                            
                                }
                            }
                        }
                    break;
                    }
                // Any other XData mode selects no extra columns.
                default:
                    {
                    break;
                    }
                }
            }
        /// <summary>
        /// adds columns to the columns-lists
        /// </summary>
        /// <param name="list">the list, where to add the columns</param>
        /// <param name="columnss">the columns which have to be added to the list</param>
        /// <returns>the merged lists of column</returns>
        private static void AppendColumn(ListOfColumns list, params ListOfColumns[] columnss)
            {
            if (columnss != null)
                {
                foreach (ListOfColumns columns in columnss)
                    {
                    foreach (TableColumn column in columns)
                        {
                        // Empty placeholder columns, such as the unused key of an FK relationship,
                        // are skipped so they never reach the SELECT list.
                        if (column.Empty == false)
                            {
                            list.Add(column);
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// builds the SELECT fields only (between SELECT and FROM)
        /// </summary>
        /// <param name="propertiesToSelect">set of properties to be selected</param>
        /// <param name="includeInstanceId">include instance ID or not</param>
        /// <returns>the part of select statement</returns>
        private TokenSequence GetSelectFields(ICollection<string> propertiesToSelect, bool includeInstanceId)
            {
            // A filtered column list must not stay in the cache, because later unfiltered selects
            // for the same class map would read it. Caching is therefore switched off just for
            // this call.
            bool _restoreCache = false;

            // if we are requested to select only set of columns then
            // we disable cache temporarily
            if ( ! DisableCache && ((propertiesToSelect != null && 0 < propertiesToSelect.Count) || ! includeInstanceId))
                {
                DisableCache = true;
                _restoreCache = true;
                }

            BuildStdColumns(m_classMap, propertiesToSelect, includeInstanceId);
            BuildExColumns(m_classMap, propertiesToSelect, includeInstanceId);

            TokenSequence stdTokenSequence = new TokenSequence();
            
            if (m_classMap is ECRelationshipMap)
                {
                // Relationship maps take their columns from GetRelationshipMapStdColumns, which
                // adds the ID columns of the source or target class for whichever key is empty.
                stdTokenSequence.AppendSequenceSeparated(
                    new TokenSequence(typeof(TableColumnToken), 
                        GetRelationshipMapStdColumns((m_classMap as ECRelationshipMap), 
                                                     m_sourceMap, m_targetMap)));
                }
            else
                {
                stdTokenSequence.AppendSequenceSeparated(new TokenSequence(typeof(TableColumnToken), _classMapStdColumns[m_classMap]));
                }

            TokenSequence exTokenSequence = new TokenSequence();
            
            // For AllUsingTableAllColumns, a table-wide "all columns" token is emitted for each
            // mapped table in place of the cached column list.
            if (m_classMap.XDataSupport != XDataSupportTypes.AllUsingTableAllColumns)
                {
                exTokenSequence.AppendSequenceSeparated(new TokenSequence(typeof(TableColumnToken), _classMapExColumns[m_classMap]));
                }
            else
                {
                exTokenSequence.AppendSequenceSeparated(new TokenSequence(typeof(TableAllColumnsToken), m_classMap.Tables));
                }

            // The standard and extra parts are joined with a comma. The standard part always comes
            // first in the select list.
            stdTokenSequence.JoinSequenceByComma(exTokenSequence);

            // restoring cache flags if the were modified in the beginning
            if (_restoreCache)
                {
                // build cache again
                BuildStdColumns(m_classMap, null, true);
                BuildExColumns(m_classMap, null, true);
                DisableCache = false;
                }

            return stdTokenSequence;
            }

        /// <summary>
        /// The method makes FROM clause of SQL statement using sequential join of tables 
        /// from classMap's TableAndColumns to construct TokenSequence for the query.
        /// </summary>
        /// <param name="additionalTables">this list has an additional tables to be joined.</param>
        /// <param name="additionalJoins">this list has an additional joins to be joined.</param>
        /// <returns>TokenSequence of the FROM clause.</returns>
        /// <exception cref="SQLStatementBuilderException">If there is at least one table, that can't be joined to others.</exception>
        private TokenSequence BuildTablesClause(StringCollection additionalTables, InnerJoinsCollection additionalJoins)
            {
            // Constructing FROM clause of query generates TokenSequence and does joining of all available tables.
            TokenSequence fromBuilder = new TokenSequence();

            InnerJoinsCollection initialJoins = new InnerJoinsCollection();

            // result TokenSequence will consist of FROM clause and all additional joins
            initialJoins.AddRange(m_classMap.SelectStatement.InnerJoins);
            if (additionalJoins != null)
                {
                initialJoins.AddRange(additionalJoins);
                }

            // Tables already joined in FROM clause will be added into joinedTables list.
            List<String> joinedTables = new List<String>();
            Dictionary<string, List<InnerJoinElement>> joinClauses = new Dictionary<string, List<InnerJoinElement>>();

            // Select statement is generated for one class, and this class should have at least one table.
            // Tables are taken from Table and Columns mappings for the class.
            joinedTables.Add(m_classMap.Tables[0]);
            // The first mapped table is the root of the FROM clause and has no ON list of its own.
            // This assumes the class map has at least one table; an empty Tables list fails here.
            joinClauses.Add(m_classMap.Tables[0], new List<InnerJoinElement>());

            // Container for additional join pairs, that can't be included into FROM clause
            // at once and that should be tried for connections once again. 
            InnerJoinsCollection oldAdditionalJoins = new InnerJoinsCollection();

            // Container for get additional join pairs, that can't be included into FROM clause
            // at once and that should be tried for connections once again. 
            InnerJoinsCollection newAdditionalJoins = new InnerJoinsCollection();
            oldAdditionalJoins.AddRange(initialJoins);

            // First step: define JOIN for tables that are additional to the first one.
            while (true)
                {
                // Each pass tries every pending pair once. A pair can be placed only when at least
                // one of its two tables is already in joinedTables. Pairs that cannot be placed
                // yet wait in newAdditionalJoins for the next pass. For example, with joins B-C
                // and A-B and root A, the first pass places A-B and defers B-C; the second pass
                // then places B-C.
                foreach (InnerJoinElement tableColumnsPair in oldAdditionalJoins)
                    {
                    // First table name in the pair
                    int indexOfFirst = joinedTables.IndexOf(tableColumnsPair.First.TableName);
                    // Second table name in the pair
                    int indexOfSecond = joinedTables.IndexOf(tableColumnsPair.Second.TableName);
                    if (indexOfFirst >= 0 && indexOfSecond >= 0)
                        {
                        // both tables are already joined - add subsequent pairs to this ones.
                        joinClauses[joinedTables[Math.Max(indexOfFirst, indexOfSecond)]].Add(tableColumnsPair);
                        }
                    else if (indexOfFirst >= 0)
                        {
                        // join second
                        joinedTables.Add(tableColumnsPair.Second.TableName);
                        // A table gets its own join-clause list only when it first enters
                        // joinedTables. That is why the pair that brings a table in is always its
                        // first ON condition.
                        joinClauses.Add(tableColumnsPair.Second.TableName, new List<InnerJoinElement>());
                        joinClauses[tableColumnsPair.Second.TableName].Add(tableColumnsPair);
                        }
                    else if (indexOfSecond >= 0)
                        {
                        // join first
                        joinedTables.Add(tableColumnsPair.First.TableName);
                        joinClauses.Add(tableColumnsPair.First.TableName, new List<InnerJoinElement>());
                        joinClauses[tableColumnsPair.First.TableName].Add(tableColumnsPair);
                        }
                    else
                        {
                        // Can't include the join clause at once - the one of the subject tables should be joined already.
                        // Store this pair into the new container for additional join pairs in order to try it once again.
                        newAdditionalJoins.Add(tableColumnsPair);
                        }
                    }

                // The loop stops when nothing is left, or when a whole pass placed no pair (same
                // count as before). Without the second test, an unjoinable pair would loop
                // forever.
                if (0 >= newAdditionalJoins.Count || newAdditionalJoins.Count == oldAdditionalJoins.Count)
                    {
                    // new container is empty or not changed - it's the last step
                    break;
                    }
                oldAdditionalJoins.Clear();
                oldAdditionalJoins.AddRange(newAdditionalJoins);
                newAdditionalJoins.Clear();

                // Some joins still remained in newAdditionalJoins container.
                // Repeat the loop using this container.
                }

            // Pairs still pending after the loop can never reach the root table, so the statement
            // cannot be built.
            if (0 < newAdditionalJoins.Count)
                {
                throw new SQLStatementBuilderException(
                    string.Format(CultureInfo.InvariantCulture, 
                        LocalizedStrings.CannotJoinOneOrSeveralJoins0, newAdditionalJoins));
                }

            // Check that all tables are joined.
            foreach (string table in m_classMap.Tables)
                {
                if (false == joinedTables.Contains(table))
                    {
                    throw new SQLStatementBuilderException(
                        string.Format(CultureInfo.InvariantCulture, 
                        LocalizedStrings.ClassMappingTableIsNotJoinedToOtherOnes0, table));
                    }
                }

            if (additionalTables != null)
                {
                foreach (String table in additionalTables)
                    {
                    if (false == joinedTables.Contains(table))
                        {
                        throw new SQLStatementBuilderException(
                            string.Format(CultureInfo.InvariantCulture,
                            LocalizedStrings.AdditionalTableIsNotJoinedToOtherOnes0, table));
                        }
                    }
                }

            // second step: construct TokenSequence to make string representation of SQL statement
            // that will construct table clause.            
            TokenSequence rootTs = new TokenSequence();

            // The first table will not have <join>-s, but I'm adding it to the join builder
            // for consistency to be sure that all tables available are there.
            fromBuilder.AppendTable(joinedTables[0]);

            // Create space within ()-s of the first table that will contain FROM address in SQL statement.
            // Inner expression can be pasted as TokenSequence.
            for (int counter = 1; counter < joinedTables.Count; counter++)
                {
                // From the second join on, the whole join built so far is wrapped in brackets
                // before the next INNER JOIN. The open bracket goes into rootTs and the close
                // bracket goes into fromBuilder. Since rootTs is written before fromBuilder, three
                // tables give "((A JOIN B ON ..) JOIN C ON ..)"-style nesting.
                if (fromBuilder.Length > 1)
                    {
                    // if it's not a "pure" table - put brackets
                    rootTs.AppendOpenJoinBracket();
                    fromBuilder.AppendCloseJoinBracket();
                    }

                fromBuilder.AppendReservedWord(SQLReservedWord.INNER);
                fromBuilder.AppendReservedWord(SQLReservedWord.JOIN);
                fromBuilder.AppendTable(joinedTables[counter]);
                fromBuilder.AppendReservedWord(SQLReservedWord.ON);

                // On clauses expressions built as single TokenSequence.            
                TokenSequence onClauseBuilder = new TokenSequence();

                // Constructing ON expression for each joined table.
                // Takes joined pairs from the join records and parameters keys in columns of one of the tables 
                // into inner one.
                foreach (InnerJoinElement pair in joinClauses[joinedTables[counter]])
                    {
                    // Several pairs joining the same table are combined with AND into one ON
                    // clause.
                    if (onClauseBuilder.Length > 0)
                        {
                        onClauseBuilder.AppendLogicalOperator("AND");
                        }
                    onClauseBuilder.AppendTableColumn(pair.First);
                    onClauseBuilder.AppendRelationalOperator(ValueComparisonOperation.EqualTo);
                    onClauseBuilder.AppendTableColumn(pair.Second);
                    }
                fromBuilder.AppendSequence(onClauseBuilder);
                }

            // rootTs holds only the open brackets, so it must come before fromBuilder for the
            // brackets to balance.
            rootTs.AppendSequence(fromBuilder);

            return rootTs;
            }

        /// <summary>
        /// The method makes FROM clause of SQL statement using sequential join of tables 
        /// from classes involved in fk-stored relationship
        /// to construct TokenSequence for the query.
        /// </summary>
        /// <param name="joinClassMaps">classMaps to join with</param>
        /// <returns>TokenSequence of the FROM clause.</returns>
        /// <exception cref="SQLStatementBuilderException">If there is at least one table, that can't be joined to others.</exception>
        private TokenSequence GetSelectTables(Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps)
            {
            //SEPARATE TABLE SINGLE RELATION SHIP: SELECT FROM SOURCE OR TARGET MAP TABLES ONLY
            //SAME AS BEFORE BUT THERE IS AN ADDITIONAL TABLE: the relationship's colunms table
            ECRelationshipMap relMap = m_classMap as ECRelationshipMap;

            // For an FK-stored relationship the rows live in the source or target class tables.
            // FROM is therefore built from that class's tables and inner joins, checking the
            // source side first.
            if (relMap != null && relMap.IsFKRelationship)
                {
                if (relMap.SourceKey.Empty)
                    {
                    if (m_sourceMap == null)
                        {
                        throw new SQLStatementBuilderException(string.Format(
                        CultureInfo.InvariantCulture,
                        LocalizedStrings.NoSourceClassMappingProvidedForBuildingSelectStatementOfForeignKeyRelationship0, relMap.ECClassName));
                        }
                    else
                        {
                        // The other class's joins and tables are passed as additional ones. Every
                        // table must still join up to the relationship's first table, or
                        // BuildTablesClause throws.
                        return BuildTablesClause(m_sourceMap.Tables, m_sourceMap.SelectStatement.InnerJoins);
                        }
                    }
                if (relMap.TargetKey.Empty)
                    {
                    if (m_targetMap == null)
                        {
                        throw new SQLStatementBuilderException(string.Format(
                        CultureInfo.InvariantCulture,
                        LocalizedStrings.NoTargetClassMappingProvidedForBuildingSelectStatementOfForeignKeyRelationship0, relMap.ECClassName));
                        }
                    else
                        {
                        return BuildTablesClause(m_targetMap.Tables, m_targetMap.SelectStatement.InnerJoins);
                        }
                    }
                }

            // SEPARATE TABLE RELATIONSHIP AND STANDARD CLASSES: FROM - CLASSMAP'S TABLES
            if (joinClassMaps == null)
                {
                // Without class maps to join, only this class's own mapped tables and inner joins
                // form the FROM clause.
                return BuildTablesClause(null, null);
                }

            // The root table appears right after FROM and never gets an ON clause. It is therefore
            // excluded from joinBuilder keys above.
            string rootTable = m_classMap.Tables[0];
                Dictionary<string, TokenSequence> joinBuilder = new Dictionary<string, TokenSequence>();
                foreach (InnerJoinElement pair in m_classMap.SelectStatement.InnerJoins)
                    {
                    string ft = pair.First.TableName;
                    string st = pair.Second.TableName;
                    if (ft == st)
                        {
                        throw new NotSupportedException("Self-join attempted on " + ft);
                        }
                    TokenSequence onClauseBuilder = new TokenSequence();
                    onClauseBuilder.AppendOpenBracket();
                    onClauseBuilder.AppendTableColumn(pair.First);
                    onClauseBuilder.AppendRelationalOperator(ValueComparisonOperation.EqualTo);
                    onClauseBuilder.AppendTableColumn(pair.Second);
                    onClauseBuilder.AppendCloseBracket();
                    TokenSequence ftSeq, stSeq;
                    // Each non-root table gets one ON clause, keyed by the first table of the pair
                    // that is new and not the root. If both tables already have a clause or are
                    // the root, the condition is ANDed onto an existing clause instead.
                    if (!joinBuilder.TryGetValue(ft, out ftSeq) && ft != rootTable)
                        {
                        joinBuilder.Add(ft, onClauseBuilder);
                        }
                    else if (!joinBuilder.TryGetValue(st, out stSeq) && st != rootTable)
                        {
                        joinBuilder.Add(st, onClauseBuilder);
                        }
                    else
                        {
                        // ftSeq is null when the first table is the root or has not been seen. In
                        // that case the condition is appended to the second table's clause.
                        TokenSequence ts = (null == ftSeq ? stSeq : ftSeq);
                        ts.AppendLogicalOperator("AND"); // all pairs for one table must hold, as in BuildTablesClause
                        //join table ftSeq defines already, or the one that is root -> defines stSeq
                        ts.AppendSequence(onClauseBuilder);
                        }
                    }

                // dependencyMap maps a joined table to the tables its ON clause refers to.
                // ConstructTableExpression uses it to emit those tables first.
                Dictionary<string, List<string>> dependencyMap = new Dictionary<string, List<string>>();

                //relationship part: iterate over relationships
                foreach (KeyValuePair<ECClassMap, Dictionary<ECClassMap, TokenSequence>> relPair in joinClassMaps)
                    {
                    ECClassMap curClassMap = relPair.Key;
                    ECRelationshipMap curRelMap = curClassMap as ECRelationshipMap;

                    // Only plain classes and separate-table relationships are expanded here.
                    // FK-stored relationships act only as targets, and their keys are resolved
                    // through their own entry in joinClassMaps.
                    if (null == curRelMap || curRelMap.IsSeparateTableRelationship)
                        {
                        // iterate over the classes
                        foreach (KeyValuePair<ECClassMap, TokenSequence> classPair in relPair.Value)
                            {
                            ECClassMap curTargetMap = classPair.Key;
                            ECRelationshipMap curTargetRelMap = curTargetMap as ECRelationshipMap;

                            if (null != curTargetRelMap && false == curTargetRelMap.IsSeparateTableRelationship)
                                {
                                //Target class is a fk relationship: join on keys
                                Dictionary<ECClassMap, TokenSequence> targetClassJoins = null;

                                // An FK relationship used as a target must also appear as a key in
                                // joinClassMaps, because the classes it links are read from that
                                // entry.
                                if (false == joinClassMaps.TryGetValue(curTargetMap, out targetClassJoins))
                                    {
                                    throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.CannotJoinOneOrSeveralJoins0, "FK relationship target not found."));
                                    }

                                // In an FK relationship one key is empty and the other holds the
                                // foreign-key columns. The non-empty one is the key used for
                                // joining.
                                ListOfColumns unknownColumns = (curTargetRelMap.SourceKey.Empty ? curTargetRelMap.TargetKey : curTargetRelMap.SourceKey);
                                if (null == unknownColumns || unknownColumns.Empty)
                                    {
                                    throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.CannotJoinOneOrSeveralJoins0, "Key not defined in mapping."));
                                    }

                                //go over each other classMap and find the one that provides the column
                                foreach (TableColumn column in unknownColumns)
                                    {
                                    foreach (KeyValuePair<ECClassMap, TokenSequence> cmJoin in targetClassJoins)
                                        {
                                        ECClassMap cMap = cmJoin.Key;
                                        TokenSequence cJoinSeq = cmJoin.Value;

                                        TableColumn skc;
                                        TableColumn tkc;
                                        // If the FK column lives in one of cMap's tables, the
                                        // column is matched against the current class's first ID
                                        // column. Otherwise cMap's first ID column is matched
                                        // against the FK column.
                                        if (cMap.Tables.Contains(column.TableName))
                                            {
                                            //class that defines cMap, also defines one of the tables of the relationship
                                            skc = column;
                                            tkc = curClassMap.InstanceIDColumns[0];
                                            }
                                        else
                                            {
                                            //class that defines the relationship, also defines the rel table
                                            skc = cMap.InstanceIDColumns[0];
                                            tkc = column;
                                            }

                                        //generate join expression (as in tablesClause generation)
                                        UpdateJoinExpressionForTable(joinBuilder, skc.TableName, tkc, skc, cJoinSeq, cMap);
                                        UpdateDependencyMapForTable(dependencyMap, skc.TableName, tkc.TableName);
                                        }
                                    }
                                continue;
                                }
                            //both classes are standard classes, join keys from relationship map
                            TableColumn rskc;
                            TableColumn rtkc;

                            if (null != curTargetRelMap)
                                {
                                string curTableName = m_classMap.Tables[0];
                                //for source key in relationship table to source class key
                                rskc = curTargetRelMap.SourceKey[0];
                                rtkc = curClassMap.InstanceIDColumns[0];
                                // The first ID column is the default. A later ID column is
                                // preferred when its table is already the root or already joined,
                                // so the ON clause refers to a table in scope.
                                for (int i = 1; i < curClassMap.InstanceIDColumns.Count; ++i)
                                    {
                                    TableColumn c = curClassMap.InstanceIDColumns[i];
                                    string tableName = c.TableName;
                                    if ((tableName == curTableName) || (joinBuilder.ContainsKey(tableName)))
                                        {
                                        rtkc = c;
                                        break;
                                        }
                                    }
                                }
                            else
                                {
                                //join key from relationship table to relationship target key => relationship table need not appear in relationship join map
                                if (null != curRelMap)
                                    {
                                    // Only the first target-key column is used. Multi-column keys
                                    // join on their first column alone.
                                    rtkc = curRelMap.TargetKey[0];
                                    rskc = curTargetMap.InstanceIDColumns[0];
                                    // Same preference as above, applied to the target class's ID
                                    // columns.
                                    for (int i = 1; i < curTargetMap.InstanceIDColumns.Count; ++i)
                                        {
                                        TableColumn c = curTargetMap.InstanceIDColumns[i];
                                        string tableName = c.TableName;
                                        if ((tableName == rootTable) || (joinBuilder.ContainsKey(tableName)))
                                            {
                                            rskc = c;
                                            break;
                                            }
                                        }
                                    }
                                else
                                    {
                                    throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.CannotJoinOneOrSeveralJoins0, "No relationship mapping defined for join."));
                                    }
                                }

                            //generate join expression (as in tablesClause generation)
                            UpdateJoinExpressionForTable(joinBuilder, rskc.TableName, rtkc, rskc, classPair.Value, curTargetMap);
                            // The key table depends on the other table, which must therefore be
                            // joined before it.
                            UpdateDependencyMapForTable(dependencyMap, rskc.TableName, rtkc.TableName);
                            }
                        }
                    }
                    return ConstructTableExpression(rootTable, joinBuilder, dependencyMap);
            }

        /// <summary>
        /// Adds one edge keyTable -&gt; dependsOnTable. Duplicate edges are ignored, so repeated
        /// joins between the same pair do not list a dependency twice.
        /// </summary>
        private static void UpdateDependencyMapForTable(Dictionary<String, List<String>> dependencyMap, String keyTableName, String dependsOnTableName)
            {
            List<String> dependencies;
            if (dependencyMap.TryGetValue(keyTableName, out dependencies))
                {
                if (false == dependencies.Contains(dependsOnTableName))
                    {
                    dependencies.Add(dependsOnTableName);
                    }
                }
            else
                {
                dependencies = new List<String>();
                dependencyMap.Add(keyTableName, dependencies);
                dependencies.Add(dependsOnTableName);
                }
            }

        /// <summary>
        /// Builds "skc = tkc", then the class-specification constants for the table, then the
        /// caller's ON condition joined with AND. The result is stored as the table's ON clause, or
        /// ORed onto an existing clause.
        /// </summary>
        private static void UpdateJoinExpressionForTable(Dictionary<String, TokenSequence> joinBuilder
                , String tableToJoin, TableColumn skc, TableColumn tkc, TokenSequence onClause, ECClassMap ccMap)
            {
            TokenSequence seq = new TokenSequence();
            seq.AppendTableColumn(skc);
            seq.AppendRelationalOperator(ValueComparisonOperation.EqualTo);
            seq.AppendTableColumn(tkc);
            // This stays true only for a bare equality with no constants and no extra condition.
            // Only in that case is an identical repeated clause skipped. Any richer clause is
            // always ORed in, even if its text matches.
            bool addSequenceSeparator = true;

            //add any additional classSpecification columns
            TokenSequence constantsSeq = ConstructConstantColumnsExpressions(tableToJoin, ccMap);
            if (null != constantsSeq)
                {
                seq.AppendSequence(constantsSeq);
                addSequenceSeparator = false;
                }

            //add the other on-clause conditions that were passed
            if (null != onClause && 0 < onClause.Length)
                {
                seq.AppendLogicalOperator("AND");
                seq.AppendSequence(onClause);
                addSequenceSeparator = false;
                }

            TokenSequence ts;
            if (false == joinBuilder.TryGetValue(tableToJoin, out ts))
                {
                joinBuilder.Add(tableToJoin, seq);
                }
            else
                {
                // The comparison is on text, so two equalities that are identical apart from
                // operand order still count as different.
                if (false == addSequenceSeparator || false == seq.ToString().Equals(ts.ToString()))
                    {
                    ts.AppendLogicalOperator("OR");
                    ts.AppendSequence(seq);
                    }
                }
            }

        /// <summary>
        /// Returns null rather than an empty sequence when no constant column belongs to the table;
        /// callers test for null. Each condition starts with AND, so the result can only be
        /// appended after an existing expression.
        /// </summary>
        private static TokenSequence ConstructConstantColumnsExpressions(String tablename, ECClassMap ccMap)
            {
            TokenSequence ts = null;
            foreach (ClassSpecificationColumn csc in ccMap.ConstantColumns.Values)
                {
                if (csc.TableName == tablename)
                    {
                    if (null == ts)
                        {
                        ts = new TokenSequence();
                        }

                    ts.AppendLogicalOperator("AND");
                    ts.AppendTableColumn(new TableColumn(csc.FullName));
                    ts.AppendRelationalOperator(csc.ComparisonOperation);
                    ts.AppendValue(csc.Value);
                    }
                }
            return ts;
            }

        /// <summary>
        /// Tables that have no outgoing dependency edges are joined in joinBuilder key order. Of
        /// the tables that do have dependencies, each one is walked in turn, depth-first, and
        /// its dependencies are emitted before it.
        /// </summary>
        private static TokenSequence ConstructTableExpression(string rootTable, Dictionary<string, TokenSequence> joinBuilder, Dictionary<string, List<string>> dependencyMap)
            {
            TokenSequence result = new TokenSequence();
            result.AppendTable(rootTable);
            List<string> nextTables = new List<string>();
            foreach (string tableName in joinBuilder.Keys)
                {
                if (dependencyMap.ContainsKey(tableName))
                    {
                    nextTables.Add(tableName);
                    }
                else
                    {
                    AddJoinExpression(result, tableName, joinBuilder[tableName]);
                    }
                }
            foreach (string nextTable in nextTables)
                {
                AddJoinExpressions(result, nextTable, joinBuilder, dependencyMap);
                }
            return result;
            }

        /// <summary>
        /// The entry is removed before recursing. This stops a cycle between tables from recursing
        /// forever and emits each table at most once along this walk. A child with no dependency
        /// entry returns without emitting anything here.
        /// </summary>
        private static void AddJoinExpressions(TokenSequence result, string tableName,  Dictionary<string, TokenSequence> joinBuilder, Dictionary<string, List<string>> dependencyMap)
            {
            List<string> childTableNames;
            if (!dependencyMap.TryGetValue(tableName, out childTableNames)) return;

            dependencyMap.Remove(tableName);
            foreach (String childTableName in childTableNames)
                {
                AddJoinExpressions(result, childTableName, joinBuilder, dependencyMap);
                }

            // This is a post-order walk: the table is emitted after every table it depends on, so
            // its ON clause only refers to tables already in the FROM clause.
            AddJoinExpression(result, tableName, joinBuilder[tableName]);
            }

        private static void AddJoinExpression(TokenSequence result, string tableName, TokenSequence ts)
            {
            result.AppendReservedWord(SQLReservedWord.INNER);
            result.AppendReservedWord(SQLReservedWord.JOIN);
            result.AppendTable(tableName);
            result.AppendReservedWord(SQLReservedWord.ON);
            // On clauses expressions built as single TokenSequence.            
            result.AppendSequence(ts);
            }

        /// <summary>
        /// Builds WHERE clause of SELECT statement.
        /// </summary>
        /// <param name="rootWhereTokenSequence">TokenSequence containing WHERE clause.</param>
        /// <returns>Where clause for the SELECT statement.</returns>
        private TokenSequence GetSelectWhere(TokenSequence rootWhereTokenSequence)
            {
            TokenSequence wb = new TokenSequence();
            // The class-specific conditions come first, then the caller's condition, then one
            // delegate condition per mapped table. All of them are combined with AND.
            wb.AndWhere(BuildClassMapSpecificWhereForSelect(m_classMap));

            wb.AndWhere(rootWhereTokenSequence);
            if (null != m_additionalWhereClause)
                {
                foreach (String tableName in m_classMap.Tables)
                    {
                    // The third argument is true for select statements; update and delete pass
                    // false.
                    TokenSequence classSpecificWhere = m_additionalWhereClause(m_classMap, tableName, true);
                    wb.AndWhere(classSpecificWhere);
                    }
                }
            return wb;
            }

        #region COUNT statements
        
        /// <summary>
        /// Builds COUNT(*) clause of SELECT statement.
        /// </summary>        
        /// <returns>Where count clause for the SELECT statement.</returns>
        private static TokenSequence GetCountSequence()
            {
            TokenSequence ts = new TokenSequence();
            ts.AppendReservedWord(SQLReservedWord.COUNT);
            ts.AppendOpenBracket();
            ts.AppendStar();
            ts.AppendCloseBracket();
            return ts;
            }
        #endregion

        #region general SELECT statements
        /// <summary>
        /// Builds SELECT statement for ECClassMap by creating and combining different pieces like FROM, WHERE, etc.
        /// </summary>
        /// <param name="classMap">class map to build SELECT statement for.</param>
        /// <param name="rootWhereTokenSequence">Where condition TokenSequence for select statement</param>
        /// <param name="getCount">flags what kind of select statement we are building SELECT * or SELECT COUNT(*)</param>
        /// <param name="propertiesToSelect">set of properties to be selected, may be null in this case all properties will be selected</param>
        /// <param name="includeInstanceId">flag controls selection of instance identifiers</param>
        /// <returns>StatementAndParams containing select statement.</returns>
        private StatementAndParams GetSelectStatement(
                        ECClassMap classMap, TokenSequence rootWhereTokenSequence,
                        bool getCount, ICollection<string> propertiesToSelect, bool includeInstanceId)
            {
            return GetSelectStatement(classMap, null, rootWhereTokenSequence, getCount, propertiesToSelect, includeInstanceId);
            }

        /// <summary>
        /// Builds SELECT statement for ECClassMap by creating and combining different pieces like FROM, WHERE, etc.
        /// </summary>
        /// <param name="classMap">class map to build SELECT statement for.</param>
        /// <param name="joinClassMaps">dictionary with pairs (ECClassMap, [(ECClassMap, TokenSequence)]) to define join condition in where clause</param>
        /// <param name="rootWhereTokenSequence">Where condition TokenSequence for select statement</param>
        /// <param name="getCount">flags what kind of select statement we are building SELECT * or SELECT COUNT(*)</param>
        /// <param name="propertiesToSelect">set of properties to be selected, may be null in this case all properties will be selected</param>
        /// <param name="includeInstanceId">flag controls selection of instance identifiers</param>
        /// <returns>StatementAndParams containing select statement.</returns>
        private StatementAndParams GetSelectStatement(
                        ECClassMap classMap, 
                        Dictionary<ECClassMap, Dictionary<ECClassMap, TokenSequence>> joinClassMaps,
                        TokenSequence rootWhereTokenSequence,
                        bool getCount, ICollection<string> propertiesToSelect, bool includeInstanceId)
            {
            // m_classMap is set here and read by the helper methods below, so those helpers are
            // valid only during this call. Concurrent use of one builder instance would mix class
            // maps.
            SQLBuilderHelper.CheckAbilityToSelect(classMap);

            m_classMap = classMap;

            TokenSequence rootTokenSequence = new TokenSequence();

            rootTokenSequence.AppendReservedWord(SQLReservedWord.SELECT);
            if (getCount)
                {
                rootTokenSequence.AppendSequence(GetCountSequence());
                }
            else
                {
                rootTokenSequence.AppendSequence(GetSelectFields(propertiesToSelect, includeInstanceId));
                }
            rootTokenSequence.AppendReservedWord(SQLReservedWord.FROM);
            rootTokenSequence.AppendSequence(GetSelectTables(joinClassMaps));
            TokenSequence whereClause = GetSelectWhere(rootWhereTokenSequence);
            // WHERE is written only when some condition was produced. An unconstrained select
            // returns every row of the joined tables.
            if (null != whereClause && whereClause.Length > 0)
                {
                rootTokenSequence.AppendReservedWord(SQLReservedWord.WHERE);
                rootTokenSequence.AppendSequence(whereClause);
                }

            if (rootTokenSequence.Length < 1)
                {
                throw new SQLStatementBuilderException(LocalizedStrings.UnableToGenerateSELECTStatement);
                }
            else
                {
                try
                    {
                    // Any failure while turning tokens into text is rethrown as
                    // SQLStatementBuilderException, with only the original message kept.
                    return m_tokenSequenceConverter.ToStatementAndParams(rootTokenSequence, m_classMap);
                    }
                catch (Exception ex)
                    {
                    throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.UnableToGenerateSELECTStatementBecauseOfAnError0, ex.Message));
                    }

                }
            }
        #endregion
        #region UPDATE, DELETE where clause
        /// <summary>
        /// Builds Where part after WHERE for update/delete statements by putting InstanceID in the where clause
        /// </summary>
        /// <param name="classMap">class map to build the clause for</param>
        /// <param name="table">table to build clause for</param>
        /// <returns>TokenSequence containing WHERE clause</returns>
        /// <exception cref="SQLStatementBuilderException">if where clause cannot be built because the instance id wasn's specified</exception>
        private TokenSequence UpdateDeleteWhereClause(ECClassMap classMap, String table)
            {
            TokenSequence whereClause = new TokenSequence();
            // Only ID columns stored in this table constrain it. For example, with ID columns
            // T1.ID and T2.ID, the statement for T2 gets "T2.ID = @T2.ID" alone.
            foreach (TableColumn c in classMap.InstanceIDColumns)
                {
                if (c.TableName == table)
                    {
                    if (whereClause.Length > 0)
                        {
                        whereClause.AppendLogicalOperator("AND");
                        }
                    whereClause.AppendColumnToken(c);
                    whereClause.AppendRelationalOperator(ValueComparisonOperation.EqualTo);
                    whereClause.AppendColumnValueReference(c);
                    }
                }

            ECRelationshipMap relationshipMap = classMap as ECRelationshipMap;

            // An empty ID condition is allowed only for relationships other than FK-stored ones.
            // These rely on the class-specific and additional conditions below instead.
            if (whereClause.Length == 0)
                {
                if (relationshipMap == null || relationshipMap.StoringType == RelationshipStoringTypes.FKStored)
                    {
                    throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.UndefinedWHEREClauseInUPDATEDELETEStatementForTable0InTheMappingOf1, table, classMap.ECClassName));
                    }
                }

            // Constants are added only for this table, so a constant that lives in another table
            // does not leak into this statement.
            TokenSequence classSpecificWheres = BuildClassMapSpecificWhereForOneTable(classMap, table);
            if (classSpecificWheres.Length > 0)
                {
                whereClause.AndWhere(classSpecificWheres);
                }

            if (null != m_additionalWhereClause)
                whereClause.AndWhere(m_additionalWhereClause(classMap, table, false));
            return whereClause;
            }
        #endregion

        #region update statement builder
        /// <summary>
        /// Builds SET part of UPDATE FK-Relationship by using foreign key columns as values list
        /// </summary>
        /// <param name="columns">columns to build the clause from</param>
        /// <param name="table">target table</param>
        /// <param name="classMap">target class map</param>
        /// <returns>TokenSequence containing SET clause of SQL statement</returns>
        private static TokenSequence SetClauseFromColumns(ICollection<TableColumn> columns, String table, ECClassMap classMap)
            {            
            TokenSequence setClause = new TokenSequence();
            foreach (TableColumn column in columns)
                {
                // Each column is set from its own value reference: "col = <value of col>". The
                // assignments are separated by commas.
                TokenSequence ts = new TokenSequence();
                ts.AppendColumnToken(column);
                ts.AppendRelationalOperator(ValueComparisonOperation.EqualTo);
                ts.AppendColumnValueReference(column);
                setClause.JoinSequenceByComma(ts);
                }
            // An empty SET is only traced. The UPDATE is still built, and the converter decides
            // what happens next.
            if (0 == setClause.Length)
                {
                Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.ThereAreNoColumnsToUpdateInTheTable0FromThe1SMapping, table, classMap.ECClassName));
                }
            return setClause;
            }

        /// <summary>
        /// Builds UPDATE statement
        /// </summary>
        /// <param name="table">target table</param>
        /// <param name="setClause">sequence with the set part of statement</param>
        /// <param name="whereClause">sequence with the where part of statement</param>
        /// <returns>TokenSequence with the statement</returns>
        private static TokenSequence BuildUpdateStatement(String table, TokenSequence setClause, TokenSequence whereClause)
            {
            TokenSequence statement = new TokenSequence();
            statement.AppendReservedWord(SQLReservedWord.UPDATE);
            statement.AppendTable(table);
            statement.AppendReservedWord(SQLReservedWord.SET);
            statement.AppendSequence(setClause);
            // WHERE is always written, so an empty whereClause leaves "WHERE" with nothing after
            // it.
            statement.AppendReservedWord(SQLReservedWord.WHERE);
            statement.AppendSequence(whereClause);
            return statement;
            }

        /// <summary>
        /// converts tokenSequence to statement and adds it to the list
        /// </summary>
        /// <param name="list">list of statements</param>
        /// <param name="sequence">sequence to convert from</param>
        /// <param name="table">table to use as target in the statement</param>
        private void AppendSequenceAsStatement(List<StatementAndParams> list, TokenSequence sequence, String table)
            {
            // All conversion errors are reported with the UPDATE wording, even when this is called
            // for INSERT statements.
            try
                {
                list.Add(m_tokenSequenceConverter.ToStatementAndParams(sequence, m_classMap));
                }
            catch (Exception e)
                {
                throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.UnableToGenerateUPDATEStatementForTable0BecauseOfAnError1, table, e.Message));
                }
            }

        /// <summary>
        /// The method generates update statement for all of the writable columns of the class map.
        /// </summary>
        /// <param name="classMap">class map to build list of update statements.</param>
        /// <returns>List of UPDATE statements.</returns>
        public List<StatementAndParams> GetUpdateStatements(ECClassMap classMap)
            {
            m_classMap = classMap;
            
            // FK-stored relationships must go through GetFKRelationStatements, because their data
            // is a column in another class's table.
            SQLBuilderHelper.EnsureNotAnFKStoredRelationship(classMap);

            List<StatementAndParams> statements = new List<StatementAndParams>();
            
            WritableColumns writableColumns = SQLBuilderHelper.GetUpdatableColumns(classMap);

            // One UPDATE is built per table holding writable columns. Tables without writable
            // columns get no statement.
            foreach (TableAndItsColumns writableColumnsInOneTable in writableColumns)
                {
                String table = writableColumnsInOneTable.TableName;
                TokenSequence setClause = SetClauseFromColumns(writableColumnsInOneTable.Columns, table, classMap);

                TokenSequence whereClause = UpdateDeleteWhereClause(classMap, table);

                //generate statement
                TokenSequence statementTokenSequence = BuildUpdateStatement(table, setClause, whereClause);
                AppendSequenceAsStatement(statements, statementTokenSequence, table);
                }
            return statements;
            }

        /// <summary>
        /// Updates fk-relationship
        /// </summary>
        /// <param name="relationshipMap">classMap of relation ship to build statements for</param>
        /// <param name="sourceMap">already existing source classMap of the relationship</param>
        /// <param name="targetMap">already existing target classMap of the relationship</param>
        /// <param name="action">Follows LifeCycle of ECClass and it's ECInstances goes to the corresponding SQL command.
        /// UPDATE means that SourceECClass i.e. id of the related object is put to the fk-column of the classMap.
        /// DELETE means that fk-column of the classMap gets NULL value.
        /// INSERT means that related object doesn't exist yet so there is no id but columns are still to be set up.</param>
        /// <returns>statements required to update fk-relationship.</returns>
        private List<StatementAndParams> GetFKRelationStatements(ECRelationshipMap relationshipMap, 
            ECClassMap sourceMap, ECClassMap targetMap, CommitOperationType action)
            {
            SQLBuilderHelper.CheckFKMappings(sourceMap, targetMap, relationshipMap);

            m_classMap = relationshipMap;

            String table = relationshipMap.Tables[0];

            // The relationship's own first table is the one being updated. Only that table is
            // handled.
            TokenSequence whereClause = UpdateDeleteWhereClause(relationshipMap, table);

            ListOfColumns updateableColumns;
            //GetFKUpdateAndWhere returns tokensequence for the where clause, where is not completed!
            // contains relation instance ID parameterization only, and needs to be combined with key
            TokenSequence fkWhere;

            SQLBuilderHelper.GetFKUpdateAndWhere(relationshipMap, action, sourceMap, targetMap, out updateableColumns, out fkWhere);
            // The FK part comes first and the instance ID and class conditions are ANDed after it.
            fkWhere.AndWhere(whereClause);

            WritableColumns writableColumns = SQLBuilderHelper.GetUpdatableColumnsOfFK(relationshipMap);

            // add columns that need update from updateableColumns that is build in getFKUpdateAndWhere
            writableColumns.AddListOfColumns(updateableColumns,
              relationshipMap.SourceKey.Empty ? LocalizedStrings.IDOfTheSourceClass : LocalizedStrings.IDOfTheTargetClass);

            TokenSequence setClause = SetClauseFromColumns(writableColumns.ColumnsOf(table), table, relationshipMap);

            // For DELETE the row itself stays, and every assigned value becomes NULL, which cuts
            // the link. Column names and operators are kept token for token.
            if (action == CommitOperationType.DELETE)
                {
                TokenSequence nulledSetClause = new TokenSequence();
                //replace values for all ColumnValueReferenceToken with null
                foreach (Token t in setClause.Tokens)
                    {
                    if (t is ColumnValueReferenceToken)
                        {
                        // Only value references are replaced. Column tokens, operators and commas
                        // are copied unchanged, so the SET shape stays the same.
                        nulledSetClause.AppendValue(null);
                        }
                    else
                        {
                        nulledSetClause.AppendToken(t);
                        }
                    }
                setClause = nulledSetClause;
                }
            //build
            TokenSequence statementTokenSequence = BuildUpdateStatement(table, setClause, fkWhere);

            //append
            List<StatementAndParams> statementAndParams = new List<StatementAndParams>();
            AppendSequenceAsStatement(statementAndParams, statementTokenSequence, table);
            return statementAndParams;
            }

        #endregion

        #region insert statements builders

        /// <summary>
        /// The method generates insert statement for all of the writable columns of the class map.
        /// </summary>
        /// <param name="classMap">class map to build list of insert statements.</param>
        /// <returns>List of INSERT statements.</returns>
        public List<StatementAndParams> GetInsertStatements(ECClassMap classMap)
            {
            m_classMap = classMap;

            SQLBuilderHelper.EnsureNotAnFKStoredRelationship(classMap);
            SQLBuilderHelper.BasicCheck(classMap);

            WritableColumns writableColumns = SQLBuilderHelper.GetInsertableColumns(classMap);

            // The order matters. PK columns are added first. Class-specification and
            // caller-supplied columns come next. Obligatory defaults come last, because they are
            // added only for columns still absent.
            InsertPK(writableColumns);

            ColumnValues values = new ColumnValues();

            InsertClassSpecification(writableColumns, values);
            InsertAdditionalColumns(writableColumns, values);
            InsertColumnsDefaultValues(writableColumns, values);

            List<StatementAndParams> statements = new List<StatementAndParams>();
            foreach (TableAndItsColumns writableColumnsInOneTable in writableColumns)
                {
                TokenSequence statementTokenSequence = BuildInsertStatement(writableColumnsInOneTable.Columns, values, writableColumnsInOneTable.TableName);
                AppendSequenceAsStatement(statements, statementTokenSequence, writableColumnsInOneTable.TableName);
                }
            return statements;
            }

        /// <summary>
        /// Inserts Primary Key columns
        /// </summary>
        /// <param name="wcs">the list of columns to add the primary key column to</param>
        private void InsertPK(WritableColumns wcs)
            {
            foreach (String table in m_classMap.Tables)
                {
                Table t = GetTable(table);
                // PK columns are added only when the table has a key and a generator is named for
                // it, and that generator is not the database. A database-generated key is left
                // out, so the database fills it.
                if (null != t.PrimaryKey && m_classMap.InsertStatement.PrimaryKeyGenerators.ContainsKey(table) && m_classMap.InsertStatement.PrimaryKeyGenerators[table] != SQLBuilderConstants.PKIsGeneratedByDatabase)
                    // pk is auto generated, column works as auto id and is omitted in insert statement
                    {
                    foreach (Column column in ((Key)t.PrimaryKey).Columns)
                        {
                        TableColumn tc = new TableColumn(table, column.Name);

                        // this is the epmty column that has to be a part of the statement builder - identity becomes the value
                        wcs.AddColumn(tc, string.Format(CultureInfo.InvariantCulture, LocalizedStrings.SPrimaryKey, table));
                        }
                    }
                }
            }

        /// <summary>
        /// Insert class argument specification columns:
        /// this is the ECClass, view, sub-class etc constrains that shoudl be
        ///  inserted to the inline view class
        /// </summary>
        /// <param name="wcs">writable column set class defines error message that gets thrown in assure operation in case the appropriate query parameter was not set</param>
        /// <param name="values">columns and values to insert</param>
        private void InsertClassSpecification(WritableColumns wcs, ColumnValues values)
            {
            // A class defined by a custom WHERE string has no constant columns to write. Its
            // inserts are left without class-specification values.
            if (false == String.IsNullOrEmpty(m_classMap.SelectStatement.Where))
                {
                return;
                }

            foreach (ClassSpecificationColumn column in m_classMap.ConstantColumns.Values)
                {
                // Only EqualTo and IsNull give one definite value to write. Other comparisons,
                // such as In or NotIn, add nothing to the insert.
                if (ValueComparisonOperation.EqualTo == column.ComparisonOperation)
                    {
                    wcs.AddColumn(column, LocalizedStrings.ClassSpecificationColumn); 
                    values.Add(column.FullName, column.Value);
                    }
                else if (ValueComparisonOperation.IsNull == column.ComparisonOperation)
                    {
                    wcs.AddColumn(column, LocalizedStrings.ClassSpecificationColumn);
                    values.Add(column.FullName, DBNull.Value);
                    }
                }
            }

        /// <summary>
        /// Inserts obligatory to supply columns for consistency of the database:
        /// there might be one to one tables with obligatory key constraints,
        /// or this might be user application neccessity
        /// </summary>
        /// <param name="wcs">writable column set class defines error message that gets thrown in assure operation in case the appropriate query parameter was not set</param>
        /// <param name="values">columns and values to insert</param>
        private void InsertColumnsDefaultValues(WritableColumns wcs, ColumnValues values)
            {
            foreach (TableColumnWithValue tcv in m_classMap.InsertStatement.ObligatoryDefaultValues.Values)
                {
                // insert default value inly if the column was not populated with the class specification or instance property
                // or additions
                if (wcs.ContainsColumn(tcv) == false)
                    {
                    wcs.AddColumn(tcv, LocalizedStrings.ObligatoryToBeSetColumn);
                    values.Add(tcv.FullName, tcv.Value);
                    }
                }
            }

        /// <summary>
        /// inserts additional columns that are provided through biset/embedded sql query
        /// </summary>
        /// <param name="wcs">the writeable columns to check columns from</param>
        /// <param name="values">the values to set up</param>
        private void InsertAdditionalColumns(WritableColumns wcs, ColumnValues values)
            {
            // add additional columns to the insert statement that are not yet defined by the biset mapping
            if (m_additionalColumns == null)
                {
                return;
                }

            foreach (String tableName in m_classMap.Tables)
                {
                // Every name the delegate returns is added for that table. A duplicate of an
                // existing column is handled by WritableColumns.AddColumn and ColumnValues.Add.
                ColumnValues vs = m_additionalColumns(m_classMap, tableName);
                foreach (String columnName in vs.Keys)
                    {
                    TableColumn tc = new TableColumn(tableName, columnName);
                    wcs.AddColumn(tc, LocalizedStrings.AdditionalColumnProvidedByAnUpperLayerPlugin);
                    values.Add(tc.FullName, vs[columnName]);
                    }
                }
            }
        /// <summary>
        /// builds insert statement from the tableSingleInserProxy's columns and values, each value is refered as parameter.
        /// </summary>
        /// <param name="fields">columns to be set from properties of one wsdoman object.</param>
        /// <param name="colValues">values to be set up before insert</param>
        /// <param name="forTable">the table of the fields and values that get into the statement</param>
        /// <returns>tokenSequence representing insert sql statement.</returns>
        private static TokenSequence BuildInsertStatement(ICollection<TableColumn> fields, ColumnValues colValues, String forTable)
            {
            TokenSequence fieldsTS = new TokenSequence();
            foreach (TableColumn field in fields)
                {
                // Columns with a known value get it inline. All others become value references
                // that are filled from the instance when the statement runs.
                if (colValues.ContainsKey(field.FullName))
                    {
                    fieldsTS.AppendValue(colValues[field.FullName]);
                    }
                else
                    {
                    fieldsTS.AppendColumnValueReference(field);
                    }
                }
            TokenSequence statementTokenSequence = new TokenSequence();

            statementTokenSequence.AppendReservedWord(SQLReservedWord.INSERT);
            statementTokenSequence.AppendReservedWord(SQLReservedWord.INTO);
            statementTokenSequence.AppendTable(forTable);
            statementTokenSequence.AppendOpenBracket();
            // The column list and the value list are built from the same fields collection in the
            // same order, so the positions line up.
            statementTokenSequence.AppendSequenceSeparated(new TokenSequence(typeof(ColumnToken), fields));
            statementTokenSequence.AppendCloseBracket();

            statementTokenSequence.AppendReservedWord(SQLReservedWord.VALUES);

            statementTokenSequence.AppendOpenBracket();
            statementTokenSequence.AppendSequenceSeparated(fieldsTS);
            statementTokenSequence.AppendCloseBracket();
            
            return statementTokenSequence;
            }

        #endregion

        #region delete statement builders
        /// <summary>
        /// The method generates delete statement to remove one object by its 'classId'/'instanceId' pair.
        /// </summary>
        /// <param name="classMap">class map to build list of delete statements.</param>
        /// <returns>List of DELETE statements.</returns>
        public List<StatementAndParams> GetDeleteStatements(ECClassMap classMap)
            {
            SQLBuilderHelper.BasicCheck(classMap);
            SQLBuilderHelper.EnsureNotAnFKStoredRelationship(classMap);

            m_classMap = classMap;
            List<StatementAndParams> statements = new List<StatementAndParams>();

            //according to mapping: iterate over the tables and write delete statement for each.
            //embrace each item into brackets because they contain parameter substitution
            foreach (String table in m_classMap.Tables)
                {
                TokenSequence whereClause = UpdateDeleteWhereClause(m_classMap, table);
                // Fewer than three tokens means not even one "column = value" comparison. Such a
                // delete would have no real filter, so it is refused.
                if (null == whereClause || whereClause.Length < 3)
                    {
                    throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.UndefinedWHEREClauseForDELETEStatementForTable0, table));
                    }

                // The delegate condition is ANDed here as well as inside UpdateDeleteWhereClause.
                if (m_additionalWhereClause != null)
                    {
                    TokenSequence addedWhereClause = m_additionalWhereClause(classMap, table, false);
                    whereClause.AndWhere(addedWhereClause);
                    }

                TokenSequence statementTokenSequence = new TokenSequence();
                statementTokenSequence.AppendReservedWord(SQLReservedWord.DELETE);
                statementTokenSequence.AppendReservedWord(SQLReservedWord.FROM);
                statementTokenSequence.AppendTable(table);
                statementTokenSequence.AppendReservedWord(SQLReservedWord.WHERE);
                statementTokenSequence.AppendSequence(whereClause);

                try
                    {
                    // Each statement goes to the front, so the statements come out in reverse
                    // table order. The first mapped table is deleted last.
                    statements.Insert(0, m_tokenSequenceConverter.ToStatementAndParams(statementTokenSequence, m_classMap));
                    }
                catch (Exception e)
                    {
                    throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.UnableToGenerateDELETEStatementForTable0BecauseOfAnError1, table, e.Message));
                    }
                }
            return statements;
            }
        #endregion

        #region relationship update, insert, and delete
        /// <summary>
        /// Updates a relationship for object pair
        /// </summary>
        /// <param name="relMap">classMap of the relationship to build statements for</param>
        /// <param name="sourceMap">source classMap of the relationship</param>
        /// <param name="targetMap">target classMap of the relationship</param>
        /// <returns>list of StatementAndParams for the relationship</returns>
        public List<StatementAndParams> GetRelationshipUpdateStatements(ECRelationshipMap relMap, ECClassMap sourceMap, ECClassMap targetMap)
            {
            // FK-stored relationships update the owning class's row. All other relationships are
            // handled like ordinary classes.
            if (relMap.IsFKRelationship)
                {
                return GetFKRelationStatements(relMap, sourceMap, targetMap, CommitOperationType.UPDATE);
                }

            return GetUpdateStatements(relMap);
            }

        /// <summary>
        /// Inserts a relationship for object pair
        /// </summary>
        /// <param name="relMap">relationship map to work with</param>
        /// <param name="sourceMap">source classMap of the relationship</param>
        /// <param name="targetMap">target classMap of the relationship</param>
        /// <returns>list of StatementAndParams to do the job</returns>
        public List<StatementAndParams> GetRelationshipInsertStatements(ECRelationshipMap relMap, ECClassMap sourceMap, ECClassMap targetMap)
            {
            // An FK insert is an UPDATE that fills the foreign-key column of an existing row; no
            // row is inserted.
            if (relMap.IsFKRelationship)
                {
                return GetFKRelationStatements(relMap, sourceMap, targetMap, CommitOperationType.INSERT);
                }
            
            return GetInsertStatements(relMap);
            }

        /// <summary>
        /// Deletes a relationship for object pair
        /// </summary>
        /// <param name="relMap">relationship map to work with</param>
        /// <param name="sourceMap">source classMap</param>
        /// <param name="targetMap">target classMap</param>
        /// <returns>list of StatementAndParams to do the job</returns>
        public List<StatementAndParams> GetRelationshipDeleteStatements(ECRelationshipMap relMap, ECClassMap sourceMap, ECClassMap targetMap)
            {
            // An FK delete is an UPDATE that sets the foreign-key columns to NULL.
            if (relMap.IsFKRelationship)
                {
                return GetFKRelationStatements(relMap, sourceMap, targetMap, CommitOperationType.DELETE);
                }

            return GetDeleteStatements(relMap);
            }
        #endregion
        /// <summary>
        /// The method generates statements of corresponding type.
        /// </summary>
        /// <param name="type">Type of generatable set of sql statements.</param>
        /// <param name="classMap">class map to build set of statements of specified type for.</param>
        /// <returns>List of generated SQL statements.</returns>
        /// <exception cref="SQLStatementBuilderException">if the type of commit is unknown it will scream.</exception>
        public List<StatementAndParams> GetStatementsByType(CommitOperationType type, ECClassMap classMap)
            {
            return GetStatementsByType(type,classMap,null,null);
            }
        /// <summary>
        /// The method generates statements of corresponding type for given relationship and given roles.
        /// </summary>
        /// <param name="type">Type of generatable set of sql statements.</param>
        /// <param name="classMap">classMap for relationship that is being saved.</param>
        /// <param name="sourceMap">source ClassMap</param>
        /// <param name="targetMap">target ClassMap</param>
        /// <returns>List of generated SQL statements.</returns>
        /// <exception cref="SQLStatementBuilderException">if the type of commit is unknown it will scream.</exception>
        public List<StatementAndParams> GetStatementsByType(CommitOperationType type,
                                                            ECClassMap classMap,
                                                            ECClassMap sourceMap,
                                                            ECClassMap targetMap)
            {
            ECRelationshipMap relClassMap = classMap as ECRelationshipMap;
            if (relClassMap != null)
                {
                switch (type)
                    {
                    case CommitOperationType.SELECT:
                        List<StatementAndParams> selStatementsParams = new List<StatementAndParams>();
                        // A relationship select goes through the FK overload, which checks both
                        // class maps and stores them for the FROM and column building.
                        selStatementsParams.Add(GetSelectStatement(relClassMap, sourceMap, targetMap, null));
                        return selStatementsParams;
                    case CommitOperationType.INSERT:
                        return GetRelationshipInsertStatements(relClassMap, sourceMap, targetMap);
                    case CommitOperationType.UPDATE:
                        return GetRelationshipUpdateStatements(relClassMap, sourceMap, targetMap);
                    case CommitOperationType.DELETE:
                        return GetRelationshipDeleteStatements(relClassMap, sourceMap, targetMap);
                    default:
                        throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.UnknownStatementsType0RequestedForTheClass1, type, classMap.ECClassName));
                    }
                }
            else
                {
                switch (type)
                    {
                    case CommitOperationType.SELECT:
                        List<StatementAndParams> selStatementsParams = new List<StatementAndParams>();
                        // A plain class select has no WHERE condition, so every row of the class
                        // is selected.
                        selStatementsParams.Add(GetSelectStatement(classMap, null));
                        return selStatementsParams;
                    case CommitOperationType.INSERT:
                        return GetInsertStatements(classMap);
                    case CommitOperationType.UPDATE:
                        return GetUpdateStatements(classMap);
                    case CommitOperationType.DELETE:
                        return GetDeleteStatements(classMap);
                    default:
                        throw new SQLStatementBuilderException(string.Format(CultureInfo.InvariantCulture, LocalizedStrings.UnknownStatementsType0RequestedForTheClass1, type, classMap.ECClassName));
                    }
                }
            }

        /// <summary>
        /// The method builds a 'where' statement token sequence covering not only ecsql-set up constraints.
        /// </summary>
        /// <param name="classMap">the class map to build the statement for.</param>
        /// <returns>TokenSequence that is needed to be added to the statement.</returns>
        public static TokenSequence BuildClassMapSpecificWhereForSelect(ECClassMap classMap)
            {
            return BuildClassMapSpecificWhereForOneTable(classMap, null);
            }

        /// <summary>
        /// The method collects class specification data out of all available.
        /// Like ECClass, ECSubClass or ECView.
        /// </summary>
        /// <param name="classMap">the class map to build the statement for.</param>
        /// <param name="forTable">the table that we are building the class specification clause for, needed only for update and delete</param>
        /// <returns>TokenSequence that is needed to be added to the statement.</returns>
        public static TokenSequence BuildClassMapSpecificWhereForOneTable(ECClassMap classMap, String forTable)
            {
            TokenSequence ts = new TokenSequence();
            // A custom WHERE string replaces all constant-column conditions. It is emitted for
            // select (forTable null) or for the only table of a single-table class. Otherwise
            // nothing is added.
            if (false == String.IsNullOrEmpty(classMap.SelectStatement.Where))
                {
                if (null == forTable || classMap.Tables.Count == 1 && forTable == classMap.Tables[0])
                    {
                    //this is selection so we can put custom where string in
                    ts.AppendCustomWhere(classMap);
                    }
                return ts;
                }

            foreach (ClassSpecificationColumn column in classMap.ConstantColumns.Values)
                {
                // A null or empty forTable means select, so constants from every table are
                // included.
                if (String.IsNullOrEmpty(forTable) || (forTable == column.TableName))
                    {
                    if (ts.Length > 0)
                        {
                        ts.AppendLogicalOperator("AND");
                        }
                    //build one column name comparison
                    ts.AppendTableColumn(column);
                    ts.AppendRelationalOperator(column.ComparisonOperation);
                    // IsNull and IsNotNull take no operand, so no value follows the operator.
                    if (column.ComparisonOperation != ValueComparisonOperation.IsNull && 
                        column.ComparisonOperation != ValueComparisonOperation.IsNotNull)
                        {
                        string value = column.Value;
                        if (column.ComparisonOperation == ValueComparisonOperation.In ||
                            column.ComparisonOperation == ValueComparisonOperation.NotIn)
                            {
                            // In and NotIn values are stored as one comma-separated string. For
                            // example, "a, b ,c" becomes the three values a, b and c. A value that
                            // itself contains a comma cannot be expressed.
                            string[] subValues = value.Split(',');
                            for (int i=0;i<subValues.Length;i++)
                                {
                                subValues[i] = subValues[i].Trim();
                                }                            
                            ts.AppendValues(subValues.GetEnumerator());
                            }
                        else
                            {
                            ts.AppendValue(value);
                            }
                        }
                    }
                }
            return ts;
            }
        }
    }
