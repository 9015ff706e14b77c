/*
 * Gives static, lock-guarded access to a SQLite database of contextual advisor links kept in a
 * "database" folder beside the executing assembly. Initialize resolves the file path and calls
 * StartupDb, which opens one shared connection held in a static field; the three query methods
 * read through that connection and return null or empty content while it is null. GetSearchResults
 * matches feature criteria, product and generation against the ContextualAdvisor table and returns
 * de-duplicated Learn and documentation lists. GetValidGuids and GetInvalidGuids flatten a GUID
 * table into one comma-separated string. Failures are logged through CALogger and turned into
 * null, false or empty results rather than thrown.
 */
using Bentley.Connect.Advisor.Logging;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Bentley.Connect.Advisor.UI
{
    public class ContextualAdvisorDatabase
    {
        #region "Private Members"

        /// <summary>
        /// Static lock taken by StartupDb, Clear, TableExists, OpenDb, CloseDb and
        /// GetSearchResults; C# locks are re-entrant on one thread, so StartupDb can call OpenDb
        /// and Clear while holding it without deadlocking.
        /// </summary>
        private static object m_cacheLock = new Object();

        /// <summary>
        /// The name of the key value table in the cache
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
        /// The SDL column is the one read as the documentation link; GetSearchResults puts its
        /// values into RecommendedContent.Documentation.
        /// </summary>
        private const string Documentation_COLUMN = "SDL";
        private const string GUID_COLUMN = "GUID";


        /// <summary>
        /// The filepath of the cache
        /// </summary>
        private static string m_contextualAdvisorDbPath;

        /// <summary>
        /// The connection to the SQLite database
        /// </summary>
        private static SQLiteConnection m_sqliteConnection;


        #endregion

        /// <summary>
        /// Returns the StartupDb result, so true only means startup threw no exception, not that a
        /// database file was found or opened.
        /// </summary>
        public static bool Initialize()
        {
            // CodeBase is a URI, so it goes through Uri.LocalPath to get a plain file system path
            // before its directory is taken.
            string path = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            string baseDir = Path.GetDirectoryName(path) + "\\database";
            var ContextualAdviserDBFile = Path.Combine(baseDir, Properties.Constants.ContextualDbPath);
            m_contextualAdvisorDbPath = ContextualAdviserDBFile;
            return StartupDb();
        }

        /// <summary>
        /// Only closes and drops the shared connection; the file on disk is kept, so a later
        /// Initialize can open it again.
        /// </summary>
        public static void Clear()
        {
            lock (m_cacheLock)
            {
                try
                {
                    CloseDb();
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("SearchDatabase Clear", ex);
                }
            }
        }

        #region "Private Methods"

        /// <summary>
        /// When the file is missing no connection is opened and true is still returned, leaving
        /// m_sqliteConnection null so the query methods return null or empty content.
        /// </summary>
        private static bool StartupDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (File.Exists(m_contextualAdvisorDbPath))
                    {
                        OpenDb();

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
                    CALogger.Instance.Error("SearchDatabase StartupDb", ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Check if the table exists in the given attachedDb
        /// </summary>
        public static bool TableExists(string tableName, SQLiteConnection connection)
        {
            lock (m_cacheLock)
            {
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Connection = connection;
                        // sqlite_master holds one row per schema object, so any row of type
                        // 'table' with the given name means the table exists; a null or closed
                        // connection throws and is reported as false.
                        cmd.CommandText = @"SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";
                        cmd.Parameters.AddWithValue("@name", tableName);

                        using (SQLiteDataReader r = cmd.ExecuteReader())
                        {
                            if (r.Read())
                                return true;
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("CheckTableExits in OpenDb", ex);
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
                    // Set to null even when Close throws (see the catch), so later callers see no
                    // connection rather than a half-closed one.
                    m_sqliteConnection = null;
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("SearchDatabase CloseDb", ex);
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
                    // Version=3 selects the SQLite 3 format in System.Data.SQLite; a failed Open
                    // is logged and leaves the field null.
                    string connectionString = string.Format(
                        "Data Source={0};Version=3;",
                        m_contextualAdvisorDbPath);
                    m_sqliteConnection = new SQLiteConnection(connectionString);
                    m_sqliteConnection.Open();
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("SearchDatabase OpenDb", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        #endregion


        /// <summary>
        /// Joins every GUID of ValidFeatureIDs in lower case, e.g. rows "AB12" and "CD34" give
        /// "ab12,cd34".
        /// </summary>
        public static string GetValidGuids()
        {
            if (m_sqliteConnection != null)
            {
                try
                {
                    string IDs = "";
                    string query = " SELECT GUID FROM ValidFeatureIDs";
                    SQLiteCommand command = new SQLiteCommand(query, m_sqliteConnection);
                    SQLiteDataReader values = command.ExecuteReader();

                    while (values.Read())
                    {
                        IDs += values[GUID_COLUMN].ToString().ToLower();
                        IDs += ",";
                    }

                    // Cuts at the last comma to drop the trailing one; with no rows IDs is empty,
                    // LastIndexOf returns -1, Substring throws, and the catch logs it so the
                    // method returns null.
                    IDs = IDs.Substring(0, IDs.LastIndexOf(','));
                    return IDs;
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("ContextualAdvisor:GetValidGuids", ex);
                }
            }

            return null;
        }

        /// <summary>
        /// Same steps as GetValidGuids over the InvalidFeatureIDs table, including the null result
        /// when the table has no rows.
        /// </summary>
        public static string GetInvalidGuids()
        {
            if (m_sqliteConnection != null)
            {
                try
                {
                    string IDs = "";
                    string query = " SELECT GUID FROM InvalidFeatureIDs";
                    SQLiteCommand command = new SQLiteCommand(query, m_sqliteConnection);
                    SQLiteDataReader values = command.ExecuteReader();

                    while (values.Read())
                    {
                        IDs += values[GUID_COLUMN].ToString().ToLower();
                        IDs += ",";
                    }

                    IDs = IDs.Substring(0, IDs.LastIndexOf(','));
                    return IDs;
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("ContextualAdvisor:GetInvalidGuids", ex);
                }
            }
            return null;
        }


        public static RecommendedContent GetSearchResults(List<string> criteria, string gen, string rellabel, int productid)
        {
            lock (m_cacheLock)
            {
                string temp_learn = null, temp_products = null;

                string productId = productid.ToString();

                var content = new RecommendedContent();
                try
                {
                    int count = criteria.Count();
                    // One query per criterion except the last, each wrapped in % so FeatureID only
                    // has to contain it; for criteria ["Draw", "Line"] this loop runs once with
                    // '%Draw%'.
                    for (var i = 0; i < count - 1; i++)
                    {
                        if (m_sqliteConnection != null)
                        {
                            string query = null;
                            query = " SELECT Learn,Youtube,Communities,SDL " +
                                 "FROM ContextualAdvisor " +
                                 "WHERE ( FeatureID LIKE @feature and ( ProductId LIKE @product or ProductId LIKE '%1000%' ) and Generation LIKE @generation) ";
                            SQLiteCommand command = new SQLiteCommand(query, m_sqliteConnection);
                            command.Parameters.AddWithValue("@feature", "%" + criteria[i] + "%");
                            // The product test is also a substring match: productid 5 matches
                            // ProductId values "5", "15" or "50", and any row whose ProductId
                            // contains "1000" matches whatever product is asked for.
                            command.Parameters.AddWithValue("@product", "%" + productId + "%");
                            command.Parameters.AddWithValue("@generation", "%" + gen + "%");
                            SQLiteDataReader values = command.ExecuteReader();

                            while (values.Read())
                            {
                                // A NULL column reads as DBNull, whose ToString is empty, so it
                                // adds an empty entry between two commas.
                                temp_learn += values[Learn_COLUMN].ToString();
                                temp_learn += ",";

                                temp_products += values[Documentation_COLUMN].ToString();
                                temp_products += ",";
                            }
                        }
                    }

                    if (m_sqliteConnection != null)
                    {
                        string query = " SELECT Learn,Youtube,Communities,SDL " +
                             "FROM ContextualAdvisor " +
                             "WHERE ( FeatureID LIKE @feature and ( ProductId LIKE @product or ProductId LIKE '%1000%' ) and Generation LIKE @generation) ";
                        SQLiteCommand command = new SQLiteCommand(query, m_sqliteConnection);
                        // The last criterion gets no % wrappers, so unless it holds its own
                        // wildcards it must equal the whole FeatureID (ASCII case ignored by
                        // SQLite LIKE); a null entry becomes an empty pattern. An empty list makes
                        // count - 1 equal -1, the indexer throws, and the catch leaves an empty
                        // RecommendedContent.
                        command.Parameters.AddWithValue("@feature", criteria[count - 1] ?? string.Empty);
                        command.Parameters.AddWithValue("@product", "%" + productId + "%");
                        command.Parameters.AddWithValue("@generation", "%" + gen + "%");
                        SQLiteDataReader values = command.ExecuteReader();

                        while (values.Read())
                        {
                            temp_learn += values[Learn_COLUMN].ToString();
                            temp_learn += ",";

                            temp_products += values[Documentation_COLUMN].ToString();
                            temp_products += ",";
                        }

                        // Learn and SDL are appended together per row, so a non-empty temp_learn
                        // means temp_products is not null. TrimEnd drops every trailing comma,
                        // then Split and Distinct remove repeats: Learn values "a", "", "a" build
                        // "a,,a," and end as ["a", ""].
                        if (!string.IsNullOrEmpty(temp_learn))
                        {
                            temp_learn = temp_learn.TrimEnd(new char[] { ',' });
                            var temp_learn_split = temp_learn.Split(new char[] { ',' });
                            content.Learn = temp_learn_split.Distinct().ToList();

                            temp_products = temp_products.TrimEnd(new char[] { ',' });
                            var temp_products_split = temp_products.Split(new char[] { ',' });
                            content.Documentation = temp_products_split.Distinct().ToList();
                        }
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("ContextualAdvisor GetSearchResults", ex);
                }

                return content;
            }
        }
    }
}
