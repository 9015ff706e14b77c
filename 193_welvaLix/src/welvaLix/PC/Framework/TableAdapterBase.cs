/*
 * Runs SQL for derived table adapters on one SqlConnection, or inside a transaction the adapter
 * joins. Command turns SQL plus name/value arguments into an SqlCommand. FillBy, GetBy, Scalar and
 * NonQuery all build their commands through it, and Scalar and NonQuery then go through Execute,
 * which opens the connection only when it is closed. UpdateTable picks out the changed rows and
 * hands them to UpdateRows, which writes them back through a command builder derived from a select
 * statement.
 */
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

namespace welvaLix.PC.Framework
{
    /// <summary>
    /// What the typed TableAdapters of the DAL assemblies share: a SQL Server connection (or the
    /// connection of a transaction they join), ClearBeforeFill, and the plumbing that runs their
    /// parameterised queries. Parameters are passed as name/value pairs.
    /// </summary>
    [DesignerCategory("code")]
    public abstract class TableAdapterBase : Component
    {
        private SqlConnection m_Connection;
        private SqlTransaction m_Transaction;

        protected TableAdapterBase()
        {
            // With this default, FillBy empties the table before loading unless a caller turns it
            // off.
            this.ClearBeforeFill = true;
        }

        protected TableAdapterBase(string ConnectionString) : this()
        {
            m_Connection = new SqlConnection(ConnectionString);
        }

        protected TableAdapterBase(SqlTransaction transaction) : this()
        {
            m_Transaction = transaction;
            // Commands reuse the transaction's connection so they run inside it; Dispose then
            // leaves that connection to the transaction's owner.
            m_Connection = transaction.Connection;
        }

        public bool ClearBeforeFill { get; set; }

        protected SqlTransaction Transaction
        {
            get { return m_Transaction; }
            set { m_Transaction = value; }
        }

        public SqlConnection Connection
        {
            // When no connection was given, an empty SqlConnection is created lazily; it cannot
            // open until its ConnectionString is set.
            get { return m_Connection ?? (m_Connection = new SqlConnection()); }
            set { m_Connection = value; }
        }

        protected SqlCommand Command(string sql, params object[] nameValues)
        {
            SqlCommand cmd = new SqlCommand(sql, this.Connection, m_Transaction);
            // Arguments are read in pairs. For example, ("@Id", 5, "@Name", null) adds @Id = 5 and
            // @Name = DBNull.Value, since a null parameter value would not be sent. A trailing odd
            // argument has no partner, fails i + 1 < Length and is skipped.
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
                cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? System.DBNull.Value);
            return cmd;
        }

        protected int FillBy(DataTable table, string sql, params object[] nameValues)
        {
            if (this.ClearBeforeFill)
                table.Clear();
            // Fill opens and closes a closed connection itself and returns the number of rows it
            // loaded.
            using (SqlDataAdapter da = new SqlDataAdapter(Command(sql, nameValues)))
                return da.Fill(table);
        }

        protected T GetBy<T>(string sql, params object[] nameValues) where T : DataTable, new()
        {
            T table = new T();
            FillBy(table, sql, nameValues);
            return table;
        }

        protected object Scalar(string sql, params object[] nameValues)
        {
            return Execute(Command(sql, nameValues), true);
        }

        protected int NonQuery(string sql, params object[] nameValues)
        {
            return (int)Execute(Command(sql, nameValues), false);
        }

        private object Execute(SqlCommand cmd, bool scalar)
        {
            // Only a connection opened here is closed again, so an open connection of a
            // transaction or caller stays open.
            bool open = cmd.Connection.State == ConnectionState.Open;
            if (!open)
                cmd.Connection.Open();
            try
            {
                // ExecuteNonQuery's affected-row count comes back boxed, and NonQuery casts it
                // back to int.
                return scalar ? cmd.ExecuteScalar() : cmd.ExecuteNonQuery();
            }
            finally
            {
                if (!open)
                    cmd.Connection.Close();
            }
        }

        /// <summary>
        /// Writes the table's added, changed and deleted rows back to the table that selectSql
        /// reads, with commands built from that table's key.
        /// </summary>
        protected int UpdateTable(DataTable table, string selectSql)
        {
            // Unchanged rows are left out, and deleted rows are kept so that DELETE statements are
            // sent for them.
            return UpdateRows(table.Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent | DataViewRowState.Deleted), selectSql);
        }

        protected int UpdateRows(DataRow[] rows, string selectSql)
        {
            // With no changed rows, no adapter or builder is created.
            if (rows.Length == 0)
                return 0;
            // The builder derives INSERT, UPDATE and DELETE from the select's schema, which needs
            // a key column in the result. It stays undisposed until Update has finished.
            using (SqlDataAdapter da = new SqlDataAdapter(Command(selectSql)))
            using (SqlCommandBuilder cb = new SqlCommandBuilder(da))
                return da.Update(rows);
        }

        protected override void Dispose(bool disposing)
        {
            // Only a connection this adapter owns is disposed.
            if (disposing && m_Transaction == null && m_Connection != null)
                m_Connection.Dispose();
            base.Dispose(disposing);
        }
    }
}
