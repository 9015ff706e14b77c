using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Bentley.EC.DBStructure;

namespace Bentley.EC.SchemaMapping
    {
    /// <summary>How a class specification column compares with its value.</summary>
    public enum ValueComparisonOperation { EqualTo, NotEqualTo, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, In, NotIn, IsNull, IsNotNull }

    /// <summary>Whether a property map is mapped to columns.</summary>
    public enum States { NotMapped, Mapped }

    /// <summary>Which extra (non-property) columns a select reads.</summary>
    public enum XDataSupportTypes { None, Selected, AllInStandardMode, AllUsingTableAllColumns }

    /// <summary>Where a relationship is stored: in its own table or as a foreign key in a class table.</summary>
    public enum RelationshipStoringTypes { SeparateTable, FKStored }

    /// <summary>Delegate that changes a table name before it is written into a statement.</summary>
    [CLSCompliant(false)]
    public delegate string SubstituteTableName(ECClassMap classMap, string tableName, string tableNamePattern);

    /// <summary>A list of table columns; a key with no real column is Empty.</summary>
    public class ListOfColumns : List<TableColumn>
        {
        public ListOfColumns() { }
        public ListOfColumns(IEnumerable<TableColumn> columns) : base(columns) { }
        /// <summary>Adds the columns of another list.</summary>
        public void Add(ListOfColumns columns) { if (columns != null) AddRange(columns); }
        /// <summary>True when the list holds no non-empty column.</summary>
        public bool Empty { get { return TrueForAll(c => c == null || c.Empty); } }
        }

    /// <summary>A column that holds a constant identifying the class (e.g. a type column).</summary>
    public class ClassSpecificationColumn : TableColumn
        {
        public ClassSpecificationColumn(string tableName, string columnName, ValueComparisonOperation comparisonOperation, string value)
            : base(tableName, columnName) { ComparisonOperation = comparisonOperation; Value = value; }
        public ValueComparisonOperation ComparisonOperation { get; private set; }
        /// <summary>The value; for In and NotIn a comma-separated list.</summary>
        public string Value { get; private set; }
        }

    /// <summary>A column with the value it gets on insert.</summary>
    public class TableColumnWithValue : TableColumn
        {
        public TableColumnWithValue(string tableName, string columnName, object value) : base(tableName, columnName) { Value = value; }
        public object Value { get; private set; }
        }

    /// <summary>A join of two tables on First = Second.</summary>
    public class InnerJoinElement
        {
        public InnerJoinElement(TableColumn first, TableColumn second) { First = first; Second = second; }
        public TableColumn First { get; private set; }
        public TableColumn Second { get; private set; }
        }

    public class InnerJoinsCollection : List<InnerJoinElement> { }

    /// <summary>Mapping of one EC property to columns.</summary>
    public class ECPropertyMap
        {
        public ECPropertyMap(string ecPropertyName, params TableColumn[] columns)
            {
            ECPropertyName = ecPropertyName;
            Columns = new ListOfColumns(columns);
            State = Columns.Count > 0 ? States.Mapped : States.NotMapped;
            }
        public string ECPropertyName { get; private set; }
        public States State { get; set; }
        public ListOfColumns Columns { get; private set; }
        }

    /// <summary>The columns that identify an instance.</summary>
    public class InstanceIDMap
        {
        public InstanceIDMap() { Columns = new ListOfColumns(); }
        public ListOfColumns Columns { get; private set; }
        }

    public class InstanceMap
        {
        public InstanceMap() { ID = new InstanceIDMap(); }
        public InstanceIDMap ID { get; private set; }
        }

    /// <summary>Select settings: extra joins between the class tables, or a custom WHERE that replaces the constant columns.</summary>
    public class SelectStatementMap
        {
        public SelectStatementMap() { InnerJoins = new InnerJoinsCollection(); }
        public InnerJoinsCollection InnerJoins { get; private set; }
        public string Where { get; set; }
        }

    /// <summary>Insert settings: primary key generator per table and values obligatory on insert, by column full name.</summary>
    public class InsertStatementMap
        {
        public InsertStatementMap()
            {
            PrimaryKeyGenerators = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            ObligatoryDefaultValues = new Dictionary<string, TableColumnWithValue>(StringComparer.OrdinalIgnoreCase);
            }
        public Dictionary<string, string> PrimaryKeyGenerators { get; private set; }
        public Dictionary<string, TableColumnWithValue> ObligatoryDefaultValues { get; private set; }
        }

    public class XDataMap
        {
        public XDataMap() { SelectedColumns = new ListOfColumns(); }
        public ListOfColumns SelectedColumns { get; private set; }
        }

    /// <summary>Mapping of an ECClass to tables of a database.</summary>
    [CLSCompliant(false)]
    public class ECClassMap
        {
        public ECClassMap(string ecClassName, string databaseName, params string[] tables)
            {
            ECClassName = ecClassName;
            DatabaseName = databaseName;
            Tables = new StringCollection();
            Tables.AddRange(tables);
            Instance = new InstanceMap();
            PropertyMaps = new List<ECPropertyMap>();
            SelectStatement = new SelectStatementMap();
            InsertStatement = new InsertStatementMap();
            ConstantColumns = new Dictionary<string, ClassSpecificationColumn>(StringComparer.OrdinalIgnoreCase);
            XData = new XDataMap();
            }
        public string ECClassName { get; private set; }
        public string DatabaseName { get; private set; }
        /// <summary>Tables of the class; the first is the root table of selects.</summary>
        public StringCollection Tables { get; private set; }
        public InstanceMap Instance { get; private set; }
        public ListOfColumns InstanceIDColumns { get { return Instance.ID.Columns; } }
        public List<ECPropertyMap> PropertyMaps { get; private set; }
        public SelectStatementMap SelectStatement { get; private set; }
        public InsertStatementMap InsertStatement { get; private set; }
        /// <summary>Class specification columns by full name.</summary>
        public Dictionary<string, ClassSpecificationColumn> ConstantColumns { get; private set; }
        public XDataSupportTypes XDataSupport { get; set; }
        public XDataMap XData { get; private set; }
        }

    /// <summary>Mapping of an ECRelationshipClass: its source and target key columns.</summary>
    [CLSCompliant(false)]
    public class ECRelationshipMap : ECClassMap
        {
        public ECRelationshipMap(string ecClassName, string databaseName, RelationshipStoringTypes storingType, params string[] tables)
            : base(ecClassName, databaseName, tables)
            {
            StoringType = storingType;
            SourceKey = new ListOfColumns();
            TargetKey = new ListOfColumns();
            }
        public RelationshipStoringTypes StoringType { get; private set; }
        public bool IsFKRelationship { get { return StoringType == RelationshipStoringTypes.FKStored; } }
        public bool IsSeparateTableRelationship { get { return StoringType == RelationshipStoringTypes.SeparateTable; } }
        public ListOfColumns SourceKey { get; private set; }
        public ListOfColumns TargetKey { get; private set; }
        }

    /// <summary>Quoting and syntax options of the target database.</summary>
    public class DBOptions
        {
        public DBOptions() { LeftAsQuote = "["; RightAsQuote = "]"; UseAsKeyword = true; }
        public string LeftAsQuote { get; set; }
        public string RightAsQuote { get; set; }
        public bool UseAsKeyword { get; set; }
        public bool EncloseJoinsWithParentheses { get; set; }
        }
    }
