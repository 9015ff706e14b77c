using System;
using System.IO;
using System.Linq;
using Bentley.Cloud.ThickClient.CrashReporting;
using Bentley.Connect.Client.Database;
using Xunit;

namespace Bentley.Connect.Client.Framework.Tests
{
    /// <summary>
    /// The client's crash report, as its program writes it on an unhandled exception: the client database (less
    /// the stored password) and the end of the client's log go with the exception.
    /// </summary>
    public class CrashReportTests
    {
        public CrashReportTests()
        {
            DataFolder.Use();
        }

        [Fact]
        public void A_crash_report_carries_the_client_database_without_the_password_and_the_end_of_the_log()
        {
            DbManager.VerifyDatabase();
            DbManager.SaveSetting("KEY_UserId", "user-in-report");
            DbManager.SaveSetting("KEY_Password", "secret-in-database");
            string log = DesktopClientCrashReport.GetLogFileLocation();
            Directory.CreateDirectory(Path.GetDirectoryName(log));
            File.WriteAllLines(log, Enumerable.Range(1, 150).Select(i => $"log entry {i:000};"));
            string report = Path.Combine(DataFolder.Path, "Exception.log");

            string written = BentleyCrashReport.Create<DesktopClientCrashReport>(report, new InvalidOperationException("window failed"));

            string text = File.ReadAllText(written);
            Assert.Contains("window failed", text);
            Assert.Contains("CREATE TABLE", text);
            Assert.Contains("user-in-report", text);
            Assert.DoesNotContain("secret-in-database", text);
            Assert.Contains("log entry 150;", text);
            Assert.Contains("log entry 051;", text);
            Assert.DoesNotContain("log entry 050;", text);
        }
    }
}
