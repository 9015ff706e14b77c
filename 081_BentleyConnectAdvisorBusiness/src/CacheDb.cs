/*
 * Keeps string key/value pairs in a single-table SQLite file and stamps that file with a change
 * date and a data version. The constructor opens an existing file or creates a new one, and wipes
 * and rebuilds it when the open fails or the stored version differs from the one passed in. Every
 * operation takes the same lock object, and most failures are logged instead of thrown. When the
 * connection is null, reads return false and writes are skipped, so callers carry on without the
 * cache. MonitorEnter and MonitorExit let callers hold that lock across several calls.
 */
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Logging;
using System;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Bentley.Connect.Advisor.Business
{

    /// <summary>
    /// Each instance owns one database file and one connection, both guarded by m_cacheLock.
    /// </summary>
    public class CacheDb
    {

        #region Fields - Const

        /* key/value pair table */
        private const string KEY_VALUE_TABLE = "KeyValuePairs";
        private const string KEY_COLUMN = "Key";
        /// <summary>
        /// Key is the primary key of the table, so each key holds at most one row.
        /// </summary>
        private const string VALUE_COLUMN = "Value";

        /* known key names */
        public const string ChangeDateKey = "CHANGE_DATE";
        /// <summary>
        /// The value stored under this key is compared with the constructor's dataVersion at
        /// startup, and any difference wipes the file.
        /// </summary>
        public const string DataVersionKey = "DATA_VERSION";

        #endregion

        #region Fields - Instance

        private readonly string m_cacheDbPath;
        private readonly string m_dataVersion;
        /// <summary>
        /// Set to null by a failed open or create and by CloseDb; AddEntry, ClearEntry and
        /// TryGetValue check it before touching the database.
        /// </summary>
        private SQLiteConnection m_sqliteConnection; // don't assume this will be non-null
        /// <summary>
        /// C# lock is reentrant, so nested calls such as StartupDb calling Clear calling AddEntry
        /// on one thread do not deadlock.
        /// </summary>
        private readonly object m_cacheLock = new object();

        /// <summary>
        /// Only TryGetValue and AddEntry change these: a hit is a found key, a miss is a lookup
        /// with no row, and an error is a null connection or, in TryGetValue, a caught exception.
        /// </summary>
        private int m_cacheHits, m_cacheMisses, m_cacheErrors;

        #endregion

        #region Construction

        public CacheDb(string path, string dataVersion)
        {
            m_cacheDbPath = path;
            m_dataVersion = dataVersion;
            // StartupDb runs inside the constructor and never rethrows, so construction succeeds
            // even when the file is unusable.
            StartupDb();
        }

        #endregion

        #region Cache Locking
        /// <summary>
        /// Pair every call with MonitorExit on the same thread; because the lock is reentrant, the
        /// cache methods still run while the caller holds it.
        /// </summary>
        public void MonitorEnter()
        {
            Monitor.Enter(m_cacheLock);
        }

        public void MonitorExit()
        {
            // Monitor.Exit throws SynchronizationLockException if the calling thread does not hold
            // the lock.
            Monitor.Exit(m_cacheLock);
        }

        #endregion

        #region Cache Operations

        public void AddDate()
        {
            DateTime now = DateTime.UtcNow;
            // Uses UTC with no zero padding, so single-digit months and days are written as one
            // digit.
            string dateString = string.Format("{0}/{1}/{2}", now.Year, now.Month, now.Day);
            AddEntry(ChangeDateKey, dateString);
        }

        public void Clear()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // The connection is closed before the file is deleted, and the date and
                    // version are written last so the next startup finds a matching version.
                    CloseDb();
                    DeleteDb();
                    CreateAndOpenDb();
                    AddDate();
                    // The setter throws on a null or empty version; the catch below logs that
                    // error.
                    FileDataVersion = m_dataVersion;
                }
                catch (Exception e)
                {
                    LogDbException("Clear the entire cache and set new date", e);
                }
            }
        }

        public void AddEntry(string key, string value)
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        ++m_cacheErrors;
                        return;
                    }

                    // REPLACE overwrites any row with the same primary key, so adding a duplicate
                    // key keeps only the latest value.
                    string cmd = string.Format(
                        "REPLACE INTO {0} ({1}, {2}) VALUES (@key, @value)",
                        KEY_VALUE_TABLE, KEY_COLUMN, VALUE_COLUMN);
                    SQLiteCommand add = new SQLiteCommand(cmd, m_sqliteConnection);
                    add.Parameters.AddWithValue("@key", key);
                    add.Parameters.AddWithValue("@value", value);
                    add.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // The logged message includes both the key and the value.
                    string opName = string.Format("add key \"{0}\" and value \"{1}\" to the cache", key, value);
                    LogDbException(opName, e);
                }
            }
        }

        public void ClearEntry(string key)
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Unlike AddEntry and TryGetValue, a null connection here returns without
                    // counting an error.
                    if (m_sqliteConnection == null)
                        return;

                    string cmd = string.Format("DELETE FROM {0} WHERE {1} = @id", KEY_VALUE_TABLE, KEY_COLUMN);
                    SQLiteCommand remove = new SQLiteCommand(cmd, m_sqliteConnection);
                    remove.Parameters.AddWithValue("@id", key);
                    remove.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    string opName = string.Format("clear entry with key \"{0}\" from the cache", key);
                    LogDbException(opName, e);
                }
            }
        }

        public bool TryGetValue(string key, out string value)
        {
            lock (m_cacheLock)
            {
                // value stays null on every path that returns false.
                value = null;
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        ++m_cacheErrors;
                        return false;
                    }

                    string cmd = string.Format("SELECT * FROM {0} WHERE {1} = @id", KEY_VALUE_TABLE, KEY_COLUMN);
                    using (SQLiteCommand query = new SQLiteCommand(cmd, m_sqliteConnection))
                    {
                        query.Parameters.AddWithValue("@id", key);
                        using (SQLiteDataReader reader = query.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // Only the first row is read; the primary key allows at most one.
                                value = (string)reader["value"];
                                ++m_cacheHits;
                                return true;
                            }
                            else
                            {
                                ++m_cacheMisses;
                                return false;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ++m_cacheErrors;
                    string opName = string.Format("retrieve value for key \"{0}\" from the cache", key);
                    LogDbException(opName, e);
                    return false;
                }
            }
        }

        #endregion

        #region DB Operations

        /// <summary>
        /// Initialize the file for our cache. This will log exceptions but not rethrow
        /// </summary>
        private void StartupDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (File.Exists(m_cacheDbPath))
                    {
                        // On failure OpenDb logs the error and leaves the connection null instead
                        // of throwing.
                        OpenDb();

                        /* if we have a file but couldn't open it for some reason, 
                         * reset it (clear everything) now */
                        if (m_sqliteConnection == null)
                        {
                            // Clear deletes and recreates the file, reseeding the defaults, date
                            // and version.
                            Clear();
                        }

                        // If Clear above failed, the connection is null, the version reads as ""
                        // and this check clears again. A file stamped "2" opened with "3" is also
                        // wiped, and its stored entries are replaced by the seeded defaults.
                        if (FileDataVersion != m_dataVersion)
                        {
                            Clear();
                        }
                    }
                    else
                    {
                        // On first run there is no file yet, so it is created and stamped just as
                        // Clear does.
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

        private void DeleteDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Closing first releases the connection's handle on the file before it is
                    // deleted.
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

        private void CreateAndOpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    string dirName = Path.GetDirectoryName(m_cacheDbPath);
                    if (!Directory.Exists(dirName))
                    {
                        Directory.CreateDirectory(dirName);
                    }
                    // CreateFile writes an empty database file that the table is then created in.
                    SQLiteConnection.CreateFile(m_cacheDbPath);
                    OpenDb();
                    // TEXT PRIMARY KEY enforces the unique keys that AddEntry's REPLACE relies on.
                    string cmd = string.Format("CREATE TABLE {0} ({1} TEXT PRIMARY KEY, {2} TEXT)",
                        KEY_VALUE_TABLE, KEY_COLUMN, VALUE_COLUMN);
                    SQLiteCommand createTable = new SQLiteCommand(cmd, m_sqliteConnection);
                    createTable.ExecuteNonQuery();
                 
                    // These calls seed the default settings, so a fresh or cleared cache always
                    // starts with them.
                    AddEntry(Bentley.Connect.Advisor.Entity.Enums.m_Keys.ShowPopup.ToString(), RSSFeedSettings.DefaultShowPopup.ToString());
                    AddEntry(Bentley.Connect.Advisor.Entity.Enums.m_Keys.IntervalTime.ToString(), RSSFeedSettings.DefaultRefreshRateInMinutes.ToString());
                    // The date is formatted with the en-US culture, so the stored text does not
                    // depend on the machine's culture.
                    AddEntry(Bentley.Connect.Advisor.Entity.Enums.m_Keys.LastUpdateTime.ToString(), RSSFeedSettings.DefaultLastUpdateTime.ToString(RSSFeedSettings.DateTimeFormatString, new CultureInfo("en-US")));
                }
                catch (Exception e)
                {
                    LogDbException("create the cache DB", e);
                    // Any failure while creating leaves the connection null, so later operations
                    // skip the database.
                    m_sqliteConnection = null;
                }
            }
        }

        private void OpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Version=3 selects the SQLite 3 file format.
                    string dsn = string.Format("Data Source={0};Version=3;", m_cacheDbPath);
                    m_sqliteConnection = new SQLiteConnection(dsn);
                    m_sqliteConnection.Open();
                }
                catch (Exception e)
                {
                    LogDbException("open the cache DB", e);
                    m_sqliteConnection = null;
                }
            }
        }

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
                    // The reference is cleared on both the success and failure paths, so a closed
                    // connection is never reused.
                    m_sqliteConnection = null;
                }
                catch (Exception e)
                {
                    LogDbException("close the cache", e);
                    m_sqliteConnection = null;
                }
            }
        }

        #endregion

        #region Utility

        private void LogDbException(string operation, Exception e)
        {
            Logger.OperationError(operation, e);
        }

        /// <summary>
        /// Reads and writes the version through the key/value table under DataVersionKey.
        /// </summary>
        private string FileDataVersion
        {
            get
            {
                if (TryGetValue(DataVersionKey, out string value))
                {
                    return value;
                }
                else
                {
                    // A missing or unreadable version yields "", which never equals a non-empty
                    // dataVersion, so StartupDb clears the file.
                    return "";
                }
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // Refusing empty values keeps a blank version from being stored, since that
                    // would look like a missing version.
                    throw new ArgumentException("DataVersion must not be null or empty");
                }
                else
                {
                    AddEntry(DataVersionKey, value);
                }
            }
        }
        #endregion

    } //class
} //namespace
