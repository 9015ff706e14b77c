/*
 * Calls the remote ProjectShare API for the project in ProjectId. It lists a folder's items as of
 * a timestamp and gets, creates and deletes files and folders. It updates file metadata or upload
 * status and lists sync projects and their sync folders. Boolean methods report success and hand
 * back new ids, URLs or timestamps through out parameters.
 */
using System.Collections.Generic;
using Bentley.Connect.Client.ProjectShareSync.DataModel;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
    public interface IProjectShareService
    {
        string ProjectId { get; set; }

        /// <summary>
        /// Results come back through the two out lists, not a return value.
        /// </summary>
        void GetItems(string folderId, string modifiedTimeStamp, out List<SyncFolder> folders, out List<SyncFile> files);
        SyncFile GetFile(string instanceId);
        bool CreateFile(SyncFile file, out string instanceId, out string accessUrl, out string deltaAccessUrl);
        bool UpdateFileMetadata(SyncFile remoteFile, out string modifiedTimeStamp);
        bool UpdateFileUploadStatus(string fileId, out string modifiedTimeStamp);
        SyncFolder GetFolder(string instanceId);
        bool DeleteFile(string instanceId);
        bool CreateFolder(SyncFolder folder, string parentId, out string instanceId);
        bool DeleteFolder(string instanceId);
        IEnumerable<string> GetSyncProjects();
        IEnumerable<SyncFolder> GetSyncFolders(string projectId);
    }
}
