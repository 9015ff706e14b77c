/*
 * Moves or deletes a project's local folder by name and id flag, and deletes its database file.
 */
namespace Bentley.Connect.Client.ProjectShareSync.Sync
{
    public interface ISyncProjectsDirectoryState
    {
        string BasePath { get; set; }

        void Move(string sourceProject, bool sourceWithProjectId, string destinationProject, bool destinationWithProjectId, string projectId);
        void Delete(string projectName, bool withProjectId, string projectId);
        void DeleteProjectDbFile(string basePath, string folderId);
    }

}
