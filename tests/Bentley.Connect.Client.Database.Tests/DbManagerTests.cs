using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Bentley.Connect.Client.Database;
using Xunit;

namespace Bentley.Connect.Client.Database.Tests
{
    /// <summary>
    /// A temporary per-user data folder, set before the database is first used and removed after the tests.
    /// </summary>
    public sealed class DataFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "client-db-" + Guid.NewGuid().ToString("N"));

        public DataFolder()
        {
            Directory.CreateDirectory(Path);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path);
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }

    /// <summary>
    /// The client database in a folder of its own (the per-user data folder, under which it lives), each test with
    /// its own user and client ids.
    /// </summary>
    public class DbManagerTests : IClassFixture<DataFolder>
    {
        private readonly string m_dataFolder;
        private readonly string m_user = Guid.NewGuid().ToString();
        private readonly string m_client = "client-" + Guid.NewGuid().ToString("N");
        private readonly string[] m_scopes = { "openid", "projects:read" };

        public DbManagerTests(DataFolder folder)
        {
            m_dataFolder = folder.Path;
        }

        /// <summary>The file DbManager opens: "Bentley\MySELECT.db" under the per-user data folder.</summary>
        private static string DatabaseFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bentley\\MySELECT.db");

        [Fact]
        public void A_saved_sign_in_token_is_found_again_for_its_scopes()
        {
            var expires = DateTime.UtcNow.AddHours(1);
            DbManager.SaveSetting("AutoLogin", "true");
            DbManager.SaveOidcToken(m_client, m_scopes, "access-token-1", "access_token", expires, m_user);

            Assert.Equal("true", DbManager.QuerySetting("AutoLogin", "false"));
            Assert.Equal("access-token-1", DbManager.QueryOidcToken(m_client, m_scopes, m_user, "access_token"));
            Assert.Equal(expires, DbManager.QueryOidcTokenExpiration(m_client, m_scopes, m_user, "access_token").Value.ToUniversalTime(), TimeSpan.FromSeconds(1));
            Assert.StartsWith(m_dataFolder, DatabaseFile);
        }

        [Fact]
        public void A_token_is_found_only_for_all_its_scopes_and_its_own_user()
        {
            DbManager.SaveOidcToken(m_client, m_scopes, "access-token", "access_token", DateTime.UtcNow.AddHours(1), m_user);

            Assert.Null(DbManager.QueryOidcToken(m_client, new[] { "openid", "projects:read", "files:write" }, m_user, "access_token"));
            Assert.Null(DbManager.QueryOidcToken(m_client, m_scopes, Guid.NewGuid().ToString(), "access_token"));
            Assert.Null(DbManager.QueryOidcToken(m_client, m_scopes, m_user, "id_token"));
            Assert.Null(DbManager.QueryOidcToken(m_client, m_scopes, null, "access_token"));
        }

        [Fact]
        public void A_renewed_token_replaces_the_expired_one()
        {
            DbManager.SaveOidcToken(m_client, m_scopes, "old", "access_token", DateTime.UtcNow.AddHours(-1), m_user);
            Assert.True(DbManager.QueryOidcTokenExpiration(m_client, m_scopes, m_user, "access_token").Value < DateTime.Now);

            DbManager.SaveOidcToken(m_client, m_scopes, "new", "access_token", DateTime.UtcNow.AddHours(1), m_user);

            Assert.Equal("new", DbManager.QueryOidcToken(m_client, m_scopes, m_user, "access_token"));
            Assert.True(DbManager.QueryOidcTokenExpiration(m_client, m_scopes, m_user, "access_token").Value > DateTime.Now);
        }

        [Fact]
        public void A_damaged_cached_token_reads_as_no_token()
        {
            DbManager.SaveOidcToken(m_client, m_scopes, "access-token", "access_token", DateTime.UtcNow.AddHours(1), m_user);
            using (var connection = new SQLiteConnection($"Data Source={DatabaseFile}"))
            {
                connection.Open();
                using (var command = new SQLiteCommand("UPDATE OidcTokens SET Token = @token WHERE ClientId = @client", connection))
                {
                    command.Parameters.AddWithValue("@token", Convert.ToBase64String(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }));
                    command.Parameters.AddWithValue("@client", m_client);
                    Assert.Equal(1, command.ExecuteNonQuery());
                }
            }

            Assert.Null(DbManager.QueryOidcToken(m_client, m_scopes, m_user, "access_token"));
        }

        [Fact]
        public void Signing_in_as_another_user_drops_the_other_users_tokens()
        {
            string other = Guid.NewGuid().ToString();
            DbManager.SaveOidcToken(m_client, m_scopes, "mine", "access_token", DateTime.UtcNow.AddHours(1), m_user);
            DbManager.SaveOidcToken(m_client, m_scopes, "theirs", "access_token", DateTime.UtcNow.AddHours(1), other);

            DbManager.DeleteAllOtherOidcTokens(other);

            Assert.Null(DbManager.QueryOidcToken(m_client, m_scopes, m_user, "access_token"));
            Assert.Equal("theirs", DbManager.QueryOidcToken(m_client, m_scopes, other, "access_token"));
        }

        [Fact]
        public void Trials_expired_past_the_threshold_are_cleared()
        {
            int recent = new Random().Next(1000000, 2000000), old = recent + 1;
            DbManager.AddTrialProduct(recent, "Recent", DateTime.Now.AddDays(-40));
            DbManager.AddTrialProduct(old, "Old", DateTime.Now.AddDays(-50));

            DbManager.ClearOldTrials();

            var ids = DbManager.GetTrialProducts().Select(t => t.TrialProductId).ToList();
            Assert.Contains(recent, ids);
            Assert.DoesNotContain(old, ids);
        }

        [Fact]
        public void A_getting_started_step_is_recorded_once()
        {
            int product = new Random().Next(1000000, 2000000);
            DbManager.MarkStepComplete(product, 1, 2);
            DbManager.MarkStepComplete(product, 1, 2);

            Assert.Single(DbManager.LoadGettingStartedSteps(), s => s.ProductId == product && s.Series == 1 && s.Step == 2);
        }

        [Fact]
        public void The_schema_is_made_once_and_its_version_recorded()
        {
            string file = Path.Combine(m_dataFolder, Guid.NewGuid().ToString("N") + ".db");

            DbManager.VerifyDatabaseIsCurrent(file);
            DbManager.VerifyDatabaseIsCurrent(file);

            using (var connection = new SQLiteConnection($"Data Source={file}"))
            {
                connection.Open();
                using (var command = new SQLiteCommand("SELECT COUNT(*), MAX(Major), MAX(Minor) FROM EimVersion WHERE SchemaName = 'MYSELECTSCHEMA'", connection))
                using (var reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal((1L, 1L, 0L), (reader.GetInt64(0), reader.GetInt64(1), reader.GetInt64(2)));
                }
            }
        }
    }
}
