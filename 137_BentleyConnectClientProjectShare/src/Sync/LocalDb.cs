/*
 * Stores ProjectShare sync state for one synced folder in its own SQLite database file, through a
 * single connection that every method reuses until Close. The constructor creates the file and
 * four tables (files, folders, lastruninfo, syncfolders) when they are absent, then adds any
 * columns an older file lacks, so an existing database is upgraded in place. File and folder rows
 * are looked up, updated and deleted by path. Sync-folder rows are updated by instanceId and
 * deleted by folder text, and run times are only ever appended. The read methods are lazy
 * iterators that yield one NameValueCollection per row, keyed by column name.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.IO;

// Justification: all SQL strings in this file are fixed, and contain no uncontrolled input

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
    public class LocalDb : ILocalDb
    {
        /// <summary>
        /// Opened in the constructor and shared by all commands. After Close, later queries and
        /// unfinished enumerations can no longer use it.
        /// </summary>
        private readonly SQLiteConnection _dbConnection;

        public LocalDb(string basePath, string folderId)
        {
            // Slashes in folderId become underscores so the id forms a single file name; for
            // example, "abc/def" gives "abc_def.sqlite" under basePath.
            string dbFileName = Path.Combine(basePath, folderId.Replace("/", "_") + ".sqlite");

            // An empty file is created only when none exists, so existing data is kept.
            if (!File.Exists(dbFileName))
            {
                SQLiteConnection.CreateFile(dbFileName);
            }

            _dbConnection = new SQLiteConnection("Data Source=" + dbFileName + ";Version=3;");
            _dbConnection.Open();

            // id is an INTEGER PRIMARY KEY, which SQLite treats as the rowid, so inserts that omit
            // it get a new number automatically. The path column has no unique constraint.
            string sql = @"CREATE TABLE IF NOT EXISTS files (
                        id INTEGER NOT NULL,
                        instanceId TEXT,
                        path TEXT,
                        timestamp TEXT,
                        checksum TEXT,
                        accessUrl TEXT,
                        lastWriteTime INT,
                        needsDownload INT,
                        PRIMARY KEY (id)
                        )";

            using (SQLiteCommand command = new SQLiteCommand(sql, _dbConnection))
            {
                command.ExecuteNonQuery();
            }

            // Folder rows carry the same identity fields as files but no content fields.
            sql = @"CREATE TABLE IF NOT EXISTS folders (
                        id INTEGER NOT NULL,
                        instanceId TEXT,
                        path TEXT,
                        timestamp TEXT,
                        PRIMARY KEY (id)
                        )";

            using (SQLiteCommand command = new SQLiteCommand(sql, _dbConnection))
            {
                command.ExecuteNonQuery();
            }

            // Each call to InsertSyncRunTime appends one row here, and nothing in this class
            // deletes them.
            sql = @"CREATE TABLE IF NOT EXISTS lastruninfo (
                        id INTEGER NOT NULL,
                        lastruntime TEXT,
                        error TEXT,
                        PRIMARY KEY (id)
                        )";

            using (SQLiteCommand command = new SQLiteCommand(sql, _dbConnection))
            {
                command.ExecuteNonQuery();
            }

            // Created without instanceId. The migration below adds that column, so new and old
            // files end up with the same schema.
            sql = @"CREATE TABLE IF NOT EXISTS syncfolders (
                        id INTEGER NOT NULL,
                        folder TEXT,
                        PRIMARY KEY (id)
                        )";

            using (SQLiteCommand command = new SQLiteCommand(sql, _dbConnection))
            {
                command.ExecuteNonQuery();
            }
            // Older databases lack the instanceId column in syncfolders.
            if (!ColumnExists("syncfolders", "instanceId"))
            {
                // Rows that existed before this column was added hold NULL in it.
                string strbuilder1 = "ALTER TABLE syncfolders ADD COLUMN instanceId TEXT";
                using (SQLiteCommand commandbuilder1 = new SQLiteCommand(strbuilder1, _dbConnection))
                {
                    commandbuilder1.ExecuteNonQuery();
                }
            }

            // Add column to save the delta access url if delta urls are returned
            if (!ColumnExists("files", "deltaAccessUrl"))
            {
                string strbuilder1 = "ALTER TABLE files ADD COLUMN deltaAccessUrl TEXT";
                using (SQLiteCommand commandbuilder1 = new SQLiteCommand(strbuilder1, _dbConnection))
                {
                    commandbuilder1.ExecuteNonQuery();
                }
            }

            // Added the same way as the other migrated columns. Rows stored before it existed hold
            // NULL, which is neither 0 nor 1.
            if (!ColumnExists("files", "locked"))
            {
                string strbuilder1 = "ALTER TABLE files ADD COLUMN locked INT";
                using (SQLiteCommand commandbuilder1 = new SQLiteCommand(strbuilder1, _dbConnection))
                {
                    commandbuilder1.ExecuteNonQuery();
                }
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2100:ReviewSqlQueriesForSecurityVulnerabilities")]
        public bool ColumnExists(string tableName, string columnName)
        {
            var commandString = $"PRAGMA table_info(\"{tableName?.Replace("\"", "\"\"")}\")";
            using (SQLiteCommand existsCommandBuilder = new SQLiteCommand(commandString, _dbConnection))
            {
                using (SQLiteDataReader reader = existsCommandBuilder.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (reader["name"].ToString() == columnName)
                            return true;
                    }
                }

            }

            return false;
        }

        public void Close()
        {
            _dbConnection.Close();
        }

        /// <summary>
        /// lastruntime is TEXT, so the descending sort orders by string value and the greatest
        /// string is returned. Returns null when the table is empty.
        /// </summary>
        public string GetLastSyncRunTime()
        {
            string lastRunTime = null;
            string query = "select lastruntime from lastruninfo order by lastruntime desc limit 1";

            using (SQLiteCommand queryCommand = new SQLiteCommand(query, _dbConnection))
            {
                using (SQLiteDataReader reader = queryCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        lastRunTime = reader["lastruntime"].ToString();
                    }
                }
            }

            return lastRunTime;
        }

        /// <summary>
        /// Appends a row whose id SQLite assigns. Earlier rows are left in place.
        /// </summary>
        public void InsertSyncRunTime(string lastRunTime, string error)
        {
            string insert = "insert into lastruninfo (lastruntime, error) values (@p1, @p2)";

            using (SQLiteCommand insertCommand = new SQLiteCommand(insert, _dbConnection))
            {
                insertCommand.Parameters.AddWithValue("@p1", lastRunTime);
                insertCommand.Parameters.AddWithValue("@p2", error);

                insertCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// This is an iterator: the query runs on the first MoveNext, not when the method is
        /// called. The reader stays open until the caller finishes or disposes the enumeration, so
        /// the connection must remain open until then. GetValues returns a NameValueCollection
        /// keyed by the selected column names.
        /// </summary>
        public IEnumerable<NameValueCollection> GetFiles()
        {
            string sql = @"select path, timestamp, lastWriteTime, instanceId, needsDownload, checksum, accessUrl, deltaAccessUrl, locked from files";

            using (SQLiteCommand command = new SQLiteCommand(sql, _dbConnection))
            {
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return reader.GetValues();
                    }
                }
            }
        }

        /// <summary>
        /// Updates every row whose path equals fullPath. When no row matches, nothing changes and
        /// no error is raised, so new paths must go through InsertFile. Booleans are written as 1
        /// or 0.
        /// </summary>
        public void UpdateFile(string fullPath, string modifiedTimeStamp, string instanceId,
            string accessUri, long lastWriteTime, string checksum, bool needsDownload, string deltaAccessUrl, bool locked)
        {
            string update = "update files set timestamp = @p2, lastWriteTime = @p3, instanceId = @p4, accessUrl = @p5, needsDownload = @p6, checksum = @p7, deltaAccessurl = @p8, locked = @p9 where path = @p1";

            using (SQLiteCommand updateCommand = new SQLiteCommand(update, _dbConnection))
            {
                updateCommand.Parameters.AddWithValue("@p1", fullPath);
                updateCommand.Parameters.AddWithValue("@p2", modifiedTimeStamp);
                updateCommand.Parameters.AddWithValue("@p3", lastWriteTime);
                updateCommand.Parameters.AddWithValue("@p4", instanceId);
                updateCommand.Parameters.AddWithValue("@p5", accessUri);
                updateCommand.Parameters.AddWithValue("@p6", needsDownload ? 1 : 0);
                updateCommand.Parameters.AddWithValue("@p7", checksum);
                updateCommand.Parameters.AddWithValue("@p8", deltaAccessUrl);
                updateCommand.Parameters.AddWithValue("@p9", locked ? 1 : 0);

                updateCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Changes only lastWriteTime and leaves every other column of the matching rows unchanged.
        /// </summary>
        public void UpdateFileLastWriteTime(string fullPath, long lastWriteTime)
        {
            string update = "update files set lastWriteTime = @p2 where path = @p1";

            using (SQLiteCommand updateCommand = new SQLiteCommand(update, _dbConnection))
            {
                updateCommand.Parameters.AddWithValue("@p1", fullPath);
                updateCommand.Parameters.AddWithValue("@p2", lastWriteTime);

                updateCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// lastWriteTime is bound with an explicit Int64 type, while the other values go through
        /// AddWithValue, which infers their type. There is no check for an existing row with the
        /// same path.
        /// </summary>
        public void InsertFile(string fullPath, string modifiedTimeStamp, string instanceId,
            string accessUri, long lastWriteTime, string checksum, bool needsDownload, string deltaAccessUrl, bool locked)
        {
            string insert = "insert into files (path, timestamp, lastWriteTime, instanceId, accessUrl, needsDownload, checksum, deltaAccessUrl, locked) values (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)";

            using (SQLiteCommand insertCommand = new SQLiteCommand(insert, _dbConnection))
            {
                insertCommand.Parameters.AddWithValue("@p1", fullPath);
                insertCommand.Parameters.AddWithValue("@p2", modifiedTimeStamp);
                insertCommand.Parameters.Add("@p3", System.Data.DbType.Int64);
                insertCommand.Parameters["@p3"].Value = lastWriteTime;
                insertCommand.Parameters.AddWithValue("@p4", instanceId);
                insertCommand.Parameters.AddWithValue("@p5", accessUri);
                insertCommand.Parameters.AddWithValue("@p6", needsDownload);
                insertCommand.Parameters.AddWithValue("@p7", checksum);
                insertCommand.Parameters.AddWithValue("@p8", deltaAccessUrl);
                insertCommand.Parameters.AddWithValue("@p9", locked);

                insertCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes every row with exactly this path. Rows for paths beneath it are left, unlike in
        /// CleanupByPath.
        /// </summary>
        public void DeleteFile(string path)
        {
            string delete = "delete from files where path = @p1";

            using (SQLiteCommand deleteCommand = new SQLiteCommand(delete, _dbConnection))
            {
                deleteCommand.Parameters.AddWithValue("@p1", path);
                deleteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// No existing-row check, so a path already stored gains a second row.
        /// </summary>
        public void InsertFolder(string path, string instanceId, string modifiedTimeStamp)
        {
            string insert = "insert into folders (path, instanceId, timestamp) values (@p1, @p2, @p3)";

            using (SQLiteCommand insertCommand = new SQLiteCommand(insert, _dbConnection))
            {
                insertCommand.Parameters.AddWithValue("@p1", path);
                insertCommand.Parameters.AddWithValue("@p2", instanceId);
                insertCommand.Parameters.AddWithValue("@p3", modifiedTimeStamp);

                insertCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Matches by exact path and does not create a row when none exists.
        /// </summary>
        public void UpdateFolder(string fullPath, string instanceId, string modifiedTimeStamp)
        {
            string update = "update folders set instanceId = @p2, timestamp = @p3 where path = @p1";

            using (SQLiteCommand updateCommand = new SQLiteCommand(update, _dbConnection))
            {
                updateCommand.Parameters.AddWithValue("@p1", fullPath);
                updateCommand.Parameters.AddWithValue("@p2", instanceId);
                updateCommand.Parameters.AddWithValue("@p3", modifiedTimeStamp);

                updateCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Lazy in the same way as GetFiles, yielding path, instanceId and timestamp for each
        /// folder.
        /// </summary>
        public IEnumerable<NameValueCollection> GetFolders()
        {
            string sql = @"select path, instanceId, timestamp from folders";
            
            using (SQLiteCommand command = new SQLiteCommand(sql, _dbConnection))
            {

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return reader.GetValues();
                    }
                }
            }
        }

        /// <summary>
        /// Exact path match only.
        /// </summary>
        public void DeleteFolder(string path)
        {
            string delete = "delete from folders where path = @p1";

            using (SQLiteCommand deleteCommand = new SQLiteCommand(delete, _dbConnection))
            {
                deleteCommand.Parameters.AddWithValue("@p1", path);
                deleteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Clears files and folders but keeps lastruninfo and syncfolders.
        /// </summary>
        public void Cleanup()
        {
            using (SQLiteCommand command = new SQLiteCommand("delete from folders", _dbConnection))
            {
                command.ExecuteNonQuery();
            }

            using (SQLiteCommand command = new SQLiteCommand("delete from files", _dbConnection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// LIKE with a trailing % matches every path that begins with the given text; for example,
        /// "C:\Share\P1" removes "C:\Share\P1" itself and "C:\Share\P1\a.dgn". Folders are deleted
        /// before files, as two separate statements.
        /// </summary>
        public void CleanupByPath(string path)
        {
            using (SQLiteCommand command = new SQLiteCommand("delete from folders where path like @p1", _dbConnection))
            {
                command.Parameters.AddWithValue("@p1", path + "%");
                command.ExecuteNonQuery();
            }

            using (SQLiteCommand command = new SQLiteCommand("delete from files where path like @p1", _dbConnection))
            {
                command.Parameters.AddWithValue("@p1", path + "%");
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Lazy like GetFiles. instanceId is NULL for rows stored before the migration added that
        /// column.
        /// </summary>
        public IEnumerable<NameValueCollection> GetSyncFolders()
        {
            string sql = @"select instanceId, folder from syncfolders";

            using (SQLiteCommand command = new SQLiteCommand(sql, _dbConnection))
            {

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        yield return reader.GetValues();
                    }
                }
            }
        }

        public void InsertSyncFolder(string instanceId, string folder)
        {
            string insert = "insert into syncfolders (folder, instanceId) values (@p1, @p2)";

            using (SQLiteCommand insertCommand = new SQLiteCommand(insert, _dbConnection))
            {
                insertCommand.Parameters.AddWithValue("@p1", folder);
                insertCommand.Parameters.AddWithValue("@p2", instanceId);

                insertCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Keyed by instanceId. A NULL instanceId never equals a parameter in SQL, so such rows are
        /// not updated.
        /// </summary>
        public void UpdateSyncFolder(string instanceId, string folder)
        {
            string update = "update syncfolders set folder = @p1 where instanceId = @p2";

            using (SQLiteCommand insertCommand = new SQLiteCommand(update, _dbConnection))
            {
                insertCommand.Parameters.AddWithValue("@p1", folder);
                insertCommand.Parameters.AddWithValue("@p2", instanceId);

                insertCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Keyed by folder text rather than instanceId, so every row naming that folder is removed.
        /// </summary>
        public void DeleteSyncFolder(string folder)
        {
            string delete = "delete from syncfolders where folder = @p1";

            using (SQLiteCommand deleteCommand = new SQLiteCommand(delete, _dbConnection))
            {
                deleteCommand.Parameters.AddWithValue("@p1", folder);
                deleteCommand.ExecuteNonQuery();
            }
        }
    }
}
