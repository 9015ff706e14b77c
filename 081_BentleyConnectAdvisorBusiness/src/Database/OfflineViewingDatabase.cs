/*
 * Keeps a local SQLite file of items saved for offline viewing, reached through one static
 * connection that every method shares and guards with one lock. Initialize must run first: it
 * builds the file path, then either opens an existing file and adds any missing tables, or creates
 * a new file with both tables. A learn item is saved by serializing it to JSON inside an
 * OfflineVideoItem row keyed by user, item and product. Reads filter rows on the session's product
 * id and rebuild learn items from that JSON. Every method catches and logs its own exceptions and
 * reports failure through false, -1, null or an empty list rather than throwing.
 */
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data;
using Bentley.Connect.Advisor.Entity.LearnModel;

namespace Bentley.Connect.Advisor.Business.Database
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
    /// <summary>
    /// All members are static, so the process has a single database path and a single connection,
    /// and every caller sees the same state.
    /// </summary>
    public class OfflineViewingDatabase
    {
        /// <summary>
        /// Set only by Initialize. The open, create and delete methods all read it, so Initialize
        /// has to run before any of them.
        /// </summary>
        private static string s_offlineViewingDbPath;
        /// <summary>
        /// C# lock is reentrant on the same thread, so the nested calls here (Clear inside
        /// StartupDb, CloseDb inside DeleteDb and Clear) take this lock again without deadlocking.
        /// </summary>
        private static object s_dbLock = new object();
        /// <summary>
        /// Null means no usable database. OpenDb and CreateAndOpenDb set it to null on failure, and
        /// the query methods check it first and return their failure value.
        /// </summary>
        private static SQLiteConnection s_sqliteConnection = null;
        private static global::Common.Logging.ILog Logger = global::Common.Logging.LogManager.GetLogger(typeof(OfflineViewingDatabase));

        /// <summary>
        /// The hh and tt parts give a 12-hour clock with an AM/PM marker. Every date column is
        /// written in this format and parsed back with the invariant culture, so the stored text
        /// round-trips whatever the machine's culture.
        /// </summary>
        private const string c_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";
        /// <summary>
        /// Written as a string into the SchemaVersion column of every saved row. It is separate
        /// from the integer 1 that SetDatabaseVersion inserts into the version table.
        /// </summary>
        private const string c_currentOfflineViewingDatabaseVersion = "1";

        #region Table Definitions

        /// <summary>
        /// These names are built into every SQL string below and are also the keys
        /// GetOfflineItemFromReader uses. The CREATE TABLE only runs when the table is missing, so
        /// a renamed column would not reach files that already exist.
        /// </summary>
        private const string OfflineVideos_TABLE = "OfflineVideos";
        private class OfflineVideos_COLUMNS
        {
            public const string ItemId = "ItemID";
            public const string UserId = "UserID";
            public const string ProductId = "ProductID";
            public const string ItemType = "ItemType";
            public const string ItemJsonString = "ItemJsonString";
            public const string Status = "Status";
            public const string Path = "Path";
            public const string CreatedDate = "CreatedDate";
            public const string WatchedStatus = "WatchedStatus";
            public const string Duration = "Duration";
            public const string LastTimeSpent = "LastTimeSpent";
            public const string StartedOnDate = "StartedOnDate";
            public const string CompletedOnDate = "CompletedOnDate";
            public const string SchemaVersion = "SchemaVersion";
        };

        private const string DatabaseVersion_TABLE = "DatabaseVersion";
        /// <summary>
        /// Both names are used only by CreateDatabaseVersionTable. SetDatabaseVersion inserts by
        /// position, so its two values must stay in this column order.
        /// </summary>
        private class DatabaseVersion_COLUMNS
        {
            public const string DatabaseVersion = "VersionNumber";
            public const string Description = "Description";
        };

        #endregion

        /// <summary>
        /// Returns StartupDb's result, or false if building the path throws. The folder and the
        /// constants are joined by plain string concatenation, so any separator between them has to
        /// come from the constants themselves.
        /// </summary>
        public static bool Initialize()
        {
            try
            {
                string offlineViewingDbPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                offlineViewingDbPath += Constants.AdvisoryServicePath + Constants.AdvisoryServiceVersion;

                string dbPath = Path.Combine(offlineViewingDbPath, Constants.OfflineViewingDBPath);
                // The full file path is logged only in developer mode.
                if (Globals.CASessionInformation.IsDeveloperMode == true)
                {
                    Logger.Debug("Offline Viewing Database file path = " + dbPath);
                }
                s_offlineViewingDbPath = dbPath;
                return StartupDb();
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in Initialize method of OfflineViewingDatabase.", ex);
                return false;
            }
        }

        /// <summary>
        /// Wipes every saved item: it closes the connection, deletes the file and builds a fresh
        /// empty database with both tables. Errors are logged, not rethrown, so afterwards the
        /// connection may still be null.
        /// </summary>
        public static void Clear()
        {
            lock (s_dbLock)
            {
                try
                {
                    CloseDb();
                    DeleteDb();
                    CreateAndOpenDb();
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in Clear method of OfflineViewingDatabase.", ex);
                }
            }
        }

        /// <summary>
        /// For an existing file, a failed open (connection left null) triggers Clear, which deletes
        /// and recreates the file. Missing tables are then added. The helpers log and swallow their
        /// own errors, so true here does not prove the connection is usable; later calls find that
        /// out through their null checks.
        /// </summary>
        private static bool StartupDb()
        {
            lock (s_dbLock)
            {
                try
                {
                    if (File.Exists(s_offlineViewingDbPath))
                    {
                        OpenDb();
                        if (s_sqliteConnection == null)
                        {
                            Clear();
                        }
                        // The version row is inserted only together with a newly created table, so
                        // reopening a file that already has the table does not add a second row.
                        if (!TableExists(DatabaseVersion_TABLE, s_sqliteConnection))
                        {
                            CreateDatabaseVersionTable();
                            SetDatabaseVersion();
                        }

                        if (!TableExists(OfflineVideos_TABLE, s_sqliteConnection))
                        {
                            CreateOfflineViewingTable();
                        }
                    }
                    else
                    {
                        CreateAndOpenDb();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in StartupDb method of OfflineViewingDatabase.", ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Closes the shared connection before deleting so this process no longer holds the file
        /// open. The existence check makes deleting a file that is not there a no-op.
        /// </summary>
        private static void DeleteDb()
        {
            lock (s_dbLock)
            {
                try
                {
                    CloseDb();
                    if (File.Exists(s_offlineViewingDbPath))
                    {
                        File.Delete(s_offlineViewingDbPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in DeleteDb method of OfflineViewingDatabase.", ex);
                }
            }
        }

        /// <summary>
        /// The directory is created first because the database file cannot be made inside a folder
        /// that does not exist. CreateFile writes an empty database file, so on the fresh file both
        /// TableExists checks come back false and both tables are built. Any failure leaves the
        /// connection null.
        /// </summary>
        private static void CreateAndOpenDb()
        {
            lock (s_dbLock)
            {
                try
                {
                    string directory = Path.GetDirectoryName(s_offlineViewingDbPath);
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }

                    SQLiteConnection.CreateFile(s_offlineViewingDbPath);
                    OpenDb();
                    if (!TableExists(DatabaseVersion_TABLE, s_sqliteConnection))
                    {
                        CreateDatabaseVersionTable();
                        SetDatabaseVersion();
                    }
                    if (!TableExists(OfflineVideos_TABLE, s_sqliteConnection))
                    {
                        CreateOfflineViewingTable();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in CreateAndOpenDb method of OfflineViewingDatabase.", ex);
                    s_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Inserts the single row (1, 'Initial Version') by position into VersionNumber and
        /// Description. It takes no lock and uses the connection directly. If the connection is
        /// null, the resulting exception is caught and logged here.
        /// </summary>
        public static void SetDatabaseVersion()
        {
            try
            {
                using (SQLiteCommand cmd = s_sqliteConnection.CreateCommand())
                {
                    cmd.CommandText = $"INSERT INTO {DatabaseVersion_TABLE} VALUES (1 , 'Initial Version');";
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in SetDatabaseVersion method of OfflineViewingDatabase.", ex);
            }

        }
        /// <summary>
        /// Each call builds a new connection object from the stored path and assigns it to the
        /// shared field. On failure the field becomes null, which StartupDb checks right
        /// afterwards.
        /// </summary>
        private static void OpenDb()
        {
            lock (s_dbLock)
            {
                try
                {

                    //Going with version 3 to ensure no backword incompatibility issue
                    string connectionstring = string.Format("Data Source={0};Version=3;", s_offlineViewingDbPath);
                    s_sqliteConnection = new SQLiteConnection(connectionstring);
                    s_sqliteConnection.Open();
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in OpenDb method of OfflineViewingDatabase.", ex);
                    s_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Doubles every double quote and every single quote, so it's becomes it''s. Null and empty
        /// input both give an empty string.
        /// </summary>
        private static string Escape(string argument)
        {
            if (String.IsNullOrEmpty(argument))
            {
                return String.Empty;
            }
            else
            {
                argument = Regex.Replace(argument, "\"", "\"\"");
                return argument.Replace("'", "''");
            }
        }

        /// <summary>
        /// Looks the name up in sqlite_master through a bound parameter and returns true as soon as
        /// one row is read. An error also returns false, so the caller then tries CREATE TABLE, and
        /// any failure there is logged by that method.
        /// </summary>
        private static bool TableExists(string tableName, SQLiteConnection connection)
        {
            lock (s_dbLock)
            {
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Connection = connection;
                        cmd.CommandText = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
                        cmd.Parameters.AddWithValue("@name", tableName);
                        using (SQLiteDataReader rdr = cmd.ExecuteReader())
                        {
                            if (rdr.Read()) return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in TableExists method of OfflineViewingDatabase.", ex);
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// The field is set to null on both the success and the error path, so later calls always
        /// see the connection as closed.
        /// </summary>
        private static void CloseDb()
        {
            lock (s_dbLock)
            {
                try
                {
                    if (s_sqliteConnection != null)
                    {
                        s_sqliteConnection.Close();
                    }
                    s_sqliteConnection = null;
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in CloseDb method of OfflineViewingDatabase.", ex);
                    s_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// The composite primary key (UserID, ItemID, ProductID) allows one row per item for each
        /// user and product. SetOfflineVideo's REPLACE depends on this key to overwrite an earlier
        /// save. The date columns are declared DATETIME but receive formatted text.
        /// </summary>
        private static void CreateOfflineViewingTable()
        {
            lock (s_dbLock)
            {
                try
                {
                    if (s_sqliteConnection == null)
                    {
                        return;
                    }

                    string sql = $"CREATE TABLE {OfflineVideos_TABLE} ({OfflineVideos_COLUMNS.ItemId} TEXT, " +
                        $"{OfflineVideos_COLUMNS.UserId} TEXT, {OfflineVideos_COLUMNS.ProductId} TEXT, " +
                        $"{OfflineVideos_COLUMNS.ItemType} TEXT, {OfflineVideos_COLUMNS.ItemJsonString} TEXT, " +
                        $"{OfflineVideos_COLUMNS.Status} TEXT, {OfflineVideos_COLUMNS.Path} TEXT, " +
                        $"{OfflineVideos_COLUMNS.CreatedDate} DATETIME, " +
                        $"{OfflineVideos_COLUMNS.WatchedStatus} TEXT, {OfflineVideos_COLUMNS.Duration} TEXT, " +
                        $"{OfflineVideos_COLUMNS.LastTimeSpent} TEXT, " +
                        $"{OfflineVideos_COLUMNS.StartedOnDate} DATETIME, {OfflineVideos_COLUMNS.CompletedOnDate} DATETIME, " +
                        $"{OfflineVideos_COLUMNS.SchemaVersion} TEXT, PRIMARY KEY ({OfflineVideos_COLUMNS.UserId}," +
                        $"{OfflineVideos_COLUMNS.ItemId},{OfflineVideos_COLUMNS.ProductId}) )";

                    SQLiteCommand cmd = new SQLiteCommand(sql, s_sqliteConnection);
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in CreateOfflineViewingTable method of OfflineViewingDatabase.", ex);
                }
            }
        }

        /// <summary>
        /// Two columns, VersionNumber INTEGER and Description TEXT. The null check makes this a
        /// no-op when no connection is open.
        /// </summary>
        private static void CreateDatabaseVersionTable()
        {
            lock (s_dbLock)
            {
                try
                {
                    if (s_sqliteConnection == null)
                    {
                        return;
                    }

                    string sql = $"CREATE TABLE {DatabaseVersion_TABLE} ({DatabaseVersion_COLUMNS.DatabaseVersion} INTEGER, " +
                        $"{DatabaseVersion_COLUMNS.Description} TEXT  )";

                    SQLiteCommand cmd = new SQLiteCommand(sql, s_sqliteConnection);
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in CreateDatabaseVersionTable method of OfflineViewingDatabase.", ex);
                }
            }
        }

        /// <summary>
        /// REPLACE INTO removes any row with the same user, item and product key and inserts this
        /// one. Saving again therefore overwrites every column, including Status and Path. Returns
        /// the row count from ExecuteNonQuery, or -1 when there is no connection or the command
        /// throws.
        /// </summary>
        private static int SetOfflineVideo(OfflineVideoItem offlineVideoItem)
        {
            int result = -1;
            lock (s_dbLock)
            {
                try
                {
                    if (s_sqliteConnection == null)
                    {
                        return result;
                    }

                    string sql = $"REPLACE INTO {OfflineVideos_TABLE} ({OfflineVideos_COLUMNS.ItemId}, " +
                        $"{OfflineVideos_COLUMNS.UserId}, {OfflineVideos_COLUMNS.ProductId}, " +
                        $"{OfflineVideos_COLUMNS.ItemType}, {OfflineVideos_COLUMNS.ItemJsonString}, " +
                        $"{OfflineVideos_COLUMNS.Status}, {OfflineVideos_COLUMNS.Path}, " +
                        $"{OfflineVideos_COLUMNS.CreatedDate}, {OfflineVideos_COLUMNS.WatchedStatus}, {OfflineVideos_COLUMNS.Duration}, " +
                        $"{OfflineVideos_COLUMNS.LastTimeSpent}, " +
                        $"{OfflineVideos_COLUMNS.StartedOnDate}, {OfflineVideos_COLUMNS.CompletedOnDate}, " +
                        $"{OfflineVideos_COLUMNS.SchemaVersion}) " +
                        $"VALUES(@ItemId, @UserId, @ProductId, @ItemType, @ItemJsonString, @Status, @Path, @CreatedDate, @WatchedStatus, @Duration, @LastTimeSpent, @StartedOnDate, @CompletedOnDate, @SchemaVersion)";

                    SQLiteCommand cmd = new SQLiteCommand(sql, s_sqliteConnection);
                    cmd.Parameters.AddWithValue("@ItemId", offlineVideoItem.ItemId);
                    cmd.Parameters.AddWithValue("@UserId", offlineVideoItem.UserId);
                    cmd.Parameters.AddWithValue("@ProductId", offlineVideoItem.ProductId);
                    cmd.Parameters.AddWithValue("@ItemType", offlineVideoItem.ItemType);
                    cmd.Parameters.AddWithValue("@ItemJsonString", offlineVideoItem.ItemJsonString);
                    cmd.Parameters.AddWithValue("@Status", offlineVideoItem.Status);
                    cmd.Parameters.AddWithValue("@Path", offlineVideoItem.Path);
                    // The date is stored as invariant-culture text even though the column is
                    // declared DATETIME. This keeps it parseable by GetOfflineItemFromReader.
                    cmd.Parameters.AddWithValue("@CreatedDate", offlineVideoItem.CreatedDate.ToString(c_dateTimeFormatString, CultureInfo.InvariantCulture));
                    cmd.Parameters.AddWithValue("@WatchedStatus", offlineVideoItem.WatchedStatus);
                    cmd.Parameters.AddWithValue("@Duration", offlineVideoItem.Duration);
                    cmd.Parameters.AddWithValue("@LastTimeSpent", offlineVideoItem.LastTimeSpent);
                    cmd.Parameters.AddWithValue("@StartedOnDate", offlineVideoItem.StartedOnDate.ToString(c_dateTimeFormatString, CultureInfo.InvariantCulture));
                    cmd.Parameters.AddWithValue("@CompletedOnDate", offlineVideoItem.CompletedOnDate.ToString(c_dateTimeFormatString, CultureInfo.InvariantCulture));
                    // The current constant is always stored here, whatever SchemaVersion the item
                    // itself carries.
                    cmd.Parameters.AddWithValue("@SchemaVersion", c_currentOfflineViewingDatabaseVersion.ToString());

                    result = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in SetOfflineVideo method of OfflineViewingDatabase.", ex);
                }
            }
            return result;
        }

        /// <summary>
        /// With no Meta, a new pending record is built from the session's user and product and
        /// saved. The item is then marked Offline and its Meta is reloaded from the database. A
        /// Meta that is an OfflineVideoItem is saved as it stands, which updates the existing row.
        /// A Meta of any other type leaves the record null, and SetOfflineVideo's own handler logs
        /// the failure and returns -1.
        /// </summary>
        public static int SetLearnOfflineVideo(LearnItem learnItem)
        {
            int result = -1;
            try
            {
                OfflineVideoItem offlineVideoItem = null;
                if (learnItem.Meta == null)
                {
                    offlineVideoItem = new OfflineVideoItem();
                    offlineVideoItem.ItemId = learnItem.CourseID;
                    offlineVideoItem.UserId = Globals.CASessionInformation.UserGuid;
                    offlineVideoItem.ProductId = Globals.CASessionInformation.ProductId.ToString();
                    // Serialized while Meta is still null, so the stored JSON has no offline
                    // record inside it. GetOfflineLearnVideos attaches the database row as Meta
                    // again after deserializing.
                    offlineVideoItem.ItemJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(learnItem);
                    offlineVideoItem.ItemType = Entity.Enums.ContentType.Learn.ToString();
                    offlineVideoItem.SchemaVersion = c_currentOfflineViewingDatabaseVersion;
                    offlineVideoItem.Status = Constants.OfflineStatus_Pending;
                    // Stored through c_dateTimeFormatString, which has no time-zone part. The fact
                    // that this value was UTC is not kept in the text read back.
                    offlineVideoItem.CreatedDate = DateTime.UtcNow;
                }
                else if (learnItem.Meta is OfflineVideoItem)
                {
                    offlineVideoItem = learnItem.Meta as OfflineVideoItem;
                }

                result = SetOfflineVideo(offlineVideoItem);
                if (learnItem.Meta == null)
                {
                    learnItem.SubType = Entity.Enums.ContentSubType.Offline;
                    // Reloads through GetOfflineVideo, which matches on item and product only.
                    // Meta ends up null if the save failed or no row matches. A record loaded this
                    // way has its status normalized by GetOfflineItemFromReader.
                    learnItem.Meta = GetOfflineVideo(learnItem.CourseID);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in SetLearnOfflineVideo method of OfflineViewingDatabase.", ex);
                result = -1;
            }
            return result;
        }


        /// <summary>
        /// Matches on ItemID alone, so rows for that item under every user and product are removed.
        /// Returns the number of rows deleted (0 when none match), or -1 when there is no
        /// connection or the command throws.
        /// </summary>
        public static int DeleteOfflineVideo(string itemId)
        {
            int result = -1;
            lock (s_dbLock)
            {
                try
                {
                    if (s_sqliteConnection == null)
                    {
                        return result;
                    }

                    string sql = $@"DELETE FROM {OfflineVideos_TABLE}
                                         WHERE {OfflineVideos_COLUMNS.ItemId} = @ItemId;";

                    SQLiteCommand cmd = new SQLiteCommand(sql, s_sqliteConnection);
                    cmd.Parameters.AddWithValue("@ItemId", itemId);

                    result = cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in DeleteOfflineVideo method of OfflineViewingDatabase.", ex);
                }
            }
            return result;
        }

        /// <summary>
        /// Maps one row to an OfflineVideoItem by column name, so each SELECT feeding it must
        /// expose every column under these exact names. Only the returned object has its status
        /// adjusted; the stored row is not changed.
        /// </summary>
        private static OfflineVideoItem GetOfflineItemFromReader(SQLiteDataReader reader)
        {
            OfflineVideoItem offlineVideoItem = new OfflineVideoItem();
            if (reader[OfflineVideos_COLUMNS.ItemId] != null) offlineVideoItem.ItemId = reader[OfflineVideos_COLUMNS.ItemId].ToString();
            if (reader[OfflineVideos_COLUMNS.UserId] != null) offlineVideoItem.UserId = reader[OfflineVideos_COLUMNS.UserId].ToString();
            if (reader[OfflineVideos_COLUMNS.ProductId] != null) offlineVideoItem.ProductId = reader[OfflineVideos_COLUMNS.ProductId].ToString();
            if (reader[OfflineVideos_COLUMNS.ItemType] != null) offlineVideoItem.ItemType = reader[OfflineVideos_COLUMNS.ItemType].ToString();
            if (reader[OfflineVideos_COLUMNS.ItemJsonString] != null) offlineVideoItem.ItemJsonString = reader[OfflineVideos_COLUMNS.ItemJsonString].ToString();
            if (reader[OfflineVideos_COLUMNS.Status] != null) offlineVideoItem.Status = reader[OfflineVideos_COLUMNS.Status].ToString();
            if (reader[OfflineVideos_COLUMNS.Path] != null) offlineVideoItem.Path = reader[OfflineVideos_COLUMNS.Path].ToString();
            // Dates are written with c_dateTimeFormatString and read back with the invariant culture.
            // Both sides must change together, or parsing can fail or swap month and day. A NULL
            // date turns into an empty string here, and Convert.ToDateTime throws on it.
            if (reader[OfflineVideos_COLUMNS.CreatedDate] != null) offlineVideoItem.CreatedDate = Convert.ToDateTime(reader[OfflineVideos_COLUMNS.CreatedDate].ToString(), CultureInfo.InvariantCulture);
            if (reader[OfflineVideos_COLUMNS.WatchedStatus] != null) offlineVideoItem.WatchedStatus = reader[OfflineVideos_COLUMNS.WatchedStatus].ToString();
            if (reader[OfflineVideos_COLUMNS.Duration] != null) offlineVideoItem.Duration = reader[OfflineVideos_COLUMNS.Duration].ToString();
            if (reader[OfflineVideos_COLUMNS.LastTimeSpent] != null) offlineVideoItem.LastTimeSpent = reader[OfflineVideos_COLUMNS.LastTimeSpent].ToString();
            if (reader[OfflineVideos_COLUMNS.StartedOnDate] != null) offlineVideoItem.StartedOnDate = Convert.ToDateTime(reader[OfflineVideos_COLUMNS.StartedOnDate].ToString(), CultureInfo.InvariantCulture);
            if (reader[OfflineVideos_COLUMNS.CompletedOnDate] != null) offlineVideoItem.CompletedOnDate = Convert.ToDateTime(reader[OfflineVideos_COLUMNS.CompletedOnDate].ToString(), CultureInfo.InvariantCulture);
            if (reader[OfflineVideos_COLUMNS.SchemaVersion] != null) offlineVideoItem.SchemaVersion = reader[OfflineVideos_COLUMNS.SchemaVersion].ToString();

            // Any stored status other than the downloaded constant is reported as pending.
            if (!offlineVideoItem.Status.Equals(Constants.OfflineStatus_Downloaded))
            {
                offlineVideoItem.Status = Constants.OfflineStatus_Pending;
            }

            // A downloaded status still falls back to pending when the path is empty, the file is
            // missing or the file has zero bytes. So downloaded is reported only when a non-empty
            // file is actually on disk.
            if (String.IsNullOrEmpty(offlineVideoItem.Path) || !File.Exists(offlineVideoItem.Path) || new FileInfo(offlineVideoItem.Path).Length == 0)
            {
                offlineVideoItem.Status = Constants.OfflineStatus_Pending;
            }

            return offlineVideoItem;
        }

        /// <summary>
        /// Each date column is wrapped in UPPER, which leaves the invariant AM/PM marker as it is.
        /// The alias is needed because without it the result column would be named after the
        /// expression, and the reader's lookup by column name would fail. UserID is not in the
        /// filter, so when several users saved the item, the first row the reader yields is
        /// returned. Returns null when there is no match, no connection, or an error.
        /// </summary>
        private static OfflineVideoItem GetOfflineVideo(string itemId)
        {
            lock (s_dbLock)
            {
                try
                {
                    if (s_sqliteConnection != null)
                    {
                        string sql = $@"SELECT {OfflineVideos_COLUMNS.ItemId}, {OfflineVideos_COLUMNS.UserId}, {OfflineVideos_COLUMNS.ProductId}, {OfflineVideos_COLUMNS.ItemType}, {OfflineVideos_COLUMNS.ItemJsonString}, {OfflineVideos_COLUMNS.Status}, {OfflineVideos_COLUMNS.Path},
                                                 UPPER ({OfflineVideos_COLUMNS.CreatedDate}) as {OfflineVideos_COLUMNS.CreatedDate}, {OfflineVideos_COLUMNS.WatchedStatus}, {OfflineVideos_COLUMNS.Duration}, {OfflineVideos_COLUMNS.LastTimeSpent}, 
                                                 UPPER ({OfflineVideos_COLUMNS.StartedOnDate}) as {OfflineVideos_COLUMNS.StartedOnDate}, 
                                                 UPPER ({OfflineVideos_COLUMNS.CompletedOnDate}) as {OfflineVideos_COLUMNS.CompletedOnDate}, {OfflineVideos_COLUMNS.SchemaVersion}
                                                  FROM [{OfflineVideos_TABLE}]  
                                                  WHERE {OfflineVideos_COLUMNS.ItemId} = @ItemId AND {OfflineVideos_COLUMNS.ProductId} = @ProductId;";

                        SQLiteCommand cmd = new SQLiteCommand(sql, s_sqliteConnection);
                        cmd.Parameters.AddWithValue("@ItemId", itemId);
                        cmd.Parameters.AddWithValue("@ProductId", Globals.CASessionInformation.ProductId.ToString());
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                return GetOfflineItemFromReader(reader);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in GetOfflineVideo method of OfflineViewingDatabase.", ex);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns rows for the current product under every user. If an error occurs partway
        /// through reading, the rows already added are still returned.
        /// </summary>
        private static List<OfflineVideoItem> GetOfflineVideos()
        {
            List<OfflineVideoItem> offlineVideoItemList = new List<OfflineVideoItem>();

            lock (s_dbLock)
            {
                try
                {
                    if (s_sqliteConnection != null)
                    {
                        string sql = $@"SELECT {OfflineVideos_COLUMNS.ItemId}, {OfflineVideos_COLUMNS.UserId}, {OfflineVideos_COLUMNS.ProductId}, {OfflineVideos_COLUMNS.ItemType}, {OfflineVideos_COLUMNS.ItemJsonString}, {OfflineVideos_COLUMNS.Status}, {OfflineVideos_COLUMNS.Path},
                                                 UPPER ({OfflineVideos_COLUMNS.CreatedDate}) as {OfflineVideos_COLUMNS.CreatedDate}, {OfflineVideos_COLUMNS.WatchedStatus}, {OfflineVideos_COLUMNS.Duration}, {OfflineVideos_COLUMNS.LastTimeSpent}, 
                                                 UPPER ({OfflineVideos_COLUMNS.StartedOnDate}) as {OfflineVideos_COLUMNS.StartedOnDate}, 
                                                 UPPER ({OfflineVideos_COLUMNS.CompletedOnDate}) as {OfflineVideos_COLUMNS.CompletedOnDate}, {OfflineVideos_COLUMNS.SchemaVersion}
                                                  FROM [{OfflineVideos_TABLE}]
                                                  WHERE {OfflineVideos_COLUMNS.ProductId} = @ProductId;";

                        SQLiteCommand cmd = new SQLiteCommand(sql, s_sqliteConnection);
                        cmd.Parameters.AddWithValue("@ProductId", Globals.CASessionInformation.ProductId.ToString());
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                OfflineVideoItem offlineVideoItem = GetOfflineItemFromReader(reader);
                                offlineVideoItemList.Add(offlineVideoItem);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Exception in GetOfflineVideos method of OfflineViewingDatabase.", ex);
                }
            }

            return offlineVideoItemList;
        }

        /// <summary>
        /// Keeps only rows whose ItemType equals Learn, rebuilds each LearnItem from its stored
        /// JSON, marks it Offline and attaches the database record as Meta. An exception ends the
        /// loop, and the items gathered so far are still returned.
        /// </summary>
        public static List<CommonItem> GetOfflineLearnVideos()
        {
            List<CommonItem> learnItemsList = new List<CommonItem>();

            try
            {
                List<OfflineVideoItem> offlineItemList = GetOfflineVideos();
                foreach (var item in offlineItemList)
                {
                    if (item.ItemType.Equals(Entity.Enums.ContentType.Learn.ToString()))
                    {
                        LearnItem learnItem = Newtonsoft.Json.JsonConvert.DeserializeObject<LearnItem>(item.ItemJsonString);
                        learnItem.SubType = Entity.Enums.ContentSubType.Offline;
                        learnItem.Meta = item;

                        learnItemsList.Add(learnItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception in GetOfflineLearnVideos method of OfflineViewingDatabase.", ex);
            }
            return learnItemsList;
        }
    }
}
