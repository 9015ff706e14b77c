using System;
using System.IdentityModel.Tokens;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V1.Interface
{
    /// <summary>
    /// A dual interface: late-bound callers use DispIds and early-bound callers use vtable order.
    /// DispIds are not sequential, so each new member needs an unused id, and existing ids must
    /// never change.
    /// </summary>
    [ComVisible(true), Guid("A04DF8FE-6018-4398-AE5B-13FF17B7DE2F"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IConnectClientAPI
    {

        #region Client Start

        [DispId(1)]
        void DisplayUI();

        [DispId(2)]
        bool IsRunning();

        /// <summary>
        /// DispId 37 was assigned after 3 but declared here. Keep the vtable position and the
        /// DispId as they are.
        /// </summary>
        [DispId(37)]
        bool ShowLoginWindow(IntPtr parentWindowHandle);

        /// <summary>
        /// Overloaded with the DispId 36 variant. Each overload needs its own DispId because COM
        /// has no overloading.
        /// </summary>
        [DispId(3)]
        void StartClientApp();

        /// <summary>
        /// COM exposes overloads under decorated names, so script callers may not see this name as
        /// written.
        /// </summary>
        [DispId(36)]
        void StartClientApp(bool minimizeOnStartup);

        [DispId(35)]
        bool HasUserAcceptedEULA();

        [DispId(4)]
        bool IsLoggedIn();

        [DispId(5)]
        String GetClientVersion();

        #endregion

        #region User Info
        /// <summary>
        /// May be used to get the identity for the session. The returned object is a UserInfo whose
        /// setters are internal.
        /// </summary>
        [DispId(6)]
        IUserInfo GetUserInformation();


        #endregion

        #region Refresh
        [DispId(7)]
        void RefreshApp();
        #endregion

        #region Project Methods

        /// <summary>
        /// Returned to COM as a SAFEARRAY of IProjectInfo interface pointers.
        /// </summary>
        [DispId(8)]
        IProjectInfo[] GetProjects();

        [DispId(9)]
        IProjectInfo GetProject(String projectId);

        #endregion

        #region Stand-Alone Authentication
        [DispId(13)]
        Boolean HasCachedCredentials();

        /// <summary>
        /// Credentials pass as plain strings across the COM boundary.
        /// </summary>
        [DispId(14)]
        Boolean Logon(String username, String password);

        /// <summary>
        /// DispId 43 follows the later members; it was placed in this region without renumbering.
        /// </summary>
        [DispId(43)]
        Boolean Logoff();

        [DispId(15)]
        String GetDefaultUsername();

        #endregion

        #region Profile Methods

        /// <summary>
        /// Upload a file to the users BW Profile Folder
        /// </summary>
        /// <param name="documentPath">file path to upload</param>
        /// <returns>uplaoded file id if success;otherwise throw ApplicationException</returns>
        [DispId(16)]
        String SaveProfileDocument(String documentPath);

        /// <summary>
        /// Upload a file to the users BW Profile Folder using the specified name
        /// </summary>
        /// <param name="documentPath">file path to upload</param>
        /// <param name="documentName">file name of the file on the server</param>
        /// <returns>uplaoded file id if success;otherwise throw ApplicationException</returns>
        [DispId(17)]
        String SaveProfileDocumentWithName(String documentPath, String documentName);

        /// <summary>
        /// Downloads the Binary of the specified document from the Bentley Profile Folder
        /// </summary>
        /// <param name="documentId">Id of the Profile Document to download</param>
        /// <param name="destinationPath">Path where to write the downloaded document</param>
        [DispId(18)]
        void GetProfileDocument(String documentId, String destinationPath);

        /// <summary>
        /// Search for files in the users profile folder
        /// </summary>
        /// <param name="documentName">string to search for</param>
        /// <returns>Document file info if found;otherwise throw ApplicationException</returns>
        [DispId(19)]
        IConnectUserFile FindProfileDocumentInfo(String documentName);


        /// <summary>
        /// Delete a file from the users Profile Folder
        /// </summary>
        /// <param name="documentId">file id of the file present in Profile folder</param>
        [DispId(20)]
        Boolean DeleteProfileDocument(String documentId);

        #endregion

        #region Authentication and Security Methods

        /// <summary>
        /// Get an access token that identifies the current user
        /// </summary>
        /// <returns>Security Token if the user is logged on; otherwise null</returns>
        [Obsolete("Use GetSerializedDelegateSecurityToken")]
        [DispId(21)]
        SecurityToken GetUserSecurityToken();

        /// <summary>
        /// Get an access token that identifies the current user to the specified application
        /// </summary>
        /// <param name="relyingParty">A string containing the unique identifier of the other application/service to which the user needs access</param>
        /// <returns>Security Token if the user is logged on and is allowed access to the specified service; otherwise null</returns>
        [Obsolete("Use GetSerializedDelegateSecurityToken")]
        [DispId(22)]
        SecurityToken GetDelegateSecurityToken(String relyingParty);

        /// <summary>
        /// Gets the url of the specified BUDDI service name
        /// </summary>
        /// <param name="buddiName">BUDDI service name</param>
        /// <returns>Url of the specified service name; otherwise null</returns>
        [DispId(23)]
        String GetBuddiUrl(String buddiName);

        /// <summary>
        /// Gets the url of the specified BUDDI service name corresponding to the specified region.
        /// </summary>
        /// <param name="buddiName">BUDDI service name</param>
        /// <param name="buddiRegion">BUDDI service region</param>
        /// <returns>Url of the specified service name and region; otherwise null</returns>
        [DispId(24)]
        String GetBuddiUrl(String buddiName, int buddiRegion);

        #endregion

        #region User Methods
        /// <summary>
        /// Takes a name, not an id. FindProject below returns the matching projects as an array.
        /// </summary>
        [DispId(25)]
        Boolean ProjectExists(String name);

        [DispId(26)]
        IProjectInfo[] FindProject(String name);
        #endregion


        [DispId(27)]
        string GetInvalidFilenameChars();

        [DispId(28)]
        Boolean IsUserInRole(Guid roleGuid);

        /// <summary>
        /// The string form of the delegate token, so non-managed COM callers can use it.
        /// </summary>
        [DispId(29)]
        String GetSerializedDelegateSecurityToken(String relyingParty);
        [DispId(30)]
        string GetA2PUrl(String url);

        /// <summary>
        /// Returns before the publish finishes, so no result or error is reported to the caller
        /// here.
        /// </summary>
        [DispId(31)]
        void PublishFileAsync(String fileName, String fullPath, String fileDescription, Guid projectGuid, Boolean overwrite);

        /// <summary>
        /// Pair each add with RemoveClientEventListener using the same instance.
        /// </summary>
        [DispId(32)]
        void AddClientEventListener(IConnectClientEvents connectClientEventListener);

        [DispId(33)]
        String GetProjectHomepage(String projectId);

        [DispId(34)]
        Boolean IsUserSessionActive();

        [DispId(38)]
        void RemoveClientEventListener(IConnectClientEvents connectClientEventListener);

        [DispId(39)]
        string RegisterProject(String number, String name, String location, Double latitude, Double longitude, int industryId, int assetId);

        [DispId(40)]
        void AddProjectToFavorite(String projectId);

        [DispId(41)]
        void RemoveProjectFromFavorite(String projectId);

        [DispId(42)]
        void AddProjectToMRU(String projectId, String projectName);

        /// <summary>
        /// Listeners get the integer ids defined in GenericEventIds.
        /// </summary>
        [DispId(44)]
        void AddGenericClientEventListener(IConnectClientGenericEvents connectClientEventListener);

        [DispId(45)]
        void RemoveGenericClientEventListener(IConnectClientGenericEvents connectClientEventListener);

        /// <summary>
        /// Interface to support Project Roaming Settings
        /// Call to Setup Profile Caching
        /// </summary>
        /// <param name="productId">Product Id</param>
        /// <param name="productVersion">Product Version</param>
        /// <param name="projectId">Connect Projcet Id</param>
        /// <param name="configPath">Path to folder containing roaming settings</param>
        [DispId(46)]
        void EnableRoamingProjectSettingsSync(Int32 productId, String productVersion, Guid projectId, String configPath);

        /// <summary>
        /// Call to disable syncing per project
        /// </summary>
        /// <param name="productId">Product Id</param>
        /// <param name="productVersion">Version String</param>
        /// <param name="projectId">Connect Project Guid</param>
        [DispId(47)]
        void DisableRoamingProjectSettingsSync(Int32 productId, String productVersion, Guid projectId);

        /// <summary>
        /// Call to update Local Cache Manually
        /// </summary>
        /// <param name="productId">Product Id</param>
        /// <param name="productVersion">Product Version</param>
        /// <param name="projectId">Connect Project Id</param>
        [DispId(48)]
        void GetLatestRoamingProjectCacheFromServer(Int32 productId, String productVersion, Guid projectId);

        /// <summary>
        /// Call to Copy Local Project setttings into Cache
        /// Call to Update changes from config folder to Cache
        /// If settings not available in cache, then sets up configuration from application settings
        /// </summary>
        /// <param name="productId">Product Id</param>
        /// <param name="productVersion">Product Version</param>
        /// <param name="projectId">Connect Project Id</param>
        [DispId(49)]
        void CopyRoamingProjectSettings(Int32 productId, String productVersion, Guid projectId);

        /// <summary>
        /// DispId 55 is declared out of order next to its related method. The vtable slot follows
        /// declaration order, not the DispId.
        /// </summary>
        [DispId(55)]
        void CopyRoamingProjectSettingsBlob(Int32 productId, String productVersion, Guid projectId);

        /// <summary>
        /// Call to get the sync status of RoamingProject profile in the currect session
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="productVersion"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        [DispId(50)]
        RoamingProjectSyncStatus GetRoamingProjectSyncStatus(Int32 productId, String productVersion, Guid projectId);

        /// <summary>
        /// Uses the same productId, productVersion and projectId triple as the other
        /// roaming-settings calls.
        /// </summary>
        [DispId(51)]
        Boolean AreRoamingProjectSettingsAvailable(Int32 productId, String productVersion, Guid projectId);

        /// <summary>
        /// attributes is unsigned 32-bit, which marshals as VT_UI4 and which some script hosts
        /// handle poorly.
        /// </summary>
        [DispId(52)]
        bool CheckUpdates(string upgradeCode, bool forceLaunchUpdateClient, UInt32 attributes);

        [DispId(53)]
        void UploadRoamingProjectSettingsToServer(Int32 productId, String productVersion, Guid projectId, String zipFilePath, String comments);

        /// <summary>
        /// May return properties with Display false; callers filter on Display.
        /// </summary>
        [DispId(54)]
        IProjectProperty[] GetProjectDisplayProperties(String projectId);

        [DispId(56)]
        string GetA2PUrl2(String relyingParty, String url);

        /// <summary>
        /// Pass the parent folder's instance id; GetShareFiles takes the same kind of id.
        /// </summary>
        [DispId(57)]
        IFolderInfo[] GetShareFolders(Guid instanceId);

        [DispId(58)]
        IFileInfo[] GetShareFiles(Guid instanceId);

        [DispId(59)]
        IFileInfo[] GetShareMRUFiles();

        [DispId(60)]
        Boolean CreateShareRootFolder(Guid projectGuid);

        /// <summary>
        /// Returns the new folder's instance id, for use as parentId in later create calls.
        /// </summary>
        [DispId(61)]
        Guid CreateShareFolder(String name, Guid parentId);

        [DispId(62)]
        Guid CreateShareFile(String fileName, String filePath, Guid parentId);

        [DispId(63)]
        Boolean UpdateShareFolder(Guid instanceId, String folderName, String folderDesc);

        [DispId(64)]
        Boolean UpdateShareFile(Guid instanceId, String fileName, String fileDesc);

        [DispId(65)]
        Boolean DeleteShareFolder(Guid instanceId);

        [DispId(66)]
        Boolean DeleteShareFile(Guid instanceId);

        [DispId(67)]
        string GetIndustryName(int industryID, String culture);

        [DispId(68)]
        string GetAssetName(int industryID, int assetID, String culture);

        /// <summary>
        /// parentWindow is a native window handle, so IntPtr width follows the process bitness.
        /// </summary>
        [DispId(69)]
        IProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, String culture, String windowTitle, String prompt);

        [DispId(70)]
        Boolean DoesShareRootFolderExist(Guid projectGuid);
    }
}
