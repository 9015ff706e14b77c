using System;
using System.Data.SQLite;
using System.IO;
using System.Threading;

namespace Bentley.Recommendation.Service
{
    /// <summary>
    /// Lightweight, robust, local cache.
    /// Uses SQLite to store and retrieve values given keys.
    /// </summary>
    internal class CacheDb
    {
        private const string KEY_VALUE_TABLE = "KeyValuePairs"; // this is the name of the table in the SQLite Cache DB. The table will have two columns, keys and values
        private const string KEY_COLUMN = "Key"; // this column will contain the keys, or ids, to the data. Like a search tags, the key is used when retrieving data from the cache
        private const string VALUE_COLUMN = "Value"; // this column will contain the values, or data, stored in the cache.

        /// <summary>
        /// Stored as "year/month/day" with no zero padding, e.g. "2024/3/7", as written by AddDate.
        /// </summary>
        public const string ChangeDateKey = "CHANGE_DATE"; // this refers to the date recorded in local client at the time of a data version check
        public const string DataVersionKey = "DATA_VERSION"; // this refers to the data version recorded in local client at the time of a data version check
        /// <summary>
        /// A cache filled under another region value is wiped by StartupDb, so data from different
        /// services never mixes.
        /// </summary>
        public const string BuddiRegionKey = "BUDDI_REGION"; // this refers to the buddi region specified in config. Acts as a way to check if the cache has been filled with an older buddi's region

        private readonly string m_cacheDbPath; // the location of the cache db file on client machine
        private readonly string m_dataVersion; // the value of the data version set in config
        private readonly string m_buddiRegion; // the value of the buddi region set in config
        private SQLiteConnection m_sqliteConnection; // this is the sqlite connection object that allows the client to read and write to the db
        /// <summary>
        /// Counters are only changed under m_cacheLock; AddEntry and ClearEntry never count a miss.
        /// </summary>
        private int m_cacheHits;
        private int m_cacheMisses;
        private int m_cacheErrors;
        private readonly object m_cacheLock = new object(); // this is the lock object that allows the other CacheDb functions to lock the cache 

        /// <summary>
        /// Constructor - this method sets up the CacheDb class for use.
        /// </summary>
        /// <param name="path"> the location of the recommendation cache file on client machine. This is set in the product config file or defaulted in Startup.cs </param>
        /// <param name="dataVersion"> the value of data version specified by the recommendation data service - will change when data changes </param>
        /// <param name="buddiRegion"> the URL of buddi region page - will change if developers switch between Dev and QA web services</param>
        public CacheDb(string path, string dataVersion, string buddiRegion)
        {
            m_cacheDbPath = path;
            m_dataVersion = dataVersion;
            m_buddiRegion = buddiRegion;

            StartupDb();
        }

        /// <summary>
        /// This method locks the cache so that no other calls can access. Only one call to the cache at once.
        /// </summary>
        public void MonitorEnter()
        {
            Monitor.Enter(m_cacheLock);
        }

        /// <summary>
        /// This method unlocks the cache so that subsequent calls can access the cache again.
        /// </summary>
        public void MonitorExit()
        {
            Monitor.Exit(m_cacheLock);
        }

        /// <summary>
        /// Returns "" when the key is absent or the read fails, so a missing version always differs
        /// from a configured non-empty one.
        /// </summary>
        private string FileDataVersion
        {
            get
            {
                string dataVersion;
                if (TryGetValue(DataVersionKey, out dataVersion))
                {
                    return dataVersion;
                }
                
                return "";
            }
            set
            {
                // Rejecting empty values keeps the "" returned for a missing key distinct from a
                // stored version.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("DataVersion must not be null or empty");
                }
                AddEntry(DataVersionKey, value);
            }
        }

        private string FileBuddiRegion
        {
            get
            {
                string buddiRegion;
                if (TryGetValue(BuddiRegionKey, out buddiRegion))
                {
                    return buddiRegion;
                }
                return "";
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("BuddiRegion must not be null or empty");
                }
                AddEntry(BuddiRegionKey, value);
            }
        }

        /// <summary>
        /// This method stores the recording of the day given is UtcNow to what is called the CHANGE_DATE key in the cache.
        /// Used to check if the information stored in cache file could use updating. Read in web service's data version api.
        /// </summary>
        public void AddDate()
        {
            DateTime currentDate = DateTime.UtcNow;
            // Example: 7 March 2024 UTC becomes "2024/3/7". Any reader of ChangeDateKey depends on
            // this exact format.
            string dateStamp = string.Format("{0}/{1}/{2}", currentDate.Year, currentDate.Month, currentDate.Day);
            AddEntry(ChangeDateKey, dateStamp);
        }

        /// <summary>
        /// This method creates the cache frim scratch. It deletes the old db then creates a new one with a check date, data version, and buddi region.
        /// </summary>
        public void Clear()
        {
            lock (m_cacheLock)
            {
                try
                {
                    CloseDb();
                    DeleteDb();
                    CreateAndOpenDb();
                    AddDate(); // add the date of recording into new empty cache file

                    //
                    // Bentley internal - doing the above functions does not add the neccessary information for the data version and buddi region.
                    // This information will be re-added so that recommendation service works.
                    //
                    FileDataVersion = m_dataVersion;
                    FileBuddiRegion = m_buddiRegion;
                }
                catch (Exception ex)
                {
                    LogDbException("Clear the entire cache and set new date", ex);
                }
            }
        }

        public void AddEntry(string key, string value)
        {
            lock (m_cacheLock)
            {
                try
                {
                    
                    // With no open connection the write is dropped silently and only counted as an
                    // error.
                    if (null == m_sqliteConnection)
                    {
                        m_cacheErrors ++;
                        return;
                    }

                    // REPLACE relies on Key being the PRIMARY KEY, so a duplicate key overwrites
                    // the old value instead of adding a row.
                    string sql = string.Format("REPLACE INTO {0} ({1}, {2}) VALUES (@key, @value)",
                        KEY_VALUE_TABLE, KEY_COLUMN, VALUE_COLUMN);
                    var sqlCommand = new SQLiteCommand(sql, m_sqliteConnection);
                    sqlCommand.Parameters.AddWithValue("@key", key);
                    sqlCommand.Parameters.AddWithValue("@value", value);
                    sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // The logged message includes the full value, so large cached payloads end up
                    // in the log.
                    string operation = string.Format("add key \"{0}\" and value \"{1}\" to the cache", key, value);
                    LogDbException(operation, ex);
                }
            }
        }

        public void ClearEntry(string key)
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (null == m_sqliteConnection)
                    {
                        return;
                    }

                    string sql = string.Format("DELETE FROM {0} WHERE {1} = @id",
                        KEY_VALUE_TABLE, KEY_COLUMN);
                    var sqlCommand = new SQLiteCommand(sql, m_sqliteConnection);
                    sqlCommand.Parameters.AddWithValue("@id", key);
                    sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string operation = string.Format("clear entry with key \"{0}\" from the cache", key);
                    LogDbException(operation, ex);
                }
            }
        }

        public bool TryGetValue(string key, out string value)
        {
            lock (m_cacheLock)
            {
                value = null;
                try
                {
                    if (null == m_sqliteConnection)
                    {
                        m_cacheErrors++;
                        return false;
                    }

                    string sql = string.Format("SELECT * FROM {0} WHERE {1} = @id",
                        KEY_VALUE_TABLE, KEY_COLUMN);

                    var sqlCommand = new SQLiteCommand(sql, m_sqliteConnection);
                    sqlCommand.Parameters.AddWithValue("@id", key);
                    // Key is the primary key, so at most one row matches and a single Read is
                    // enough.
                    SQLiteDataReader reader = sqlCommand.ExecuteReader();
                    if (reader.Read())
                    {
                        // The column name lookup is case-insensitive, which makes "value" match
                        // Value. A NULL value would make the cast throw, and that is counted as an
                        // error.
                        value = (string) reader["value"];
                        m_cacheHits++;
                        return true;
                    }
                    m_cacheMisses++;
                    return false;
                }
                catch (Exception ex)
                {
                    m_cacheErrors++;
                    string operation = string.Format("retrieve value for key \"{0}\" from the cache", key);
                    LogDbException(operation, ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// This function will be called from the constructor. This function will make sure that the cache file
        /// exists. If it does not exist it will create one and the information inside. If it does exist it will check
        /// that the versions are still accurate. If they are not it will delete the old file and write into a new one.
        /// This function will also ensure that two clients don't enter different areas of code and create the cache file
        /// at the same time.
        /// </summary>
        private void StartupDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // When an existing file cannot be opened, Clear rebuilds it; a version or
                    // region mismatch also forces a rebuild. A new file gets the table but not the
                    // date, version or region keys.
                    if (File.Exists(m_cacheDbPath))
                    {
                        OpenDb();
                        if (null == m_sqliteConnection)
                        {
                            Clear();
                        }

                        // If the Clear above also failed, both reads return "" and Clear is
                        // attempted again.
                        if (FileDataVersion != m_dataVersion ||
                            FileBuddiRegion != m_buddiRegion)
                        {
                            Clear();
                        }
                    }
                    else
                    {
                        CreateAndOpenDb();
                    }
                }
                catch (Exception ex)
                {
                    LogDbException("start up the cache", ex);
                }
            }
        }

        /// <summary>
        /// This function will be called from Clear(). This function is the first part of clearing the cache.
        /// It deletes the old file for creating a new one in CreateAndOpenDb()
        /// </summary>
        private void DeleteDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    CloseDb();

                    // Forces finalization of dangling SQLite objects that can keep the file
                    // locked, which would otherwise make File.Delete fail.
                    System.GC.Collect(); // This is here so that all dangling references to the cache stream will be eliminated before attempting to delete the cache.

                    if (File.Exists(m_cacheDbPath))
                    {
                        File.Delete(m_cacheDbPath);
                    }
                }
                catch (Exception ex)
                {
                    LogDbException("delete the cache", ex);
                }
            }
        }

        /// <summary>
        /// This function will be called from StartupDb() and Clear(). The function begins by creating the cache file. It then opens the db.
        /// It then creates the default table, which is called KeyValuePairs and has two columns - key and value
        /// </summary>
        private void CreateAndOpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // CreateFile overwrites any existing file with an empty database.
                    SQLiteConnection.CreateFile(m_cacheDbPath);
                    OpenDb();

                    // TEXT PRIMARY KEY makes keys unique, which the REPLACE in AddEntry depends
                    // on.
                    string sql = string.Format("CREATE TABLE {0} ({1} TEXT PRIMARY KEY, {2} TEXT)",
                        KEY_VALUE_TABLE, KEY_COLUMN, VALUE_COLUMN);
                    var sqlCommand = new SQLiteCommand(sql, m_sqliteConnection);
                    sqlCommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    LogDbException("create the cache DB", ex);
                    // A null connection marks the cache as unusable; every other method checks for
                    // it and degrades to a no-op or a miss.
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Opens the cache so that Clearing the cache, Adding Entries, and Clearing Entries can operate more quickly.
        /// This reduces the overhead of opening and closing the connection for each interaction with the cache.
        /// </summary>
        private void OpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Opening a path that does not exist creates an empty database without the
                    // table, so later queries fail and are logged.
                    // Not enlisted: Mono's WCF leaves an ambient transaction on the thread that opened the hosts.
                    string connectionString = string.Format("Data Source={0};Version=3;Enlist=False;", m_cacheDbPath);
                    m_sqliteConnection = new SQLiteConnection(connectionString);
                    m_sqliteConnection.Open();
                }
                catch (Exception ex)
                {
                    LogDbException("open the cache DB", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// This closes a cache connection that has previously been opened.
        /// </summary>
        private void CloseDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (null != m_sqliteConnection)
                    {
                        m_sqliteConnection.Close();
                    }
                    // Cleared even after a successful Close so that the null checks treat the
                    // cache as closed.
                    m_sqliteConnection = null;
                }
                catch (Exception ex)
                {
                    LogDbException("close the cache", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Handles reporting a logged message, but that reporting is named for enhanced readability.
        /// </summary>
        /// <param name="operation">The body of text to log.</param>
        /// <param name="e">The exception that will be logged.</param>
        private void LogDbException(string operation, Exception e)
        {
            Logging.OperationError(operation, e);
        }
    }
}
