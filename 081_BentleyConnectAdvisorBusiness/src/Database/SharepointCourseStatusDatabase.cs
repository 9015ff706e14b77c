/*
 * Keeps course-status rows in a local SQLite file, one row per course id with a last-updated time
 * and a "not viewed" or "viewed" status. Initialize builds the file path and calls StartupDb,
 * which opens or creates the file and makes sure the table exists, so it must run before any read
 * or write. Every class member shares one static connection, and any member that fails to open it
 * leaves it null. Each later call checks for null and does nothing, or returns an empty or false
 * result. Open, close, create, delete and read calls take m_cacheLock, while insert and update run
 * without it.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Bentley.Connect.Advisor.Entity;
using System.Data;
using System.IO;
using Common.Logging;
using Bentley.Connect.SmartAdvisor.UI.Properties;

namespace Bentley.Connect.Advisor.Business.Database
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
    public class SharepointCourseStatusDatabase
    {
        /// <summary>
        /// All failures in this class are written to this logger and swallowed, so callers see them
        /// only as null, false or empty results.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SharepointCourseStatusDatabase));
        private static string m_DbPath;
        /// <summary>
        /// The single connection shared by every member. A null value means no usable database; the
        /// public calls check it before doing any work.
        /// </summary>
        private static SQLiteConnection m_sqliteConnection;
        /// <summary>
        /// The same thread can take this lock again, so nested calls such as StartupDb into Clear
        /// into CreateAndOpenDb do not block themselves.
        /// </summary>
        private static object m_cacheLock = new object();
        private const string m_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";
        private const int m_currentDatabaseVersion = 1;

        static string SharepointCourseStatus_Table = "SharepointCourseStatus";
        private const string UniqueId_COLUMN = "UniqueId";
        private const string LastUpdated_COLUMN = "LastUpdated";
        private const string Status_COLUMN = "Status";

        public static bool Initialize()
        {
            try
            {
                // The service path and version are appended as plain text with no separator added,
                // so those constants must bring their own separators; only the file name goes
                // through Path.Combine.
                string dbPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                dbPath += Constants.AdvisoryServicePath + Constants.AdvisoryServiceVersion;
                string filePath = Path.Combine(dbPath, Constants.SharepointCourseStatusDb);
                if (Globals.CASessionInformation.IsDeveloperMode)
                {
                    Logger.Debug("SharepointCourseStatus Database file path = " + filePath);
                }
                m_DbPath = filePath;
                // Returns StartupDb's result; false here means only that an exception escaped
                // while building the path or starting up.
                return StartupDb();
            }
            catch (Exception ex)
            {
                Logger.Error("execute Initialize () in SharepointCourseStatusDatabase.cs", ex);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the database from nothing: close the connection, delete the file, then create a
        /// new empty file with the table. All stored course statuses are lost, and errors are
        /// logged without being rethrown.
        /// </summary>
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
                    Logger.Error("SharepointCourseStatusDatabase Clear", e);
                }
            }
        }

        private static bool StartupDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (File.Exists(m_DbPath))
                    {
                        // OpenDb catches its own errors and leaves the connection null on failure,
                        // so the null check below is how a failed open is detected.
                        OpenDb();
                        //if the database file, but not the database items are deleted. Re-open it.
                        if (m_sqliteConnection == null)
                        {
                            // Replaces a file that exists but cannot be opened with a new empty
                            // one, dropping whatever it held.
                            Clear();
                        }

                        // Covers a file that opens but lacks the table; the table is created
                        // empty.
                        if (!TableExists(SharepointCourseStatus_Table, m_sqliteConnection))
                        {
                            CreateTable(SharepointCourseStatus_Table);
                        }
                    }
                    else
                    {
                        CreateAndOpenDb();
                    }
                    // Returns true even when a helper failed, because each helper logs its own
                    // error and does not throw.
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase StartupDb", ex);
                    return false;
                }
            }
        }

        private static void DeleteDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Closes first so the open connection does not keep the file in use while it
                    // is deleted.
                    CloseDb();
                    if (File.Exists(m_DbPath))
                    {
                        File.Delete(m_DbPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase DeleteDb", ex);
                }
            }
        }

        private static void CreateAndOpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Creates the missing directory chain, such as on first run, before SQLite
                    // creates the file.
                    string directoryPath = Path.GetDirectoryName(m_DbPath);
                    if (!Directory.Exists(directoryPath))
                    {
                        Directory.CreateDirectory(directoryPath);
                    }
                    // Creates an empty file at the path. Callers reach this only when the file is
                    // absent or has just been deleted.
                    SQLiteConnection.CreateFile(m_DbPath);

                    OpenDb();
                    if (!TableExists(SharepointCourseStatus_Table, m_sqliteConnection))
                    {
                        CreateTable(SharepointCourseStatus_Table);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase CreateAndOpenDb", ex);
                    // Leaves the connection null so later calls treat the database as unavailable.
                    m_sqliteConnection = null;
                }
            }
        }

        private static void OpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Version=3 selects the SQLite 3 file format in this connection string.
                    string connString = string.Format("Data Source={0};Version=3;", m_DbPath);
                    m_sqliteConnection = new SQLiteConnection(connString);
                    m_sqliteConnection.Open();
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase OpenDb", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Reports whether a table with this exact name is listed in sqlite_master on the given
        /// connection. An exception, for example from a null connection, is logged and gives false.
        /// The startup paths then call CreateTable, which returns early when the connection is
        /// null.
        /// </summary>
        public static bool TableExists(string tableName, SQLiteConnection connection)
        {
            lock (m_cacheLock)
            {
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Connection = connection;
                        cmd.CommandText = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
                        cmd.Parameters.AddWithValue("@name", tableName);

                        using (SQLiteDataReader result = cmd.ExecuteReader())
                        {
                            // Any row found means the table exists; its columns are not read.
                            if (result.Read())
                                return true;
                            else
                                return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("CheckTableExits in OpenDb", ex);
                    return false;
                }
            }
        }

        private static void CloseDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    //Ensure that this object isn't already closed.
                    if (m_sqliteConnection != null)
                    {
                        m_sqliteConnection.Close();
                    }
                    // Nulled whether or not Close succeeds, so later calls never reuse a closed
                    // connection.
                    m_sqliteConnection = null;
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase CloseDb", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        private static void CreateTable(string tableName)
        {
            lock (m_cacheLock)
            {
                try
                {
                    // No connection means there is nowhere to create the table, so this returns
                    // quietly.
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }

                    // The table has no key and no unique constraint, so the same UniqueId can be
                    // inserted more than once. LastUpdated is declared DATETIME but stores
                    // whatever text the callers pass.
                    string cmd = "CREATE TABLE " + tableName +
                                 " (" +
                                UniqueId_COLUMN + " TEXT, " +
                                 LastUpdated_COLUMN + " DATETIME, " +
                                 Status_COLUMN + " TEXT " +
                                 " )";

                    SQLiteCommand command = new SQLiteCommand(cmd, m_sqliteConnection);
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase CreateTable", ex);
                }
            }
        }

        public static void AddNewCoursesToDatabase(Dictionary<string, string> newCourses)
        {
            if (m_sqliteConnection == null)
            {
                Logger.Warn("Cannot make AddNewCoursesToDatabase call. No SQLite Connection. Has Initialize() been called? This call could be old CA holdover");
                return;
            }
            try
            {
                // Each entry becomes one row: the key is the course id and the value is stored as
                // given in LastUpdated, with the status set to "not viewed". An empty dictionary
                // inserts nothing. No transaction is used, so an exception stops the loop and
                // keeps the rows already inserted.
                foreach (KeyValuePair<string, string> item in newCourses)
                {
                    string txtQuery = "INSERT INTO " + SharepointCourseStatus_Table + " (" +
                                                    UniqueId_COLUMN + ", " +
                                                    LastUpdated_COLUMN + ", " +
                                                    Status_COLUMN + ") VALUES " +
                                                    "(@UniqueId, @LastUpdated, @Status)";

                    SQLiteCommand enterValue = new SQLiteCommand(txtQuery, m_sqliteConnection);

                    enterValue.Parameters.AddWithValue("@UniqueId", item.Key);
                    enterValue.Parameters.AddWithValue("@LastUpdated", item.Value);
                    enterValue.Parameters.AddWithValue("@Status", "not viewed");
                    var results = enterValue.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in AddNewCoursesToDatabase", ex);
            }
        }

        /// <summary>
        /// Returns every row in table order, or an empty list when there is no connection.
        /// </summary>
        public static List<SharepointItem> GetCoursesStatus()
        {
            lock (m_cacheLock)
            {
                List<SharepointItem> sharepointItemList = new List<SharepointItem>();
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        string txtQuery = "SELECT " + UniqueId_COLUMN + "," + LastUpdated_COLUMN + ", " + Status_COLUMN +
                                            " FROM " + SharepointCourseStatus_Table + ";";

                        SQLiteCommand selectQuery = new SQLiteCommand(txtQuery, m_sqliteConnection);

                        SQLiteDataReader results = selectQuery.ExecuteReader();
                        while (results.Read())
                        {
                            SharepointItem tempSharepointItem = new SharepointItem();
                            tempSharepointItem.UniqueId = results[UniqueId_COLUMN].ToString();
                            // Parses the stored text with the current culture. If one row fails to
                            // parse, the catch below ends the loop, and only the rows read before
                            // it are returned.
                            tempSharepointItem.Date = DateTime.Parse(results[LastUpdated_COLUMN].ToString());
                            tempSharepointItem.StatusForRecommend = results[Status_COLUMN].ToString();
                            sharepointItemList.Add(tempSharepointItem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase GetPluginConfigurations", ex);
                }
                return sharepointItemList;

            }
        }

        public static bool UpdateCourseStatus(string uniqueId, DateTime lastUpdated)
        {
            bool result_flag = false;
            try
            {
                if (m_sqliteConnection != null)
                {
                    // Marks every row with this id as viewed and overwrites its time. An id that
                    // matches no row changes nothing and gives false.
                    string txtQuery = "UPDATE " + SharepointCourseStatus_Table + " SET Status='viewed', LastUpdated=@LastUpdated WHERE UniqueId=@UniqueId;";

                    SQLiteCommand updateStatus = new SQLiteCommand(txtQuery, m_sqliteConnection);
                    // Stored as text with a 24-hour clock and milliseconds, which GetCoursesStatus
                    // reads back through DateTime.Parse.
                    updateStatus.Parameters.AddWithValue("@LastUpdated", lastUpdated.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                    updateStatus.Parameters.AddWithValue("@UniqueId", uniqueId);
                    var results = updateStatus.ExecuteNonQuery();
                    // Any number of matching rows above zero counts as success, including
                    // duplicates of the same id.
                    if(results > 0)
                        result_flag = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("updateCourseStatus", ex);
            }
            return result_flag;
        }
    }
}
