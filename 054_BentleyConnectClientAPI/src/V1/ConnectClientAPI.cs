using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Xml;
using Bentley.Connect.Client.API.V1.Interface;
using Bentley.Connect.Client.Service;

namespace Bentley.Connect.Client.API.V1
{
    /// <summary>
    /// The V1 client API (written from its interface and from V2's ConnectClientAPI, which hands its V1 members on to
    /// it): finds the connection client through its install location and start-up signal, starts it when needed, and
    /// calls the client's V1 API service over a new duplex channel per call. Data calls need the client installed and
    /// running, a signed-in user and an accepted EULA (codes 10004, 10005, 10002, 10006); service faults keep their
    /// code. Listeners are told of sign-in and sign-out through the service's callbacks.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("API.V1.ConnectClientAPI")]
    public class ConnectClientAPI : IConnectClientAPI, Service.V1.IAPIServiceCallback, IDisposable
    {
        private const int BUDDI_REGION_ASSIGNED_TO_CLIENT = -1;
        private const string CLIENT_EXE_NAME = "Bentley.Connect.Client.exe";
        private static readonly TimeSpan APP_START_TIMEOUT = TimeSpan.FromSeconds(60);

        private ICCLogger m_log = new BackupLogger();
        private readonly ApiHelper m_apiHelper;
        private readonly List<IConnectClientEvents> m_listeners = new List<IConnectClientEvents>();
        private readonly List<IConnectClientGenericEvents> m_genericListeners = new List<IConnectClientGenericEvents>();
        private Service.V1.IAPIService m_callbackClient = null;

        public ConnectClientAPI()
        {
            m_apiHelper = new ApiHelper(m_log);
        }

        public void SetLogger(ICCLogger logger)
        {
            if (logger == null) throw new ArgumentNullException("logger");
            m_log = logger;
            m_apiHelper.Logger = logger;
        }

        #region Client program
        /// <summary>The client's install folder (HKLM Software\Bentley\BentleyDesktopClient\Install, Location); null when not installed.</summary>
        public string GetClientLocation()
        {
            return RegistryHelper.GetRegistryValue("HKLM", ClientReg.InstallSubKey, ClientReg.LocationValue) as string;
        }

        public bool IsDesktopClientApiInstalled()
        {
            return !string.IsNullOrEmpty(GetClientLocation());
        }

        /// <summary>Cross-user mode sees the client through its start-up lock file, other modes through its start-up event.</summary>
        public bool IsRunning()
        {
            return DesktopApiRunMode.IsXUserSessionModeEnabled() ? m_apiHelper.IsStartupFileLockPresent() : m_apiHelper.IsStartupWaitHandleUp();
        }

        /// <summary>The calling program's version, as the API's address headers carry it.</summary>
        public static string GetApplicationVersion()
        {
            return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
        }

        public void StartClientApp()
        {
            StartApp(new string[] { });
        }

        public void StartClientApp(bool minimizeOnStartup)
        {
            StartApp(minimizeOnStartup ? new string[] { "-minimized" } : new string[] { });
        }

        /// <summary>
        /// Starts the client program from its install folder unless it runs, and waits for its start-up signal.
        /// </summary>
        public void StartApp(string[] args)
        {
            if (!IsDesktopClientApiInstalled())
                throw new ConnectClientAPIException(ConnectClientAPIErrorCode.CLIENT_NOT_INSTALLED);
            if (IsRunning()) return;
            try
            {
                Process.Start(new ProcessStartInfo(System.IO.Path.Combine(GetClientLocation(), CLIENT_EXE_NAME), string.Join(" ", args)) { UseShellExecute = false });
            }
            catch (Exception ex)
            {
                m_log.Error(string.Format("StartApp(): {0}", ex.Message));
                throw new ConnectClientAPIException(ConnectClientAPIErrorCode.UNABLE_TO_START_APP, null, ex);
            }
            Stopwatch watch = Stopwatch.StartNew();
            while (!IsRunning())
            {
                if (watch.Elapsed > APP_START_TIMEOUT)
                    throw new ConnectClientAPIException(ConnectClientAPIErrorCode.UNABLE_TO_START_APP);
                Thread.Sleep(250);
            }
        }

        public void DisplayUI()
        {
            StartClientApp();
            SignalClient(Events.Restore);
        }

        public void RefreshApp()
        {
            if (IsRunning()) SignalClient(Events.Refresh);
        }

        private static void SignalClient(string eventName)
        {
            EventWaitHandle handle;
            if (EventWaitHandle.TryOpenExisting(eventName, out handle))
                using (handle) handle.Set();
        }

        public string GetInvalidFilenameChars()
        {
            return new string(System.IO.Path.GetInvalidFileNameChars());
        }
        #endregion

        #region Session
        public bool IsLoggedIn()
        {
            return MakeAPIServiceCall(VerifyRunning, client => client.IsUserLoggedIn());
        }

        public bool HasUserAcceptedEULA()
        {
            return MakeAPIServiceCall(VerifyRunning, client => client.HasUserAcceptedEULA());
        }

        public bool IsUserSessionActive()
        {
            return MakeAPIServiceCall(VerifyRunning, client => client.IsUserSessionActive());
        }

        public bool HasCachedCredentials()
        {
            return MakeAPIServiceCall(VerifyRunning, client => client.HasCachedCredentials());
        }

        public bool Logon(string username, string password)
        {
            return MakeAPIServiceCall(VerifyRunning, client => client.Logon(username, password));
        }

        public bool Logoff()
        {
            return MakeAPIServiceCall(VerifyRunning, client => client.Logoff());
        }

        public string GetDefaultUsername()
        {
            return MakeAPIServiceCall(VerifyRunning, client => client.GetDefaultUsername());
        }

        public bool ShowLoginWindow(IntPtr parentWindowHandle)
        {
            return MakeAPIServiceCall(VerifyRunning, client => client.ShowLoginWindow(parentWindowHandle));
        }

        public string GetClientVersion()
        {
            return MakeAPIServiceCall(VerifyRunning, client => client.GetClientVersion().GetVersionString(1, 4));
        }

        public IUserInfo GetUserInformation()
        {
            return MakeAPIServiceCall(VerifyConnection, client => Converter.ServerToLocalUserInfo(client.GetUserInformation()));
        }

        public bool IsUserInRole(Guid roleGuid)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.IsUserInRole(roleGuid));
        }

        public bool CheckUpdates(string upgradeCode, bool forceLaunchUpdateClient, uint attributes)
        {
            return MakeAPIServiceCall(VerifyRunning, client => client.CheckUpdates(upgradeCode, forceLaunchUpdateClient, attributes));
        }
        #endregion

        #region Projects
        public IProjectInfo[] GetProjects()
        {
            return MakeAPIServiceCall(VerifyConnection, client => Converter.ServerToLocalProjectInfo(client.GetProjects() ?? new List<Service.V1.Model.ProjectInfo>()).ToArray());
        }

        public IProjectInfo GetProject(string projectId)
        {
            return MakeAPIServiceCall(VerifyConnection, client =>
            {
                var project = client.GetProject(projectId);
                return project == null ? null : Converter.ServerToLocalProjectInfo(project);
            });
        }

        public bool ProjectExists(string name)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.ProjectExists(name));
        }

        public IProjectInfo[] FindProject(string name)
        {
            return MakeAPIServiceCall(VerifyConnection, client => Converter.ServerToLocalProjectInfo(client.FindProject(name) ?? new List<Service.V1.Model.ProjectInfo>()).ToArray());
        }

        public string GetProjectHomepage(string projectId)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.GetProjectHomepage(projectId));
        }

        public string RegisterProject(string number, string name, string location, double latitude, double longitude, int industryId, int assetId)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.RegisterProject(number, name, location, latitude, longitude, industryId, assetId));
        }

        public void AddProjectToFavorite(string projectId)
        {
            MakeAPIServiceCall(VerifyConnection, client => { client.AddProjectToFavorite(projectId); return true; });
        }

        public void RemoveProjectFromFavorite(string projectId)
        {
            MakeAPIServiceCall(VerifyConnection, client => { client.RemoveProjectFromFavorite(projectId); return true; });
        }

        public void AddProjectToMRU(string projectId, string projectName)
        {
            MakeAPIServiceCall(VerifyConnection, client => { client.AddProjectToMRU(projectId, projectName); return true; });
        }

        public IProjectProperty[] GetProjectDisplayProperties(string projectId)
        {
            return MakeAPIServiceCall(VerifyConnection, client => Converter.ServerToLocalProjectProperties(client.GetProjectDisplayProperties(projectId) ?? new List<Service.V1.Model.ProjectProperty>()).ToArray());
        }

        public string GetIndustryName(int industryID, string culture)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.GetIndustryName(industryID, culture));
        }

        public string GetAssetName(int industryID, int assetID, string culture)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.GetAssetName(industryID, assetID, culture));
        }

        public IProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt)
        {
            return MakeAPIServiceCall(VerifyConnection, client =>
            {
                var project = client.RunProjectChooser(productID, projectID, parentWindow, culture, windowTitle, prompt);
                return project == null ? null : Converter.ServerToLocalProjectInfo(project);
            });
        }
        #endregion

        #region Profile documents
        public string SaveProfileDocument(string documentPath)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.SaveProfileDocument(documentPath));
        }

        public string SaveProfileDocumentWithName(string documentPath, string documentName)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.SaveProfileDocumentWithName(documentPath, documentName));
        }

        public void GetProfileDocument(string documentId, string destinationPath)
        {
            MakeAPIServiceCall(VerifyConnection, client => { client.GetProfileDocument(documentId, destinationPath); return true; });
        }

        public IConnectUserFile FindProfileDocumentInfo(string documentName)
        {
            return MakeAPIServiceCall(VerifyConnection, client =>
            {
                var file = client.FindProfileDocumentInfo(documentName);
                return file == null ? null : Converter.ServerToLocalFileInfo(file);
            });
        }

        public bool DeleteProfileDocument(string documentId)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.DeleteProfileDocument(documentId));
        }
        #endregion

        #region Security tokens and service addresses
        [Obsolete("Use GetSerializedDelegateSecurityToken")]
        public SecurityToken GetUserSecurityToken()
        {
            return ToSecurityToken(MakeAPIServiceCall(VerifyConnection, client => client.GetUserSecurityToken()));
        }

        [Obsolete("Use GetSerializedDelegateSecurityToken")]
        public SecurityToken GetDelegateSecurityToken(string relyingParty)
        {
            return ToSecurityToken(MakeAPIServiceCall(VerifyConnection, client => client.GetDelegateSecurityToken(relyingParty)));
        }

        public string GetSerializedDelegateSecurityToken(string relyingParty)
        {
#pragma warning disable 618
            return Tokens.SerializeToken(GetDelegateSecurityToken(relyingParty));
#pragma warning restore 618
        }

        /// <summary>The service hands a token over as its XML; null when it has none.</summary>
        private static SecurityToken ToSecurityToken(string tokenXml)
        {
            if (string.IsNullOrEmpty(tokenXml)) return null;
            XmlDocument document = new XmlDocument();
            document.LoadXml(tokenXml);
            return new GenericXmlSecurityToken(document.DocumentElement, null, DateTime.UtcNow, DateTime.MaxValue, null, null, null);
        }

        public string GetBuddiUrl(string buddiName)
        {
            return GetBuddiUrl(buddiName, BUDDI_REGION_ASSIGNED_TO_CLIENT);
        }

        public string GetBuddiUrl(string buddiName, int buddiRegion)
        {
            return MakeAPIServiceCall(VerifyRunning, client => client.GetBuddiUrl(buddiName, buddiRegion));
        }

        public string GetA2PUrl(string url)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.GetA2PUrl(url));
        }

        public string GetA2PUrl2(string relyingParty, string url)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.GetA2PUrl2(relyingParty, url));
        }

        public void PublishFileAsync(string fileName, string fullPath, string fileDescription, Guid projectGuid, bool overwrite)
        {
            MakeAPIServiceCall(VerifyConnection, client => { client.PublishFileAsync(fileName, fullPath, fileDescription, projectGuid, overwrite); return true; });
        }
        #endregion

        #region Share folders and files
        public IFolderInfo[] GetShareFolders(Guid instanceId)
        {
            return MakeAPIServiceCall(VerifyConnection, client => Converter.ServerToLocalFolderInfo(client.GetFolders(instanceId) ?? new List<Service.V1.Model.FolderInfo>()).ToArray());
        }

        public IFileInfo[] GetShareFiles(Guid instanceId)
        {
            return MakeAPIServiceCall(VerifyConnection, client => Converter.ServerToLocalShareFileInfo(client.GetFiles(instanceId) ?? new List<Service.V1.Model.FileInfo>()).ToArray());
        }

        public IFileInfo[] GetShareMRUFiles()
        {
            return MakeAPIServiceCall(VerifyConnection, client => Converter.ServerToLocalShareFileInfo(client.GetMRUFiles() ?? new List<Service.V1.Model.FileInfo>()).ToArray());
        }

        public bool CreateShareRootFolder(Guid projectGuid)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.CreateShareRootFolder(projectGuid));
        }

        public bool DoesShareRootFolderExist(Guid projectGuid)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.DoesShareRootFolderExist(projectGuid));
        }

        public Guid CreateShareFolder(string name, Guid parentId)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.CreateShareFolder(name, parentId));
        }

        public Guid CreateShareFile(string fileName, string filePath, Guid parentId)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.CreateShareFile(fileName, filePath, parentId));
        }

        public bool UpdateShareFolder(Guid instanceId, string folderName, string folderDesc)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.UpdateShareFolder(instanceId, folderName, folderDesc));
        }

        public bool UpdateShareFile(Guid instanceId, string fileName, string fileDesc)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.UpdateShareFile(instanceId, fileName, fileDesc));
        }

        public bool DeleteShareFolder(Guid instanceId)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.DeleteShareFolder(instanceId));
        }

        public bool DeleteShareFile(Guid instanceId)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.DeleteShareFile(instanceId));
        }
        #endregion

        #region Roaming project settings
        public void EnableRoamingProjectSettingsSync(int productId, string productVersion, Guid projectId, string configPath)
        {
            MakeAPIServiceCall(VerifyConnection, client => { client.EnableRoamingProjectSettingsSync(productId, productVersion, projectId, configPath); return true; });
        }

        public void DisableRoamingProjectSettingsSync(int productId, string productVersion, Guid projectId)
        {
            MakeAPIServiceCall(VerifyConnection, client => { client.DisableRoamingProjectSettingsSync(productId, productVersion, projectId); return true; });
        }

        public void GetLatestRoamingProjectCacheFromServer(int productId, string productVersion, Guid projectId)
        {
            MakeAPIServiceCall(VerifyConnection, client => { client.GetLatestRoamingProjectCacheFromServer(productId, productVersion, projectId); return true; });
        }

        public void CopyRoamingProjectSettings(int productId, string productVersion, Guid projectId)
        {
            MakeAPIServiceCall(VerifyConnection, client => { client.CopyRoamingProjectSettings(productId, productVersion, projectId); return true; });
        }

        public void CopyRoamingProjectSettingsBlob(int productId, string productVersion, Guid projectId)
        {
            MakeAPIServiceCall(VerifyConnection, client => { client.CopyRoamingProjectSettingsBlob(productId, productVersion, projectId); return true; });
        }

        public RoamingProjectSyncStatus GetRoamingProjectSyncStatus(int productId, string productVersion, Guid projectId)
        {
            return MakeAPIServiceCall(VerifyConnection, client => (RoamingProjectSyncStatus)client.GetRoamingProjectSyncStatus(productId, productVersion, projectId));
        }

        public bool AreRoamingProjectSettingsAvailable(int productId, string productVersion, Guid projectId)
        {
            return MakeAPIServiceCall(VerifyConnection, client => client.AreRoamingProjectSettingsAvailable(productId, productVersion, projectId));
        }

        public void UploadRoamingProjectSettingsToServer(int productId, string productVersion, Guid projectId, string zipFilePath, string comments)
        {
            MakeAPIServiceCall(VerifyConnection, client => { client.UploadRoamingProjectSettingsToServer(productId, productVersion, projectId, zipFilePath, comments); return true; });
        }
        #endregion

        #region Event listeners
        public void AddClientEventListener(IConnectClientEvents connectClientEventListener)
        {
            EnsureSubscribed();
            if (!m_listeners.Contains(connectClientEventListener)) m_listeners.Add(connectClientEventListener);
        }

        public void RemoveClientEventListener(IConnectClientEvents connectClientEventListener)
        {
            m_listeners.Remove(connectClientEventListener);
            UnsubscribeWhenUnused();
        }

        public void AddGenericClientEventListener(IConnectClientGenericEvents connectClientEventListener)
        {
            EnsureSubscribed();
            if (!m_genericListeners.Contains(connectClientEventListener)) m_genericListeners.Add(connectClientEventListener);
        }

        public void RemoveGenericClientEventListener(IConnectClientGenericEvents connectClientEventListener)
        {
            m_genericListeners.Remove(connectClientEventListener);
            UnsubscribeWhenUnused();
        }

        /// <summary>The first listener opens the callback channel (starting the client if needed) and subscribes on it.</summary>
        private void EnsureSubscribed()
        {
            if (m_callbackClient != null) return;
            VerifyInstalled();
            if (!IsRunning()) StartClientApp();
            Service.V1.IAPIService client = CreateServiceClient();
            try
            {
                client.Subscribe();
            }
            catch (FaultException<ConnectClientFault> cf)
            {
                CloseChannel(client);
                throw new ConnectClientAPIException(cf.Detail.Code, cf.Detail.Message);
            }
            catch (Exception ex)
            {
                CloseChannel(client);
                throw new ConnectClientAPIException(ex);
            }
            m_callbackClient = client;
        }

        private void UnsubscribeWhenUnused()
        {
            if (m_callbackClient == null || m_listeners.Count > 0 || m_genericListeners.Count > 0) return;
            try
            {
                m_callbackClient.Unsubscribe();
            }
            catch (Exception ex)
            {
                m_log.Error(string.Format("UnsubscribeWhenUnused(): {0}", ex.Message));
            }
            CloseChannel(m_callbackClient);
            m_callbackClient = null;
        }

        void Service.V1.IAPIServiceCallback.NotifyUserLoggedIn()
        {
            Notify(l => l.UserLoggedInEvent(), GenericEventIds.Login);
        }

        void Service.V1.IAPIServiceCallback.NotifyUserLoggedOut()
        {
            Notify(l => l.UserLoggedOutEvent(), GenericEventIds.Logout);
        }

        /// <summary>A listener that throws neither stops the others nor reaches the service.</summary>
        private void Notify(Action<IConnectClientEvents> call, int eventId)
        {
            foreach (IConnectClientEvents listener in m_listeners.ToArray())
            {
                try { call(listener); } catch (Exception) { }
            }
            foreach (IConnectClientGenericEvents listener in m_genericListeners.ToArray())
            {
                try { listener.EventRaised(eventId); } catch (Exception) { }
            }
        }
        #endregion

        #region Service calls
        private void VerifyInstalled()
        {
            if (!IsDesktopClientApiInstalled())
                throw new ConnectClientAPIException(ConnectClientAPIErrorCode.CLIENT_NOT_INSTALLED);
        }

        private void VerifyRunning()
        {
            VerifyInstalled();
            if (!IsRunning())
                throw new ConnectClientAPIException(ConnectClientAPIErrorCode.CLIENT_NOT_RUNNING);
        }

        private void VerifyConnection()
        {
            VerifyRunning();
            if (!IsLoggedIn())
                throw new ConnectClientAPIException(ConnectClientAPIErrorCode.USER_NOT_LOGGED_IN);
            if (!HasUserAcceptedEULA())
                throw new ConnectClientAPIException(ConnectClientAPIErrorCode.USER_EULA_NOT_ACCEPTED);
        }

        private Binding GetServiceBinding()
        {
            if (DesktopApiRunMode.IsXUserSessionModeEnabled() || DesktopApiRunMode.IsNormalSessionOverHttpEnabled())
                return new WSDualHttpBinding { MaxReceivedMessageSize = 50000000, UseDefaultWebProxy = false };
            return new NetNamedPipeBinding(NetNamedPipeSecurityMode.None) { MaxReceivedMessageSize = 50000000 };
        }

        private EndpointAddress GetServiceEndpointAddress()
        {
            var headers = new[] { AddressHeader.CreateAddressHeader("ClientCallingAssemblyVersion", string.Empty, GetApplicationVersion()) };
            if (DesktopApiRunMode.IsXUserSessionModeEnabled())
                return new EndpointAddress(new Uri(string.Format("http://localhost:{0}/bentley/cc/api/V1", DesktopApiRunMode.GetXUserSessionPort())), headers);
            if (DesktopApiRunMode.IsNormalSessionOverHttpEnabled())
                return new EndpointAddress(new Uri(string.Format("http://localhost:{0}/bentley/cc/api/V1/{1}", DesktopApiRunMode.GetNormalSessionOverHttpCcPort(), Process.GetCurrentProcess().SessionId)), headers);
            return new EndpointAddress(new Uri("net.pipe://localhost/bentleyconnect/client/apiservice"), headers);
        }

        /// <summary>A new, unopened channel whose callbacks come to this object; closing it closes its factory.</summary>
        private Service.V1.IAPIService CreateServiceClient()
        {
            DuplexChannelFactory<Service.V1.IAPIService> factory = ApiHelper.CreateChannelFactory<Service.V1.IAPIService>(new InstanceContext(this), GetServiceBinding(), GetServiceEndpointAddress());
            return ApiHelper.CreateChannel(factory);
        }

        private static void CloseChannel(Service.V1.IAPIService channel)
        {
            try
            {
                ApiHelper.CloseChannel(channel);
            }
            catch (Exception)
            {
                ((IClientChannel)channel).Abort();
            }
        }

        /// <summary>
        /// Runs the verification, then the call on a fresh channel, retrying while the endpoint is not up (12 tries
        /// 5 seconds apart, as V2 does). Service faults keep their code; other failures are wrapped.
        /// </summary>
        private T MakeAPIServiceCall<T>(Action verificationRoutine, Func<Service.V1.IAPIService, T> callDelegate)
        {
            if (verificationRoutine != null) verificationRoutine();
            try
            {
                return Retry.Do<T, EndpointNotFoundException>(m_log, () =>
                {
                    Service.V1.IAPIService client = CreateServiceClient();
                    try
                    {
                        return callDelegate(client);
                    }
                    finally
                    {
                        CloseChannel(client);
                    }
                }, TimeSpan.FromSeconds(5), 12);
            }
            catch (FaultException<ConnectClientFault> cf)
            {
                m_log.Error(string.Format("{0}() ConnectClientFault: {1} - {2}", new StackFrame(1).GetMethod().Name, cf.Detail.Code, cf.Detail.Message));
                throw new ConnectClientAPIException(cf.Detail.Code, cf.Detail.Message);
            }
            catch (EndpointNotFoundException nrex)
            {
                m_log.Error("APIService not currently running.");
                throw new ConnectClientAPIException("APIService not currently running.", nrex.InnerException);
            }
            catch (ConnectClientAPIException)
            {
                throw;
            }
            catch (Exception ex)
            {
                m_log.Error(string.Format("{0}(): {1}", MethodBase.GetCurrentMethod().Name, ex.Message));
                throw new ConnectClientAPIException(ex);
            }
        }
        #endregion

        public void Dispose()
        {
            m_listeners.Clear();
            m_genericListeners.Clear();
            UnsubscribeWhenUnused();
        }
    }
}
