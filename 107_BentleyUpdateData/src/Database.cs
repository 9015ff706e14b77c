using System;
using System.ComponentModel;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using Bentley.Update.Data.DatabaseSchema;

namespace Bentley.Update.Data
{
    /// <summary>
    /// The update client's local database (SQLite): its settings, one SettingAttribute row per
    /// key, and the stored state of each update package. Initialize creates or upgrades the
    /// schema with the embedded script; a change to an entity is written at once.
    /// </summary>
    public class Database
    {
        public const string SchemaName = "UPDATECLIENT";
        private const string SchemaVersion = "1.0";
        private const string ScriptResource = "Bentley.Update.Data.UpdateDatabase.sql";

        public static readonly Database INSTANCE = new Database();

        private readonly object m_lock = new object();
        private string m_connectionString;
        private UpdateSettings m_settings;

        private Database()
        {
        }

        /// <summary>
        /// The database file used when Initialize is given none: UpdateClient.db in the user's
        /// local application data folder.
        /// </summary>
        public static string DefaultDatabaseFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bentley", "UpdateClient", "UpdateClient.db"); }
        }

        /// <summary>
        /// Opens the database file (created when missing) and brings its schema to the current
        /// version. A file that is not a database throws.
        /// </summary>
        public void Initialize(string databaseFile = null)
        {
            databaseFile = databaseFile ?? DefaultDatabaseFile;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(databaseFile)));
            string connectionString = new SQLiteConnectionStringBuilder { DataSource = databaseFile }.ToString();
            lock (m_lock)
            {
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                {
                    // Reading the schema first makes a file that is not a database throw here.
                    connection.Open();
                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = "PRAGMA schema_version";
                        command.ExecuteScalar();
                    }
                    new DatabaseUpgrade(connection).RunScript(new SetupParameters(ScriptResource, SchemaVersion, SchemaName, true));
                }
                m_connectionString = connectionString;
                m_settings = new UpdateSettings(this);
            }
        }

        public UpdateSettings Settings
        {
            get
            {
                EnsureInitialized();
                return m_settings;
            }
        }

        private void EnsureInitialized()
        {
            if (m_connectionString == null)
                Initialize();
        }

        private SQLiteConnection Open()
        {
            EnsureInitialized();
            SQLiteConnection connection = new SQLiteConnection(m_connectionString);
            connection.Open();
            return connection;
        }

        /// <summary>The stored setting of that key, or null.</summary>
        public SettingAttribute GetSetting(string key)
        {
            lock (m_lock)
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT StringValue, IntValue FROM SettingAttribute WHERE Key = @key";
                command.Parameters.AddWithValue("@key", key);
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        return null;
                    SettingAttribute setting = SettingAttribute.CreateSettingAttribute(key);
                    setting.StringValue = reader.IsDBNull(0) ? null : reader.GetString(0);
                    setting.IntValue = reader.IsDBNull(1) ? (long?)null : reader.GetInt64(1);
                    return setting;
                }
            }
        }

        public void SaveSetting(SettingAttribute setting)
        {
            lock (m_lock)
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "INSERT OR REPLACE INTO SettingAttribute (Key, StringValue, IntValue) VALUES (@key, @string, @int)";
                command.Parameters.AddWithValue("@key", setting.Key);
                command.Parameters.AddWithValue("@string", (object)setting.StringValue ?? DBNull.Value);
                command.Parameters.AddWithValue("@int", (object)setting.IntValue ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The stored state of a package; a package not seen before is stored as new.
        /// </summary>
        public PackageSetting GetPackage(string packageId)
        {
            PackageSetting package = PackageSetting.CreatePackageSetting(packageId);
            lock (m_lock)
            using (SQLiteConnection connection = Open())
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT IsNew, State, RequestedState, ErrorCode, LogFilePath, LocalPath, DownloadJobName FROM PackageSetting WHERE PackageId = @id";
                command.Parameters.AddWithValue("@id", packageId);
                bool found;
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    found = reader.Read();
                    if (found)
                        package.Load(reader.GetInt32(0) != 0, reader.GetInt32(1), reader.GetInt32(2), reader.GetInt32(3),
                            reader.IsDBNull(4) ? null : reader.GetString(4), reader.IsDBNull(5) ? null : reader.GetString(5), reader.IsDBNull(6) ? null : reader.GetString(6));
                }
                if (!found)
                    SavePackage(connection, package);
            }
            package.PropertyChanged += Package_PropertyChanged;
            return package;
        }

        private void Package_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            lock (m_lock)
            using (SQLiteConnection connection = Open())
                SavePackage(connection, (PackageSetting)sender);
        }

        private static void SavePackage(SQLiteConnection connection, PackageSetting package)
        {
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "INSERT OR REPLACE INTO PackageSetting (PackageId, IsNew, State, RequestedState, ErrorCode, LogFilePath, LocalPath, DownloadJobName) "
                    + "VALUES (@id, @isNew, @state, @requestedState, @errorCode, @logFilePath, @localPath, @downloadJobName)";
                command.Parameters.AddWithValue("@id", package.PackageId);
                command.Parameters.AddWithValue("@isNew", package.IsNew ? 1 : 0);
                command.Parameters.AddWithValue("@state", package.State);
                command.Parameters.AddWithValue("@requestedState", package.RequestedState);
                command.Parameters.AddWithValue("@errorCode", package.ErrorCode);
                command.Parameters.AddWithValue("@logFilePath", (object)package.LogFilePath ?? DBNull.Value);
                command.Parameters.AddWithValue("@localPath", (object)package.LocalPath ?? DBNull.Value);
                command.Parameters.AddWithValue("@downloadJobName", (object)package.DownloadJobName ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }
    }
}
