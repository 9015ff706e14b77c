/*
 * Keeps a local SQLite file of named relevance weights and reads them back as a string-to-double
 * dictionary. Initialize builds the file path and calls StartupDb, which opens the file, reads its
 * "Version_no" row through FileDataVersion, and rebuilds the file when that version is below
 * m_databaseVersion. UpdateRelevanceDb does the same check against a version supplied by the
 * service, and first stores the service's insert template so that the rebuild fills the table with
 * it. All state is static and shared: the path, one connection and the template. The database
 * methods take the same lock object, and because Monitor locks are reentrant, nested calls such as
 * StartupDb to CreateAndOpenDb to AddEntry do not deadlock.
 */
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Threading;
using Bentley.Connect.Advisor.Entity;

namespace Bentley.Connect.Advisor.Business.RelevanceCalculation
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
    /// <summary>
    /// This class provides functionalities to maintain a SQLite database file in the local file system.
    /// Please see the inline documentation (of each method) for detailed information about its functionality.
    /// </summary>
    public class RelevanceDB
    {
        #region Private Constants

        /// <summary>
        /// relevance db file path
        /// </summary>
        private static string m_relevanceDbPath;

        /// <summary>
        /// sql connection
        /// </summary>
        private static SQLiteConnection m_sqliteConnection;

        /// <summary>
        /// version number
        /// </summary>
        private const string m_databaseVersion = "1.5";

        /// <summary>
        /// relevance insert query from service
        /// </summary>
        private static string m_relevanceFromService;

        /// <summary>
        /// Key value table
        /// </summary>
        private const string KEY_VALUE_TABLE = "Relevance_Values";

        /// <summary>
        /// Key column
        /// </summary>
        private const string KEY_COLUMN = "Key";

        /// <summary>
        /// Value column
        /// </summary>
        private const string VALUE_COLUMN = "Value";

        #endregion Private Constants

        #region Private Variable

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(RelevanceDB));

        /// <summary>
        /// dictionary containing relevance value and corresponding service name
        /// </summary>
        public static Dictionary<string, double> relevanceDict = new Dictionary<string, double>();

        /// <summary>
        /// static lock object
        /// </summary>
        private static object m_relevancelock = new object();

        #endregion Private Variable

        #region Public Methods

        /// <summary>
        /// if relevance values db file exists, perform database operation
        /// else create db file with supplied relevance values
        /// </summary>
        public static void Initialize()
        {
            try
            {
                // The folder is joined by plain string concatenation, so the two appended
                // constants must carry their own separators; only the file name goes through
                // Path.Combine.
                string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                rootPath += Constants.AdvisoryServicePath;
                rootPath += Constants.AdvisoryServiceVersion;
                var filepath = Path.Combine(rootPath, Constants.RelevanceDbPath);

                if (Globals.CASessionInformation.IsDeveloperMode)
                {
                    Logger.Debug("Relevance Database file path = " + filepath);
                }
                // The path must be set before StartupDb, since every helper below reads
                // m_relevanceDbPath rather than taking it as an argument.
                m_relevanceDbPath = filepath;

                StartupDb();
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the caller cannot tell from this call whether a
                // connection is open; later calls then find a null connection.
                Logger.Error("execute Initialize () in RelevanceDB.cs", ex);
            }
        }

        /// <summary>
        /// Acquire Lock
        /// </summary>
        public void MonitorEnter()
        {
            // This locks the static object from an instance method, so it guards the same data as
            // the static methods. Every call must be paired with MonitorExit on the same thread,
            // because Monitor.Exit throws if the thread does not hold the lock.
            System.Threading.Monitor.Enter(m_relevancelock);
        }

        /// <summary>
        /// Release Lock
        /// </summary>
        public void MonitorExit()
        {
            System.Threading.Monitor.Exit(m_relevancelock);
        }

        /// <summary>
        /// Add Relevance Values in To Database
        /// </summary>
        public static void AddEntry()
        {
            string queryString = string.Empty;
            // This is reached both directly and from CreateAndOpenDb while that method already
            // holds the lock; reentrancy lets the nested entry succeed.
            lock (m_relevancelock)
            {
                try
                {
                    // With no open connection nothing is inserted and no error is logged.
                    if (m_sqliteConnection == null)
                        return;

                    // A service template must use {0}, {1} and {2} for the table, key column and
                    // value column. Any other brace in it makes string.Format throw, which the
                    // catch below logs.
                    if (!string.IsNullOrEmpty(m_relevanceFromService))
                    {
                        queryString = string.Format(m_relevanceFromService, KEY_VALUE_TABLE, KEY_COLUMN, VALUE_COLUMN);
                    }
                    else
                    {
                        // The default rows include a Version_no entry, which FileDataVersion later
                        // reads back for the version checks in StartupDb and UpdateRelevanceDb.
                        queryString = string.Format("INSERT INTO {0} ({1}, {2}) VALUES ('Comm_Title',30),('Comm_Description',10),('Comm_Link',30),('Comm_Date',20),('Learn_Generation',1.1),('Learn_Language',1.1),('Learn_ProductId',1.7),('Learn_ReleseLabel',1.1),('Chm_Title',50),('Comm_Multiplier',0.5),('Chm_Description',20),('Pdf_Description',50),('Chm_mutli1_Title',1),('Chm_muti2_Description',0.5),('Pdf_muti2_Description',0.9),('Youtube_Title',40),('YouTube_multi1_Title',1),('YouTube_multi2_Description',0.5),('YouTube_Description',30),('Learn_Weight',0.1),('Comm_Weight',0.01),('Chm_Weight',0.001),('YouTube_weight',0.0001),('Pdf_weight',0.00001),('Version_no',1.4),('SharePoint_weight',0.2),('Yammer_weight',0.21),('Chm_title_exact_match_multiply_factor',1.5),('Chm_title_exact_match_increment_factor',10),('Yammer_multi2_Description',0.5),('Yammer_Description',30)", KEY_VALUE_TABLE, KEY_COLUMN, VALUE_COLUMN);
                    }

                    // All rows go in one INSERT statement. Because Key is the primary key, a
                    // repeated key makes the statement fail, and the error is logged here rather
                    // than passed on.
                    SQLiteCommand command = new SQLiteCommand(queryString, m_sqliteConnection);
                    int dbOperation = command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string logMessage = string.Format("Error while inserting data into DB ");
                    Logger.Error(logMessage, ex);
                }
            }
        }

        /// <summary>
        /// get all relevance values
        /// </summary>
        public static void TryGetValue(out Dictionary<string, double> relevanceDict)
        {
            lock (m_relevancelock)
            {
                try
                {
                    // The method does not return here. The command below then fails on the null
                    // connection, and the catch sets the out value to null again.
                    if (m_sqliteConnection == null)
                    {
                        relevanceDict = null;
                    }

                    string queryString = string.Format("SELECT * FROM {0}", KEY_VALUE_TABLE);
                    SQLiteCommand command = new SQLiteCommand(queryString, m_sqliteConnection);
                    SQLiteDataReader reader = command.ExecuteReader();
                    // The out parameter hides the public static field of the same name, so that
                    // field is never filled by this method.
                    relevanceDict = new Dictionary<string, double>();
                    while (reader.Read())
                    {
                        // Values are stored as text and parsed with the invariant culture, so
                        // "1.1" reads as 1.1 in any locale. One unparsable value throws, and the
                        // catch then returns null for the whole set.
                        relevanceDict.Add(reader[0].ToString(), Convert.ToDouble(reader[1], CultureInfo.InvariantCulture));
                    }
                    command.Dispose();
                    reader.Close();
                    reader.Dispose();
                }
                catch (Exception ex)
                {
                    string logMessage = "Error while fetching values from datatbase";
                    Logger.Error(logMessage, ex);
                    relevanceDict = null;
                }
            }
        }

        /// <summary>
        /// Get data version.
        /// </summary>
        private static string FileDataVersion
        {
            // The getter returns an empty string when the table cannot be read or has no
            // Version_no row, and callers parse that as a version of 0.
            get
            {
                double result;
                Dictionary<string, double> relevanceDict = new Dictionary<string, double>();

                TryGetValue(out relevanceDict);

                if (relevanceDict != null && relevanceDict.TryGetValue("Version_no", out result))
                {
                    // This uses the current culture, and StartupDb parses it back with the current
                    // culture as well, so the round trip stays consistent.
                    return result.ToString();
                }
                else
                {
                    return "";
                }
            }
            // The value is only checked for emptiness and is never written. The setter runs
            // AddEntry, which inserts the current default or template rows.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("DataVersion must not be null or empty");
                }
                RelevanceDB.AddEntry();
            }
        }

        /// <summary>
        /// if db file present open db file
        /// if db version is not matching create new
        /// if db file not present create new
        /// </summary>
        private static void StartupDb()
        {
            lock (m_relevancelock)
            {
                try
                {
                    if (File.Exists(m_relevanceDbPath))
                    {
                        OpenDb();

                        double fileVersion = 0;
                        // If the version cannot be parsed, fileVersion stays 0. That is below 1.5,
                        // so an unreadable or unversioned file is always rebuilt.
                        var success = Double.TryParse(FileDataVersion, out fileVersion);

                        // Worked example: a stored Version_no of 1.4 gives 1.4 < 1.5, so the file
                        // is deleted and recreated. A stored 1.5 or higher keeps the existing
                        // file.
                        if (fileVersion < Double.Parse(m_databaseVersion, CultureInfo.InvariantCulture))
                        {
                            // DeleteDb closes the connection before deleting, which releases the
                            // file handle so the delete can succeed.
                            DeleteDb();
                            CreateAndOpenDb();
                        }
                    }
                    else
                    {
                        CreateAndOpenDb();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("start up the cache", ex);
                }
            }
        }

        /// <summary>
        /// delete db file
        /// </summary>
        private static void DeleteDb()
        {
            lock (m_relevancelock)
            {
                try
                {
                    CloseDb();
                    if (File.Exists(m_relevanceDbPath))
                    {
                        File.Delete(m_relevanceDbPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("delete the cache", ex);
                }
            }
        }

        /// <summary>
        /// create db and populate values into db and open connection to db
        /// </summary>
        private static void CreateAndOpenDb()
        {
            lock (m_relevancelock)
            {
                try
                {
                    // The folder is created on first use so that CreateFile does not fail on a
                    // fresh profile.
                    string direcotryInfo = Path.GetDirectoryName(m_relevanceDbPath);
                    if (!Directory.Exists(direcotryInfo))
                    {
                        Directory.CreateDirectory(direcotryInfo);
                    }

                    SQLiteConnection.CreateFile(m_relevanceDbPath);
                    OpenDb();

                    // Create Table
                    string queryString = string.Format("CREATE TABLE {0} ({1} TEXT PRIMARY KEY, {2} TEXT)",
                        KEY_VALUE_TABLE, KEY_COLUMN, VALUE_COLUMN);
                    SQLiteCommand command = new SQLiteCommand(queryString, m_sqliteConnection);
                    command.ExecuteNonQuery();

                    // AddEntry logs its own errors, so a failed insert leaves an empty table while
                    // this method still counts as successful.
                    RelevanceDB.AddEntry();
                }
                catch (Exception ex)
                {
                    Logger.Error("create the cache DB", ex);
                    // Dropping the connection makes later AddEntry calls do nothing and makes
                    // TryGetValue return null, rather than letting them run on a half-built file.
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// open connection to db
        /// </summary>
        private static void OpenDb()
        {
            lock (m_relevancelock)
            {
                try
                {
                    string connectionString = string.Format("Data Source={0};Version=3;", m_relevanceDbPath);
                    // This overwrites the field without closing any earlier connection, so callers
                    // close the old one first, as DeleteDb and UpdateRelevanceDb do.
                    m_sqliteConnection = new SQLiteConnection(connectionString);
                    m_sqliteConnection.Open();
                }
                catch (Exception ex)
                {
                    Logger.Error("open the cache DB", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// close db
        /// </summary>
        public static void CloseDb()
        {
            lock (m_relevancelock)
            {
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        m_sqliteConnection.Close();
                    }
                    // The field is cleared even when no connection existed, so every later method
                    // sees a consistent "no connection" state.
                    m_sqliteConnection = null;
                }
                catch (Exception ex)
                {
                    Logger.Error("close the cache", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// log a db exception
        /// </summary>
        /// <param name="operation"></param>
        /// <param name="e"></param>
        private void LogDbException(string operation, Exception e)
        {
            Logger.Error(operation, e);
        }

        /// <summary>
        /// update db if values differs.
        /// </summary>
        /// <param name="serviceDataVersion">data version value from service</param>
        /// <param name="relevanceFromService">relevance value from service</param>
        public static void UpdateRelevanceDb(double serviceDataVersion, string relevanceFromService)
        {
            lock (m_relevancelock)
            {
                try
                {
                    // The template is stored before any rebuild so that CreateAndOpenDb, through
                    // AddEntry, inserts the service rows. It is also kept for any later AddEntry
                    // call, even when no rebuild happens.
                    m_relevanceFromService = relevanceFromService;
                    // The path is recomputed here in the same way as in Initialize, so this method
                    // works even if Initialize was never called.
                    string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    rootPath += Constants.AdvisoryServicePath;
                    rootPath += Constants.AdvisoryServiceVersion;
                    var filepath = Path.Combine(rootPath, Constants.RelevanceDbPath);

                    if (Globals.CASessionInformation.IsDeveloperMode)
                    {
                        Logger.Debug("Relevance Database file path = " + filepath);
                    }
                    m_relevanceDbPath = filepath;

                    // Any open connection is closed before OpenDb replaces the field.
                    CloseDb();
                    if (File.Exists(m_relevanceDbPath))
                    {
                        OpenDb();

                        double fileVersion = 0;
                        // An unparsable stored version becomes 0, so any positive service version
                        // forces a rebuild.
                        fileVersion = Double.TryParse(FileDataVersion, out fileVersion) ? fileVersion : 0;
                        // Worked example: a stored 1.4 with a service version of 1.6 rebuilds the
                        // file. A service version of 1.4 keeps it, because equal versions do not
                        // trigger a rebuild, and the new template is then not applied.
                        if (fileVersion < serviceDataVersion)
                        {
                            DeleteDb();
                            CreateAndOpenDb();
                        }
                    }
                    else
                    {
                        // With no file present, the table is created and filled straight from the
                        // template just stored, whatever serviceDataVersion is.
                        CreateAndOpenDb();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("start up the cache", ex);
                }
            }
        }

        #endregion Public Methods
    }
}
