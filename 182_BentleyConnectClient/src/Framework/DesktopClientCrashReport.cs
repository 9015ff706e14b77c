/*
 * Gathers diagnostic data for a crash report as soon as it is constructed: the local SQLite
 * database's table definitions, every table's rows with matching entries removed, and the last
 * lines of the client log. InitReportData opens the database and reads the table definitions
 * through GetTableSchema. It loads each table through GetTableContents into one DataSet, prunes it
 * with RemoveKnownSensitiveData, and attaches each result with AddAdditionalData. InitReportData
 * catches every exception, so the constructor does not throw from these steps.
 */
using Bentley.Cloud.ThickClient.CrashReporting;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Select.Shareable;
using Bentley.Connect.Client.Service;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// Crash Reporter for DesktopClient.
    /// </summary>
    public class DesktopClientCrashReport : BentleyCrashReport
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(DesktopClientCrashReport));
        /// <summary>
        /// Assigned in InitReportData from the database path chosen by session mode.
        /// </summary>
        private string ConnectionString { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public DesktopClientCrashReport()
        {
            InitReportData();
        }

        private void InitReportData()
        {
            // Any exception ends collection at that point; data already passed to
            // AddAdditionalData stays attached.
            try
            {
                // With cross-user session mode the database sits under the machine-wide
                // application data folder, otherwise under the current user's local folder; both
                // end in Bentley\MySELECT.db.
                string dbPath = DesktopApiRunMode.IsXUserSessionModeEnabled()
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), $"Bentley\\MySELECT.db")
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $"Bentley\\MySELECT.db");
                ConnectionString = $"Data Source={dbPath}";

                using (SQLiteConnection conn = new SQLiteConnection(ConnectionString))
                {
                    conn.Open();
                    // Maps each table name to its CREATE statement, and its keys drive which
                    // tables are loaded below.
                    var schema = GetTableSchema(conn);
                    AddAdditionalData("MYSELECT.db schema", schema);

                    var ds = new DataSet();
                    foreach (var table in schema.Keys)
                        ds.Tables.Add(GetTableContents(conn, table));
                    // This has to run after all tables are loaded and before the DataSet is
                    // attached, so the removed rows never reach the report.
                    RemoveKnownSensitiveData(ds);
                    AddAdditionalData("MYSELECT.db data", ds);

                    var logs = GetRecentLogs();
                    AddAdditionalData("Last 100 lines of Connection Client Logs", logs);

                    conn.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        private void RemoveKnownSensitiveData(DataSet ds)
        {
            try {
                // Keys are bracketed table names because GetTableContents names each DataTable
                // that way; the value is a DataTable.Select filter, so in the Settings table the
                // rows whose Key column equals 'KEY_Password' are deleted.
                RemoveKnownSensitiveData(ds, new Dictionary<string, IList<string>> {
                        { "[Settings]", new List<string> { "Key='KEY_Password'" } }
                } );
            } catch {
                // Don't die if the call fails
            }
        }

        private void RemoveKnownSensitiveData(DataSet ds, IDictionary<string,IList<string>> tableFilters)
        {
            try
            {
                if (ds == null)
                    return;

                tableFilters.ForEach(tf =>
                {
                    // Tables absent from the DataSet are skipped, so a filter for a missing table
                    // does nothing.
                    if (ds.Tables[tf.Key] != null)
                    {
                        DataTable table = ds.Tables[tf.Key];
                        tf.Value.ForEach(filter =>
                        {
                            DataRow[] rows = table.Select(filter);
                            // Delete only marks the rows, and AcceptChanges then removes them from
                            // the table.
                            rows?.ForEach(r => r.Delete());
                            table.AcceptChanges();
                        });
                    }
                });
                ds.AcceptChanges();
            } catch {
                // Don't die
            }
        }

        private IDictionary<string,string> GetTableSchema(SQLiteConnection conn)
        {
            DbDataReader reader = null;
            DbCommand selectCommand = null;
            var schema = new Dictionary<string,string>();

            try {
                selectCommand = conn.CreateCommand();
                // Only entries of type 'table' are read, so indexes, views and triggers are left
                // out.
                selectCommand.CommandText = $"select name, sql from sqlite_master where type = 'table'";
                reader = selectCommand.ExecuteReader(CommandBehavior.Default);
                string tableName = null;
                string tableSchema = null;

                while (reader.Read())
                {
                    tableName = reader.GetString(0);
                    tableSchema = reader.GetString(1);
                    schema.Add(tableName, tableSchema);
                }
                return schema;
            } catch (Exception e) {
                s_logger.ErrorFormat("{0}() encountered an error reading version from db - {1}",
                    MethodBase.GetCurrentMethod().Name, e.PrintAllExceptions());
                // On failure the caller receives null, not a partial dictionary.
                return null;
            } finally {
                // selectCommand is still null if CreateCommand threw, and this inner try keeps
                // that from escaping the finally block.
                try {
                    selectCommand.Parameters.Clear();
                }
                catch (Exception)
                {
                    // Don't die here
                }

                if (reader != null)
                    reader.Close();
            }
        
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2100:ReviewSqlQueriesForSecurityVulnerabilities")]
        private DataTable GetTableContents(SQLiteConnection conn, string tableName)
        {
            SQLiteDataAdapter da = null;
            List<string> versions = new List<string>();

            try {
                // Embedded double quotes are doubled inside a quoted identifier, so a table named
                // a"b is read as "a""b".
                da = new SQLiteDataAdapter($"select  * from \"{tableName.Replace("\"", "\"\"")}\"", conn);
                // The brackets in the table name are what the filter keys in
                // RemoveKnownSensitiveData match on.
                DataTable dt = new DataTable($"[{tableName}]");
                SQLiteCommandBuilder commandBuilder = new SQLiteCommandBuilder(da);
                da.Fill(dt);
                return dt;
            } catch (Exception e) {
                s_logger.ErrorFormat("{0}() encountered an error reading version from db - {1}",
                    MethodBase.GetCurrentMethod().Name, e.PrintAllExceptions());
                return null;
            }
        }

        /// <summary>
        /// Gets the filename (with mask) of the log file used by the desktop client
        /// </summary>
        /// <returns>The log file path and specification</returns>
        public static string GetLogFileLocation()
        {
            return DesktopApiRunMode.IsXUserSessionModeEnabled()
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), $"Bentley\\Logs\\Bentley.Connect.Client.exe.log")
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), $"Bentley\\Logs\\Bentley.Connect.Client.exe.log");
        }

        /// <summary>
        /// Takes at most numberOfLinesFromEnd lines from the reader and reverses their order; with
        /// the default of 100 and a 40-line file, all 40 lines come back.
        /// </summary>
        private IEnumerable<string> GetRecentLogs(int numberOfLinesFromEnd = 100)
        {
            List<string> text = new List<string>();
            try
            {
                var rdr = new ReverseLineReader(GetLogFileLocation());
                var last = rdr.Take(numberOfLinesFromEnd);
                return last.Reverse<string>();
            }
            catch (Exception) { }
            // Reached only when creating the reader or building the query throws, and it returns
            // an empty list.
            return text;
        }
    }
}
