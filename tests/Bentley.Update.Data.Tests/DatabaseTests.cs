using System;
using System.Data.SQLite;
using System.IO;
using Bentley.Update.Data;
using Bentley.Update.Data.DatabaseSchema;
using Xunit;

namespace Bentley.Update.Data.Tests
{
    /// <summary>The update client's database, each test on its own file.</summary>
    public class DatabaseTests : IDisposable
    {
        private readonly string m_file = Path.Combine(Path.GetTempPath(), "update-data-" + Guid.NewGuid().ToString("N") + ".db");

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            File.Delete(m_file);
        }

        private string SchemaVersion()
        {
            using (var connection = new SQLiteConnection("Data Source=" + m_file))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                    return DatabaseUpgrade.GetVersionNumber(command, Database.SchemaName);
            }
        }

        [Fact]
        public void SchemaIsCreatedOnceAndSettingsAndPackageStatesOutliveAReopen()
        {
            Database.INSTANCE.Initialize(m_file);
            Assert.Equal("1.0", SchemaVersion());
            Assert.True(Database.INSTANCE.Settings.IsCheckUpdateEnabled);
            Assert.Equal(DateTime.MinValue, Database.INSTANCE.Settings.LastCheckedDate);

            DateTime checkedAt = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Local);
            Database.INSTANCE.Settings.LastCheckUpdateDate = checkedAt;
            PackageSetting package = Database.INSTANCE.GetPackage("42");
            Assert.True(package.IsNew);
            package.State = 2;
            package.LocalPath = "/downloads/setup.exe";
            package.IsNew = false;

            Database.INSTANCE.Initialize(m_file);

            Assert.Equal("1.0", SchemaVersion());
            Assert.Equal(checkedAt, Database.INSTANCE.Settings.LastCheckedDate);
            var stored = Database.INSTANCE.Settings.GetPackageSetting("42");
            Assert.Equal(2, stored.State);
            Assert.Equal("/downloads/setup.exe", stored.LocalPath);
            Assert.False(Database.INSTANCE.GetPackage("42").IsNew);
            Assert.True(Database.INSTANCE.GetPackage("43").IsNew);
        }

        [Fact]
        public void AFileThatIsNotADatabaseIsRefused()
        {
            File.WriteAllText(m_file, "this is not an SQLite database, only some text in its place");

            Assert.ThrowsAny<SQLiteException>(() => Database.INSTANCE.Initialize(m_file));
        }

        [Fact]
        public void ScriptFileRunsOnlyTheSectionsUpToTheRequiredVersion()
        {
            string script = m_file + ".sql";
            File.WriteAllText(script, "--#1.0\nCREATE TABLE Kept (Id INTEGER)\nGO\n--#1.1\nCREATE TABLE Later (Id INTEGER)\nGO\n");
            try
            {
                for (int run = 0; run < 2; run++)
                {
                    var upgrade = new DatabaseUpgrade(new SQLiteConnection("Data Source=" + m_file));
                    upgrade.DatabaseUpgradeErrorOccurred += (s, e) => { throw e.Exception; };
                    upgrade.RunScript(new SetupParameters(script, "1.0", Database.SchemaName, false));
                }

                Assert.Equal("1.0", SchemaVersion());
                using (var connection = new SQLiteConnection("Data Source=" + m_file))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT group_concat(name) FROM sqlite_master WHERE name IN ('Kept', 'Later')";
                        Assert.Equal("Kept", command.ExecuteScalar());
                    }
                }
            }
            finally
            {
                File.Delete(script);
            }
        }

        [Theory]
        [InlineData("1.9", "1.10", -1)]
        [InlineData("2.0", "1.10", 1)]
        [InlineData("1.2", "1.2", 0)]
        public void VersionsCompareByNumberNotByText(string v1, string v2, int expected)
        {
            Assert.Equal(expected, DatabaseUpgrade.VersionCompare(v1, v2));
        }
    }
}
