using System;
using System.Collections.Generic;
using System.ServiceModel;
using Bentley.Connect.Client.Service;
using SV1 = Bentley.Connect.Client.Service.V1;
using SV2 = Bentley.Connect.Client.Service.V2;

namespace Bentley.Connect.Client.API.Tests
{
    /// <summary>
    /// The connection client's API service as the tests need it (the service part, 053, is not built): a user who
    /// signs in, one project's share folders, and the V1 and V2 callbacks.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, IncludeExceptionDetailInFaults = true)]
    public class FakeApiService : SV1.IAPIService, SV2.IAPIService
    {
        public const string ProjectId = "7c9e6679-7425-40de-944b-e07fc1f90ae7";
        public const string RootFolderId = "root";

        public volatile bool LoggedIn;
        readonly List<object> m_callbacks = new List<object>();

        public void SignIn()
        {
            LoggedIn = true;
            foreach (object callback in m_callbacks.ToArray())
            {
                if (callback is SV2.IAPIServiceCallback v2) v2.EventRaised(GlobalEvents.UserHasLoggedIn, null);
                else ((SV1.IAPIServiceCallback)callback).NotifyUserLoggedIn();
            }
        }

        public bool IsUserLoggedIn() => LoggedIn;
        public bool IsUserSessionActive() => LoggedIn;
        public bool HasUserAcceptedEULA() => true;

        public SV1.Model.UserInfo GetUserInformation() =>
            new SV1.Model.UserInfo { UserFullName = "Ann Example", UserEmail = "ann@example.com", UserId = "1b4e28ba-2fa1-11d2-883f-0016d3cca427", Organization = "Example Works" };

        public List<SV2.Model.FolderInfo> GetFolders(string instanceId, string projectGuid) =>
            projectGuid == ProjectId && instanceId == RootFolderId
                ? new List<SV2.Model.FolderInfo>
                {
                    new SV2.Model.FolderInfo { InstanceId = "f1", Name = "Drawings", FolderName = "Drawings", ParentRelationshipId = RootFolderId },
                    new SV2.Model.FolderInfo { InstanceId = "f2", Name = "Reports", FolderName = "Reports", ParentRelationshipId = RootFolderId }
                }
                : new List<SV2.Model.FolderInfo>();

        /// <summary>The caller's callback channel, of the contract it subscribed through.</summary>
        public void Subscribe()
        {
            object callback;
            try { callback = OperationContext.Current.GetCallbackChannel<SV2.IAPIServiceCallback>(); }
            catch (InvalidCastException) { callback = OperationContext.Current.GetCallbackChannel<SV1.IAPIServiceCallback>(); }
            lock (m_callbacks) m_callbacks.Add(callback);
        }

        public void Unsubscribe()
        {
        }

        // Not used by the tests.
        public bool IsUserAssociatedToAccount() => throw new NotSupportedException();
        public NORLANIAVersion GetClientVersion() => throw new NotSupportedException();
        public string GetBuddiUrl(string buddiName, int buddiRegion) => throw new NotSupportedException();
        public string GetA2PUrl(string url) => throw new NotSupportedException();
        public string GetA2PUrl2(string relyingParty, string url) => throw new NotSupportedException();
        public string GetDefaultUsername() => throw new NotSupportedException();
        public string SaveProfileDocument(string documentPath) => throw new NotSupportedException();
        public string SaveProfileDocumentWithName(string documentPath, string documentName) => throw new NotSupportedException();
        public void GetProfileDocument(string documentId, string destinationPath) => throw new NotSupportedException();
        public SV1.Model.ConnectUserFile FindProfileDocumentInfo(string documentName) => throw new NotSupportedException();
        public bool DeleteProfileDocument(string documentId) => throw new NotSupportedException();
        public bool HasCachedCredentials() => throw new NotSupportedException();
        public bool Logon(string username, string password) => throw new NotSupportedException();
        public bool Logoff() => throw new NotSupportedException();
        public bool IsUserInRole(Guid roleGuid) => throw new NotSupportedException();
        public string RegisterProject(string number, string name, string location, double latitude, double longitude, int industryId, int assetId) => throw new NotSupportedException();
        public SV1.Model.ProjectInfo GetProject(string projectId) => throw new NotSupportedException();
        public void AddProjectToFavorite(string projectId) => throw new NotSupportedException();
        public void RemoveProjectFromFavorite(string projectId) => throw new NotSupportedException();
        public void AddProjectToMRU(string projectId, string projectName) => throw new NotSupportedException();
        public string GetProjectHomepage(string projectId) => throw new NotSupportedException();
        public List<SV1.Model.ProjectInfo> FindProject(string name) => throw new NotSupportedException();
        public List<SV1.Model.ProjectProperty> GetProjectDisplayProperties(string projectId) => throw new NotSupportedException();
        public bool ProjectExists(string name) => throw new NotSupportedException();
        public Dictionary<string, string> GetProjectProperties(string projectId) => throw new NotSupportedException();
        public List<SV1.Model.ProjectInfo> GetProjects() => throw new NotSupportedException();
        public string GetUserSecurityToken() => throw new NotSupportedException();
        public string GetDelegateSecurityToken(string relyingParty) => throw new NotSupportedException();
        public void PublishFileAsync(string fileName, string fullPath, string fileDescription, Guid projectGuid, bool overwrite) => throw new NotSupportedException();
        public string GetIndustryName(int industryID, string culture) => throw new NotSupportedException();
        public string GetAssetName(int industryID, int assetID, string culture) => throw new NotSupportedException();
        public SV1.Model.ProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt) => throw new NotSupportedException();
        public List<SV1.Model.FolderInfo> GetFolders(Guid instanceId) => throw new NotSupportedException();
        public List<SV1.Model.FileInfo> GetFiles(Guid instanceId) => throw new NotSupportedException();
        public List<SV1.Model.FileInfo> GetMRUFiles() => throw new NotSupportedException();
        public bool CreateShareRootFolder(Guid projectGuid) => throw new NotSupportedException();
        public bool DoesShareRootFolderExist(Guid projectGuid) => throw new NotSupportedException();
        public Guid CreateShareFolder(string name, Guid parentId) => throw new NotSupportedException();
        public Guid CreateShareFile(string fileName, string filePath, Guid parentId) => throw new NotSupportedException();
        public bool UpdateShareFolder(Guid instanceId, string folderName, string folderDesc) => throw new NotSupportedException();
        public bool UpdateShareFile(Guid instanceId, string fileName, string fileDesc) => throw new NotSupportedException();
        public bool DeleteShareFolder(Guid instanceId) => throw new NotSupportedException();
        public bool DeleteShareFile(Guid instanceId) => throw new NotSupportedException();
        public bool ShowLoginWindow(IntPtr parentWindowHandle) => throw new NotSupportedException();
        public bool CheckUpdates(string upgradeCode, bool forceLaunchUpateClient, uint attributes) => throw new NotSupportedException();
        public void EnableRoamingProjectSettingsSync(int productId, string productVersion, Guid projectId, string configPath) => throw new NotSupportedException();
        public void DisableRoamingProjectSettingsSync(int productId, string productVersion, Guid projectId) => throw new NotSupportedException();
        public void GetLatestRoamingProjectCacheFromServer(int productId, string productVersion, Guid projectId) => throw new NotSupportedException();
        public void CopyRoamingProjectSettings(int productId, string productVersion, Guid projectId) => throw new NotSupportedException();
        public void CopyRoamingProjectSettingsBlob(int productId, string productVersion, Guid projectId) => throw new NotSupportedException();
        public int GetRoamingProjectSyncStatus(int productId, string productVersion, Guid projectId) => throw new NotSupportedException();
        public bool AreRoamingProjectSettingsAvailable(int productId, string productVersion, Guid projectId) => throw new NotSupportedException();
        public void UploadRoamingProjectSettingsToServer(int productId, string productVersion, Guid projectId, string zipFilePath, string comments) => throw new NotSupportedException();
        public bool ShowSnoozableLoginWindow(IntPtr parentWindowHandle) => throw new NotSupportedException();
        public void UnRegisterProject(string projectGuid) => throw new NotSupportedException();
        public void SyncNow() => throw new NotSupportedException();
        public List<SV2.Model.FolderInfo> GetFolders(string instanceId) => throw new NotSupportedException();
        public List<SV2.Model.FolderInfo> GetRecycleBinFolders(string projectGuid) => throw new NotSupportedException();
        public List<SV2.Model.FileInfo> GetFiles(string instanceId) => throw new NotSupportedException();
        public List<SV2.Model.FileInfo> GetFiles(string instanceId, string projectGuid) => throw new NotSupportedException();
        public List<SV2.Model.FileInfo> GetRecycleBinFiles(string projectGuid) => throw new NotSupportedException();
        public List<SV2.Model.FileInfo> GetMRUFilesV2() => throw new NotSupportedException();
        public bool CreateShareRootFolder(string projectGuid) => throw new NotSupportedException();
        public bool DoesShareRootFolderExist(string projectGuid) => throw new NotSupportedException();
        public string CreateShareFolder(string name, string parentId) => throw new NotSupportedException();
        public string CreateShareFolder(string folderName, string parentId, string projectGuid) => throw new NotSupportedException();
        public string CreateShareFile(string fileName, string filePath, string parentId) => throw new NotSupportedException();
        public string CreateShareFile(string fileName, string projectGuid, string filePath, string parentId, List<SV2.Model.CustomProperty> fileCustomProperties) => throw new NotSupportedException();
        public Guid CreateShareFileAsync(string fileName, string projectGuid, string filePath, string parentId, List<SV2.Model.CustomProperty> fileCustomProperties) => throw new NotSupportedException();
        public bool CreateSyncFolder(string folderId, string projectId) => throw new NotSupportedException();
        public bool DeleteSyncFolder(string folderId, string projectId) => throw new NotSupportedException();
        public List<string> GetSyncProjects() => throw new NotSupportedException();
        public bool UpdateShareFolder(string instanceId, string folderName, string folderDesc) => throw new NotSupportedException();
        public bool UpdateShareFolder(string instanceId, string projectGuid, string folderName, string folderDesc) => throw new NotSupportedException();
        public bool UpdateShareFile(string instanceId, string fileName, string fileDesc) => throw new NotSupportedException();
        public bool UpdateShareFile(string fileId, string projectGuid, string fileName, string description, List<SV2.Model.CustomProperty> fileCustomProperties, bool EnableAdHocChangeset) => throw new NotSupportedException();
        public bool DeleteShareFolder(string instanceId) => throw new NotSupportedException();
        public bool DeleteShareFolder(string instanceId, string projectGuid) => throw new NotSupportedException();
        public bool DeleteShareFile(string instanceId) => throw new NotSupportedException();
        public bool DeleteShareFile(string instanceId, string projectGuid) => throw new NotSupportedException();
        public bool MoveShareFolder(string folderId, string parentFolderId) => throw new NotSupportedException();
        public bool MoveShareFolder(string folderId, string projectGuid, string parentFolderId) => throw new NotSupportedException();
        public bool MoveShareFile(string fileId, string parentFolderId) => throw new NotSupportedException();
        public bool MoveShareFile(string fileId, string projectGuid, string parentFolderId) => throw new NotSupportedException();
        public bool MoveShareFolderToRecycleBin(string folderId) => throw new NotSupportedException();
        public bool MoveShareFolderToRecycleBin(string folderId, string projectGuid) => throw new NotSupportedException();
        public bool MoveShareFileToRecycleBin(string fileId) => throw new NotSupportedException();
        public bool MoveShareFileToRecycleBin(string fileId, string projectGuid) => throw new NotSupportedException();
        public bool RestoreShareFolder(string folderId) => throw new NotSupportedException();
        public bool RestoreShareFolder(string folderId, string projectGuid) => throw new NotSupportedException();
        public bool RestoreShareFile(string fileId) => throw new NotSupportedException();
        public bool RestoreShareFile(string fileId, string projectGuid) => throw new NotSupportedException();
        public List<SV2.Model.FolderInfo> SearchFolders(string projectGuid, string path, string searchString) => throw new NotSupportedException();
        public List<SV2.Model.FolderInfo> SearchFolders(string projectGuid, string path, DateTime? modifiedTime) => throw new NotSupportedException();
        public List<SV2.Model.FileInfo> SearchFiles(string projectGuid, string path, string searchString, string contentType) => throw new NotSupportedException();
        public List<SV2.Model.FileInfo> SearchFiles(string projectGuid, string path, DateTime? modifiedTime) => throw new NotSupportedException();
        public bool IsProjectShareEnabledForOrganization() => throw new NotSupportedException();
        public bool IsProjectShareEnabledForProject(string project) => throw new NotSupportedException();
        public SV2.Model.AsyncOperationInfo GetAsyncOperationInfo(Guid asyncOperationId) => throw new NotSupportedException();
        public string GetProjectFolderPath(string projectId) => throw new NotSupportedException();
        public bool LockShareFile(string projectId, string fileId) => throw new NotSupportedException();
        public bool UnlockShareFile(string projectId, string fileId) => throw new NotSupportedException();
        public List<SV2.Model.Notification> GetNotifications() => throw new NotSupportedException();
        public void MarkNotificationAsRead(string messageId) => throw new NotSupportedException();
        public void NavigateToSpecifiedPage(string pageName, int productID, string generation, string releaseLabel) => throw new NotSupportedException();
        public string GetAccountContentName() => throw new NotSupportedException();
        public bool InitiateTokenRequest(string clientId, List<string> scopes, string redirectUri, string codeChallenge, string state) => throw new NotSupportedException();
        public int GetBuddiRegionCode() => throw new NotSupportedException();
    }
}
