/*
 * Keeps a small key/value store, grouped by domain, in a SQLite file under the user's local
 * application data folder. Initialize fixes the path, then StartupDb opens the file. When the file
 * is missing it creates the folder, file, table and six seed rows; when the file cannot be opened
 * it deletes and rebuilds it through Clear. Every later read and write uses the one static
 * connection and skips its work when that connection is null. Every method except Initialize takes
 * one re-entrant lock, so Clear, DeleteDb and CreateAndOpenDb can call one another while holding
 * it.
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
    using Bentley.Connect.SmartAdvisor.UI.Properties;
    using global::Common.Logging;
    #endregion

    /// <summary>
    /// This class provides accessors to the plugin configurations database.
    /// Specifically, it initializes, clears, populates and provides configuration values from
    /// the plugin configurations sqlite db.
    /// </summary>
    public class PluginConfigurationsDatabase
    {
        /// <summary>
        /// Full file path, set by Initialize before any open, create or delete.
        /// </summary>
        private static string m_pluginConfigurationsDbPath;
        /// <summary>
        /// The shared connection; it is null before startup, after CloseDb, or after a failed open
        /// or create.
        /// </summary>
        private static SQLiteConnection m_sqliteConnection = null;
        #region Constants

        /// <summary>
        /// Table name spliced into the create, insert and select statements.
        /// </summary>
        private static string PluginConfigurations_TABLE = "PluginConfigurations";
        private const string m_dateTimeFormatString = "MM/dd/yyyy hh:mm:ss tt";

        private const string Domain_COLUMN = "Domain";
        private const string Key_COLUMN = "Key";
        private const string Value_COLUMN = "Value";


        #endregion

        #region Static Methods
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        public static bool Initialize()
        {
            // The constants are appended by plain concatenation, so they must carry their own path
            // separators; only the file name is joined with Path.Combine.
            string uriPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            uriPath += Constants.AdvisoryServicePath;
            uriPath += Constants.AdvisoryServiceVersion;
            string fullPath = Path.Combine(uriPath, Constants.PluginConfigurationsDbPath);
            m_pluginConfigurationsDbPath = fullPath;
            return StartupDb();
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public static void Clear()
        {
            // Closes, deletes and recreates the file, which also writes the default rows again, so
            // stored values such as an added access token are lost.
            lock (m_cacheLock)
            {
                try
                {

                    CloseDb();
                    DeleteDb();
                    CreateAndOpenDb();
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase Clear", ex);
                }
            }
        }

        /// <summary>
        /// Opens the database, creating it and its table when missing.
        /// </summary>
        /// <returns></returns>
        private static bool StartupDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (File.Exists(m_pluginConfigurationsDbPath))
                    {
                        OpenDb();

                        if (m_sqliteConnection == null)
                        { // db could not be opened, so delete and rebuild
                            Clear();
                        }

                        // An existing file without the table gets an empty table here; the seed
                        // rows are written only by CreateAndOpenDb.
                        if (!TableExists(PluginConfigurations_TABLE, m_sqliteConnection))
                        {
                            CreateTable(PluginConfigurations_TABLE);
                        }

                    }
                    else
                    {
                        // First run: builds the folder, file, table and default rows.
                        CreateAndOpenDb();
                    }

                    // True means no exception escaped; a failed create still returns true because
                    // the helpers log their own errors and leave the connection null.
                    return true;
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase StartupDb", ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Deletes the database.
        /// </summary>
        private static void DeleteDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // The connection is closed first so the file is not held open when it is
                    // deleted.
                    CloseDb();

                    if (File.Exists(m_pluginConfigurationsDbPath))
                    {
                        File.Delete(m_pluginConfigurationsDbPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase DeleteDb", ex);
                }
            }
        }

        /// <summary>
        /// Creates the and open database.
        /// </summary>
        private static void CreateAndOpenDb()
        {
            lock (m_cacheLock)
            {
                try
                {
                    // CreateDirectory also creates any missing intermediate folders.
                    string dir = Path.GetDirectoryName(m_pluginConfigurationsDbPath);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }

                    // CreateFile writes an empty database file, replacing any file already at the
                    // path.
                    SQLiteConnection.CreateFile(m_pluginConfigurationsDbPath);

                    OpenDb();

                    // On a freshly created file the table is missing, so this branch creates it
                    // and inserts the seed rows.
                    if (!TableExists(PluginConfigurations_TABLE, m_sqliteConnection))
                    {
                        CreateTable(PluginConfigurations_TABLE);
                        SetPluginConfigurations(PluginConfigurations_TABLE);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase CreateAndOpenDb", ex);
                    // A failure anywhere in creation leaves no connection, so later reads return
                    // empty and writes return early.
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
                    string connectionString = string.Format("Data Source={0};Version=3;", m_pluginConfigurationsDbPath);
                    m_sqliteConnection = new SQLiteConnection(connectionString);
                    m_sqliteConnection.Open();
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase OpenDb", ex);
                    m_sqliteConnection = null;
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
            // A parameterized lookup of the name in sqlite_master; a null or closed connection
            // throws into the catch and yields false, so callers treat the table as missing.
            lock (m_cacheLock)
            {
                try
                {
                    using (SQLiteCommand cmd = new SQLiteCommand())
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Connection = connection;
                        cmd.CommandText = "SELECT * FROM sqlite_master WHERE type = 'table' AND name = @name";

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

                    // Cleared even when no connection was open, so the field never points at a
                    // closed connection.
                    m_sqliteConnection = null;
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase CloseDb", ex);
                    m_sqliteConnection = null;
                }
            }
        }

        /// <summary>
        /// Creates the table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        private static void CreateTable(string tableName)
        {
            lock (m_cacheLock)
            {
                try
                {
                    // Without a connection there is nothing to create the table on, so the call
                    // does nothing.
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }

                    // All three columns are TEXT with no primary key or unique constraint, so the
                    // same domain and key can be stored more than once.
                    string createTableStatement = "CREATE TABLE " + tableName + " ("
                                                    + Domain_COLUMN + " TEXT, "
                                                    + Value_COLUMN + " TEXT, "
                                                    + Key_COLUMN + " TEXT " 
                                                    + " )";

                    SQLiteCommand createTableCmd = new SQLiteCommand(createTableStatement, m_sqliteConnection);
                    createTableCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase CreateTable", ex);
                }
            }
        }

        /// <summary>
        /// Inserts six fixed default rows, all for one domain, into the named table with a single
        /// command. Calling it again adds six more copies, since the table has no unique
        /// constraint.
        /// </summary>
        public static void SetPluginConfigurations(string tableName)
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }

                    string insertTableStatement = string.Empty;                    
                    // The statements end with semicolons and are joined by newlines; the SQLite
                    // command runs each statement in the text in turn.
                    insertTableStatement = "INSERT INTO " + tableName + "(Domain,Key,Value) VALUES('evrovex','DomainUrl','https://delivery.evrovex.example');";
                    insertTableStatement += System.Environment.NewLine;
                    insertTableStatement += "INSERT INTO " + tableName + "(Domain,Key,Value) VALUES('evrovex','SharePointUrl','https://delivery.evrovex.example/sites/t0u2');";
                    insertTableStatement += System.Environment.NewLine;
                    insertTableStatement +="INSERT INTO " + tableName + "(Domain,Key,Value) VALUES('evrovex','SharePointListName','CA_Product_AssetLibraryMapping');";
                    insertTableStatement += System.Environment.NewLine;
                    insertTableStatement += "INSERT INTO " + tableName + "(Domain,Key,Value) VALUES('evrovex','OrgData','EVROVEX Learn');";
                    insertTableStatement += System.Environment.NewLine;
                    insertTableStatement += "INSERT INTO " + tableName + "(Domain,Key,Value) VALUES('evrovex','LibraryType','AssetLibrary');";
                    insertTableStatement += System.Environment.NewLine;
                    insertTableStatement += "INSERT INTO " + tableName + "(Domain,Key,Value) VALUES('evrovex','PluginOrgName','evrovex');";
                    Logger.Info("query:" +insertTableStatement);
                    SQLiteCommand createTableCmd = new SQLiteCommand(insertTableStatement, m_sqliteConnection);
                    int i = createTableCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase SetPluginConfigurations", ex);
                }
            }
        }

        /// <summary>
        /// Returns the key and value of every row whose Domain equals domain exactly, as a list
        /// that may hold repeated keys. The list is empty when there is no connection, no matching
        /// row or an error.
        /// </summary>
        public static List<KeyValuePair<string, string>> GetPluginConfigurations(string domain)
        {
            lock (m_cacheLock)
            {
                List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();
                try
                {
                    if (m_sqliteConnection != null)
                    {
                        string series_query = "SELECT " + Domain_COLUMN + "," + Key_COLUMN + "," + Value_COLUMN + " FROM " + PluginConfigurations_TABLE +
                        " WHERE " + Domain_COLUMN + " = @Domain;";
                        SQLiteCommand command = new SQLiteCommand(series_query, m_sqliteConnection);
                        command.Parameters.AddWithValue("@Domain", domain);
                        SQLiteDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            // Domain is selected but not put in the pair, since every row already
                            // matches the requested domain.
                            result.Add(new KeyValuePair<string, string>(reader[Key_COLUMN].ToString(), reader[Value_COLUMN].ToString()));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase GetPluginConfigurations", ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Appends a row with the given domain, the key AccessToken and the token as its value. It
        /// never updates: a second call leaves two AccessToken rows, and GetPluginConfigurations
        /// then returns both.
        /// </summary>
        public static void AddYammerAccessTokenToDB(string yammerAccessToken, string domain)
        {
            lock (m_cacheLock)
            {
                try
                {
                    if (m_sqliteConnection == null)
                    {
                        return;
                    }
                    string insertTableStatement = string.Empty;
                    // All three values are bound as parameters, so the token text is stored
                    // exactly as given.
                    insertTableStatement = "INSERT INTO " + PluginConfigurations_TABLE + "(Domain,Key,Value) VALUES(@Domain, @AccessToken, @YammerAccessToken)";                                       
                    Logger.Info("query:" + insertTableStatement);
                    SQLiteCommand createTableCmd = new SQLiteCommand(insertTableStatement, m_sqliteConnection);
                    createTableCmd.Parameters.AddWithValue("@Domain", domain);
                    createTableCmd.Parameters.AddWithValue("@AccessToken", "AccessToken");
                    createTableCmd.Parameters.AddWithValue("@YammerAccessToken", yammerAccessToken);
                    int i = createTableCmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Logger.Error("PluginConfigurationsDatabase SetPluginConfigurations", ex);
                }
            }
        }        

        private static ILog Logger = LogManager.GetLogger(typeof(PluginConfigurationsDatabase));

        /// <summary>
        /// One lock shared by all methods; C# lock is re-entrant, so nested calls on the same
        /// thread go through.
        /// </summary>
        private static object m_cacheLock = new object();
        #endregion
    }
}
