using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Globalization;
using Bentley.Connect.Advisor.Logging;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// A class that handles caching via a sqlite database
    /// </summary>
    class CacheDb
    {
        /// <summary>
        /// The name of the key value table in the cache
        /// </summary>
        private const string KEY_VALUE_TABLE = "KeyValuePairs";
        /// <summary>
        /// The name of the key column in the cache
        /// </summary>
        private const string KEY_COLUMN = "Key";
        /// <summary>
        /// The name of the value column in the cache
        /// </summary>
        private const string VALUE_COLUMN = "Value";

        /// <summary>
        /// The key used to access the change date metadata in the cache
        /// </summary>
        public const string ChangeDateKey = "CHANGE_DATE";
        /// <summary>
        /// The key used to access to the data version metadata in the cache
        /// </summary>
        public const string DataVersionKey = "DATA_VERSION";

        /// <summary>
        /// The filepath of the cache
        /// </summary>
        private readonly string m_cacheDbPath;
        /// <summary>
        /// The data version of this cache
        /// </summary>
        private readonly string m_dataVersion;
        /// <summary>
        /// The connection to the SQLite database
        /// </summary>
        private SQLiteConnection m_sqliteConnection;
        /// <summary>
        /// A lock for this cache
        /// </summary>
        private Object m_cacheLock = new Object();

        /// <summary>
        /// The number of cache hits
        /// </summary>
        private int m_cacheHits;
        /// <summary>
        /// The number of cache misses
        /// </summary>
        private int m_cacheMisses;
        /// <summary>
        /// The number of cache errors when attempting to retrieve information from the cache
        /// </summary>
        private int m_cacheErrors;

        /// <summary>
        /// Constructs a CacheDb
        /// </summary>
        /// <param name="path">The path to the cache database</param>
        /// <param name="dataVersion">The data version of this cache</param>
        public CacheDb(string path, string dataVersion)
        {
            m_cacheDbPath = path;
            m_dataVersion = dataVersion;
            // The database is opened and checked during construction. A failure is only logged,
            // and the instance is still returned; reads then miss and writes are dropped.
            StartupDb();
        }

        /// <summary>
        /// Enters the monitor lock for this cache
        /// </summary>
        public void MonitorEnter()
        {
            // Lets a caller hold the cache lock across several calls. Monitor is reentrant on the
            // same thread, so the locking methods still work inside, and each MonitorEnter needs a
            // matching MonitorExit on that same thread.
            System.Threading.Monitor.Enter(m_cacheLock);
        }

        /// <summary>
        /// Exits the monitor lock for this cache
        /// </summary>
        public void MonitorExit()
        {
            System.Threading.Monitor.Exit(m_cacheLock);
        }

        /// <summary>
        /// The data version of the cache on file, if any
        /// </summary>
        private string FileDataVersion
        {
            get
            {
                string value;
                if (TryGetValue(DataVersionKey, out value))
                {
                    return value;
                }
                // A missing entry, a missing connection and a read error all give "", which
                // StartupDb treats as a version mismatch.
                return "";
            }
            set
            {
                // Rejecting empty values keeps a stored version distinct from the "" returned when
                // none is stored.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("DataVersion must not be null or empty");
                }
                AddEntry(DataVersionKey, value);
            }
        }

        /// <summary>
        /// Adds the current date to the database
        /// </summary>
        public void AddDate()
        {
            DateTime time = DateTime.UtcNow;
            // Uses UTC, with no zero padding: month 3, day 7 is stored as "<year>/3/7".
            string date = $"{time.Year}/{time.Month}/{time.Day}";
            AddEntry(ChangeDateKey, date);
        }

        /// <summary>
        /// Clears the entire cache and sets the date
        /// </summary>
        public void Clear()
        {
            // Monitor locks are reentrant, so the nested locks taken by DeleteDb, CreateAndOpenDb
            // and the others do not block this thread.
            lock (m_cacheLock)
            {
                try
                {
                    CloseDb();
                    DeleteDb();
                    CreateAndOpenDb();
                    AddDate();
                    // The data version is written last. If an earlier step throws, it is not
                    // written, and the next start-up sees a mismatch and rebuilds again.
                    FileDataVersion = m_dataVersion;
                }
                catch (Exception e)
                {
                    LogDbException("Clear the entire cache and set new date", e);
                }
            }
        }

        /// <summary>
        /// Adds the given key - value pair to the cache, replacing a previous if it exists
        /// </summary>
        /// <param name="key">The key for the value to add</param>
        /// <param name="value">The value to be added</param>
        public void AddEntry(string key, string value)
        {
            lock (m_cacheLock)
            {
                try
                {
                    // With no connection the write is dropped and counted as an error; nothing is
                    // thrown.
                    if (m_sqliteConnection == null)
                    {
                        m_cacheErrors++;
                        return;
                    }
                    // Key is the primary key, so REPLACE removes any row with the same key before
                    // inserting. There is always at most one row per key.
                    string sql =
                        $"REPLACE INTO {KEY_VALUE_TABLE} ({KEY_COLUMN}, {VALUE_COLUMN}) VALUES (@key, @value)";
                    using (SQLiteCommand replaceCommand = new SQLiteCommand(sql, m_sqliteConnection))
                    {
                        replaceCommand.Parameters.AddWithValue("@key", key);
                        replaceCommand.Parameters.AddWithValue("@value", value);
                        replaceCommand.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    string operation = $"add key \"{key}\" and value \"{value}\" to the cache";
                    LogDbException(operation, e);
                }
            }
        }

        /// <summary>
        /// Clears the entry of the given key from the cache
        /// </summary>
        /// <param name="key"></param>
        public void ClearEntry(string key)
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Unlike AddEntry and TryGetValue, a missing connection is not counted as an
                    // error here.
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }
                    string sql =
                        $"DELETE FROM {KEY_VALUE_TABLE} WHERE {KEY_COLUMN} = @id";
                    using (SQLiteCommand removeCommand = new SQLiteCommand(sql, m_sqliteConnection))
                    {
                        removeCommand.Parameters.AddWithValue("@id", key);
                        removeCommand.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    string operation = $"clear entry with key \"{key}\" from the cache";
                    LogDbException(operation, e);
                }
            }
        }

        /// <summary>
        /// Attempts to get a value from the cache by the given key
        /// </summary>
        /// <param name="key">The key for the value read from the cache</param>
        /// <param name="value">The value read from the cache, or <c>null</c> otherwise</param>
        /// <returns>Whether or not we were able to get the value from the cache</returns>
        public bool TryGetValue(string key, out string value)
        {
            lock (m_cacheLock)
            {
                // value stays null on every false return: a miss, a missing connection or an
                // exception.
                value = null;
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        m_cacheErrors++;
                        return false;
                    }
                    string sql =
                        $"SELECT * FROM {KEY_VALUE_TABLE} WHERE {KEY_COLUMN} = @id";
                    using (SQLiteCommand readCommand = new SQLiteCommand(sql, m_sqliteConnection))
                    {
                        readCommand.Parameters.AddWithValue("@id", key);
                        using (SQLiteDataReader reader = readCommand.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // A NULL stored value fails this cast. The exception is caught
                                // below and counted as an error, not a hit.
                                value = (string)reader["value"];
                                m_cacheHits++;
                                return true;
                            }
                            m_cacheMisses++;
                            return false;
                        }
                    }
                }
                catch (Exception e)
                {
                    m_cacheErrors++;
                    string operation = $"retrieve value for key \"{key}\" from the cache";
                    LogDbException(operation, e);
                    return false;
                }
            }
        }

        /// <summary>
        /// Starts up the cache, opening the database and checking date and data version
        /// </summary>
        private void StartupDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // An existing file is kept only if it opens and its stored data version equals
                    // this one. Otherwise it is deleted and rebuilt.
                    if (File.Exists(m_cacheDbPath))
                    {
                        OpenDb();
                        if (m_sqliteConnection == null)
                        {
                            // After a successful rebuild the stored version matches, so the check
                            // below does not clear a second time. If the rebuild failed, the check
                            // fails again and Clear runs once more.
                            Clear();
                        }
                        if (FileDataVersion != m_dataVersion)
                        {
                            Clear();
                        }
                    }
                    else
                    {
                        // A new file gets the same seeding as Clear: the table, the feed defaults,
                        // the date, then the data version.
                        CreateAndOpenDb();
                        AddDate();
                        FileDataVersion = m_dataVersion;
                    }
                }
                catch (Exception e)
                {
                    LogDbException("start up the cache", e);
                }
            }
        }

        /// <summary>
        /// Close and delete the cache
        /// </summary>
        private void DeleteDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Closing first releases the SQLite handle on the file so it can be deleted.
                    CloseDb();
                    if (File.Exists(m_cacheDbPath))
                    {
                        File.Delete(m_cacheDbPath);
                    }
                }
                catch (Exception e)
                {
                    LogDbException("delete the cache", e);
                }
            }
        }
        /// <summary>
        /// Create and open the cache, startup the cache
        /// </summary>
        private void CreateAndOpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // make sure the parent directories exist
                    string basePath = Path.GetDirectoryName(m_cacheDbPath);
                    if (!Directory.Exists(basePath))
                    {
                        Directory.CreateDirectory(basePath);
                    }
                    // CreateFile makes an empty database file and overwrites one already there.
                    SQLiteConnection.CreateFile(m_cacheDbPath);
                    OpenDb();
                    
                    // create the key value table
                    string sql =
                        $"CREATE TABLE {KEY_VALUE_TABLE} ({KEY_COLUMN} TEXT PRIMARY KEY, {VALUE_COLUMN} TEXT)";
                    using (SQLiteCommand createTableCommand = new SQLiteCommand(sql, m_sqliteConnection))
                    {
                        createTableCommand.ExecuteNonQuery();
                    }

                    AddEntry(RSSFeedSettings.m_Keys.SHOW_POPUP_DIALOG.ToString(), RSSFeedSettings.DefaultShowPopup.ToString());
                    AddEntry(RSSFeedSettings.m_Keys.REFRESH_RATE_IN_MINUTES.ToString(), RSSFeedSettings.DefaultRefreshRateInMinutes.ToString());
                    // The fixed en-US culture keeps the stored timestamp independent of the user's
                    // regional settings, so the same format string can parse it back.
                    AddEntry(RSSFeedSettings.m_Keys.LAST_UPDATE_DATETIME.ToString(), RSSFeedSettings.DefaultLastUpdateTime.ToString(RSSFeedSettings.DateTimeFormatString, new CultureInfo("en-US")));
                }
                catch (Exception e)
                {
                    LogDbException("create the cache DB", e);
                    // A half-built database is abandoned. Later calls then see no connection and
                    // return at once, instead of using a file without the table or defaults.
                    m_sqliteConnection = null;
                }
            }
        }
        /// <summary>
        /// Open the database for the cache
        /// </summary>
        private void OpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Version=3 selects the SQLite 3 file format.
                    string connectionString = string.Format(
                        "Data Source={0};Version=3;", 
                        m_cacheDbPath);
                    m_sqliteConnection = new SQLiteConnection(connectionString);
                    m_sqliteConnection.Open();
                }
                catch (Exception e)
                {
                    LogDbException("open the cache DB", e);
                    // A null connection is the signal every other method checks for an unavailable
                    // database.
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Close the database for the cache
        /// </summary>
        private void CloseDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        m_sqliteConnection.Close();
                    }
                    // The field is cleared even if Close throws, so a failed connection is never
                    // reused.
                    m_sqliteConnection = null;
                }
                catch (Exception e)
                {
                    LogDbException("close the cache", e);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Log an exception at error level
        /// </summary>
        /// <param name="operation">The operation being performed when the exception occurred</param>
        /// <param name="e">The exception</param>
        private void LogDbException(string operation, Exception e)
        {
            // Failures are only logged; database exceptions never leave this class.
            CALogger.Instance.Error(operation, e);
        }
    }
}
