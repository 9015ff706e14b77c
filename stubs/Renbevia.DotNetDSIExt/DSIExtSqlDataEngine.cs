// Stand-in for the driver vendor's SQL-engine SDK (Renbevia.DotNetDSIExt): the data engine base of a driver whose
// data source has no SQL of its own. Prepare parses a plain SELECT, opens its table through the driver's OpenTable
// and refuses a table the driver doesn't open (null, or no columns); executing gives one result set of the selected
// columns over the table's rows, those whose WHERE column equals the value when a WHERE is given.
using System;
using System.Collections.Generic;
using System.Globalization;
using Renbevia.DotNetDSI;
using Renbevia.DotNetDSI.DataEngine;
using Renbevia.SqlParser;
using Messages = Renbevia.ErrorMessages.Messages;

namespace Renbevia.DotNetDSIExt
{
    /// <summary>What the engine asks the driver about its catalog; no member is needed by the engine here.</summary>
    public interface IMetadataHelper
    {
    }

    public abstract class DSIExtSqlDataEngine : DSIDataEngine
    {
        protected DSIExtSqlDataEngine(IStatement statement) : base(statement)
        {
        }

        public abstract DSIExtResultSet OpenTable(string catalogName, string schemaName, string tableName, DSIExtTableOpenType openType);

        public abstract IMetadataHelper CreateMetadataHelper();

        public override IQueryExecutor Prepare(string sqlQuery)
        {
            SelectStatement select = SelectStatement.Parse(sqlQuery);
            DSIExtResultSet table = OpenTable(select.Catalog, select.Schema, select.Table, DSIExtTableOpenType.ReadOnly);
            if (table == null || table.SelectColumns.Count == 0)
                throw new DSIException(ErrorCode.DIAG_BASE_TABLE_OR_VIEW_MISSING, string.Format(Messages.TableNotFound, select.Table), 0);
            List<int> columns = new List<int>();
            if (select.Columns.Count == 0)
                for (int i = 0; i < table.SelectColumns.Count; i++)
                    columns.Add(i);
            foreach (string name in select.Columns)
                columns.Add(ColumnIndex(table, name));
            int where = select.WhereColumn == null ? -1 : ColumnIndex(table, select.WhereColumn);
            return new SelectExecutor(new SelectResult(table, columns, where, select.WhereValue));
        }

        private static int ColumnIndex(DSIExtResultSet table, string name)
        {
            for (int i = 0; i < table.SelectColumns.Count; i++)
                if (string.Equals(table.SelectColumns[i].Name, name, StringComparison.OrdinalIgnoreCase))
                    return i;
            throw new DSIException(ErrorCode.DIAG_COLUMN_MISSING, string.Format(Messages.ColumnNotFound, name), 0);
        }

        /// <summary>Runs the prepared SELECT: its one result is the selection over the table.</summary>
        private class SelectExecutor : IQueryExecutor
        {
            private readonly SelectResult m_result;
            private bool m_executed;

            public SelectExecutor(SelectResult result)
            {
                m_result = result;
                ParameterMetadata = new List<ParameterMetadata>();
                Results = new List<object>();
            }

            public IList<ParameterMetadata> ParameterMetadata { get; private set; }
            public IList<object> Results { get; private set; }

            public void Execute(ExecutionContexts contexts, IWarningListener warningListener)
            {
                // A table's cursor starts before its first row; a second run starts it over.
                if (m_executed)
                    m_result.Reset();
                m_executed = true;
                Results.Clear();
                Results.Add(m_result);
            }

            public void CancelExecute() { }
            public void ClearCancel() { }
            public void ClearPushedParamData() { }
            public void FinalizePushedParamData() { }
            public void PushParamData(int parameterSet, ParameterInputValue value) { }
            public void Dispose() { m_result.Dispose(); }
        }

        /// <summary>The selected columns of the table's rows that pass the WHERE.</summary>
        private class SelectResult : IResultSet
        {
            private readonly DSIExtResultSet m_table;
            private readonly IList<int> m_columns;
            private readonly int m_where;
            private readonly object m_value;

            public SelectResult(DSIExtResultSet table, IList<int> columns, int where, object value)
            {
                m_table = table;
                m_columns = columns;
                m_where = where;
                m_value = value;
                SelectColumns = new List<IColumn>();
                foreach (int c in columns)
                    SelectColumns.Add(table.SelectColumns[c]);
            }

            public long RowCount { get { return m_where < 0 ? m_table.RowCount : -1; } }
            public IList<IColumn> SelectColumns { get; private set; }

            public bool Move(MoveDirection direction, long offset)
            {
                while (m_table.Move(direction, offset))
                    if (m_where < 0 || Matches())
                        return true;
                return false;
            }

            private bool Matches()
            {
                object data;
                m_table.GetData(m_where, 0, -1, out data);
                if (data == null)
                    return false;
                if (m_value is double && data is IConvertible && !(data is string))
                    return Convert.ToDouble(data, CultureInfo.InvariantCulture) == (double)m_value;
                return string.Equals(Convert.ToString(data, CultureInfo.InvariantCulture), Convert.ToString(m_value, CultureInfo.InvariantCulture));
            }

            public bool GetData(int column, long offset, long maxSize, out object out_data)
            {
                return m_table.GetData(m_columns[column], offset, maxSize, out out_data);
            }

            public void CloseCursor() { m_table.CloseCursor(); }
            public void Reset() { m_table.Reset(); }
            public void SetCursorType(CursorType cursorType) { m_table.SetCursorType(cursorType); }
            public void SetFetchRowsetSize(uint rowsetSize) { m_table.SetFetchRowsetSize(rowsetSize); }
            public void Dispose() { m_table.Dispose(); }
        }
    }
}
