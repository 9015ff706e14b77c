/*
 * Opens a SQLite file from a database folder beside the executing assembly and answers content
 * lookups against it through one static connection that every method shares. Initialize must run
 * first: it fixes the path and opens the connection only when the file exists, so a missing file
 * leaves the connection null and each query then returns null or an empty result.
 * GetFeatureResults matches rows by exact feature ID. GetWorkflowResults loads all rows for a
 * product and generation and keeps those whose FeatureID contains at least three of the recent
 * IDs. Both merge Learn and SDL values into de-duplicated lists, and the two GUID readers are the
 * only queries that run outside the shared lock.
 */
namespace Bentley.Connect.Advisor.Business.Database
{
    #region Using Directives
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Linq;
    using System.Data;
    using System.Reflection;
    using Bentley.Connect.SmartAdvisor.UI.Properties;
    using global::Common.Logging;
    using Bentley.Connect.Advisor.Business.ContextualAdvisor;
    #endregion

    /// <summary>
    /// This class provides accessors to the contextual advisor database.
    /// Specifically, it opens, closes and provides feature and workflow results from
    /// the contextual advisor sqlite db.
    /// </summary>
    public class ContextualAdvisorDatabase
    {
        /// <summary>
        /// Full path of the SQLite file, set by Initialize; null until then.
        /// </summary>
        private static string m_contextualAdvisorDbPath;
        /// <summary>
        /// The single connection every query uses; it is null before Initialize, after Clear, when
        /// the file was missing or when opening failed, and each query checks for null before using
        /// it.
        /// </summary>
        private static SQLiteConnection m_sqliteConnection = null;
        #region Constants

        /// <summary>
        /// Table and column names are spliced into the query text, so they must match the schema of
        /// the file on disk.
        /// </summary>
        private const string ContextualAdvisor_TABLE = "ContextualAdvisor";
        private const string InvalidFeatureIDs_TABLE = "InvalidFeatureIDs";
        private const string ValidFeatureIDs_TABLE = "ValidFeatureIDs";

        private const string ProductID_COLUMN = "ProductId";
        private const string FeatureID_COLUMN = "FeatureID";
        private const string Generation_COLUMN = "Generation";
        private const string ReleaseLabel_COLUMN = "ReleaseLabel";
        private const string Learn_COLUMN = "Learn";
        private const string Youtube_COLUMN = "Youtube";
        private const string Communities_COLUMN = "Communities";
        /// <summary>
        /// Documentation values are read from the column named SDL.
        /// </summary>
        private const string Documentation_COLUMN = "SDL";
        private const string GUID_COLUMN = "GUID";


        #endregion

        #region Static Methods
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        public static bool Initialize()
        {
            // CodeBase is a URI, so it is converted to a local file path before its directory is
            // taken.
            string uriPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            string databaseFolderPath = Path.GetDirectoryName(uriPath) + "\\" + "database";
            string fullPath = Path.Combine(databaseFolderPath, Constants.ContextualDbPath);
            m_contextualAdvisorDbPath = fullPath;
            // This also returns true when the file is absent, since StartupDb reports only
            // exceptions.
            return StartupDb();
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public static void Clear()
        {
            // C# lock is re-entrant on the same thread, so CloseDb taking this lock again does not
            // block.
            lock (m_cacheLock)
            {
                try
                {

                    CloseDb();
                }
                catch (Exception ex)
                {
                    Logger.Error("SearchDatabase Clear", ex);
                }
            }
        }

        /// <summary>
        /// Opens the database if it exists.
        /// </summary>
        /// <returns></returns>
        private static bool StartupDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // A missing file is not treated as an error: the connection stays null and
                    // true is still returned.
                    if (File.Exists(m_contextualAdvisorDbPath))
                    {
                        OpenDb();

                        // OpenDb swallows its own errors and leaves the connection null, so a null
                        // here is how a failed open shows; Clear then only resets the state.
                        if (m_sqliteConnection == null)
                        {
                            Clear();
                        }

                        TableExists(ContextualAdvisor_TABLE, m_sqliteConnection);

                    }

                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Error("SearchDatabase StartupDb", ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Tables the exists.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        public static bool TableExists(string tableName, SQLiteConnection connection)
        {
            // Uses the connection passed in rather than the field; a null or closed connection
            // makes ExecuteReader throw, which is logged and reported as false.
            lock (m_cacheLock)
            {
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Connection = connection;
                        cmd.CommandText = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";

                        // The name is bound as a parameter and compared exactly against
                        // sqlite_master, so any returned row means the table exists.
                        cmd.Parameters.AddWithValue("@name", tableName);

                        using (SQLiteDataReader reader = cmd.ExecuteReader())
                        {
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
        /// Closes the database.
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

                    // The field is cleared whether or not Close succeeds, so later queries see no
                    // connection.
                    m_sqliteConnection = null;
                }
                catch (Exception ex)
                {
                    Logger.Error("SearchDatabase CloseDb", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Opens the database.
        /// </summary>
        private static void OpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // StartupDb checks that the file exists before this runs, since by default
                    // opening a missing path creates an empty database.
                    string connectionString = string.Format("Data Source={0};Version=3;", m_contextualAdvisorDbPath);
                    m_sqliteConnection = new SQLiteConnection(connectionString);
                    m_sqliteConnection.Open();
                }
                catch (Exception ex)
                {
                    Logger.Error("SearchDatabase OpenDb", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Returns every GUID in ValidFeatureIDs, lower-cased and comma-joined, so rows AB and CD
        /// give "ab,cd". It returns null when there is no connection, and also when the table is
        /// empty, because LastIndexOf then gives -1 and Substring throws into the catch.
        /// </summary>
        public static string GetValidGuids()
        {
            if (m_sqliteConnection != null)
            {
                try
                {
                    string ListguidValues = "";
                    string series_query = " SELECT GUID FROM ValidFeatureIDs";

                    SQLiteCommand command = new SQLiteCommand(series_query, m_sqliteConnection);
                    SQLiteDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {

                        ListguidValues += (reader[GUID_COLUMN].ToString().ToLower());
                        ListguidValues += ",";

                    }
                    // Drops the trailing comma that was added after the last value.
                    ListguidValues = (ListguidValues.Substring(0, ListguidValues.LastIndexOf(',')));
                    return ListguidValues;

                }
                catch (Exception ex)
                {
                    Logger.Error("ContextualAdvisor:GetValidGuids", ex);
                    return null;
                }


            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same shape as GetValidGuids but reads InvalidFeatureIDs: it gives a comma-joined
        /// lower-case list, or null when there is no connection, no rows or a query error.
        /// </summary>
        public static string GetInvalidGuids()
        {
            if (m_sqliteConnection != null)
            {
                try
                {
                    string invalidGUIDValues = "";
                    string series_query = " SELECT GUID FROM InvalidFeatureIDs";

                    SQLiteCommand command = new SQLiteCommand(series_query, m_sqliteConnection);
                    SQLiteDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {

                        invalidGUIDValues += (reader[GUID_COLUMN].ToString().ToLower());
                        invalidGUIDValues += ",";

                    }
                    invalidGUIDValues = (invalidGUIDValues.Substring(0, invalidGUIDValues.LastIndexOf(',')));

                    return invalidGUIDValues;

                }
                catch (Exception ex)
                {
                    Logger.Error("ContextualAdvisor:GetInvalidGuids", ex);
                    return null;
                }


            }
            else
            {
                return null;
            }
        }



        /// <summary>
        /// Gets the feature results.
        /// </summary>
        /// <param name="criteria">The feature criteria string.</param>
        /// <param name="gen">The gen label.</param>
        /// <param name="rellabel">The rellabel</param>
        /// <param name="productid">The productid</param>
        /// <returns></returns>
        public static RecommendedContent GetFeatureResults(List<string> criteria, string gen, string rellabel, int productid)
        {
            // Runs one query per criterion, so N feature IDs cost N queries, and the values from
            // all of them are merged before de-duplication. With no connection or an empty list,
            // the result's lists keep whatever RecommendedContent sets by default.
            lock (m_cacheLock)
            {
                // These start as null, and C# string concatenation treats null as empty, so the
                // first append yields just the value.
                string learnvalues = null;
                string documentationvalues = null;
                string prodid = productid.ToString();
                RecommendedContent result = new RecommendedContent();
                try
                {
                    // A null criteria list throws here and is caught, and the empty result is
                    // returned.
                    int stringValues = criteria.Count();
                    if (m_sqliteConnection != null)
                    {
                        for (int i = 0; i < stringValues; i++)
                        {
                            string featurequery = null;
                            // A row matches on exact FeatureID and on a Generation that contains
                            // gen, and its ProductId must contain the product number or the text
                            // 1000. LIKE with % on both sides is a contains test, so product 12
                            // also matches a ProductId of 112 or 1200.
                            featurequery = (" SELECT " + Learn_COLUMN + "," +
                                Youtube_COLUMN + "," + Communities_COLUMN + "," + Documentation_COLUMN +
                                " FROM " + ContextualAdvisor_TABLE + " WHERE " + "( " + FeatureID_COLUMN + " = @Criteria" + " AND ( " + ProductID_COLUMN + " LIKE @ProductID OR " +
                               ProductID_COLUMN +" LIKE '%1000%' ) AND " + Generation_COLUMN + " LIKE @Generation )" );

                            SQLiteCommand command = new SQLiteCommand(featurequery, m_sqliteConnection);
                            command.Parameters.AddWithValue("@Criteria", criteria[i]);
                            command.Parameters.AddWithValue("@ProductID", '%' + prodid + '%');
                            command.Parameters.AddWithValue("@Generation", '%' + gen + '%');
                            SQLiteDataReader reader = command.ExecuteReader();

                            while (reader.Read())
                            {
                                // Empty or NULL cells are skipped; a DBNull converts to an empty
                                // string here.
                                if(!string.IsNullOrEmpty( reader[Learn_COLUMN].ToString()))
                                {
                                    learnvalues += reader[Learn_COLUMN].ToString();
                                    learnvalues += ",";
                                }
                                if(!string.IsNullOrEmpty( reader[Documentation_COLUMN].ToString()))
                                {
                                    documentationvalues += reader[Documentation_COLUMN].ToString();
                                    documentationvalues += ",";
                                }

                            }

                        }

                    }
                    if (! string.IsNullOrEmpty(learnvalues))
                    {
                        // A cell may itself hold several comma-separated entries, and splitting
                        // after the merge breaks them into single entries. For example, Learn
                        // cells "a,b" and "b" build "a,b,b,", which trims and splits to a, b, b
                        // and then de-duplicates to a, b.
                        learnvalues = learnvalues.TrimEnd(',');
                    string[] unique = learnvalues.Split(',');
                        result.Learn = unique.Distinct().ToList();
                    }
                   
                    
                    
                    if (!string.IsNullOrEmpty(documentationvalues))
                    {
                        documentationvalues = documentationvalues.TrimEnd(',');
                        string[] docvalue = documentationvalues.Split(',');
                        result.Documentation = docvalue.Distinct().ToList();
                    }


            }
            catch (Exception ex)
                {
                    // Any failure is logged and the result built so far is returned, so callers
                    // never see an exception from here.
                    Logger.Error("ContextualAdvisor GetSearchResults", ex);
                }
                return result;
            }
        }


        public static RecommendedContent GetWorkflowResults(Queue<List<string>> LastNGuids, string gen, string rellabel, int productid)
        {
            // The queue needs at least two entries; with zero or one, an empty result is returned
            // before any query runs. Its lists are flattened into one list of IDs in queue order,
            // then every row for the product and generation, and the release label when one is
            // given, is loaded and tested in memory.
            lock (m_cacheLock)
            {
                string learnvalues = null;
                string documentationvalues = null;
                string prodid = productid.ToString();
                List<string> last5 = new List<string>();
                RecommendedContent result = new RecommendedContent();
                try
                {
                    if (LastNGuids.Count() > 1)
                    {
                        foreach (List<string> item in LastNGuids)
                        {
                            foreach (string subitem in item)
                            {
                                // Duplicates across lists are kept, so an ID that appears twice
                                // counts twice when matching.
                                last5.Add(subitem);
                            }
                        }
                    }
                    else
                    {
                        return result;
                    }
                 
                    // stringValues is the number of flattened IDs each row is tested against.
                    int stringValues = last5.Count();
                    if (m_sqliteConnection != null)
                    {
                        string featurequery = null;
                        // The command starts with no text; parameters added to it stay attached
                        // when the text is assigned after the optional release-label clause is
                        // appended.
                        SQLiteCommand command = new SQLiteCommand(featurequery, m_sqliteConnection);
                            featurequery = "SELECT FeatureID,Learn,Communities,Youtube," +
                               "SDL FROM ContextualAdvisor WHERE " + ProductID_COLUMN + " LIKE @ProductID AND " + Generation_COLUMN + " LIKE @Generation";
                        // A null rellabel drops the release-label filter entirely, while an empty
                        // one still adds LIKE '%%', which matches any non-NULL label.
                        if (rellabel != null)
                        {
                            featurequery += " and " + ReleaseLabel_COLUMN + " LIKE @Rellabel";

                            command.Parameters.AddWithValue("@Rellabel", '%' + rellabel + '%');
                        }
                        command.CommandText = featurequery;
                        command.Parameters.AddWithValue("@ProductID", '%' + prodid + '%');
                            command.Parameters.AddWithValue("@Generation", '%' + gen + '%');
                            SQLiteDataReader reader = command.ExecuteReader();
                            DataTable dt = new DataTable();
                            // Load consumes the reader and buffers all candidate rows in the
                            // DataTable.
                            dt.Load(reader);
                            int matchcount = 0;
                            int samecount = 0;
                            foreach (DataRow row in dt.AsEnumerable())
                            {
                                for (int i = 0; i < stringValues; i++)
                                {
                                    // This is a substring test on the FeatureID cell, so an ID
                                    // also matches when it appears inside a longer FeatureID or
                                    // inside a list stored in that cell.
                                    if (row[FeatureID_COLUMN].ToString().Contains(last5[i]))
                                    {
                                        samecount = 1;
                                    }
                                    // samecount is a one-shot flag, so this adds exactly one for
                                    // each matching ID.
                                    if (samecount > 0)
                                    {
                                        matchcount = matchcount + 1;
                                        samecount = 0;

                                    }
                                }
                                // A row is kept when at least three of the flattened IDs occur in
                                // its FeatureID. For example, with IDs a, b, c and d, a FeatureID
                                // of "a;b;c" counts 3 and the row's Learn and SDL values are
                                // taken, while "a;b" counts 2 and the row is skipped.
                                if (matchcount > 2)
                                {
                                if(!string.IsNullOrEmpty( row[Learn_COLUMN].ToString()))
                                {
                                    learnvalues += row[Learn_COLUMN].ToString();
                                    learnvalues += ",";
                                }
                                if(!string.IsNullOrEmpty( row[Documentation_COLUMN].ToString()))
                                {
                                    documentationvalues += row[Documentation_COLUMN].ToString();
                                    documentationvalues += ",";
                                }

                                }
                                // The count is reset for each row, so it never carries over
                                // between rows.
                                matchcount = 0;

                            }

                    }
                    // Documentation is filled only inside this check, so when no kept row has a
                    // Learn value the result gets neither list, even if SDL values were collected.
                    if(! string.IsNullOrEmpty(learnvalues))
                    {
                        if (!string.IsNullOrEmpty(learnvalues))
                        {
                            learnvalues = learnvalues.TrimEnd(',');
                            string[] unique = learnvalues.Split(',');
                            result.Learn = unique.Distinct().ToList();
                        }

                        if (!string.IsNullOrEmpty(documentationvalues))
                        {
                            documentationvalues = documentationvalues.TrimEnd(',');
                            string[] docvalue = documentationvalues.Split(',');
                            result.Documentation = docvalue.Distinct().ToList();
                        }
                    }


                }
                catch (Exception ex)
                {
                    // Errors, including a null queue, are logged and the partial or empty result
                    // is returned.
                    Logger.Error("ContextualAdvisor GetSearchResults", ex);
                }
                return result;
            }
        }

        private static ILog Logger = LogManager.GetLogger(typeof(ContextualAdvisorDatabase));

        /// <summary>
        /// Guards the shared connection; static field initializers run before any static method of
        /// the class, so the lock object exists before first use.
        /// </summary>
        private static object m_cacheLock = new object();
        #endregion
    }
}
