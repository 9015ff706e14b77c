using System;
using System.Data;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Repository;
using Bentley.Logging;
using Bentley.ECSystem;


namespace Bentley.ECSchema.ECPlugin
    {
    /// <stageDeclaration>Stage4</stageDeclaration>
    public class SBElementToDatasetMapper : IElementToDatasetMapper
        {
        #region Private Static Data

        /// <summary>
        /// The single shared instance is created eagerly when the type is first used; every caller
        /// of GetInstance receives this same object.
        /// </summary>
        private static SBElementToDatasetMapper    m_instance              = new SBElementToDatasetMapper();
        private static Bentley.Logging.ILogger     m_logger;

        #endregion Private Static Data

        #region Public Methods

        /// <summary>
        /// Get an instance of a SBElementToDatasetMapper to use to process selection eveents.
        /// </summary>
        /// <returns>An instance of a SBElementToDatasetMapper</returns>
        public SBElementToDatasetMapper GetInstance ()
            {
            // The logger is static but is only assigned here, so AddElementToDataset relies on
            // GetInstance having run first before a ConstraintException can be logged.
            m_logger = Bentley.ECSystem.Logging.LoggerManager.CreateLogger (this.GetType().FullName);
            return m_instance;
            }

        /// <summary>
        /// This is the entry point for handling a Selection Event.
        /// </summary>
        /// <param name="connection">The DgnCE repository connection.</param>
        /// <param name="contentGroup">The ContentGroup for element.</param>
        /// <param name="element">The element raising the selection event.</param>
        /// <param name="dataSet">DataSet to which data are addd</param>
        public void AddElementToDataset (RepositoryConnection connection, ContentGroup contentGroup, object element, DataSet dataSet)
            {
            // A content group with no queries leaves the data set untouched, and it may still be
            // null because CreateDataSet is where a missing data set is created.
            if ((null == contentGroup.Queries) || (contentGroup.Queries.Count < 1))
                return;

            // Only ConstraintException is caught, so a row or relation that breaks a table
            // constraint is logged and the rest of this selection is dropped; any other exception
            // reaches the caller.
            try
                {
                foreach (ECQuery query in contentGroup.Queries)
                    {
                    // The data set is passed by ref so that CreateDataSet can replace a null one,
                    // and every query in the group adds its rows to the same data set.
                    CreateDataSet (connection, ref dataSet, element, query);
                    }

                // The relations are added after all queries have run, because Table2 and Table3
                // may only exist once the later queries have been processed.
                DataRelation relation;    // Used to set relationships between tables.

                // If the DataSet doesn't contain a Relation between Class Data and Class Properties, create one.
                if (!dataSet.Relations.Contains ("ClassProperties") 
                    && dataSet.Tables["Table1"] != null
                    && dataSet.Tables["Table2"] != null)
                    {
                    // DataRelation by default adds a unique constraint on Table1's "Class Name"
                    // and a foreign key on the child column, so a duplicate class name or a child
                    // row without a parent raises ConstraintException.
                    relation = new DataRelation ("ClassProperties", dataSet.Tables["Table1"].Columns["Class Name"], dataSet.Tables["Table2"].Columns["Class Name"]);
                    dataSet.Relations.Add (relation);
                    }

                // If the DataSet doesn't contain a Relation between Class Data and Class Attributes, create one.
                if (!dataSet.Relations.Contains ("ClassAttributes") 
                    && dataSet.Tables["Table1"] != null
                    && dataSet.Tables["Table3"] != null)
                    {
                    // This is the same parent column as ClassProperties, so both child tables hang
                    // off one Class Data row per class name.
                    relation = new DataRelation ("ClassAttributes", dataSet.Tables["Table1"].Columns["Class Name"], dataSet.Tables["Table3"].Columns["Class Name"]);
                    dataSet.Relations.Add (relation);
                    }
                }
            catch (ConstraintException ce)
                {
                m_logger.debug (ce.StackTrace);
                }              
            }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// When the node class is EC_CLASS, the class and schema names come from the node key's
        /// InstanceId in schema.classname form; otherwise the class comes from the element and the
        /// schema name is the InstanceId itself.
        /// </summary>
        private void CreateFromECClass (RepositoryConnection connection, ref DataSet dataSet, SBContentElement sbElement, ECQuery query)
            {
            // Get schema context and locate schema using parent node key of either schema name or schema.classname
            object schemaContext    = PersistenceServiceFactory.GetService().GetSchemaContext (connection);
            // If the selection came from the EC_CLASS node, sbElement.ParentNodeKey has a parent node of schemaname.classname, 
            //  if not, sbElement.ParentNodeKey has a parent node of schemaname

            string className;
            // When ParseClassName yields no schema name, the class name is used as the schema name
            // when locating the schema.
            string schemaName;

            // handle the case where we select from a schema's subNode
            if ( ((ECKey)sbElement.NodeKey).ClassName == "EC_CLASS" )
                ECObjects.ECObjects.ParseClassName (out className, out schemaName, ((ECKey)sbElement.NodeKey).InstanceId);
            else
                {
                className = ((ECClass) sbElement.Element).Name;
                schemaName = ((ECKey)sbElement.NodeKey).InstanceId;
                }

            // LocateSchema asks for the latest matching version, so the rows describe whichever
            // version of the schema is newest.
            IECSchema           schema      = ECObjects.ECObjects.LocateSchema(schemaName ?? className, SchemaMatchType.Latest, null, schemaContext);  
            IECClass            searchedClass = schema.GetClass (className);

            IECClass            attributeClass      = null;
            IECProperty         propClass           = null;
            IECClass            drawingAttributes   = null;

            DataTable           table;

            // Populate the class data.
            string[] columns = new string[((AbstractSelectCriteria) query.SelectClause).SelectedProperties.Count];

            // Table1's columns come from the query's selected properties only when the table is
            // first created; later queries reuse those columns even if their select lists differ.
            if (!dataSet.Tables.Contains ("Table1"))
                {
                for (int columnIndex = 0; columnIndex < columns.Length; columnIndex++)
                    columns[columnIndex] = ((ECProperty) ((AbstractSelectCriteria) query.SelectClause).SelectedProperties[columnIndex]).Name;

                table = CreateTableAndColumns ("Table1", columns);
                dataSet.Tables.Add (table);
                }
            else
                table = dataSet.Tables["Table1"];

            // This row is added to Table1 only for a plain class; for the EC_PROPERTY search class
            // it ends up in whatever table is current, and this is where a property row lands.
            DataRow row = table.NewRow();

            // Determine which kind of element was selected to see if any further processing is necessary.
            if (sbElement.Element.GetType() == typeof (ECClass))
                {
                // An exact type check is used, so subclasses of ECClass or ECProperty fall through
                // and no row is written.
                IECClass ecClass = (IECClass) sbElement.Element;

                // A custom attribute class goes to Table3, while any other class becomes a Class
                // Data row in Table1.
                if (ecClass.IsCustomAttribute)
                    drawingAttributes = ecClass;
                else
                    attributeClass = ecClass;
                }
            else if (sbElement.Element.GetType() == typeof (ECProperty))
                propClass = (IECProperty) sbElement.Element;

            // Get class properties to ensure provided selections are expanded.
            if (((IECNamed) query.SearchClasses[0].Class).Name == "EC_CLASS")
                {
                // Date the Class Data table.
                if (null != attributeClass)
                    {
                    // Columns whose names the class overload does not recognise are filled with an
                    // empty string.
                    foreach (DataColumn column in table.Columns)                
                        GetRowData (attributeClass, ref row, column);

                    table.Rows.Add (row);
                    }
                
                    // Is selected item a Property?
                    if (null != propClass) // Populate the Class Properties table.
                        {
                        if (!dataSet.Tables.Contains ("Table2"))
                            {
                            table = CreateTableAndColumns (query);
                            dataSet.Tables.Add (table);
                            }
                        else
                            table = dataSet.Tables["Table2"];

                        // The class name written here must already exist in Table1 once the
                        // ClassProperties relation is present, or adding the row violates the
                        // foreign key.
                        row = table.NewRow();

                        row["Class Name"] = ((IECNamed)searchedClass).Name;

                        foreach (DataColumn SchemaClassprop in table.Columns)
                            GetRowData (((IECNamed) searchedClass).Name, propClass, ref row, SchemaClassprop);

                        table.Rows.Add (row);
                        }
                    else // Is selected item a Class?
                        {
                        if (null != drawingAttributes) // Populate the Drawing Attributes table
                            {
                            if (!dataSet.Tables.Contains ("Table3"))
                                {
                                table = CreateTableAndColumns ("Table3", new string [] {"Class Name", "AttributeName", "TypeName", "DisplayLabel", "Description"});
                                dataSet.Tables.Add (table);
                                }
                            else
                                table = dataSet.Tables["Table3"];

                            row = table.NewRow();

                            row["Class Name"] = ((IECNamed)searchedClass).Name;
                            row["AttributeName"] = ((IECNamed)drawingAttributes).Name;
                            // A single space stands in when there is no base class, the same
                            // placeholder GetRowData uses for BaseClass.
                            row["TypeName"] = (drawingAttributes.HasBaseClasses ? ((IECNamed) drawingAttributes.BaseClasses[0]).Name :  " ");
                            row["DisplayLabel"] = ((IECNamed) drawingAttributes).DisplayLabel;
                            row["Description"] = ((IECDescribed) drawingAttributes).Description;

                            table.Rows.Add (row);
                            }
                        }
                }
            else if (((IECNamed) query.SearchClasses[0].Class).Name == "EC_PROPERTY") // Is selected element a Property?
                {
                if (null != propClass)
                    {
                    foreach (DataColumn SchemaClassprop in table.Columns)
                        GetRowData (((IECNamed)searchedClass).Name, propClass, ref row, SchemaClassprop);

                    table.Rows.Add (row);
                    }
                }
            }

        /// <summary>
        /// Each call reuses Table2 when the data set already holds it, and otherwise builds a new
        /// Table2 and adds it.
        /// </summary>
        private void CreateFromECProperty (RepositoryConnection connection, ref DataSet dataSet, SBContentElement sbElement, ECQuery query)
            {
            // Get schema context and locate schema using parent node key of either schema name or schema.classname

            object              schemaContext       = PersistenceServiceFactory.GetService().GetSchemaContext (connection);
            string              className;
            string              schemaName;

            // The parent node key is expected to carry schema.classname, naming the class that
            // owns the selected property.
            ECObjects.ECObjects.ParseClassName (out className, out schemaName, ((ECKey)sbElement.ParentNodeKey).InstanceId);

            IECSchema           schema              = ECObjects.ECObjects.LocateSchema(schemaName ?? className, SchemaMatchType.Latest, null, schemaContext);  

            IECClass            searchedClass           = schema.GetClass (className);
            IECProperty         ecProp            = (IECProperty)sbElement.Element;
            DataTable           table               = dataSet.Tables.Contains ("Table2") ? dataSet.Tables["Table2"] : CreateTableAndColumns (query);
            DataRow             row                 = table.NewRow();
            // Process each of the columns in the table.
            foreach (DataColumn column in table.Columns)
                GetRowData (((IECNamed)searchedClass).Name, ecProp, ref row, column);

            table.Rows.Add (row);

            if (!dataSet.Tables.Contains ("Table2"))
                dataSet.Tables.Add (table);
            }

        // Data from a Schema Browser Node Selection can include class file names.
        private void CreateFromSchemaBrowserNode (ref DataSet dataSet, SBContentElement sbElement)
            {
            // Create the DataTable and DataRows needed for the current element.
            DataTable       table   = CreateTableAndColumns ("Schemas", new string[] {"Schema Name"});
            DataRow         row     = table.NewRow();

            // Process each of the columns in the table.
            GetRowData ((string) sbElement.Element, ref row, table.Columns[0]);
        
            // Add the row to the table.
            table.Rows.Add (row);

            // Add the table to the DataSet for Content Browser Processing.
            dataSet.Tables.Add (table);
            }

        /// <summary>
        /// Both the ECOMSchemaBrowser and ECOMSchemaRoot node classes are routed here, and repeated
        /// selections add rows to a single "Schema Data" table.
        /// </summary>
        private void CreateFromSchemaRootNode (ref DataSet dataSet, SBContentElement sbElement)
            {            
            string      tableName   = "Schema Data";
            // Create the DataTable and DataRows needed for the current element.
            DataTable   table;

            // Data structure for generic query passed to us when SchemaRoot is clicked has no
            // query criteria defined: we simply add a new table for Schema Root attributes.
            if ( dataSet.Tables[tableName] == null )
                {
                string[] columnNames = new string [] {"Schema Name", "Namespace Prefix", "Version Major", "Version Minor"};
                table = CreateTableAndColumns (tableName, columnNames);
                }
            else // Otherwise add a new row to existing table.
                {
                table = dataSet.Tables[tableName];
                }

            DataRow     row         = table.NewRow();
            IECSchema   ecSchema    = (IECSchema) sbElement.Element;
            // Grab the values from the Schema Object ...
            string  fullName        = ecSchema.FullName;
            string  nsPrefix        = ecSchema.NamespacePrefix;
            int     versionMajor    = ecSchema.VersionMajor;
            int     versionMinor    = ecSchema.VersionMinor;

            // Process each of the columns in the table and set the added row values.
            // They map in order to the fields we grab above.
            GetRowData (fullName, ref row, table.Columns[0]);
            GetRowData (nsPrefix, ref row, table.Columns[1]);
            // The version numbers are stored as strings because every column made by the name-list
            // overload is a string column.
            GetRowData (Convert.ToString (versionMajor), ref row, table.Columns[2]);
            GetRowData (Convert.ToString (versionMinor), ref row, table.Columns[3]);

            // Add the row to the table.
            table.Rows.Add (row);

            // Add the table to the DataSet for Content Browser Processing.
            // But only if its a new addition.
            if (dataSet.Tables[tableName] == null)
                dataSet.Tables.Add (table);
            }

        /// <summary>
        /// Any existing table is reused before the whole set is cleared, so the reused table must
        /// be detached by the clear before it is added again.
        /// </summary>
        private void CreateFromNode (ref DataSet dataSet, SBContentElement sbElement)
            {
            string tableName = "Class Data";

            // Create the DataTable and DataRows needed for the current element.
            DataTable       table;
            if (!dataSet.Tables.Contains(tableName))
                {
                string[] columnNames = new string [] {"Class Name"};
                table = CreateTableAndColumns (tableName, columnNames);
                }
            else
                table = dataSet.Tables[tableName];

            DataRow         row         = table.NewRow();
            IECClass        ecClass     = (IECClass) sbElement.Element;
            string          className   = (ecClass).Name;
            // Process each of the columns in the table.
            GetRowData (className, ref row, table.Columns[0]);

            // Add the row to the table.
            table.Rows.Add (row);
            // we're switching ... clear what we have first
            if (dataSet.Tables.Count > 0)
                dataSet.Tables.Clear();
            // Add the table to the DataSet for Content Browser Processing.
            dataSet.Tables.Add (table);
            }

        private void CreateDataSet (RepositoryConnection connection, ref DataSet dataSet, object element, ECQuery query)
            {
            // Make sure the data set and query exist.
            if (null == dataSet)
                dataSet = new DataSet();

            // Queries without a where clause or search class are skipped, but the data set has
            // already been created, so the caller always gets a non-null set.
            if ( (null == query.WhereClause) || (null == query.SearchClasses[0].Class))
                return;

            // Convert the selected element.
            SBContentElement    sbElement       = element as SBContentElement;

            // Determine the element type of the selected element.
            if (((ECKey)sbElement.NodeKey).ClassName == "EC_CLASS")
                {
                CreateFromECClass (connection, ref dataSet, sbElement, query);
            }
            else if (((ECKey)sbElement.NodeKey).ClassName == "EC_PROPERTY")
                {
                CreateFromECProperty (connection, ref dataSet, sbElement, query);
                }
            else if (((ECKey)sbElement.NodeKey).ClassName == "ECOMSchemaBrowser")
                {
                CreateFromSchemaRootNode (ref dataSet, sbElement);
                }
            else if (((ECKey)sbElement.NodeKey).ClassName == "ECOMSchemaRoot")
                {
                CreateFromSchemaRootNode (ref dataSet, sbElement);
                }
            else
                {
                // Any other node class is treated as a class selection; this path is taken by
                // nodes that list classes under a schema.
                CreateFromECClass (connection, ref dataSet, sbElement, query);
                }
            }

        private void GetRowData (string className, IECProperty ecProp, ref DataRow row, DataColumn column)
            {
            switch (column.ColumnName)
                {
                case "Class Name":
                    row[column.ColumnName] = className;
                    break;
                case "PropertyName":
                    row[column.ColumnName] = ((IECNamed) ecProp).Name;
                    break;
                case "TypeName":
                    row[column.ColumnName] = ((IECNamed) ecProp.Type).Name;
                    break;
                case "DisplayLabel":
                    row[column.ColumnName] = ((IECNamed) ecProp).DisplayLabel;
                    break;
                case "Description":
                    row[column.ColumnName] = ((IECDescribed) ecProp).Description;
                    break;
                }
            }

        private void GetRowData (string rowValue, ref DataRow row, DataColumn column)
            {
            row[column.ColumnName] = rowValue;
            }

        private void GetRowData (IECClass ecClass, ref DataRow row, DataColumn column)
            {
            switch (column.ColumnName)
                {
                case "Name":                
                    row[column.ColumnName] = ((IECNamed) ecClass).Name;
                    break;
                case "BaseClass":                
                    row[column.ColumnName] = ecClass.HasBaseClasses ? ((IECNamed)ecClass.BaseClasses[0]).Name : " ";
                    break;
                case "DisplayLabel":                
                    row[column.ColumnName] = ((IECNamed) ecClass).DisplayLabel;
                    break;
                case "Description":                
                    row[column.ColumnName] = ((IECDescribed) ecClass).Description;
                    break;
                case "IsCustomAttribute":                
                    row[column.ColumnName] = ecClass.IsCustomAttribute ? "Yes" : "No";
                    break;
                case "IsDomain":                
                    row[column.ColumnName] = ecClass.IsDomainClass ? "Yes" : "No";
                    break;
                case "IsStruct":                
                    row[column.ColumnName] = ecClass.IsStruct ? "Yes" : "No";
                    break;
                case "Schema":                
                    row[column.ColumnName] = ecClass.Schema;
                    break;
                default:                
                    row[column.ColumnName] = "";
                    break;
                }
            }

        private DataTable CreateTableAndColumns (ECQuery query)
            {
            DataTable table = new DataTable();

            table.TableName = "Table2";

            DataColumn         classColumn = new DataColumn ("Class Name");
            table.Columns.Add (classColumn);

            // The cast to IECProperty assumes every selected property is an EC property; a
            // primitive property gets its native CLR type, anything else a string column.
            foreach (IECProperty SchemaClassprop in ((AbstractSelectCriteria) query.SelectClause).SelectedProperties)                        
                {
                DataColumn propertycolumn   = new DataColumn ();
                IECPrimitiveType property   = null;
                if(null != (property = SchemaClassprop.Type as IECPrimitiveType))
                    propertycolumn.DataType = property.NativeCLRType;
                else
                    propertycolumn.DataType = System.Type.GetType("System.String");
                propertycolumn.ColumnName   = ((IECNamed) SchemaClassprop).Name;
                propertycolumn.ReadOnly     = SchemaClassprop.IsReadOnly;
                propertycolumn.Unique       = false;
                // A duplicate property name keeps the first column, and "Class Name" is always
                // that first column.
                if (!table.Columns.Contains (propertycolumn.ColumnName))
                    table.Columns.Add (propertycolumn);
                }
            return table;
            }

        private DataTable CreateTableAndColumns (string tableName, string[] columnNames)
            {
            DataTable table = new DataTable();
            if (tableName != null)
                table.TableName = tableName;

            // Create a standard string column for each column name in the list.
            foreach (string tableNameColumn in columnNames)             // Create columns for class data.
                {
                DataColumn propertycolumn = new DataColumn();
                propertycolumn.DataType = System.Type.GetType("System.String");
                propertycolumn.ColumnName = tableNameColumn;
                // These columns are read-only, which DataTable enforces only when an attached row
                // is changed; a new row can still be filled before it is added.
                propertycolumn.ReadOnly = true;
                propertycolumn.Unique = false;
                if (!table.Columns.Contains (propertycolumn.ColumnName))
                    table.Columns.Add (propertycolumn);
                }

            return table;
            }
        #endregion Private Methods
        }
    }
