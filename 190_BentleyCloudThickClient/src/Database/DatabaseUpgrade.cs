using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Common.Logging;

namespace Bentley.Cloud.ThickClient.Database
{
    /// <summary>
    /// Brings a database's schema up to its script. The script is split into blocks, each starting with a line
    /// "-- VERSION major.minor"; the blocks above the version that the EimVersion table holds for the schema
    /// (0.0 when there is none) run in order, each in one transaction that also records its version.
    /// </summary>
    public class DatabaseUpgrade<TConnection> where TConnection : DbConnection, new()
    {
        private static readonly ILog s_logger = LogManager.GetLogger("DatabaseUpgrade");
        private static readonly Regex s_versionLine = new Regex(@"^--\s*VERSION\s+(\d+)\.(\d+)\s*$", RegexOptions.Multiline);
        private readonly string m_connectionString;

        public DatabaseUpgrade(string connectionString)
        {
            m_connectionString = connectionString;
        }

        /// <param name="databaseType">the engine the script is written for</param>
        public DatabaseUpgrade(string connectionString, DatabaseType databaseType) : this(connectionString)
        {
        }

        /// <param name="parameters">a SetupParameters</param>
        public void RunScript(object parameters)
        {
            var param = (SetupParameters)parameters;
            string script = ReadScript(param);
            using (var connection = new TConnection { ConnectionString = m_connectionString })
            {
                connection.Open();
                var current = GetSchemaVersion(connection, param.SchemaName);
                var markers = s_versionLine.Matches(script).Cast<Match>().ToList();
                for (int i = 0; i < markers.Count; i++)
                {
                    var version = new System.Version(int.Parse(markers[i].Groups[1].Value), int.Parse(markers[i].Groups[2].Value));
                    if (version <= current)
                        continue;
                    int end = i + 1 < markers.Count ? markers[i + 1].Index : script.Length;
                    s_logger.Info($"Upgrading schema {param.SchemaName} from {current} to {version}");
                    using (var transaction = connection.BeginTransaction())
                    {
                        Execute(connection, transaction, script.Substring(markers[i].Index, end - markers[i].Index));
                        Execute(connection, transaction, "DELETE FROM EimVersion WHERE SchemaName = @schema", param.SchemaName);
                        Execute(connection, transaction, "INSERT INTO EimVersion (SchemaName, Major, Minor) VALUES (@schema, @major, @minor)",
                            param.SchemaName, version.Major, version.Minor);
                        transaction.Commit();
                    }
                    current = version;
                }
            }
        }

        private static string ReadScript(SetupParameters param)
        {
            if (!param.ScriptIsResource)
                return File.ReadAllText(Path.Combine(param.ScriptDirectory ?? string.Empty, param.ScriptFileName));

            var name = param.ResourceAssembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(param.ScriptFileName, StringComparison.OrdinalIgnoreCase))
                ?? throw new FileNotFoundException($"No resource {param.ScriptFileName} in {param.ResourceAssembly.FullName}");
            using (var reader = new StreamReader(param.ResourceAssembly.GetManifestResourceStream(name)))
                return reader.ReadToEnd();
        }

        private static System.Version GetSchemaVersion(DbConnection connection, string schemaName)
        {
            try
            {
                using (var command = CreateCommand(connection, null, "SELECT Major, Minor FROM EimVersion WHERE SchemaName = @schema ORDER BY Major DESC, Minor DESC", schemaName))
                using (var reader = command.ExecuteReader())
                    return reader.Read() ? new System.Version(Convert.ToInt32(reader[0]), Convert.ToInt32(reader[1])) : new System.Version(0, 0);
            }
            catch (DbException e)
            {
                // No EimVersion table yet: the database is new.
                s_logger.Debug($"No schema version for {schemaName}: {e.Message}");
                return new System.Version(0, 0);
            }
        }

        private static void Execute(DbConnection connection, DbTransaction transaction, string sql, params object[] values)
        {
            using (var command = CreateCommand(connection, transaction, sql, values))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// values fill the parameters @schema, @major, @minor in that order.
        /// </summary>
        private static DbCommand CreateCommand(DbConnection connection, DbTransaction transaction, string sql, params object[] values)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = transaction;
            var names = new[] { "@schema", "@major", "@minor" };
            for (int i = 0; i < values.Length; i++)
            {
                var p = command.CreateParameter();
                p.ParameterName = names[i];
                p.Value = values[i];
                command.Parameters.Add(p);
            }
            return command;
        }
    }
}
