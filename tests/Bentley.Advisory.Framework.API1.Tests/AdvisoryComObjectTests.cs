using System.Data.SQLite;
using System.IO;
using Bentley.Connect.Advisor.Business.Database;
using Xunit;
using Constants = Bentley.Connect.SmartAdvisor.UI.Properties.Constants;

namespace Bentley.Advisory.Framework.API1.Tests
{
    /// <summary>
    /// The advisor's COM object, created directly as a host would after activation, on the feature GUID lists that it
    /// reads from the contextual advisor database beside the advisor's assemblies. Its other calls go to the UI's
    /// UIController, whose window fields are WPF types: that class does not load under Mono.
    /// </summary>
    public class AdvisoryComObjectTests
    {
        /// <summary>Writes the contextual database where the advisor opens it, then opens it as the advisor's start does.</summary>
        static void OpenContextualDatabase(string[] valid, string[] invalid)
        {
            ContextualAdvisorDatabase.Clear();
            string folder = Path.Combine(Path.GetDirectoryName(typeof(ContextualAdvisorDatabase).Assembly.Location), "database");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, Constants.ContextualDbPath);
            File.Delete(path);
            using (var connection = new SQLiteConnection("Data Source=" + path + ";Version=3;"))
            {
                connection.Open();
                foreach (var table in new[] { ("ValidFeatureIDs", valid), ("InvalidFeatureIDs", invalid) })
                {
                    new SQLiteCommand("CREATE TABLE " + table.Item1 + " (GUID TEXT)", connection).ExecuteNonQuery();
                    foreach (string guid in table.Item2)
                    {
                        var insert = new SQLiteCommand("INSERT INTO " + table.Item1 + " (GUID) VALUES (@guid)", connection);
                        insert.Parameters.AddWithValue("@guid", guid);
                        insert.ExecuteNonQuery();
                    }
                }
            }
            SQLiteConnection.ClearAllPools();
            Assert.True(ContextualAdvisorDatabase.Initialize());
        }

        [Fact]
        public void GuidListsComeFromTheContextualDatabaseLowerCasedAndCommaSeparated()
        {
            OpenContextualDatabase(new[] { "3F2A9C10-Sketch", "B7C1D2E3-Line" }, new[] { "DEAD0001-Retired" });
            var advisor = new AdvisoryComObject();

            Assert.Equal("3f2a9c10-sketch,b7c1d2e3-line", advisor.GetValidGuidsList());
            Assert.Equal("dead0001-retired", advisor.GetInvalidGuidsList());
        }

        [Fact]
        public void AnEmptyListOrAClosedDatabaseGivesNull()
        {
            OpenContextualDatabase(new[] { "3F2A9C10-Sketch" }, new string[0]);
            var advisor = new AdvisoryComObject();

            Assert.Null(advisor.GetInvalidGuidsList());
            Assert.Equal("3f2a9c10-sketch", advisor.GetValidGuidsList());

            ContextualAdvisorDatabase.Clear();
            Assert.Null(advisor.GetValidGuidsList());
        }
    }
}
