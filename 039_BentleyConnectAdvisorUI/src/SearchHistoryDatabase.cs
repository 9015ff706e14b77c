using System;
using System.Net.Http;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Properties;
using System.IO;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Class that implements the database logic for the search history
    /// </summary>
    public class SearchHistoryDatabase
    {
        /// <summary>
        /// Every method takes this one lock, including ones called from other locked methods.
        /// Monitor locks are re-entrant, so nested calls such as Clear into CloseDb do not
        /// deadlock.
        /// </summary>
        private static object m_cacheLock = new object();
        private static string m_searchHistoryDbPath;
        private static SQLiteConnection m_sqliteConnection;
        /// <summary>
        /// The en-US culture passed with this format fixes the separators and the AM/PM designator,
        /// whatever the user's locale is.
        /// </summary>
        private const string m_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";
        
        private const string SearchHistory_TABLE = "SearchHistory";
        private const string SearchID_COLUMN = "SearchID";
        private const string SearchString_COLUMN = "SearchString";
        private const string SearchCount_COLUMN = "SearchCount";
        private const string LastUpdated_COLUMN = "LastUpdated";
        
        /// <summary>
        /// Sets up the database client.
        /// </summary>
        public static bool Initialize()
        {
            string adminDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                        // This is plain concatenation, so the separator between the two folders
                        // has to come from the constant values themselves.
                        adminDir += Constants.AdvisoryServicePath + Constants.AdvisoryServiceVersion;
            var configDir = Path.Combine(adminDir, Constants.DbPath);
            m_searchHistoryDbPath = configDir;
            // m_searchHistoryDbPath has to be set before StartupDb, because every open, create and
            // delete uses it.
            return StartupDb();
        }

        /// <summary>
        /// Clears the database.
        /// </summary>
        public static void Clear()
        {
            lock (m_cacheLock)
            {
                try
                {
                    CloseDb();
                    // The connection is closed before the file is deleted, since a file still held
                    // open cannot be deleted on Windows.
                    DeleteDb();
                    CreateAndOpenDb();
                }
                catch(Exception x)
                {
                    CALogger.Instance.Error("SearchDatabase Clear", x);
                }
            }
        }

        /// <summary>
        /// Opens the existing database, or creates a new one if there is none.
        /// </summary>
        private static bool StartupDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (File.Exists(m_searchHistoryDbPath))
                    {
                        OpenDb();
                        // if the database doesn't open, then delete it and make a new one
                        if (m_sqliteConnection == null)
                        {
                            // Clear recreates the file and the table. If that also fails, the
                            // connection stays null and TableExists below returns false.
                            Clear();
                        }

                        if (!TableExists(SearchHistory_TABLE, m_sqliteConnection))
                        {
                            CreateTable();
                        }
                    }
                    else
                    {
                        CreateAndOpenDb();
                    }

                    // A true result only means no exception escaped. OpenDb and CreateAndOpenDb
                    // swallow their own failures, so the connection may still be null here.
                    return true;
                }
                catch(Exception x)
                {
                    CALogger.Instance.Error("SearchDatabase StartupDb", x);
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
                    CloseDb();

                    // delete the file
                    if (File.Exists(m_searchHistoryDbPath))
                    {
                        File.Delete(m_searchHistoryDbPath);
                    }
                }
                catch(Exception x)
                {
                    CALogger.Instance.Error("SearchDatabase DeleteDb", x);
                }
            }
        }

        private static void CreateAndOpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Get the path to the folder that the cache file is supposed to be created in
                    var searchHistoryDbDir = Path.GetDirectoryName(m_searchHistoryDbPath);

                    // If the folder doesn't already exist, then create it
                    if (!Directory.Exists(searchHistoryDbDir))
                    {
                        Directory.CreateDirectory(searchHistoryDbDir);
                    }

                    // Create the cache file
                    SQLiteConnection.CreateFile(m_searchHistoryDbPath);
                    OpenDb();

                    // If the cache table doesn't exist, then create it
                    if (!TableExists(SearchHistory_TABLE, m_sqliteConnection))
                    {
                        CreateTable();
                    }

                }
                catch (Exception x)
                {
                    CALogger.Instance.Error("SearchDatabase CreateAndOpenDb", x);
                    // A null connection is how every reader and writer knows there is no usable
                    // database. They then skip their work silently.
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
                    var dataSource = string.Format("Data Source={0};Version=3;", m_searchHistoryDbPath);
                    m_sqliteConnection = new SQLiteConnection(dataSource);
                    m_sqliteConnection.Open();
                }
                catch(Exception x)
                {
                    CALogger.Instance.Error("SearchDatabase OpenDb", x);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// With a null connection, ExecuteReader throws and this returns false.
        /// </summary>
        public static bool TableExists(string tableName, SQLiteConnection connection)
        {
            lock(m_cacheLock)
            {
                try
                {
                    using(SQLiteCommand com = new SQLiteCommand())
                    {
                        com.CommandType = CommandType.Text;
                        com.Connection = connection;
                        com.CommandText = @"SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
                        com.Parameters.AddWithValue("@name", tableName);
                        using(SQLiteDataReader reader = com.ExecuteReader())
                        {
                            // the reader hasn't done anything yet, so .Read HAS TO be called to iterate through the results
                            // if there is one, then it returns true, and the table exists
                            if (reader.Read())
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }                    
                catch(Exception x)
                {
                    CALogger.Instance.Error("CheckTableExits in OpenDb", x);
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

                    // This is cleared even when it was already null, so null always means closed.
                    m_sqliteConnection = null;
                }
                catch(Exception x)
                {
                    // if something went wrong, try to throw away the object
                    CALogger.Instance.Error("SearchDatabase CloseDb", x);
                    m_sqliteConnection = null;
                }
            }
        }

        private static void CreateTable()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        // SearchID INTEGER PRIMARY KEY aliases the rowid, so inserting NULL into
                        // it makes SQLite assign a fresh id. SearchString has no UNIQUE
                        // constraint, so one row per string holds only because SetSearchString
                        // reuses the existing id.
                        string sql = @"CREATE TABLE SearchHistory (SearchID INTEGER UNIQUE PRIMARY KEY, SearchString TEXT, SearchCount INTEGER, LastUpdated DATETIME )";

                        var command = new SQLiteCommand(sql, m_sqliteConnection);
                        command.ExecuteNonQuery();
                    }

                }
                catch(Exception x)
                {
                    CALogger.Instance.Error("SearchDatabase CreateTable", x);
                }
            }
        }

        public static void SetSearchString(string searchString)
        {
            lock(m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        string sql;

                        // this query either updates or inserts a record to update the SearchCount & LastUpdated for this search string
                        sql = "REPLACE INTO SearchHistory "
                                + "(SearchID, SearchString, LastUpdated, SearchCount) "
                                + "VALUES("
                                // update with the right SearchID if it's already present
                                + "(SELECT SearchID FROM SearchHistory WHERE SearchString = @searchString), "
                                + "@searchString, "
                                + "@lastUpdated, "
                                // insert or update the search count
                                + "COALESCE((SELECT SearchCount FROM SearchHistory WHERE SearchString = @searchString),0) +1);";

                        // add the sql into the table
                        var command = new SQLiteCommand(sql, m_sqliteConnection);
                        // With a null search string, "SearchString = NULL" matches no row, so each
                        // such call inserts a new row with a count of 1.
                        command.Parameters.AddWithValue("@searchString", searchString);
                        command.Parameters.AddWithValue("@lastUpdated", DateTime.UtcNow.ToString(m_dateTimeFormatString, new CultureInfo("en-US")));
                        // When the string is new, the subselect yields a NULL id, so a new row is
                        // inserted with count COALESCE(NULL,0)+1 = 1. When the string already has
                        // a count of 2, REPLACE rewrites the row with the same id, count 3, and a
                        // new LastUpdated.
                        command.ExecuteNonQuery();
                    }

                }
                catch(Exception x)
                {
                    CALogger.Instance.Error("SearchDatabase SetSearchString", x);
                }
            }
        }

        /// <summary>
        /// Queries the search history for earlier searches that contain the criteria.
        /// </summary>
        /// <param name="criteria">The text to look for.</param>
        /// <returns>Up to five matching search strings, most searched and most recent first.</returns>
        public static List<string> GetSearchResults(string criteria)
        {    
            var searchResults = new List<string>();
            lock(m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        // deduping search results since we want to show the most searched and most recently searched results
                        // common sql queries will handle some other queries like makes results not case sensitive and only results that contain the same characters as the searchbox in the right order
                        string sql = "SELECT SearchString FROM SearchHistory WHERE (SearchString LIKE '%' || @criteria || '%') ORDER BY SearchCount COLLATE NOCASE DESC, LastUpdated COLLATE NOCASE DESC LIMIT 5;";
                        var command = new SQLiteCommand(sql, m_sqliteConnection);
                        command.Parameters.AddWithValue("@criteria", criteria);
                        var resultSet = command.ExecuteReader();
                        while (resultSet.Read())
                        {
                            searchResults.Add(resultSet[SearchString_COLUMN].ToString());
                        }
                    }
                    return searchResults;
                }
                catch(Exception x)
                {
                    CALogger.Instance.Error("SearchDatabase GetSearchResults", x);
                    // This can hold the rows read before the failure, so callers may get a partial
                    // list.
                    return searchResults;
                }
            }
        }

        /// <summary>
        /// Queries the tracking Service to retrieve the seaech results as per the search text entered in the Search Advisory Box
        /// </summary>
        /// <param name="criteria">The search criteria to check.</param>
        /// <returns>Returns the tasks list of search term string</returns>
        public static async Task<List<string>> GetSearchResultsFromService(string criteria)
        {
            var searchResults = new List<string>();
            try
            {
                // A null criteria throws here. The exception is caught below, and an empty list is
                // returned.
                string searchtResult = Utilities.searchServiceUrl + "?searchstring=" + criteria.Trim().ToLower() +
                    "&productid=" + SmartAdvisorInformation.ProductId + "&source=CONNECTAdvisor";

                // This runs synchronously before the first await, so a token fetch or renewal
                // blocks the calling thread. When no token can be had, GetSecurityToken returns an
                // empty string, and the header is just the prefix.
                string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(
                    Utilities.searchServiceRelyingPartyUrl);
                searchResults = await Utilities.DeserializeFromSearchUrl(searchtResult, securityToken);
            }
            catch (Exception x)
            {
                CALogger.Instance.Error("SearchService GetSearchResultsFromService", x);
            }

            return searchResults;
        }

        public static void UpdateLocalSearchHistory()
        {

        }

        public static void UpdateCloudSearchHistory()
        {

        }
    }
}
