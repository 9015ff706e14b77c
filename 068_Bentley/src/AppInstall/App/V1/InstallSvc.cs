/*
 * Runs package installs requested over a WCF session and streams their progress to the client's
 * IProgress callback. Install looks the package up in the shared manifest, copies its file into a
 * fresh folder under common application data, compares the copy's hash with one fetched from an
 * update service located through BUDDI, runs the installer only when every step succeeded, then
 * deletes the copy and reports completion. Proxy settings come from LicenseRegistry, falling back
 * to the system proxy. Each callback swallows its own exceptions, so callback failures do not stop
 * an install.
 */
using Bentley.AppInstall.Helper;
using Bentley.AppInstall.Helper.V1;
using Bentley.InstllFramework.Common;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.Threading;
using File = System.IO.File;

namespace Bentley.AppInstall.App.V1
{
    /// <summary>
    /// Each client session gets its own instance; Reentrant lets the service call back into the
    /// client during an operation.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Reentrant, InstanceContextMode = InstanceContextMode.PerSession)]
    class InstallSvc : IInstallSvc
    {
        /// <summary>
        /// Per instance, so it serialises Install and Stop only within one session.
        /// </summary>
        readonly object _lockInstallSession = new object();
        /// <summary>
        /// Parent folder for copied packages; each install adds its own GUID-named subfolder.
        /// </summary>
        readonly string _protectedInstallLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BentleySetups");
        /// <summary>
        /// Static, so once any session calls Stop, every instance refuses new installs.
        /// </summary>
        internal static bool s_isServiceStopped;
        /// <summary>
        /// Id of the install in progress; the progress handler stamps it on forwarded events, and
        /// Install resets it to null at the end.
        /// </summary>
        string _packageId;
        AppInstallSettings _appInstallSettings;
        WebProxy _webProxy;

        /// <summary>
        /// Built on first read by GetCredentials and cached; a null result is not cached, so the
        /// next read consults the registry and system proxy again. Exceptions from GetCredentials,
        /// such as Decrypt on a null password, leave through this getter.
        /// </summary>
        private WebProxy WebProxy { get { return _webProxy ?? (_webProxy = GetCredentials()); } set { _webProxy = value; } }

        #region Settings

        public int Settings(AppInstallSettings settings)
        {
            _appInstallSettings = settings;
            // Reading WebProxy may run GetSystemProxy, which inspects the current default proxy
            // before this line replaces it; a null result clears the default proxy for later
            // requests.
            WebRequest.DefaultWebProxy = WebProxy;
            if (WebRequest.DefaultWebProxy != null)
                ApplicationInstaller.LogFile.Write(LogLevel.Info, "WebProxy", "Setting default WebProxy");

            return (int)ErrorCode.Success;
        }

        #endregion

        #region Install Method

        public int Install(string packageId)
        {
            // this should never happen but wihle shutting down LicenseService, while installtions were running
            // the handle throws an error.
            if (s_isServiceStopped)
                return (int)ErrorCode.AppHostShutDown;

            lock (_lockInstallSession)
            {
                // Defaults used when Settings was never called in this session: region 1 and the
                // external update-service key.
                _appInstallSettings = _appInstallSettings ?? new AppInstallSettings { RegionCode = 1, IsInternal = false };

                var package = Packages.Instance.GetPackage(packageId);
                // A failed check is reported through OnComplete before the install events are
                // subscribed, so nothing needs undoing.
                var reason = ValidatePackage(package);
                if (reason != 0)
                {
                    OnComplete(new CompleteArgs(packageId, reason));
                    return reason;
                }
                _packageId = package.Id;
                // Subscribed only for this install and removed before returning, so installer
                // messages and progress reach this session's client.
                InstallPackage.ProgressEvent += InstallPackage_ProgressEvent;
                InstallPackage.MessageEvent += InstallPackage_MessageEvent;

                OnBegin(new BeginArgs(package.Id, package.FilePath, package.CommandLineArguments ?? string.Empty));

                var retVal = (int)ErrorCode.Success;
                string copyFilePath = null;
                var copyOfFileCreated = false;
                try
                {
                    // The copy lands in a new GUID folder; from here on the hash check and the
                    // installer work on the copy.
                    copyFilePath = CopyInstallPackage(package.Id, package.FilePath);
                    copyOfFileCreated = true;
                    package.FilePath = copyFilePath; //update this path for installing. 
                }
                catch (Exception ex)
                {
                    retVal = (int)ErrorCode.CopyInstallPackageFailed;
                    OnMessage(new MessageArgs(package.Id, MessageLevel.Error, (int)ErrorCode.CopyInstallPackageFailed, "Failed to copy file at secure PackageId=" + package.Id + " Source=" + package.FilePath + " Message=" + ex.Message));
                    OnError(new ErrorArgs(package.Id, (int)ErrorCode.CopyInstallPackageFailed));
                }

                // When the copy throws, copyFilePath stays null, so this block runs too and its
                // code replaces CopyInstallPackageFailed; the hash check below still runs, on the
                // original path.
                if (string.IsNullOrEmpty(copyFilePath))
                {
                    retVal = (int)ErrorCode.FailedToAccessSecureFile;
                    OnMessage(new MessageArgs(package.Id, MessageLevel.Error, (int)ErrorCode.FailedToAccessSecureFile, "Failed to copy file at secure PackageId=" + package.Id + " Source=" + package.FilePath));
                    OnError(new ErrorArgs(package.Id, (int)ErrorCode.FailedToAccessSecureFile));
                }

                // Verify file hash.
                OnInitialize(new InitializeArgs(package.Id, InitializeAction.ValidateBegin, 0, "Validating file " + package.FilePath));
                OnMessage(new MessageArgs(package.Id, MessageLevel.Info, 0, "Validating file hash"));
                // The expected hash comes from the update service, which may take up to three
                // attempts.
                var fileHash = Util.GetFileHash(package.FilePath);
                OnMessage(new MessageArgs(package.Id, MessageLevel.Info, 0, "Hash for file: " + package.FilePath + " is " + fileHash));
                var updateSvcFileHash = GetUpdateSvcFileHash(package.Id, _appInstallSettings.RegionCode, _appInstallSettings.IsInternal, _appInstallSettings.Expect100Continue);
                OnMessage(new MessageArgs(package.Id, MessageLevel.Info, 0, "Hash from Update Service: is " + (updateSvcFileHash != null ? updateSvcFileHash : "null")));

                // Ordinal string equality, so hashes differing only in letter case do not match.
                if (fileHash != updateSvcFileHash)
                {
                    retVal = (int)ErrorCode.FileHashValidationFailed;
                    OnMessage(new MessageArgs(package.Id, MessageLevel.Error, (int)ErrorCode.FileHashValidationFailed, "File hash did not match " + "FileHash=" + fileHash + ", updateSvcFileHash=" + updateSvcFileHash));
                    OnError(new ErrorArgs(package.Id, (int)ErrorCode.FileHashValidationFailed));
                }
                OnMessage(new MessageArgs(package.Id, MessageLevel.Info, 0, "File hash match succcessful"));

                // Runs only when every step above left Success, and is given the copied file.
                if (retVal == (int)ErrorCode.Success)
                    retVal = InstallPackage.InstallProduct(_packageId, copyFilePath, package.CommandLineArguments, package.LogArguments, package.LogFilePath, false);


                // Runs whatever the install result, but only when a copy was made.
                if (copyOfFileCreated)
                {
                    // Try deleting the cached/secured copy.
                    var retErr = DeleteCachedFile(copyFilePath);
                    OnMessage(new MessageArgs(_packageId, MessageLevel.Info, retErr, string.Format("{0} to delete file at {1} with error {2}"
                                                                                , retErr == (int)ErrorCode.Success ? "SUCCESS" : "FAILED"
                                                                                , copyFilePath
                                                                                , retErr)));
                }

                OnMessage(new MessageArgs(_packageId, MessageLevel.Info, retVal, "COMPLETED INSTALLATION"));
                // Completion is reported before the handlers are detached and _packageId is
                // cleared.
                OnComplete(new CompleteArgs(_packageId, retVal));
                InstallPackage.ProgressEvent -= InstallPackage_ProgressEvent;
                InstallPackage.MessageEvent -= InstallPackage_MessageEvent;
                _packageId = null;

                return retVal;
            }
        } // Install Method

        /// <summary>
        /// Checks in order and returns the first failure: missing package, empty id, then a file
        /// path that does not exist; 0 means valid.
        /// </summary>
        private int ValidatePackage(AppInstallManifestPackage package)
        {
            if (package == null) return (int)ErrorCode.PackageNotFound;
            if (string.IsNullOrEmpty(package.Id)) return (int)ErrorCode.InvalidInputArg;
            if (!File.Exists(package.FilePath)) return (int)ErrorCode.FileNotFound;

            return 0;
        }

        public string GetUpdateSvcFileHash(string packageId, int buddiRegionCode, bool isInternal, bool? expect100Continue)
        {
            // A proxy failure is logged and the request then goes out without an explicit proxy.
            WebProxy webProxy = null;
            try
            {
                webProxy = WebProxy;
            }
            catch (Exception e)
            {
                OnMessage(new MessageArgs(packageId, MessageLevel.Error, 0, string.Format("[GetUpdateSvcFileHash] Error Setting WebProxy {0}", e)));
            }

            // Three attempts, i from 1 to 3, with no delay; an exception in one attempt is logged
            // and the next one starts.
            for (var i = 1; i < 4; i++)
            {
                try
                {
                    // Only the exception matters: an id that is not a 32-bit integer fails every
                    // attempt, so the method returns null.
                    Convert.ToInt32(packageId);
                    OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, string.Format("BUDDI Connecting to BUDDI. Retry Count {0}", i)));
                    var buddiClient = new BuddiClient(buddiRegionCode);
                    // Internal and external callers look up different BUDDI keys for the
                    // update-service address.
                    var updateServiceKey = isInternal ? UpdateInfoKeyNameInternal : UpdateInfoKeyNameExternal;

                    OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "[BUDDI] Get URL from BUDDI for type " + updateServiceKey));
                    var queryUrl = buddiClient.GetUrl(updateServiceKey);
                    OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "[BUDDI] Obtained URL " + queryUrl));

                    // For example, query URL U and id 42 give U?updateId=42.
                    var callString = queryUrl + "?updateId=" + packageId;
                    OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "[GetUpdateSvcFileHash] queryUrl " + queryUrl));
                    using (var webClient = new WebClient())
                    {
                        if (webProxy != null)
                        {
                            OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, string.Format("[GetUpdateSvcFileHash] Web proxy for address {0}", webProxy.Address)));
                            webClient.Proxy = webProxy;
                        }
                        if (expect100Continue != null)
                        {
                            OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, string.Format("[GetUpdateSvcFileHash] expect100Continue {0}", expect100Continue.Value)));
                            // Sets the flag on the service point for that address, which also
                            // governs other requests the process sends there.
                            ServicePointManager.FindServicePoint(new Uri(queryUrl)).Expect100Continue = expect100Continue.Value;
                        }

                        webClient.Headers.Add("content-type", "application/json");
                        OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "[GetUpdateSvcFileHash] call " + callString));
                        var response = webClient.DownloadString(callString);
                        OnMessage(new MessageArgs(packageId, MessageLevel.Info, 0, "[GetUpdateSvcFileHash] return from " + callString + " is " + response));

                        // An empty response, or JSON that deserializes to null, falls through to
                        // the next attempt.
                        if (!string.IsNullOrEmpty(response))
                        {
                            var result = JsonConvert.DeserializeObject<UpdateFileHash>(response);
                            if (result != null)
                                return result.FileHash;
                        }
                    }
                }
                catch (Exception e)
                {
                    OnMessage(new MessageArgs(packageId, MessageLevel.Error, 0, string.Format("[GetUpdateSvcFileHash] Error {0}", e)));
                }
            }

            // Null once all three attempts failed or returned nothing usable.
            return null;
        }

        /// <summary>
        /// Errors such as a missing source or a denied folder propagate to Install, which reports
        /// CopyInstallPackageFailed.
        /// </summary>
        string CopyInstallPackage(string packageId, string filePath)
        {
            // Make sure the location to cache file exists
            if (!Directory.Exists(_protectedInstallLocation))
                Directory.CreateDirectory(_protectedInstallLocation);

            var fileName = Path.GetFileName(filePath);
            // A new upper-case GUID folder keeps copies of the same file name apart, so File.Copy
            // without overwrite does not collide.
            var dirPath = Path.Combine(_protectedInstallLocation, Guid.NewGuid().ToString().ToUpperInvariant());
            var copyFilePath = Path.Combine(dirPath, fileName);

            if (!Directory.Exists(dirPath))
                Directory.CreateDirectory(dirPath);

            OnInitialize(new InitializeArgs(packageId, InitializeAction.PrereqsBegin, 0, "Start copy file from " + filePath + " to " + copyFilePath));
            File.Copy(filePath, copyFilePath);
            OnInitialize(new InitializeArgs(packageId, InitializeAction.PrereqsComplete, 0, "Complete copy file from " + filePath + " to " + copyFilePath));

            return copyFilePath;
        }

        /// <summary>
        /// Up to four attempts, waiting three seconds before each retry, so at most nine seconds of
        /// waiting. Returns Success as soon as the file is gone, including when it was already
        /// missing; after a failed attempt the result holds that exception's HResult.
        /// </summary>
        private int DeleteCachedFile(string filePath)
        {
            int retVal = (int)ErrorCode.Success;

            for (var retries = 0; retries <= 3; retries++)
            {
                if (retries != 0)
                {
                    OnMessage(new MessageArgs(_packageId, MessageLevel.Info, 0, string.Format("DELETE CACHED FILE: Waiting for deleting file at {0}. Attempt {1}", filePath, retries + 1)));
                    Thread.Sleep(TimeSpan.FromSeconds(3));
                }

                try
                {
                    OnMessage(new MessageArgs(_packageId, MessageLevel.Info, 0, string.Format("DELETE CACHED FILE: Deleting file at {0}. Attempt {1}", filePath, retries + 1)));
                    if (!File.Exists(filePath))
                        return (int)ErrorCode.Success;

                    File.Delete(filePath);

                    if (!File.Exists(filePath))
                        return (int)ErrorCode.Success;
                }
                catch (Exception e)
                {
                    OnMessage(new MessageArgs(_packageId, MessageLevel.Info, 0, string.Format("DELETE CACHED FILE: Failed to delete {0}, Attempt {1} with error {2}.", filePath, retries, e)));
                    retVal = e.HResult;
                }
            }

            return retVal;
        }

        void InstallPackage_MessageEvent(object sender, MessageArgs e)
        {
            // Forwards installer messages unchanged; a failure is dropped so the installer is not
            // interrupted.
            try { OnMessage(e); } catch { }
        }

        void InstallPackage_ProgressEvent(object sender, ProgressArgs e)
        {
            // Re-stamps the event with the current package id; Convert.ToUInt32 throws on negative
            // or oversized values, and such an update is dropped.
            try { OnProgress(new ProgressArgs(_packageId, Convert.ToUInt32(e.Progress), Convert.ToUInt32(e.TotalTicks))); } catch { }
        }

        #endregion

        #region Callbacks

        void OnInitialize(InitializeArgs initialize)
        {
            try
            {
                // The channel comes from OperationContext.Current; when there is no current
                // context the call throws and the update is dropped.
                var callback = OperationContext.Current.GetCallbackChannel<IProgress>();
                callback?.OnInitialize(initialize);
            }
            catch { }
        }

        void OnBegin(BeginArgs begin)
        {
            try
            {
                var callback = OperationContext.Current.GetCallbackChannel<IProgress>();
                callback?.OnBegin(begin);
            }
            catch { }
        }

        void OnMessage(MessageArgs messageArgs)
        {
            try
            {
                var callback = OperationContext.Current.GetCallbackChannel<IProgress>();
                callback?.OnMessage(messageArgs);

                // Logging sits after the callback in the same try, so a failing callback also
                // skips the log entry.
                ApplicationInstaller.LogFile.Write(LogLevel.Info, "PackageId=" + messageArgs.PackageId, $"Level={messageArgs.Level}, Message: {messageArgs.Text}");
            }
            catch { }
        }

        void OnComplete(CompleteArgs complete)
        {
            try
            {
                var callback = OperationContext.Current.GetCallbackChannel<IProgress>();
                callback?.OnComplete(complete);
                ApplicationInstaller.LogFile.Write(LogLevel.Info, "PackageId=" + complete.PackageId, $"ErrorCode={complete.ErrorCode}, Message: {"Complete"}");
            }
            catch { }
        }

        void OnError(ErrorArgs error)
        {
            try
            {
                var callback = OperationContext.Current.GetCallbackChannel<IProgress>();
                callback?.OnError(error);
                ApplicationInstaller.LogFile.Write(LogLevel.Error, "PackageId=" + error.PackageId, $"ErrorCode={error.ErrorCode}, Message: {error}");
            }
            catch { }
        }

        void OnProgress(ProgressArgs progress)
        {
            try
            {
                var callback = OperationContext.Current.GetCallbackChannel<IProgress>();
                callback?.OnProgress(progress);
                ApplicationInstaller.LogFile.Write(LogLevel.Info, "PackageId=" + progress.PackageId, $"ErrorCode={progress.Progress}, Total Ticks: {progress.TotalTicks}");
            }
            catch { }
        }
        #endregion

        #region Stop Svc
        /// <summary>
        /// Waits for an install running in this session to finish, then sets the shared flag so all
        /// sessions refuse further installs.
        /// </summary>
        public bool Stop()
        {
            lock (_lockInstallSession)
            {
                s_isServiceStopped = true;
                return true;
            }
        }
        #endregion

        #region Proxy methods
        const string UpdateInfoKeyNameExternal = "AppUpdateServiceV1UpdateInfo";
        const string UpdateInfoKeyNameInternal = "AppUpdateServiceV1UpdateInfoInternal";

        /// <summary>
        /// Uses the registry proxy when it is enabled and names a server; otherwise falls back to
        /// the system proxy.
        /// </summary>
        WebProxy GetCredentials()
        {
            var proxyInfo = GetProxyInfo();
            if (proxyInfo != null && !string.IsNullOrEmpty(proxyInfo.Server) && proxyInfo.IsProxyEnabled)
            {
                var proxyServer = proxyInfo.Server;
                var userName = proxyInfo.UserName;
                var password = proxyInfo.Password;

                if (proxyInfo.RequiresAuth)
                {
                    // Authentication required but no user name stored: no proxy is returned, and
                    // the system proxy is not tried.
                    if (string.IsNullOrEmpty(userName))
                        return null;

                    NetworkCredential networkCredential;
                    // DOM\name is split at the first backslash into domain DOM and user name; a
                    // name starting with a backslash is used whole, with no domain.
                    if (userName.IndexOf('\\') > 0)
                    {
                        var domain = userName.Substring(0, userName.IndexOf('\\'));
                        userName = userName.Substring(userName.IndexOf('\\') + 1);
                        // The stored password is a DPAPI blob for the current user; Decrypt throws
                        // on a null password.
                        networkCredential = new NetworkCredential(userName, password.Decrypt(), domain);
                    }
                    else
                        networkCredential = new NetworkCredential(userName, password.Decrypt());

                    // Local addresses are not bypassed and there is no bypass list.
                    return new WebProxy(proxyServer, false, null, networkCredential);
                }
                else
                    return new WebProxy(proxyServer);
            }

            return GetSystemProxy();
        }

        ProxyInfo GetProxyInfo()
        {
            try
            {
                // A failure while reading is logged, and the null result sends GetCredentials to
                // the system proxy.
                return new ProxyInfo
                {
                    IsProxyEnabled = LicenseRegistry.ProxyEnabled,
                    IsSystemProxyEnabled = LicenseRegistry.SystemProxyEnabled,
                    Server = LicenseRegistry.ProxyName,
                    UserName = LicenseRegistry.ProxyUserName,
                    Password = LicenseRegistry.ProxyPassword,
                    RequiresAuth = LicenseRegistry.ProxyNeedsAuthentication
                };
            }
            catch (Exception ex)
            {
                ApplicationInstaller.LogFile.Write(LogLevel.Error, "GetProxyInfo", $"Error: {ex}");
            }

            return null;
        }

        WebProxy GetSystemProxy()
        {
            // Fixed probe address; its placeholders are never filled, it only asks the default
            // proxy which proxy it would use.
            var queryUrl = new Uri("https://directory.example/WebService/GetUrl?url={0}&region={1}");

            if (WebRequest.DefaultWebProxy == null)
            {
                ApplicationInstaller.LogFile.Write(LogLevel.Info, "GetSystemProxy", "WebRequest.DefaultWebProxy is null. Returning null.");
                return null;
            }

            var webProxyUri = WebRequest.DefaultWebProxy.GetProxy(queryUrl);
            // GetProxy returns the destination itself when no proxy applies, so a different URI
            // means a proxy is in effect; only its host and port are kept.
            if (!string.Equals(queryUrl.AbsoluteUri, webProxyUri.AbsoluteUri, StringComparison.InvariantCultureIgnoreCase))
            {
                ApplicationInstaller.LogFile.Write(LogLevel.Info, "GetSystemProxy", "Proxy Found: " + webProxyUri.Authority);
                return new WebProxy(webProxyUri.Authority);
            }

            ApplicationInstaller.LogFile.Write(LogLevel.Info, "GetSystemProxy", "Proxy not found");
            return null;
        }

        /// <summary>
        /// Shape of the update service's JSON reply; only FileHash is read.
        /// </summary>
        public class UpdateFileHash
        {
            public UpdateFileHash() { }

            public string FileHash { get; set; }
        }
        #endregion
    }

    /// <summary>
    /// Snapshot of the registry proxy settings built by GetProxyInfo; the internal setters mean
    /// only this assembly fills it.
    /// </summary>
    public class ProxyInfo
    {
        public bool IsProxyEnabled { get; internal set; }
        public bool IsSystemProxyEnabled { get; internal set; }
        public string Server { get; internal set; }
        public string UserName { get; internal set; }
        public string Password { get; internal set; }
        public bool RequiresAuth { get; internal set; }
    }
}
