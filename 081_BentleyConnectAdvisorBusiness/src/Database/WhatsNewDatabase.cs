/*
 * Keeps a local SQLite file that records, per user, product and release label, the last what's-new
 * tag seen, alongside a small table holding the schema version. Initialize builds the file path
 * and calls StartupDb, which either opens an existing file and adds any missing tables or creates
 * a new file with both tables; Clear deletes the file and rebuilds it the same way. All state is
 * static: one path and one connection shared by every method and guarded by a single lock object,
 * which nested helpers take again because C# monitors are reentrant. SetWhatsNewTag and
 * GetWhatsNewTagItem need Initialize first and return -1 or null while no connection is open.
 * GetWhatsNewTagByProductId never touches the file and instead fills session data from a service
 * call.
 */
using Common.Logging;
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Bentley.Connect.Advisor.Business.Database
{
    /// <summary>
    /// Class to store, delete and fetch tags values for WhatsNews notification.
    /// </summary>
    public class WhatsNewDatabase
    {
        //Logger
        private static ILog Logger = LogManager.GetLogger(typeof(WhatsNewDatabase));

        /// <summary>
        /// Temp variable to hold sqlite db path.
        /// </summary>
        private static string s_whatsNewDbPath;

        /// <summary>
        /// Temp variable to hold sqlite db connection.
        /// </summary>
        private static SQLiteConnection s_sqliteConnection;

        /// <summary>
        /// To lock the db during it is being accessed.
        /// </summary>
        private static object s_dbLock = new object();

        /// <summary>
        ///  DateTime format used to store in DB
        /// </summary>
        private const string c_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";

        /// <summary>
        /// 1 - Initial Version
        /// </summary>
        private const int c_currentWhatsNewDatabaseVersion = 1;
        #region Database Table Names
        /// <summary>
        /// The SQL strings further down spell these table and column names out directly, so a
        /// rename here must be repeated in those strings to take effect.
        /// </summary>
        private const string WhatsNewTags_TABLE = "WhatsNewTags";
        private class WhatsNewTags_COLUMNS
        {
            public const string TagId = "TagId";
            public const string UserId= "UserID";
            public const string ProductId = "ProductID";
            public const string Generation = "Generation";
            public const string ReleaseLabel = "ReleaseLabel";
            public const string ProductVersion = "ProductVersion";
            public const string LastUsedTag = "LastUsedTag";
            public const string SchemaVersion = "SchemaVersion";
        }

        /// <summary>
        /// SetDatabaseVersion inserts values by position, so the version number must stay the first
        /// column and the description the second.
        /// </summary>
        private const string DatabaseVersion_TABLE = "DatabaseVersion";
        private class DatabaseVersion_COLUMNS
        {
            public const string DatabaseVersion = "VersionNumber";
            public const string Description = "Description";
        }
        
        #endregion

        /// <summary>
        /// Initialize the db connection.
        /// </summary>
        /// <returns>boolean</returns>
        public static bool Initialize()
        {
            // The two constants are appended with plain string concatenation, so any path
            // separator between them must come from the constants themselves; only the final file
            // name goes through Path.Combine.
            try
            {
                // Local database generation                
                String strPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                strPath += SmartAdvisor.UI.Properties.Constants.AdvisoryServicePath;
                strPath += SmartAdvisor.UI.Properties.Constants.AdvisoryServiceVersion;

                String dbPath = System.IO.Path.Combine(strPath, SmartAdvisor.UI.Properties.Constants.WhatsNewDBPath);
                // Developer mode only adds a debug log of the resolved path; it does not change
                // where the file goes.
                if (Entity.Globals.CASessionInformation.IsDeveloperMode)
                {
                    Logger.Debug("Whats New Database file path = " + dbPath);
                }

                // Every helper reads this static path, so it must be set before StartupDb or any
                // later Clear call.
                s_whatsNewDbPath = dbPath;
                // A true result does not guarantee an open connection, since the helpers StartupDb
                // calls log their own failures and leave s_sqliteConnection null.
                return StartupDb();
            }
            catch (Exception e)
            {
                Logger.Error("Exception in Initialize method of WhatsNewDatabase.", e);
                return false;
            }
        }

        /// <summary>
        /// Deletes db file and creates new
        /// </summary>
        public static void Clear()
        {
            // The lock is held across the whole close, delete and recreate sequence, so other
            // callers never observe the gap where the file is gone or the connection is null.
            lock (s_dbLock)
            {
                try
                {
                    // The connection is closed before the delete so the file is not held open when
                    // it is removed.
                    CloseDb();
                    DeleteDb();
                    // Rebuilds an empty file with both tables and the version row, leaving the
                    // shared connection open on it.
                    CreateAndOpenDb();
                }
                catch (Exception e)
                {
                    Logger.Error("Exception in Clear method of WhatsNewDatabase.", e);
                }
            }
        }
        
        /// <summary>
        /// Opens existing db if exists, else creates and opens new.
        /// </summary>
        /// <returns>Boolean</returns>
        private static bool StartupDb()
        {
            lock (s_dbLock)
            {
                try
                {
                    // An existing file is kept and only repaired by adding tables it lacks; stored
                    // tag rows survive a restart.
                    if (File.Exists(s_whatsNewDbPath))
                    {
                        OpenDb();
                        // OpenDb sets the connection to null when opening fails; Clear then
                        // deletes and recreates the file, which also reopens the connection before
                        // the table checks below run.
                        if (s_sqliteConnection == null)
                        {
                            Clear();
                        }

                        // The version row is inserted only together with a newly created table, so
                        // reopening an existing file never adds a second version row.
                        if (!TableExists(DatabaseVersion_TABLE, s_sqliteConnection))
                        {
                            CreateDatabaseVersionTable();
                            SetDatabaseVersion();
                        }
                        if (!TableExists(WhatsNewTags_TABLE, s_sqliteConnection))
                        {
                            CreateWhatsNewTable();
                        }
                        
                     }
                     else
                     {
                        // With no file yet, the directory, file and both tables are all created
                        // here.
                        CreateAndOpenDb();
                     }

                    return true;
                }
                catch (Exception e)
                {
                    Logger.Error("Exception in StartupDb method of WhatsNewDatabase.", e);
                    return false;
                }
            }
        }

        /// <summary>
        /// Deletes db file if exists.
        /// </summary>
        private static void DeleteDb()
        {
            lock (s_dbLock)
            {
                try
                {
                    // Closing first lets the delete succeed while the shared connection still
                    // points at this file; afterwards the connection is null until something
                    // reopens it.
                    CloseDb();
                    if (File.Exists(s_whatsNewDbPath))
                    {
                        File.Delete(s_whatsNewDbPath);
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Exception in DeleteDb method of WhatsNewDatabase.", e);
                }
            }
         }

        /// <summary>
        /// Creates db file with required tables
        /// </summary>
        private static void CreateAndOpenDb()
        {
            lock (s_dbLock)
            {
                try
                {
                    // Missing parent folders are created so that CreateFile does not fail on a
                    // first run.
                    String dir = Path.GetDirectoryName(s_whatsNewDbPath);

                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }

                    // Writes an empty database file at the path before connecting, so the table
                    // checks below normally find nothing and create both tables.
                    SQLiteConnection.CreateFile(s_whatsNewDbPath);
                    OpenDb();

                    if (!TableExists(DatabaseVersion_TABLE, s_sqliteConnection))
                    {
                        CreateDatabaseVersionTable();
                        SetDatabaseVersion();
                    }
                    if (!TableExists(WhatsNewTags_TABLE, s_sqliteConnection))
                    {
                        CreateWhatsNewTable();
                    }
                 }
                catch (Exception e)
                {
                    Logger.Error("Exception in CreateAndOpenDb method of WhatsNewDatabase.", e);
                    // Any failure leaves the connection null, which makes later reads return null
                    // and writes return -1 instead of throwing.
                    s_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Inserts the DB version
        /// </summary>
        public static void SetDatabaseVersion()
        {
            // Takes no lock of its own; both callers already hold s_dbLock. With a null connection
            // the resulting exception is caught and logged.
            try
            {
                using (SQLiteCommand command = s_sqliteConnection.CreateCommand())
                {
                    // Produces one row (1, 'Initial Version'); the table has no key, so each extra
                    // call adds another row.
                    command.CommandText = "INSERT INTO " + DatabaseVersion_TABLE + " VALUES (" + c_currentWhatsNewDatabaseVersion.ToString() + " , 'Initial Version');";

                    command.ExecuteNonQuery();
                }
             }
            catch (Exception e)
            {
                Logger.Error("Exception in SetDatabaseVersion method of WhatsNewDatabase.", e);
            }
        }

        /// <summary>
        /// Opens sqlite db connection.
        /// </summary>
        private static void OpenDb()
        {
            lock (s_dbLock)
            {
                try
                {
                    // Version=3 in the connection string selects the SQLite 3 file format; the
                    // path is inserted as is.
                    String command = string.Format("Data Source={0};Version=3;", s_whatsNewDbPath);
                    s_sqliteConnection = new SQLiteConnection(command);
                    s_sqliteConnection.Open();
                }
                catch (Exception e)
                {
                    Logger.Error("Exception in OpenDb method of WhatsNewDatabase.", e);
                    s_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Check if the table exists in db.
        /// </summary>
        /// <param name="tableName">Table Name</param>
        /// <param name="connection">DB Connection Object</param>
        /// <returns>Boolean</returns>
        private static bool TableExists(String tableName, SQLiteConnection connection)
        {
            lock (s_dbLock)
            {
                try
                {
                    using (SQLiteCommand command = new SQLiteCommand())
                    {
                        command.CommandType = CommandType.Text;
                        command.Connection = connection;
                        // The table name is passed as a parameter, and any returned row from
                        // sqlite_master means the table exists.
                        command.CommandText = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
                        command.Parameters.AddWithValue("@name", tableName);
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            if (reader.Read())
                                return true;
                            else
                                return false;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Exception in TableExists method of WhatsNewDatabase.", e);
                    // An error counts as absent, so callers will go on to try creating the table.
                    return false;
                }
            }
        }

        /// <summary>
        /// Closes the db.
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
                    // Nulling the field even after Close lets every other method treat the
                    // database as closed through the same null check.
                    s_sqliteConnection = null;
                }
                catch (Exception e)
                {
                    Logger.Error("Exception in CloseDb method of WhatsNewDatabase.", e);
                    s_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Creates the Whats New table.
        /// </summary>
        private static void CreateWhatsNewTable()
        {
            lock (s_dbLock)
            {
                try
                {
                    // Without a connection the table is simply not created and nothing is logged.
                    if (s_sqliteConnection == null)
                    {
                        return;
                    }

                    // TagId is an AUTOINCREMENT primary key, so new ids keep rising and are not
                    // reused. SetWhatsNewTag never writes Generation or ProductVersion, so those
                    // columns stay NULL in rows it stores.
                    string createTableQuery = "CREATE TABLE " + WhatsNewTags_TABLE + " (TagId INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT UNIQUE, UserID TEXT, ProductID TEXT, Generation TEXT, ReleaseLabel TEXT, ProductVersion TEXT, LastUsedTag TEXT, SchemaVersion TEXT )";
                    SQLiteCommand cmd = new SQLiteCommand(createTableQuery, s_sqliteConnection);
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Logger.Error("Exception in CreateWhatsNewTable method of WhatsNewDatabase.", e);
                }
            }
        }

        /// <summary>
        /// Creates the Database Version table.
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

                    // The version table has no key or constraints, so nothing stops duplicate
                    // version rows.
                    string createTableQuery = "CREATE TABLE " + DatabaseVersion_TABLE + " (VersionNumber INTEGER, Description TEXT  )";
                    SQLiteCommand cmd = new SQLiteCommand(createTableQuery, s_sqliteConnection);
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Logger.Error("Exception in CreateDatabaseVersionTable method of WhatsNewDatabase.", e);
                }
            }
        }
        
        /// <summary>
        /// Stores the WhatsNewTag details into DB against the UserId, ProductId and ReleaseLabel
        /// </summary>
        /// <param name="whatsNewTagItem">WhatsNewTagItem</param>
        /// <returns>If all the queries run successfully, returns the inserted tagId else returns -1</returns>
        public static int SetWhatsNewTag(Entity.WhatsNewTagItem whatsNewTagItem)
        {
            // -1 is the failure value returned when there is no connection, the statement reports
            // -1 rows, or any step throws.
            int insertedTagId = -1;
            lock (s_dbLock)
            {
                try
                {
                    if (s_sqliteConnection == null)
                    {
                        return insertedTagId;
                    }

                    // With TagId 0 the id column is left out and SQLite assigns a new id, so a new
                    // row is added each time; no uniqueness exists on user, product and label, so
                    // a matching older row is not replaced. With a nonzero TagId, say 7, the
                    // statement becomes REPLACE INTO WhatsNewTags (TagId, UserID, ...) VALUES("7"
                    // ,@UserId, ...), overwriting row 7 or creating it.
                    String query = "REPLACE INTO " + WhatsNewTags_TABLE
                      + " ("+((whatsNewTagItem.TagId == 0)? "" : "TagId, ")+"UserID, ProductID, ReleaseLabel, LastUsedTag,SchemaVersion)"
                      + " VALUES(" + ((whatsNewTagItem.TagId == 0) ? "" : ("\"" + Escape(whatsNewTagItem.TagId.ToString()) + "\" ,")) + "@UserId, @ProductId, @ReleaseLabel, @LastUsedTag, @SchemaVersion)";

                    SQLiteCommand cmd = new SQLiteCommand(query, s_sqliteConnection);
                    cmd.Parameters.AddWithValue("@UserId", whatsNewTagItem.UserId);
                    cmd.Parameters.AddWithValue("@ProductId", whatsNewTagItem.ProductId);
                    cmd.Parameters.AddWithValue("@ReleaseLabel", whatsNewTagItem.ReleaseLabel);
                    cmd.Parameters.AddWithValue("@LastUsedTag", whatsNewTagItem.LastUsedTag);
                    // The stored schema version is always the current constant, written as the
                    // text "1".
                    cmd.Parameters.AddWithValue("@SchemaVersion", c_currentWhatsNewDatabaseVersion.ToString());
                    int numberOfRowsAffcted = cmd.ExecuteNonQuery();
                    // ExecuteNonQuery returns the affected row count; only a result of -1 skips
                    // the id lookup.
                    if (numberOfRowsAffcted != -1)
                    {
                        // last_insert_rowid is per connection and covers rows written by REPLACE,
                        // so it returns this row's id: 7 in the example above, or for TagId 0 the
                        // next id after the highest ever assigned, such as 5 after 4.
                        query = "SELECT last_insert_rowid()";
                        SQLiteCommand cmd1 = new SQLiteCommand(query, s_sqliteConnection);
                        insertedTagId = Convert.ToInt32(cmd1.ExecuteScalar());
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Exception in SetWhatsNewTag method of WhatsNewDatabase.", e);
                }
            }
            return insertedTagId;
        }

        /// <summary>
        /// Gets the WhatsNewTagItem details from DB based on the UserId, ProductId and ReleaseLabel
        /// </summary>
        /// <param name="userid">User Id</param>
        /// <param name="productId">ProductId</param>
        /// <param name="releaseLabel">Release Label</param>
        /// <returns>WhatsNewTagItem. If nothing found then returns NULL</returns>
        public static Entity.WhatsNewTagItem GetWhatsNewTagItem(string userid, string productId, string releaseLabel)
        {
            lock (s_dbLock)
            {
                try
                {
                    if (s_sqliteConnection != null)
                    {
                        // The placeholder is spelled @ReleaseLable and must match the parameter
                        // name added below exactly, or the binding fails.
                        String query = "SELECT * FROM [" + WhatsNewTags_TABLE + "] WHERE UserID = @UserId AND ProductID = @ProductId AND ReleaseLabel= @ReleaseLable ;";

                        SQLiteCommand command = new SQLiteCommand(query, s_sqliteConnection);
                        command.Parameters.AddWithValue("@UserId", userid);
                        command.Parameters.AddWithValue("@ProductId", productId);
                        command.Parameters.AddWithValue("@ReleaseLable", releaseLabel);
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            // The loop returns on the first row, so when several rows share the
                            // same user, product and label only one comes back, with no ORDER BY
                            // deciding which.
                            while (reader.Read())
                            {
                                Entity.WhatsNewTagItem visitedTag = new Entity.WhatsNewTagItem();
                                // A NULL column comes back as DBNull.Value rather than null, so
                                // these checks pass and ToString yields an empty string; TagId is
                                // NOT NULL, so the integer conversion does not meet DBNull.
                                if (reader["TagId"] != null)
                                    visitedTag.TagId = Convert.ToInt32(reader["TagId"]);
                                if (reader["UserID"] != null)
                                    visitedTag.UserId = reader["UserID"].ToString();
                                if (reader["ProductID"] != null)
                                    visitedTag.ProductId = reader["ProductID"].ToString();
                                if (reader["ReleaseLabel"] != null)
                                    visitedTag.ReleaseLabel = reader["ReleaseLabel"].ToString();
                                if (reader["LastUsedTag"] != null)
                                    visitedTag.LastUsedTag = reader["LastUsedTag"].ToString();
                                if (reader["SchemaVersion"] != null)
                                    visitedTag.SchemaVersion = reader["SchemaVersion"].ToString();

                                return visitedTag;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("Exception in GetWhatsNewTagItem method of WhatsNewDatabase.", e);
                }
            }
            // Reached when the connection is null, no row matches, or the query throws.
            return null;
        }

        /// <summary>
        /// Escapes the param
        /// </summary>
        /// <param name="argument">Argument</param>
        /// <returns>string</returns>
        private static string Escape(string argument)
        {
            // Null or empty input gives an empty string; otherwise each single quote is doubled,
            // the SQL way of writing a quote inside a quoted literal.
            if (String.IsNullOrEmpty(argument))
                return String.Empty;
            else
                return argument.Replace("'", "''");
        }
        /// <summary>
        /// GetWhatsNewTagByProductId
        /// </summary>
        /// <param name="ProductID">Product Id</param>
        public static void GetWhatsNewTagByProductId(int ProductID)
        {
            //get WhatsNewTags for the ProductId when not yet in Session
            if (String.IsNullOrEmpty(Entity.Globals.CASessionInformation.WhatsNewTags))
            {
                // The service is queried only while the session has no tag list, so a fetched list
                // is kept for the rest of the session; this method has no try block, so exceptions
                // from the call reach the caller.
                string strWhatsNewTagList = Advisor.Business.Services.SELRABEXImplementation.GetWhatsNewTagList(ProductID);
                //Set the whatsNew notification for the given product
                if (!String.IsNullOrEmpty(strWhatsNewTagList))
                {
                    // Both session values are set together, and an empty service result leaves
                    // IsWhatsNewEnabled unchanged.
                    Entity.Globals.CASessionInformation.WhatsNewTags = strWhatsNewTagList;
                    Entity.Globals.CASessionInformation.IsWhatsNewEnabled = true;
                }
            }
        }
    }
}
