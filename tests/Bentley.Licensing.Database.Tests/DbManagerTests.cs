/*
 * Runs the licensing database against a temporary file and checks that what one DbManager writes
 * (settings, checkouts, cloud tokens and usages) is read back correctly. xUnit builds a new class
 * instance for each test, so each test gets its own file through
 * MachineConfiguration.DatabaseFileOverride. The override is set before any DbManager is made, and
 * Dispose clears it and deletes the file.
 */
using System;
using System.IO;
using System.Linq;
using Bentley.Licensing.Common;
using Xunit;

namespace Bentley.Licensing.Database.Tests
{
    /// <summary>
    /// The licensing database on a file of its own, through the program's development override of the database file.
    /// </summary>
    public class DbManagerTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), $"licensing-{Guid.NewGuid():N}.db");

        public DbManagerTests()
        {
            // This is set in the constructor so that it is in place before any test body creates a
            // DbManager.
            MachineConfiguration.DatabaseFileOverride = _file;
        }

        public void Dispose()
        {
            MachineConfiguration.DatabaseFileOverride = null;
            File.Delete(_file);
        }

        [Fact]
        public void Checkout_and_setting_are_kept_across_reopen()
        {
            var imsId = Guid.NewGuid();
            var practitioner = Guid.NewGuid();
            var expires = DateTime.UtcNow.AddDays(7);
            var db = new DbManager();
            db.SaveSetting("AccessKeyUser", "someone");
            db.AddOrUpdateCheckout(imsId, 1000, "FeatA", "10.0.0.1", true, practitioner, expires, new byte[] { 1, 2, 3 }, null);

            // A second instance on the same file shows that the values were written to the file
            // and not held only by the first instance.
            var reopened = new DbManager();
            Assert.Equal("someone", reopened.QuerySetting("AccessKeyUser", null));
            var record = Assert.Single(reopened.GetAllCheckoutRecords());
            // The feature string is read back in lowercase: "FeatA" comes back as "feata".
            Assert.Equal((imsId, 1000, "feata", "10.0.0.1"), (record.ImsId, record.ProductId, record.FeatureString, record.Version));
            Assert.Equal(new byte[] { 1, 2, 3 }, record.PolicyJwt);
            Assert.Equal((true, practitioner), (record.CappedPractitioner, record.PractitionerId));
            // The times are compared within one second, so the stored time need not keep every
            // tick.
            Assert.Equal(expires, record.ExpirationDate, TimeSpan.FromSeconds(1));
        }

        [Fact]
        public void A_damaged_database_file_is_rebuilt_empty()
        {
            new DbManager().SaveSetting("AccessKeyUser", "someone");
            // Overwriting the file with plain text makes it unreadable as a database. The next
            // DbManager must start empty, returning the default "none", and must still accept and
            // keep new writes.
            File.WriteAllText(_file, "not a database");

            var db = new DbManager();
            Assert.Equal("none", db.QuerySetting("AccessKeyUser", "none"));
            db.SaveSetting("AccessKeyUser", "other");
            Assert.Equal("other", new DbManager().QuerySetting("AccessKeyUser", null));
        }

        [Fact]
        public void A_time_without_kind_is_refused_before_the_database_is_written()
        {
            var db = new DbManager();
            var unspecified = new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            // A DateTime of Unspecified kind is rejected with ArgumentException. The empty list
            // afterwards shows that no partial checkout row was kept.
            Assert.Throws<ArgumentException>(() => db.AddOrUpdateCheckout(Guid.NewGuid(), 1000, "", "10.0", false, Guid.Empty, unspecified, new byte[] { 1 }, null));
            Assert.Empty(db.GetAllCheckoutRecords());
        }

        [Fact]
        public void Cloud_token_is_stored_read_back_and_deleted()
        {
            var db = new DbManager();
            var expires = DateTime.UtcNow.AddDays(1);
            db.AddCloudToken(new Model.CloudToken { Token = "token", Certificate = new byte[] { 4, 5 }, Hash = "hash", ProductIDs = "{ 1000, }", Expiration = expires });

            var token = Assert.Single(db.GetCloudTokens());
            Assert.Equal(("token", "hash", "{ 1000, }"), (token.Token, token.Hash, token.ProductIDs));
            Assert.Equal(expires, token.Expiration, TimeSpan.FromSeconds(1));
            // The Id used to delete is the one read back from GetCloudTokens, not one set by the
            // test.
            db.DeleteCloudToken(token.Id);
            Assert.Empty(db.GetCloudTokens());
        }

        [Fact]
        public void Usage_is_ended_and_deleted_by_its_id_alone()
        {
            var db = new DbManager();
            var usageId = Guid.NewGuid();
            db.RecordUsage(usageId, 1000, "10.0.0.1", "", null, DateTime.UtcNow, DateTime.UtcNow.AddMinutes(5), "user", "S-1", Guid.NewGuid(),
                "host", "M-1", 1, Guid.NewGuid(), 1, Guid.Empty, 0, 0, 0, null, "Production");
            Assert.Single(db.GetLiveActiveUsages(1000, ""));
            // Live usages are filtered by product id: the same record is found for 1000 and not
            // for 1001.
            Assert.Empty(db.GetLiveActiveUsages(1001, ""));

            // An end time one minute in the past ends the usage, so it drops out of the active
            // list. After deletion, SetUsageEndTime returns false for the now unknown id.
            Assert.True(db.SetUsageEndTime(usageId, DateTime.UtcNow.AddMinutes(-1)));
            Assert.Empty(db.GetActiveUsages());
            db.DeleteUsage(usageId);
            Assert.False(db.UsageExists(usageId));
            Assert.False(db.SetUsageEndTime(usageId, DateTime.UtcNow));
        }
    }
}
