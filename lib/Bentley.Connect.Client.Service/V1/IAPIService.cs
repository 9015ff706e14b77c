using System;
using System.Collections.Generic;
using System.ServiceModel;
using Bentley.Connect.Client.Service.V1.Model;

namespace Bentley.Connect.Client.Service.V1
{
    /// <summary>
    /// The connection client's API service, version 1 (written from its client, 054, and its service, 053): user,
    /// projects, profile documents, share folders and files, roaming project settings. Duplex: a subscribed caller
    /// gets IAPIServiceCallback's notifications.
    /// </summary>
    [ServiceContract(Namespace = "http://bentley.com/connect/client/service/v1", CallbackContract = typeof(IAPIServiceCallback), SessionMode = SessionMode.Required)]
    public interface IAPIService
    {
        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        NORLANIAVersion GetClientVersion();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string GetBuddiUrl(string buddiName, int buddiRegion);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string GetA2PUrl(string url);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string GetA2PUrl2(string relyingParty, string url);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool IsUserSessionActive();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        UserInfo GetUserInformation();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string GetDefaultUsername();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string SaveProfileDocument(string documentPath);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string SaveProfileDocumentWithName(string documentPath, string documentName);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void GetProfileDocument(string documentId, string destinationPath);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        ConnectUserFile FindProfileDocumentInfo(string documentName);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool DeleteProfileDocument(string documentId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool HasCachedCredentials();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool IsUserLoggedIn();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool HasUserAcceptedEULA();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool Logon(string username, string password);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool Logoff();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool IsUserInRole(Guid roleGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string RegisterProject(string number, string name, string location, double latitude, double longitude, int industryId, int assetId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        ProjectInfo GetProject(string projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void AddProjectToFavorite(string projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void RemoveProjectFromFavorite(string projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void AddProjectToMRU(string projectId, string projectName);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string GetProjectHomepage(string projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<ProjectInfo> FindProject(string name);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<ProjectProperty> GetProjectDisplayProperties(string projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool ProjectExists(string name);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        Dictionary<string, string> GetProjectProperties(string projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<ProjectInfo> GetProjects();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string GetUserSecurityToken();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string GetDelegateSecurityToken(string relyingParty);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void PublishFileAsync(string fileName, string fullPath, string fileDescription, Guid projectGuid, bool overwrite);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string GetIndustryName(int industryID, string culture);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        string GetAssetName(int industryID, int assetID, string culture);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        ProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<FolderInfo> GetFolders(Guid instanceId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<FileInfo> GetFiles(Guid instanceId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        List<FileInfo> GetMRUFiles();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool CreateShareRootFolder(Guid projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool DoesShareRootFolderExist(Guid projectGuid);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        Guid CreateShareFolder(string name, Guid parentId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        Guid CreateShareFile(string fileName, string filePath, Guid parentId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool UpdateShareFolder(Guid instanceId, string folderName, string folderDesc);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool UpdateShareFile(Guid instanceId, string fileName, string fileDesc);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool DeleteShareFolder(Guid instanceId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool DeleteShareFile(Guid instanceId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void Subscribe();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void Unsubscribe();

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool ShowLoginWindow(IntPtr parentWindowHandle);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool CheckUpdates(string upgradeCode, bool forceLaunchUpateClient, uint attributes);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void EnableRoamingProjectSettingsSync(int productId, string productVersion, Guid projectId, string configPath);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void DisableRoamingProjectSettingsSync(int productId, string productVersion, Guid projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void GetLatestRoamingProjectCacheFromServer(int productId, string productVersion, Guid projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void CopyRoamingProjectSettings(int productId, string productVersion, Guid projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void CopyRoamingProjectSettingsBlob(int productId, string productVersion, Guid projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        int GetRoamingProjectSyncStatus(int productId, string productVersion, Guid projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        bool AreRoamingProjectSettingsAvailable(int productId, string productVersion, Guid projectId);

        [OperationContract]
        [FaultContract(typeof(ConnectClientFault))]
        void UploadRoamingProjectSettingsToServer(int productId, string productVersion, Guid projectId, string zipFilePath, string comments);
    }

    /// <summary>What a subscribed V1 caller is told.</summary>
    public interface IAPIServiceCallback
    {
        [OperationContract(IsOneWay = true)]
        void NotifyUserLoggedIn();

        [OperationContract(IsOneWay = true)]
        void NotifyUserLoggedOut();
    }
}
