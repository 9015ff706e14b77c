/*
 * In-memory description of a database schema: databases hold tables keyed by name, and tables hold
 * columns and an optional primary key. Each column carries a type that converts parameter values
 * to that type. Name lookups in every keyed collection ignore case (ordinal). TableColumn refers
 * to a column by table and column name, and its equality and hashing also ignore case.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

namespace Bentley.EC.DBStructure
    {
    /// <summary>SQL reserved words; '_' stands for a space (INNER_JOIN is "INNER JOIN").</summary>
    public enum SQLReservedWord { SELECT, INSERT, UPDATE, DELETE, FROM, INTO, SET, VALUES, WHERE, AS, COUNT, INNER, JOIN, INNER_JOIN, ON }

    /// <summary>A column of a table, named as table.column.</summary>
    [Serializable]
    public class TableColumn
        {
        public TableColumn(string tableName, string columnName) { TableName = tableName; ColumnName = columnName; }
        /// <summary>Creates the column from its full name "table.column".</summary>
        public TableColumn(string fullName)
            {
            // Splits at the last dot: "a.b.c" gives table "a.b" and column "c"; with no dot, dot
            // is -1, the table is empty and the column is the whole string.
            int dot = fullName.LastIndexOf('.');
            TableName = dot < 0 ? string.Empty : fullName.Substring(0, dot);
            ColumnName = fullName.Substring(dot + 1);
            }
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        /// <summary>table.column</summary>
        public string FullName { get { return TableName + "." + ColumnName; } }
        /// <summary>A placeholder column with no table or column name.</summary>
        public bool Empty { get { return string.IsNullOrEmpty(TableName) && string.IsNullOrEmpty(ColumnName); } }
        /// <summary>
        /// Both names have public setters, so a clone lets a caller change one copy without
        /// changing the other.
        /// </summary>
        public TableColumn Clone() { return new TableColumn(TableName, ColumnName); }
        public override bool Equals(object obj)
            {
            TableColumn other = obj as TableColumn;
            // Both names compare ordinally ignoring case, so "T.c" equals "t.C"; two null names
            // count as equal.
            return other != null && string.Equals(TableName, other.TableName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(ColumnName, other.ColumnName, StringComparison.OrdinalIgnoreCase);
            }
        /// <summary>
        /// Hashes the upper-cased full name, so columns that Equals treats as equal because they
        /// differ only in case share a hash.
        /// </summary>
        public override int GetHashCode() { return FullName.ToUpperInvariant().GetHashCode(); }
        public override string ToString() { return FullName; }
        }

    /// <summary>The data type of a column; converts parameter values to it.</summary>
    public class ColumnType
        {
        public ColumnType(DbType dbType) { DbType = dbType; }
        public DbType DbType { get; private set; }
        public object ConvertValue(object value)
            {
            // Null and DBNull.Value both become DBNull.Value before the switch, so no conversion
            // below sees null.
            if (value == null || value == DBNull.Value) return DBNull.Value;
            switch (DbType)
                {
                case DbType.String: case DbType.AnsiString: case DbType.StringFixedLength: case DbType.AnsiStringFixedLength:
                    return value.ToString();
                // Conversions use the invariant culture, so "1.5" reads with a dot as the decimal
                // separator whatever the thread culture; text that does not parse throws.
                case DbType.Int16: return Convert.ToInt16(value, System.Globalization.CultureInfo.InvariantCulture);
                case DbType.Int32: return Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
                case DbType.Int64: return Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture);
                case DbType.Double: return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
                case DbType.Decimal: return Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);
                case DbType.Boolean: return Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
                case DbType.DateTime: return Convert.ToDateTime(value, System.Globalization.CultureInfo.InvariantCulture);
                // A Guid passes through unchanged; anything else goes through its text, so a
                // string in Guid format is parsed.
                case DbType.Guid: return value is Guid ? value : new Guid(value.ToString());
                // Any DbType not listed above returns the value unconverted.
                default: return value;
                }
            }
        }

    public class Column
        {
        public Column(string name, DbType type) { Name = name; Type = new ColumnType(type); }
        public string Name { get; private set; }
        public ColumnType Type { get; private set; }
        }

    public class ColumnCollection : KeyedCollection<string, Column>
        {
        /// <summary>
        /// Columns are keyed by Name ignoring case, so adding a second column whose name differs
        /// only in case throws.
        /// </summary>
        public ColumnCollection() : base(StringComparer.OrdinalIgnoreCase) { }
        protected override string GetKeyForItem(Column item) { return item.Name; }
        }

    public class Table
        {
        /// <summary>
        /// NamePattern starts equal to the name and can be replaced afterwards.
        /// </summary>
        public Table(string name) { Name = name; NamePattern = name; Columns = new ColumnCollection(); }
        public string Name { get; private set; }
        /// <summary>Pattern handed to the table name substitution delegate.</summary>
        public string NamePattern { get; set; }
        public ColumnCollection Columns { get; private set; }
        /// <summary>Primary key; null when the table has none.</summary>
        public Key PrimaryKey { get; set; }
        }

    /// <summary>A key of a table: the columns it consists of.</summary>
    public class Key
        {
        public Key() { Columns = new ColumnCollection(); }
        public ColumnCollection Columns { get; private set; }
        }

    public class TableCollection : KeyedCollection<string, Table>
        {
        public TableCollection() : base(StringComparer.OrdinalIgnoreCase) { }
        protected override string GetKeyForItem(Table item) { return item.Name; }
        }

    public class Database
        {
        public Database(string name) { Name = name; Tables = new TableCollection(); }
        public string Name { get; private set; }
        public TableCollection Tables { get; private set; }
        }

    public class DatabaseCollection : KeyedCollection<string, Database>
        {
        public DatabaseCollection() : base(StringComparer.OrdinalIgnoreCase) { }
        protected override string GetKeyForItem(Database item) { return item.Name; }
        }
    }
