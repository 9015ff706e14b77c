/*
 * Keeps a local SQLite record of which feature-usage GUIDs belong to which client application, and
 * when each client last sent a heartbeat. GUIDs are stored as 16-byte arrays through the two DTO
 * classes, which Dapper maps. Every database access goes through ExecuteQuery or ExecuteNonQuery,
 * which take a static lock and lazily open one connection that creates the tables on first use.
 * Several operations catch exceptions and report false or a default value, while the count and
 * usage-id queries let exceptions reach the caller.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Common.Logging;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace Bentley.Licensing.LicenseManagement.ServerHeartbeat
{
    public class ServerHeartbeatDb : IServerHeartbeatDb, IDisposable
    {
        /// <summary>
        /// Entries are logged under the FeatureTrackingDb logger name, not this class's.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger<FeatureTracking.FeatureTrackingDb>();
        /// <summary>
        /// The lock object is static, so all instances in the process serialize database access,
        /// although each instance keeps its own connection.
        /// </summary>
        private static readonly object Mutex = new object();
        private readonly IPersistenceLocationProvider _locationProvider;
        private const string DbFileName = "ServerHeartbeats.db";

        /// <summary>
        /// GetDbConnection opens this lazily and Dispose resets it to null, so a query after
        /// Dispose opens a fresh connection.
        /// </summary>
        private SQLiteConnection _sqlConnection;
        
        #region SQL

        /// <summary>
        /// The script runs on every new connection, and IF NOT EXISTS makes repeated runs harmless.
        /// The UNIQUE ClientApiId column in LastBeat lets REPLACE INTO keep one row per client.
        /// HeartbeatUsage has no such constraint, so it can hold duplicate pairs.
        /// </summary>
        private const string CreateDbScript = @"
          --#1.6
          PRAGMA auto_vacuum = 1;

          PRAGMA foreign_keys = ON;

          CREATE TABLE IF NOT EXISTS [HeartbeatUsage](
            [HeartbeatId] INTEGER PRIMARY KEY,
            [ClientApiId] BLOB,
            [UsageId] BLOB
            );

          CREATE TABLE IF NOT EXISTS [LastBeat](
            [ClientApiId] BLOB UNIQUE,
            [LastBeat] [datetime]
            );";

        #endregion

        public ServerHeartbeatDb(IPersistenceLocationProvider locationProvider)
        {
            _locationProvider = locationProvider;
        }

        /// <summary>
        /// Associate a usageId with a client application id
        /// </summary>
        /// <param name="clientApiId">The ID of a client application</param>
        /// <param name="usageId"> The non-null feature usage GUID</param>
        /// <returns>true if successful, false otherwise</returns>
        public bool AssociateUsageWithClientApi(Guid clientApiId, Guid usageId)
        {
            // InsertUsageId catches its own exceptions and reports failure as false.
            var insertIsOk = Retry.Do(() =>
            {
                return InsertUsageId(clientApiId, usageId);
            }, true, TimeSpan.FromMilliseconds(2), 5);

            // The last beat is refreshed even when the usage insert failed; the return value
            // reflects only the insert.
            InsertOrUpdateClientApiLastBeat(clientApiId, DateTime.UtcNow);
            return insertIsOk;
        }

        public void RemoveUsageAssociationWithClientApi(Guid clientApiId, Guid usageId)
        {
            var heartbeat = new HeartbeatUsageDto
            {
                ClientApiId = clientApiId.ToByteArray(),
                UsageId = usageId.ToByteArray()
            };

            Retry.Do<bool, Exception>(() =>
            {
                // Removes every row that matches the pair, duplicates included. Exceptions are not
                // caught here and go to Retry.Do.
                ExecuteNonQuery(cnn => cnn.Execute("DELETE FROM HeartbeatUsage WHERE ClientApiId = @ClientApiId AND UsageId = @UsageId",
                                heartbeat));
                return true;
            }, TimeSpan.FromMilliseconds(2), 5);
        }

        public void CleanupInactiveClientApiIds(TimeSpan? timeToKeep = null)
        {
            try
            {
                // Example: at 12:00 UTC with the default two hours, the cutoff is 10:00, and
                // clients whose last beat is earlier are removed.
                var oldestDate = DateTime.UtcNow.Subtract(timeToKeep ?? TimeSpan.FromHours(2));

                // Dapper buffers the rows by default, so the date filter runs after the lock is
                // released. Each client's two deletes then take the lock again as one unit.
                var clientApiIds = ExecuteQuery(cnn => cnn.Query<LastBeatDto>("SELECT ClientApiId, LastBeat from LastBeat"))
                    .Where(dto => dto.LastBeat.ToUniversalTime() < oldestDate);

                foreach (var delete in clientApiIds)
                {
                    ExecuteNonQuery(cnn =>
                    {
                        cnn.Execute("DELETE FROM LastBeat WHERE ClientApiId = @ClientApiId", delete);
                        cnn.Execute("DELETE FROM HeartbeatUsage WHERE ClientApiId = @ClientApiId", delete);
                    });
                }
            }
            catch (Exception e)
            {
                // An exception stops the loop, and any stale clients not yet reached wait for the
                // next cleanup run.
                Logger.Warn("CleanupInactiveClientApiIds - Error cleaning up inactives: " + e.PrintAllExceptions());
            }
        }

        private bool InsertUsageId(Guid clientApiId, Guid usageId)
        {
            try
            {
                var dto = new HeartbeatUsageDto
                {
                    ClientApiId = clientApiId.ToByteArray(),
                    UsageId = usageId.ToByteArray()
                };

                return ExecuteQuery(cnn =>
                {
                    // The lambda returns true after the insert, so success yields true; any
                    // exception goes to the catch and yields false.
                    cnn.Execute("INSERT INTO HeartbeatUsage (ClientApiId, UsageId) VALUES (@ClientApiId, @UsageId);", dto);
                    return true;
                });
            }
            catch (Exception e)
            {
                Logger.Warn("InsertUsageId - exception inserting: " + e.PrintAllExceptions());
                return false;
            }
        }

        /// <summary>
        /// performs insert/update last beat, okay to ignore result
        /// </summary>
        private void InsertOrUpdateClientApiLastBeat(Guid clientApiId, DateTime time) {
            Retry.Do(() =>
            {
                return InsertOrUpdateLastBeat(clientApiId, time);
            }, true, TimeSpan.FromMilliseconds(2), 5);
        }

        private bool InsertOrUpdateLastBeat(Guid clientApiId, DateTime time)
        {
            var dto = new LastBeatDto
            {
                ClientApiId = clientApiId.ToByteArray(),
                LastBeat = time,
            };

            try
            {
                // REPLACE removes any existing row for the client and inserts the new time, which
                // relies on the UNIQUE ClientApiId column.
                ExecuteNonQuery(cnn =>
                    cnn.Execute("REPLACE INTO LastBeat (ClientApiId, LastBeat) VALUES (@ClientApiId, @LastBeat);", dto));
                return true;
            }
            catch (Exception e)
            {
                Logger.Warn($"Exception insert/updating last beat for clientId: {clientApiId}: {e.PrintAllExceptions()}");
                return false;
            }

        }

        public DateTime GetLastBeat(Guid clientApiId)
        {
            try
            {
                // Any exception that leaves Retry.Do, including the one thrown for an unknown
                // client, is logged and mapped to DateTime.MinValue.
                return Retry.Do<DateTime, Exception>(() =>
                {
                    return QueryLastBeat(clientApiId);
                }, TimeSpan.FromMilliseconds(2), 3);
            }
            catch (Exception e)
            {
                Logger.Error("Exception when getting last beat: " + e.PrintAllExceptions());
                return DateTime.MinValue;
            }
        }

        // throws exception if cannot be obtained, no exceptions are swalled
        private DateTime QueryLastBeat(Guid clientApiId)
        {
            var dto = new LastBeatDto
            {
                ClientApiId = clientApiId.ToByteArray()
            };

            // For a client with no row, QueryFirstOrDefault returns null and reading LastBeat
            // throws NullReferenceException. A stored time is converted to UTC before it is
            // returned.
            return ExecuteQuery(cnn => cnn.QueryFirstOrDefault<LastBeatDto>("SELECT LastBeat FROM LastBeat WHERE ClientApiId=@ClientApiId;", dto)).LastBeat.ToUniversalTime();
        }

        public IEnumerable<Guid> GetUsageIdsForClientApi(Guid clientApiId)
        {
            var param = new { ClientApiId = clientApiId.ToByteArray() };

            // There is no retry or catch here, so database errors reach the caller. Each UsageId
            // blob is turned back into a Guid with new Guid(byte[]), the inverse of ToByteArray.
            var dtos = ExecuteQuery(cnn => cnn.Query<HeartbeatUsageDto>("SELECT UsageId FROM HeartbeatUsage WHERE ClientApiId = @ClientApiId;", param));
            return dtos.Select(dto => new Guid(dto.UsageId));
        }

        public int GetCountHeartbeatUsage()
        {
            return ExecuteQuery(cnn => cnn.QueryFirst<int>("SELECT count(*) FROM HeartbeatUsage"));
        }

        #region Generic SQLite Methods

        /// <summary>
        /// Both helpers run the callback while holding the static lock, so connection creation and
        /// the callback's commands never overlap with another caller's.
        /// </summary>
        private T ExecuteQuery<T>(Func<SQLiteConnection, T> query)
        {
            lock (Mutex)
            {
                return query(GetDbConnection());
            }
        }

        private void ExecuteNonQuery(Action<SQLiteConnection> nonQuery)
        {
            lock (Mutex)
            {
                nonQuery(GetDbConnection());
            }
        }

        private SQLiteConnection CreateDb()
        {
            try
            {
                var filePath = System.IO.Path.Combine(_locationProvider.GetPersistenceLocation().FullName, DbFileName);

                var connectionString = $"Data Source={filePath};";
                var connection = new SQLiteConnection(connectionString);
                connection.Open();

                using (var createDbCommand = new SQLiteCommand(CreateDbScript, connection))
                {
                    createDbCommand.ExecuteNonQuery();
                }

                return connection;
            }
            catch (Exception e)
            {
                Logger.Error("Exception raised creating database! " + e.PrintAllExceptions());
                // Rethrowing leaves _sqlConnection null, so the next query tries to create the
                // database again.
                throw;
            }
        }

        private SQLiteConnection GetDbConnection()
        {
            if (_sqlConnection != null)
                return _sqlConnection;

            _sqlConnection = CreateDb();
            return _sqlConnection;
        }
        #endregion Generic Methods

        public void Dispose()
        {
            // A second call finds the field null and does nothing.
            _sqlConnection?.Dispose();
            _sqlConnection = null;
        }
    }
}
