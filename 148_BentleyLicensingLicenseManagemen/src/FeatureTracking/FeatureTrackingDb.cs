/*
 * Writes feature events into SQLite files that are created per process and reads them back.
 * Inserts share one lazily opened connection. The first insert creates a uniquely named file in
 * LogLocation and runs the schema script. After MaxFeaturesBeforeRollover successful inserts, the
 * connection is closed and the file name is cleared, so the next insert starts a new file. One
 * lock serializes insert, create and rollover, because they share the connection, the counter and
 * the file name. ReadAllUnprocessedEvents opens a given file on its own connection and maps every
 * row back to a FeatureEvent.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Common.Logging;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Bentley.Licensing.LicenseManagement.FeatureTracking
{
    public class FeatureTrackingDb : IFeatureTrackingDb, IDisposable
    {
        /// <summary>
        /// Held per instance so a test can pass its own logger.
        /// </summary>
        private readonly ILog Logger;
        private readonly IMachineConfigResolver _machineConfigResolver;
        private SQLiteConnection _sqlConnection;
        /// <summary>
        /// Counts successful inserts into the current file. CloseDb and Dispose reset it to 0.
        /// </summary>
        private int _featuresInserted;
        /// <summary>
        /// Example: inserts 1 to 24 leave the file open. The 25th raises the count to 25, so
        /// CloseIfNecessary closes the file, and the 26th insert creates a new file.
        /// </summary>
        public const int MaxFeaturesBeforeRollover = 25;
        /// <summary>
        /// Null means the next DbFileName read generates a new name.
        /// </summary>
        private string _dbFileName;

        /// <summary>
        /// When set, LogLocation returns this folder and ignores the machine configuration.
        /// </summary>
        private readonly DirectoryInfo _logLocationOverride; // used for testing

        /// <summary>
        /// This value and MajorVersion are appended to every file name as ".1.6".
        /// </summary>
        private const int ReleaseVersion = 1;
        private const int MajorVersion = 6;

        /// <summary>
        /// The parameter names match FeatureEventDto property names, which is how Dapper binds
        /// them. FeatureString is not in the column list, so that column is left NULL.
        /// </summary>
        private const string InsertEvent =
        @"
            INSERT INTO FeatureTracking (
                FeatureId,
                CountryIso,
                ProductId,
                Version,
                MachineName,
                UserName,
                ImsId,
                StartTime
            ) VALUES (
                @FeatureId,
                @CountryIso,
                @ProductId,
                @Version,
                @MachineName,
                @UserName,
                @ImsId,
                @StartTime);
        ";

        /// <summary>
        /// The name is generated once per database file and reused until CloseDb clears it.
        /// </summary>
        public string DbFileName => _dbFileName ?? (_dbFileName = CreateFileName());

        public DirectoryInfo LogLocation
        {
            get
            {
                // Tests take this branch, so they never touch the real data folders.
                if (null != _logLocationOverride)
                {
                    return _logLocationOverride;
                }
                // Server mode writes to the all-users application data folder, otherwise to the
                // current user's local application data.
                var folder = _machineConfigResolver.ServerModeEnabled
                    ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                    : Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                var folderPath = Path.Combine(folder, "Bentley", "FeatureTracking");
                // CreateDirectory makes the folder if it is missing and returns it either way, so
                // every read of this property ensures the folder exists.
                return Directory.CreateDirectory(folderPath);
            }
        }

        /// <summary>
        /// Guards _sqlConnection, _featuresInserted and _dbFileName across concurrent InsertFeature
        /// calls.
        /// </summary>
        private readonly object _insertOrCreateLock = new object();

        /// <summary>
        /// A null logger falls back to a logger for this class.
        /// </summary>
        public FeatureTrackingDb(IMachineConfigResolver machineConfigResolver, ILog logger = null)
        {
            _machineConfigResolver = machineConfigResolver;
            this.Logger = logger ?? LogManager.GetLogger<FeatureTrackingDb>();
        }

        private FeatureTrackingDb(IMachineConfigResolver machineConfigResolver, DirectoryInfo logLocation, ILog testLogger)
            : this(machineConfigResolver, testLogger)
        {
            _logLocationOverride = logLocation;
        }

        /// <summary>
        /// The only way to reach the constructor that sets _logLocationOverride.
        /// </summary>
        public static FeatureTrackingDb CreateTestingOverride(
            IMachineConfigResolver machineConfigResolver,
            DirectoryInfo logLocation, ILog testLogger)
        {
            return new FeatureTrackingDb(machineConfigResolver, logLocation, testLogger);
        }

        /// <summary>
        /// On failure the counter is not incremented and the error is logged. The method then
        /// rethrows only when throwExceptions is true, otherwise it returns false. If CreateDb is
        /// what failed, _sqlConnection stays null and the next call tries to create the file again
        /// under the same cached name.
        /// </summary>
        public bool InsertFeature(FeatureEvent featureEvent, bool throwExceptions = false)
        {
            lock (_insertOrCreateLock)
            {
                try
                {
                    InsertFeatureEvent(GetDbConnection(), featureEvent);
                    _featuresInserted++;
                    // The check runs after the increment, so rollover happens on the insert that
                    // reaches the limit, not the one after it.
                    CloseIfNecessary();
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Warn("InsertFeature - caught exception: " + ex.PrintAllExceptions());
                    if (throwExceptions)
                    {
                        throw;
                    }
                    return false;
                }
            }
        }

        private void CloseIfNecessary()
        {
            if (_featuresInserted >= MaxFeaturesBeforeRollover)
            {
                CloseDb();
            }
        }

        /// <summary>
        /// Reads every row of the file. Nothing is filtered or marked, and FeatureString is not
        /// selected, so it comes back null.
        /// </summary>
        public IEnumerable<FeatureEvent> ReadAllUnprocessedEvents(FileInfo file)
        {
            string connectionString = "Data Source=" + file.FullName + ";";

            using (var cnn = new SQLiteConnection(connectionString))
            {
                cnn.Open();
                // Dapper buffers query results by default, so all rows are in memory before the
                // connection is closed.
                var dtos = cnn.Query<FeatureEventDto>("SELECT FeatureId, CountryIso, ProductId, Version, MachineName, UserName, ImsId, StartTime FROM FeatureTracking;");
                cnn.Close();

                // The Select is lazy. FeatureEvent construction, and any parse error it throws,
                // happens when the caller enumerates, after the connection is gone.
                return dtos.Select(dto => new FeatureEvent(dto));
            }
        }

        /// <summary>
        /// The pattern is the prefix, a new GUID, the process id, then two-digit year, month and
        /// day, then hour, minute and second, then three-digit milliseconds, and finally ".1.6.db".
        /// The GUID keeps names distinct even within the same process and millisecond.
        /// </summary>
        private static string CreateFileName()
        {
            var id = Process.GetCurrentProcess().Id;
            var utcNow = DateTime.UtcNow;
            var year = $"{utcNow.Year % 100:00}";
            var month = $"{utcNow.Month:00}";
            var day = $"{utcNow.Day:00}";
            var hour = $"{utcNow.Hour:00}";
            var minute = $"{utcNow.Minute:00}";
            var second = $"{utcNow.Second:00}";
            var milli = $"{utcNow.Millisecond:000}";
            return $"FeatureLogLicenseService{Guid.NewGuid().ToString()}.{id}.{year}{month}{day}.{hour}{minute}{second}.{milli}.{ReleaseVersion}.{MajorVersion}.db";
        }

        private SQLiteConnection CreateDb()
        {
            try
            {
                // Reading LogLocation here also creates the folder if needed.
                var path = Path.Combine(LogLocation.FullName, DbFileName);
                string connectionString = "Data Source=" + path + ";";
                var cnn = new SQLiteConnection(connectionString);
                // Opening a path that does not exist makes SQLite create the file.
                cnn.Open();

                using (var create = new SQLiteCommand(CreateDbScript, cnn))
                {
                    create.ExecuteNonQuery();
                }

                return cnn;
            }
            catch (Exception ex)
            {
                Logger.Error("Exception raised creating database! " + ex.PrintAllExceptions());
                // Rethrown so InsertFeature's handler decides whether the caller sees it.
                throw;
            }
        }

        /// <summary>
        /// Returns the cached connection, or creates the database file and its schema on first use
        /// after start or rollover.
        /// </summary>
        private SQLiteConnection GetDbConnection()
        {
            if (null != _sqlConnection)
            {
                return _sqlConnection;
            }

            _sqlConnection = CreateDb();

            return _sqlConnection;
        }

        /// <summary>
        /// Clearing _dbFileName as well as the connection makes the next insert start a new file.
        /// </summary>
        private void CloseDb()
        {
            _sqlConnection?.Dispose();
            _sqlConnection = null;
            _featuresInserted = 0;
            _dbFileName = null;
        }

        /// <summary>
        /// Unlike CloseDb, this leaves _dbFileName set, so a later insert reuses the same file
        /// name. It also does not take _insertOrCreateLock.
        /// </summary>
        public void Dispose()
        {
            _sqlConnection?.Dispose();
            _sqlConnection = null;
            _featuresInserted = 0;
        }

        /// <summary>
        /// Works on any open connection passed in. The Guids become 16-byte arrays for the BLOB
        /// columns and Version becomes its string form, so featureEvent.Version must not be null.
        /// </summary>
        public void InsertFeatureEvent(SQLiteConnection cnn, FeatureEvent featureEvent)
        {
            cnn.Execute(InsertEvent, new FeatureEventDto
            {
                CountryIso = featureEvent.CountryIso,
                FeatureId = featureEvent.FeatureId.ToByteArray(),
                FeatureString = featureEvent.FeatureString,
                ImsId = featureEvent.ImsId.ToByteArray(),
                MachineName = featureEvent.MachineName,
                ProductId = featureEvent.ProductId,
                StartTime = featureEvent.StartTime,
                UserName = featureEvent.UserName,
                Version = featureEvent.Version.ToString()
            });
        }

        /// <summary>
        /// Enables auto_vacuum and foreign keys, creates eimVersion and the nine-column
        /// FeatureTracking table, and records schema FEATURETRACKINGSCHEMA at major 1 with minors 0
        /// through 6.
        /// </summary>
        private static string CreateDbScript =
        "\r\n      --#1.6\r\n      PRAGMA auto_vacuum = 1;\r\n\r\n      PRAGMA foreign_keys = ON;\r\n\r\n      CREATE TABLE [eimVersion] (\r\n" +
        "        [SchemaName] nvarchar(256) NOT NULL,\r\n        [Major] int NOT NULL,\r\n        [Minor] int NOT NULL,\r\n        PRIMARY KEY ([SchemaName],[Major],[Minor])\r\n      );\r\n" +
        "\r\n      CREATE TABLE [FeatureTracking](\r\n        [FeatureId] BLOB,\r\n        [StartTime] [datetime],\r\n        [CountryIso] TEXT,\r\n        [ProductId] int,\r\n" +
        "        [FeatureString] TEXT,\r\n        [Version] TEXT,\r\n        [MachineName] TEXT,\r\n        [UserName] TEXT,\r\n        [ImsId] BLOB\r\n        );\r\n\r\n      " +
        "INSERT INTO eimVersion (SchemaName, Major, Minor) VALUES ('FEATURETRACKINGSCHEMA', 1, 0);\r\n      INSERT INTO eimVersion (SchemaName, Major, Minor) VALUES ('FEATURETRACKINGSCHEMA', 1, 1);" +
        "\r\n      INSERT INTO eimVersion (SchemaName, Major, Minor) VALUES ('FEATURETRACKINGSCHEMA', 1, 2);\r\n      INSERT INTO eimVersion (SchemaName, Major, Minor) VALUES ('FEATURETRACKINGSCHEMA', 1, 3);" +
        "\r\n      INSERT INTO eimVersion (SchemaName, Major, Minor) VALUES ('FEATURETRACKINGSCHEMA', 1, 4);\r\n      INSERT INTO eimVersion (SchemaName, Major, Minor) VALUES ('FEATURETRACKINGSCHEMA', 1, 5);\r\n" +
        "      INSERT INTO eimVersion (SchemaName, Major, Minor) VALUES ('FEATURETRACKINGSCHEMA', 1, 6);\r\n    ";
    }
}
