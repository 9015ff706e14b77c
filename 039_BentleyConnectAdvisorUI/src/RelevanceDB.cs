/*
 * Keeps the relevance weights in a local SQLite file holding one key/value table. Initialize
 * builds the file path and calls StartupDb, which opens an existing file, or deletes and recreates
 * it when its stored Version_no is below m_databaseVersion. A new file gets the table and the
 * fixed rows inserted by AddEntry. TryGetValue reads every row into the dictionary used for
 * scoring. All state is static and guarded by one lock, and most failures are logged and leave
 * m_sqliteConnection null instead of throwing.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Properties;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Creates or re-creates and populates a database of Relevance Weights.
    /// </summary>
    class RelevanceDB
    {
        /// <summary>
        /// Validate the relevance db version
        /// </summary>
        private const string m_databaseVersion = "1.1";

        /// <summary>
        /// Relevance DB path
        /// </summary>
        private static string m_relevanceDbPath;

        /// <summary>
        /// Relevance lock
        /// </summary>
        private static object m_relevancelock = new object();

        /// <summary>
        /// Sqlite connection instance
        /// </summary>
        private static SQLiteConnection m_sqliteConnection;

        /// <summary>
        /// Table name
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

        /// <summary>
        /// Initializing the Relevance Data base creation
        /// </summary>
        public static void Initialize()
        {
            try
            {
                //Fetching the Relevance db path from appdata folder

                string advisoryServicePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // These parts are joined by plain concatenation, so the constants must carry their
                // own path separators; the file name is then joined with Path.Combine.
                advisoryServicePath += Constants.AdvisoryServicePath;
                advisoryServicePath += Constants.AdvisoryServiceVersion;
                string relevancePath = Path.Combine(advisoryServicePath, Constants.RelevanceDbPath);
                if (SmartAdvisorInformation.IsDeveloperMode)
                {
                    CALogger.Instance.Debug("Relevance Database file path = " + relevancePath);
                }
                // The path must be set before StartupDb, because every later open, create and
                // delete uses it.
                m_relevanceDbPath = relevancePath;
                StartupDb();
            }
            catch (Exception exception)
            {
                CALogger.Instance.Error("execute Initialize () in RelevanceDB.cs", exception);
            }
        }

        /// <summary>
        /// To acquire lock
        /// </summary>
        public void MonitorEnter()
        {
            // These instance methods take the same static lock the static methods use. Calls must
            // be paired on one thread, since Monitor.Exit throws if the caller does not hold the
            // lock.
            Monitor.Enter(m_relevancelock);
        }

        /// <summary>
        /// To Release lock
        /// </summary>
        public void MonitorExit()
        {
            Monitor.Exit(m_relevancelock);
        }

        /// <summary>
        /// To Fill the Relevance data into the db
        /// </summary>
        public static void AddEntry()
        {
            // The lock is re-entrant, so CreateAndOpenDb can call this method while it already
            // holds the lock.
            lock (m_relevancelock)
            {
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }
                    // Inserts all fixed rows in one statement. Key is the primary key, so running
                    // this again on a filled table fails on the constraint and is only logged. The
                    // Version_no row is what FileDataVersion reads back and compares against
                    // m_databaseVersion.
                    string sqlString = string.Format("INSERT INTO {0} ({1}, {2}) VALUES ('Comm_Title',30),('Comm_Description',10),('Comm_Link',30),('Comm_Date',20),('Learn_Generation',1.1),('Learn_Language',1.1),('Learn_ProductId',1.1),('Learn_ReleseLabel',1.1),('Chm_Title',50),('Comm_Multiplier',0.5),('Chm_Description',20),('Pdf_Description',50),('Chm_mutli1_Title',1),('Chm_muti2_Description',0.5),('Pdf_muti2_Description',0.9),('Youtube_Title',40),('YouTube_multi1_Title',1),('YouTube_multi2_Description',0.5),('YouTube_Description',30),('Learn_Weight',0.1),('Comm_Weight',0.01),('Chm_Weight',0.001),('YouTube_weight',0.0001),('Pdf_weight',0.00001),('Version_no',1.1)", KEY_VALUE_TABLE, KEY_COLUMN, VALUE_COLUMN);
                    SQLiteCommand sqlCommand = new SQLiteCommand(sqlString, m_sqliteConnection);
                    sqlCommand.ExecuteNonQuery();

                }
                catch (Exception e)
                {
                    string message = string.Format("Error while inserting data into DB ");
                    CALogger.Instance.Error(message, e);
                }
            }
        }

        /// <summary>
        /// To get value from database
        /// </summary>
        /// <param name="relevanceDict">Retreived value from db is storeed in dictionary format</param>
        public static void TryGetValue(out Dictionary<string, double> relevanceDict)
        {
            lock (m_relevancelock)
            {
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        relevanceDict = null;
                    }

                    // Columns are read below by position, key first and value second, matching the
                    // table layout.
                    string sqlString = string.Format(@"SELECT * FROM {0}", KEY_VALUE_TABLE);
                    using (SQLiteCommand sqlCommand = new SQLiteCommand(sqlString, m_sqliteConnection))
                    using (SQLiteDataReader sqlReader = sqlCommand.ExecuteReader())
                    {
                        relevanceDict = new Dictionary<string, double>();
                        while (sqlReader.Read())
                        {
                            // Values are stored as text and parsed with the invariant culture, so
                            // "1.1" reads the same under any user locale. The primary key prevents
                            // a duplicate Add.
                            relevanceDict.Add(sqlReader[0].ToString(), Convert.ToDouble(sqlReader[1], CultureInfo.InvariantCulture));
                        }
                    }

                }
                catch (Exception exd)
                {
                    string error = "Error while fetching values from datatbase";
                    CALogger.Instance.Error(error, exd);
                    // Any failure, including a missing table or connection, hands back null.
                    relevanceDict = null;
                }
            }
        }

        /// <summary>
        /// To get current version of the RelevanceData
        /// </summary>
        private static string FileDataVersion
        {
            get
            {
                // Reads the whole table just to pick out Version_no, returning "" when it is
                // missing or unreadable. ToString uses the current culture, and StartupDb parses
                // it back with that same culture.
                double val;
                Dictionary<string, double> relevanceDict = new Dictionary<string, double>();
                TryGetValue(out relevanceDict);
                if (relevanceDict != null && relevanceDict.TryGetValue("Version_no", out val))
                {
                    return val.ToString();
                }
                return "";
            }
            set
            {
                // The value given is only checked for being empty; the setter then reinserts the
                // fixed rows.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("DataVersion must not be null or empty");
                }
                AddEntry();
            }
        }

        /// <summary>
        /// Startingup point for data base formation
        /// </summary>
        private static void StartupDb()
        {
            lock (m_relevancelock)
            {
                try
                {
                    if (File.Exists(m_relevanceDbPath))
                    {
                        // The existing file has to be opened first so that its stored version can
                        // be read.
                        OpenDb();
                        double dataVersionValue = 0;
                        // An empty or unparsable version counts as 0.0 and forces a rebuild.
                        // Example: a stored 1.0 is below 1.1, so the file is rebuilt, while a
                        // stored 1.1 keeps it.
                        if (((double.TryParse(FileDataVersion, out dataVersionValue)) ? dataVersionValue : 0.0) < double.Parse(m_databaseVersion, CultureInfo.InvariantCulture))
                        {
                            // DeleteDb closes the connection before removing the file, and the
                            // rebuild then writes the current rows.
                            DeleteDb();
                            CreateAndOpenDb();
                        }
                    }
                    else
                    {
                        CreateAndOpenDb();
                    }
                }
                catch (Exception exception)
                {
                    CALogger.Instance.Error("start up the cache", exception);
                }
            }
        }

        /// <summary>
        /// When RelevanceData version is not equal to the default its deleting the db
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
                catch (Exception exception)
                {
                    CALogger.Instance.Error("delete the cache", exception);
                }
            }
        }

        /// <summary>
        /// General operations related to creation and opening of the RelevanceData db
        /// </summary>
        private static void CreateAndOpenDb()
        {
            lock (m_relevancelock)
            {
                try
                {
                    string directoryName = Path.GetDirectoryName(m_relevanceDbPath);
                    if (!Directory.Exists(directoryName))
                    {
                        Directory.CreateDirectory(directoryName);
                    }
                    // Creates an empty database file at the path before the connection is opened
                    // on it.
                    SQLiteConnection.CreateFile(m_relevanceDbPath);
                    OpenDb();
                    // The value column is TEXT, so numbers inserted by AddEntry are read back as
                    // strings and converted in TryGetValue.
                    string sqlString = string.Format("CREATE TABLE {0} ({1} TEXT PRIMARY KEY, {2} TEXT)", KEY_VALUE_TABLE, KEY_COLUMN, VALUE_COLUMN);
                    SQLiteCommand sqlCommand = new SQLiteCommand(sqlString, m_sqliteConnection);
                    sqlCommand.ExecuteNonQuery();
                    AddEntry();
                }
                catch (Exception exception)
                {
                    CALogger.Instance.Error("create the cache DB", exception);
                    // With the connection null, AddEntry returns early and TryGetValue ends in its
                    // catch, handing back null.
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Opening the file connection
        /// </summary>
        private static void OpenDb()
        {
            lock (m_relevancelock)
            {
                try
                {
                    // Version=3 selects the SQLite 3 file format in the System.Data.SQLite
                    // connection string.
                    string connectionString = string.Format("Data Source={0};Version=3;", m_relevanceDbPath);
                    m_sqliteConnection = new SQLiteConnection(connectionString);
                    m_sqliteConnection.Open();
                }
                catch (Exception exception)
                {
                    CALogger.Instance.Error("open the cache DB", exception);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Closing the file connection
        /// </summary>
        public static void CloseDb()
        {
            lock (m_relevancelock)
            {
                try
                {
                    if (m_sqliteConnection != null)
                        m_sqliteConnection.Close();

                    // Clearing the field lets later calls see that there is no open connection.
                    m_sqliteConnection = null;
                }
                catch (Exception exception)
                {
                    CALogger.Instance.Error("close the cache", exception);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Log DB exceptions
        /// </summary>
        /// <param name="operation">Operation performed</param>
        /// <param name="e">Exception</param>
        private void LogDbException(string operation, Exception e)
        {
            // Forwards to the shared logger with the operation text as the message.
            CALogger.Instance.Error(operation, e);
        }
    }
}
