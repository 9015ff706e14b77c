using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Bentley.Cloud.ThickClient.Database;
using Xunit;

namespace Bentley.Connect.Client.Framework.Tests
{
    /// <summary>
    /// The client's versioned database scripts: sections marked "--# major.minor", statements ended by GO; a
    /// database runs only the sections newer than the version it records.
    /// </summary>
    public class DatabaseUpgradeTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "client-upgrade-" + Guid.NewGuid().ToString("N"));

        private const string Version10 =
            "--# 1.0\nCREATE TABLE eimVersion (SchemaName text, Major int, Minor int)\nGO\nCREATE TABLE Products (Id int)\nGO\n";

        private const string Version11 = "--# 1.1\nCREATE TABLE Trials (Id int)\nGO\n";

        public DatabaseUpgradeTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        private string Script(string text)
        {
            string path = Path.Combine(m_folder, Guid.NewGuid().ToString("N") + ".sql");
            File.WriteAllText(path, text);
            return path;
        }

        private static List<string> Tables(string connectionString)
        {
            var tables = new List<string>();
            using (var connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                using (var command = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type='table' ORDER BY name", connection))
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        tables.Add(reader.GetString(0));
            }
            return tables;
        }

        [Fact]
        public void A_new_database_gets_every_section_and_the_last_version()
        {
            string connectionString = "Data Source=" + Path.Combine(m_folder, "new.db");
            var upgrade = new DatabaseUpgrade<SQLiteConnection>(connectionString);
            var versions = new List<string>();
            upgrade.DatabaseVersionUpdated += (s, e) => versions.Add(e.NewVersion);

            upgrade.RunScript(new SetupParameters(Script(Version10 + Version11), null, "CLIENTSCHEMA", false));

            Assert.Equal(new[] { "Products", "Trials", "eimVersion" }, Tables(connectionString));
            Assert.Equal(new[] { "1.1" }, versions);
            Assert.Equal("1.1", upgrade.GetVersionNumber("CLIENTSCHEMA").GetVersionString(1, 2));
        }

        [Fact]
        public void A_database_runs_only_the_sections_newer_than_its_version()
        {
            string connectionString = "Data Source=" + Path.Combine(m_folder, "old.db");
            new DatabaseUpgrade<SQLiteConnection>(connectionString).RunScript(new SetupParameters(Script(Version10), null, "CLIENTSCHEMA", false));
            var upgrade = new DatabaseUpgrade<SQLiteConnection>(connectionString);
            int statements = 0;
            upgrade.DatabaseModified += (s, e) => statements++;

            upgrade.RunScript(new SetupParameters(Script(Version10 + Version11), null, "CLIENTSCHEMA", false));
            upgrade.RunScript(new SetupParameters(Script(Version10 + Version11), null, "CLIENTSCHEMA", false));

            Assert.Equal(1, statements);
            Assert.Contains("Trials", Tables(connectionString));
            Assert.Equal("1.1", upgrade.GetVersionNumber("CLIENTSCHEMA").GetVersionString(1, 2));
        }
    }
}
