/*
 * Exposes one table of a design file's EC data as a forward-only SQL result set. The table is
 * either an EC class whose normalized name matches the table name or, failing that, an ECQuery
 * read from an XML file in the query folder. Construction resolves the model file, schema and
 * source, builds the column list and opens a paged query cursor. MoveToNextRow then advances that
 * cursor, and GetData converts the current instance's value for one column. m_colAccessors,
 * relatedIDAccessor and m_columnConverters are filled alongside m_columns, so ConvertData can find
 * each value by column index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Renbevia.DotNetDSIExt;
using Renbevia.DotNetDSI;
using Renbevia.DotNetDSI.DataEngine;
using Bentley.DgnPlatformNET.DgnEC;
using Bentley.DgnECPlugin;
using System.Windows.Forms;
using Bentley.EC.Persistence.Query;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;
using System.Xml;
using System.Text.RegularExpressions;
// The design-file EC plug-in (036) keeps its own connection under its own accessor.
using DgnRepositoryConnection = Bentley.DgnECPlugin.DgnRepositoryConnection;
using DgnRepositoryConnectionAccessor = Bentley.DgnECPlugin.DgnRepositoryConnectionAccessor;

namespace Bentley.DgnODBCDriver
{

    partial class QSTable : DSIExtSimpleResultSet
    {
        private string m_name;
        private string i_model = String.Empty;
        /// <summary>
        /// Column layout is fixed by SetColumns: property columns first, then one instance-ID
        /// column per related class (query tables only), then the table's own instance-ID column as
        /// the very last entry.
        /// </summary>
        IList<IColumn> m_columns = new List<IColumn>();
        /// <summary>
        /// Property path for each property column, at the same index as its column in m_columns;
        /// the trailing ID columns get no entry here.
        /// </summary>
        IList<string> m_colAccessors = new List<string>();
        /// <summary>
        /// Unit converters keyed by property path (prefix plus property name); entries exist only
        /// when a design-file connection was found and a converter could be created for that
        /// property.
        /// </summary>
        Dictionary<string, DgnECUnitConverter> m_columnConverters = new Dictionary<string, DgnECUnitConverter>();
        /// <summary>
        /// Shared CLR-to-SQL type table filled once by the static constructor; any CLR type missing
        /// from it becomes a 255-character WVarChar column in createColums.
        /// </summary>
        private static Dictionary<Type, SqlType> typeMap;
        Dictionary<Type, long> sizeMap = new Dictionary<Type, long>();
        /// <summary>
        /// Query result whose pages back m_reader and m_cursor; a non-null value means a cursor is
        /// open and must be disposed.
        /// </summary>
        private QueryResults m_container = null;
        private Settings m_driverSettings;
        private string m_catalog;
        private string m_schema;
        /// <summary>
        /// Non-zero lets createColums use typeMap; set to 0, every column would be reported as
        /// WVarChar.
        /// </summary>
        private int debugpass = 1;
        /// <summary>
        /// Maps a related-ID column name such as "Pipe_InstanceID" to the property path used to
        /// reach that related instance; rebuilt each time SetColumns runs.
        /// </summary>
        private Dictionary<string, string> relatedIDAccessor = new Dictionary<string, string>();
        /// <summary>
        /// Per-row cache from property path to the related instance's ID, filled while converting
        /// columns and cleared on every MoveToNextRow.
        /// </summary>
        private Dictionary<string, string> relatedInstanceID = new Dictionary<string, string>();
        private DgnRepositoryConnection dgnConnection = null;
        private object schemaContext;

        public IList<string> BusinessKeys = new List<string>();

        private IECClass m_ecclass;
        private ECQuery m_query;
        private IEnumerable<IECInstance> m_reader;  // opened cursor
        private IEnumerator<IECInstance> m_cursor;  // where we are in cursor
        private long numberOfRecords = 0;

        /// <summary>
        /// Fills typeMap once for all tables; DateTime maps to Type_Time, which
        /// GetNativePropertyValueForColumn handles separately.
        /// </summary>
        static QSTable()
        {
            typeMap = new Dictionary<Type, SqlType>();
            typeMap[typeof(Int16)] = SqlType.SmallInt;
            typeMap[typeof(Int32)] = SqlType.Integer;
            typeMap[typeof(Int64)] = SqlType.BigInt;
            typeMap[typeof(byte)] = SqlType.TinyInt;
            typeMap[typeof(float)] = SqlType.Real;
            typeMap[typeof(double)] = SqlType.Double;
            typeMap[typeof(DateTime)] = SqlType.Type_Time;
        }

        public QSTable(string catalog, string schema, string name, Settings settings, ILogger logger) : base(logger)
        {
            m_driverSettings = settings;
            // An empty catalog is replaced by the model file name with spaces, hyphens and dots
            // turned into underscores.
            if (catalog == "")
                m_catalog = GetDefaultCatalog(m_driverSettings.imodel);
            else
                m_catalog = catalog;
            m_name = name;
            // Schema must be settled before OpenClass, because OpenClass matches m_schema against
            // the repository's schema names.
            if (schema == "")
                m_schema = GetDefaultSchema(m_driverSettings.imodel);
            else
                m_schema = schema;
            // Builds the columns and opens the first cursor; a failure inside is only written to
            // the console, leaving the table with no columns.
            OpenClass(catalog);
            numberOfRecords = 0;
        }

        public override long RowCount
        {
            get
            {
                // -1 reports the row count as unknown; rows are only known by walking the cursor.
                return -1;
            }
        }

        public override string CatalogName
        {
            get
            {
                return m_catalog;
            }
        }

        public override string SchemaName
        {
            get
            {
                return m_schema;
            }
        }

        public override string TableName
        {
            get
            {
                return m_name;
            }
        }

        public override IList<IColumn> SelectColumns
        {
            get
            {
                return m_columns;
            }
        }

        private string DataFileName
        {
            get
            {
                // For example, table "Pipes" gives "Pipes.dgn".
                return string.Format("{0}.{1}", this.TableName, "dgn");
            }
        }


        protected override void DoCloseCursor()
        {
            // The container check guards against a second close, since MoveToNextRow already
            // disposes everything when the cursor runs out.
            if (m_container != null)
            {
                m_cursor.Dispose();
                m_container.Dispose();
                m_container = null;
                m_reader = null;
                m_cursor = null;
            }
        }

        protected override void MoveToBeforeFirstRow()
        {
                // Re-runs the whole query, so each rewind starts a fresh cursor from the first
                // instance.
                GetItems();
        }

        protected override bool MoveToNextRow()
        {
            Boolean res = false;
            if (m_cursor != null)
            {
                // numberOfRecords is counted on every call, including the final one that finds no
                // row.
                res = m_cursor.MoveNext();
                ++numberOfRecords;
                // Related IDs belong to the previous instance, so the cache must be emptied before
                // any column of the new row is read.
                relatedInstanceID.Clear();
                // At the end of the data the cursor and container are disposed right away, so
                // GetData must not be called after MoveToNextRow returns false.
                if (!res && m_container != null)
                {
                    m_cursor.Dispose();
                    m_container.Dispose();
                    m_container = null;
                    m_reader = null;
                    m_cursor = null;
                }
            }

            return res;
        }

        public override bool GetData(int column, long offset, long maxSize, out Object out_data)
        {
            // The whole value is returned in one call; offset and maxSize are not used, and the
            // result is always false.
            out_data = ConvertData(column, m_cursor.Current);
            return false;
        }

        /// <summary>
        /// Returns the value of one column for the given instance, or null when the property has no
        /// value or any exception occurs (the exception's stack trace goes to the console).
        /// </summary>
        private Object ConvertData(int column, IECInstance ecinstance)
        {
            Object val = null;
            try
            {
                // Worked layout: 5 property columns, 1 related class and the key give Count 7 and
                // one relatedIDAccessor entry, so indexes 0 to 4 (< 7-1-1) are properties, 6 is
                // the key and 5 is the related ID.
                if (column < m_columns.Count - relatedIDAccessor.Keys.Count - 1)
                {
                    IECPropertyValue ecpropvalue;
                    // A property path that also reaches a related class is read through
                    // ECRelationshipUtility so the related instance comes back too; its ID is
                    // cached for the related-ID column of the same row.
                    if (relatedIDAccessor.Values.Contains(m_colAccessors[column]))
                    {
                        IECInstance ecinst;
                        ecpropvalue = ECRelationshipUtility.GetRelatedPropertyValue(ecinstance, m_colAccessors[column], schemaContext, false, out ecinst);
                        if (ecinst != null)
                            relatedInstanceID[m_colAccessors[column]] = ecinst.InstanceId;
                    }
                    else
                        ecpropvalue = ecinstance.GetRelatedPropertyValue(m_colAccessors[column], schemaContext);
                        if (ecpropvalue != null)
                        {
                            // Array and struct values are flattened to text, cut to their first
                            // 255 characters; an empty string stays null.
                            if (ecpropvalue.IsArray || ecpropvalue.IsStruct)
                            {
                                string propStr = GetComplexValueString(ecpropvalue);
                                if (propStr != null)
                                {
                                    if (propStr.Length > 255)
                                        val = propStr.Substring(0, 255);
                                    else
                                        if (propStr.Length > 0)
                                            val = propStr;
                                }
                            }
                            else
                            {
                                val = GetNativePropertyValueForColumn(ecpropvalue, column);
                            }
                        }
                }
                else
                    if (column == m_columns.Count - 1)
                    {
                        // Last column is always the instance's own ID.
                        val = ecinstance.InstanceId;
                    }
                    else
                    {
                        // Middle columns are related-instance IDs, looked up by column name; the
                        // cache avoids a second relationship lookup when a property column of the
                        // same row has already fetched it.
                        string relatedECIDAccessor = relatedIDAccessor[m_columns[column].Name];
                        if (!relatedInstanceID.Keys.Contains(relatedECIDAccessor))
                        {
                            IECInstance ecinst;
                            IECPropertyValue ecpropvalue = ECRelationshipUtility.GetRelatedPropertyValue(ecinstance, relatedECIDAccessor, schemaContext, false, out ecinst);
                            if (ecinst != null)
                            {
                                relatedInstanceID[relatedECIDAccessor] = ecinst.InstanceId;
                                val = relatedInstanceID[relatedECIDAccessor];
                            }
                        }
                        else
                            val = relatedInstanceID[relatedECIDAccessor];
                        
                    }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }
            return val;
        }

        /// <summary>
        /// Shapes a primitive value to fit the SQL type chosen for its column in createColums.
        /// </summary>
        private Object GetNativePropertyValueForColumn(IECPropertyValue propertyValue, int column)
        {
            Object val = null;
            object nativeValue = null;
            propertyValue.TryGetNativeValue(out nativeValue);
            switch (m_columns[column].TypeMetadata.Type)
            {
                case SqlType.WVarChar:
                    {
                        if (nativeValue != null && nativeValue is string)
                        {
                            // Strings longer than 255 characters are cut to 255 to match the
                            // column size; an empty string returns null.
                            if (((string)nativeValue).Length > 255)
                                val = ((string)nativeValue).Substring(0, 255);
                            else if (((string)nativeValue).Length > 0)
                                val = (string)nativeValue;
                        }
                        else
                            if (nativeValue != null)
                                val = nativeValue.ToString();
                    }
                    break;
                case SqlType.Type_Time:
                    {
                        if (nativeValue != null)
                        {
                            // An EC date-time wrapper gives its DateTimeValue unless it is null; a
                            // plain DateTime is passed on as is.
                            ECDateTimeValue dV = nativeValue as ECDateTimeValue;
                            if (dV != null && !dV.IsNull)
                                val = dV.DateTimeValue;
                            else if (nativeValue is DateTime)
                                val = nativeValue;
                        }
                    }
                    break;
                default:
                    {
                        if (nativeValue != null)
                        {
                            val = nativeValue;
                            // Double columns with a unit converter return the value in the model's
                            // working units instead of the stored native number.
                            if (dgnConnection != null && m_columns[column].TypeMetadata.Type == SqlType.Double && m_columnConverters.ContainsKey(m_colAccessors[column]))
                            {
                                val = m_columnConverters[m_colAccessors[column]].ToWorkingUnits(propertyValue.DoubleValue);
                            }
                        }
                    }
                    break;
            }
            return val;

        }

        /// <summary>
        /// Each char is cut to its low byte, and ASCII decoding turns bytes above 127 into '?'.
        /// </summary>
        private string GetAsciiString(string id)
        {
            int k = 0;
            byte[] stringdata = new byte[id.Length];
            
            foreach( char cc in id)
            {
               stringdata[k++] = (byte)cc;
            }
            return Encoding.ASCII.GetString(stringdata);
        }

        /// <summary>
        /// Joins the contained values with " | " and recurses into nested structs or arrays;
        /// returns null when nothing is contained.
        /// </summary>
        private string GetStructString(IECPropertyValue propertyValue)
        {
            string joinedValues = null;
            foreach (IECPropertyValue structProperty in propertyValue.ContainedValues)
            {
                if (structProperty != null)
                {
                    Object strVal = "";
                    if (structProperty.IsStruct || structProperty.IsArray)
                        strVal = GetStructString(structProperty);
                    else
                        structProperty.TryGetNativeValue(out strVal);
                    // For example, contained values 1, 2 and 3 give "1 | 2 | 3".
                    joinedValues = (joinedValues == null) ? strVal.ToString() : joinedValues + " | " + strVal.ToString();
                }
            }
            return joinedValues;
        }

        /// <summary>
        /// Walks the class's properties in order and joins each value's text with " | ".
        /// </summary>
        private string GetStructValueString(IECValueContainer valueContainer, IECClass ecClass)
        {
            string valStr = null;

            foreach (IECProperty ecprop in ecClass)
            {
                IECPropertyValue propertyValue = valueContainer.FindPropertyValue(ecprop.Name, false, false, false);
                if (null != propertyValue)
                {
                    string propStr = GetComplexValueString(propertyValue);
                    if (propStr != null && propStr.Length > 0)
                        valStr = (valStr != null && valStr.Length > 0) ? valStr + " | " + propStr.ToString() : propStr.ToString();
                    else
                        valStr = (valStr != null && valStr.Length > 0) ? valStr + " | " : "";
                }
            }
            return valStr;

        }


        /// <summary>
        /// Builds the columns for a class table: one nullable column per property, then a
        /// 50-character key column named after the normalized class name plus "_InstanceID".
        /// </summary>
        private void SetColumns(IECClass ecClass)
        {
            relatedIDAccessor.Clear();
            foreach (IECProperty prop in ecClass)
            {
                long size = 255;
                IECPrimitiveType type = prop.Type as IECPrimitiveType;
                TypeMetadata typemd = TypeMetadata.CreateTypeMetadata(createColums(type, out size));
                DSIColumn col = new DSIColumn(typemd, GetColumnNameForProperty(prop), m_name, m_schema, m_catalog);
                col.IsNullable = Nullability.Nullable;
                // Size 0 from createColums marks a fixed-size numeric or time type, so no size is
                // set.
                if (size != 0)
                    col.Size = size;
                m_columns.Add(col);
                m_colAccessors.Add(prop.Name);

                // Class tables use the bare property name as the converter key, the same path
                // stored in m_colAccessors.
                SetConverter(prop, "");
            }
            TypeMetadata tm = TypeMetadata.CreateTypeMetadata(SqlType.WChar);
            tm.IntervalPrecision = 50;
            DSIColumn keycol = new DSIColumn(tm, QSMetaData.Normalize((ecClass.Name)) + "_InstanceID", m_name, m_schema, m_catalog);
            keycol.Size = 50;
            m_columns.Add(keycol);

        }

        /// <summary>
        /// Nothing is registered without a design-file connection, which also turns off the unit
        /// conversion in GetNativePropertyValueForColumn.
        /// </summary>
        private void SetConverter(IECProperty p, string prefix)
        {
            if (dgnConnection != null)
            {
                DgnECUnitConverter c = DgnECUnitConverter.Create(dgnConnection.DgnModel, p);
                if (c != null)
                    m_columnConverters[prefix + p.Name] = c;
            }
        }

        /// <summary>
        /// Builds the columns for a query table from the first search class and its selected
        /// related instances. The related-ID columns, filled from relatedIDAccessor during that
        /// walk, come before the final key column.
        /// </summary>
        private void SetColumns(ECQuery query)
        {
            if (query != null)
            {
                relatedIDAccessor.Clear();
                AddFieldsToContentGroup(query, query.SearchClasses[0].Class,query.SelectClause,null,null);
                TypeMetadata typemd = TypeMetadata.CreateTypeMetadata(SqlType.WChar);
                typemd.IntervalPrecision = 50;
                foreach(string rid in relatedIDAccessor.Keys)
                {
                    DSIColumn col = new DSIColumn(typemd, rid, m_name, m_schema, m_catalog);
                    col.Size = 50;
                    m_columns.Add(col);
                }
                DSIColumn keycol = new DSIColumn(typemd, query.SearchClasses[0].Class.Name + "_InstanceID", m_name, m_schema, m_catalog);
                keycol.Size = 50;
                m_columns.Add(keycol);
            }
        }

        /// <summary>
        /// Adds the columns of one class, then recurses into each selected related instance with a
        /// longer property path and a label of normalized relationship schema name, "_" and related
        /// class name.
        /// </summary>
        void AddFieldsToContentGroup(ECQuery query, IECClass contextClass, SelectCriteria select, string prefix, string label)
        {
            // Top level gets an empty prefix; a related path gets a trailing "." so property names
            // can be added straight onto it.
            StandardizePrefix(ref prefix);
            AddPropertyFieldsToContentGroup(query, contextClass, select, prefix, label);

            if (null != select)
            {
                foreach (RelatedInstanceSelectCriteria rel in select.SelectedRelatedInstances)
                {
                    AddFieldsToContentGroup(query, rel.RelatedClassSpecifier.RelatedClass, rel, prefix + (rel.RelatedClassSpecifier.ToString()), QSMetaData.Normalize(rel.RelatedClassSpecifier.RelationshipClass.Schema.Name) + "_" + rel.RelatedClassSpecifier.RelatedClass.Name);
                }
            }
        }

        void AddPropertyFieldsToContentGroup(ECQuery query, IECClass contextClass, SelectCriteria select, string prefix, string longLabel)
        {
            IEnumerator<IECProperty> propertyEnumerator = null;

            List<IECProperty> commonProperties = new List<IECProperty>();

            // An exact SelectCriteria with all properties selected uses the properties common to
            // all the query's classes.
            if (select.GetType() == typeof(SelectCriteria) && select.SelectAllProperties)
            {
                commonProperties = ECClassHelper.GetCommonProperties(query.Classes);
                propertyEnumerator = commonProperties.GetEnumerator();
            }
            else if (select.GetType() == typeof(RelatedInstanceSelectCriteria) && select.SelectAllProperties)
            {
                // An exact RelatedInstanceSelectCriteria with all properties selected takes the
                // related class's own property enumerator.
                propertyEnumerator = contextClass.GetEnumerator(true);
            }
            else
            {
                propertyEnumerator = select.SelectedProperties.GetEnumerator();
            }

            while (propertyEnumerator.MoveNext())
            {
                 IECProperty ecprop = propertyEnumerator.Current;
                 AddECProperty(prefix, ecprop, longLabel);
            }
        }

        /// <summary>
        /// A related-class label such as "Plant_Pipe" gives the short label "PP" and class "Pipe",
        /// so the column becomes unique "PP_&lt;label&gt;", and "Pipe_InstanceID" is mapped to this
        /// property's path.
        /// </summary>
        private void AddECProperty(string prefix, IECProperty p, string longLabel)
        {
            long size = 255;
            string shortLabel = GetShortLable(longLabel);
            string className = GetClassNameFromLabel(longLabel);
            string propName = Regex.Replace(p.DisplayLabel, @"[^\w]", "");
            IECPrimitiveType type = p.Type as IECPrimitiveType;
            TypeMetadata typemd = TypeMetadata.CreateTypeMetadata(createColums(type, out size));
            DSIColumn col = new DSIColumn(typemd, shortLabel == null ? GetColumnNameForProperty(p) : GetUniqueColumnName(shortLabel + "_" + propName), m_name, m_schema, m_catalog);
            col.IsNullable = Nullability.Nullable;
            if (size != 0)
                col.Size = size;
            m_columns.Add(col);
            m_colAccessors.Add(prefix + p.Name);

            SetConverter(p, prefix);

            // A later property of the same related class overwrites the mapping, so the last added
            // property's path is kept.
            if (className != null && className.Length > 0)
                relatedIDAccessor[className + "_InstanceID"] = prefix+p.Name;
        }


        /// <summary>
        /// For example, null becomes "", "" stays "", and "Rel" becomes "Rel.".
        /// </summary>
        private static void StandardizePrefix(ref string prefix)
        {
            if (null == prefix)
                prefix = "";
            else
                if (prefix.Length > 0)
                    prefix += ".";
        }

        /// <summary>
        /// Takes the first character of each '_'-separated part, e.g. "Plant_Pipe" gives "PP"; a
        /// null label gives null.
        /// </summary>
        private string GetShortLable(string label)
        {
            string shortLabel = null;

            if (label != null)
                foreach (string part in label.Split('_'))
                    shortLabel = shortLabel + part[0];
            return shortLabel;
        }

        /// <summary>
        /// Uses the display label, or the name when that is empty, with every non-word character
        /// removed, then makes it unique among existing columns.
        /// </summary>
        private string GetColumnNameForProperty(IECProperty p)
        {
            string propName = "";
            if (p.DisplayLabel != null && p.DisplayLabel.Length > 0)
                propName = Regex.Replace(p.DisplayLabel, @"[^\w]", "");
            else
                propName = Regex.Replace(p.Name, @"[^\w]", "");

            // Names over 64 characters lose their first three characters before the unique check.
            if (propName.Length > 64)
            {
                propName = GetUniqueColumnName(propName.Substring(3));
            }
            else
            {
                propName = GetUniqueColumnName(propName);
            }
            return propName;
        }

        /// <summary>
        /// Compares without regard to case and appends _1, _2 and so on, e.g. "Length" with
        /// "LENGTH" and "Length_1" present gives "Length_2".
        /// </summary>
        private string GetUniqueColumnName(string name)
        {
            Boolean dup = true;
            string suffix = "";
            int count = 0;
            while (dup)
            {
                dup = false;
                foreach (DSIColumn p in m_columns)
                {
                    if (p.Name.ToUpper().Equals((name + suffix).ToUpper()))
                    {
                        dup = true;
                        break;
                    }

                }
                if (dup)
                {
                    count++;
                    suffix = "_" + count.ToString().Trim();
                }
            }

            return name + suffix;
        }


        /// <summary>
        /// Returns the text after the last '_', e.g. "Plant_Pipe" gives "Pipe"; a label with no '_'
        /// is returned whole.
        /// </summary>
        private string GetClassNameFromLabel(string label)
        {
            string className = null;
            if (label != null)
            {
                string[] sp = label.Split('_');
                if (sp.Length > 0)
                    className = sp[sp.Length - 1];
            }
            return className;
        }

        /// <summary>
        /// Returns the SQL type through typeMap and sets size to 0 for those types; anything else,
        /// including non-primitive properties, is WVarChar of size 255.
        /// </summary>
        private SqlType createColums(IECPrimitiveType t, out long size)
        {
            SqlType type = SqlType.WVarChar;
            size = 255;
            if (debugpass != 0 && t != null && typeMap.ContainsKey(t.NativeCLRType))
            {
                type = typeMap[t.NativeCLRType];
                size = 0;
            }
            return type;
        }

        /// <summary>
        /// Runs either a query for the class selecting all of its properties or the stored ECQuery,
        /// against the connection for i_model. The container, enumerator and schema context are
        /// then kept for ConvertData.
        /// </summary>
        private Boolean GetItems()
        {
            ECQuery ecquery;
            IExtendedParameters options = ExtendedParameters.Create();
            // The extended parameter is set to false before the query runs.
            NamedValueAccessor<ReturnNoCountQueryResultAccessor, bool>.SetIn(options, false);
            if (m_ecclass != null)
            {
                IECSchema iecSchema = m_ecclass.Schema;
                ecquery = QueryHelper.CreateQuery(iecSchema, isBase(), m_ecclass.Name);
                foreach (IECProperty prop in m_ecclass)
                {
                    QueryHelper.SelectProperties(ecquery, prop.Name);
                }
            }
            else
            {
                ecquery = m_query;
            }
            m_container = PersistenceServiceFactory.GetService().ExecuteQuery(QSConnection.GetConnection(i_model), ecquery, 100, LoadModifiers.None, options);
            m_reader = m_container.ElementsInAllPages;
            m_cursor = m_reader.GetEnumerator();
            schemaContext = PersistenceServiceFactory.GetService().GetSchemaContext(QSConnection.GetConnection(i_model)); 
            return true;
        }

        /// <summary>
        /// For example, "C:\\Data\\My Plant-01.dgn" gives "My_Plant_01_dgn"; a null or empty path
        /// gives "".
        /// </summary>
        private string GetDefaultCatalog(string imodel)
        {
            if (imodel != "" && imodel != null)
            {
                FileInfo dgnf = new FileInfo(imodel);
                string catalog = dgnf.Name;
                catalog = catalog.Replace(" ", "_");
                catalog = catalog.Replace("-", "_");
                catalog = catalog.Replace(".", "_");
                return catalog;
            }
            else     
              return "";
        }

        /// <summary>
        /// Matches the table name exactly, case included, against the comma-separated class list in
        /// the settings; the result is passed to QueryHelper.CreateQuery.
        /// </summary>
        private Boolean isBase()
        {
            string[] cn = m_driverSettings.classes.Split(',');
            foreach (string cs in cn)
            {
                if (m_name.Equals(cs))
                    return true;
            }
            return false;

        }

        /// <summary>
        /// Runs an instance-count query and returns the normalized ECSchemaName of its first
        /// result, or "" when it returns nothing.
        /// </summary>
        private string GetDefaultSchema(string imodel)
        {
            RepositoryConnection connection = QSConnection.GetConnection(imodel);
            ECQuery query = InstanceCountHelper.CreateInstanceCountQuery(1);
            QueryResults container = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, 200);
            if (container.ElementsInAllPages.Count() > 0)
            {
                string schemaName = "";
                schemaName = container.ElementsInAllPages.ElementAt(0)["ECSchemaName"].StringValue;
                return QSMetaData.Normalize(schemaName);
            }
            return "";
        }


        /// Load ec table from the dgn file
        private void OpenClass(string catalog)
        {
            try
            {
                // Resets every piece of table state so nothing survives a failed open.
                m_ecclass = null;
                m_query = null;
                m_columns.Clear();
                m_colAccessors.Clear();
                BusinessKeys.Clear();
                string iModel = m_driverSettings.imodel;
                // Without a configured model, the DBF path (or "/" when it is missing) is searched
                // for a .dgn file whose normalized name equals the catalog, compared without
                // regard to case.
                if (iModel == "" || iModel == null)
                {
                    string dgnPath;
                    if (Directory.Exists(m_driverSettings.DbfPath))
                    {
                        dgnPath = m_driverSettings.DbfPath;
                    }
                    else
                        dgnPath = "/";
                    string[] dgnfiles = Directory.GetFiles(dgnPath,"*.dgn");
                    foreach (string dgnfile in dgnfiles)
                    {
                        if (QSMetaData.Normalize(Path.GetFileName(dgnfile)).ToLower().Equals(catalog.ToLower()))
                        {
                            iModel = dgnfile;
                            break;
                        }
                    }
                }
                if (iModel != null && iModel != "")
                {

                    i_model = iModel;
                    // When the repository carries no design-file connection, dgnConnection stays
                    // null and no unit converters are created.
                    if(!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom(QSConnection.GetConnection(iModel), out dgnConnection))
                    {
                        dgnConnection = null;
                    }
                    string schema = GetSchema(QSConnection.GetConnection(iModel), m_schema);
                    if (schema != "")
                    {
                        IECSchema ecchema = PersistenceServiceFactory.GetService().LocateSchema(QSConnection.GetConnection(iModel), schema, SchemaMatchType.Exact);
                        m_ecclass = GetECClass(ecchema, m_name);
                    }
                    // A class match wins; the query folder is tried only when no class matches the
                    // table name.
                    if (m_ecclass != null)
                    {
                        SetColumns(m_ecclass);
                        GetItems();
                    }
                    else
                    {
                        m_query = LoadQuery(QSConnection.GetConnection(iModel), GetQueryFileName());
                        if (m_query != null)
                        {
                            SetColumns(m_query);
                            GetItems();
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Compares the normalized upper-case class name with the upper-case table name; null when
        /// none match.
        /// </summary>
        private IECClass GetECClass(IECSchema schema, string tableName)
        {
            foreach (ECClass ecclass in schema)
            {
                if (QSMetaData.NormalizeTableName(ecclass.Name.ToUpper()) == tableName.ToUpper())
                    return ecclass;
            }
            return null;
        }

        /// <summary>
        /// Tries an exact normalized match first, then prefix matches with one and then two
        /// trailing '_' parts removed. For example, "Plant_Schema_01_02" tries "Plant_Schema_01"
        /// and then "Plant_Schema"; "" means no match.
        /// </summary>
        private string GetSchema(RepositoryConnection connection, string schema)
        {
            string[] schemaNames = PersistenceServiceFactory.GetService().GetSchemaFullNames(connection);
            foreach (string schemaName in schemaNames)
            {
                if (QSMetaData.Normalize(schemaName).ToLower() == schema.ToLower())
                    return schemaName;
            }
            if (schema.IndexOf("_") > 0)
            {
                string schemaSub = schema.Substring(0, schema.LastIndexOf('_'));

                foreach (string schemaName in schemaNames)
                {
                    if (QSMetaData.Normalize(schemaName).ToLower().IndexOf(schemaSub.ToLower()) == 0)
                        return schemaName;
                }

                //Second pass with a shorter prefix
                if (schemaSub.IndexOf("_") > 0)
                {
                    schemaSub = schema.Substring(0, schemaSub.LastIndexOf('_'));

                    foreach (string schemaName in schemaNames)
                    {
                        if (QSMetaData.Normalize(schemaName).ToLower().IndexOf(schemaSub.ToLower()) == 0)
                            return schemaName;
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Returns the first file in the query folder whose name before its first dot equals the
        /// table name, compared without regard to case, or null.
        /// </summary>
        private string GetQueryFileName()
        {
            DirectoryInfo dirinfo = new DirectoryInfo(m_driverSettings.queryfolder);
            if (dirinfo.Exists)
            {
                FileInfo[] finfo = dirinfo.GetFiles();
                foreach (FileInfo f in finfo)
                {
                    if (m_name.ToLower().Equals(NormalizeQueryName(f.Name).ToLower()))
                        return f.FullName;
                }
            }
            return null;
        }



        /// <summary>
        /// Loads an ECQuery from a file
        /// </summary>
        /// <param name="queryFileName">The query file name.</param>
        public static ECQuery LoadQuery(RepositoryConnection connection, string queryFileName)
        {
            ECQuery ecquery = null; XmlReader reader = null;
            try
            {
                ecquery = new ECQuery();
                
                IExtendedParameters parameters = ExtendedParameters.Create();
                NamedValueAccessor<QueryDeserializationSchemaContext, object>.SetIn(parameters, connection);
               
               // ECQuery::ReadXml() requires a Resource Location to be passed into the context; in this case, connection is passed
                reader = XmlReader.Create(queryFileName);
                ecquery.ReadXml(reader, parameters);
                // Sort order from the file is dropped, so rows come back in the repository's
                // order.
                ecquery.OrderBy.Clear();
                return ecquery;
            }
            catch
            {
                ecquery = null;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            return ecquery;
        }

        /// <summary>
        /// Cuts at the first dot, e.g. "Pipes.query.xml" gives "Pipes"; a name without a dot is
        /// returned whole.
        /// </summary>
        public static string NormalizeQueryName(string fileName)
        {
            int dotLocation = fileName.IndexOf('.');
            if (dotLocation >= 0)
                return fileName.Substring(0, dotLocation);
            return fileName;
        }

    }
}
