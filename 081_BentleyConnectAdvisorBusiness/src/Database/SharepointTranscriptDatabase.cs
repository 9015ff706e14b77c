/*
 * Keeps each user's progress on training items in a local SQLite table, keyed by user and course
 * id, and merges it with records held by a remote service reached through CASuggestionsService.
 * Initialize builds the file path and calls StartupDb, which opens or creates the file and the
 * Transcript table. One static connection is shared by every method and guarded by m_cacheLock,
 * and each public read or write entry point also takes a lock of its own. Initialize must run
 * first, because until then the path and connection are null and local queries return null or an
 * empty list. Writes go to the local table and then to the service; reads prefer service data and
 * fall back to local rows.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;

namespace Bentley.Connect.Advisor.Business.Database
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
    /// <summary>
    /// The transcript database keeps the user's progress on the library's training items.
    /// </summary>
    public class SharepointTranscriptDatabase
    {
        #region Private Fields
        /// <summary>
        /// Every caught exception in this class is logged here and swallowed, so callers only ever
        /// see a false, null or empty result.
        /// </summary>
        private static ILog Logger = LogManager.GetLogger(typeof(SharepointTranscriptDatabase));
        /// <summary>
        /// Full path of the database file, set only by Initialize; every open and create step reads
        /// it.
        /// </summary>
        private static string m_SharepointTranscriptDbPath;
        /// <summary>
        /// The single connection shared by all methods; null means it is not open or the last open
        /// failed, and readers check for null before querying.
        /// </summary>
        private static SQLiteConnection m_sqliteConnection;
        /// <summary>
        /// Guards the connection and every direct table access; helpers take it again while a
        /// caller already holds it, which works because C# locks are reentrant on the same thread.
        /// </summary>
        private static object m_cacheLock = new object();
        /// <summary>
        /// Each of these three locks serialises only one public method (the single-record read, the
        /// update, and the module list respectively), while shared connection access still goes
        /// through m_cacheLock.
        /// </summary>
        private static object m_cacheLock1 = new object();
        private static object m_cacheLock2 = new object();
        private static object m_cacheLock3 = new object();
        /// <summary>
        /// Holds the result of the last Initialize call.
        /// </summary>
        private static bool m_isInitialized = false;
        #endregion

        #region Private Constants
        /// <summary>
        /// Table and column names are concatenated into the SQL text, while row values are always
        /// passed as command parameters.
        /// </summary>
        private const string SharepointTranscript_TABLE = "Transcript";
        private const string UserId_COLUMN = "UserId";
        private const string CourseId_COLUMN = "CourseId";
        private const string Title_COLUMN = "Title";
        private const string ParentLink_COLUMN = "ParentLink";
        private const string MediaType_COLUMN = "MediaType";
        private const string LibraryName_COLUMN = "LibraryName";
        private const string DomainName_COLUMN = "DomainName";
        private const string Status_COLUMN = "Status";
        private const string Duration_COLUMN = "Duration";
        private const string LastTimeSpent_COLUMN = "LastTimeSpent";
        private const string StartedOnDate_COLUMN = "StartedOnDate";
        private const string CompletedOnDate_COLUMN = "CompletedOnDate";
        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public static bool Initialize()
        {
            var dbDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Plain string concatenation adds no separators, so these constants must carry their
            // own; only the file name is joined with Path.Combine.
            dbDirectory += Constants.AdvisoryServicePath;
            dbDirectory += Constants.AdvisoryServiceVersion;
            var sharepointTranscriptDbPath = Path.Combine(dbDirectory, Constants.SharepointTranscriptDbPath);

            // Stored before StartupDb runs, because every helper reads the path from this static
            // field, not from an argument.
            m_SharepointTranscriptDbPath = sharepointTranscriptDbPath;

            // This is false only when StartupDb itself catches an exception; a failed open inside
            // OpenDb is logged there and leaves the connection null, and startup still reports
            // true.
            m_isInitialized = StartupDb();
            return m_isInitialized;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public static void Clear()
        {
            // Only the connection is reset: CreateAndOpenDb creates the file only when it is
            // missing and the table only when it is absent, so existing rows survive.
            lock (m_cacheLock)
            {
                try
                {
                    CloseDb();
                    CreateAndOpenDb();
                }
                catch (Exception ex)
                {
                    Logger.Error("SharepointTranscriptDatabase Clear", ex);
                }
            }
        }

        /// <summary>
        /// Existing file: open it, retry through Clear if the open failed, and add the table if
        /// missing. Missing file: create the directory, file and table in one pass.
        /// </summary>
        private static bool StartupDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (File.Exists(m_SharepointTranscriptDbPath))
                    {
                        OpenDb();
                        if (m_sqliteConnection == null)
                        {
                            // Clear takes m_cacheLock again on this thread, which the reentrant
                            // lock allows.
                            Clear();
                        }
                        // If the connection is still null, TableExists catches the failure and
                        // returns false, and CreateTable then returns at its null check.
                        if (!TableExists(SharepointTranscript_TABLE, m_sqliteConnection))
                        {
                            CreateTable();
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
                    Logger.Error("SharepointTranscriptDatabase StartupDb", ex);
                    return false;
                }
            }
        }

        private static void CreateAndOpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // The parent directory is created first so that CreateFile can write an empty
                    // database file into it.
                    if (!File.Exists(m_SharepointTranscriptDbPath))
                    {
                        var parentDirectory = Path.GetDirectoryName(m_SharepointTranscriptDbPath);
                        if (!Directory.Exists(parentDirectory))
                        {
                            Directory.CreateDirectory(parentDirectory);
                        }

                        SQLiteConnection.CreateFile(m_SharepointTranscriptDbPath);
                    }

                    // An existing connection that is already Open is reused, and a new one is made
                    // only when it is missing or in any other state.
                    if (m_sqliteConnection == null || m_sqliteConnection.State != System.Data.ConnectionState.Open) OpenDb();
                    if (!TableExists(SharepointTranscript_TABLE, m_sqliteConnection))
                    {
                        CreateTable();
                    }
                }
                catch (Exception ex)
                {
                        Logger.Error("SharepointTranscriptDatabase CreateAndOpenDb", ex);
                    // On any failure the field is set to null, so later readers skip their queries
                    // instead of using a half-set-up connection.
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
                    // Version=3 selects the SQLite 3 file format; the path is inserted unquoted
                    // into the connection string.
                    string connectionString = string.Format("Data Source={0};Version=3;", m_SharepointTranscriptDbPath);
                    m_sqliteConnection = new SQLiteConnection(connectionString);
                    m_sqliteConnection.Open();
                }
                catch (Exception ex)
                {
                        Logger.Error("SharepointTranscriptDatabase OpenDb", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Looks for a row of type 'table' with the given name in sqlite_master and returns true if
        /// one exists. Any error, including a null or unopened connection, is logged and gives
        /// false.
        /// </summary>
        public static bool TableExists(string tableName, SQLiteConnection connection)
        {
            lock (m_cacheLock)
            {
                try
                {
                    using (var cmd = new SQLiteCommand())
                    {
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Connection = connection;
                        cmd.CommandText = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
                        cmd.Parameters.AddWithValue("@name", tableName);

                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                                return true;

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
                    if (m_sqliteConnection != null)
                    {
                        m_sqliteConnection.Close();
                    }
                    // The field is cleared in both the normal and the failing path, so after this
                    // call the connection always counts as closed.
                    m_sqliteConnection = null;
                }
                catch (Exception ex)
                {
                        Logger.Error("SharepointTranscriptDatabase CloseDb", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// The composite primary key on UserId and CourseId allows one row per user and item, so a
        /// second insert for the same pair fails; that is why the update method looks for an
        /// existing row first.
        /// </summary>
        private static void CreateTable()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Does nothing when no connection is open, so a failed open never reaches
                    // ExecuteNonQuery.
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }
                    // Dates are declared DATETIME but written by this class as "yyyy-MM-dd
                    // HH:mm:ss.fff" text, and the two time columns hold seconds as floating-point
                    // values.
                    string createTable = "CREATE TABLE " + SharepointTranscript_TABLE +
                        " (" + UserId_COLUMN + " TEXT" +
                        ", " + CourseId_COLUMN + " TEXT" +
                        ", " + Title_COLUMN + " TEXT" +
                        ", " + ParentLink_COLUMN + " TEXT" +
                        ", " + MediaType_COLUMN + " TEXT" +
                        ", " + LibraryName_COLUMN + " TEXT" +
                        ", " + DomainName_COLUMN + " TEXT" +
                        ", " + Status_COLUMN + " TEXT" +
                        ", " + Duration_COLUMN + " FLOAT" +
                        ", " + LastTimeSpent_COLUMN + " FLOAT" +
                        ", " + StartedOnDate_COLUMN + " DATETIME" +
                        ", " + CompletedOnDate_COLUMN + " DATETIME" +
                        ",  PRIMARY KEY([" + UserId_COLUMN +
                        "], [" + CourseId_COLUMN + "]))";
                    SQLiteCommand objSQLiteCommand = new SQLiteCommand(createTable, m_sqliteConnection);
                    objSQLiteCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                        Logger.Error("SearchDatabase CreateTable", ex);
                }
            }
        }

        /// <summary>
        /// Gets the SharepointTranscript record.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <param name="UniqueCourseId">The course id.</param>
        /// <returns>SharepointTranscript record.</returns>
        public static SharepointUserTranscript GetSharepointTranscriptRecord(string userId, string UniqueCourseId)
        {
            lock (m_cacheLock1)
            {
                SharepointUserTranscript sharepointTranscriptRecord = null;
                try
                {
                    // Only the course id is sent to the service, and userId is used only for the
                    // local fallback.
                    SharepointUserTranscript sharepointTranscriptRecordFromService =
                        CASuggestionsService.GetSharepointUserTranscriptRecord(UniqueCourseId);
                    // Service data wins only when it shows time spent. For example, a service
                    // record with LastTimeSpent 0 is replaced by the local row. If the service
                    // call throws, the catch returns null without trying the local table.
                    if (sharepointTranscriptRecordFromService != null && sharepointTranscriptRecordFromService.LastTimeSpent > 0)
                    {
                        sharepointTranscriptRecord = sharepointTranscriptRecordFromService;
                    }
                    else
                    {
                        sharepointTranscriptRecord = GetSharepointTranscriptRecordFromLocalDb(userId, UniqueCourseId);
                    }
                }
                catch (Exception ex)
                {
                        Logger.Error("SharepointTranscriptDatabase GetSharepointTranscriptRecord", ex);
                }
                return sharepointTranscriptRecord;
            }
        }

         /// <summary>
        /// Gets the SharepointTranscript record from local DB.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <param name="UniqueCourseId">The course id.</param>
        /// <returns>SharepointTranscript record.</returns>
        public static SharepointUserTranscript GetSharepointTranscriptRecordFromLocalDb(string userId, string UniqueCourseId)
        {
            // Returns null when the connection is null, no row matches, or the query fails before
            // a row is read.
            lock (m_cacheLock)
            {
                SharepointUserTranscript sharepointTranscriptRecord = null;
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        string query =
                            "SELECT " + UserId_COLUMN + ", " + CourseId_COLUMN + ", " + Title_COLUMN + ", " +
                            MediaType_COLUMN + ", " + ParentLink_COLUMN + ", " + LibraryName_COLUMN + ", " +
                            DomainName_COLUMN + ", " + Status_COLUMN + ", " + Duration_COLUMN + ", " +
                            LastTimeSpent_COLUMN + ", " + StartedOnDate_COLUMN + ", " + CompletedOnDate_COLUMN +
                            " FROM " + SharepointTranscript_TABLE + " WHERE " + UserId_COLUMN + "= @UserId AND " +
                            CourseId_COLUMN + "= @UniqueCourseId ;";

                        SQLiteCommand objSQLiteCommand = new SQLiteCommand(query, m_sqliteConnection);
                        objSQLiteCommand.Parameters.AddWithValue("@UserId", userId);
                        objSQLiteCommand.Parameters.AddWithValue("@UniqueCourseId", UniqueCourseId);
                        SQLiteDataReader sqliteReader = objSQLiteCommand.ExecuteReader();

                        if (sqliteReader.HasRows)
                        {
                            // The primary key allows at most one matching row, but the loop would
                            // keep the last row if there were more.
                            while (sqliteReader.Read())
                            {
                                sharepointTranscriptRecord = new SharepointUserTranscript();
                                // If a parse below throws, the exception is logged and the record
                                // built so far is returned, with the fields after the failing one
                                // left unset.
                                sharepointTranscriptRecord.CourseId = sqliteReader[CourseId_COLUMN].ToString();
                                sharepointTranscriptRecord.Title = sqliteReader[Title_COLUMN].ToString();
                                sharepointTranscriptRecord.MediaType = sqliteReader[MediaType_COLUMN].ToString();
                                sharepointTranscriptRecord.ParentLink = sqliteReader[ParentLink_COLUMN].ToString();
                                sharepointTranscriptRecord.LibraryName =
                                    sqliteReader[LibraryName_COLUMN].ToString();
                                sharepointTranscriptRecord.DomainName = sqliteReader[DomainName_COLUMN].ToString();
                                sharepointTranscriptRecord.Status = sqliteReader[Status_COLUMN].ToString();
                                sharepointTranscriptRecord.Duration = Double.Parse(sqliteReader[Duration_COLUMN].ToString());
                                sharepointTranscriptRecord.LastTimeSpent = Double.Parse(sqliteReader[LastTimeSpent_COLUMN].ToString());
                                sharepointTranscriptRecord.StartedOnDate = DateTime.Parse(sqliteReader[StartedOnDate_COLUMN].ToString());
                                // A row inserted before completion holds the placeholder
                                // "0001-01-01 00:00:00.000", which parses to DateTime.MinValue.
                                sharepointTranscriptRecord.CompletedOnDate = DateTime.Parse(sqliteReader[CompletedOnDate_COLUMN].ToString());
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                        Logger.Error("SharepointTranscriptDatabase GetSharepointTranscriptRecordFromLocalDb", ex);
                }
                return sharepointTranscriptRecord;
            }
        }

        /// <summary>
        /// Inserts the values into the SharepointTranscript table.
        /// </summary>
        /// <param name="userId">User Id.</param>
        /// <param name="currentItem">The current sharepoint item.</param>
        /// <param name="currentTime">The current time spent.</param>
        /// <param name="duration">The duration of item.</param>
        /// <param name="domainName">The domain name.</param>
        /// <returns>Whether the update was success.</returns>
        public static bool UpdateSharepointUserTranscript(string userId, SharepointItem currentItem, double currentTime,
            double duration, string domainName)
        {
            // Runs two independent phases, local table then service, and returns true if either
            // one reports success. The status starts as "Inprogress" and is only changed to
            // "Completed" when the time spent equals the duration.
            lock (m_cacheLock2)
            {
                bool success = false;
                int result = 0;
                string status = "Inprogress";
                try
                {
                    // Without braces this lock covers only the following if statement, so the
                    // service phase below runs outside m_cacheLock.
                    lock (m_cacheLock)
                    if (m_sqliteConnection != null)
                    {
                        // This lookup decides between UPDATE of an existing row and INSERT of a
                        // new one; it re-enters m_cacheLock on the same thread.
                        SharepointUserTranscript sharepointTranscriptRecordFromLocalDb = GetSharepointTranscriptRecordFromLocalDb(userId, currentItem.UniqueId);
                        if (sharepointTranscriptRecordFromLocalDb != null)
                        {
                            // Update values
                            string query = string.Empty;
                            // The command is created before the query text is chosen, so that each
                            // branch can add its parameters; the real text is assigned once the
                            // branch is known.
                            SQLiteCommand objSQLiteCommand = new SQLiteCommand(query, m_sqliteConnection);
                            // A completed item stays completed: only LastTimeSpent changes, and
                            // the status and completion date are kept. For example, replaying a
                            // finished 120-second item up to 30 seconds leaves it Completed.
                            if (sharepointTranscriptRecordFromLocalDb.Status == "Completed")
                            {
                                query = "UPDATE " + SharepointTranscript_TABLE + " SET " + LastTimeSpent_COLUMN + "= @CurrentTime " + " WHERE " + UserId_COLUMN + "= @UserId AND " + CourseId_COLUMN + "= @UniqueId;";
                            }
                            else if (currentTime == duration)
                            {
                                status = "Completed";
                                DateTime completedOn = DateTime.Now;
                                // This fixed, sortable format is the same one used on insert, so
                                // DateTime.Parse on read sees one layout.
                                string completedOndate = completedOn.ToString("yyyy-MM-dd HH:mm:ss.fff");
                                query = "UPDATE " + SharepointTranscript_TABLE + " SET " + LastTimeSpent_COLUMN + "= @CurrentTime, " + Status_COLUMN + "= @StatusToUpdate, " + CompletedOnDate_COLUMN + "= @CompletedOnDate" + " WHERE " + UserId_COLUMN + "= @UserId AND " + CourseId_COLUMN + "= @UniqueId;";
                                objSQLiteCommand.Parameters.AddWithValue("@StatusToUpdate", status);
                                objSQLiteCommand.Parameters.AddWithValue("@CompletedOnDate", completedOndate);
                            }
                            else
                            {
                                // Any row that is not completed is written back as "Inprogress",
                                // and its completion date is left unchanged.
                                query = "UPDATE " + SharepointTranscript_TABLE + " SET " + LastTimeSpent_COLUMN + "= @CurrentTime, " + Status_COLUMN + "= @StatusToUpdate" + " WHERE " + UserId_COLUMN + "= @UserId AND " + CourseId_COLUMN + "= @UniqueId;";
                                objSQLiteCommand.Parameters.AddWithValue("@StatusToUpdate", status);
                            }
                            objSQLiteCommand.CommandText = query;
                            objSQLiteCommand.Parameters.AddWithValue("@UserId", userId);
                            objSQLiteCommand.Parameters.AddWithValue("@UniqueId", currentItem.UniqueId);
                            objSQLiteCommand.Parameters.AddWithValue("@CurrentTime", currentTime);

                            // ExecuteNonQuery returns the number of rows changed; a matched key
                            // gives 1.
                            result = objSQLiteCommand.ExecuteNonQuery();
                        }
                        else
                        {
                            // Insert values
                            DateTime startedOn = DateTime.Now;
                            string startedOnDate = startedOn.ToString("yyyy-MM-dd HH:mm:ss.fff");
                            // Placeholder for "not completed yet", which is read back as
                            // DateTime.MinValue.
                            string completedOnDate = "0001-01-01 00:00:00.000";
                            // When an item is finished on its very first record, the start is
                            // back-dated by the duration. For example, a duration of 300 finished
                            // at 10:05:00 stores a start of 10:00:00.
                            if (currentTime == duration)
                            {
                                status = "Completed";
                                DateTime completedOn = DateTime.Now;
                                completedOnDate = completedOn.ToString("yyyy-MM-dd HH:mm:ss.fff");

                                startedOn = DateTime.Now;
                                startedOn = startedOn.AddSeconds(-duration);
                                startedOnDate = startedOn.ToString("yyyy-MM-dd HH:mm:ss.fff");
                            }
                            string query = "INSERT INTO " + SharepointTranscript_TABLE +
                                            " (" + UserId_COLUMN + ", " + CourseId_COLUMN + ", " + Title_COLUMN + ", " +
                                            MediaType_COLUMN + ", " + ParentLink_COLUMN + ", " + LibraryName_COLUMN + ", " +
                                            DomainName_COLUMN + ", " + Status_COLUMN + ", " + Duration_COLUMN + ", " +
                                            LastTimeSpent_COLUMN + ", " + StartedOnDate_COLUMN + ", " + CompletedOnDate_COLUMN + ")" +
                                            @" VALUES (@userid, @courseId, @title, @mediatype, @parentlink, @libraryname, @domainname, @status, @duration, @lasttimespent, @startedOnDate, @completedOnDate)";
                            SQLiteCommand objSQLiteCommand = new SQLiteCommand(query, m_sqliteConnection);
                            objSQLiteCommand.Parameters.AddWithValue("@userid", userId);
                            objSQLiteCommand.Parameters.AddWithValue("@courseId", currentItem.UniqueId);
                            objSQLiteCommand.Parameters.AddWithValue("@title", currentItem.Title);
                            // A null FileType throws here; the catch logs it, the local phase
                            // reports nothing, and the service phase still runs.
                            objSQLiteCommand.Parameters.AddWithValue("@mediatype", currentItem.FileType.ToLower());
                            objSQLiteCommand.Parameters.AddWithValue("@parentlink", currentItem.ParentLink);
                            objSQLiteCommand.Parameters.AddWithValue("@libraryname", currentItem.LibraryName);
                            objSQLiteCommand.Parameters.AddWithValue("@domainname", domainName);
                            objSQLiteCommand.Parameters.AddWithValue("@status", status);
                            objSQLiteCommand.Parameters.AddWithValue("@duration", duration);
                            objSQLiteCommand.Parameters.AddWithValue("@lasttimespent", currentTime);
                            objSQLiteCommand.Parameters.AddWithValue("@startedOnDate", startedOnDate);
                            objSQLiteCommand.Parameters.AddWithValue("@completedOnDate", completedOnDate);

                            result = objSQLiteCommand.ExecuteNonQuery();
                        }
                        // Any positive row count marks success; a failed insert on a duplicate key
                        // throws instead and leaves success false.
                        if (result > 0)
                            success = true;
                    }
                }
                catch (Exception ex)
                {
                        Logger.Error("SharepointTranscriptDatabase UpdateSharepointUserTranscript (in local DB)", ex);
                }
        
                try
                {
                    string serviceResult = string.Empty;
                    // The local row written above is usually the fallback here. A service record
                    // with no time spent is replaced by that local row, so the status and start
                    // date sent on come from local data.
                    SharepointUserTranscript sharepointTranscriptRecord = GetSharepointTranscriptRecord(userId, currentItem.UniqueId);
                    if (sharepointTranscriptRecord != null)
                    {
                        // Update values
                        if (sharepointTranscriptRecord.Status == "Completed")
                        {
                            // An already completed item passes its stored status and both stored
                            // dates, so its completion time is not moved.
                            serviceResult =
                                CASuggestionsService.UpdateSharepointUserTranscriptRecord(currentItem, currentTime, duration, sharepointTranscriptRecord.Status, sharepointTranscriptRecord.StartedOnDate, sharepointTranscriptRecord.CompletedOnDate, domainName);
                        }
                        else if (currentTime == duration)
                        {
                            // The item completes now: the stored start date is kept, and the
                            // completion time is the current instant.
                            status = "Completed";
                            DateTime completedOn = DateTime.Now;
                            serviceResult = CASuggestionsService.UpdateSharepointUserTranscriptRecord(currentItem, currentTime, duration, status, sharepointTranscriptRecord.StartedOnDate, completedOn, domainName);
                        }
                        else
                        {
                            // An unfinished item is sent as "Inprogress" along with whatever
                            // completion date the found record carries.
                            serviceResult = CASuggestionsService.UpdateSharepointUserTranscriptRecord(currentItem, currentTime, duration, status, sharepointTranscriptRecord.StartedOnDate, sharepointTranscriptRecord.CompletedOnDate, domainName);
                        }
                    }
                    else
                    {
                        // Insert values
                        DateTime startedOn = DateTime.Now;
                        // new DateTime() is DateTime.MinValue, the same year-one value that the
                        // local placeholder parses to.
                        DateTime completedOn = new DateTime();
                        if (currentTime == duration)
                        {
                            status = "Completed";
                            completedOn = DateTime.Now;

                            // Here the start is derived from the same instant as the completion,
                            // so the two differ by exactly the duration in seconds.
                            startedOn = completedOn.AddSeconds(-duration);
                        }
                        serviceResult = CASuggestionsService.UpdateSharepointUserTranscriptRecord(currentItem, currentTime, duration, status, startedOn, completedOn, domainName);
                    }
                    // Any non-empty reply string counts as success, even if the local phase
                    // failed.
                    if (!string.IsNullOrEmpty(serviceResult))
                        success = true;
                }
                catch (Exception ex)
                {
                        Logger.Error("SharepointTranscriptDatabase UpdateSharepointUserTranscript (in service)", ex);
                }
                return success;
            }
        }

         /// <summary>
        /// Gets the SharepointTranscript record modules
        /// </summary>
        /// <returns>SharepointTranscript modules list.</returns>
        public static List<SharepointUserTranscript> GetSharepointCourseModulesTranscript(string userId)
        {
            // Builds a filtered list from local rows and a list from the service. The service list
            // is returned when it has entries; otherwise the local list is pushed to the service
            // and returned.
            lock (m_cacheLock3)
            {
                List<SharepointUserTranscript> sharepointServiceTranscriptRecordList = new List<SharepointUserTranscript>();
                try
                {
                    // As in the update method, this lock covers only the if statement that
                    // follows.
                    lock (m_cacheLock)
                    if (m_sqliteConnection != null)
                    {
                        string query =
                            "SELECT " + UserId_COLUMN + ", " + CourseId_COLUMN + ", " + Title_COLUMN + ", " +
                            MediaType_COLUMN + ", " + ParentLink_COLUMN + ", " + LibraryName_COLUMN + ", " +
                            DomainName_COLUMN + ", " + Status_COLUMN + ", " + Duration_COLUMN + ", " +
                            LastTimeSpent_COLUMN + ", " + StartedOnDate_COLUMN + ", " + CompletedOnDate_COLUMN +
                            " FROM " + SharepointTranscript_TABLE + " WHERE " + UserId_COLUMN + "= @UserId;";

                        SQLiteCommand objSQLiteCommand = new SQLiteCommand(query, m_sqliteConnection);
                        objSQLiteCommand.Parameters.AddWithValue("@UserId", userId);
                        SQLiteDataReader sqliteReader = objSQLiteCommand.ExecuteReader();

                        if (sqliteReader.HasRows)
                        {
                            while (sqliteReader.Read())
                            {
                                DateTime startedOnDate = DateTime.Parse(sqliteReader[StartedOnDate_COLUMN].ToString());
                                // Keeps only items started within the last N days, where N is
                                // TimeSpanForSharepointOngoingTraining. For example, with N = 30,
                                // a row started 40 days ago is skipped.
                                if (startedOnDate > DateTime.Now.AddDays(-Globals.CASessionInformation.TimeSpanForSharepointOngoingTraining))
                                {
                                    SharepointUserTranscript sharepointTranscriptRecord = new SharepointUserTranscript();
                                    sharepointTranscriptRecord.CourseId = sqliteReader[CourseId_COLUMN].ToString();
                                    sharepointTranscriptRecord.Title = sqliteReader[Title_COLUMN].ToString();
                                    sharepointTranscriptRecord.MediaType = sqliteReader[MediaType_COLUMN].ToString();
                                    sharepointTranscriptRecord.ParentLink = sqliteReader[ParentLink_COLUMN].ToString();
                                    sharepointTranscriptRecord.LibraryName =
                                        sqliteReader[LibraryName_COLUMN].ToString();
                                    sharepointTranscriptRecord.DomainName = sqliteReader[DomainName_COLUMN].ToString();
                                    sharepointTranscriptRecord.Status = sqliteReader[Status_COLUMN].ToString();
                                    sharepointTranscriptRecord.Duration = Double.Parse(sqliteReader[Duration_COLUMN].ToString());
                                    sharepointTranscriptRecord.LastTimeSpent = Double.Parse(sqliteReader[LastTimeSpent_COLUMN].ToString());
                                    sharepointTranscriptRecord.StartedOnDate = DateTime.Parse(sqliteReader[StartedOnDate_COLUMN].ToString());
                                    sharepointTranscriptRecord.CompletedOnDate = DateTime.Parse(sqliteReader[CompletedOnDate_COLUMN].ToString());
                                   
                                    // Only the first row for each CourseId is kept.
                                    if(!sharepointServiceTranscriptRecordList.Exists(m => m.CourseId == sharepointTranscriptRecord.CourseId))
                                        sharepointServiceTranscriptRecordList.Add(sharepointTranscriptRecord);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                        Logger.Error("SharepointTranscriptDatabase GetSharepointCourseModulesTranscript (from local DB)", ex);
                }
                // Filled only from the service; stays empty if the call throws or returns nothing.
                List<SharepointUserTranscript> sharepointServiceTranscriptRecordListResult = new List<SharepointUserTranscript>();
                try
                {
                    List<SharepointUserTranscriptResponse> sharepointTranscriptRecordFromServiceResult =
                        CASuggestionsService.GetSharepointUserTranscriptRecords();
                    if (sharepointTranscriptRecordFromServiceResult != null && sharepointTranscriptRecordFromServiceResult.Count > 0)
                    {
                        foreach (var sharepointTranscriptRecordFromService in sharepointTranscriptRecordFromServiceResult)
                        {
                            sharepointServiceTranscriptRecordListResult.Add(sharepointTranscriptRecordFromService.SharepointUserTranscriptRecord);
                        }
                    }
                    // When the service has no records but recent local rows exist, each local row
                    // is sent to the service, rebuilt as an item from its stored fields. The
                    // replies are ignored, and this call still returns the local list.
                    if (sharepointServiceTranscriptRecordList != null && sharepointServiceTranscriptRecordList.Count > 0 && sharepointServiceTranscriptRecordListResult.Count <= 0)
                    {
                        foreach (var sharepointUserTranscriptRecord in sharepointServiceTranscriptRecordList)
                        {
                            SharepointItem currentItem = new SharepointItem() { UniqueId = sharepointUserTranscriptRecord.CourseId, Title = sharepointUserTranscriptRecord.Title, ParentLink = sharepointUserTranscriptRecord.ParentLink, FileType = sharepointUserTranscriptRecord.MediaType, LibraryName = sharepointUserTranscriptRecord.LibraryName};
                            CASuggestionsService.UpdateSharepointUserTranscriptRecord(currentItem, sharepointUserTranscriptRecord.LastTimeSpent, sharepointUserTranscriptRecord.Duration, sharepointUserTranscriptRecord.Status, sharepointUserTranscriptRecord.StartedOnDate, sharepointUserTranscriptRecord.CompletedOnDate, sharepointUserTranscriptRecord.DomainName);
                        }
                    }
                }
                catch (Exception ex)
                {
                        Logger.Error("SharepointTranscriptDatabase GetSharepointCourseModulesTranscript (from service)", ex);
                }
                // Service records take priority. Otherwise the filtered local list is returned,
                // which is empty when the connection was null or nothing was recent.
                if (sharepointServiceTranscriptRecordListResult != null && sharepointServiceTranscriptRecordListResult.Count > 0)
                    return sharepointServiceTranscriptRecordListResult;
                return sharepointServiceTranscriptRecordList;
            }
        }
        #endregion
    }
}
