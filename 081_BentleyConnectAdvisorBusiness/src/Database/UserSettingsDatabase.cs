/*
 * Keeps per-user application settings in a local SQLite file, using one static connection shared
 * by every method and guarded by one lock. Initialize builds the file path and calls StartupDb,
 * which either opens the existing file and brings its tables up to the current column layout, or
 * creates a fresh file with both tables. SetUserSettings writes rows. GetUserSettings and
 * GetUserSettingsCommonitems read rows, deserialize their JSON and copy the results into the
 * global session information. UpdateAllUserSettingsToCloud reads a user's rows and posts each one
 * through UserSettingsService. Most failures are logged and swallowed, and they leave the
 * connection null, so later calls skip the database.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.Cloud.Interface;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using System;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;

namespace Bentley.Connect.Advisor.Business.Database
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;

    public class UserSettingsDatabase
    {
        /// <summary>
        /// Every catch block in the class reports here and then continues, so a failed operation
        /// shows up only in this log.
        /// </summary>
        static readonly ILog Logger = LogManager.GetLogger(typeof(UserSettingsDatabase));
        /// <summary>
        /// This is the single lock for all database access. Monitor locks are re-entrant, so nested
        /// calls such as StartupDb calling Clear, or Clear calling CloseDb, can lock again on the
        /// same thread without deadlocking.
        /// </summary>
        static object m_cacheLock = new object();
        /// <summary>
        /// Initialize sets this full file path. Every open, create and delete call uses it, so
        /// Initialize must run before any other method.
        /// </summary>
        static string m_userSettingsDbPath;
        /// <summary>
        /// This is the one connection shared by all methods. Null means the database is
        /// unavailable: OpenDb, CloseDb and CreateAndOpenDb set it to null on failure, and most
        /// readers and writers then return early.
        /// </summary>
        static SQLiteConnection m_sqliteConnection;
        /// <summary>
        /// The pattern uses a 12-hour clock with an AM/PM designator. It is always paired with the
        /// en-US culture, both when LastUpdated is written and when it is parsed back, so the
        /// stored text does not depend on the machine's culture.
        /// </summary>
        private const string m_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";

        /// <summary>
        /// SetDatabaseVersion writes this number into the DatabaseVersion table, and only when that
        /// table has just been created.
        /// </summary>
        private const int m_currentUserSettingsDatabaseVersion = 1;

        #region UserSettings Table
        /// <summary>
        /// The SQL strings below spell table and column names out literally. Renaming a constant
        /// does not change those statements; the constants only take part in migration text and in
        /// reading reader columns.
        /// </summary>
        private const string UserSettings_TABLE = "UserSettings";
        private const string UserID_COLUMN = "UserID";
        private const string SessionDataString_COLUMN = "SessionDataString";
        private const string LastUpdated_COLUMN = "LastUpdated";
        private const string SettingsVersion_COLUMN = "SettingsVersion";
        private const string ProductID_COLUMN = "ProductID";
        private const string SavedDataString_COLUMN = "SavedDataString";
        private const string UseUserSaved_COLUMN = "UseUserSaved";
        private const string CommonSessionData_COLUMN = "CommonSessionData";
        /// <summary>
        /// The migration in UpdateUserSettingsTable uses this name for its temporary copy, but the
        /// SQL there hardcodes the same name rather than reading this constant.
        /// </summary>
        private const string m_tableUserSettingsBackup = "UserSettingsItem_backup";

        #endregion


        #region DatabaseVersion Table

        /// <summary>
        /// The DatabaseVersion table holds a version number and a description. Its presence is
        /// checked at startup, and it is created and seeded when absent.
        /// </summary>
        private const string m_tableDatabaseVersion = "DatabaseVersion";
        private const string m_columnDatabaseVersion = "VersionNumber";
        private const string m_columnDescription = "Description";

        #endregion


        /// <summary>
        /// Initialize database.
        /// </summary>
        public static bool Initialize()
        {
            // The base folder is the per-user local application data folder.
            string applicationSettingsPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            // The two constants are joined by plain string concatenation, not Path.Combine, so
            // they must carry their own directory separators.
            applicationSettingsPath = applicationSettingsPath + Constants.AdvisoryServicePath + Constants.AdvisoryServiceVersion; ;
            // Path.GetDirectoryName of this result is later the folder that CreateAndOpenDb
            // creates when it is missing.
            string dbPath = Path.Combine(applicationSettingsPath, Constants.UserSettingsDbPath);
            m_userSettingsDbPath = dbPath;
            // The result is true unless StartupDb caught an exception. A true result does not
            // guarantee an open connection, because OpenDb and CreateAndOpenDb swallow their own
            // errors.
            return StartupDb();
        }

        /// <summary>
        /// Clear database.
        /// </summary>
        public static void Clear()
        {
            // The whole close, delete and recreate sequence runs under the lock, so no other
            // thread can use the connection while the file is replaced.
            lock (m_cacheLock)
            {
                try
                {
                    // The connection is closed first so the file is not held open when DeleteDb
                    // removes it. DeleteDb also closes it again.
                    CloseDb();
                    DeleteDb();
                    // A new empty file is created with the DatabaseVersion and UserSettings
                    // tables, so every stored setting is gone after Clear.
                    CreateAndOpenDb();
                }
                catch (Exception ex)
                {
                    Logger.Error("User Settings Clear", ex);
                }
            }
        }

        /// <summary>
        /// Open Database.
        /// </summary>
        private static bool StartupDb()
        {
            // The lock is held across open, check and migrate, so no reader or writer sees a
            // half-migrated table.
            lock (m_cacheLock)
            {
                try
                {
                    if (File.Exists(m_userSettingsDbPath))
                    {
                        // This opens the existing file. On failure OpenDb leaves the connection
                        // null rather than throwing.
                        OpenDb();
                        if (m_sqliteConnection == null)
                        {
                            // If opening failed, the file is deleted and rebuilt. Startup then
                            // continues with the new connection, whose table checks find the
                            // tables CreateAndOpenDb just made.
                            Clear();
                        }

                        // If the check fails, TableExists returns false. That also happens when
                        // the connection is still null, so this branch can then run against a null
                        // connection, where CreateDatabaseVersionTable returns early.
                        if (!TableExists(m_tableDatabaseVersion, m_sqliteConnection))
                        {
                            CreateDatabaseVersionTable();
                            // The version row is seeded only right after the table is created, so
                            // an existing table never gets a second row from here.
                            SetDatabaseVersion();
                        }

                        // create Table
                        if (!TableExists(UserSettings_TABLE, m_sqliteConnection))
                        {
                            CreateTable();
                        }
                        else
                        {

                            // An existing table is rebuilt on every startup, even when it already
                            // has all columns. The rebuild copies only the columns that
                            // ColumnExists reports.
                            UpdateUserSettingsTable();
                        }
                    }
                    else
                    {
                        // When no file exists yet, a new one is created and opened, which also
                        // creates both tables.
                        CreateAndOpenDb();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Error("UserSettings StartupDb", ex);
                    // False is returned only for exceptions that escape the steps above; most
                    // steps catch and log their own.
                    return false;
                }
            }

        }

        /// <summary>
        /// Delete Database.
        /// </summary>
        private static void DeleteDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // The connection is closed before deleting the file. An open connection can
                    // keep the file locked, and File.Delete would then throw into the catch below.
                    CloseDb();
                    if (File.Exists(m_userSettingsDbPath))
                    {
                        // File.Delete is reached only when the file exists, so a missing file is
                        // not an error here.
                        File.Delete(m_userSettingsDbPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("UserSettings DeleteDb", ex);
                }
            }
        }

        /// <summary>
        /// This method takes no lock of its own. Every shown caller already holds m_cacheLock. It
        /// throws into its catch when the connection is null.
        /// </summary>
        public static void SetDatabaseVersion()
        {
            try
            {
                using (SQLiteCommand command = m_sqliteConnection.CreateCommand())
                {
                    // The insert supplies a value for each of the two table columns, in order: the
                    // version number and a fixed description.
                    command.CommandText = "INSERT INTO DatabaseVersion VALUES (" + m_currentUserSettingsDatabaseVersion.ToString() + " , 'Added CommonSessionData column in UserSettings table');";
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("execute SetDatabaseVersion () in UserSettings.cs", ex);
            }
        }

        /// <summary>
        /// Create Database.
        /// </summary>
        private static void CreateAndOpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {

                    // The folder is derived from the full file path set by Initialize.
                    // Directory.CreateDirectory also creates any missing parent folders.
                    string dbPath = Path.GetDirectoryName(m_userSettingsDbPath);
                    if (!Directory.Exists(dbPath))
                    {
                        Directory.CreateDirectory(dbPath);
                    }
                    // SQLiteConnection.CreateFile creates an empty database file, replacing any
                    // file already at the path. So this method always starts from an empty
                    // database.
                    SQLiteConnection.CreateFile(m_userSettingsDbPath);
                    // On a new empty file both table checks below are false, so both tables are
                    // created and the version row is seeded. The else branch matters only if the
                    // tables somehow already exist.
                    OpenDb();
                    if (!TableExists(m_tableDatabaseVersion, m_sqliteConnection))
                    {
                        CreateDatabaseVersionTable();
                        SetDatabaseVersion();
                    }
                    // create Table to save metadata
                    if (!TableExists(UserSettings_TABLE, m_sqliteConnection))
                    {
                        CreateTable();
                    }
                    else
                    {
                        UpdateUserSettingsTable();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("UserSettings CreateAndOpenDb", ex);
                    // A failure anywhere in creation leaves the connection null, which callers
                    // treat as database unavailable.
                    m_sqliteConnection = null;
                }
            }

        }

        /// <summary>
        /// Open Database.
        /// </summary>
        private static void OpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // The connection string names only the file path and the SQLite file format
                    // version 3.
                    string connectionString = string.Format("Data Source={0};Version=3;", m_userSettingsDbPath);
                    // A new connection object replaces the field each time. Every caller closes
                    // the previous connection first or has just set it to null.
                    m_sqliteConnection = new SQLiteConnection(connectionString);
                    m_sqliteConnection.Open();
                }
                catch (Exception ex)
                {
                    Logger.Error("UserSettings OpenDb", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Check Table Exists in DB.
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static bool TableExists(string tableName, SQLiteConnection connection)
        {
            lock (m_cacheLock)
            {
                try
                {
                    // The command is given the connection explicitly, so this method can check any
                    // connection, not only the shared one.
                    using (SQLiteCommand command = new SQLiteCommand())
                    {
                        command.CommandType = CommandType.Text;
                        command.Connection = connection;
                        // The sqlite_master catalog has one row per schema object. Filtering on
                        // type 'table' and the bound name finds exactly that table.
                        command.CommandText = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
                        // The table name is bound as a parameter rather than joined into the SQL
                        // text.
                        command.Parameters.AddWithValue("@name", tableName);
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            // Any row means the table exists. The row's contents are never read.
                            if (reader.Read())
                                return true;
                            else
                                return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("CheckTableExits in OpenDb", ex);
                    // Any error returns false, including a null or closed connection, so callers
                    // may then try to create a table that cannot be created.
                    return false;
                }
            }
        }

        /// <summary>
        /// Close Database Connection.
        /// </summary>
        private static void CloseDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // The field may already be null after a failed open, so Close is called only
                    // on a live connection.
                    if (m_sqliteConnection != null)
                    {
                        m_sqliteConnection.Close();
                    }

                    // The field is cleared in both the success and failure paths, so after CloseDb
                    // every null check treats the database as closed.
                    m_sqliteConnection = null;
                }
                catch (Exception ex)
                {
                    Logger.Error("UserSettings CloseDb", ex);
                    m_sqliteConnection = null;
                }
            }

        }

        /// <summary>
        /// Create UserSettings Table.
        /// </summary>
        private static void CreateTable()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // This returns silently when no connection is open, so the table is not
                    // created and later reads find nothing.
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }
                    // The schema has eight columns that match the columns written by
                    // SetUserSettings and read by the Get methods. LastUpdated holds text in the
                    // en-US format, not a native date value.
                    String tableCommand = "CREATE TABLE UserSettings (" +
                        "UserID TEXT, " +
                        "ProductID TEXT, " +
                        "SessionDataString TEXT, " +
                        "SavedDataString TEXT, " +
                        "UseUserSaved TEXT, " +
                        "CommonSessionData TEXT, " +
                        "LastUpdated DATETIME," +
                        "SettingsVersion TEXT" +
                        "UNIQUE PRIMARY KEY )";

                    // The statement runs immediately. SQLite treats this single DDL statement as
                    // its own implicit transaction.
                    SQLiteCommand command = new SQLiteCommand(tableCommand, m_sqliteConnection);
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("UserSettings CreateTable", ex);
                }
            }
        }

        /// <summary>
        /// This rebuilds the UserSettings table to the current column set and keeps existing rows.
        /// It takes no lock itself; both callers hold m_cacheLock.
        /// </summary>
        private static void UpdateUserSettingsTable()
        {
            try
            {

                // These two optional columns decide which columns the backup table has and which
                // columns are copied. Example: a table that lacks both gives a six-column backup,
                // and the rebuilt table then gets NULL in CommonSessionData and SettingsVersion
                // for every row.
                bool colExists = UserSettingsDatabase.ColumnExists(UserSettings_TABLE, SettingsVersion_COLUMN, m_sqliteConnection);
                bool commonSessionColExists = UserSettingsDatabase.ColumnExists(UserSettings_TABLE, CommonSessionData_COLUMN, m_sqliteConnection);
                // All five statements run in one transaction. If any of them throws, the
                // transaction is disposed without Commit and SQLite rolls back, so the original
                // table and its rows remain.
                using (SQLiteTransaction transaction = m_sqliteConnection.BeginTransaction())
                {
                    using (SQLiteCommand command = m_sqliteConnection.CreateCommand())
                    {
                        command.Transaction = transaction;
                        // The backup is a TEMPORARY table, which exists only for this connection.
                        // It is dropped at the end either way.
                        command.CommandText = "CREATE TEMPORARY TABLE UserSettingsItem_backup(" +
                            "UserID TEXT, " +
                            "ProductID TEXT, " +
                            "SessionDataString TEXT, " +
                        "SavedDataString TEXT, " +
                        "UseUserSaved TEXT, ";
                        // Each optional column is added to the SQL only when it exists in the old
                        // table, so the SELECT never names a missing column.
                        command.CommandText += commonSessionColExists ? "CommonSessionData TEXT, " : "";
                        command.CommandText += "LastUpdated DATETIME";
                        command.CommandText += (colExists ? " ," + SettingsVersion_COLUMN + " TEXT" : "");
                        command.CommandText += " )";
                        command.ExecuteNonQuery();

                        // The selected column list is built with the same conditions as the backup
                        // definition, so the column counts of the two always line up for this
                        // INSERT ... SELECT.
                        command.CommandText = "INSERT INTO UserSettingsItem_backup SELECT UserID, ProductID TEXT, SessionDataString, " +
                            "SavedDataString, UseUserSaved, ";
                        command.CommandText += commonSessionColExists ? "CommonSessionData, " : "";
                        command.CommandText += LastUpdated_COLUMN;
                        command.CommandText += (colExists ? " ," + SettingsVersion_COLUMN : "");
                        command.CommandText += " FROM UserSettings;";
                        command.ExecuteNonQuery();

                        // Dropping the old table frees its name for the rebuilt table, which
                        // always gets the full current column set.
                        command.CommandText = "DROP TABLE UserSettings;";
                        command.ExecuteNonQuery();

                        // The new table always declares all eight columns, whatever the old table
                        // had.
                        command.CommandText = "CREATE TABLE UserSettings( UserID TEXT, ProductID TEXT, SessionDataString TEXT, SavedDataString TEXT, UseUserSaved TEXT, CommonSessionData TEXT, LastUpdated DATETIME, SettingsVersion TEXT" +
                                              "UNIQUE PRIMARY KEY  )";
                        command.ExecuteNonQuery();

                        // The target column list and the source SELECT list use the same two
                        // flags. Columns that are absent from the old table are simply not named
                        // and so stay NULL.
                        command.CommandText = "INSERT INTO UserSettings (UserID, ProductID, SessionDataString, SavedDataString, UseUserSaved, ";
                        command.CommandText += commonSessionColExists ? "CommonSessionData, " : "";
                        command.CommandText += LastUpdated_COLUMN;
                        command.CommandText += (colExists ? " ," + SettingsVersion_COLUMN : "");
                        command.CommandText += ")" +
                              "  SELECT UserID, ProductID, SessionDataString, SavedDataString, UseUserSaved, ";
                        command.CommandText += commonSessionColExists ? "CommonSessionData, " : "";
                        command.CommandText += LastUpdated_COLUMN;
                        command.CommandText += (colExists ? " ," + SettingsVersion_COLUMN : "");
                        command.CommandText += "  FROM UserSettingsItem_backup;";
                        command.ExecuteNonQuery();

                        command.CommandText = "DROP TABLE UserSettingsItem_backup;";
                        command.ExecuteNonQuery();

                    }
                    // Commit is reached only if every statement succeeded. A failure leaves the
                    // old table as it was, and the error is logged below.
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("execute UpdateUserSettingsTable () in UserSettingsDatabase.cs", ex);
            }
        }

        /// <summary>
        /// Set User Settings.
        /// </summary>
        public static void SetUserSettings(string userid, string sessiondatastring, string savedUploadJson, string useusersaved, string sessionComDataVar, string settingsVersion, DateTime? lastUpdated)
        {
            // All writes are serialized on the shared lock with the reads and with migration.
            lock (m_cacheLock)
            {
                try
                {
                    // Without an open connection the write is skipped silently. The caller gets no
                    // sign that nothing was stored.
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }

                    // The product ID comes from the global session information, not from a
                    // parameter. Each write is tagged with the currently active product.
                    string activeProductId = Globals.CASessionInformation.ProductId.ToString();
                    // REPLACE INTO is SQLite's INSERT OR REPLACE. It deletes a row that conflicts
                    // on a unique or primary key constraint and inserts the new one. Otherwise it
                    // just inserts, so whether a row is replaced or added depends on the table's
                    // constraints.
                    string tableCommand = "REPLACE INTO UserSettings (UserID, SessionDataString, ProductID,SavedDataString,UseUserSaved,CommonSessionData,LastUpdated,SettingsVersion) VALUES(@UserId, @SessionDataString, @ProductId, @SavedDataString, @UseUserSaved, @CommonSessionData, @LastUpdated, @SettingsVersion)";
                    // The timestamp is the caller's value when given, else the current UTC time.
                    // Both are formatted with the en-US culture, so the AM/PM marker and
                    // separators are fixed and the readers can parse the text back.
                    var currentTime = lastUpdated.HasValue ? lastUpdated.Value.ToString(m_dateTimeFormatString, new CultureInfo("en-US")) : DateTime.UtcNow.ToString(m_dateTimeFormatString, new CultureInfo("en-US"));
                    SQLiteCommand command = new SQLiteCommand(tableCommand, m_sqliteConnection);
                    // All values are bound as parameters, so JSON text containing quotes is stored
                    // unchanged.
                    command.Parameters.AddWithValue("@UserId", userid);
                    command.Parameters.AddWithValue("@SessionDataString", sessiondatastring);
                    command.Parameters.AddWithValue("@ProductId", activeProductId);
                    command.Parameters.AddWithValue("@SavedDataString", savedUploadJson);
                    command.Parameters.AddWithValue("@UseUserSaved", useusersaved);
                    command.Parameters.AddWithValue("@CommonSessionData", sessionComDataVar);
                    command.Parameters.AddWithValue("@LastUpdated", currentTime);
                    command.Parameters.AddWithValue("@SettingsVersion", settingsVersion);
                    // The affected-row count is not checked. An insert that changes nothing looks
                    // the same as success to the caller.
                    int checkExecution = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("UserSettings SetUserSettings", ex);
                }
            }

        }

        /// <summary>
        /// Check if table column exists.
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static bool ColumnExists(string tableName, string columnName, SQLiteConnection connection)
        {
            // This takes no lock. Its callers run inside a section that already holds m_cacheLock.
            try
            {
                SQLiteCommand cmd = new SQLiteCommand("PRAGMA table_info(\"" + tableName.Replace("\"", "\"\"") + "\")", connection);
                SQLiteDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    object Name = rdr.GetValue(1);

                    // string.Equals(object) is an ordinal, case-sensitive match against the column
                    // name as declared.
                    if (columnName.Equals(Name))
                    {
                        rdr.Close();
                        return true;
                    }
                }

                rdr.Close();
                return false;
            }
            catch (Exception)
            {
                // Any error, such as a missing table or a null connection, reports the column as
                // absent.
                return false;
            }
        }

        /// <summary>
        /// Get Session Data String
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static string GetUserSettings(string userid, out string setingsVersion, out DateTime? lastUpdated)
        {
            // The out values default to empty and null, so the callers get them even when nothing
            // is found or an error occurs.
            setingsVersion = string.Empty;
            lastUpdated = null;
            lock (m_cacheLock)
            {
                try
                {
                    // With no connection the method falls through to return "NA".
                    if (m_sqliteConnection != null)
                    {
                        SQLiteDataReader reader = null;
                        // An empty or null user ID reads every user's rows for the current
                        // settings version.
                        if (String.IsNullOrEmpty(userid))
                        {
                            string strGetUserSettings = "SELECT SessionDataString, SavedDataString, UseUserSaved, CommonSessionData, SettingsVersion, UPPER (LastUpdated) as LastUpdated FROM UserSettings WHERE (SettingsVersion = @CurentSettingsVersion)";
                            SQLiteCommand queryUserSettings = new SQLiteCommand(strGetUserSettings, m_sqliteConnection);
                            // This parameter is bound but not named in the SQL above; only the
                            // version parameter affects the query.
                            queryUserSettings.Parameters.AddWithValue("@UserId", "%" + userid + "%");
                            queryUserSettings.Parameters.AddWithValue("@CurentSettingsVersion", Globals.CASessionInformation.CurentSettingsVersion);
                            reader = queryUserSettings.ExecuteReader();
                        }
                        else
                        {
                            // LIKE with the ID wrapped in % matches any stored UserID that
                            // contains the given ID. Example: ID "abc" also matches "xabcx".
                            // SQLite's LIKE ignores case for ASCII letters by default.
                            string strGetUserSettings = "SELECT SessionDataString, SavedDataString, UseUserSaved, CommonSessionData, SettingsVersion, UPPER (LastUpdated) as LastUpdated FROM UserSettings WHERE (UserID LIKE @UserId and SettingsVersion = @CurentSettingsVersion)";
                            SQLiteCommand queryUserSettings = new SQLiteCommand(strGetUserSettings, m_sqliteConnection);
                            queryUserSettings.Parameters.AddWithValue("@UserId", "%" + userid + "%");
                            queryUserSettings.Parameters.AddWithValue("@CurentSettingsVersion", Globals.CASessionInformation.CurentSettingsVersion);
                            reader = queryUserSettings.ExecuteReader();
                            // When the user has no row for the current version, the method falls
                            // back to one row of any version.
                            if (!reader.HasRows)
                            {
                                // SettingsVersion is a TEXT column, so ORDER BY ... DESC compares
                                // text. For example "9" sorts after "10", and "9" would be the row
                                // chosen.
                                strGetUserSettings = "SELECT SessionDataString, SavedDataString, UseUserSaved, CommonSessionData, SettingsVersion, UPPER (LastUpdated) as LastUpdated FROM UserSettings WHERE UserID LIKE @UserId ORDER BY SettingsVersion Desc limit 1";
                                queryUserSettings = new SQLiteCommand(strGetUserSettings, m_sqliteConnection);
                                queryUserSettings.Parameters.AddWithValue("@UserId", "%" + userid + "%");
                                reader = queryUserSettings.ExecuteReader();
                            }
                        }
                        // Rows are read in turn until one qualifies for a return. The globals and
                        // out values below are overwritten for every row read, including rows that
                        // do not qualify.
                        while (reader.Read())
                        {
                            // These globals are updated before the row is checked, so a row that
                            // is skipped still leaves its values in the session information.
                            Globals.CASessionInformation.UseUserSaved = reader[UseUserSaved_COLUMN].ToString();
                            Globals.CASessionInformation.SavedUploadJson = reader[SavedDataString_COLUMN].ToString();
                            setingsVersion = reader[SettingsVersion_COLUMN].ToString();
                            // UPPER makes the AM/PM marker uppercase before parsing. Parsing uses
                            // the same en-US culture used for writing.
                            if (reader[LastUpdated_COLUMN] != null && !string.IsNullOrEmpty(reader[LastUpdated_COLUMN].ToString()))
                            {
                                // A value that does not parse throws, and the catch then makes the
                                // method return "NA" after globals were already changed.
                                lastUpdated = Convert.ToDateTime(reader[LastUpdated_COLUMN].ToString(), new CultureInfo("en-US"));
                            }
                            // ADO.NET returns DBNull for SQL NULL, and DBNull's ToString is empty,
                            // so the empty-string tests also skip NULL columns. Equals("Y") is
                            // true only when the column holds exactly the string "Y".
                            if (reader[UseUserSaved_COLUMN].Equals("Y") && !string.IsNullOrEmpty(reader[SavedDataString_COLUMN].ToString()))
                            {
                                // The saved JSON is deserialized only to pick the common data. The
                                // embedded sessionCommonData is preferred, and the
                                // CommonSessionData column is the fallback.
                                SessionDataUpload objSerllizedSavedDataString = Newtonsoft.Json.JsonConvert.DeserializeObject<SessionDataUpload>(reader[SavedDataString_COLUMN].ToString());
                                if (objSerllizedSavedDataString.sessionCommonData != null)
                                    Globals.CASessionInformation.SessionComData = objSerllizedSavedDataString.sessionCommonData;
                                else
                                    Globals.CASessionInformation.SessionComData = Newtonsoft.Json.JsonConvert.DeserializeObject<SessionCommonData>(reader[CommonSessionData_COLUMN].ToString());
                                // The return is the raw saved JSON text, not the deserialized
                                // object.
                                return reader[SavedDataString_COLUMN].ToString();
                            }
                            else if (reader[UseUserSaved_COLUMN].Equals("N") && !string.IsNullOrEmpty(reader[SessionDataString_COLUMN].ToString()))
                            {
                                SessionDataCombine objSerllizedReceivedDataString = Newtonsoft.Json.JsonConvert.DeserializeObject<SessionDataCombine>(reader[SessionDataString_COLUMN].ToString());
                                if (objSerllizedReceivedDataString.sessionCommonData != null)
                                    Globals.CASessionInformation.SessionComData = objSerllizedReceivedDataString.sessionCommonData;
                                else
                                    Globals.CASessionInformation.SessionComData = Newtonsoft.Json.JsonConvert.DeserializeObject<SessionCommonData>(reader[CommonSessionData_COLUMN].ToString());
                                // The first row that qualifies ends the loop. Later rows are never
                                // read.
                                return reader[SessionDataString_COLUMN].ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("UserSettings GetUserSettings", ex);
                }
                // "NA" is the result for no connection, no qualifying row or any exception.
                // Callers must test for it, because it is not valid JSON.
                return "NA";

            }
        }

        /// <summary>
        /// Get Session Data String
        /// </summary>
        /// <param name="userid"></param>
        public static void GetUserSettingsCommonitems(string userid)
        {
            // This loads only the common session data into the globals. The full settings strings
            // are not returned.
            lock (m_cacheLock)
            {
                // no need to load all other items now
                string settingsVersion = string.Empty;
                DateTime? lastUpdated = null;
                // An empty common data object is created first, so the default assignments below
                // never dereference null.
                if (Globals.CASessionInformation.SessionComData == null) Globals.CASessionInformation.SessionComData = new SessionCommonData();
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        // The query filters on the current settings version only. The userid
                        // parameter is not used in the SQL, so rows of all users can match.
                        string strGetUserSettings = "SELECT SavedDataString, UseUserSaved, SessionDataString, " +
                                                    "CommonSessionData, SettingsVersion, UPPER (LastUpdated) as LastUpdated FROM UserSettings" +
                                                    " WHERE (SettingsVersion= @CurentSettingsVersion) ";
                        // query version currently being updated
                        SQLiteCommand queryUserSettings = new SQLiteCommand(strGetUserSettings, m_sqliteConnection);
                        queryUserSettings.Parameters.AddWithValue("@CurentSettingsVersion", Globals.CASessionInformation.CurentSettingsVersion);
                        SQLiteDataReader reader = queryUserSettings.ExecuteReader();
                        // When no row has the current version, every row is read instead.
                        if (!reader.HasRows)
                        {

                            // take all versions from local db
                            strGetUserSettings = "SELECT SavedDataString, UseUserSaved, SessionDataString, " +
                                                 "CommonSessionData, SettingsVersion, UPPER (LastUpdated) as LastUpdated FROM UserSettings";

                            queryUserSettings = new SQLiteCommand(strGetUserSettings, m_sqliteConnection);
                            reader = queryUserSettings.ExecuteReader();

                        }
                        // Each row overwrites SessionComData, so the last row returned decides the
                        // result.
                        while (reader.Read())
                        {
                            // An empty or NULL CommonSessionData column resets the common data to
                            // fixed defaults, whatever the other columns hold.
                            if (String.IsNullOrEmpty(reader[CommonSessionData_COLUMN].ToString()))
                            {
                                Globals.CASessionInformation.SessionComData.LaunchCAOnStartup = true;
                                Globals.CASessionInformation.SessionComData.ShowOnboardingOnStartUp = false;
                                Globals.CASessionInformation.SessionComData.ShowWhatsNewOnStartUp = true;
                                Globals.CASessionInformation.SessionComData.UseClassicTabsUI = false;
                                Globals.CASessionInformation.SessionComData.UseModernUI = true;
                                Globals.CASessionInformation.SessionComData.UseCompactUI = false;
                                Globals.CASessionInformation.SessionComData.ShowLearnChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowYoutubeChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowCommunitiesChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowEventsChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowNewsChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowSharepointChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowYammerChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowQuickStartsChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowKnowledgeMapsChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowLearningPathsChannel = true;
                                // In both default sets the my-suggestions channel starts hidden
                                // while the other channels are shown.
                                Globals.CASessionInformation.SessionComData.ShowMySuggestionsChannel = false;
                                Globals.CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowFavoritesChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowRecommendedToOthersChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowContextualChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowProjectsChannel = true;
                                Globals.CASessionInformation.SessionComData.ShowAssetsChannel = true;
                            }
                            else
                            {
                                // With "Y", the saved JSON is deserialized without an emptiness
                                // check. Empty or malformed text throws and lands in the catch
                                // defaults.
                                if (reader[UseUserSaved_COLUMN].Equals("Y"))
                                {
                                    // The embedded common data is preferred, and the separate
                                    // CommonSessionData column, known to be non-empty in this
                                    // branch, is the fallback.
                                    SessionDataUpload objSerllizedSavedDataString = Newtonsoft.Json.JsonConvert.DeserializeObject<SessionDataUpload>(reader[SavedDataString_COLUMN].ToString());
                                    if (objSerllizedSavedDataString.sessionCommonData != null)
                                        Globals.CASessionInformation.SessionComData = objSerllizedSavedDataString.sessionCommonData;
                                    else
                                        Globals.CASessionInformation.SessionComData = Newtonsoft.Json.JsonConvert.DeserializeObject<SessionCommonData>(reader[CommonSessionData_COLUMN].ToString());
                                }
                                else if (reader[UseUserSaved_COLUMN].Equals("N") && !String.IsNullOrEmpty(reader[SessionDataString_COLUMN].ToString()))
                                {
                                    SessionDataCombine objSerllizedReceivedDataString = Newtonsoft.Json.JsonConvert.DeserializeObject<SessionDataCombine>(reader[SessionDataString_COLUMN].ToString());
                                    if (objSerllizedReceivedDataString.sessionCommonData != null)
                                        Globals.CASessionInformation.SessionComData = objSerllizedReceivedDataString.sessionCommonData;
                                    else
                                        Globals.CASessionInformation.SessionComData = Newtonsoft.Json.JsonConvert.DeserializeObject<SessionCommonData>(reader[CommonSessionData_COLUMN].ToString());
                                }
                            }
                            // These two locals are assigned from each row but never leave the
                            // method.
                            if (!String.IsNullOrEmpty(reader[SettingsVersion_COLUMN].ToString()))
                            {
                                settingsVersion = reader[SettingsVersion_COLUMN].ToString();
                            }
                            if (reader[LastUpdated_COLUMN] != null && !string.IsNullOrEmpty(reader[LastUpdated_COLUMN].ToString()))
                            {
                                // An unparseable timestamp throws here and falls into the catch,
                                // which overwrites the common data with defaults.
                                lastUpdated = Convert.ToDateTime(reader[LastUpdated_COLUMN].ToString(), new CultureInfo("en-US"));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("UserSettings GetUserSettingsCommonitems", ex);
                    // The error defaults match the empty-column defaults, but also switch auto
                    // refresh off and set the default refresh rate. They are applied to whatever
                    // SessionComData holds at this point.
                    Globals.CASessionInformation.SessionComData.LaunchCAOnStartup = true;
                    Globals.CASessionInformation.SessionComData.AutoRefresh = false;
                    Globals.CASessionInformation.SessionComData.AutoRefreshRate = Business.Globals.ConnectAdvisorSettings.DEFAULT_AUTOREFRESH_TIMEOUT_RATE;
                    Globals.CASessionInformation.SessionComData.ShowOnboardingOnStartUp = false;
                    Globals.CASessionInformation.SessionComData.ShowWhatsNewOnStartUp = true;
                    Globals.CASessionInformation.SessionComData.UseClassicTabsUI = false;
                    Globals.CASessionInformation.SessionComData.UseModernUI = true;
                    Globals.CASessionInformation.SessionComData.UseCompactUI = false;
                    Globals.CASessionInformation.SessionComData.ShowLearnChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowYoutubeChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowCommunitiesChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowEventsChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowNewsChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowSharepointChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowYammerChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowQuickStartsChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowKnowledgeMapsChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowLearningPathsChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowMySuggestionsChannel = false;
                    Globals.CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowFavoritesChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowRecommendedToOthersChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowContextualChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowProjectsChannel = true;
                    Globals.CASessionInformation.SessionComData.ShowAssetsChannel = true;
                }
            }
        }

        /// <summary>
        /// Updating Database to Cloud while application gets logged out.
        /// </summary>
        /// <param name="userid"></param>
        public static void UpdateAllUserSettingsToCloud(string userid)
        {
            // The lock is held for the whole loop, including every cloud post, so database access
            // from other threads waits until all posts finish.
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        // Rows are matched by substring LIKE on UserID, as in GetUserSettings, and
                        // are posted newest settings version first, by text order.
                        string strGetUserSettings = "SELECT SessionDataString, SavedDataString, UseUserSaved, CommonSessionData, SettingsVersion, UPPER (LastUpdated) as LastUpdated FROM UserSettings WHERE UserID LIKE @UserId ORDER BY SettingsVersion Desc ";
                        SQLiteCommand queryUserSettings = new SQLiteCommand(strGetUserSettings, m_sqliteConnection);
                        queryUserSettings.Parameters.AddWithValue("@UserId", "%" + userid + "%");
                        SQLiteDataReader reader = queryUserSettings.ExecuteReader();
                        // When the first read finds no rows, the same query is issued once more
                        // with the same parameter.
                        if (!reader.HasRows)
                        {
                            queryUserSettings = new SQLiteCommand(strGetUserSettings, m_sqliteConnection);
                            queryUserSettings.Parameters.AddWithValue("@UserId", "%" + userid + "%");
                            reader = queryUserSettings.ExecuteReader();
                        }
                        while (reader.Read())
                        {
                            // Each matching row is posted separately, one cloud call per stored
                            // settings version.
                            string settingsVersion = reader[SettingsVersion_COLUMN].ToString();
                            // Empty JSON columns become null objects rather than being
                            // deserialized.
                            var sessionDataCombineObj = !String.IsNullOrEmpty(reader[SessionDataString_COLUMN].ToString()) ?
                                                        Newtonsoft.Json.JsonConvert.DeserializeObject<SessionDataCombine>(reader[SessionDataString_COLUMN].ToString()) : null;
                            var sessionDataUploadObj = !String.IsNullOrEmpty(reader[SavedDataString_COLUMN].ToString()) ?
                                                        Newtonsoft.Json.JsonConvert.DeserializeObject<SessionDataUpload>(reader[SavedDataString_COLUMN].ToString()) : null;
                            // The common data sent comes from the object embedded in
                            // SessionDataString. The separate CommonSessionData column is not read
                            // here.
                            var sessionComData = !String.IsNullOrEmpty(reader[SessionDataString_COLUMN].ToString()) ?
                                                 Newtonsoft.Json.JsonConvert.DeserializeObject<SessionDataCombine>(reader[SessionDataString_COLUMN].ToString())
                                                 .sessionCommonData : null;
                            DateTime? lastUpdated = null;
                            if (reader[LastUpdated_COLUMN] != null && !string.IsNullOrEmpty(reader[LastUpdated_COLUMN].ToString()))
                            {
                                lastUpdated = Convert.ToDateTime(reader[LastUpdated_COLUMN].ToString(), new CultureInfo("en-US"));
                            }
                            // A missing or empty timestamp is replaced by the current UTC time. An
                            // exception from one row stops the loop, so the remaining rows are not
                            // posted.
                            UpdateCloudUserSettings(userid, sessionDataCombineObj, sessionDataUploadObj, reader[UseUserSaved_COLUMN].ToString(), sessionComData, lastUpdated != null ? lastUpdated.Value : DateTime.UtcNow, settingsVersion);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("UpdateAllUserSettingsToCloud", ex);
                }
            }

        }


        /// <summary>
        /// Create DatabaseVersion Table.
        /// </summary>
        private static void CreateDatabaseVersionTable()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Without a connection the table is not created, and SetDatabaseVersion, which
                    // follows in every caller, then fails and logs.
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }
                    // The version table holds an integer version and a free-text description,
                    // matching the two values SetDatabaseVersion inserts.
                    String tableCommand = "CREATE TABLE DatabaseVersion (" +
                        "VersionNumber INTEGER, " +
                        "Description TEXT )";

                    SQLiteCommand command = new SQLiteCommand(tableCommand, m_sqliteConnection);
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("create DatabaseVersion table", ex);
                }
            }
        }

        #region Update Cloud

        public static void UpdateLocalUserSettings()
        {
        }

        /// <summary>
        /// This builds one cloud settings record and posts it synchronously, timing the call. Every
        /// error is logged and swallowed, so a failed post leaves no trace for the caller.
        /// </summary>
        public static void UpdateCloudUserSettings(string userId, SessionDataCombine sessionDataCombineobj, SessionDataUpload sessionDataUploadObj, string useusersaved, SessionCommonData sessionComData, DateTime lastUpdated, string settingsVersion)
        {
            try
            {
                // The timestamps taken before and after the post measure only the service call's
                // duration, which is logged in milliseconds.
                DateTime dateTimeBeforeUpdateCloudUserSettings = DateTime.UtcNow;
                UserSettingsCloud userSettingsCloud = new UserSettingsCloud();
                userSettingsCloud.SettingType = SettingType.UserPreference.ToString();
                userSettingsCloud.UserId = userId;
                // The product ID is always the constant CA product ID, not the ProductID stored
                // with the local row.
                userSettingsCloud.ProductId = Constants.CAProductId;
                userSettingsCloud.SessionDataString = sessionDataCombineobj;
                userSettingsCloud.SavedDataString = sessionDataUploadObj;
                userSettingsCloud.UseUserSaved = useusersaved;
                // The common data embedded in the combined session object takes precedence. The
                // separately passed common data is used only when that object is null.
                userSettingsCloud.CommonSessionData = sessionDataCombineobj != null ? sessionDataCombineobj.sessionCommonData : sessionComData;
                userSettingsCloud.LastUpdated = lastUpdated;
                userSettingsCloud.SettingsVersion = settingsVersion;
                // The post runs on the calling thread. When called from
                // UpdateAllUserSettingsToCloud it runs while m_cacheLock is held.
                UserSettingsService.PostUserSettings(userSettingsCloud);
                DateTime dateTimeAfterUpdateCloudUserSettings = DateTime.UtcNow;
                TimeSpan diff = dateTimeAfterUpdateCloudUserSettings - dateTimeBeforeUpdateCloudUserSettings;
                double UpdateCloudUserSettingsCallExecutionTime = diff.TotalMilliseconds;
                // The log line carries only the elapsed time, not the user or version, so it
                // cannot link a slow call to a row.
                Logger.Info("UpdateCloudUserSettingsCallExecutionTime : " + UpdateCloudUserSettingsCallExecutionTime.ToString());
            }
            catch (Exception ex)
            {
                Logger.Error("UpdateCloudUserSettings ", ex);
            }
        }
        #endregion
    }
}
