/*
 * Describes the local folder of one synced project. BasePath, ProjectName and WithProjectId shape
 * its paths. Files and Folders hold path lists. The methods map between project-relative and
 * system paths and read write times, sizes and MD5. They also copy, move, delete, hide and make
 * read-only files and folders.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
    public interface ILocalDirectoryState
    {
        List<string> Files { get; set; }
        List<string> Folders { get; set; }
        string BasePath { get; set; }
        string ProjectName { get; set; }
        bool WithProjectId { get; set; }

        /// <summary>
        /// WrapWithProjectName and UnWrapFromProjectName convert paths between the two forms.
        /// </summary>
        string WrapWithProjectName(string path);
        string UnWrapFromProjectName(string projectId, string path);
        void GetAllLocalFilesAndFolders(string projectId);
        string GetPathInSystem(string path);
        long GetLastWriteTime(string pathInSystem);
        void CreateFolder(string path);
        bool FileExists(string path);
        long GetFileSize(string path);
        string GetFileMD5(string path);
        void CloneFile(string fileToCloneFrom, string fileToCloneTo);
        void MoveFile(string sourceFile, string destinationFile);
        void DeleteFile(string path);
        void HideFile(string path);
        void UnhideFile(string path);
        bool IsFileHidden(string path);
        void SetReadOnly(string path);
        void UnSetReadOnly(string path);
        bool IsFileReadOnly(string path);
        void MoveFolder(string srcPath, string dstPath);
        void DeleteFolder(string path, bool recursive);
        bool FolderExists(string path);
    }

}
