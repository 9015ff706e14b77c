using System;
using System.Collections.Generic;
using System.Globalization;
using System.IdentityModel.Tokens;
using System.Net.Http;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.CloudLib.Cloud;

namespace Bentley.Connect.Cloud.Interface
{
    /// <summary>
    /// Hands a connector the text of a current token (SAML or OIDC) each time it builds a request.
    /// </summary>
    public delegate string RequestTokenDelegate();

    /// <summary>
    /// A client of one cloud service: HTTP clients that carry the user's token, and notifications for the user.
    /// </summary>
    public interface ICloudServiceConnector : IDisposable
    {
        ClientUserAgent UserAgent { get; }
        CultureInfo UICulture { get; }
        event EventHandler<CloudNotificationEventArgs> CloudNotificationEvent;
        HttpClient GetClient();
        HttpClient GetClient(string relyingParty);
        HttpClient GetClient(SecurityToken token);
        SecurityToken GetAlternateRelyingPartyToken(SecurityToken bootstrapToken, string relyingPartyUrl);
        void SendNotificationMessage(string title, string message);
    }

    /// <summary>
    /// Projects (connected contexts) of the user: lookup, registration, favourites and recently used.
    /// </summary>
    public interface IProjectSpaceConnector : ICloudServiceConnector
    {
        List<IWSGProjectInfo> GetProjects();
        List<IWSGProjectInfo> GetMyProjects();
        IWSGProjectInfo GetProject(string id);
        List<IWSGProjectInfo> FindProject(string name);
        bool ProjectExists(string name);
        Dictionary<string, string> GetProjectProperties(string projectId);
        Dictionary<string, string> GetProjectPropertyNames();
        string RegisterProject(string number, string name, string location, double latitude, double longitude, int industryId, int assetId);
        void UnregisterProject(string projectGuid);
        void AddProjectToFavorite(string projectId);
        void RemoveProjectFromFavorite(string projectId);
        void AddProjectToMRU(string projectId, string projectName);
    }

    /// <summary>
    /// How a created file treats one of the same name.
    /// </summary>
    [Flags]
    public enum CreateFileFlags
    {
        None = 0,
        OverwriteIfExists = 1
    }

    /// <summary>
    /// Publishes the user's files to a project; progress and results come as notifications.
    /// </summary>
    public interface IPersonalPublishingConnector : ICloudServiceConnector
    {
        void PublishFileAsync(string fileName, string fullPath, string fileDescription, CreateFileFlags flags, Guid projectGuid);
    }

    /// <summary>
    /// The project share: folders and files of a project, their recycle bin, locks and synchronized folders.
    /// </summary>
    public interface IProjectShareConnector : ICloudServiceConnector
    {
        List<string> GetSyncProjects();
        bool IsProjectShareEnabledForOrganization();
        bool IsProjectShareEnabledForProject(string projectGuid);

        List<IProjectShareFolderInfo> GetFolders(string instanceId);
        List<IProjectShareFolderInfo> GetFolders(string instanceId, string projectGuid);
        List<IProjectShareFileInfo> GetFiles(string instanceId);
        List<IProjectShareFileInfo> GetFiles(string instanceId, string projectGuid);
        List<IProjectShareFileInfo> GetMRUFiles(string userId);
        List<IProjectShareFolderInfo> GetRecycleBinFolders(string projectGuid);
        List<IProjectShareFileInfo> GetRecycleBinFiles(string projectGuid);
        List<IProjectShareFolderInfo> SearchFolders(string projectGuid, string path, string searchString);
        List<IProjectShareFolderInfo> SearchFolders(string projectGuid, string path, DateTime? modifiedTime = null);
        List<IProjectShareFileInfo> SearchFiles(string projectGuid, string path, string searchString, string contentType);
        List<IProjectShareFileInfo> SearchFiles(string projectGuid, string path, DateTime? modifiedTime = null);

        bool DoesShareRootFolderExist(string projectGuid);
        bool CreateShareRootFolder(string projectGuid);
        string CreateShareFolder(string name, string parentId);
        string CreateShareFolder(string name, string parentId, string projectGuid);
        bool CreateSyncFolder(string folderId, string projectId);
        bool DeleteSyncFolder(string folderId, string userId, string projectId);
        bool UpdateShareFolder(string instanceId, string folderName, string folderDescription);
        bool UpdateShareFolder(string instanceId, string projectGuid, string folderName, string folderDescription);
        bool DeleteShareFolder(string instanceId);
        bool DeleteShareFolder(string instanceId, string projectGuid);
        bool MoveShareFolder(string folderId, string parentFolderId);
        bool MoveShareFolder(string folderId, string projectGuid, string parentFolderId);
        bool MoveShareFolderToRecycleBin(string folderId);
        bool MoveShareFolderToRecycleBin(string folderId, string projectGuid);
        bool RestoreShareFolder(string folderId);
        bool RestoreShareFolder(string folderId, string projectGuid);

        string CreateShareFile(string fileName, string filePath, string createdBy, string parentId);
        string CreateShareFile(string fileName, string projectGuid, string filePath, string parentId, List<ICustomProperty> customProperties);
        Guid CreateShareFileAsync(string fileName, string projectGuid, string filePath, string parentId, List<ICustomProperty> customProperties);
        bool UpdateShareFile(string instanceId, string fileName, string fileDescription);
        bool UpdateShareFile(string fileId, string projectGuid, string fileName, string fileDescription, List<ICustomProperty> customProperties, bool enableAdHocChangeset);
        bool DeleteShareFile(string instanceId);
        bool DeleteShareFile(string instanceId, string projectGuid);
        bool MoveShareFile(string fileId, string parentFolderId);
        bool MoveShareFile(string fileId, string projectGuid, string parentFolderId);
        bool MoveShareFileToRecycleBin(string fileId);
        bool MoveShareFileToRecycleBin(string fileId, string projectGuid);
        bool RestoreShareFile(string fileId);
        bool RestoreShareFile(string fileId, string projectGuid);
        bool LockShareFile(string projectId, string fileId);
        bool UnlockShareFile(string projectId, string fileId);
    }
}
