/*
 * Keeps each user's favorite items in a local SQLite file under the local application data folder,
 * through static methods that share one connection field and one lock object. Initialize must run
 * first: it builds the file path and calls StartupDb, which opens an existing file or creates a
 * new one. When the version table is missing, startup creates it, records version 1, and then
 * either creates the favorite table or rebuilds an existing one around a (UserID, ItemID) key.
 * Inserts, removals and reads run on the shared connection and return early or empty when it is
 * null. Errors are logged, not thrown. Clear closes, deletes and recreates the file.
 */
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// This class encapsulate all the interactions with the Database used to store the user's favorite items.
    /// </summary>
    public class MyFavoriteDatabase
    {
        /// <summary>
        /// Monitor locks are reentrant, so StartupDb can call Clear and CreateAndOpenDb while
        /// holding this lock, and those methods lock again on the same thread without blocking.
        /// </summary>
        private static object m_cacheLock = new object();

        private const string m_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";
        /// <summary>
        /// Written into DatabaseVersion by SetDatabaseVersion. Startup only checks whether that
        /// table exists and never reads this number back.
        /// </summary>
        private const int m_currentFavoriteDatabaseVersion = 1;

        private const string m_tableFavoriteItem = "FavoriteItem";
        private const string m_columnItemType = "ItemType";
        private const string m_columnItemId = "ItemID";
        private const string m_columnUserId = "UserID";
        private const string m_columnProductId = "ProductID";
        private const string m_columnItemJsonString = "ItemJsonString";

        /// <summary>
        /// Created as a TEMPORARY table, so it belongs to the current connection only and is
        /// dropped again before the migration commits.
        /// </summary>
        private const string m_tableFavoriteBackup = "FavoriteItem_backup"; // Temporary table used to backup FavoriteItem for schema upgrade
        private const string m_tableDatabaseVersion = "DatabaseVersion";// Table which stores the version number of the Database
        private const string m_columnDatabaseVersion = "VersionNumber";
        private const string m_columnDescription = "Description";

        /// <summary>
        /// Set by Initialize. Every other method depends on it, so Initialize must be called before
        /// any of them.
        /// </summary>
        private static string m_myFavoriteDbPath;
        /// <summary>
        /// The one connection used by all methods. Null means opening failed or the database was
        /// closed, and insert, remove and read then do nothing.
        /// </summary>
        private static SQLiteConnection m_sqliteConnection;

        public static bool Initialize()
        {
            try
            {
                // The path is built by plain string concatenation rather than Path.Combine, so the
                // two constants must carry their own directory separators.
                string assetServicePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                assetServicePath += Constants.AdvisoryServicePath;
                assetServicePath += Constants.AdvisoryServiceVersion;

                string favoriteDBPath = Path.Combine(assetServicePath, Constants.FavoriteDBPath);
                if (SmartAdvisorInformation.IsDeveloperMode)
                {
                    CALogger.Instance.Debug("Favorite Database file path = " + favoriteDBPath);
                }
                m_myFavoriteDbPath = favoriteDBPath;

                // Returns StartupDb's result. That result is true even when the connection ended
                // up null, because the helpers catch their own errors.
                return StartupDb();
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("execute Initialize () in MyFavoritesDatabase.cs", ex);
                return false;
            }
        }

        public static void Clear()
        {
            lock (m_cacheLock)
            {
                try
                {
                    CloseDb();
                    DeleteDb();
                    CreateAndOpenDb();
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("MyFavoriteDB Clear", e);
                }
            }
        }

        /// <summary>
        /// Returns false only if an exception escapes to this catch. OpenDb, Clear and the table
        /// helpers all log and swallow their own failures, so true does not prove the connection is
        /// open.
        /// </summary>
        private static bool StartupDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (File.Exists(m_myFavoriteDbPath))
                    {
                        OpenDb();

                        // The existing file could not be opened, so Clear deletes it and creates
                        // an empty one. Any favorites stored in the unreadable file are lost.
                        if (m_sqliteConnection == null)
                        {
                            Clear();
                        }

                        // A file without the version table predates versioning. This branch adds
                        // the table, writes version 1, and then creates FavoriteItem or migrates
                        // the old one to the composite key. A file that already has the version
                        // table skips the whole branch, whatever version it records.
                        if (!TableExists(m_tableDatabaseVersion, m_sqliteConnection))
                        {
                            CreateDatabaseVersionTable();
                            SetDatabaseVersion();

                            if (!TableExists(m_tableFavoriteItem, m_sqliteConnection))
                            {
                                CreateFavoritesTable();
                            }
                            else
                            {
                                UpdateFavoriteTable();
                            }
                        }
                    }
                    else
                    {
                        // There is no file yet, so a new one is created with both tables.
                        CreateAndOpenDb();
                    }
                    return true;
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("FavoriteItemDatabase StartupDb", e);
                    return false;
                }
            }
        }

        /// <summary>
        /// The connection is closed first so that this process no longer holds the file open when
        /// it is deleted.
        /// </summary>
        private static void DeleteDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    CloseDb();
                    if (File.Exists(m_myFavoriteDbPath))
                    {
                        File.Delete(m_myFavoriteDbPath);
                    }
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("FavoriteDatabase DeleteDb", e);
                }
            }
        }

        private static void CreateAndOpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // CreateFile needs the target folder to exist, so the folder is created on
                    // first use.
                    string dbFilePath = Path.GetDirectoryName(m_myFavoriteDbPath);
                    if (!Directory.Exists(dbFilePath))
                    {
                        Directory.CreateDirectory(dbFilePath);
                    }
                    // In a newly created file neither table exists, so the checks below lead to
                    // creating both tables rather than migrating.
                    SQLiteConnection.CreateFile(m_myFavoriteDbPath);
                    OpenDb();

                    if (!TableExists(m_tableDatabaseVersion, m_sqliteConnection))
                    {
                        CreateDatabaseVersionTable();
                        SetDatabaseVersion();

                        if (!TableExists(m_tableFavoriteItem, m_sqliteConnection))
                        {
                            CreateFavoritesTable();
                        }
                        else
                        {
                            UpdateFavoriteTable();
                        }
                    }
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("FavoriteDatabase CreateAndOpenDb", e);
                    // A failure leaves the connection null, so later inserts and removals do
                    // nothing and reads return empty lists.
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// SQLite cannot change a table's primary key in place. This method copies every row into a
        /// temporary table, drops FavoriteItem, recreates it keyed on (UserID, ItemID), copies the
        /// rows back and drops the copy. If any step throws, the transaction is disposed without
        /// Commit, the changes roll back and the error is logged. For example, two old rows with
        /// UserID "u" and ItemID "7" make the restore INSERT break the new key, and the old table
        /// stays as it was.
        /// </summary>
        private static void UpdateFavoriteTable()
        {
            try
            {
                using (SQLiteTransaction sqlTransaction = m_sqliteConnection.BeginTransaction())
                {
                    using (SQLiteCommand command = m_sqliteConnection.CreateCommand())
                    {
                        // Binding the command to the transaction makes all six statements below
                        // commit or roll back together.
                        command.Transaction = sqlTransaction;

                        //Backup FavoriteItem table
                        command.CommandText = "CREATE TEMPORARY TABLE " + m_tableFavoriteBackup + "(ItemType TEXT, ItemID TEXT, UserID TEXT, ProductID INTEGER, ItemJsonString TEXT);";
                        command.ExecuteNonQuery();

                        command.CommandText = "INSERT INTO " + m_tableFavoriteBackup + " SELECT ItemType, ItemID, UserID, ProductID, ItemJsonString FROM FavoriteItem;";
                        command.ExecuteNonQuery();

                        //Drop the old table with primary key of ItemID
                        command.CommandText = "DROP TABLE FavoriteItem;";
                        command.ExecuteNonQuery();

                        //Create the new table with ItemID, UserID as composite primary key
                        command.CommandText = "CREATE TABLE FavoriteItem( ItemType TEXT, ItemID TEXT, UserID TEXT, ProductID INTEGER, ItemJsonString TEXT, Primary Key (UserID, ItemID) );";
                        command.ExecuteNonQuery();

                        //Restore backup into FavoriteItem
                        command.CommandText = "INSERT INTO FavoriteItem SELECT ItemType, ItemID, UserID, ProductID, ItemJsonString  FROM FavoriteItem_backup;";
                        command.ExecuteNonQuery();

                        command.CommandText = "DROP TABLE " + m_tableFavoriteBackup + ";";
                        command.ExecuteNonQuery();
                    }
                    // This line is reached only if every statement above succeeded.
                    sqlTransaction.Commit();
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("execute UpdateFavoriteTable () in MyFavoritesDatabase.cs", ex);
            }
        }

        /// <summary>
        /// Moves all rows stored under the email ID to the GUID. If the GUID already owns a row
        /// with the same ItemID, the UPDATE violates the (UserID, ItemID) key, SQLite aborts the
        /// whole statement, and the error is only logged. This method takes no lock and does not
        /// check for a null connection; a null connection throws inside the try and is logged.
        /// </summary>
        public static void ReplaceUserEmailIdWithUserGuid(string userEmailId, string userGuid)
        {
            try
            {
                using (SQLiteCommand command = m_sqliteConnection.CreateCommand())
                {
                    command.CommandText = "UPDATE " + m_tableFavoriteItem + " SET " + m_columnUserId + " = @userGuid WHERE " + m_columnUserId + " = @userEmailId";
                    command.Parameters.AddWithValue("@userGuid", userGuid);
                    command.Parameters.AddWithValue("@userEmailId", userEmailId);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("execute ReplaceUserEmailIdWithUserGuid () in MyFavoritesDatabase.cs", ex);
            }
        }

        /// <summary>
        /// Appends one row holding the version number and its description on each call. It does not
        /// look for existing rows, and startup calls it only right after creating the table.
        /// </summary>
        public static void SetDatabaseVersion()
        {
            try
            {
                using (SQLiteCommand command = m_sqliteConnection.CreateCommand())
                {
                    command.CommandText = "INSERT INTO " + m_tableDatabaseVersion + " VALUES (" + m_currentFavoriteDatabaseVersion + " , 'Added UserId column in primary key (UserId and ItemId)');";
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("execute SetDatabaseVersion () in MyFavoritesDatabase.cs", ex);
            }
        }

        /// <summary>
        /// Builds a new connection object on each call and assigns it to the shared field. On
        /// failure the field is set to null, which is how StartupDb and the data methods detect
        /// that opening failed.
        /// </summary>
        private static void OpenDb()
        {
            string connectionString;

            lock (m_cacheLock)
            {
                try
                {
                    connectionString = string.Format("Data Source={0};Version=3;", m_myFavoriteDbPath);
                    m_sqliteConnection = new SQLiteConnection(connectionString);
                    m_sqliteConnection.Open();
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("FavoriteDatabase OpenDb", e);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Returns true when sqlite_master holds at least one table row with this name. Any error,
        /// such as a null connection, is logged and reported as false, so startup then tries to
        /// create the table.
        /// </summary>
        public static bool TableExists(string tableName, SQLiteConnection connection)
        {
            lock (m_cacheLock)
            {
                try
                {
                    // The connection is set explicitly because the caller passes it in, and it
                    // need not be the shared field.
                    using (SQLiteCommand command = new SQLiteCommand())
                    {
                        command.CommandType = CommandType.Text;
                        command.Connection = connection;
                        command.CommandText = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
                        command.Parameters.AddWithValue("@name", tableName);
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            return reader.Read();
                        }
                    }
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("CheckTableExits in OpenDb", e);
                    return false;
                }
            }
        }

        /// <summary>
        /// The field is set to null even when Close throws, so after this call the class always
        /// treats the database as closed.
        /// </summary>
        private static void CloseDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        m_sqliteConnection.Close();
                    }
                    m_sqliteConnection = null;
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("FavoriteDatabase CloseDb", e);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// This is a plain INSERT, so adding an item that the same user already has (same UserID
        /// and ItemID) breaks the primary key. The error is logged and the existing row is kept.
        /// </summary>
        public static void InsertIntoFavorite(string itemType, string itemID, string userID, int productID, string itemJsonString)
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        CALogger.Instance.Debug("Writing item to Favorite Database");
                        CALogger.Instance.Debug("ProductId = " + productID.ToString());
                        CALogger.Instance.Debug("ItemType = " + itemType);
                        CALogger.Instance.Debug("ItemID = " + itemID);
                        CALogger.Instance.Debug("userID = " + userID);
                        CALogger.Instance.Debug("ItemJsonString = " + itemJsonString);
                    }
                    // The check comes after the developer-mode logging, so those debug lines
                    // appear even when nothing is written.
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }
                    // Item values are passed as parameters. Only the table and column names, taken
                    // from the constants, are concatenated into the SQL.
                    string sqlquery = "INSERT INTO " + m_tableFavoriteItem +
                        "(" + m_columnItemType + "," + m_columnItemId + "," + m_columnUserId + "," + m_columnProductId + "," + m_columnItemJsonString + ")" + " " +
                        "VALUES(@itemType,@itemID,@userID,@productID,@itemJsonString);";

                    CALogger.Instance.Info("query:" + sqlquery);
                    SQLiteCommand command = new SQLiteCommand(sqlquery, m_sqliteConnection);
                    command.Parameters.AddWithValue("@itemType", itemType);
                    command.Parameters.AddWithValue("@itemID", itemID);
                    command.Parameters.AddWithValue("@userID", userID);
                    command.Parameters.AddWithValue("@productID", productID);
                    command.Parameters.AddWithValue("@itemJsonString", itemJsonString);
                    command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("FavoriteDatabase WriteToFavorite", e);
                }
            }
        }

        /// <summary>
        /// Rows are matched on item type, item id and user. productID is only logged and is not
        /// part of the WHERE clause. Removing an item that is not stored deletes zero rows and
        /// raises no error.
        /// </summary>
        public static void RemoveFavoriteItem(string itemType, string itemID, string userID, string productID)
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }

                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        CALogger.Instance.Debug("Removing item from Favorite Database");
                        CALogger.Instance.Debug("ProductId = " + productID.ToString());
                        CALogger.Instance.Debug("ItemType = " + itemType);
                        CALogger.Instance.Debug("ItemID = " + itemID);
                        CALogger.Instance.Debug("userID = " + userID);
                    }
                    string sqlquery = "DELETE FROM " + m_tableFavoriteItem + " WHERE " + m_columnItemType + " = @itemType AND " + m_columnItemId + " = @itemID AND " + m_columnUserId + " = @userID;";
                    CALogger.Instance.Info("query:" + sqlquery);

                    SQLiteCommand command = new SQLiteCommand(sqlquery, m_sqliteConnection);
                    command.Parameters.AddWithValue("@itemType", itemType);
                    command.Parameters.AddWithValue("@itemID", itemID);
                    command.Parameters.AddWithValue("@userID", userID);
                    command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("FavoriteDatabase RemoveFavoriteItem", e);
                }
            }
        }
        /// <summary>
        /// Returns rows stored under either the user ID or the email ID, so rows not yet converted
        /// by ReplaceUserEmailIdWithUserGuid are still found. productID is not used in the query.
        /// The list is empty when the connection is null, and rows read before an error are still
        /// returned.
        /// </summary>
        public static List<string> GetFavoriteItems(string userID, string userEmailId, string productID)
        {
            lock (m_cacheLock)
            {
                List<string> items = new List<string>();
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        string sqlquery = "SELECT * FROM " + m_tableFavoriteItem +
                            " WHERE " + m_columnUserId + " = @userID OR " + m_columnUserId + " = @userEmailId;";

                        SQLiteCommand command = new SQLiteCommand(sqlquery, m_sqliteConnection);
                        command.Parameters.AddWithValue("@userID", userID);
                        command.Parameters.AddWithValue("@userEmailId", userEmailId);
                        SQLiteDataReader reader = command.ExecuteReader();

                        // Each row becomes "type|json". For example, type "A" with JSON {"x":1}
                        // gives A|{"x":1}. The JSON may itself contain '|', so only the first '|'
                        // separates the two parts.
                        while (reader.Read())
                        {
                            // Format is "itemType|jsonItem".
                            items.Add(string.Format("{0}|{1}", reader[m_columnItemType].ToString(), reader[m_columnItemJsonString].ToString()));
                        }
                    }

                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        CALogger.Instance.Debug("User Favorites");
                        CALogger.Instance.Debug(String.Join(", ", items));
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("GetFavoriteItems Get Favorite items from Database", ex);
                }
                return items;
            }
        }

        /// <summary>
        /// With (UserID, ItemID) as the key, one item can be a favorite of many users but only once
        /// per user. ItemType is not part of the key, so two items of different types that share an
        /// ItemID collide for the same user.
        /// </summary>
        private static void CreateFavoritesTable()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }
                    string sqlquery = "CREATE TABLE " + m_tableFavoriteItem + " (" +
                        m_columnItemType + " TEXT, " +
                        m_columnItemId + " TEXT, " +
                        m_columnUserId + " TEXT, " +
                        m_columnProductId + " INTEGER, "
                        + m_columnItemJsonString + " Text, "
                        + "PRIMARY KEY (" + m_columnUserId + "," + m_columnItemId + ") )";
                    SQLiteCommand command = new SQLiteCommand(sqlquery, m_sqliteConnection);
                    command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("create FavoriteItem table", e);
                }
            }
        }

        /// <summary>
        /// Two columns with no key: the version number and a free-text description of what that
        /// version changed.
        /// </summary>
        private static void CreateDatabaseVersionTable()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }

                    string sqlquery = "CREATE TABLE " + m_tableDatabaseVersion + " (" +
                        m_columnDatabaseVersion + " INTEGER, " +
                        m_columnDescription + " TEXT " + ")";
                    SQLiteCommand command = new SQLiteCommand(sqlquery, m_sqliteConnection);
                    command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    CALogger.Instance.Error("create DatabaseVersion table", e);
                }
            }
        }
    }
}
