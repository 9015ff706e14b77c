using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.EC.DBStructure;

namespace Bentley.EC.SchemaMapping.SQLBuilder
    {
    /// <summary>The writable columns of one table, in the order they were added.</summary>
    public class TableAndItsColumns
        {
        public TableAndItsColumns(string tableName) { TableName = tableName; Columns = new List<TableColumn>(); }
        public string TableName { get; private set; }
        public List<TableColumn> Columns { get; private set; }
        }

    /// <summary>
    /// Columns an insert or update writes, grouped by table in the order the tables were first met.
    /// Each column keeps a description of where its value comes from, for error messages.
    /// </summary>
    public class WritableColumns : IEnumerable<TableAndItsColumns>
        {
        private readonly List<TableAndItsColumns> m_tables = new List<TableAndItsColumns>();
        private readonly Dictionary<TableColumn, string> m_descriptions = new Dictionary<TableColumn, string>();

        /// <summary>Adds a column; a column already present keeps its first description.</summary>
        public void AddColumn(TableColumn column, string description)
            {
            if (column == null || column.Empty || ContainsColumn(column)) return;
            TableAndItsColumns table = m_tables.Find(t => string.Equals(t.TableName, column.TableName, StringComparison.OrdinalIgnoreCase));
            if (table == null)
                {
                table = new TableAndItsColumns(column.TableName);
                m_tables.Add(table);
                }
            table.Columns.Add(column);
            m_descriptions.Add(column, description);
            }

        public void AddListOfColumns(ListOfColumns columns, string description)
            {
            if (columns == null) return;
            foreach (TableColumn column in columns) AddColumn(column, description);
            }

        public bool ContainsColumn(TableColumn column) { return m_descriptions.ContainsKey(column); }

        /// <summary>The columns of the table; empty when the table has none.</summary>
        public ICollection<TableColumn> ColumnsOf(string table)
            {
            TableAndItsColumns found = m_tables.Find(t => string.Equals(t.TableName, table, StringComparison.OrdinalIgnoreCase));
            return found == null ? new List<TableColumn>() : found.Columns;
            }

        public IEnumerator<TableAndItsColumns> GetEnumerator() { return m_tables.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }
