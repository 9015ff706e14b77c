using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
  public interface ISyncProjectsDb
  {
    bool ColumnExists(string tableName, string columnName);
    void Close();
    IEnumerable<NameValueCollection> GetSyncProjects();
    void InsertSyncProject(string projectId, string projectName, bool withProjectId);
    void UpdateSyncProject(string projectId, string projectName, bool withProjectId);
    void DeleteSyncProject(string projectId);
  }

  /// <summary>
  /// The local database used for synchronizing projects list.
  /// </summary>
  public class SyncProjectsDb : ISyncProjectsDb
  {
    private readonly SQLiteConnection _dbConnection;

    /// <summary>
    /// Constructor
    /// <param name="basePath">The full path to the root folder</param>
    public SyncProjectsDb(string basePath)
    {
      // The database file lives directly under basePath. The file is created only when missing, so
      // existing project rows survive a restart.
      var dbLocation = Path.Combine(basePath, "syncprojects.sqlite");
      if (!File.Exists(dbLocation))
        SQLiteConnection.CreateFile(dbLocation);
      _dbConnection = new SQLiteConnection("Data Source=" + dbLocation + ";Version=3;");
      _dbConnection.Open();
      var createTableQuery = @"CREATE TABLE IF NOT EXISTS syncprojects (
                        id INTEGER NOT NULL,
                        projectid TEXT,
                        projectname TEXT,
                        PRIMARY KEY (id)
                        )";
      using (var command = new SQLiteCommand(createTableQuery, _dbConnection))
        command.ExecuteNonQuery();

      // Running this check on each open adds the column to databases created before it existed;
      // running CREATE TABLE alone would leave them without it.
      if(!ColumnExists("syncprojects", "withProjectId"))
      {
        // Rows stored before this column existed take the default 1, so older projects keep the
        // project-id suffix on their folder names after the upgrade.
        var updateTableQuery = "ALTER TABLE syncprojects ADD COLUMN withProjectId INT DEFAULT 1";
        using (var command = new SQLiteCommand(updateTableQuery, _dbConnection))
          command.ExecuteNonQuery();
      }
    }

    [SuppressMessage("Microsoft.Security", "CA2100:ReviewSqlQueriesForSecurityVulnerabilities")]
    public bool ColumnExists(string tableName, string columnName)
    {
      var tablePragmaQuery = "PRAGMA table_info(\"" + (tableName ?? string.Empty).Replace("\"", "\"\"") + "\")";
      using (var command = new SQLiteCommand(tablePragmaQuery, _dbConnection))
      using (var reader = command.ExecuteReader())
      {
        while (reader.Read())
        {
          // The match is an ordinal, case-sensitive string compare, though SQLite treats column
          // names without regard to case.
          if (reader["name"].ToString() == columnName)
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Disposes the database resources
    /// </summary>
    public void Close()
    {
      _dbConnection.Close();
    }

    /// <summary>
    /// Gets all of the Project Share projects in the local database
    /// </summary>
    /// <returns>The list of all sync projects</returns>
    public IEnumerable<NameValueCollection> GetSyncProjects()
    {
      // This is an iterator, so the reader stays open until enumeration finishes or the enumerator
      // is disposed. Callers must not close the connection while still enumerating.
      string sql = "select projectid, projectname, withProjectId from syncprojects";
      using (var command = new SQLiteCommand(sql, _dbConnection))
      using (var reader = command.ExecuteReader())
        while (reader.Read())
          yield return reader.GetValues();
    }

    /// <summary>
    /// Inserts new project to the database
    /// </summary>
    /// <param name="projectId">projectId which needs to be stored in database</param>
    /// <param name="projectName">project name to be stored in database</param>
    /// <param name="withProjectId">indication if project has projectId suffix in its name</param>
    public void InsertSyncProject(string projectId, string projectName, bool withProjectId)
    {
      string sql = "insert into syncprojects (projectid, projectname, withProjectId) values (@p1, @p2, @p3)";
      using (var command = new SQLiteCommand(sql, _dbConnection))
      {
        command.Parameters.AddWithValue("@p1", projectId);
        command.Parameters.AddWithValue("@p2", projectName);
        // The flag is stored as an integer 1 or 0 to match the INT column and the "1"/"0" text
        // that readers compare against.
        command.Parameters.AddWithValue("@p3", withProjectId ? 1 : 0);
        command.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Updates project in the database
    /// </summary>
    /// <param name="projectId">choose project with projectId to Update it</param>
    /// <param name="projectName">New project name to be updated</param>
    /// <param name="withProjectId">indication if project has projectId suffix in its name</param>
    public void UpdateSyncProject(string projectId, string projectName, bool withProjectId)
    {
      // Nothing happens if no row has this id. ExecuteNonQuery then affects zero rows and raises
      // no error.
      string sql = "update syncprojects set projectname = @p2, withProjectId = @p3 where projectId = @p1";
      using (var command = new SQLiteCommand(sql, _dbConnection))
      {
        command.Parameters.AddWithValue("@p1", projectId);
        command.Parameters.AddWithValue("@p2", projectName);
        command.Parameters.AddWithValue("@p3", withProjectId ? 1 : 0);
        command.ExecuteNonQuery();
      }
    }
    
    /// <summary>
    /// Deletes project in the database
    /// </summary>
    /// <param name="projectId">project id to be deleted</param>
    public void DeleteSyncProject(string projectId)
    {
      string sql = "delete from syncprojects where projectId = @p1";
      using (var command = new SQLiteCommand(sql, _dbConnection))
      {
        command.Parameters.AddWithValue("@p1", projectId);
        command.ExecuteNonQuery();
      }
    }
  }
}
