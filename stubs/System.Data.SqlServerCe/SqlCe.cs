// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe): the SqlCe* classes that the
// catalogue's SQL CE driver calls. Their work is handed on to SQLite through Microsoft.Data.Sqlite;
// the .sdf file named by "Data Source" is a SQLite database file.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : SqliteConnection
    {
        static SqlCeConnection()
        {
            // Before any connection is made, SQLite's native e_sqlite3 provider is selected here;
            // SQL Server Compact has no such step.
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_e_sqlite3());
        }

        public SqlCeConnection(string connectionString) : base(ToSqlite(connectionString))
        {
        }

        /// <summary>
        /// Keeps the SQL CE keys that SQLite knows (Data Source, Password); the others, such as
        /// "Max Database Size", have no meaning there. As with SQL CE, a missing file is not created.
        /// </summary>
        private static string ToSqlite(string connectionString)
        {
            DbConnectionStringBuilder ce = new DbConnectionStringBuilder { ConnectionString = connectionString };
            SqliteConnectionStringBuilder lite = new SqliteConnectionStringBuilder { Mode = SqliteOpenMode.ReadWrite };
            foreach (string key in new[] { "Data Source", "Password" })
            {
                if (ce.TryGetValue(key, out object value))
                {
                    // A backslash in the path becomes a forward slash, so Data\cat.sdf opens as
                    // Data/cat.sdf; SQL Server Compact takes the path as given.
                    lite[key] = key == "Data Source" ? value.ToString().Replace('\\', '/') : value;
                }
            }
            return lite.ConnectionString;
        }

        public override void Open()
        {
            try
            {
                base.Open();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e);
            }
        }
    }

    public class SqlCeCommand : SqliteCommand
    {
        public SqlCeCommand()
        {
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection) : base(commandText, connection)
        {
        }

        public override int ExecuteNonQuery()
        {
            try
            {
                return base.ExecuteNonQuery();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            try
            {
                return base.ExecuteDbDataReader(behavior);
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e);
            }
        }
    }

    public class SqlCeParameter : SqliteParameter
    {
        public SqlCeParameter(string parameterName, object value) : base(parameterName, value ?? DBNull.Value)
        {
        }
    }

    [Serializable]
    public class SqlCeException : DbException
    {
        /// <summary>
        /// This exception carries only SQLite's message and the inner exception. It has none of the
        /// Errors collection or native error number that SQL Server Compact's exception has.
        /// </summary>
        public SqlCeException(SqliteException inner) : base(inner.Message, inner)
        {
        }
    }

    /// <summary>
    /// Fills a DataSet from a select command over the SQLite connection.
    /// </summary>
    public class SqlCeDataAdapter : DbDataAdapter
    {
        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
        {
            base.SelectCommand = new SqlCeCommand(selectCommandText, selectConnection);
        }

        public new SqlCeCommand SelectCommand
        {
            get { return (SqlCeCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }

        protected override int Fill(DataSet dataSet, int startRecord, int maxRecords, string srcTable, IDbCommand command, CommandBehavior behavior)
        {
            IDbConnection connection = command.Connection;
            bool open = connection.State == ConnectionState.Open;
            if (!open)
            {
                connection.Open();
            }
            try
            {
                using (IDataReader reader = command.ExecuteReader(behavior))
                {
                    return Fill(dataSet, srcTable, new SqlCeDataReader((SqliteDataReader)reader), startRecord, maxRecords);
                }
            }
            finally
            {
                if (!open)
                {
                    connection.Close();
                }
            }
        }
    }

    /// <summary>
    /// Gives each column the type that SQL CE gives its declared SQL type (bit as Boolean, int as
    /// Int32, float as Double); SQLite itself stores them as integers and reals.
    /// </summary>
    internal class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteDataReader _reader;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            _reader = reader;
        }

        public override Type GetFieldType(int ordinal)
        {
            string declared = (_reader.GetDataTypeName(ordinal) ?? string.Empty).ToLowerInvariant();
            if (declared == "bit")
                return typeof(bool);
            if (declared == "int" || declared == "integer")
                return typeof(int);
            // A column declared real reads here as Double, whereas SQL Server Compact gives real
            // as Single.
            if (declared == "float" || declared == "real")
                return typeof(double);
            if (declared.StartsWith("nvarchar") || declared == "ntext")
                return typeof(string);
            return _reader.GetFieldType(ordinal);
        }

        public override object GetValue(int ordinal)
        {
            object value = _reader.GetValue(ordinal);
            return value is DBNull ? value : Convert.ChangeType(value, GetFieldType(ordinal), System.Globalization.CultureInfo.InvariantCulture);
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }
            return count;
        }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return _reader.Depth; } }
        public override int FieldCount { get { return _reader.FieldCount; } }
        public override bool HasRows { get { return _reader.HasRows; } }
        public override bool IsClosed { get { return _reader.IsClosed; } }
        public override int RecordsAffected { get { return _reader.RecordsAffected; } }
        public override bool GetBoolean(int ordinal) { return (bool)GetValue(ordinal); }
        public override byte GetByte(int ordinal) { return _reader.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return _reader.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return _reader.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return _reader.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return _reader.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return _reader.GetDouble(ordinal); }
        public override float GetFloat(int ordinal) { return _reader.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return _reader.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return _reader.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return _reader.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return _reader.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return _reader.GetName(ordinal); }
        public override int GetOrdinal(string name) { return _reader.GetOrdinal(name); }
        public override string GetString(int ordinal) { return _reader.GetString(ordinal); }
        public override bool IsDBNull(int ordinal) { return _reader.IsDBNull(ordinal); }
        public override bool NextResult() { return _reader.NextResult(); }
        public override bool Read() { return _reader.Read(); }
        public override System.Collections.IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override DataTable GetSchemaTable() { return _reader.GetSchemaTable(); }
    }

    /// <summary>
    /// Builds insert, update and delete commands for a SqlCeDataAdapter's table.
    /// </summary>
    public class SqlCeCommandBuilder : DbCommandBuilder
    {
        public SqlCeCommandBuilder(SqlCeDataAdapter adapter)
        {
            QuotePrefix = "[";
            QuoteSuffix = "]";
            DataAdapter = adapter;
        }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
        }

        protected override string GetParameterName(int parameterOrdinal)
        {
            return "@p" + parameterOrdinal;
        }

        protected override string GetParameterName(string parameterName)
        {
            return "@" + parameterName;
        }

        protected override string GetParameterPlaceholder(int parameterOrdinal)
        {
            return "@p" + parameterOrdinal;
        }

        /// <summary>
        /// This does nothing, so the adapter gets no RowUpdating handler. SQL Server Compact's
        /// builder registers one, so that the adapter's Update builds the insert, update and delete
        /// commands it lacks.
        /// </summary>
        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
        }
    }
}
