/*
 * Keeps each user's progress through in-house video courses in a local SQLite file under the
 * user's local application data folder. Initialize builds the file path and runs startup, which
 * opens or creates the file and ensures the Transcript table exists. Every other member uses one
 * static connection guarded by one static lock object. Each query method returns null, zero, false
 * or an empty collection while that connection is null. UpdateTimeSpentOnVideo reads any existing
 * row through GetInHouseContentTranscriptRecord and then either updates it or inserts a new one,
 * while the two listing queries keep only rows started inside a session-level window of days.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace Bentley.Connect.Advisor.Business.Database
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
    using Entity;
    using Entity.InHouseHostedContent;
    using Logging;
    using System.IO;

    public class InHouseContentTranscriptDatabase
    {

        #region InHouseCourseTranscript Database consts

        /// <summary>
        /// These names are used to read fields from data readers by column name, but the SQL text
        /// spells the same names out literally, so renaming a column means changing both.
        /// </summary>
        const string InHouseContentTranscript_TABLE = "Transcript";
        const string UserId_COLUMN = "UserId";
        const string CourseId_COLUMN = "CourseId";
        const string Title_COLUMN = "Title";
        const string CourseType_COLUMN = "CourseType";
        const string Status_COLUMN = "Status";
        const string Duration_COLUMN = "Duration";
        const string LastTimeSpent_COLUMN = "LastTimeSpent";
        const string StartedOnDate_COLUMN = "StartedOnDate";
        const string CompletedOnDate_COLUMN = "CompletedOnDate";

        #endregion InHouseCourseTranscript Database consts

        #region data members

        /// <summary>
        /// Full path of the database file, set only by Initialize, which must run before any of the
        /// startup helpers.
        /// </summary>
        private static string m_InHouseContentTranscriptDbPath;
        /// <summary>
        /// The single connection shared by all methods; null means the database is unusable, and
        /// every query checks for that before running.
        /// </summary>
        private static SQLiteConnection m_sqliteConnection;
        /// <summary>
        /// Every method locks this object. A C# lock is re-entrant on the same thread, so calls
        /// made while it is held do not deadlock, such as Clear calling CloseDb or
        /// UpdateTimeSpentOnVideo calling GetInHouseContentTranscriptRecord.
        /// </summary>
        private static object m_cacheLock = new object();
        /// <summary>
        /// Holds the result of the most recent Initialize call.
        /// </summary>
        private static bool m_isInitialized = false;

        #endregion data members


        #region public methods

        /// <summary>
        /// The folder is made by appending the two constants straight onto the local application
        /// data path with no separator added, so the constants must carry their own path
        /// separators; the database file name is then joined with Path.Combine.
        /// </summary>
        public static bool Initialize()
        {
            string appPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            appPath = appPath + SmartAdvisor.UI.Properties.Constants.AdvisoryServicePath + SmartAdvisor.UI.Properties.Constants.AdvisoryServiceVersion;
            string inHouseContentTranscriptDbPath = Path.Combine(appPath, SmartAdvisor.UI.Properties.Constants.InHouseContentTranscriptDbPath);
            m_InHouseContentTranscriptDbPath = inHouseContentTranscriptDbPath;
            m_isInitialized = StartupDb();
            return m_isInitialized;
        }

        /// <summary>
        /// Closes the shared connection and opens it again on the same file; the file is not
        /// deleted, so rows already stored remain, and only a missing file or table is recreated.
        /// </summary>
        public static void Clear()
        {
            lock (m_cacheLock)
            {
                try
                {
                    CloseDb();
                    // Reopen the db, creating the file and the table when missing.
                    CreateAndOpenDb();
                }
                catch (Exception e)
                {
                    Logger.OperationError("InHouseContentTranscriptDatabase Clear", e);
                }
            }
        }

        #endregion public methods



        # region startup

        /// <summary>
        /// The result reports only exceptions caught here; OpenDb and CreateAndOpenDb catch their
        /// own errors and leave the connection null instead, so true can come back with no usable
        /// connection.
        /// </summary>
        static bool StartupDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (File.Exists(m_InHouseContentTranscriptDbPath))
                    {
                        OpenDb();
                        // OpenDb sets the connection to null when opening fails; Clear then
                        // retries through CreateAndOpenDb.
                        if (m_sqliteConnection == null)
                        {
                            Clear();
                        }

                        // A file can exist without the table, for example after
                        // SQLiteConnection.CreateFile has made an empty database, so the table is
                        // checked separately.
                        if (!TableExists(InHouseContentTranscript_TABLE, m_sqliteConnection))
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
                catch (Exception e)
                {
                    Logger.OperationError("InHouseContentTranscriptDatabase StartupDb", e);
                    return false;
                }
            }
        }

        // Create and Open the database.
        static void CreateAndOpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // SQLiteConnection.CreateFile needs the target directory to exist, so the
                    // folder is created first when missing.
                    if (!File.Exists(m_InHouseContentTranscriptDbPath))
                    {
                        string folderPath = Path.GetDirectoryName(m_InHouseContentTranscriptDbPath);
                        if (!Directory.Exists(folderPath))
                        {
                            Directory.CreateDirectory(folderPath);
                        }

                        SQLiteConnection.CreateFile(m_InHouseContentTranscriptDbPath);
                    }

                    // An already open connection is reused; a null or closed one is replaced by a
                    // fresh OpenDb call.
                    if (m_sqliteConnection == null || m_sqliteConnection.State != ConnectionState.Open)
                    {
                        OpenDb();
                    }

                    if (!TableExists(InHouseContentTranscript_TABLE, m_sqliteConnection))
                    {
                        CreateTable();
                    }
                }
                catch (Exception e)
                {
                    Logger.OperationError("InHouseContentTranscriptDatabase CreateAndOpenDb", e);
                    // Null marks the database as unusable for every later query.
                    m_sqliteConnection = null;
                }
            }
        }

        // Open the database.
        static void OpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Version=3 selects the SQLite 3 file format in the connection string.
                    string MyConnection = string.Format("Data Source={0};Version=3;", m_InHouseContentTranscriptDbPath);
                    m_sqliteConnection = new SQLiteConnection(MyConnection);
                    m_sqliteConnection.Open();
                }
                catch (Exception e)
                {
                    Logger.OperationError("InHouseContentTranscriptDatabase OpenDb", e);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Looks the name up in sqlite_master, SQLite's catalogue of schema objects, and returns
        /// true when at least one table row matches. Any error, including a null connection, is
        /// logged and reported as false. It takes its connection as an argument instead of using
        /// the shared one.
        /// </summary>
        public static bool TableExists(string tableName, SQLiteConnection connection)
        {
            lock (m_cacheLock)
            {
                try
                {
                    using (var cmd = new SQLiteCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Connection = connection;
                        cmd.CommandText = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
                        cmd.Parameters.AddWithValue("@name", tableName);
                        using (var reader = cmd.ExecuteReader())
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
                    Logger.OperationError("CheckTableExits in OpenDb", e);
                    return false;
                }
            }
        }

        // Close the database.
        static void CloseDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // The field is set to null on both the normal and the failing path, so later
                    // calls always treat the database as closed.
                    if (m_sqliteConnection != null)
                    {
                        m_sqliteConnection.Close();
                    }
                    m_sqliteConnection = null;
                }
                catch (Exception e)
                {
                    Logger.OperationError("InHouseContentTranscriptDatabase CloseDb", e);
                    m_sqliteConnection = null;
                }
            }
        }

        // Create the transcript table.
        static void CreateTable()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Without a connection there is nothing to create; the queries will then see
                    // the null connection and return their defaults.
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }

                    // UserId and CourseId are primary keys.
                    string cmd = "CREATE TABLE Transcript (UserId TEXT, CourseId TEXT, Title TEXT, CourseType TEXT, Status TEXT, Duration FLOAT, LastTimeSpent FLOAT, StartedOnDate DATETIME, CompletedOnDate DATETIME,  PRIMARY KEY([UserId], [CourseId]))";
                    // With the composite key there is at most one row per user and course, so a
                    // second INSERT for the same pair fails; UpdateTimeSpentOnVideo checks for an
                    // existing row to choose UPDATE instead.
                    SQLiteCommand command = new SQLiteCommand(cmd, m_sqliteConnection);
                    command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Logger.OperationError("SearchDatabase CreateTable", e);
                }
            }
        }

        #endregion startup

        #region public functions      

        /// <summary>
        /// Returns null when there is no connection, no matching row, or an error before a row is
        /// read. Because of the primary key at most one row matches, so the loop sets the result at
        /// most once.
        /// </summary>
        public static InHouseContentTranscriptRecord GetInHouseContentTranscriptRecord(string userId, string UniqueCourseId)
        {
            lock (m_cacheLock)
            {
                InHouseContentTranscriptRecord result = null;
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        string query = "SELECT UserId, CourseId, Title, CourseType, Status, Duration, LastTimeSpent, StartedOnDate, CompletedOnDate FROM Transcript WHERE UserId=@userId AND CourseId=@courseId;";
                        SQLiteCommand cmd = new SQLiteCommand(query, m_sqliteConnection);
                        cmd.Parameters.AddWithValue("@userId", userId);
                        cmd.Parameters.AddWithValue("@courseId", UniqueCourseId);
                        SQLiteDataReader sqliteDataReader = cmd.ExecuteReader();
                        if (sqliteDataReader.HasRows)
                        {
                            while (sqliteDataReader.Read())
                            {
                                result = new InHouseContentTranscriptRecord();
                                result.UserId = sqliteDataReader[UserId_COLUMN].ToString();
                                result.CourseId = sqliteDataReader[CourseId_COLUMN].ToString();
                                result.Title = sqliteDataReader[Title_COLUMN].ToString();
                                result.MediaType = sqliteDataReader[CourseType_COLUMN].ToString();
                                result.Status = sqliteDataReader[Status_COLUMN].ToString();
                                result.Duration = sqliteDataReader[Duration_COLUMN].ToString();
                                result.LastTimeSpent = sqliteDataReader[LastTimeSpent_COLUMN].ToString();
                                // Dates written by UpdateTimeSpentOnVideo in the yyyy-MM-dd
                                // HH:mm:ss.fff form parse back here. If parsing throws, the catch
                                // returns the partly filled record already assigned to result, not
                                // null.
                                result.StartedOnDate = DateTime.Parse(sqliteDataReader[StartedOnDate_COLUMN].ToString());
                                result.CompletedOnDate = DateTime.Parse(sqliteDataReader[CompletedOnDate_COLUMN].ToString());
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.OperationError("InHouseContentTranscriptDatabase GetLastSharepointTranscriptRecord", ex);
                }
                return result;
            }
        }

        public static double GetLastTimeSpentOnVideo(string userId, string courseID)
        {
            lock (m_cacheLock)
            {
                double result = 0;
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        string query = "SELECT LastTimeSpent FROM Transcript WHERE UserId=@userId AND CourseId=@courseId;";
                        SQLiteCommand cmd = new SQLiteCommand(query, m_sqliteConnection);
                        cmd.Parameters.AddWithValue("@userId", userId);
                        cmd.Parameters.AddWithValue("@courseId", courseID);
                        object obj = cmd.ExecuteScalar();
                        if (obj != null)
                        {
                            result = Convert.ToDouble(obj.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.OperationError("InHouseContentTranscriptDatabase GetLastTimeSpentOnVideo", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Records the viewer's current position for one course. The method returns true only when
        /// a row was written. An existing row is updated; otherwise a new one is inserted with
        /// Inprogress status, or Completed when currentTime equals duration.
        /// </summary>
        public static bool UpdateTimeSpentOnVideo(string userId, InHouseContentItem currentItem, double currentTime, double duration)
        {
            lock (m_cacheLock)
            {
                bool result = false;
                int rowsEffected = 0;
                // Default status for both the insert and the update paths unless the video has
                // reached its end.
                string status = "Inprogress";
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        //Check if entry already exists
                        InHouseContentTranscriptRecord record = GetInHouseContentTranscriptRecord(userId, currentItem.CourseID);
                        if (record != null)
                        {
                            //Update record
                            double lastTimeSpent = GetLastTimeSpentOnVideo(userId, currentItem.CourseID);
                            //if video is completed
                            if (lastTimeSpent == duration)
                            {
                                lastTimeSpent = 0;
                            }
                            // One of three statements is chosen: a Completed row keeps its status
                            // and only its position changes; reaching the end marks the row
                            // Completed and stamps the finish time; otherwise the status is set to
                            // Inprogress. The end test is exact equality of doubles, so with a
                            // duration of 120.0 a currentTime of 120.0 completes while 119.9 does
                            // not.
                            string query = string.Empty;

                            //if video is already in completed state, do not update the status
                            if (record.Status == "Completed")
                            {
                                //just update lasttimetime                                
                                query = "UPDATE Transcript SET LastTimeSpent=@lastTimeSpent WHERE UserId=@userId AND CourseId=@courseId;";
                            }
                            else if (currentTime == duration)
                            {
                                //update status as well as last time spent                                
                                status = "Completed";
                                DateTime endTime = DateTime.Now;
                                // This is the same text format the insert path uses, so
                                // DateTime.Parse in the readers can turn it back into a DateTime.
                                string time = endTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
                                // Only status and time, both produced inside this method, are
                                // placed in the SQL text; the user, course and position go in as
                                // parameters.
                                query = "UPDATE Transcript SET LastTimeSpent=@lastTimeSpent, Status='" + status + "', CompletedOnDate='" + time + "' WHERE UserId=@userId AND CourseId=@courseId;";
                            }
                            else
                            {
                                //just update last time spent
                                query = "UPDATE Transcript SET LastTimeSpent=@lastTimeSpent, Status='" + status + "' WHERE UserId=@userId AND CourseId=@courseId;";
                            }
                            SQLiteCommand cmd = new SQLiteCommand(query, m_sqliteConnection);
                            // The stored position is always the caller's currentTime, including
                            // for rows already Completed.
                            cmd.Parameters.AddWithValue("@lastTimeSpent", currentTime);
                            cmd.Parameters.AddWithValue("@userId", userId);
                            cmd.Parameters.AddWithValue("@courseId", currentItem.CourseID);
                            // ExecuteNonQuery returns the number of rows changed, which is 0 when
                            // the WHERE clause matches nothing.
                            rowsEffected = cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            //Insert a new record                        
                            string completedOnDate = "0001-01-01 00:00:00.000";
                            // A first save made at the very end of the video is recorded as
                            // Completed straight away, with the current time as its finish date.
                            if (currentTime == duration)
                            {
                                status = "Completed";
                                completedOnDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                            }
                            string query = "INSERT INTO Transcript (UserId, CourseId, Title, CourseType, Status, Duration, LastTimeSpent, StartedOnDate, CompletedOnDate) VALUES (@userid, @courseId, @title, @coursetype, @status, @duration, @lasttimespent, @startedOnDate, @completedOnDate)";
                            SQLiteCommand cmd = new SQLiteCommand(query, m_sqliteConnection);
                            cmd.Parameters.AddWithValue("@userid", userId);
                            cmd.Parameters.AddWithValue("@courseId", currentItem.CourseID);
                            cmd.Parameters.AddWithValue("@title", currentItem.Title);
                            // The course type is stored lower-cased; a null CourseType throws
                            // here, and the catch turns that into a false result.
                            cmd.Parameters.AddWithValue("@coursetype", currentItem.CourseType.ToLower());
                            cmd.Parameters.AddWithValue("@status", status);
                            cmd.Parameters.AddWithValue("@duration", duration);
                            cmd.Parameters.AddWithValue("@lasttimespent", currentTime);
                            // The start time goes in as a DateTime parameter and the provider
                            // writes its text form, which the listing queries later read back with
                            // DateTime.Parse.
                            cmd.Parameters.AddWithValue("@startedOnDate", DateTime.Now);
                            cmd.Parameters.AddWithValue("@completedOnDate", completedOnDate);
                            rowsEffected = cmd.ExecuteNonQuery();
                        }

                        // Success means at least one row was inserted or updated.
                        if (rowsEffected > 0)
                        {
                            result = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.OperationError("InHouseContentTranscriptDatabase UpdateTimeSpentOnVideo", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Lists the course ids of the user's Inprogress rows whose start date is within the
        /// configured number of days. For example, with a window of 30, a course started 10 days
        /// ago is listed and one started 45 days ago is not.
        /// </summary>
        public static List<string> GetInHouseContentOngoingTrainings(string userId)
        {
            lock (m_cacheLock)
            {
                List<string> result = new List<string>();
                try
                {                    
                    if (m_sqliteConnection != null)
                    {
                        string query = "SELECT DISTINCT CourseId, StartedOnDate FROM Transcript WHERE UserId=@userId AND Status='Inprogress';";
                        SQLiteCommand cmd = new SQLiteCommand(query, m_sqliteConnection);
                        cmd.Parameters.AddWithValue("@userId", userId);
                        SQLiteDataReader sqliteDataReader = cmd.ExecuteReader();
                        if (sqliteDataReader.HasRows)
                        {
                            while (sqliteDataReader.Read())
                            {
                                DateTime startedOn = DateTime.Parse(sqliteDataReader[StartedOnDate_COLUMN].ToString());
                                // The window is read from the session globals on each row and
                                // compared strictly, so a row started exactly at the cutoff
                                // instant is excluded.
                                if (startedOn > DateTime.Now.AddDays(-Globals.CASessionInformation.TimeSpanForSharepointOngoingTraining))
                                {
                                    result.Add(sqliteDataReader[CourseId_COLUMN].ToString());
                                }
                            }

                            // DISTINCT in the SQL applies to course id and start date together, so
                            // this step ensures each course id appears once in the returned list.
                            result = result.Distinct().ToList();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.OperationError("InHouseContentTranscriptDatabase GetInHouseContentOngoingTrainings", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Maps each course id to its status for all of the user's rows, whatever their status,
        /// that started inside the same day window as the ongoing list. When a course id repeats,
        /// the first row read is kept because of the ContainsKey check. An error is logged and the
        /// entries gathered so far are returned.
        /// </summary>
        public static Dictionary<string, string> GetInHouseContentCourseModulesTranscript(string userId)
        {
            lock (m_cacheLock)
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                try
                {                   
                    if (m_sqliteConnection != null)
                    {
                        string query = "SELECT DISTINCT CourseId, Status, StartedOnDate FROM Transcript WHERE UserId=@userId;";
                        SQLiteCommand cmd = new SQLiteCommand(query, m_sqliteConnection);
                        cmd.Parameters.AddWithValue("@userId", userId);
                        SQLiteDataReader sqliteDataReader = cmd.ExecuteReader();
                        if (sqliteDataReader.HasRows)
                        {
                            while (sqliteDataReader.Read())
                            {
                                DateTime startedOn = DateTime.Parse(sqliteDataReader[StartedOnDate_COLUMN].ToString());
                                if (startedOn > DateTime.Now.AddDays(-Globals.CASessionInformation.TimeSpanForSharepointOngoingTraining))
                                {
                                    if (!result.ContainsKey(sqliteDataReader[CourseId_COLUMN].ToString()))
                                    {
                                        result.Add(sqliteDataReader[CourseId_COLUMN].ToString(), sqliteDataReader[Status_COLUMN].ToString());
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.OperationError("InHouseContentTranscriptDatabase GetInHouseContentOngoingTrainings", ex);
                }
                return result;
            }
        }
        #endregion public functions

    }

    /// <summary>
    /// One Transcript row as returned to callers; Duration and LastTimeSpent hold the text form of
    /// the stored numbers, and MediaType is filled from the CourseType column.
    /// </summary>
    public class InHouseContentTranscriptRecord
    {
        public string UserId { get; set; }
        public string CourseId { get; set; }
        public string Title { get; set; }
        public string MediaType { get; set; }
        public string Status { get; set; }
        public string Duration { get; set; }
        public string LastTimeSpent { get; set; }
        public DateTime StartedOnDate { get; set; }
        public DateTime CompletedOnDate { get; set; }
    }
}
