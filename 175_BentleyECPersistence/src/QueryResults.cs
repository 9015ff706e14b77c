using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;
using static Bentley.ECObjects.ECObjectsException;
using Bentley.ECSystem;
using Bentley.ECSystem.Logging;
using System.Runtime.Serialization;

namespace Bentley.EC.Persistence
	{
	[DataContractAttribute()]
	public class QueryResults : PageableContainer<IECInstance>, IPageableContainerExposingDataSets
		{
		const string COLUMN_PRIMARYKEY = "_PrimaryKey";
		const string COLUMN_FOREIGNKEY = "_ForeignKey";
		const string COLUMNNAME_SEPARATOR_TOKEN = "$";
		[DataMemberAttribute()]
		private ECQuery m_query;
		private DataSet m_resultSet;

		public const string QUERY_RESULTS_TABLENAME = "ObjectQueryResults";

	    /// <summary>the AS logger</summary>
	    private static Logging.ILogger m_logger = null;

	    private static Logging.ILogger Logger
	        {
	        get
	            {
	            if ( null == m_logger )
	                {
	                m_logger = LoggerManager.CreateLogger ("Bentley.EC.Persistence.PageableContainer");
	                }
	            return m_logger;
	            }
	        }

        /// <summary>
        /// QueryResults constructor
        /// </summary>
        /// <param name="connection">the connection of these results</param>
        /// <param name="elementCount">Number of elements in the data source</param>
        /// <param name="pageSize">Size of one page</param>
        /// <param name="resultSupplier">A delegate for getting pages</param>
        /// <param name="query">the query</param>
	    public QueryResults (Bentley.ECSystem.Repository.RepositoryConnection connection, int elementCount, int pageSize, IPageableContainerDataSupplier<IECInstance> resultSupplier, ECQuery query)
	        : this (connection, elementCount, pageSize, -1, resultSupplier, query)
	        {
	        }

        /// <summary>
        /// QueryResults constructor taking its page size and cached page count from the query settings.
        /// </summary>
        public QueryResults (Bentley.ECSystem.Repository.RepositoryConnection connection, int elementCount, ECQuerySettings querySettings, IPageableContainerDataSupplier<IECInstance> resultSupplier, ECQuery query)
            : this (connection, elementCount, querySettings.PageSize, querySettings.CachedPageCount, resultSupplier, query)
            {
            m_querySettings = querySettings;
            }

        private ECQuerySettings m_querySettings;

        /// <summary> The settings these results were made with; results made with a plain page size get settings of that size. </summary>
        public ECQuerySettings QuerySettings
            {
            get { return m_querySettings ?? new ECQuerySettings (PageSize); }
            }

        private Dictionary<string, IECInstance> m_potentialDuplicates = new Dictionary<string, IECInstance>();

        private bool m_removeDuplicates = true;  //true means to remove duplicate instances from the results.

        /// <summary>
        /// QueryResults constructor
        /// </summary>
        /// <param name="connection">the connection of these results</param>
        /// <param name="elementCount">Number of elements in the data source</param>
        /// <param name="pageSize">Size of one page</param>
        /// <param name="resultSupplier">A delegate for getting pages</param>
        /// <param name="query">The query</param>
        /// <param name="numberOfPreviousPagesToCache">Number of previous pages to keep in cache.  A value of -1 implies that no maximum number of pages is specified.</param>
        public QueryResults(Bentley.ECSystem.Repository.RepositoryConnection connection, int elementCount, int pageSize, int numberOfPreviousPagesToCache, IPageableContainerDataSupplier<IECInstance> resultSupplier, ECQuery query)
            : base (connection, elementCount, pageSize, numberOfPreviousPagesToCache, resultSupplier)
            {
            if (null == query)
                throw ThrowingPolicy.Apply(new ArgumentNullException("query"));

            m_query = query;

            // Duplicate removal is off unless the environment variable turns it on, whatever the
            // field initializer says.
            m_removeDuplicates = GetEnvironmentVariableBoolValue("WIP_RemoveDuplicatesFromQueryResults", false);

            // Setup may turn m_removeDuplicates back off when the select clause names no related
            // classes.
            if (m_removeDuplicates)
                this.InitializeForDuplicateRemoval();
            }

        /// <summary>
        /// Returns a bool value based on an environment variable value. Useful for allowing
        /// quick bool changes to behavior without rebuilding... but shouldn't 
        /// be needed in the product
        /// </summary>
        /// <param name="defaultValue">Value to return if environment variable missing or value cannot be converted</param>
        static private bool GetEnvironmentVariableBoolValue(string environmentVariableName, bool defaultValue)
            {
            string value = Environment.GetEnvironmentVariable(environmentVariableName);
            if (null == value)
                return defaultValue;
            try
                {
                // "1" and "0" are taken before Boolean.Parse, which only accepts "true" or "false"
                // in any case, with surrounding spaces allowed.
                if (value == "1")
                    return true;
                if (value == "0")
                    return false;
                return System.Boolean.Parse(value);
                }
            catch (Exception e)
                {
                Logger.error("Value of environment variable \"" + environmentVariableName + "\" (" + value + ") cannot be converted to a boolean. Use \"true\" or \"false\" or \"1\" or \"0\".\nException: " + e.ToString());
                return defaultValue;
                }
            }

        public ECQuery ContainerQuery
			{
            get { return m_query; }
			}

		public IECInstance GetResultAtPageIndex(int index)
			{
			return this[index];
			}



		#region IPageableContainerExposingDataSets Members

		/// <summary>
		/// Ensures one table per search class and adds its columns, reusing a table that is already
		/// in the set. Returns the last table touched, or null for a null set or an empty class
		/// list.
		/// </summary>
		private static DataTable InitializeDataSetSchema(ECQuery query, DataSet dataSet)
			{
			if (null == dataSet)
				return null;
			DataTable table = null;
			foreach (SearchClass sc in query.SearchClasses)
				{
				if (!dataSet.Tables.Contains(sc.Class.Name))
					{
					table = new DataTable(sc.Class.Name);
					dataSet.Tables.Add(table);
					}
				else
					table = dataSet.Tables[sc.Class.Name];
				// This runs again on every call. Existing columns are skipped by name and existing
				// child tables and relations by name, so the schema only grows.
				AddColumnsToTable(sc.Class, query.SelectClause, table, dataSet, null);
				}
			return table;
			}


		/// <summary>
		/// Looks the table up by class name alone. It returns null when the schema was never set up
		/// for that class, and the caller turns that into an exception.
		/// </summary>
		private static DataTable GetTableFromInstance(DataSet dataSet, ECQuery query, IECInstance instance)
			{
			if (null == instance)
				throw ThrowingPolicy.Apply(new ArgumentNullException("instance"));
			IECClass ecClass = instance.ClassDefinition;
			if (!query.ContainsSearchClass(ecClass))
				throw ThrowingPolicy.Apply(new ProgrammerException("Instance must refer to class in the query"));

			DataTable instanceTable = dataSet.Tables[ecClass.Name];
			return instanceTable;
			}

		public DataSet GetPageAsDataSet()
			{
			// A remote client, when present, builds the set itself and no local tables are filled.
			if (null != ServiceClient)
			    {
                return ServiceClient.GetPageAsDataSet();
			    }

            // The same DataSet is reused across calls, so a caller holding the previous result
            // sees its rows replaced.
            if (null == m_resultSet)
                m_resultSet = new DataSet();
            InitializeDataSetSchema(m_query, m_resultSet);

            //Clear existing data
            for (int i = m_resultSet.Tables.Count - 1; i >= 0; i--)
                {
                m_resultSet.Tables[i].Clear();
                }

            foreach (var element in ElementsInCurrentPage)
                {
                AddRowFromInstance(m_resultSet, m_query, element, null, null);
                }

            return m_resultSet;
			}

		public DataSet GetAllAsDataSet()
			{
            if (null != ServiceClient)
                {
                return ServiceClient.GetAllAsDataSet();
                }

            if (null == m_resultSet)
                m_resultSet = new DataSet();
            // Same steps as GetPageAsDataSet, but every page is loaded, so the row count is the
            // full element count.
            InitializeDataSetSchema(m_query, m_resultSet);

            //Clear existing data
            for (int i = m_resultSet.Tables.Count - 1; i >= 0; i--)
                {
                m_resultSet.Tables[i].Clear();
                }

            foreach (var element in ElementsInAllPages)
                {
                AddRowFromInstance(m_resultSet, m_query, element, null, null);
                }

            return m_resultSet;
			}
		#endregion
        /// <summary>
        /// Add the instance's data to the dataset
        /// </summary>
        public static void AddElementToDataset (ECQuery query, IECInstance instance, DataSet dataSet)
            {
            // A null set or instance is silently ignored, but a null query would fail in schema
            // setup.
            if (null == dataSet || null == instance)
                return;

            QueryResults.InitializeDataSetSchema(query, dataSet);
            QueryResults.AddRowFromInstance(dataSet, query, instance, null, null);
            }
		static DataColumn GetPrimaryKey(DataTable table)
			{
			// The primary key column is added only when a struct or array property first needs a
			// relation to a child table. Tables without such properties have no key column.
			DataColumn key = table.Columns[COLUMN_PRIMARYKEY];
			if (null != key)
				return key;

			key = table.Columns.Add(COLUMN_PRIMARYKEY);
			key.DataType = typeof(int);
			// The key auto-increments from 0 within the table. Clear() does not reset the seed, so
			// keys keep rising across refills.
			key.AutoIncrement = true;
			return key;
			}
		static DataColumn GetForeignKey(DataTable table)
			{
			DataColumn key = table.Columns[COLUMN_FOREIGNKEY];
			if (null != key)
				return key;
			// The foreign key has no AutoIncrement. It is set by hand to the parent row's key
			// value.
			key = table.Columns.Add(COLUMN_FOREIGNKEY);
			key.DataType = typeof(int);
			return key;
			}

		static private string TablenameForStructOrArrayProperty(IECClass ecClass, IECProperty property)
			{
			// The child table name is the class name and property name joined by "-", for example
			// "Pipe-Flanges". The same property on different classes gets separate tables.
			return ecClass.Name + "-" + property.Name;
			}

		static private string ChildTablenameForStructOrArrayProperty(DataTable table, IECClass ecClass, IECProperty property, string columnPrefix)
			{
			// Properties of related classes live in the parent's table, so their child tables are
			// named per parent table.
			if (String.IsNullOrEmpty(columnPrefix))
				return TablenameForStructOrArrayProperty(ecClass, property);
			return table.TableName + "-" + columnPrefix + property.Name;
			}

		static string RelationNameToSecondaryTable(DataTable primaryTable, DataTable secondaryTable)
			{
			return primaryTable.TableName + "_to_" + secondaryTable.TableName;
			}
		static void StandardizeColumnPrefix(ref string columnPrefix)
			{
			// Turns null into "" and gives a non-empty prefix a trailing "$", for example
			// "HasValve" becomes "HasValve$". An empty prefix stays empty, so top-level columns
			// have no separator.
			if (null == columnPrefix)
				columnPrefix = "";
			else if (columnPrefix.Length > 0)
				columnPrefix = columnPrefix + COLUMNNAME_SEPARATOR_TOKEN;
			}

		/// <summary>
		/// Adds one column per primitive property. It creates a child table and a relation for each
		/// struct property and each array property. With no criteria, or with select-all, all
		/// properties are used, including inherited ones.
		/// </summary>
		static void AddPropertyColumnsToTable(IECClass ecClass, SelectCriteria selectCriteria, DataTable table, DataSet dataSet, string columnPrefix)
			{
			DataColumn column = null;
			System.Collections.IEnumerator iter;
			if (null == selectCriteria || selectCriteria.SelectAllProperties)
				iter = ecClass.GetEnumerator(true);
			else
				iter = selectCriteria.SelectedProperties.GetEnumerator();
			while (iter.MoveNext())
				{
				IECProperty property = iter.Current as IECProperty;
				// A property that does not resolve to IECProperty makes this throw a
				// NullReferenceException, not a logged error.
				if (property.Type is IECPrimitiveType)
					{
					column = new DataColumn(columnPrefix + property.Name);
					column.Caption = property.DisplayLabel;
					column.DataType = ((IECPrimitiveType)property.Type).NativeCLRType;
					// If the name is already taken, the first column's type and caption are kept.
					if (!table.Columns.Contains(column.ColumnName))
						table.Columns.Add(column);
					}
				else if (property.Type is IECClass)
					{
					string tableName = ChildTablenameForStructOrArrayProperty(table, ecClass, property, columnPrefix);
					DataTable secondaryTable = dataSet.Tables[tableName];
					if (null == secondaryTable)
						{
						secondaryTable = new DataTable(tableName);
						dataSet.Tables.Add(secondaryTable);
						// Child table columns get an empty prefix and no select criteria, so every
						// property of the struct is included.
						AddColumnsToTable(property.Type as IECClass, null, secondaryTable, dataSet, "");
						}
					// One relation per parent and child pair. A second parent class reaching the
					// same child table name gets its own relation, because relation names include
					// the parent table.
					string relationName = RelationNameToSecondaryTable(table, secondaryTable);
					if (null == dataSet.Relations[relationName])
						{
						DataColumn parentColumn = GetPrimaryKey(table);
						DataColumn childColumn = GetForeignKey(secondaryTable);
						DataRelation relation = new DataRelation(relationName, parentColumn, childColumn);
						dataSet.Relations.Add(relation);
						}
					}
				else if (property.Type is IECArrayType)
					{
					IECType elementType = (property.Type as IECArrayType).ElementType;
					string tableName = ChildTablenameForStructOrArrayProperty(table, ecClass, property, columnPrefix);
					DataTable secondaryTable = dataSet.Tables[tableName];
					if (null == secondaryTable)
						{
						secondaryTable = new DataTable(tableName);
						dataSet.Tables.Add(secondaryTable);
						IECPrimitiveType primType;
						IECClass structClass;
						if (null != (primType = elementType as IECPrimitiveType))
							{
							// A primitive array's value column is named after the element type,
							// which the fill code relies on in detailRow[elementType.Name].
							DataColumn dataColumn = new DataColumn(elementType.Name);
							dataColumn.Caption = elementType.DisplayLabel;
							dataColumn.DataType = primType.NativeCLRType;
                            if (!secondaryTable.Columns.Contains(dataColumn.ColumnName))
							    secondaryTable.Columns.Add(dataColumn);
							}
						else if (null != (structClass = elementType as IECClass))
							{
							AddColumnsToTable(structClass, null, secondaryTable, dataSet, "");
							}
						else
							{
							LoggerManager.LogErrorAndAssert ( Logger, "Property type '" + elementType.Name + "' not supported", true);
							}
						}
					string relationName = RelationNameToSecondaryTable(table, secondaryTable);
					if (null == dataSet.Relations[relationName])
						{
						DataColumn parentColumn = GetPrimaryKey(table);
						DataColumn childColumn = GetForeignKey(secondaryTable);
						DataRelation relation = new DataRelation(relationName, parentColumn, childColumn);
						dataSet.Relations.Add(relation);
						}
					}
				else
					{
					LoggerManager.LogErrorAndAssert ( Logger, "AddColumnsToTable does not support property type '" + property.Type.Name + "'", true);
					}
				}
			}






		static void AddColumnsToTable(IECClass ecClass, SelectCriteria selectCriteria, DataTable table, DataSet dataSet, string columnPrefix)
			{
			StandardizeColumnPrefix(ref columnPrefix);

			AddPropertyColumnsToTable(ecClass, selectCriteria, table, dataSet, columnPrefix);

			if (null != selectCriteria)
				{
				foreach (RelatedInstanceSelectCriteria ric in selectCriteria.SelectedRelatedInstances)
					{
					// Related-instance columns go into the same table under a prefix built from
					// the relationship name. Nested relations chain the prefix, for example
					// "A$B$Prop".
					AddColumnsToTable(ric.RelatedClassSpecifier.RelatedClass, ric, table, dataSet, columnPrefix + ric.RelatedClassSpecifier.RelationshipClass.Name);
					}
				}
			}

		/// <summary>
		/// Fills the row for one instance and adds child rows for its struct and array properties.
		/// The property walk must match AddPropertyColumnsToTable so that every column looked up
		/// exists.
		/// </summary>
		static void AddPropertyValuesToRowFromInstance(DataSet dataSet, DataTable instanceTable, IECClass ecClass, SelectCriteria selectCriteria, IECValueContainer instance, DataRow row, string columnPrefix)
			{
			System.Collections.IEnumerator iter;
			if (null == selectCriteria || selectCriteria.SelectAllProperties)
				iter = ecClass.GetEnumerator(true);
			else
				iter = selectCriteria.SelectedProperties.GetEnumerator();

			int primaryKeyValue = 0;
			DataColumn primaryKeyColumn = instanceTable.Columns[COLUMN_PRIMARYKEY];
			if (null != primaryKeyColumn)
				{
				// The row must already be in its table, so the auto-increment key is assigned
				// before child rows copy it.
				primaryKeyValue = (int)row[primaryKeyColumn];
				}
			while (iter.MoveNext())
				{
				IECProperty property = iter.Current as IECProperty;
				if (property.Type is IECPrimitiveType)
					{
					DataColumn column = instanceTable.Columns[columnPrefix + property.Name];
					try
						{
						// Null or missing-null values leave the cell at DBNull.
						if (null != instance[property.Name] && !instance[property.Name].IsNull)
							{
							row[column] = instance[property.Name].NativeValue;
							}
						}
					catch (PropertyNotFound)
						{
						LoggerManager.LogErrorAndAssert ( Logger, "Expected property " + property.Name + " not found", true);
						}
					}
				else if (property.Type is IECClass)
					{
					string tableName = ChildTablenameForStructOrArrayProperty(instanceTable, ecClass, property, columnPrefix);
					DataTable secondaryTable = dataSet.Tables[tableName];
					if (null == secondaryTable)
						{
						LoggerManager.LogErrorAndAssert ( Logger, "Could not find expected table " + tableName, true);
						}
					else
						{
						DataColumn relationColumn = secondaryTable.Columns[COLUMN_FOREIGNKEY];
						if (null == relationColumn)
							{
							LoggerManager.LogErrorAndAssert ( Logger, "Can't find foreign key columm "  + COLUMN_FOREIGNKEY + " in " + secondaryTable.TableName, true);
							}
						else
							{
							// The row is added before its key is read by nested children, because
							// nested struct properties look up this row's primary key.
							DataRow detailRow = secondaryTable.NewRow();
							secondaryTable.Rows.Add(detailRow);
							detailRow[relationColumn] = primaryKeyValue;
							// A struct value that is not an IECStructValue passes null here, and
							// the nested lookup then fails.
							AddPropertyValuesToRowFromInstance(dataSet, secondaryTable, property.Type as IECClass, null, instance[property.Name] as IECStructValue, detailRow, "");
							}
						}
					}
				else if (property.Type is IECArrayType)
					{
					IECType elementType = (property.Type as IECArrayType).ElementType;
					string tableName = ChildTablenameForStructOrArrayProperty(instanceTable, ecClass, property, columnPrefix);
					DataTable secondaryTable = dataSet.Tables[tableName];
					if (null == secondaryTable)
						{
						LoggerManager.LogErrorAndAssert ( Logger, "Can't find table " + tableName, true);
						}
					else
						{
						DataColumn relationColumn = secondaryTable.Columns[COLUMN_FOREIGNKEY];
						if (null == relationColumn)
							{
							LoggerManager.LogErrorAndAssert ( Logger, "Can't find foreign key columm "  + COLUMN_FOREIGNKEY + " in " + secondaryTable.TableName, true);
							}
						else
							{
							IECArrayValue arrayValue = instance[property.Name] as IECArrayValue;
							// A null array value makes arrayValue null here, and .Count throws.
							for (int i = 0; i < arrayValue.Count; i++) 
								{
								DataRow detailRow = secondaryTable.NewRow();
								secondaryTable.Rows.Add(detailRow);
								detailRow[relationColumn] = primaryKeyValue;
								IECClass structClass;
								if (null != (structClass = elementType as IECClass))
									{
									AddPropertyValuesToRowFromInstance(dataSet, secondaryTable, structClass, null, arrayValue[i] as IECStructValue, detailRow, "");
									}
								else if (elementType is IECPrimitiveType)
									{
									detailRow[elementType.Name] = arrayValue[i].NativeValue;
									}
								else
									{
									LoggerManager.LogErrorAndAssert ( Logger, "Property type '" + elementType.Name + "' not supported", true);
									}
								}
							}
						}
					}
				else
					{
					LoggerManager.LogErrorAndAssert ( Logger, "AddColumnsToRowFromInstance does not support property type '" + property.Type.Name + "'", true);
					}
				}
			}

		/// <summary>
		/// The prefix is standardized once per level, so related columns nest as "Rel$Prop" to
		/// match the names AddColumnsToTable gave them.
		/// </summary>
		static void AddColumnsToRowFromInstance(DataSet dataSet, DataTable instanceTable, IECClass ecClass, SelectCriteria selectCriteria, IECInstance instance, DataRow row, string columnPrefix)
			{
			StandardizeColumnPrefix(ref columnPrefix);

			AddPropertyValuesToRowFromInstance(dataSet, instanceTable, ecClass, selectCriteria, instance, row, columnPrefix);

			if (null == selectCriteria)
				return;

			IECInstance relatedInstance;
			System.Collections.IEnumerator relate;

			IECRelationshipInstanceCollection relationshipInstances = instance.GetRelationshipInstances();

			foreach (RelatedInstanceSelectCriteria ric in selectCriteria.SelectedRelatedInstances)
				{
				//look for ric.RelatedClassSpecifier.RelationshipClass

				relate = relationshipInstances.GetRelatedInstances (ric.RelatedClassSpecifier.RelationshipClass, ric.RelatedClassSpecifier.RelatedDirection, ric.RelatedClassSpecifier.RelatedClass).GetEnumerator();
				// Only the first related instance for each relationship fills the row. Any others
				// are dropped because the row has one column set per relationship.
				if (relate.MoveNext())
					{
					relatedInstance = (IECInstance)relate.Current;
					AddColumnsToRowFromInstance(dataSet, instanceTable, ric.RelatedClassSpecifier.RelatedClass, ric, relatedInstance, row, columnPrefix + ric.RelatedClassSpecifier.RelationshipClass.Name);
					}
				}
			}

		/// <summary>
		/// Adds the row first, then fills it. This order is required because the primary key value
		/// is read from the added row.
		/// </summary>
		static void AddRowFromInstance(DataSet dataSet, ECQuery query, IECInstance instance, DataRow row, string columnPrefix)
			{
			DataTable instanceTable = GetTableFromInstance(dataSet, query, instance);
			if (null == instanceTable)
				throw ThrowingPolicy.Apply(new ArgumentNullException("instance", "instance must refer to valid instanceTable"));

			if (null == row)
				row = instanceTable.NewRow();
			instanceTable.Rows.Add(row);
			AddColumnsToRowFromInstance(dataSet, instanceTable, instance.ClassDefinition, query.SelectClause, instance, row, columnPrefix);
			}

    public delegate void DumpDelegate (string line);

    #region duplicate removal infrastructure

    //***************************************************
    // Related instance duplicate removal
    // - Used to remove duplicated ECInstances from the query results when the select clause
    //   eager-loads related instances. The same related instance can then be deserialized once
    //   for every element that refers to it.
    // - OnElementLoaded keeps a cache of instances keyed by class name and instance id. Relationships
    //   that point to an instance already in the cache are rebound to the cached instance.
    // - A root element whose class (or one of its base classes) appears in the related clause is
    //   replaced by its cached equivalent, and its relationship instances are moved to that instance.
    // - Enabled through the WIP_RemoveDuplicatesFromQueryResults environment variable.

    Dictionary<IECClass, bool> m_removeDuplicatesForClass;

    /// <summary>
    /// Keyed by name, so classes from different schemas that share a name count as one.
    /// </summary>
    Dictionary<string, IECClass> m_classesInRelatedClause; //keys are class names, value is the associated IECCLass

    /// <summary>
    ///  looks at the ECQuery that produced these results and sets up containers to remove 
    ///     duplicate instances from the query results.
    /// </summary>
    void InitializeForDuplicateRemoval()
        {
        m_removeDuplicatesForClass = new Dictionary<IECClass, bool>();
        m_classesInRelatedClause = new Dictionary<string, IECClass>();

        // With no select clause the maps stay empty but m_removeDuplicates stays true. Only the
        // loop below can clear it.
        if ((null == m_query.SelectClause) || (null == m_query.SelectClause.SelectedRelatedInstances))
            return;

        foreach (RelatedInstanceSelectCriteria relatedSelectData in m_query.SelectClause.SelectedRelatedInstances)
            {
            QueryRelatedClassSpecifier relatedClassData = relatedSelectData.RelatedClassSpecifier;
            IECClass relatedClass = relatedClassData.RelatedClass;
            if (!m_classesInRelatedClause.ContainsKey (relatedClass.Name))
                m_classesInRelatedClause.Add (relatedClass.Name, relatedClass);
            }

        // With nothing eagerly loaded there is nothing to duplicate, so OnElementLoaded skips the
        // work from the first element on.
        if (m_classesInRelatedClause.Count < 1) // no related instances in select clause, theoretically could happen
            {
            m_removeDuplicates = false;
            }
        }

    /// <summary>
    /// determines if the ecClass needs to have duplicates removed from the results list
    /// </summary>
    bool ShouldRemoveDuplicatesForClass(IECClass ecClass)
        {
        //use dictionary to cache answers for classes we've already looked up.
        bool answer;
        if (m_removeDuplicatesForClass.TryGetValue (ecClass, out answer))
            return answer;

        //first check base case - not a derived instance
        if (m_classesInRelatedClause.ContainsKey(ecClass.Name))
            {
            m_removeDuplicatesForClass[ecClass] = true;
            return true;
            }

        //now look to see if instance is derived from one of the related member classes
        answer = ecClass.TraverseBaseClasses( (IECClass baseClass, object unused) =>
            {
            return m_classesInRelatedClause.ContainsKey (baseClass.Name);
            },
            true, //include interfaces
            null //don't need context
            );

        m_removeDuplicatesForClass[ecClass] = answer;
        return answer;
        }


    /// <summary>
	/// Called after deserializing element instance. Core implementation lives here.
    /// </summary>
    /// <param name="instance">the instance that was deserialized</param>
    protected override IECInstance OnElementLoaded(IECInstance instance)
        {
        // The base hook runs first so that its result is what gets deduplicated.
        instance = base.OnElementLoaded(instance);

        //if we aren't supposed to remove duplicates, just bail.
        if (!m_removeDuplicates)
            return instance;

        //Look at the related instances of this element to see if any are already in the
        //state cache. If we find one, rebind the relationship instance to the cached instance.

        IECRelationshipInstanceCollection relationshipInstances = instance.GetRelationshipInstances();

        if (null == relationshipInstances)
            return instance;

        foreach (IECRelationshipInstance relationshipInstance in relationshipInstances)
            {
            // This compares references, so a relationship whose target is a different object from
            // this instance is taken as this instance being the source.
            bool amTarget = (!object.ReferenceEquals (instance, relationshipInstance.Target)); //since we are the source, the target of the relationship must be a related instance of the same class
            IECInstance relatedInstance = amTarget ? relationshipInstance.Target : relationshipInstance.Source;

            // The key is the class name directly joined to the instance id, with no separator, so
            // "AB"+"1" and "A"+"B1" collide.
            string relatedClassInstanceId = relatedInstance.ClassDefinition.Name + relatedInstance.InstanceId;

            IECInstance foundRelatedInstance;
            // The first instance seen for a key is kept for the whole lifetime of the results,
            // across pages. Later copies are rebound to it.
            if (m_potentialDuplicates.TryGetValue (relatedClassInstanceId, out foundRelatedInstance))
                {
                // if you are assigned "a", then everyone else referencing "equivalent a" should be assigned to "a"
                if (!object.ReferenceEquals (foundRelatedInstance, relatedInstance))
                    {
                    Logger.debug ( "In OnElementLoaded, found a duplicate ECInstance: " + relatedInstance );
                    if (amTarget)
                        relationshipInstance.Target = foundRelatedInstance;
                    else
                        relationshipInstance.Source = foundRelatedInstance;
                    }
                }
            else
                {
                m_potentialDuplicates.Add (relatedClassInstanceId, relatedInstance);
                }
            }

        //Now we have to check if the instance we are processing is a root instance - we have to check all
        //of our preceeding relationship instances for the instance and switch the relationship instances
        //from being managed by instance to the cached root instance if so.
        if (ShouldRemoveDuplicatesForClass (instance.ClassDefinition))
            {
            string instanceId = instance.ClassDefinition.Name + instance.InstanceId;

            IECInstance foundRootInstance;
            if (m_potentialDuplicates.TryGetValue (instanceId, out foundRootInstance))
                {
                if (!object.ReferenceEquals (instance, foundRootInstance))
                    {
                    Logger.debug ( "In OnElementLoaded, found a duplicate ECInstance: " + instance );
                    if (null != relationshipInstances)
                        foreach (IECRelationshipInstance relationshipInstance in relationshipInstances)
                            {
                            bool iAmTarget = (!object.ReferenceEquals (instance, relationshipInstance.Target)); //since we are the source, the target of the relationship must be a related instance of the same class
                            if (iAmTarget)
                                relationshipInstance.Source = foundRootInstance;
                            else
                                relationshipInstance.Target = foundRootInstance;

                            // The relationship is added to the cached root but not removed from
                            // the discarded instance's collection.
                            foundRootInstance.GetRelationshipInstances().Add (relationshipInstance);
                            }
                    }
                // Returned even when it is the same object, which changes nothing.
                instance = foundRootInstance;
                }
            else
                {
                m_potentialDuplicates.Add (instanceId, instance);
                }
            }

        return instance;
        }

    #endregion //duplicate removal infrastructure

    #region QueryResults Traversal and Dumping
    /// <summary>
    /// Callback delegate type for testing to see if traversal of the results tree should be halted.
    /// Return 'true' to halt traversal, and 'false' to continue traversal.
    /// </summary>
    public delegate bool TraverseQueryResultsDelegate(int index, IECInstance instance, IECRelationshipInstance relationship, int depth, Stack<IECInstance> path, object context);

    /// <summary>
    /// Method to allow traversal of query results. This was written mainly to support testing
    /// of this feature, but is exposed in case there are other valuable uses for this code in the future.
    /// </summary>
    /// <param name="traversalDelegate">Callback to be invoked while traversing the results. Return true
    /// from delegate to halt iteration.</param>
    /// <param name="context">Optional data that will be passed through to each invocation of traversalDelegate</param>
    /// <returns>True if traversal was halted at any point as a result of the delegate returning true, and false otherwise.</returns>
    public bool Traverse(TraverseQueryResultsDelegate traversalDelegate, object context)
        {
        // The index counts root elements across all pages, and every page is loaded.
        int index = 0;

        foreach (IECInstance root in this.ElementsInAllPages)
            {
            // A fresh path for each root, so cycle detection is local to one root's tree.
            Stack<IECInstance> path = new Stack<IECInstance>();
            path.Push(root);
            bool traversalHalted = traversalDelegate.Invoke(index, root, null, 0, path, context);
            if (traversalHalted)
                return traversalHalted;

            //go now for related instances
            traversalHalted = TraverseRelatedInstances(traversalDelegate, index, root, 0, path, context);
            if (traversalHalted)
                return traversalHalted;

            ++index;
            }

        return false;
        }

    private bool TraverseRelatedInstances(TraverseQueryResultsDelegate traversalDelegate, int index, IECInstance instance, int depth, Stack<IECInstance> path, object context)
        {
        IECRelationshipInstanceCollection relationshipInstances = instance.GetRelationshipInstances();

        foreach (IECRelationshipInstance relationshipInstance in relationshipInstances)
            {
            // Uses == on the interfaces, which means reference equality unless an operator is
            // defined on them.
            IECInstance relatedInstance = (instance == relationshipInstance.Source) ? relationshipInstance.Target : relationshipInstance.Source;

            //call delegate for this guy
            bool traversalHalted = traversalDelegate.Invoke(index, relatedInstance, relationshipInstance, (depth + 1), path, context);
            if (traversalHalted)
                return traversalHalted;

            // Without this check, mutual relationships would recurse forever.
            if (!path.Contains(relatedInstance))
                {
                path.Push(relatedInstance);
                traversalHalted = TraverseRelatedInstances(traversalDelegate, index, relatedInstance, (depth + 1), path, context);
                path.Pop();
                if (traversalHalted)
                    return traversalHalted;
                }
            }
        return false;
        }


    /// <summary>
    /// Traverses query results and dumps contents to a callback. Each line in the results will contain an
    /// opening XML element. It is therefore possible to XML-parse the results of this method.
    /// </summary>
    /// <param name="dumpDelegate">Called to receive results</param>
    public void Dump(DumpDelegate dumpDelegate)
        {
        try
            {
            DumpQuery(dumpDelegate);
            Traverse(new TraverseQueryResultsDelegate(DumpTraversal), dumpDelegate);
            }
        catch (Exception e)
            {
            // The error is passed to the policy and also written into the dump output, so partial
            // output shows why it stopped.
            HandlingPolicy.Apply(e);
            dumpDelegate("Exception occurred during Dump: " + e.ToString());
            }
        }

    private bool DumpTraversal(int index, IECInstance instance, IECRelationshipInstance relationshipInstance, int depth, Stack<IECInstance> path, object context)
        {
        DumpDelegate dumpDelegate = (DumpDelegate)context;

        if (0 == depth)
            {
            // Root lines are numbered with four digits, for example "[0007] ...". Related lines
            // are indented 4 spaces per level plus 4, so depth 1 gets 8.
            dumpDelegate(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0:0000}] {1}", index, instance.ToString()));
            return false; // continue - keep walking the tree
            }

        StringBuilder line = new StringBuilder();
        line.Append(' ', 4 * (depth + 1));
        line.AppendFormat("({0})-->{1}", relationshipInstance.ClassDefinition.Name, instance.ToString());
        dumpDelegate(line.ToString());

        return false; // continue - keep walking the tree
        }

    private void DumpQuery(DumpDelegate dumpDelegate)
        {
        dumpDelegate("");
        dumpDelegate("Dumping QueryResults for ECQuery:");
        StringBuilder line = new StringBuilder();
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Encoding = Encoding.UTF8;
        settings.Indent = true;
        // Settings.Encoding has no effect when writing to a StringBuilder, and the output there is
        // UTF-16 text.
        settings.OmitXmlDeclaration = true;
        using (XmlWriter writer = XmlWriter.Create(line, settings))
            m_query.WriteXml(writer, null);
        dumpDelegate(line.ToString());
        }
    #endregion // QueryResults Traversal and Dumping

	}
}
