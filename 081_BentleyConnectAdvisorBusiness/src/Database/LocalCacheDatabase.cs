/*
 * Keeps a local SQLite cache of advisor content in three tables. ContextualLearn holds course
 * rows, LocalCacheData holds one JSON blob per cache name (some scoped to the session's product,
 * generation and release label), and LastUpdatedTime holds per-table refresh stamps. Initialize
 * must run first: it sets the file path, and StartupDb seeds or creates the file, opens the single
 * static connection and adds missing tables. Update methods compare a refresh interval from
 * OrgCASettings with the stored timestamp, fetch new data and rewrite the row. Get methods read
 * and deserialize it. Every connection access takes m_cacheLock, and most methods log failures and
 * return empty results.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.Advisor.Business.DataProviders;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using Newtonsoft.Json;
using PluginContract;

namespace Bentley.Connect.Advisor.Business.Database
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;

    /// <summary>
    /// Every member is static, so the whole process shares one connection, one database path and
    /// one OrgCASettings dictionary; there is no per-instance state.
    /// </summary>
    public class LocalCacheDatabase
    {

        #region Private Methods

        /// <summary>
        /// Brings the database to a usable state and reports whether that ran without an escaping
        /// exception. The C# lock is re-entrant for the same thread, so the nested calls to OpenDb,
        /// Clear and the table builders, which take m_cacheLock again, do not deadlock.
        /// </summary>
        private static bool StartupDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (!File.Exists(m_localCacheDbPath))
                    {
                        try
                        {
                            // The seed file is looked up next to the executing assembly, in its
                            // "database" subfolder, under the same file name the cache uses, for
                            // example <install dir>\database\<LocalCacheDbPath>.
                            string sourceFile = Path.GetDirectoryName(
                                 new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath) +
                             "\\database\\" + Constants.LocalCacheDbPath;
                            // File.Copy is called with overwrite false, so an existing file is
                            // never replaced. A failed copy is only logged, and the existence
                            // check below then sends control to CreateAndOpenDb.
                            string destFile = m_localCacheDbPath;

                            //copy local cache DB from installation
                            File.Copy(sourceFile, destFile, false);
                        }
                        catch (Exception e)
                        {
                            Logger.Error("LocalCacheDatabase StartupDb: copying localcacheDB from installation failed", e);
                        }
                    }

                    // Checked again because the copy above may have failed, leaving no file
                    // behind.
                    if (File.Exists(m_localCacheDbPath))
                    {
                        OpenDb();
                        // OpenDb leaves the connection null when opening fails, and Clear then
                        // closes and reopens through CreateAndOpenDb for one more attempt.
                        if (m_sqliteConnection == null)
                        {
                            Clear();
                        }
                        // Tables are created only when absent, so a seeded file missing a table
                        // gets it added, while existing tables are never altered. If the
                        // connection is still null, TableExists returns false and each Create
                        // method returns early without doing anything.
                        if (!TableExists(ContextualLearn, m_sqliteConnection))
                        {
                            CreateContextualLearnTable();
                        }
                        if (!TableExists(LastUpdatedTime, m_sqliteConnection))
                        {
                            CreateLastUpdatedTimeTable();
                        }
                        if (!TableExists(LocalCacheData, m_sqliteConnection))
                        {
                            CreateLocalCacheDataTable();
                        }
                    }
                    else
                    {
                        // No seed file could be copied, so an empty database file is created and
                        // the tables are built from scratch.
                        CreateAndOpenDb();
                    }
                    // This returns true even when the connection ended up null. In that case every
                    // reader and writer below sees the null connection and returns empty results
                    // or does nothing.
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase StartupDb", ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Creates the file and its directory if needed, opens the connection if it is not already
        /// open, and adds any missing tables. On any exception the connection is set to null so
        /// later callers treat the cache as unavailable.
        /// </summary>
        private static void CreateAndOpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (!File.Exists(m_localCacheDbPath))
                    {
                        string dbDir = Path.GetDirectoryName(m_localCacheDbPath);

                        if (!Directory.Exists(dbDir))
                        {
                            Directory.CreateDirectory(dbDir);
                        }
                        // CreateFile makes an empty database file. The tables are then added by
                        // the Create methods below, once the connection is open.
                        SQLiteConnection.CreateFile(m_localCacheDbPath);
                    }
                    // An already open connection is reused, so calling this repeatedly does not
                    // leak connections. A closed or missing one is replaced through OpenDb.
                    if (m_sqliteConnection == null || !(m_sqliteConnection.State == System.Data.ConnectionState.Open))
                        OpenDb();
                    if (!TableExists(ContextualLearn, m_sqliteConnection))
                    {
                        CreateContextualLearnTable();
                    }
                    if (!TableExists(LastUpdatedTime, m_sqliteConnection))
                    {
                        CreateLastUpdatedTimeTable();
                    }
                    if (!TableExists(LocalCacheData, m_sqliteConnection))
                    {
                        CreateLocalCacheDataTable();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase CreateAndOpenDb", ex);
                    // A null connection is the shared signal for "cache unavailable" that every
                    // public method checks before touching the database.
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Looks the name up in sqlite_master, where SQLite lists every table in the file. The name
        /// is bound as a parameter. Any failure, including a null connection, returns false, and
        /// the caller then attempts a create that is skipped when the connection is null.
        /// </summary>
        private static bool TableExists(string tableName, SQLiteConnection connection)
        {
            lock (m_cacheLock)
            {
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Connection = connection;
                        cmd.CommandText =
                            "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
                        cmd.Parameters.AddWithValue("@name", tableName);
                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
                            // Any returned row means the table exists; the row's contents are not
                            // needed.
                            if (reader.Read())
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

        /// <summary>
        /// The field is cleared on both the success and error paths, so a later OpenDb always
        /// builds a new connection object rather than reusing a closed one.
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
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase CloseDb", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Builds a SQLite Version 3 connection string from m_localCacheDbPath, so Initialize must
        /// have set the path beforehand. On failure, the null connection makes callers fall back to
        /// empty results.
        /// </summary>
        private static void OpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    string connectionString = String.Format("Data Source={0};Version=3;",
                        m_localCacheDbPath);
                    m_sqliteConnection = new SQLiteConnection(connectionString);
                    m_sqliteConnection.Open();
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase OpenDb", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// CourseID is the primary key, so the INSERT OR REPLACE in UpdateContextualLearnTable
        /// overwrites a course that appears twice in the fetched data. The NOT NULL text columns
        /// are satisfied because ToColumnText turns nulls into empty strings.
        /// </summary>
        private static void CreateContextualLearnTable()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }

                    const string createSql =
                        "CREATE TABLE ContextualLearn (CourseID INT NOT NULL," +
                        "LastUpdatedDate datetime,ParentCourseID INT NOT NULL," +
                        "Description TEXT,CourseURL VARCHAR(512),Title VARCHAR(512) NOT NULL," +
                        "PrimaryProduct VARCHAR(50) NOT NULL,ProductID INT NOT NULL,Duration INT," +
                        "ReleaseDate datetime,CourseLevel VARCHAR(50) NOT NULL,SkillsTaught TEXT," +
                        "Language VARCHAR(50),Generation VARCHAR(25) NOT NULL,ReleaseLabel VARCHAR(512)," +
                        "CourseType VARCHAR(25) NOT NULL,DeliveryType VARCHAR(25) NOT NULL,RelatedProductID VARCHAR(128)," +
                        "Keywords VARCHAR(128),PRIMARY KEY(CourseID))";
                    SQLiteCommand sqlite_cmd = new SQLiteCommand(createSql, m_sqliteConnection);
                    sqlite_cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase CreateContextualLearnTable", ex);
                }
            }
        }

        /// <summary>
        /// One row per table name, keyed by TableName, so INSERT OR REPLACE keeps a single
        /// timestamp per table. Only ContextualLearn writes here; LocalCacheData keeps its stamps
        /// in its own LastUpdatedDate column.
        /// </summary>
        private static void CreateLastUpdatedTimeTable()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }

                    const string createSql =
                        "CREATE TABLE LastUpdatedTime (TableName VARCHAR(50) NOT NULL," +
                        "LastUpdatedDate datetime,PRIMARY KEY(TableName))";
                    SQLiteCommand sqlite_cmd = new SQLiteCommand(createSql, m_sqliteConnection);
                    sqlite_cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase CreateLastUpdatedTimeTable", ex);
                }
            }
        }

        /// <summary>
        /// The key spans CacheName, ProductID, Generation and ReleaseLabel, so scoped caches keep a
        /// separate row for each product, generation and release label. Caches written with only
        /// CacheName leave the other key columns NULL. SQLite treats NULLs in a key as distinct, so
        /// the delete that UpdateLocalCacheDataTable runs before inserting is what keeps those
        /// caches at a single row.
        /// </summary>
        private static void CreateLocalCacheDataTable()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }

                    const string createSql =
                        "CREATE TABLE LocalCacheData (CacheName VARCHAR(50) NOT NULL,ProductID INT NULL," +
                        "Generation VARCHAR(25) NULL,ReleaseLabel VARCHAR(512),Json TEXT NOT NULL,LastUpdatedDate datetime," +
                        "CONSTRAINT PK_LocalCacheData PRIMARY KEY(CacheName,ProductID,Generation,ReleaseLabel))";

                    SQLiteCommand sqlite_cmd = new SQLiteCommand(createSql, m_sqliteConnection);
                    sqlite_cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase CreateLocalCacheDataTable", ex);
                }
            }
        }

        /// <summary>
        /// Returns the stored JSON for a cache name, filtered the same way the row was written: by
        /// name only, by name and product, or by name, product, generation and release label. It
        /// returns an empty string when the connection is null, nothing matches, the stored value
        /// is empty, or the query fails.
        /// </summary>
        public static string GetLocalCacheData(string cacheName)
        {
            string json = string.Empty;

            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        string sqlCommandText = null;
                        SQLiteCommand sqliteCommand = null;

                        // A name with no case here leaves sqliteCommand null. ExecuteReader then
                        // throws, and the catch logs the error and returns an empty string. That
                        // happens for LastUpdatedActiveUserTime, and for "Buddi_" plus any region
                        // other than PROD, QA or DEV.
                        switch (cacheName)
                        {
                            case News:
                            case Events:
                            case LiveCourses:
                            case ProprietaryConfigurations:
                            case CONNECTAdvisorSettings:
                                // The pattern has wildcards on both sides, so it is a substring
                                // match, and SQLite's LIKE ignores ASCII case. "News" matches any
                                // CacheName containing "news".
                                sqlCommandText = "SELECT Json FROM LocalCacheData WHERE CacheName LIKE @cacheName";
                                sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                sqliteCommand.Parameters.AddWithValue("@cacheName", "%" + cacheName + "%");
                                break;
                            case MostRecentLearn:
                            case QuickStarts:
                            case SharepointData:
                                // Scoped caches are matched against the current session's values.
                                // ProductID is stored as a number and compared as text, so
                                // ProductId 12 gives "%12%", which also matches a stored 112.
                                sqlCommandText = "SELECT Json FROM LocalCacheData WHERE CacheName LIKE @cacheName AND ProductID LIKE @productId AND Generation LIKE @generation AND ReleaseLabel LIKE @releaseLabel";
                                sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                sqliteCommand.Parameters.AddWithValue("@cacheName", "%" + cacheName + "%");
                                sqliteCommand.Parameters.AddWithValue("@productId", "%" + Globals.CASessionInformation.ProductId.ToString() + "%");
                                sqliteCommand.Parameters.AddWithValue("@generation", "%" + Globals.CASessionInformation.Generation + "%");
                                //If release label is Empty
                                if (!string.IsNullOrEmpty(Globals.CASessionInformation.ReleaseLabel))
                                    sqliteCommand.Parameters.AddWithValue("@releaseLabel", "%" + Globals.CASessionInformation.ReleaseLabel + "%");
                                else
                                    sqliteCommand.Parameters.AddWithValue("@releaseLabel", "%NA%");
                                break;
                            case MostRecentCommunities:
                            case MostRecentYoutube:
                                // Communities and YouTube items are cached per product only,
                                // matching the columns UpdateLocalCacheDataTable writes for them.
                                sqlCommandText = "SELECT Json FROM LocalCacheData WHERE CacheName LIKE @cacheName AND ProductID LIKE @productId";
                                sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                sqliteCommand.Parameters.AddWithValue("@cacheName", "%" + cacheName + "%");
                                sqliteCommand.Parameters.AddWithValue("@productId", "%" + Globals.CASessionInformation.ProductId.ToString() + "%");
                                break;
                            case Buddi_PROD:
                            case Buddi_QA:
                            case Buddi_DEV:
                            case BrandNames:
                                // These rows are written with "NA" in every scope column and are
                                // found by cache name alone, so they are shared across products.
                                sqlCommandText = "SELECT Json FROM LocalCacheData WHERE CacheName LIKE @cacheName";
                                sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                sqliteCommand.Parameters.AddWithValue("@cacheName", "%" + cacheName + "%");
                                sqliteCommand.Parameters.AddWithValue("@productId", "%NA%");
                                sqliteCommand.Parameters.AddWithValue("@generation", "%NA%");
                                sqliteCommand.Parameters.AddWithValue("@releaseLabel", "%NA%");
                                break;
                        }

                        // When several rows match, the loop keeps the Json of the last row read. A
                        // null or empty column yields an empty string.
                        SQLiteDataReader reader = sqliteCommand.ExecuteReader();
                        while (reader.Read())
                        {
                            json = !string.IsNullOrEmpty(reader[Json_COLUMN].ToString()) ? reader[Json_COLUMN].ToString() : string.Empty;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase GetLocalCacheData (cache: " + cacheName + ")", ex);
                }
            }
            return json;
        }

        /// <summary>
        /// The region is appended to "Buddi_", so "PROD" reads the Buddi_PROD row. The stored JSON
        /// must be a flat string-to-string object. Entries are copied into a new dictionary. On
        /// unparsable JSON the error is logged and an empty dictionary is returned.
        /// </summary>
        public static Dictionary<string, string> GetLocalBuddiUrls(string region)
        {
            Dictionary<string, string> buddiUrls = new Dictionary<string, string>();

            try
            {
                string localBuddiUrls = GetLocalCacheData("Buddi_" + region);
                if (!string.IsNullOrEmpty(localBuddiUrls))
                {
                    Dictionary<string, string> buddiUrlsFromLocalCache = JsonConvert.DeserializeObject<Dictionary<string, string>>(localBuddiUrls);
                    if (buddiUrlsFromLocalCache != null && buddiUrlsFromLocalCache.Count > 0)
                        foreach (KeyValuePair<string, string> serviceUrl in buddiUrlsFromLocalCache)
                        {
                            buddiUrls.Add(serviceUrl.Key, serviceUrl.Value);
                        }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase GetLocalBuddiUrls", ex);
            }
            return buddiUrls;
        }

        /// <summary>
        /// Deserializes the BrandNames row into ProductAttribute items. An empty cache or a failed
        /// parse leaves the empty list created at the start.
        /// </summary>
        public static List<ProductAttribute> GetLocalBrandNames()
        {
            List<ProductAttribute> brandNames = new List<ProductAttribute>();

            try
            {
                string localBrandNames = GetLocalCacheData(BrandNames);
                if (!string.IsNullOrEmpty(localBrandNames))
                {
                    brandNames = JsonConvert.DeserializeObject<List<ProductAttribute>>(localBrandNames);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase GetLocalBrandNames ", ex);
            }
            return brandNames;
        }

        /// <summary>
        /// Returns cached SharepointData only while it is still fresh. OrgCASettings is loaded from
        /// the cache first if it is empty, because the freshness interval comes from it.
        /// </summary>
        public static List<CAProperties> GetSharepointData()
        {
            List<CAProperties> sharepointData = new List<CAProperties>();

            try
            {
                if (OrgCASettings == null || OrgCASettings.Count < 1)
                    GetOrganizationCASettingsData();

                // Interval in days: the setting is parsed with double.Parse using the current
                // culture, and a missing key or a value of 0 becomes 1. A non-numeric value
                // throws, and the catch returns the empty list.
                double sharepointRefreshInterval = OrgCASettings.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.SharepointRefreshInterval) ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.SharepointRefreshInterval]) != 0 ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.SharepointRefreshInterval]) : 1 : 1;

                // Stale data is withheld. With a 1-day interval and a last write 30 hours ago, the
                // stamp is before now minus 24 hours, so an empty list is returned. A cache never
                // written reads as DateTime.MinValue and is also treated as stale.
                if (GetLastUpdatedTimeForTable(LocalCacheData, SharepointData) <= DateTime.Now.AddDays(-sharepointRefreshInterval)) return sharepointData;

                string localSharepointData = GetLocalCacheData(SharepointData);
                if (!string.IsNullOrEmpty(localSharepointData))
                {
                    sharepointData = JsonConvert.DeserializeObject<List<CAProperties>>(localSharepointData);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase GetSharepointData", ex);
            }
            return sharepointData;
        }

        /// <summary>
        /// Reads ProprietaryConfigData from the cache into a new dictionary and returns it.
        /// OrgCASettings is replaced only when at least one entry was read, so an empty or missing
        /// cache keeps whatever settings were loaded before.
        /// </summary>
        public static Dictionary<string, string> GetOrganizationCASettingsData()
        {
            Dictionary<string, string> caSettingsData = new Dictionary<string, string>();

            try
            {
                string proprietarySettings = GetLocalCacheData(ProprietaryConfigurations);
                if (!string.IsNullOrEmpty(proprietarySettings))
                {
                    Dictionary<string, string> localCASettings = JsonConvert.DeserializeObject<Dictionary<string, string>>(proprietarySettings);
                    if (localCASettings != null && localCASettings.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> settingItem in localCASettings)
                        {
                            caSettingsData.Add(settingItem.Key, settingItem.Value);
                        }
                        if (caSettingsData != null && caSettingsData.Count > 0)
                            OrgCASettings = caSettingsData;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase GetOrganizationCASettingsData", ex);
            }
            return caSettingsData;
        }

        /// <summary>
        /// Get the Contextual courses from LocalCache
        /// </summary>
        public static List<LearnItem> GetContextualResults(List<string> featureGUIDs, int productID, string generation, string releaseLabel)
        {
            List<LearnItem> adaptiveContextualResultsList = new List<LearnItem>();
            lock (m_cacheLock)
            {
                try
                {
                    int count = featureGUIDs.Count();
                    if (m_sqliteConnection != null)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            string sqlCommandText = null;
                            // Courses for the session's product match, and so do rows whose
                            // ProductID contains 1000. Generation is a substring match.
                            sqlCommandText = "SELECT Title,Description,LastUpdatedDate,CourseType,CourseURL,CourseID,CourseLevel FROM ContextualLearn WHERE ( Keywords LIKE @Criteria AND ( ProductID LIKE @ProductID OR ProductID LIKE '%1000%' ) AND Generation LIKE @Generation )";
                            SQLiteCommand sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                            // There is a leading wildcard only, so Keywords must end with the
                            // GUID. A GUID that occurs only in the middle of the keyword text is
                            // not matched.
                            sqliteCommand.Parameters.AddWithValue("@Criteria", "%" + featureGUIDs[i]);
                            sqliteCommand.Parameters.AddWithValue("@ProductID", "%" + productID.ToString() + "%");
                            sqliteCommand.Parameters.AddWithValue("@Generation", "%" + generation + "%");
                            SQLiteDataReader reader = sqliteCommand.ExecuteReader();
                            while (reader.Read())
                            {
                                LearnItem item = new LearnItem();
                                item.Title = !string.IsNullOrEmpty(reader[Title_COLUMN].ToString()) ? reader[Title_COLUMN].ToString() : string.Empty;
                                item.Description = !string.IsNullOrEmpty(reader[Description_COLUMN].ToString()) ? reader[Description_COLUMN].ToString() : string.Empty;

                                string updatedDate = !string.IsNullOrEmpty(reader[LastUpdatedDate_COLUMN].ToString()) ? reader[LastUpdatedDate_COLUMN].ToString() : string.Empty;
                                item.LastUpdatedDate = updatedDate;
                                // The stored text is parsed with DateTime.Parse. An empty date
                                // becomes DateTime.MinValue, and an unparsable one throws, which
                                // stops the whole lookup in the catch.
                                item.Date = !string.IsNullOrEmpty(updatedDate) ? DateTime.Parse(updatedDate) : DateTime.MinValue;
                                item.CourseType = !string.IsNullOrEmpty(reader[CourseType_COLUMN].ToString()) ? reader[CourseType_COLUMN].ToString() : string.Empty;
                                item.CourseURL = !string.IsNullOrEmpty(reader[CourseURL_COLUMN].ToString()) ? reader[CourseURL_COLUMN].ToString() : string.Empty;
                                item.CourseID = !string.IsNullOrEmpty(reader[CourseID_COLUMN].ToString()) ? reader[CourseID_COLUMN].ToString() : string.Empty;
                                item.CourseLevel = !string.IsNullOrEmpty(reader[CourseLevel_COLUMN].ToString()) ? reader[CourseLevel_COLUMN].ToString() : string.Empty;

                                adaptiveContextualResultsList.Add(item);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase GetContextualResults", ex);
                }
            }
            return adaptiveContextualResultsList;
        }

        /// <summary>
        /// Get Events from Local Cache
        /// </summary>
        public static List<CommonItem> GetEvents()
        {
            // Each cached list below is deserialized as its concrete item type (EventItem here)
            // and then added to a list of CommonItem. An empty cache yields an empty list, and a
            // parse error is logged, returning whatever was added before it.
            List<CommonItem> eventsList = new List<CommonItem>();

            try
            {
                string localDataAccessForProducts = GetLocalCacheData(Events);
                if (!string.IsNullOrEmpty(localDataAccessForProducts))
                {
                    List<EventItem> events = JsonConvert.DeserializeObject<List<EventItem>>(localDataAccessForProducts);

                    foreach (var s in events)
                        eventsList.Add(s);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase GetEvents", ex);
            }
            return eventsList;
        }

        /// <summary>
        /// Get Upcoming Courses from Local Cache
        /// </summary>
        public static List<CommonItem> GetLiveCourses()
        {
            // Reads the LiveCourses row as LiveCoursesItem objects and returns them as CommonItem.
            // Empty or unparsable data gives an empty list.
            List<CommonItem> liveCoursesList = new List<CommonItem>();

            try
            {
                List<LiveCoursesItem> liveCourses = new List<LiveCoursesItem>();
                List<ProductAttribute> productIds = new List<ProductAttribute>();

                string liveCourcesInfo = GetLocalCacheData(LiveCourses);
                if (!string.IsNullOrEmpty(liveCourcesInfo))
                {
                    liveCourses = JsonConvert.DeserializeObject<List<LiveCoursesItem>>(liveCourcesInfo);

                    foreach (var s in liveCourses)
                        liveCoursesList.Add(s);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase GetLiveCourses", ex);
            }
            return liveCoursesList;
        }

        /// <summary>
        /// Get News from Local Cache
        /// </summary>
        public static List<CommonItem> GetNews()
        {
            // News items are stored as RSSItem JSON by UpdateNews and read back here under the
            // News name.
            List<CommonItem> newsList = new List<CommonItem>();

            try
            {
                string localNewsInfo = GetLocalCacheData(News);
                if (!string.IsNullOrEmpty(localNewsInfo))
                {
                    List<RSSItem> jsonNewsInfo = JsonConvert.DeserializeObject<List<RSSItem>>(localNewsInfo);

                    foreach (var s in jsonNewsInfo)
                        newsList.Add(s);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase GetNews", ex);
            }
            return newsList;
        }

        /// <summary>
        /// Get QuickStarts from Local Cache
        /// </summary>
        public static List<CommonItem> GetQuickStarts()
        {
            // QuickStarts rows are scoped to product, generation and release label, so this
            // returns the items cached for the current session's product only.
            List<CommonItem> quickStartsList = new List<CommonItem>();

            try
            {
                string localQuickStarts = GetLocalCacheData(QuickStarts);
                if (!string.IsNullOrEmpty(localQuickStarts))
                {
                    List<LearnItem> learnItems = JsonConvert.DeserializeObject<List<LearnItem>>(localQuickStarts);

                    foreach (var i in learnItems)
                        quickStartsList.Add(i);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase GetQuickStarts", ex);
            }
            return quickStartsList;
        }

        /// <summary>
        /// Get MostRecentLearn from Local Cache
        /// </summary>
        public static List<CommonItem> GetMostRecentLearn()
        {
            // Reads LearnItem JSON written by UpdateMostRecentLearn for the current product,
            // generation and release label.
            List<CommonItem> mostRecentItems = new List<CommonItem>();

            try
            {
                string localMostRecentLearn = GetLocalCacheData(MostRecentLearn);
                if (!string.IsNullOrEmpty(localMostRecentLearn))
                {
                    List<LearnItem> learnItems = JsonConvert.DeserializeObject<List<LearnItem>>(localMostRecentLearn);

                    foreach (var i in learnItems)
                        mostRecentItems.Add(i);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase GetMostRecentLearn", ex);
            }
            return mostRecentItems;
        }

        /// <summary>
        /// Get MostRecentYoutube from Local Cache
        /// </summary>
        public static List<CommonItem> GetMostRecentYoutube()
        {
            // YouTube items are cached per product, so switching product in the session reads a
            // different row.
            List<CommonItem> youtubeItems = new List<CommonItem>();

            try
            {
                string localMostRecentYoutube = GetLocalCacheData(MostRecentYoutube);
                if (!string.IsNullOrEmpty(localMostRecentYoutube))
                {
                    List<YouTubeItem> jsonMostRecentYoutube = JsonConvert.DeserializeObject<List<YouTubeItem>>(localMostRecentYoutube);

                    foreach (var s in jsonMostRecentYoutube)
                        youtubeItems.Add(s);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase GetMostRecentYoutube", ex);
            }
            return youtubeItems;
        }

        /// <summary>
        /// Get MostRecentCommunities from Local Cache
        /// </summary>
        public static List<CommonItem> GetMostRecentCommunities()
        {
            // Community items share the RSSItem type with news but are cached per product under
            // their own name.
            List<CommonItem> communityItems = new List<CommonItem>();

            try
            {
                string localMostRecentCommunities = GetLocalCacheData(MostRecentCommunities);
                if (!string.IsNullOrEmpty(localMostRecentCommunities))
                {
                    List<RSSItem> jsonMostRecentCommunities = JsonConvert.DeserializeObject<List<RSSItem>>(localMostRecentCommunities);

                    foreach (var s in jsonMostRecentCommunities)
                        communityItems.Add(s);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase GetMostRecentCommunities", ex);
            }
            return communityItems;
        }

        /// <summary>
        /// Removes the rows that the matching write would replace, using the same name and scope
        /// patterns as GetLocalCacheData. For ContextualLearn it clears the whole table. Names
        /// without a case here, such as the Buddi names, BrandNames and LastUpdatedActiveUserTime,
        /// delete nothing. Their rows carry non-null values in every key column, so INSERT OR
        /// REPLACE overwrites them instead.
        /// </summary>
        private static void DeleteFromTable(string tableName, string cacheName = null)
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        string sqlCommandText = string.Empty;
                        SQLiteCommand sqliteCommand = null;
                        int rowCount = 0;

                        switch (tableName)
                        {
                            case ContextualLearn:
                                // The table name comes from a constant matched by the switch, not
                                // from caller text, so it is concatenated into the SQL directly.
                                sqlCommandText = "DELETE FROM " + tableName;
                                sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                rowCount = sqliteCommand.ExecuteNonQuery();
                                break;

                            case LocalCacheData:
                                switch (cacheName)
                                {
                                    case MostRecentLearn:
                                    case QuickStarts:
                                    case SharepointData:
                                        sqlCommandText = "DELETE FROM " + tableName + " WHERE CacheName LIKE @cacheName AND ProductID LIKE @productId AND Generation LIKE @generation AND ReleaseLabel LIKE @releaseLabel";
                                        sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                        sqliteCommand.Parameters.AddWithValue("@cacheName", "%" + cacheName + "%");
                                        sqliteCommand.Parameters.AddWithValue("@productId", "%" + Globals.CASessionInformation.ProductId.ToString() + "%");
                                        sqliteCommand.Parameters.AddWithValue("@generation", "%" + Globals.CASessionInformation.Generation + "%");
                                        //If release label is Empty
                                        if (!string.IsNullOrEmpty(Globals.CASessionInformation.ReleaseLabel))
                                            sqliteCommand.Parameters.AddWithValue("@releaseLabel", "%" + Globals.CASessionInformation.ReleaseLabel + "%");
                                        else
                                            sqliteCommand.Parameters.AddWithValue("@releaseLabel", "%NA%");
                                        rowCount = sqliteCommand.ExecuteNonQuery();
                                        break;
                                    case MostRecentCommunities:
                                    case MostRecentYoutube:
                                        sqlCommandText = "DELETE FROM " + tableName + " WHERE CacheName LIKE @cacheName AND ProductID LIKE @productId";
                                        sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                        sqliteCommand.Parameters.AddWithValue("@cacheName", "%" + cacheName + "%");
                                        sqliteCommand.Parameters.AddWithValue("@productId", "%" + Globals.CASessionInformation.ProductId.ToString() + "%");
                                        rowCount = sqliteCommand.ExecuteNonQuery();
                                        break;
                                    case News:
                                    case Events:
                                    case LiveCourses:
                                    case ProprietaryConfigurations:
                                    case CONNECTAdvisorSettings:
                                        sqlCommandText = "DELETE FROM " + tableName + " WHERE CacheName LIKE @cacheName";
                                        sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                        sqliteCommand.Parameters.AddWithValue("@cacheName", "%" + cacheName + "%");
                                        rowCount = sqliteCommand.ExecuteNonQuery();
                                        break;
                                }
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase DeleteFromTable (cache: " + cacheName + ")", ex);
                }
            }
        }

        /// <summary>
        /// Returns the stored refresh time for a table or cache, or DateTime.MinValue when there is
        /// no row, the connection is null, the name has no case, or the query fails. Update methods
        /// compare this against now minus their interval. MinValue is always older, so a missing
        /// stamp triggers a fetch.
        /// </summary>
        public static DateTime GetLastUpdatedTimeForTable(string tableName, string cacheName = null)
        {
            lock (m_cacheLock)
            {
                // The default is built by formatting MinValue and parsing it back in the same
                // invariant pattern used for every stored value. Every result then passes through
                // the same millisecond-precision round trip.
                string dateString = DateTime.MinValue.ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                DateTime lastUpdatedTime = DateTime.ParseExact(dateString, "yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);

                try
                {
                    if (m_sqliteConnection != null)
                    {
                        string sqlCommandText = string.Empty;
                        SQLiteCommand sqliteCommand = null;

                        switch (tableName)
                        {
                            case ContextualLearn:
                                // ContextualLearn's stamp lives in the LastUpdatedTime table
                                // rather than in LocalCacheData, keyed by the table name.
                                sqlCommandText = "SELECT LastUpdatedDate FROM LastUpdatedTime WHERE TableName LIKE @tableName";
                                sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                sqliteCommand.Parameters.AddWithValue("@tableName", "%" + tableName + "%");
                                object result = sqliteCommand.ExecuteScalar();
                                // The column is declared datetime, so the SQLite provider returns
                                // a DateTime that is cast directly. Formatting and reparsing drops
                                // anything finer than milliseconds.
                                if (result != null && result != DBNull.Value)
                                    dateString = ((DateTime)result).ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);

                                lastUpdatedTime = DateTime.ParseExact(dateString, "yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                                break;

                            case LocalCacheData:
                                switch (cacheName)
                                {
                                    case MostRecentLearn:
                                    case QuickStarts:
                                    case SharepointData:
                                    // LastUpdatedActiveUserTime is scoped like the learn caches,
                                    // so each product, generation and release label keeps its own
                                    // active-user stamp.
                                    case LastUpdatedActiveUserTime:
                                        sqlCommandText = "SELECT LastUpdatedDate FROM LocalCacheData WHERE CacheName LIKE @cacheName AND ProductID LIKE @productId AND Generation LIKE @generation AND ReleaseLabel LIKE @releaseLabel";
                                        sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                        sqliteCommand.Parameters.AddWithValue("@cacheName", "%" + cacheName + "%");
                                        sqliteCommand.Parameters.AddWithValue("@productId", "%" + Globals.CASessionInformation.ProductId.ToString() + "%");
                                        sqliteCommand.Parameters.AddWithValue("@generation", "%" + Globals.CASessionInformation.Generation + "%");
                                        //If release label is Empty
                                        if (!string.IsNullOrEmpty(Globals.CASessionInformation.ReleaseLabel))
                                            sqliteCommand.Parameters.AddWithValue("@releaseLabel", "%" + Globals.CASessionInformation.ReleaseLabel + "%");
                                        else
                                            sqliteCommand.Parameters.AddWithValue("@releaseLabel", "%NA%");
                                        object resultRL = sqliteCommand.ExecuteScalar();
                                        if (resultRL != null && resultRL != DBNull.Value)
                                            dateString = ((DateTime)resultRL).ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);

                                        lastUpdatedTime = DateTime.ParseExact(dateString, "yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                                        break;
                                    case MostRecentCommunities:
                                    case MostRecentYoutube:
                                        sqlCommandText = "SELECT LastUpdatedDate FROM LocalCacheData WHERE CacheName LIKE @cacheName AND ProductID LIKE @productId";
                                        sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                        sqliteCommand.Parameters.AddWithValue("@cacheName", "%" + cacheName + "%");
                                        sqliteCommand.Parameters.AddWithValue("@productId", "%" + Globals.CASessionInformation.ProductId.ToString() + "%");
                                        object result1 = sqliteCommand.ExecuteScalar();
                                        if (result1 != null && result1 != DBNull.Value)
                                            dateString = ((DateTime)result1).ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);

                                        lastUpdatedTime = DateTime.ParseExact(dateString, "yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                                        break;
                                    case News:
                                    case Events:
                                    case LiveCourses:
                                    case ProprietaryConfigurations:
                                    case CONNECTAdvisorSettings:
                                    // Buddi rows are looked up by name only. BrandNames has no
                                    // case here, so its last-updated time always comes back as
                                    // DateTime.MinValue.
                                    case Buddi_PROD:
                                    case Buddi_QA:
                                    case Buddi_DEV:
                                        sqlCommandText = "SELECT LastUpdatedDate FROM LocalCacheData WHERE CacheName LIKE @cacheName";
                                        sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                        sqliteCommand.Parameters.AddWithValue("@cacheName", "%" + cacheName + "%");
                                        object result2 = sqliteCommand.ExecuteScalar();
                                        if (result2 != null && result2 != DBNull.Value)
                                            dateString = ((DateTime)result2).ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);

                                        lastUpdatedTime = DateTime.ParseExact(dateString, "yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo);
                                        break;
                                }
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase GetLastUpdatedTimeForTable (cache: " + cacheName + ")", ex);
                    return lastUpdatedTime;
                }
                return lastUpdatedTime;
            }
        }

        /// <summary>
        /// Update ContextualLearn Table in LocalCache
        /// </summary>
        public static void UpdateContextualLearnTable()
        {
            lock (m_cacheLock)
            {
                try
                {
                    double contextualLearnRefreshInterval = OrgCASettings.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.ContextualLearnRefreshInterval) ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.ContextualLearnRefreshInterval]) != 0 ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.ContextualLearnRefreshInterval]) : 7 : 7;

                    // If the stored stamp falls inside the interval the table is left alone. For
                    // example, with a 7-day interval, a refresh 3 days ago returns here.
                    if (GetLastUpdatedTimeForTable(ContextualLearn) >= DateTime.Now.AddDays(-contextualLearnRefreshInterval))
                    {
                        return;
                    }
                    List<CommonItem> GetContextualLearn = new List<CommonItem>();
                    string contextualCoursesServiceUrl = Utilities.rssProxyServiceUrl + "contextualcourses?";
                    // The token is fetched once and reused for every page request, prefixed with
                    // the SAML scheme name.
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.rssProxyServiceRelyingPartyUrl);
                    string paging = "request.top=1000";
                    int skip = 0;
                    int currentTotal = 1000;
                    // Pages of 1000 are requested until a page comes back short or empty. With
                    // numFound 2500: skip 0 returns 1000, skip 1000 returns 1000, and skip 2000
                    // returns 500 and breaks, collecting 2500 items. currentTotal starts at 1000
                    // so the first request always runs.
                    while (skip <= currentTotal)
                    {
                        // The first request uses the base URL plus "request.top=1000". Later ones
                        // use "request.top=1000&request.skip=N", set at the bottom of the loop,
                        // because the variable is overwritten with the full URL here.
                        paging = contextualCoursesServiceUrl + paging;
                        Entity.LearnModel.Response contextualLearn = Retry.Run(() => CARssProxyService.DeserializeContextualCoursesFromUrl(paging, securityToken), Bentley.Connect.Advisor.Business.Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                        // A null response or zero results ends paging. Any items already gathered
                        // from earlier pages are still written below.
                        if (contextualLearn == null || contextualLearn.numFound < 1)
                        {
                            break;
                        }
                        List<CommonItem> GetContextualLearnData = new List<CommonItem>();
                        //Extend learn items list from newly got learn items
                        foreach (LearnItem cl in contextualLearn.docs)
                            GetContextualLearnData.Add(cl);
                        currentTotal = contextualLearn.numFound;
                        if (GetContextualLearnData.Count > 0)
                            GetContextualLearn.AddRange(GetContextualLearnData);

                        // A page shorter than the page size must be the last one, so the loop
                        // stops without asking for an empty page.
                        if (GetContextualLearnData.Count < 1000)
                        {
                            break;
                        }
                        skip = skip + 1000;
                        paging = "request.top=1000&request.skip=" + skip;
                    }

                    // The existing rows are deleted only when new items were fetched, so a failed
                    // or empty fetch keeps the old courses and leaves the stamp unchanged, which
                    // causes the next call to try again.
                    if (GetContextualLearn != null && GetContextualLearn.Count > 0)
                    {

                        if (m_sqliteConnection != null)
                        {
                            DeleteFromTable(ContextualLearn);
                            const string insertSQL = "INSERT OR REPLACE INTO ContextualLearn (CourseID,ParentCourseID,Title,Description,ProductID,Generation,ReleaseLabel,DeliveryType,RelatedProductID,Keywords,PrimaryProduct,ReleaseDate,SkillsTaught,Language,LastUpdatedDate,CourseURL,Duration,CourseLevel,CourseType) VALUES (@CourseID, @ParentCourseID, @Title, @Description, @ProductID, @Generation, @ReleaseLabel, @DeliveryType, @RelatedProductID, @Keywords, @PrimaryProduct, @ReleaseDate, @SkillsTaught, @Language, @LastUpdatedDate, @CourseURL, @Duration, @CourseLevel, @CourseType)";
                            int rowCount = 0;
                            // All inserts share one transaction and are committed together.
                            // Disposing the transaction without reaching Commit rolls the inserts
                            // back. The delete above runs outside this transaction.
                            using (SQLiteTransaction transaction = m_sqliteConnection.BeginTransaction())
                            {
                                for (int index = 0; index < GetContextualLearn.Count(); index++)
                                {
                                    // The list holds only the LearnItem docs added during paging,
                                    // so the cast matches every element.
                                    LearnItem item = (LearnItem)GetContextualLearn[index];
                                    // The related product ids are stored as one comma-separated
                                    // string, which is the form the RelatedProductID text column
                                    // holds.
                                    string RelatedProductIDString = string.Join(",", item.RelatedProductID);
                                    SQLiteCommand sqliteCommand = new SQLiteCommand(insertSQL, m_sqliteConnection, transaction);
                                    sqliteCommand.Parameters.AddWithValue("@CourseID", ToColumnText(item.CourseID));
                                    sqliteCommand.Parameters.AddWithValue("@ParentCourseID", ToColumnText(item.ParentCourseID));
                                    sqliteCommand.Parameters.AddWithValue("@Title", ToColumnText(item.Title));
                                    sqliteCommand.Parameters.AddWithValue("@Description", ToColumnText(item.Description));
                                    sqliteCommand.Parameters.AddWithValue("@ProductID", ToColumnText(item.ProductID));
                                    sqliteCommand.Parameters.AddWithValue("@Generation", ToColumnText(item.Generation));
                                    sqliteCommand.Parameters.AddWithValue("@ReleaseLabel", ToColumnText(item.ReleaseLabel));
                                    sqliteCommand.Parameters.AddWithValue("@DeliveryType", ToColumnText(item.DeliveryType));
                                    sqliteCommand.Parameters.AddWithValue("@RelatedProductID", RelatedProductIDString);
                                    sqliteCommand.Parameters.AddWithValue("@Keywords", ToColumnText(item.Keywords));
                                    sqliteCommand.Parameters.AddWithValue("@PrimaryProduct", ToColumnText(item.PrimaryProduct));
                                    sqliteCommand.Parameters.AddWithValue("@ReleaseDate", ToColumnText(item.ReleaseDate));
                                    sqliteCommand.Parameters.AddWithValue("@SkillsTaught", ToColumnText(item.SkillsTaught));
                                    sqliteCommand.Parameters.AddWithValue("@Language", ToColumnText(item.Language));
                                    // The date is written in the same invariant format that the
                                    // readers parse, so the millisecond round trip stays
                                    // consistent.
                                    sqliteCommand.Parameters.AddWithValue("@LastUpdatedDate", item.Date.ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo));
                                    sqliteCommand.Parameters.AddWithValue("@CourseURL", ToColumnText(item.CourseURL));
                                    // A null duration is stored as "0" rather than an empty string
                                    // so the INT column still gets a number.
                                    sqliteCommand.Parameters.AddWithValue("@Duration", item.Duration == null ? "0" : item.Duration);
                                    sqliteCommand.Parameters.AddWithValue("@CourseLevel", ToColumnText(item.CourseLevel));
                                    sqliteCommand.Parameters.AddWithValue("@CourseType", ToColumnText(item.CourseType));
                                    rowCount += sqliteCommand.ExecuteNonQuery();
                                }
                                transaction.Commit();
                            }

                            // The refresh stamp is written only when at least one row was
                            // inserted. Its invariant format is the one GetLastUpdatedTimeForTable
                            // parses back.
                            if (rowCount > 0)
                            {
                                string updateLUTsql = "INSERT OR REPLACE INTO LastUpdatedTime (TableName,LastUpdatedDate) VALUES ('ContextualLearn', '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo) + "')";
                                SQLiteCommand sqliteCommandSQL = new SQLiteCommand(updateLUTsql, m_sqliteConnection);
                                sqliteCommandSQL.ExecuteNonQuery();

                                Logger.Info("Updated ContextualLearn Table");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase UpdateContextualLearnTable", ex);
                }
            }
        }

        /// <summary>
        /// Turns null into an empty string, which keeps the NOT NULL columns of ContextualLearn
        /// valid. Other values are stored through their ToString text.
        /// </summary>
        private static string ToColumnText(object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Update MostRecentLearn in LocalCache
        /// </summary>
        public static void UpdateMostRecentLearn()
        {
            try
            {
                double learnRefreshInterval = OrgCASettings.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.LearnRefreshInterval) ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.LearnRefreshInterval]) != 0 ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.LearnRefreshInterval]) : 1 : 1;

                if (GetLastUpdatedTimeForTable(LocalCacheData, MostRecentLearn) >= DateTime.Now.AddDays(-learnRefreshInterval))
                {
                    return;
                }
                List<LearnItem> learnData = new List<LearnItem>();

                List<CommonItem> learnResults = LearnDataProvider.GetMostRecentLearn();

                // Each result is cast to LearnItem. A result of another type throws
                // InvalidCastException, which the catch logs, and nothing is written.
                foreach (LearnItem item in learnResults)
                    learnData.Add(item);

                string jsonLearn = string.Empty;
                if (learnData != null && learnData.Count > 0)
                {
                    jsonLearn = JsonConvert.SerializeObject(learnData);
                    UpdateLocalCacheDataTable(MostRecentLearn, jsonLearn);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase UpdateMostRecentLearn", ex);
            }
        }

        /// <summary>
        /// Update QuickStarts in LocalCache
        /// </summary>
        public static void UpdateQuickStarts()
        {
            try
            {
                // The quick-starts interval defaults to 1 day. A missing key or a value of 0 both
                // fall back to that default.
                double quickStartsRefreshInterval = OrgCASettings.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.QuickStartsRefreshInterval) ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.QuickStartsRefreshInterval]) != 0 ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.QuickStartsRefreshInterval]) : 1 : 1;

                if (GetLastUpdatedTimeForTable(LocalCacheData, QuickStarts) >= DateTime.Now.AddDays(-quickStartsRefreshInterval))
                {
                    return;
                }

                List<LearnItem> quickstartsData = new List<LearnItem>();
                // The fetched items are re-serialized as LearnItem JSON, which is the type
                // GetQuickStarts deserializes.
                List<CommonItem> quickstartsResults = QuickStartsDataManager.GetQuickStarts();
                foreach (LearnItem i in quickstartsResults)
                    quickstartsData.Add(i);

                string jsonQuickStarts = string.Empty;
                if (quickstartsData != null && quickstartsData.Count > 0)
                {
                    jsonQuickStarts = JsonConvert.SerializeObject(quickstartsData);
                    UpdateLocalCacheDataTable(QuickStarts, jsonQuickStarts);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase UpdateQuickStarts", ex);
            }
        }

        /// <summary>
        /// Update MostRecentYoutube in LocalCache
        /// </summary>
        public static void UpdateMostRecentYoutube()
        {
            try
            {
                // The YouTube interval defaults to 1 day, and the row is written per product only.
                double youtubeRefreshInterval = OrgCASettings.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.YoutubeRefreshInterval) ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.YoutubeRefreshInterval]) != 0 ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.YoutubeRefreshInterval]) : 1 : 1;

                if (GetLastUpdatedTimeForTable(LocalCacheData, MostRecentYoutube) >= DateTime.Now.AddDays(-youtubeRefreshInterval))
                {
                    return;
                }

                List<YouTubeItem> youtubeData = new List<YouTubeItem>();
                List<CommonItem> youtubeResult = YouTubeDataProvider.GetMostRecentYoutube();

                foreach (YouTubeItem item in youtubeResult)
                    youtubeData.Add(item);

                string jsonYoutube = string.Empty;
                if (youtubeData != null && youtubeData.Count > 0)
                {
                    jsonYoutube = JsonConvert.SerializeObject(youtubeData);
                    UpdateLocalCacheDataTable(MostRecentYoutube, jsonYoutube);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase UpdateMostRecentYoutube", ex);
            }
        }

        /// <summary>
        /// Update Events in LocalCache
        /// </summary>
        public static void UpdateEvents()
        {
            try
            {
                // The events interval defaults to 1 day. Events are fetched straight from the
                // proxy service for the session's product id, with retries up to the configured
                // MaxRetries.
                double eventsRefreshInterval = OrgCASettings.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.EventsRefreshInterval) ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.EventsRefreshInterval]) != 0 ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.EventsRefreshInterval]) : 1 : 1;

                if (GetLastUpdatedTimeForTable(LocalCacheData, Events) >= DateTime.Now.AddDays(-eventsRefreshInterval))
                {
                    return;
                }
                string jsonEvents = string.Empty;
                string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.rssProxyServiceRelyingPartyUrl);
                string eventurl = Utilities.rssProxyServiceUrl + "getevents" + "?request.productid=" + Globals.CASessionInformation.ProductId.ToString();
                List<CommonItem> GetEvents = Retry.Run(() => CARssProxyService.DeserializeFromUrl(eventurl, securityToken, Bentley.Connect.Advisor.Entity.Enums.ContentType.EVENTS.ToString()), Bentley.Connect.Advisor.Business.Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                if (GetEvents != null && GetEvents.Count > 0)
                {
                    List<EventItem> eventItems = new List<EventItem>();
                    // Each returned item is cast to EventItem so the JSON matches what GetEvents
                    // deserializes.
                    foreach (EventItem item in GetEvents)
                        eventItems.Add(item);

                    jsonEvents = string.Empty;
                    if (eventItems != null && eventItems.Count > 0)
                    {
                        jsonEvents = JsonConvert.SerializeObject(eventItems);
                        UpdateLocalCacheDataTable(Events, jsonEvents);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase UpdateEvents", ex);
            }
        }

        /// <summary>
        /// Update UpcomingCourses in LocalCache
        /// </summary>
        public static void UpdateLiveCourses()
        {
            try
            {
                // Live courses use the EventsRefreshInterval setting, so changing that one value
                // changes the refresh rate of both events and live courses.
                double liveCoursesRefreshInterval = OrgCASettings.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.EventsRefreshInterval) ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.EventsRefreshInterval]) != 0 ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.EventsRefreshInterval]) : 1 : 1;

                if (GetLastUpdatedTimeForTable(LocalCacheData, LiveCourses) >= DateTime.Now.AddDays(-liveCoursesRefreshInterval))
                {
                    return;
                }
                string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.rssProxyServiceRelyingPartyUrl);
                string livecoursesurl = Utilities.rssProxyServiceUrl + "getlivecourses" + "?request.productid=" + Globals.CASessionInformation.ProductId.ToString();
                // The LiveCourses constant is passed as the content type string, while the events
                // call passes the EVENTS enum name.
                List<CommonItem> GetCourses = Retry.Run(() => CARssProxyService.DeserializeFromUrl(livecoursesurl, securityToken, LiveCourses), Bentley.Connect.Advisor.Business.Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                if (GetCourses != null && GetCourses.Count > 0)
                {
                    List<LiveCoursesItem> targetCourses = new List<LiveCoursesItem>();

                    foreach (LiveCoursesItem cm in GetCourses)
                        targetCourses.Add(cm);

                    string jsonUpcoming = string.Empty;
                    if (targetCourses != null && targetCourses.Count > 0)
                    {
                        jsonUpcoming = JsonConvert.SerializeObject(targetCourses);
                        UpdateLocalCacheDataTable(LiveCourses, jsonUpcoming);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase UpdateLiveCourses", ex);
            }
        }

        /// <summary>
        /// Update MostRecentCommunities in LocalCache
        /// </summary>
        public static void UpdateMostRecentCommunities()
        {
            try
            {
                // Communities default to 0.5 days, so they refresh after 12 hours rather than the
                // 1 day used by the other caches.
                double communitiesRefreshInterval = OrgCASettings.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.CommunitiesRefreshInterval) ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.CommunitiesRefreshInterval]) != 0 ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.CommunitiesRefreshInterval]) : 0.5 : 0.5;

                if (GetLastUpdatedTimeForTable(LocalCacheData, MostRecentCommunities) >= DateTime.Now.AddDays(-communitiesRefreshInterval))
                {
                    return;
                }

                List<RSSItem> communityItems = new List<RSSItem>();
                // Empty strings and null are passed as the provider's arguments, and whatever it
                // returns is cached for the session's product.
                List<CommonItem> communityResults = CommunitiesDataProvider.GetMostRecentCommunities("", "", "", null);

                foreach (RSSItem item in communityResults)
                    communityItems.Add(item);

                string jsonCommunities = string.Empty;
                if (communityItems != null && communityItems.Count > 0)
                {
                    jsonCommunities = JsonConvert.SerializeObject(communityItems);
                    UpdateLocalCacheDataTable(MostRecentCommunities, jsonCommunities);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase UpdateMostRecentCommunities", ex);
            }
        }

        /// <summary>
        /// Update News in LocalCache
        /// </summary>
        public static void UpdateNews()
        {
            try
            {
                // The news interval defaults to 1 day, and the row is stored under the News name
                // with no product scope.
                double newsRefreshInterval = OrgCASettings.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.NewsRefreshInterval) ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.NewsRefreshInterval]) != 0 ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.NewsRefreshInterval]) : 1 : 1;

                if (GetLastUpdatedTimeForTable(LocalCacheData, News) >= DateTime.Now.AddDays(-newsRefreshInterval))
                {
                    return;
                }
                List<RSSItem> newsData = new List<RSSItem>();

                List<CommonItem> newsResults = NewsDataManager.GetNewsAndAnnouncements();

                foreach (RSSItem item in newsResults)
                    newsData.Add(item);

                string jsonNews = string.Empty;
                if (newsData != null && newsData.Count > 0)
                {
                    jsonNews = JsonConvert.SerializeObject(newsData);
                    UpdateLocalCacheDataTable(News, jsonNews);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase UpdateNews", ex);
            }
        }

        /// <summary>
        /// Update Local Buddi Urls
        /// </summary>
        public static void UpdateLocalBuddiUrls(string region, string json)
        {
            // The region is appended to "Buddi_". Only PROD, QA and DEV have cases in
            // UpdateLocalCacheDataTable, so any other region writes nothing.
            UpdateLocalCacheDataTable("Buddi_" + region, json);
        }

        /// <summary>
        /// Replaces a cache row: the matching rows are deleted first, then a new row is inserted
        /// with the current time as its stamp. The delete and the insert are separate statements,
        /// not one transaction. An unknown name deletes nothing, inserts nothing and logs nothing.
        /// </summary>
        public static void UpdateLocalCacheDataTable(string cacheName, string json)
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        // Deleting first matters for caches stored with NULL key columns, because
                        // INSERT OR REPLACE would not find a conflicting row for them and would
                        // otherwise add a second one.
                        DeleteFromTable(LocalCacheData, cacheName);
                        string sqlCommandText = string.Empty;
                        SQLiteCommand sqliteCommand = null;
                        int rowCount = 0;

                        switch (cacheName)
                        {
                            case News:
                            case Events:
                            case LiveCourses:
                            case ProprietaryConfigurations:
                            case CONNECTAdvisorSettings:
                                // Unscoped caches store only name, JSON and time, leaving
                                // ProductID, Generation and ReleaseLabel NULL.
                                sqlCommandText = "INSERT OR REPLACE INTO LocalCacheData (CacheName,Json,LastUpdatedDate) VALUES (@cacheName, @json, @currentTime)";
                                sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                sqliteCommand.Parameters.AddWithValue("@cacheName", cacheName);
                                sqliteCommand.Parameters.AddWithValue("@json", json);
                                sqliteCommand.Parameters.AddWithValue("@currentTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo));
                                rowCount = sqliteCommand.ExecuteNonQuery();
                                break;
                            case MostRecentLearn:
                            case QuickStarts:
                            case SharepointData:
                            case LastUpdatedActiveUserTime:
                                sqlCommandText = "INSERT OR REPLACE INTO LocalCacheData (CacheName,ProductID,Generation,ReleaseLabel,Json,LastUpdatedDate) VALUES (@cacheName, @productID, @generation, @releaseLabel, @json, @currentTime)";
                                sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                sqliteCommand.Parameters.AddWithValue("@cacheName", cacheName);
                                sqliteCommand.Parameters.AddWithValue("@productID", Globals.CASessionInformation.ProductId);
                                sqliteCommand.Parameters.AddWithValue("@generation", Globals.CASessionInformation.Generation);
                                //If release label is Empty
                                if (!string.IsNullOrEmpty(Globals.CASessionInformation.ReleaseLabel))
                                    sqliteCommand.Parameters.AddWithValue("@releaseLabel", Globals.CASessionInformation.ReleaseLabel);
                                else
                                    sqliteCommand.Parameters.AddWithValue("@releaseLabel", "NA");
                                sqliteCommand.Parameters.AddWithValue("@json", json);
                                sqliteCommand.Parameters.AddWithValue("@currentTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo));
                                rowCount = sqliteCommand.ExecuteNonQuery();
                                break;
                            case MostRecentCommunities:
                            case MostRecentYoutube:
                                sqlCommandText = "INSERT OR REPLACE INTO LocalCacheData (CacheName,ProductID,Json,LastUpdatedDate) VALUES (@cacheName, @productID, @json, @currentTime)";
                                sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                sqliteCommand.Parameters.AddWithValue("@cacheName", cacheName);
                                sqliteCommand.Parameters.AddWithValue("@productID", Globals.CASessionInformation.ProductId);
                                sqliteCommand.Parameters.AddWithValue("@json", json);
                                sqliteCommand.Parameters.AddWithValue("@currentTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo));
                                rowCount = sqliteCommand.ExecuteNonQuery();
                                break;
                            case Buddi_PROD:
                            case Buddi_QA:
                            case Buddi_DEV:
                            case BrandNames:
                                // Buddi and BrandNames rows store the text "NA" in every scope
                                // column, so the full key is non-null and a rewrite replaces the
                                // existing row.
                                sqlCommandText = "INSERT OR REPLACE INTO LocalCacheData (CacheName,ProductID,Generation,ReleaseLabel,Json,LastUpdatedDate) VALUES (@cacheName, @productID, @generation, @releaseLabel, @json, @currentTime)";
                                sqliteCommand = new SQLiteCommand(sqlCommandText, m_sqliteConnection);
                                sqliteCommand.Parameters.AddWithValue("@cacheName", cacheName);
                                sqliteCommand.Parameters.AddWithValue("@productID", "NA");
                                sqliteCommand.Parameters.AddWithValue("@generation", "NA");
                                sqliteCommand.Parameters.AddWithValue("@releaseLabel", "NA");
                                sqliteCommand.Parameters.AddWithValue("@json", json);
                                sqliteCommand.Parameters.AddWithValue("@currentTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff", DateTimeFormatInfo.InvariantInfo));
                                rowCount = sqliteCommand.ExecuteNonQuery();
                                break;
                        }

                        if (rowCount > 0)
                        {
                            Logger.Info("Updated LocalCacheData Table for " + cacheName + " cache");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase UpdateLocalCacheDataTable (cache: " + cacheName + ")", ex);
                }
            }
        }

        /// <summary>
        /// Update SharePointData in LocalCache
        /// </summary>
        public static void UpdateSharePointData(string jsonString)
        {
            // Stores the given SharepointData JSON only once the cached copy has gone stale, which
            // is the opposite check from GetSharepointData. With a 1-day interval and a write 5
            // hours ago, this returns without writing, while GetSharepointData still serves the
            // cached copy.
            try
            {
                // Settings are loaded from the cache first if empty, because the interval is read
                // from them.
                if (OrgCASettings == null || OrgCASettings.Count < 1)
                    GetOrganizationCASettingsData();

                double spDataRefreshInterval = OrgCASettings.ContainsKey(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.SharepointRefreshInterval) ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.SharepointRefreshInterval]) != 0 ? double.Parse(OrgCASettings[Bentley.Connect.SmartAdvisor.UI.Properties.Constants.SharepointRefreshInterval]) : 1 : 1;

                if (GetLastUpdatedTimeForTable(LocalCacheData, SharepointData) >= DateTime.Now.AddDays(-spDataRefreshInterval))
                {
                    return;
                }

                // Null or empty JSON is not written, so the existing cached copy stays.
                if (!string.IsNullOrEmpty(jsonString))
                    UpdateLocalCacheDataTable(SharepointData, jsonString);
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase UpdateSharePointData", ex);
            }
        }

        /// <summary>
        /// Get OrganizationCASettings from SELRABEX and update it to LocalCache
        /// </summary>
        public static void UpdateOrganizationCASettingsData()
        {
            // Fetches organization settings, stores them as ProprietaryConfigData, applies them
            // through the plugin host together with the session's channel flags, and then reloads
            // OrgCASettings from the cache. No interval is checked, so every call fetches again.
            try
            {
                string jsonOrgLevelCASettings = string.Empty;
                Dictionary<string, string> orgCASettings = SELRABEXImplementation.GetOrganizationCASettingsData();

                jsonOrgLevelCASettings = JsonConvert.SerializeObject(orgCASettings);
                if (!string.IsNullOrEmpty(jsonOrgLevelCASettings))
                {
                    UpdateLocalCacheDataTable(ProprietaryConfigurations, jsonOrgLevelCASettings);

                    // The settings are round-tripped through the same JSON that was just stored,
                    // so ApplyConfiguration receives exactly what the cache now holds.
                    Dictionary<string, string> deserializedOrgCASettings = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonOrgLevelCASettings);

                    // Calling business method for applying Proprietary settings
                    PluginHostProviderCA.ApplyConfiguration(deserializedOrgCASettings, Globals.CASessionInformation.SessionComData.ShowSharepointChannel, Globals.CASessionInformation.SessionComData.ShowYammerChannel);
                }
                // Called for its side effect: it rereads the cache and replaces OrgCASettings when
                // the stored settings are non-empty. The returned dictionary is assigned only to
                // the local variable.
                orgCASettings = GetOrganizationCASettingsData();
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase UpdateOrganizationCASettingsData", ex);
            }
        }

        /// <summary>
        /// Update the active user time to LocalCache
        /// </summary>
        public static void UpdateActiveUserTime()
        {
            try
            {
                // An empty JSON object is stored only to record a timestamp for the current
                // product, generation and release label. GetLastUpdatedTimeForTable reads it back,
                // while GetLocalCacheData has no case for this name.
                UpdateLocalCacheDataTable(LastUpdatedActiveUserTime, "{}");
            }
            catch (Exception ex)
            {
                Logger.Error("LocalCacheDatabase UpdatePostActiveUser", ex);
            }
        }

        #endregion

        #region Public Methods


        /// <summary>
        /// Clear the local cache DB
        /// </summary>
        private static void Clear()
        {
            lock (m_cacheLock)
            {
                try
                {
                    CloseDb();
                    CreateAndOpenDb();
                }
                catch (Exception ex)
                {
                    Logger.Error("LocalCacheDatabase Clear", ex);
                }
            }
        }

        /// <summary>
        /// Initialize local cache database
        /// </summary>
        /// <returns>Whether successful or not</returns>
        public static bool Initialize()
        {
            string localCacheDbDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            localCacheDbDir += Constants.AdvisoryServicePath;
            localCacheDbDir += Constants.AdvisoryServiceVersion;
            string localCacheDbFile = Path.Combine(localCacheDbDir, Constants.LocalCacheDbPath);

            m_localCacheDbPath = localCacheDbFile;

            return StartupDb();
        }
        #endregion

        #region Members

        /// <summary>
        /// Shared by every method. Failures are logged here instead of being thrown to callers.
        /// </summary>
        static ILog Logger = LogManager.GetLogger(typeof(LocalCacheDatabase));
        /// <summary>
        /// Set only by Initialize, and read by StartupDb, CreateAndOpenDb and OpenDb.
        /// </summary>
        static string m_localCacheDbPath;
        /// <summary>
        /// The one connection used by every query. Null means the cache is unavailable, and each
        /// reader and writer checks for it before running a command.
        /// </summary>
        static SQLiteConnection m_sqliteConnection;
        /// <summary>
        /// Guards the connection and the statements run on it. Nested methods take it again on the
        /// same thread, which the re-entrant lock allows.
        /// </summary>
        static object m_cacheLock = new object();
        /// <summary>
        /// Organization settings as string pairs. Refresh intervals are read from it by key, and
        /// values are parsed as numbers of days. It is replaced wholesale by
        /// GetOrganizationCASettingsData and never cleared.
        /// </summary>
        public static Dictionary<string, string> OrgCASettings = new Dictionary<string, string>();

        //Get ProductAttribute Constants
        const string Buddi_PROD = "Buddi_PROD";
        /// <summary>
        /// Cache names double as switch labels and as stored CacheName values. Reads and deletes
        /// match them as substrings, so a new name that contains an existing one would also pick up
        /// that other cache's rows.
        /// </summary>
        const string Buddi_QA = "Buddi_QA";
        const string Buddi_DEV = "Buddi_DEV";
        /// <summary>
        /// Public so other code can pass the name to the cache methods. Its row is written with
        /// "NA" scope like the Buddi entries.
        /// </summary>
        public const string BrandNames = "BrandNames";
        //Get LastUpdatedTimeForTable Constants
        const string LastUpdatedTime = "LastUpdatedTime";
        //Get TableNames
        public const string LocalCacheData = "LocalCacheData";
        //Get ProprietaryConfigurations Constant
        const string ProprietaryConfigurations = "ProprietaryConfigData";
        /// <summary>
        /// The stored CacheName for ProprietaryConfigurations is "ProprietaryConfigData", not the
        /// identifier's own spelling, so existing files must keep that value.
        /// </summary>
        const string CONNECTAdvisorSettings = "CONNECTAdvisorSettings";
        const string ContextualLearn = "ContextualLearn";
        /// <summary>
        /// Scoped caches: reads, writes and deletes of this name filter on the session's product,
        /// generation and release label.
        /// </summary>
        public const string MostRecentLearn = "MostRecentLearn";
        /// <summary>
        /// Scoped by product only, like MostRecentCommunities.
        /// </summary>
        public const string MostRecentYoutube = "MostRecentYoutube";
        public const string MostRecentCommunities = "MostRecentCommunities";
        public const string QuickStarts = "QuickStarts";
        /// <summary>
        /// Unscoped: one row shared across products, matched by name alone.
        /// </summary>
        public const string Events = "Events";
        public const string LiveCourses = "LiveCourses";
        public const string News = "News";
        public const string SharepointData = "SharepointData";
        /// <summary>
        /// Stored with full session scope and read only through GetLastUpdatedTimeForTable.
        /// </summary>
        public const string LastUpdatedActiveUserTime = "LastUpdatedActiveUserTime";
        // Default values
        const double LearnRefreshInterval_DEFAULT = 1;
        const double CommunitiesRefreshInterval_DEFAULT = 0.5;
        const double YoutubeRefreshInterval_DEFAULT = 1;
        const double NewsRefreshInterval_DEFAULT = 1;
        const double QuickStartsRefreshInterval_DEFAULT = 1;
        const double EventsRefreshInterval_DEFAULT = 1;
        const double ContextualLearnRefreshInterval_DEFAULT = 7;
        const double SharepointRefreshInterval_DEFAULT = 1;
        const double SettingsRefreshInterval_DEFAULT = 1;
        //Get Columns
        const string TableName_COLUMN = "TableName";
        /// <summary>
        /// Column names used as reader indexes. They must match the column names selected in the
        /// SQL text, or the reader lookup throws.
        /// </summary>
        const string LastUpdatedDate_COLUMN = "LastUpdatedDate";
        const string ParentCourseID_COLUMN = "ParentCourseID";
        const string Description_COLUMN = "Description";
        const string CourseURL_COLUMN = "CourseURL";
        const string NumberViews_COLUMN = "NumberViews";
        const string Title_COLUMN = "Title";
        const string PrimaryProduct_COLUMN = "PrimaryProduct";
        const string ProductID_COLUMN = "ProductID";
        const string Duration_COLUMN = "Duration";
        const string ReleaseDate_COLUMN = "ReleaseDate";
        const string CourseLevel_COLUMN = "CourseLevel";
        const string VideoURL_COLUMN = "VideoURL";
        const string SkillsTaught_COLUMN = "SkillsTaught";
        const string Language_COLUMN = "Language";
        const string Generation_COLUMN = "Generation";
        const string CourseID_COLUMN = "CourseID";
        const string ModuleNumber_COLUMN = "ModuleNumber";
        const string NumberCompletions_COLUMN = "NumberCompletions";
        const string ReleaseLabel_COLUMN = "ReleaseLabel";
        const string CourseType_COLUMN = "CourseType";
        const string DeliveryType_COLUMN = "DeliveryType";
        const string RelatedProductID_COLUMN = "RelatedProductID";
        const string RelatedProduct_COLUMN = "RelatedProduct";
        const string Keywords_COLUMN = "Keywords";
        const string Date_COLUMN = "Date";
        const string CacheName_COLUMN = "CacheName";
        /// <summary>
        /// The LocalCacheData column read by GetLocalCacheData.
        /// </summary>
        const string Json_COLUMN = "Json";
        #endregion Members

    }
}
