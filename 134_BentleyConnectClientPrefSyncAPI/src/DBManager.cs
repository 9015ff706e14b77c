using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using Bentley.Connect.Client.PrefSyncAPI.Interface;
using Bentley.Connect.Client.PrefSyncAPI.Models;
using Newtonsoft.Json;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    /// <summary>
    /// The local state database of preference sync (registrations, their files, the job queue) over DBManagerHelper.
    /// Rows are handed out as the entity models; empty results are null, as the sync API expects.
    /// </summary>
    public class DBManager : IDBManager
    {
        private const int STATUS_DISABLED = -101;
        private readonly DBManagerHelper m_helper;

        /// <summary>The database file in the user's local application data.</summary>
        public DBManager()
            : this(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Bentley"), "ConnectPrefSync", "PrefSync.db"))
        {
        }

        public DBManager(string dbFullPath)
        {
            m_helper = DBManagerHelper.GetHelper(dbFullPath);
            CreateTables(Path.GetFullPath(dbFullPath));
        }

        private static void CreateTables(string dbFullPath)
        {
            using (var connection = new SQLiteConnection(string.Format("Data Source={0};foreign keys=true;Version=3;", dbFullPath)))
            {
                connection.Open();
                using (var command = new SQLiteCommand(connection))
                {
                    command.CommandText =
                        "CREATE TABLE IF NOT EXISTS ProfileRegistrationApps (UserID TEXT NOT NULL, PrefID TEXT, ProductID TEXT NOT NULL, ProductVersion TEXT NOT NULL, " +
                        "LastSynchronized TEXT, Status INTEGER NOT NULL DEFAULT " + STATUS_DISABLED + ", ProjectID TEXT, LocalFolderPath TEXT, " +
                        "UNIQUE (UserID, ProductID, ProductVersion, ProjectID));" +
                        "CREATE TABLE IF NOT EXISTS ProfileRegistrationFiles (PrefID TEXT NOT NULL, FileID TEXT PRIMARY KEY, ETag TEXT NOT NULL, RelFilePath TEXT NOT NULL);" +
                        "CREATE TABLE IF NOT EXISTS ProfileJobsQueue (UserID TEXT NOT NULL, ProductID TEXT NOT NULL, ProductVersion TEXT NOT NULL, SyncJobAction TEXT NOT NULL, " +
                        "JobTimeStamp TEXT NOT NULL, ProjectID TEXT, FilePaths TEXT);";
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>A job's file list as stored in its row (JSON; null when there is none).</summary>
        internal static string ConvertFilePathListToDBString(List<string> filePaths)
        {
            return filePaths == null ? null : JsonConvert.SerializeObject(filePaths);
        }

        internal static List<string> ConvertDBStringToFilePathList(object value)
        {
            string text = value as string;
            return string.IsNullOrEmpty(text) ? null : JsonConvert.DeserializeObject<List<string>>(text);
        }

        private static string Key(params string[] values)
        {
            return string.Join("*", values);
        }

        private static string Text(DataRow row, string column)
        {
            return row[column] == DBNull.Value ? null : Convert.ToString(row[column], CultureInfo.InvariantCulture);
        }

        private static PrefAppDBEntity ToPrefApp(DataRow row)
        {
            string lastSynchronized = Text(row, "LastSynchronized");
            return new PrefAppDBEntity
            {
                UserId = Text(row, "UserID"),
                PrefId = Text(row, "PrefID"),
                ProductId = Text(row, "ProductID"),
                ProductVersion = Text(row, "ProductVersion"),
                LastSynchronized = string.IsNullOrEmpty(lastSynchronized) ? (DateTimeOffset?)null : DateTimeOffset.Parse(lastSynchronized, CultureInfo.InvariantCulture),
                StatusInt = Convert.ToInt32(row["Status"], CultureInfo.InvariantCulture),
                ProjectId = Text(row, "ProjectID"),
                LocalFolderPath = Text(row, "LocalFolderPath")
            };
        }

        private static PrefFileDBEntity ToPrefFile(DataRow row)
        {
            return new PrefFileDBEntity(Text(row, "PrefID"), Text(row, "FileID"), Text(row, "ETag"), Text(row, "RelFilePath"));
        }

        private static PrefJobDBEntity ToJob(DataRow row)
        {
            return new PrefJobDBEntity(Text(row, "UserID"), Text(row, "ProductID"), Text(row, "ProductVersion"),
                (SyncJobAction)Enum.Parse(typeof(SyncJobAction), Text(row, "SyncJobAction")), Text(row, "ProjectID"), ConvertDBStringToFilePathList(row["FilePaths"]));
        }

        private static List<T> NullIfEmpty<T>(List<T> list)
        {
            return list != null && list.Count > 0 ? list : null;
        }

        private List<PrefAppDBEntity> SelectApps(SelectionCriteria criteria, string query)
        {
            DataTable data = m_helper.SelectData(DBTable.ProfileRegistrationApps, criteria, query);
            return data == null ? null : NullIfEmpty(data.Rows.Cast<DataRow>().Select(ToPrefApp).ToList());
        }

        private List<PrefFileDBEntity> SelectFiles(SelectionCriteria criteria, string query)
        {
            DataTable data = m_helper.SelectData(DBTable.ProfileRegistrationFiles, criteria, query);
            return data == null ? null : NullIfEmpty(data.Rows.Cast<DataRow>().Select(ToPrefFile).ToList());
        }

        /// <summary>The user's queued jobs, oldest first, with the time stamp each row is removed by.</summary>
        private List<Tuple<PrefJobDBEntity, string>> SelectJobs(string userGuid)
        {
            DataTable data = m_helper.SelectData(DBTable.ProfileJobsQueue, SelectionCriteria.UserID, userGuid);
            if (data == null)
                return new List<Tuple<PrefJobDBEntity, string>>();
            return data.Rows.Cast<DataRow>().Select(r => Tuple.Create(ToJob(r), Text(r, "JobTimeStamp"))).ToList();
        }

        public bool InsertIntoRegistrationTable(string userID, string productID, string productVersion, string projectId)
        {
            if (string.IsNullOrEmpty(userID) || GetPrefApp(userID, productID, productVersion, projectId) != null)
                return false;
            return m_helper.InsertIntoRegistrationTable(userID, productID, productVersion, projectId);
        }

        /// <summary>Sets the entity's PrefId, LastSynchronized and LocalFolderPath where they are given.</summary>
        public bool UpdateRegistrationTable(PrefAppDBEntity currentEntity)
        {
            if (GetPrefApp(currentEntity.UserId, currentEntity.ProductId, currentEntity.ProductVersion, currentEntity.ProjectId) == null)
                return false;
            bool result = true;
            if (!string.IsNullOrEmpty(currentEntity.PrefId))
                result &= m_helper.UpdateRegistrationTable(currentEntity.UserId, currentEntity.ProductId, currentEntity.ProductVersion, currentEntity.ProjectId, SelectionCriteria.PrefID, currentEntity.PrefId);
            if (currentEntity.LastSynchronized.HasValue)
                result &= m_helper.UpdateRegistrationTable(currentEntity.UserId, currentEntity.ProductId, currentEntity.ProductVersion, currentEntity.ProjectId, SelectionCriteria.LastSynchronized, currentEntity.LastSynchronized.Value.ToString("o", CultureInfo.InvariantCulture));
            if (!string.IsNullOrEmpty(currentEntity.LocalFolderPath))
                result &= m_helper.UpdateRegistrationTable(currentEntity.UserId, currentEntity.ProductId, currentEntity.ProductVersion, currentEntity.ProjectId, SelectionCriteria.LocalFolderPath, currentEntity.LocalFolderPath);
            return result;
        }

        public bool DeleteAllRegistrations()
        {
            return m_helper.DeleteData(DBTable.ProfileRegistrationFiles, SelectionCriteria.All, null)
                && m_helper.DeleteData(DBTable.ProfileRegistrationApps, SelectionCriteria.All, null);
        }

        public bool DeleteRegistration(string userID, string productID, string productVersion, string projectID)
        {
            PrefAppDBEntity app = GetPrefApp(userID, productID, productVersion, projectID);
            if (app == null)
                return false;
            if (app.PrefId != null && !m_helper.DeleteData(DBTable.ProfileRegistrationFiles, SelectionCriteria.PrefID, app.PrefId))
                return false;
            return m_helper.DeleteData(DBTable.ProfileRegistrationApps, SelectionCriteria.ProductIDProductVersionUserIDProjectID, Key(productID, productVersion, userID, projectID));
        }

        public bool DoesRegistrationTableExist()
        {
            return m_helper.CheckIfTableExists(DBTable.ProfileRegistrationApps);
        }

        public List<PrefAppDBEntity> GetAllPrefApps()
        {
            return SelectApps(SelectionCriteria.All, null);
        }

        public List<PrefAppDBEntity> GetPrefApps(string userID)
        {
            return SelectApps(SelectionCriteria.UserID, userID);
        }

        public List<PrefAppDBEntity> GetPrefApps(string userID, string productID, string productVersion)
        {
            return SelectApps(SelectionCriteria.ProductIDProductVersionUserID, Key(productID, productVersion, userID));
        }

        public PrefAppDBEntity GetPrefApp(string userID, string productID, string productVersion, string projectID)
        {
            List<PrefAppDBEntity> apps = SelectApps(SelectionCriteria.ProductIDProductVersionUserIDProjectID, Key(productID, productVersion, userID, projectID));
            return apps != null && apps.Count == 1 ? apps[0] : null;
        }

        public bool SetStatus(string userID, string productID, string productVersion, string projectID, int status)
        {
            if (GetPrefApp(userID, productID, productVersion, projectID) == null)
                return false;
            return m_helper.UpdateRegistrationTable(userID, productID, productVersion, projectID, SelectionCriteria.Status, status);
        }

        /// <summary>A file row belongs to a registration's pref and its id is unique.</summary>
        public bool InsertIntoFilesTable(PrefFileDBEntity currentFile)
        {
            if (currentFile.FileId == null || currentFile.PrefId == null || currentFile.ETag == null || currentFile.RelFilePath == null)
                return false;
            if (GetPrefFile(currentFile.FileId) != null || GetAllPrefApps()?.Any(a => a.PrefId == currentFile.PrefId) != true)
                return false;
            return m_helper.InsertIntoFileTable(currentFile);
        }

        /// <summary>Sets the file's ETag and relative path where they are given.</summary>
        public bool UpdateFileTable(PrefFileDBEntity updateFile)
        {
            bool result = true;
            if (!string.IsNullOrEmpty(updateFile.ETag))
                result &= m_helper.UpdateFileTable(updateFile, SelectionCriteria.Etag);
            if (!string.IsNullOrEmpty(updateFile.RelFilePath))
                result &= m_helper.UpdateFileTable(updateFile, SelectionCriteria.RelFilePath);
            return result;
        }

        public bool DeleteAllFiles()
        {
            return m_helper.DeleteData(DBTable.ProfileRegistrationFiles, SelectionCriteria.All, null);
        }

        public bool DeleteFile(string fileId)
        {
            return m_helper.DeleteData(DBTable.ProfileRegistrationFiles, SelectionCriteria.FileID, fileId);
        }

        public bool DoesFileTableExist()
        {
            return m_helper.CheckIfTableExists(DBTable.ProfileRegistrationFiles);
        }

        public List<PrefFileDBEntity> GetAllPrefFiles()
        {
            return SelectFiles(SelectionCriteria.All, null);
        }

        public List<PrefFileDBEntity> GetPrefFiles(string prefID)
        {
            return SelectFiles(SelectionCriteria.PrefID, prefID);
        }

        public PrefFileDBEntity GetPrefFile(string fileID)
        {
            return SelectFiles(SelectionCriteria.FileID, fileID)?.FirstOrDefault();
        }

        /// <summary>Queues a job unless the same job (user, product, version, project, action) is already queued.</summary>
        public bool EnqueueJob(PrefJobDBEntity job)
        {
            if (SelectJobs(job.UserGuid).Any(j => j.Item1.Equals(job)))
                return false;
            return m_helper.EnqueueJob(job);
        }

        public PrefJobDBEntity Peek(string userGuid)
        {
            return SelectJobs(userGuid).FirstOrDefault()?.Item1;
        }

        public PrefJobDBEntity DequeueJob(string userGuid)
        {
            var first = SelectJobs(userGuid).FirstOrDefault();
            if (first == null)
                return null;
            DateTime timeStamp = DateTime.ParseExact(first.Item2.TrimEnd('.'), new[] { "yyyy-MM-dd HH:mm:ss.FFF", "yyyy-MM-dd HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
            return m_helper.DeleteData(DBTable.ProfileJobsQueue, SelectionCriteria.JobTimeStamp, timeStamp) ? first.Item1 : null;
        }

        public bool IsEmpty(string userGuid, string productId, string productVersion)
        {
            return !SelectJobs(userGuid).Any(j => j.Item1.ProductId == productId && j.Item1.ProductVersion == productVersion);
        }
    }
}
