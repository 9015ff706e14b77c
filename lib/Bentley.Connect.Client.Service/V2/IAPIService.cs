using System;
using System.Collections.Generic;
using System.ServiceModel;
using Bentley.Connect.Client.Service.V2.Model;

namespace Bentley.Connect.Client.Service.V2
{
    /// <summary>
    /// The connection client's API service, version 2 (written from its client, 054, and its service, 053): share
    /// folders and files by string id within projects, recycle bin, search, sync folders, notifications, BUDDI region,
    /// token requests. Overloads travel under their own operation names. Duplex: a subscribed caller gets
    /// IAPIServiceCallback.EventRaised with a GlobalEvents code.
    /// </summary>
    [ServiceContract(Namespace = "http://bentley.com/connect/client/service/v2", CallbackContract = typeof(IAPIServiceCallback), SessionMode = SessionMode.Required)]
    public interface IAPIService
    {
        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool ShowSnoozableLoginWindow(IntPtr parentWindowHandle);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void UnRegisterProject(string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void SyncNow();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool IsUserAssociatedToAccount();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<FolderInfo> GetFolders(string instanceId);

        [OperationContract(Name = "GetFoldersOfProject")]
        [FaultContract(typeof(ConnectClientFault))]
        List<FolderInfo> GetFolders(string instanceId, string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<FolderInfo> GetRecycleBinFolders(string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<FileInfo> GetFiles(string instanceId);

        [OperationContract(Name = "GetFilesOfProject")]
        [FaultContract(typeof(ConnectClientFault))]
        List<FileInfo> GetFiles(string instanceId, string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<FileInfo> GetRecycleBinFiles(string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<FileInfo> GetMRUFilesV2();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool CreateShareRootFolder(string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool DoesShareRootFolderExist(string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string CreateShareFolder(string name, string parentId);

        [OperationContract(Name = "CreateShareFolderInProject")]
        [FaultContract(typeof(ConnectClientFault))]
        string CreateShareFolder(string folderName, string parentId, string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string CreateShareFile(string fileName, string filePath, string parentId);

        [OperationContract(Name = "CreateShareFileInProject")]
        [FaultContract(typeof(ConnectClientFault))]
        string CreateShareFile(string fileName, string projectGuid, string filePath, string parentId, List<CustomProperty> fileCustomProperties);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        Guid CreateShareFileAsync(string fileName, string projectGuid, string filePath, string parentId, List<CustomProperty> fileCustomProperties);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool CreateSyncFolder(string folderId, string projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool DeleteSyncFolder(string folderId, string projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<string> GetSyncProjects();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool UpdateShareFolder(string instanceId, string folderName, string folderDesc);

        [OperationContract(Name = "UpdateShareFolderInProject")]
        [FaultContract(typeof(ConnectClientFault))]
        bool UpdateShareFolder(string instanceId, string projectGuid, string folderName, string folderDesc);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool UpdateShareFile(string instanceId, string fileName, string fileDesc);

        [OperationContract(Name = "UpdateShareFileInProject")]
        [FaultContract(typeof(ConnectClientFault))]
        bool UpdateShareFile(string fileId, string projectGuid, string fileName, string description, List<CustomProperty> fileCustomProperties, bool EnableAdHocChangeset);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool DeleteShareFolder(string instanceId);

        [OperationContract(Name = "DeleteShareFolderInProject")]
        [FaultContract(typeof(ConnectClientFault))]
        bool DeleteShareFolder(string instanceId, string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool DeleteShareFile(string instanceId);

        [OperationContract(Name = "DeleteShareFileInProject")]
        [FaultContract(typeof(ConnectClientFault))]
        bool DeleteShareFile(string instanceId, string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool MoveShareFolder(string folderId, string parentFolderId);

        [OperationContract(Name = "MoveShareFolderInProject")]
        [FaultContract(typeof(ConnectClientFault))]
        bool MoveShareFolder(string folderId, string projectGuid, string parentFolderId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool MoveShareFile(string fileId, string parentFolderId);

        [OperationContract(Name = "MoveShareFileInProject")]
        [FaultContract(typeof(ConnectClientFault))]
        bool MoveShareFile(string fileId, string projectGuid, string parentFolderId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool MoveShareFolderToRecycleBin(string folderId);

        [OperationContract(Name = "MoveShareFolderToRecycleBinInProject")]
        [FaultContract(typeof(ConnectClientFault))]
        bool MoveShareFolderToRecycleBin(string folderId, string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool MoveShareFileToRecycleBin(string fileId);

        [OperationContract(Name = "MoveShareFileToRecycleBinInProject")]
        [FaultContract(typeof(ConnectClientFault))]
        bool MoveShareFileToRecycleBin(string fileId, string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool RestoreShareFolder(string folderId);

        [OperationContract(Name = "RestoreShareFolderInProject")]
        [FaultContract(typeof(ConnectClientFault))]
        bool RestoreShareFolder(string folderId, string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool RestoreShareFile(string fileId);

        [OperationContract(Name = "RestoreShareFileInProject")]
        [FaultContract(typeof(ConnectClientFault))]
        bool RestoreShareFile(string fileId, string projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<FolderInfo> SearchFolders(string projectGuid, string path, string searchString);

        [OperationContract(Name = "SearchFoldersModifiedSince")]
        [FaultContract(typeof(ConnectClientFault))]
        List<FolderInfo> SearchFolders(string projectGuid, string path, DateTime? modifiedTime = null);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<FileInfo> SearchFiles(string projectGuid, string path, string searchString, string contentType);

        [OperationContract(Name = "SearchFilesModifiedSince")]
        [FaultContract(typeof(ConnectClientFault))]
        List<FileInfo> SearchFiles(string projectGuid, string path, DateTime? modifiedTime = null);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool IsProjectShareEnabledForOrganization();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool IsProjectShareEnabledForProject(string project);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        AsyncOperationInfo GetAsyncOperationInfo(Guid asyncOperationId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string GetProjectFolderPath(string projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool LockShareFile(string projectId, string fileId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool UnlockShareFile(string projectId, string fileId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<Notification> GetNotifications();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void MarkNotificationAsRead(string messageId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void NavigateToSpecifiedPage(string pageName, int productID, string generation = null, string releaseLabel = null);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string GetAccountContentName();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool InitiateTokenRequest(string clientId, List<string> scopes, string redirectUri, string codeChallenge, string state);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        int GetBuddiRegionCode();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void Subscribe();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void Unsubscribe();
    }

    /// <summary>What a subscribed V2 caller is told: an event code (GlobalEvents) and its data.</summary>
    public interface IAPIServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void EventRaised(int code, string data);
    }

    /// <summary>
    /// Marks the V2 service that also serves V1 callers (their callbacks reach them through the V1 callback
    /// contract); nothing is called through it.
    /// </summary>
    public interface IAPIServiceCallbackV1Forward
    {
    }
}
