/*
 * Stores local sync state: sync run times with errors, files, folders and sync folders. Readers
 * return NameValueCollection rows, with one collection per record. Insert and Update methods for
 * files take the same fields, including a needsDownload flag and a lock state.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
    public interface ILocalDb
    {
        string GetLastSyncRunTime();
        void InsertSyncRunTime(string lastRunTime, string error);

        IEnumerable<NameValueCollection> GetFiles();
        void UpdateFile(string fullPath, string modifiedTimeStamp, string instanceId, string accessUri, long lastWriteTime, string checksum, bool needsDownload, string deltaAccessUrl, bool locked);
        /// <summary>
        /// Changes only the stored write time for a path, leaving other file fields as they were.
        /// </summary>
        void UpdateFileLastWriteTime(string fullPath, long lastWriteTime);
        void InsertFile(string fullPath, string modifiedTimeStamp, string instanceId, string accessUri, long lastWriteTime, string checksum, bool needsDownload, string deltaAccessUrl, bool locked);
        void DeleteFile(string path);
        void InsertFolder(string path, string instanceId, string modifiedTimeStamp);
        void UpdateFolder(string path, string instanceId, string modifiedTimeStamp);

        IEnumerable<NameValueCollection> GetFolders();

        void DeleteFolder(string path);
        void Cleanup();
        /// <summary>
        /// Cleanup takes no arguments; CleanupByPath limits the cleanup to one path.
        /// </summary>
        void CleanupByPath(string path);

        IEnumerable<NameValueCollection> GetSyncFolders();
        void InsertSyncFolder(string instanceId, string folder);
        void UpdateSyncFolder(string instanceId, string folder);
        void DeleteSyncFolder(string folder);

    }
}
