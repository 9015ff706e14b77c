/*
 * Declares the COM contract for a client application API and a callback interface through which
 * that client reports events. IConnectClientAPI is a dual interface. Late-bound callers go through
 * IDispatch using each member's DispId, and compiled callers use the vtable. IConnectClientEvents
 * is implemented by the caller, handed to AddClientEventListener and later to
 * RemoveClientEventListener. The API covers several areas: session and login control, project
 * lookup and registration, roaming project settings keyed by product, version and project, share
 * folders and files with a recycle bin, notifications and URL lookup.
 */
using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V1;
using Bentley.Connect.Client.API.V1.Interface;

namespace Bentley.Connect.Client.API.V2.Interface
{
    /// <summary>
    /// The Guid is the interface id that registered clients ask for. For a dual interface the
    /// vtable follows declaration order. Changing the Guid, reordering members or inserting one
    /// mid-list therefore breaks clients built against the current layout, so new members go at the
    /// end.
    /// </summary>
    [ComVisible(true)]
    [Guid("D8B41754-E2D1-48E9-BF0F-C303C493ACFA")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IConnectClientAPI
    {
        /// <summary>
        /// DispIds need not be consecutive, but each must stay unique and unchanged, because
        /// late-bound callers that cached a number keep invoking it.
        /// </summary>
        [DispId(1)]
        void DisplayUI();

        [DispId(2)]
        bool IsRunning();

        /// <summary>
        /// Overloaded by StartClientApp(bool) under DispId 36; COM has no overloading, so each
        /// overload is told apart by its own DispId.
        /// </summary>
        [DispId(3)]
        void StartClientApp();

        [DispId(4)]
        bool IsLoggedIn();

        [DispId(5)]
        string GetClientVersion();

        [DispId(6)]
        IUserInfo GetUserInformation();

        [DispId(7)]
        void RefreshApp();

        [DispId(8)]
        IProjectInfo[] GetProjects();

        [DispId(9)]
        IProjectInfo GetProject(string projectId);

        /// <summary>
        /// Credentials travel as plain strings, marshaled as BSTRs for COM callers.
        /// </summary>
        [DispId(14)]
        bool Logon(string username, string password);

        [DispId(23)]
        string GetBuddiUrl(string buddiName);

        /// <summary>
        /// The type-library exporter gives this second overload a decorated name, so late-bound
        /// callers should reach it through DispId 24 rather than the plain method name.
        /// </summary>
        [DispId(24)]
        string GetBuddiUrl(string buddiName, int buddiRegion);

        [DispId(25)]
        bool ProjectExists(string name);

        [DispId(26)]
        IProjectInfo[] FindProject(string name);

        [DispId(27)]
        string GetInvalidFilenameChars();

        [DispId(29)]
        string GetSerializedDelegateSecurityToken(string relyingParty);

        [DispId(30)]
        string GetA2PUrl(string url);

        /// <summary>
        /// Unlike the share methods further down, which take the project id as a string, this one
        /// takes it as a System.Guid.
        /// </summary>
        [DispId(31)]
        void PublishFileAsync(string fileName, string fullPath, string fileDescription, System.Guid projectGuid, bool overwrite);

        [DispId(33)]
        string GetProjectHomepage(string projectId);

        [DispId(34)]
        bool IsUserSessionActive();

        [DispId(35)]
        bool HasUserAcceptedEULA();

        [DispId(36)]
        void StartClientApp(bool minimizeOnStartup);

        /// <summary>
        /// The parent window handle crosses COM as a pointer-sized integer;
        /// ShowSnoozableLoginWindow under DispId 103 takes the same kind of argument.
        /// </summary>
        [DispId(37)]
        bool ShowLoginWindow(System.IntPtr parentWindowHandle);

        /// <summary>
        /// Returns a string, and UnRegisterProject under DispId 77 takes a project id as a string.
        /// </summary>
        [DispId(39)]
        string RegisterProject(string number, string name, string location, double latitude, double longitude, int industryId, int assetId);

        [DispId(40)]
        void AddProjectToFavorite(string projectId);

        [DispId(41)]
        void RemoveProjectFromFavorite(string projectId);

        [DispId(42)]
        void AddProjectToMRU(string projectId, string projectName);

        [DispId(43)]
        bool Logoff();

        /// <summary>
        /// The roaming settings methods from here to DispId 55 all take the same product id,
        /// product version and project Guid triple, so a caller must pass identical values across
        /// calls to address the same settings.
        /// </summary>
        [DispId(46)]
        void EnableRoamingProjectSettingsSync(int productId, string productVersion, System.Guid projectId, string configPath);

        [DispId(47)]
        void DisableRoamingProjectSettingsSync(int productId, string productVersion, System.Guid projectId);

        [DispId(48)]
        void GetLatestRoamingProjectCacheFromServer(int productId, string productVersion, System.Guid projectId);

        [DispId(49)]
        void CopyRoamingProjectSettings(int productId, string productVersion, System.Guid projectId);

        /// <summary>
        /// RoamingProjectSyncStatus comes from the V1 namespaces imported above, not from this
        /// namespace.
        /// </summary>
        [DispId(50)]
        RoamingProjectSyncStatus GetRoamingProjectSyncStatus(int productId, string productVersion, System.Guid projectId);

        [DispId(51)]
        bool AreRoamingProjectSettingsAvailable(int productId, string productVersion, System.Guid projectId);

        [DispId(52)]
        bool CheckUpdates(string upgradeCode, bool forceLaunchUpdateClient, uint attributes);

        /// <summary>
        /// The settings arrive as a zip file path plus free-text comments rather than as in-memory
        /// data.
        /// </summary>
        [DispId(53)]
        void UploadRoamingProjectSettingsToServer(int productId, string productVersion, System.Guid projectId, string zipFilePath, string comments);

        [DispId(54)]
        IProjectProperty[] GetProjectDisplayProperties(string projectId);

        [DispId(55)]
        void CopyRoamingProjectSettingsBlob(int productId, string productVersion, System.Guid projectId);

        [DispId(56)]
        string GetA2PUrl2(string relyingParty, string url);

        [DispId(57)]
        IFolderInfo[] GetShareFolders(string instanceId);

        [DispId(58)]
        IFileInfo[] GetShareFiles(string instanceId);

        [DispId(59)]
        IFileInfo[] GetShareMRUFiles();

        [DispId(60)]
        bool CreateShareRootFolder(string projectGuid);

        [DispId(61)]
        string CreateShareFolder(string name, string parentId);

        [DispId(62)]
        string CreateShareFile(string fileName, string filePath, string parentId);

        [DispId(63)]
        bool UpdateShareFolder(string instanceId, string folderName, string folderDesc);

        [DispId(64)]
        bool UpdateShareFile(string instanceId, string fileName, string fileDesc);

        [DispId(65)]
        bool DeleteShareFolder(string instanceId);

        [DispId(66)]
        bool DeleteShareFile(string instanceId);

        [DispId(67)]
        string GetIndustryName(int industryID, string culture);

        [DispId(68)]
        string GetAssetName(int industryID, int assetID, string culture);

        [DispId(69)]
        IProjectInfo RunProjectChooser(int productID, System.Guid projectID, System.IntPtr parentWindow, string culture, string windowTitle, string prompt);

        [DispId(70)]
        bool DoesShareRootFolderExist(string projectGuid);

        /// <summary>
        /// The listener is held as an IConnectClientEvents reference, so the same object must be
        /// passed to RemoveClientEventListener to unregister it.
        /// </summary>
        [DispId(71)]
        void AddClientEventListener(IConnectClientEvents connectClientEventListener);

        [DispId(72)]
        void RemoveClientEventListener(IConnectClientEvents connectClientEventListener);

        [DispId(73)]
        bool IsProjectShareEnabledForOrganization();

        [DispId(74)]
        bool IsProjectShareEnabledForProject(string project);

        [DispId(75)]
        bool IsUserAssociatedToAccount();

        [DispId(76)]
        bool CreateSyncFolder(string folderId, string projectGuid);

        [DispId(77)]
        void UnRegisterProject(string ProjectGuid);

        [DispId(78)]
        bool DeleteSyncFolder(string folderId, string projectGuid);

        [DispId(79)]
        System.String[] GetSyncProjects();

        [DispId(80)]
        bool MoveShareFolder(string folderId, string parentFolderId);

        [DispId(81)]
        bool MoveShareFile(string fileId, string parentFolderId);

        [DispId(82)]
        bool MoveShareFolderToRecycleBin(string folderId);

        [DispId(83)]
        bool MoveShareFileToRecycleBin(string fileId);

        [DispId(84)]
        bool RestoreShareFolder(string folderId);

        [DispId(85)]
        bool RestoreShareFile(string fileId);

        [DispId(86)]
        bool SyncNow();

        /// <summary>
        /// From here on, most share operations repeat an earlier method with an extra projectGuid
        /// argument. Each gets a new DispId, so both forms stay callable side by side.
        /// </summary>
        [DispId(87)]
        string CreateShareFolder(string name, string parentId, string projectGuid);

        /// <summary>
        /// Custom properties are passed as an array of ICustomProperty, which COM interop marshals
        /// as a SAFEARRAY of interface pointers.
        /// </summary>
        [DispId(88)]
        string CreateShareFile(string fileName, string projectGuid, string filePath, string parentId, ICustomProperty[] fileCustomProperties);

        [DispId(89)]
        IFileInfo[] GetShareFiles(string instanceId, string projectGuid);

        [DispId(90)]
        IFolderInfo[] GetShareFolders(string instanceId, string projectGuid);

        [DispId(91)]
        bool UpdateShareFile(string instanceId, string projectGuid, string fileName, string fileDesc, ICustomProperty[] fileCustomProperties, bool EnableAdHocChangeset);

        [DispId(92)]
        IFolderInfo[] GetRecycleBinFolders(string projectGuid);

        [DispId(93)]
        IFileInfo[] GetRecycleBinFiles(string projectGuid);

        [DispId(94)]
        IFolderInfo[] SearchFolders(string projectGuid, string Path, string searchString);

        /// <summary>
        /// A C# call with only projectGuid and Path binds to this overload. A null literal as the
        /// third argument matches both this and the string overload, so it will not compile without
        /// a cast.
        /// </summary>
        [DispId(95)]
        IFolderInfo[] SearchFolders(string projectGuid, string Path, System.DateTime? modifiedTime = null);

        [DispId(96)]
        IFileInfo[] SearchFiles(string projectGuid, string Path, string searchString, string ContentType);

        [DispId(97)]
        IFileInfo[] SearchFiles(string projectGuid, string Path, System.DateTime? modifiedTime = null);

        /// <summary>
        /// Returns a System.Guid, the same type GetAsyncOperationInfo takes as its argument.
        /// </summary>
        [DispId(98)]
        System.Guid CreateShareFileAsync(string fileName, string projectGuid, string filePath, string parentId, ICustomProperty[] fileCustomProperties);

        [DispId(99)]
        IAsyncOperationInfo GetAsyncOperationInfo(System.Guid asyncOperationInfo);

        [DispId(100)]
        string GetProjectFolderPath(string projectId);

        /// <summary>
        /// Lock and unlock take the project id and file id as separate strings; IFileInfo exposes a
        /// Locked flag.
        /// </summary>
        [DispId(101)]
        bool LockShareFile(string projectId, string fileId);

        [DispId(102)]
        bool UnlockShareFile(string projectId, string fileId);

        [DispId(103)]
        bool ShowSnoozableLoginWindow(System.IntPtr parentWindowHandle);

        [DispId(104)]
        bool UpdateShareFolder(string instanceId, string projectGuid, string folderName, string folderDesc);

        [DispId(105)]
        bool DeleteShareFolder(string instanceId, string projectGuid);

        [DispId(106)]
        bool DeleteShareFile(string instanceId, string projectGuid);

        [DispId(107)]
        bool MoveShareFolder(string folderId, string projectGuid, string parentFolderId);

        [DispId(108)]
        bool MoveShareFile(string fileId, string projectGuid, string parentFolderId);

        [DispId(109)]
        bool MoveShareFolderToRecycleBin(string folderId, string projectGuid);

        [DispId(110)]
        bool MoveShareFileToRecycleBin(string fileId, string projectGuid);

        [DispId(111)]
        bool RestoreShareFolder(string folderId, string projectGuid);

        [DispId(112)]
        bool RestoreShareFile(string fileId, string projectGuid);

        [DispId(113)]
        INotification[] GetNotifications();

        [DispId(114)]
        void MarkNotificationAsRead(string messageId);

        /// <summary>
        /// CCPageNames is a type imported from the V1 namespaces.
        /// </summary>
        [DispId(115)]
        void NavigateToSpecifiedPage(CCPageNames pageName, int productID, string generation, string releaseLabel);

        [DispId(116)]
        string GetAccountContentName();

        /// <summary>
        /// The scopes string array is marshaled as a SAFEARRAY of BSTR for COM callers.
        /// </summary>
        [DispId(117)]
        bool InitiateTokenRequest(string clientId, string[] scopes, string redirectUri, string codeChallenge, string state);

        /// <summary>
        /// Returns an int, the same type GetBuddiUrl takes as buddiRegion under DispId 24.
        /// </summary>
        [DispId(118)]
        int GetBuddiRegionCode();
    }

    /// <summary>
    /// IUnknown-only, so callers implement it through the vtable alone and it carries no DispIds;
    /// its Guid and member order are fixed for the same reason as the API's.
    /// </summary>
    [ComVisible(true)]
    [Guid("ECC6BB10-3B8B-424A-9004-A914910B744B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IConnectClientEvents
    {
        /// <summary>
        /// All events arrive through this one method as an integer code plus a string, so new event
        /// kinds need no change to the vtable layout.
        /// </summary>
        void EventRaised(int code, string data);
    }
}
