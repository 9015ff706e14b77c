/*
 * Reads product ID and name pairs from a SQLite file under the user's local application data
 * folder. Initialize builds the path and opens the shared static connection directly, so it must
 * run before GetProductMappingList, and any open failure propagates to its caller. The read then
 * turns every row of the mapping table into one ProductLibraryMapping.
 */
namespace Bentley.Connect.Advisor.Business.Database
{
    using Bentley.Connect.SmartAdvisor.UI.Properties;
    using global::Common.Logging;
    using PluginContract;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.IO;
    /// <summary>
    /// This class provides accessors to the product mapping database.
    /// Specifically, it opens the product mapping sqlite db and reads
    /// the product mapping list from it.
    /// </summary>
    public class ProductMappingDatabase
    {
        private static string m_productmappingDbPath;
        private static SQLiteConnection m_sqliteConnection = null;
        #region Constants
        private const string m_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";
        private const string ProductMappingList_TABLE = "ProductMappingList";
        private const string ProductID_COLUMN = "ProductID";
        private const string ProductName_COLUMN = "ProductName";
        #endregion
        /// <summary>
        /// Unlike the read, this takes no lock and catches nothing, and it does not check that the
        /// file exists before opening it.
        /// </summary>
        public static void Initialize()
        {
            string uriPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // The path pieces are concatenated, so the constants must carry their own separators.
            uriPath += Constants.AdvisoryServicePath;
            uriPath += Constants.AdvisoryServiceVersion;
            string fullPath = Path.Combine(uriPath, Constants.MasterV8iProductListPath);
            m_productmappingDbPath = fullPath;
            string connectionString = string.Format("Data Source={0};Version=3;", m_productmappingDbPath);
            m_sqliteConnection = new SQLiteConnection(connectionString);
            m_sqliteConnection.Open();
        }

        /// <summary>
        /// Gets the product mapping list.
        /// </summary>
        /// <returns></returns>
        public static List<ProductLibraryMapping> GetProductMappingList()
        {
            // Returns an empty list when Initialize has not run, when the table is missing, or on
            // any query error, which is logged.
            lock (m_cacheLock)
            {
                List<ProductLibraryMapping> result = new List<ProductLibraryMapping>();
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        string series_query = "SELECT " + ProductID_COLUMN + ", " + ProductName_COLUMN + " FROM " + ProductMappingList_TABLE +
                        ";";
                        SQLiteCommand command = new SQLiteCommand(series_query, m_sqliteConnection);
                        SQLiteDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            ProductLibraryMapping obj = new ProductLibraryMapping();
                            // Both values are read as strings; a NULL cell becomes an empty
                            // string.
                            obj.ProductID = reader[ProductID_COLUMN].ToString();
                            obj.ProductName = reader[ProductName_COLUMN].ToString();
                            result.Add(obj);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("SearchDatabase GetSearchResults", ex);
                }
                return result;
            }
        }

        private static ILog Logger = LogManager.GetLogger(typeof(ProductMappingDatabase));

        private static object m_cacheLock = new object();
    }
}
