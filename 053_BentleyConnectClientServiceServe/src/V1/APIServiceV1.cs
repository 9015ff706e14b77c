/*
 * Exposes a local client API over a WCF named pipe and carries out each operation by delegating to
 * the process-wide client manager, user manager and preference-sync classes. Run starts DoWork on
 * a worker thread, which opens a ServiceHost for this type and polls until RequestStop sets the
 * stop flag. Most operations pass through MakeAPIServiceCall, which checks request headers in
 * CallInitialization, can gate on an active session, and turns exceptions into ConnectClientFault
 * faults. Results from the cloud layer are copied into model objects. Subscribed callback channels
 * are kept in a static dictionary and are notified when a user logs in or out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ComponentModel.Composition;
using System.Threading;
using Bentley.Connect.Client.Service.V1;
using Bentley.Connect.Client.Service.V1.Model;
using Bentley.Cloud.ThickClient.Util;
using System.Reflection;
using Bentley.Connect.Client.Framework;
using Bentley.Cloud.ThickClient.IMS;
using Common.Logging;
using Bentley.Select.Shareable;
using Bentley.Connect.Client.CloudLib;
using System.IO;
using Bentley.Discovery.Buddi.Client;
using System.Configuration;
using Bentley.Recommendation.Service;

using Bentley.Connect.Client.PrefSyncAPI;
using Bentley.Connect.Client.PrefSyncAPI.Models;
using System.IO;
using IWSGConnectUserFile = Bentley.Connect.Cloud.Interface.IWSGConnectUserFile;
using System.Diagnostics;
using Bentley.Connect.Client.PrefSyncAPI.Interface;
using Bentley.Connect.Cloud.Interface;
using Model = Bentley.Connect.Client.Service.V1.Model;
using UserInfo = Bentley.Connect.Client.Service.V1.Model.UserInfo;
using FileInfo = Bentley.Connect.Client.Service.V1.Model.FileInfo;
using ProjectInfo = Bentley.Connect.Client.Service.V1.Model.ProjectInfo;

namespace Bentley.Connect.Client.Service.Server.V1
{
    /// <summary>
    /// Plays two roles: its Run and RequestStop control the hosting thread, and it is also the
    /// service type that ServiceHost instantiates to handle requests. Data shared between requests,
    /// such as subscribed callbacks and the event-registration flag, is therefore held in static
    /// fields.
    /// </summary>
    internal class APIServiceV1 : BaseDisposable, IAPIService
    {
        /// <summary>
        /// Carries the exception caught when the service host fails to open; DoWork passes it to
        /// APIServiceStartErrorOccurred handlers.
        /// </summary>
        public class APIServiceErrorEventArgs : EventArgs
        {
            private Exception m_ex;

            public Exception Exception
            {
                get
                {
                    return m_ex;
                }
            }

            public APIServiceErrorEventArgs(Exception ex)
            {
                m_ex = ex;
            }
        }

        private class PreReqFailedException : Exception
        {
            public PreReqFailedException()
            {
            }
        }

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(APIServiceV1));
        private static readonly string NET_NAMEDPIPE_ADDR = @"net.pipe://localhost/bentleyconnect/client/apiservice";
        private static readonly int DEFAULT_MAXIMUM_CONNECTIONS = 200;
        private static readonly int DEFAULT_SENDTIMEOUT_IN_MINUTES = 60;
        /// <summary>
        /// Value is in minutes: 60 * 24 = 1440, which TimeSpan(0, 1440, 0) normalises to one day.
        /// </summary>
        private static readonly int DEFAULT_RECEIVETIMEOUT_IN_MINUTES = 60 * 24; //24hours
        /// <summary>
        /// Holds subscribed client callback channels, keyed by channel. Each entry records the
        /// client's API assembly version header and whether the channel still works. It is static
        /// so that every service instance sees the same subscribers and the login/logout handlers
        /// can reach them.
        /// </summary>
        private static System.Collections.Concurrent.ConcurrentDictionary<IAPIServiceCallback, CallbackDetails> m_callbackList = new System.Collections.Concurrent.ConcurrentDictionary<IAPIServiceCallback, CallbackDetails>();

        /// <summary>
        /// Serialises the lazy creation in the ProjectRecommendationProvider property. Because it
        /// is static, all instances share it, even though the provider field belongs to each
        /// instance.
        /// </summary>
        private static object m_projectRecProviderLock = new object();

        private Thread m_workerThread = null;

        /// <summary>
        /// RequestStop sets this from another thread and DoWork polls it; volatile makes the worker
        /// loop read the latest value rather than a cached one.
        /// </summary>
        private volatile bool m_shouldStop = false;

        /// <summary>
        /// Raised on the worker thread when opening the service host throws; handlers receive the
        /// exception inside APIServiceErrorEventArgs.
        /// </summary>
        public event EventHandler<APIServiceErrorEventArgs> APIServiceStartErrorOccurred;
        /// <summary>
        /// Makes the process attach the login and logout handlers to Manager once, not once per
        /// service instance.
        /// </summary>
        private static bool s_registeredForEvents = false;

        /// <summary>
        /// Reads APIService.MaxConnections from the application settings on each access; DoWork
        /// uses it once when it builds the binding.
        /// </summary>
        private int MaxConnections
        {
            get
            {
                string numMaxConnections = ConfigurationManager.AppSettings["APIService.MaxConnections"];
                int maxConnections = DEFAULT_MAXIMUM_CONNECTIONS;
                // int.TryParse zeroes its out value on failure, so the fallback is chosen
                // explicitly: a missing or empty setting, or text such as "abc", yields 200, while
                // "50" yields 50.
                return !string.IsNullOrEmpty(numMaxConnections) && int.TryParse(numMaxConnections, out maxConnections) ? maxConnections : DEFAULT_MAXIMUM_CONNECTIONS;
            }
        }

        private TimeSpan SendTimeout
        {
            get
            {
                string sendTimeout = ConfigurationManager.AppSettings["APIService.SendTimeout"];
                int sendTimeoutInMinutes = DEFAULT_SENDTIMEOUT_IN_MINUTES;
                // The setting is in whole minutes: "30" gives a 30-minute TimeSpan, and a missing
                // or unparseable value gives the 60-minute default.
                return !string.IsNullOrEmpty(sendTimeout) && int.TryParse(sendTimeout, out sendTimeoutInMinutes) ? new TimeSpan(0, sendTimeoutInMinutes, 0) : new TimeSpan(0, DEFAULT_SENDTIMEOUT_IN_MINUTES, 0);
            }
        }

        private TimeSpan ReceiveTimeout
        {
            get
            {
                string receiveTimeout = ConfigurationManager.AppSettings["APIService.ReceiveTimeout"];
                int receiveTimeoutInMinutes = DEFAULT_RECEIVETIMEOUT_IN_MINUTES;
                // Uses the same parsing rule as SendTimeout; with no setting the result is 1440
                // minutes, which the TimeSpan constructor carries over into one day.
                return !string.IsNullOrEmpty(receiveTimeout) && int.TryParse(receiveTimeout, out receiveTimeoutInMinutes) ? new TimeSpan(0, receiveTimeoutInMinutes, 0) : new TimeSpan(0, DEFAULT_RECEIVETIMEOUT_IN_MINUTES, 0);
            }
        }

        private ConnectUserFile ConvertToConnectUserFile(IWSGConnectUserFile wsg)
        {
            if (wsg == null)
                return null;

            return new ConnectUserFile()
            {
                Id = wsg.Id,
                FileName = wsg.FileName,
                DateModified = wsg.DateModified,
                Size = wsg.Size
            };
        }

        private List<ConnectUserFile> GetFileInfoList(List<IWSGConnectUserFile> collection)
        {
            if (collection == null)
                return null;

            List<ConnectUserFile> retVal = new List<ConnectUserFile>();
            foreach (var file in collection)
            {
                retVal.Add(ConvertToConnectUserFile(file));
            }

            return retVal;
        }

        /// <summary>
        /// Copies a cloud project record into the model ProjectInfo field by field; a null input
        /// gives null, so callers must treat null as no project.
        /// </summary>
        private ProjectInfo ConvertToProjectInfo(IWSGProjectInfo wsg)
        {
            if (wsg == null)
                return null;

            return new ProjectInfo()
            {
                Id = wsg.Id,
                Name = wsg.Name,
                Description = wsg.Description,
                Active = wsg.Active,
                AssetType = wsg.AssetType,
                Industry = wsg.Industry,
                LastModified = wsg.LastModified,
                Location = wsg.Location,
                Number = wsg.Number,
                RegisteredDate = wsg.RegisteredDate,
                Status = wsg.Status,
                eBBacked = wsg.eBBacked,
                AssetTypeId = wsg.AssetTypeId,
                IndustryId = wsg.IndustryId,
                Latitude = wsg.Latitude,
                Longitude = wsg.Longitude,
                LocationIsUsingLatLong = wsg.LocationIsUsingLatLong,
                IsFavorite = wsg.IsFavorite,
                IsMRU = wsg.IsMRU,
                CountryCode = wsg.CountryCode
            };

        }

        private FolderInfo ConvertToRootFolderInfo(IProjectShareFolderInfo project)
        {
            if (project == null)
                return null;
            Guid instanceId = Guid.Empty;
            Guid.TryParse(project.InstanceId, out instanceId);

            return new FolderInfo()
            {
                InstanceId = instanceId,
                FolderName = project.FolderName,
                CreatedBy = project.CreatedBy,
                Path = project.Path,
                CreatedTimeStamp = project.CreatedTimeStamp,
                ModifiedBy = project.ModifiedBy,
                ModifiedTimeStamp = project.ModifiedTimeStamp,
                RootFolder = project.RootFolder,
                Size = project.Size,
                Description = project.Description,
                IsAutomatedPublishingFolder = project.IsAutomatedPublishingFolder
            };
        }

        /// <summary>
        /// Maps a project share folder to FolderInfo, including ContentType and the parent
        /// relationship id; both ids arrive as strings and are parsed to GUIDs.
        /// </summary>
        private FolderInfo ConvertToFolderInfo(IProjectShareFolderInfo folder)
        {
            if (folder == null)
                return null;

            Guid instanceId = Guid.Empty;
            // Guid.TryParse leaves Guid.Empty when InstanceId is null or not a GUID, so a
            // malformed id produces a folder with an empty InstanceId instead of an exception.
            Guid.TryParse(folder.InstanceId, out instanceId);
            Guid parentId = Guid.Empty;
            // The parent id follows the same rule: a missing or unparseable ParentRelationshipId
            // becomes Guid.Empty in ParentRelationshipGuid.
            Guid.TryParse(folder.ParentRelationshipId, out parentId);
            return new FolderInfo()
            {
                InstanceId = instanceId,
                FolderName = folder.FolderName,
                CreatedBy = folder.CreatedBy,
                Path = folder.Path,
                ContentType = folder.ContentType,
                CreatedTimeStamp = folder.CreatedTimeStamp,
                ModifiedBy = folder.ModifiedBy,
                ModifiedTimeStamp = folder.ModifiedTimeStamp,
                RootFolder = folder.RootFolder,
                Size = folder.Size,
                Description = folder.Description,
                IsAutomatedPublishingFolder = folder.IsAutomatedPublishingFolder,
                ParentRelationshipGuid = parentId
            };
        }

        /// <summary>
        /// Maps a project share file to FileInfo. As in the folder mapping, InstanceId and
        /// ParentRelationshipId are parsed with TryParse and fall back to Guid.Empty, and a null
        /// file gives null.
        /// </summary>
        private FileInfo ConvertToFileInfo(IProjectShareFileInfo file)
        {
            if (file == null)
                return null;
            Guid instanceId = Guid.Empty;
            Guid.TryParse(file.InstanceId, out instanceId);
            Guid parentId = Guid.Empty;
            Guid.TryParse(file.ParentRelationshipId, out parentId);
            return new FileInfo()
            {
                InstanceId = instanceId,
                ContentType = file.ContentType,
                CreatedBy = file.CreatedBy,
                Path = file.Path,
                CreatedTimeStamp = file.CreatedTimeStamp,
                ModifiedBy = file.ModifiedBy,
                ModifiedTimeStamp = file.ModifiedTimeStamp,
                Size = file.Size,
                Description = file.Description,
                AccessUrl = file.AccessUrl,
                Alias = file.Alias,
                ContainerName = file.ContainerName,
                FileExists = file.FileExists,
                FileName = file.FileName,
                RootFile = file.RootFile,
                ParentRelationshipGuid = parentId
            };
        }

        /// <summary>
        /// Converts each project in order. A null list returns null, an empty list returns an empty
        /// list, and a null element becomes a null entry because ConvertToProjectInfo passes null
        /// through.
        /// </summary>
        private List<ProjectInfo> GetProjectInfoList(List<IWSGProjectInfo> collection)
        {
            if (collection == null)
                return null;

            List<ProjectInfo> retVal = new List<ProjectInfo>();
            foreach (var proj in collection)
            {
                retVal.Add(ConvertToProjectInfo(proj));
            }

            return retVal;
        }

        private List<FolderInfo> GetRootFolderInfo(List<IProjectShareFolderInfo> projects)
        {
            if (projects == null)
                return null;

            List<FolderInfo> retVal = new List<FolderInfo>();
            foreach (var proj in projects)
            {
                retVal.Add(ConvertToRootFolderInfo(proj));
            }

            return retVal;
        }

        private List<FolderInfo> GetFolderInfo(List<IProjectShareFolderInfo> folders)
        {
            // Unlike GetProjectInfoList, this reports an empty input as null, so GetFolders
            // returns null both when there are no folders and when the lookup itself returned
            // null.
            if (folders == null || folders.Count == 0)
                return null;

            List<FolderInfo> retVal = new List<FolderInfo>();
            foreach (var folder in folders)
            {
                retVal.Add(ConvertToFolderInfo(folder));
            }

            return retVal;
        }

        private List<FileInfo> GetFileInfo(List<IProjectShareFileInfo> files)
        {
            // Follows the same rule as GetFolderInfo: zero files and a null result both produce
            // null for GetFiles and GetMRUFiles.
            if (files == null || files.Count == 0)
                return null;

            List<FileInfo> retVal = new List<FileInfo>();
            foreach (var file in files)
            {
                retVal.Add(ConvertToFileInfo(file));
            }

            return retVal;
        }


        /// <summary>
        /// Every construction, including the ones ServiceHost makes for requests, checks the static
        /// flag, so the Manager events get a single set of handlers.
        /// </summary>
        public APIServiceV1()
        {
            if (!s_registeredForEvents)
            {
                RegisterForEvents();
                s_registeredForEvents = true;
            }
        }

        /// <summary>
        /// Verify if the user is associated to an Account and logged in
        /// </summary>
        /// <returns>True if the user is Account Affiliated and Signed In. False otherwise</returns>
        private bool IsUserAssociatedToAccount()
        {
            // Throws USER_NOT_LOGGED_IN, rather than returning false, when no user is signed in.
            // IsUserLoggedIn runs through MakeAPIServiceCall, so this step also performs the
            // request header checks in CallInitialization before any affiliated-only operation
            // continues.
            if (!IsUserLoggedIn())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_LOGGED_IN, "User not signed in"));
            }

            // Requires only a successful login here, not EULA acceptance. A user whom the manager
            // reports as marketing or unaffiliated gets false, and callers turn that into
            // USER_NOT_AFFILIATED.
            return Manager.GetManager().UserManager.IsMarketingOrUnaffiliated ? false : true;
        }

        /// <summary>
        /// Attaches process-wide handlers that push login and logout notifications to every
        /// subscribed callback channel, then drop any channels found broken during the push.
        /// </summary>
        private void RegisterForEvents()
        {
            Manager.UserHasLoggedIn += (s, e) =>
            {
                s_logger.DebugFormat($"A user has logged into the client. Notifying listeners (count={m_callbackList?.Count}).");

                // Calls each callback through CallEventOnListener, so a failing client is logged
                // or marked inactive without stopping notification of the others.
                m_callbackList?.Select(i => i.Key).ForEach(callback => CallEventOnListener(callback, () => callback.NotifyUserLoggedIn()));
                // Runs removal after the loop so the dictionary is not pruned in the middle of
                // notification; channels this pass marked inactive are removed here.
                RemoveInactiveListeners();
            };

            Manager.UserHasLoggedOut += (s, e) =>
            {
                s_logger.DebugFormat($"The user has logged out of the client. Notifying listeners (count={m_callbackList?.Count}).");

                m_callbackList?.Select(i => i.Key).ForEach(callback => CallEventOnListener(callback, () => callback.NotifyUserLoggedOut()));
                RemoveInactiveListeners();
            };
        }

        /// <summary>
        /// Runs one callback invocation and sorts its failure. A closed or disposed channel marks
        /// the listener inactive for RemoveInactiveListeners; any other exception is only logged,
        /// and the listener stays subscribed.
        /// </summary>
        private void CallEventOnListener(IAPIServiceCallback callback, Action eventCall)
        {
            try
            {
                eventCall();
            }
            catch (CommunicationObjectAbortedException)
            {
                //this exception is thrown if the communication channel to the callback is closed
                s_logger.DebugFormat("inactive\\invalid event listener. marking as invalid");
                CallbackDetails details = null;
                // Unsubscribe on another thread may already have removed the listener, so a
                // missing entry is simply ignored.
                if (m_callbackList.TryGetValue(callback, out details))
                {
                    var newOne = details;
                    newOne.IsActive = false;
                    m_callbackList.TryUpdate(callback, newOne, details);
                }
            }
            catch (ObjectDisposedException)
            {
                //this exception is thrown if the communication channel to the callback is closed
                s_logger.DebugFormat("disposed event listener. marking as invalid");
                CallbackDetails details = null;
                if (m_callbackList.TryGetValue(callback, out details))
                {
                    var newOne = details;
                    newOne.IsActive = false;
                    m_callbackList.TryUpdate(callback, newOne, details);
                }
            }
            catch (Exception ex)
            {
                // A listener that throws for any other reason keeps IsActive true and will be
                // called again on the next login or logout event.
                s_logger.ErrorFormat("{0}(): there was a problem try to notify a client encountered  - {1}", MethodInfo.GetCurrentMethod().Name, ex.Message);
                s_logger.ErrorFormat("{0}", ExceptionHelper.PrintAllExceptions(ex));
            }
        }

        /// <summary>
        /// Deletes every entry whose details are marked inactive; only CallEventOnListener sets
        /// that mark.
        /// </summary>
        private void RemoveInactiveListeners()
        {
            // The query is lazy, so it is evaluated against the live dictionary twice: once for
            // the count and again for the removal loop.
            var q = m_callbackList.Select(i => i).Where(entry => !entry.Value.IsActive);
            if (q.Skip(0).Count() > 0)
            {
                s_logger.DebugFormat($"Removing inactive listeners from list");
                // ConcurrentDictionary allows enumeration while entries are removed, so removing
                // inside this loop does not throw.
                foreach (var e in q)
                {
                    CallbackDetails callback;
                    m_callbackList.TryRemove(e.Key, out callback);
                }
            }
        }

        /// <summary>
        /// Performs a case-insensitive substring test on the endpoint URI. The named-pipe address
        /// in NET_NAMEDPIPE_ADDR gives true and an http endpoint gives false. With no
        /// OperationContext, the lifted comparison null &gt;= 0 is false, so the result is also
        /// false.
        /// </summary>
        private bool IsOverLocalSessionChannel()
        {
            return (OperationContext.Current?.EndpointDispatcher.EndpointAddress.Uri.ToString().IndexOf("net.pipe://localhost", StringComparison.OrdinalIgnoreCase) >= 0) ? true : false;
        }

        /// <summary>
        /// Runs at the start of every MakeAPIServiceCall and in PublishFileAsync, so it executes
        /// once per wrapped call, including nested ones such as IsUserSessionActive. It needs a
        /// live OperationContext, and it throws a fault that stops the operation when a run-mode
        /// identity check fails.
        /// </summary>
        private void CallInitialization()
        {
            s_logger.DebugFormat($"Client Machine: {OperationContext.Current.Channel.RemoteAddress.Uri.Host}");

            if (DesktopApiRunMode.IsNormalSessionOverHttpEnabled())
            {
                // Rejects a client only when its identity header fails validation and it did not
                // arrive on the named pipe; local pipe clients pass even without the header. The
                // header is read with logging off, so its value is not written to the debug log.
                if (DesktopApiRunMode.IsNormalSessionOverHttpIdentityValid(GetHeaderValue("ClientNormalSessionOverHttpIdentity", false)) == false
                  && IsOverLocalSessionChannel() == false)
                {
                    s_logger.WarnFormat($"Invalid client detected for NormalSessionOverHttp mode. Possible attack coming from host: {OperationContext.Current.Channel.RemoteAddress.Uri.Host}!");
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.NORMALSESSIONOVERHTTP_INVALID_CLIENT, "Invalid client detected for NormalSessionOverHttp mode."));
                }
            }

            // Checks this mode independently of the previous one, so when both modes are enabled a
            // non-pipe client must satisfy both identity checks.
            if (DesktopApiRunMode.IsXUserSessionModeEnabled())
            {
                if (DesktopApiRunMode.IsXUserSessionIdentityValid(GetHeaderValue("ClientXUserSessionIdentity", false)) == false
                  && IsOverLocalSessionChannel() == false)
                {
                    s_logger.WarnFormat($"Invalid client detected for XUserSession mode. Possible attack coming from host: {OperationContext.Current.Channel.RemoteAddress.Uri.Host}!");
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.XUSERSESSION_INVALID_CLIENT, "Invalid client detected for XUserSession mode."));
                }
            }

            s_logger.DebugFormat($"Client connecting over {(IsOverLocalSessionChannel() ? "namedpipe" : "http")} binding");

            // These reads only log the client's identification and its API and calling assembly
            // paths and versions; the returned values are discarded.
            GetHeaderValue("ClientIdentification");
            GetHeaderValue("ClientApiAssemblyPath");
            GetHeaderValue("ClientApiAssemblyVersion");
            GetHeaderValue("ClientCallingAssemblyPath");
            GetHeaderValue("ClientCallingAssemblyVersion");
        }

        /// <summary>
        /// Looks up a string header by name with an empty namespace in the current request message.
        /// A missing header, an empty value, or any failure reading the context (for example no
        /// current request) gives null; the failure is logged rather than thrown.
        /// </summary>
        private string GetHeaderValue(string headername, bool log = true)
        {
            string val = null;
            try
            {
                OperationContext context = OperationContext.Current;
                System.ServiceModel.Channels.RequestContext requestContext = context.RequestContext;
                System.ServiceModel.Channels.MessageHeaders headers = requestContext.RequestMessage.Headers;
                int index = headers.FindHeader(headername, string.Empty);
                if (index != -1)
                    val = headers.GetHeader<string>(index);
                else
                    val = null;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat("{0}(): Error encountered  - {1}", MethodInfo.GetCurrentMethod().Name, ex.Message);
                s_logger.DebugFormat("{0}(): Error encountered  - {1}", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.PrintAllExceptions(ex));
            }

            // Normalises empty strings to null so callers need only one check.
            var ret = !string.IsNullOrEmpty(val) ? val : null;
            if (log) s_logger.DebugFormat($"{MethodInfo.GetCurrentMethod().Name}: {headername}={ret}");

            return ret;
        }

        private bool IsAdminAndWin7OrLess()
        {
            Version min = new Version("6.1");
            Version current = new Version(Environment.OSVersion.Version.Major, Environment.OSVersion.Version.Minor);

            s_logger.DebugFormat($"{nameof(Bentley.Select.Shareable.Utils.IsUserAdministrator)}={Bentley.Select.Shareable.Utils.IsUserAdministrator()}");
            s_logger.DebugFormat($"IsWindows7OrLess={current <= min}");

            return (Bentley.Select.Shareable.Utils.IsUserAdministrator()
              && current <= min);
        }

        /// <summary>
        /// Serves as the worker thread's body: it builds and opens the named-pipe host, blocks in a
        /// polling loop until RequestStop, and then closes the host. The using block disposes the
        /// host after Close whether or not closing succeeded.
        /// </summary>
        protected void DoWork()
        {
            string pipeAddress = NET_NAMEDPIPE_ADDR;
            s_logger.DebugFormat($"named pipe address: {pipeAddress}");
            // Passes the host the type, not this instance, so WCF creates its own APIServiceV1
            // objects to serve requests; those objects share state only through the static fields.
            using (ServiceHost serviceHost = new ServiceHost(this.GetType()))
            {
                // Turns off transport security for the pipe; the connection limit and both
                // timeouts are read from the configuration properties once, here.
                NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
                binding.MaxConnections = MaxConnections;
                s_logger.DebugFormat($"APIService.MaximumConnections={binding.MaxConnections}");
                binding.SendTimeout = SendTimeout;
                s_logger.DebugFormat($"APIService.SendTimeout={binding.SendTimeout.TotalMinutes}");
                binding.ReceiveTimeout = ReceiveTimeout;
                s_logger.DebugFormat($"APIService.ReceiveTimeout={binding.ReceiveTimeout.TotalMinutes}");
                serviceHost.AddServiceEndpoint(typeof(IAPIService), binding, pipeAddress);
                try
                {
                    // When the process runs as administrator, opens the host inside a
                    // PrivilegeModifier that turns CreateGlobalPrivilege off for the current
                    // process; the change is scoped to the using block around Open.
                    if (Utils.IsUserAdministrator())
                    {
                        s_logger.DebugFormat($"{nameof(Utils.IsUserAdministrator)} = true. Disabling SeCreateGlobalPrivilege before opening pipe...");
                        using (var privDisabler = new PrivilegeModifier(Process.GetCurrentProcess(), Bentley.Select.Shareable.ProcessPrivileges.Privilege.CreateGlobalPrivilege, false))
                        {
                            serviceHost.Open();
                        }
                    }
                    else
                    {
                        serviceHost.Open();
                    }
                    s_logger.DebugFormat("API service ready.");
                }
                catch (Exception ex)
                {
                    // Logs an open failure and reports it through APIServiceStartErrorOccurred,
                    // but the method does not return: it continues into the wait loop and runs
                    // until RequestStop, just as after a successful start.
                    s_logger.ErrorFormat("Exception opening service host for APIService - {0}", ExceptionHelper.PrintAllExceptions(ex));

                    if (APIServiceStartErrorOccurred != null)
                        APIServiceStartErrorOccurred(this, new APIServiceErrorEventArgs(ex));
                }

                // Checks the stop flag every 250 ms, so stopping takes effect within about a
                // quarter second, plus the time Close needs.
                while (!m_shouldStop)
                {
                    Thread.Sleep(250);
                }

                s_logger.DebugFormat("Stopping the API service.");
                try
                {
                    // Only logs Close failures; the enclosing using still disposes the host.
                    serviceHost.Close();
                }
                catch (Exception ex)
                {
                    s_logger.ErrorFormat("Error encountered trying to close the APIService - {0}", ex.Message);
                    s_logger.DebugFormat("Error encountered trying to close the APIService - {0}", ExceptionHelper.PrintAllExceptions(ex));
                }

                s_logger.DebugFormat("Service stopped.");
            }
        }

        /// <summary>
        /// Starts DoWork on a new thread and returns once that thread reports IsAlive. The host may
        /// still be opening when Run returns, and open failures surface only through
        /// APIServiceStartErrorOccurred.
        /// </summary>
        public void Run()
        {
            m_workerThread = new Thread(new ThreadStart(DoWork));
            m_workerThread.Start();

            s_logger.DebugFormat("Starting worker thread...");
            while (!m_workerThread.IsAlive)
                ;
        }

        /// <summary>
        /// Request the service to stop work.
        /// </summary>
        public void RequestStop()
        {
            // Only sets the flag: DoWork notices it on its next poll and closes the host on the
            // worker thread, so the caller does not wait for shutdown.
            m_shouldStop = true;
        }

        public NORLANIAVersion GetClientVersion()
        {
            // Passes no verification routine, so the version is available without a signed-in
            // user. The application version is parsed and rebuilt from its release, major, minor
            // and build parts.
            return this.MakeAPIServiceCall<NORLANIAVersion>(null, () =>
              {
                  var ver = new NORLANIAVersion(Manager.GetApplicationVersion());
                  return new NORLANIAVersion(ver.ReleaseVersion, ver.MajorVersion, ver.MinorVersion, ver.BuildVersion);
              }, true);
        }

        public string GetBuddiUrl(string buddiName, int buddiRegion)
        {
            // The verification returns false for a null or empty name, which makes the call return
            // null without contacting the URL cache.
            return MakeAPIServiceCall(() => { return !string.IsNullOrEmpty(buddiName); }, () =>
            {
                // A negative region selects UrlCache.GetBUDDIRegionCode(): -1 takes that code,
                // while 0 or any positive value is passed through unchanged.
                return UrlCache.GetURLFromBUDDI(buddiName, buddiRegion < 0 ? UrlCache.GetBUDDIRegionCode() : buddiRegion);
            }, true);
        }

        /// <summary>
        /// Returns the given url unchanged; no lookup is made.
        /// </summary>
        public string GetA2PUrl(string url)
        {
            return url;
        }

        /// <summary>
        /// Ignores relyingParty and returns url as given.
        /// </summary>
        public string GetA2PUrl2(string relyingParty, string url)
        {
            return url;
        }

        public bool IsUserSessionActive()
        {
            // Counts a session as active only when login succeeded and the EULA was accepted.
            // Errors give false instead of a fault; this matters because the one-argument
            // MakeAPIServiceCall overload uses this method as its gate.
            return this.MakeAPIServiceCall<bool>(null, () =>
            {
                return (Manager.GetManager().UserLoginSucceeded
              && Manager.GetManager().UserAcceptedEULA);
            }, false);
        }

        public UserInfo GetUserInformation()
        {
            // Uses the session-gated overload, so it returns null without an active session. With
            // one, it copies the manager's user record into the model UserInfo, or returns null if
            // no record exists.
            return this.MakeAPIServiceCall<UserInfo>(() =>
            {
                var ui = Manager.GetManager().UserManager.UserInfo;
                if (ui != null)
                    return new UserInfo()
                    {
                        UserBPID = ui.UserBPID,
                        UserFullName = ui.UserFullName,
                        UserEmail = ui.UserEmail,
                        UserName = ui.UserName,
                        UserCountry = ui.UserCountry,
                        UserLanguage = ui.UserLanguage,
                        UserUltimateSite = ui.UserUltimateSite,
                        UserId = ui.UserId,
                        IsMarketingProspect = ui.IsMarketingProspect,
                        IsBentleyEmployee = ui.IsBentleyEmployee,
                        HasSelect = ui.HasSelect,
                        Organization = ui.Organization
                    };
                else
                    return null;
            });
        }

        public string GetDefaultUsername()
        {
            // Works without a session; failures give null because exceptions are not rethrown.
            return this.MakeAPIServiceCall<string>(null, () =>
            {
                return Manager.GetManager().UserManager.DefaultUsername;
            }, false);
        }

        public string SaveProfileDocument(String documentPath)
        {
            // Each profile document operation fails at once with API_OBSOLETE, before any header
            // validation runs.
            throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.API_OBSOLETE, "Profile Document API has been removed"));
        }

        public string SaveProfileDocumentWithName(String documentPath, String documentName)
        {
            throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.API_OBSOLETE, "Profile Document API has been removed"));
        }

        public void GetProfileDocument(string documentId, string destinationPath)
        {
            throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.API_OBSOLETE, "Profile Document API has been removed"));
        }

        public ConnectUserFile FindProfileDocumentInfo(string documentName)
        {
            throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.API_OBSOLETE, "Profile Document API has been removed"));
        }

        public bool DeleteProfileDocument(string documentId)
        {
            throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.API_OBSOLETE, "Profile Document API has been removed"));
        }

        public bool HasCachedCredentials()
        {
            // Reports whether logon credentials are present without requiring a session; failures
            // are rethrown as faults.
            return this.MakeAPIServiceCall<bool>(null, () =>
            {
                return Manager.GetManager().LogonCredentialsPresent;
            }, true);
        }

        /// <summary>
        /// Determines if a user is logged into the Connect client.
        /// </summary>
        /// <remarks>This method will NOT cause the Connect client to login if it is not connected</remarks>
        /// <returns>If the user is signed in to the Connect client. False if the user is not signed in or there was an issue verifying the signin state.</returns>
        public bool IsUserLoggedIn()
        {
            // Has no session gate and no rethrow: any error while reading login state returns
            // false, so false does not prove the user is signed out.
            return this.MakeAPIServiceCall<bool>(null, () => { return Manager.GetManager().UserLoginSucceeded; }, false);
        }

        /// <summary>
        /// Determines whether the user has accepted the EULAs.  This will also return true if the user is not affiliated with an account.
        /// </summary>
        /// <returns>If the user has accepted the EULAs.</returns>
        public bool HasUserAcceptedEULA()
        {
            return this.MakeAPIServiceCall<bool>(null, () =>
            {
                // Exceptions are not rethrown here, but MakeAPIServiceCall always passes
                // ConnectClientFault faults through. A caller without a successful login therefore
                // receives USER_NOT_LOGGED_IN rather than false.
                if (!Manager.GetManager().UserLoginSucceeded)
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_LOGGED_IN, ""));

                return Manager.GetManager().UserAcceptedEULA;
            }, false);
        }

        public bool Logon(string username, string password)
        {
            // Accepts the call only when the manager uses SAML; otherwise it is rejected as
            // obsolete before any header check.
            if (!Manager.GetManager().UseSAML)
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.API_OBSOLETE, "Logon(username, password) has been removed"));
            }

            return this.MakeAPIServiceCall<bool>(null, () =>
            {
                // Rejects the call with USER_ALREADY_LOGGED_IN when an active session exists. A
                // login without EULA acceptance does not count as active, so logon proceeds in
                // that case.
                if (IsUserSessionActive())
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_ALREADY_LOGGED_IN, "A user is already logged into the client"));

                // Passes the password through DecryptSecure before use. Only a LOGON_ERROR.SUCCESS
                // result gives true, and only then is the sign-in feature recorded.
                bool ret = Manager.GetManager().Logon(username, password.DecryptSecure(), true) == (int)LOGON_ERROR.SUCCESS;
                if (ret)
                {
                    Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_SignIn_FromAPI);
                }

                return ret;
            });
        }

        public bool Logoff()
        {
            return this.MakeAPIServiceCall<bool>(null, () =>
            {
                // Requires an active session; otherwise the USER_NOT_LOGGED_IN thrown here passes
                // through MakeAPIServiceCall as a fault.
                if (!IsUserSessionActive())
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_LOGGED_IN, "A user is not logged into the client"));

                // Returns true only for LOGOFF_ERROR.SUCCESS, and only then records the sign-out
                // feature.
                bool ret = Manager.GetManager().Logoff() == (int)LOGOFF_ERROR.SUCCESS;
                if (ret)
                {
                    Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_SignOut_FromAPI);
                }

                return ret;
            });
        }

        public bool IsUserInRole(Guid roleGuid)
        {
            throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.API_OBSOLETE, "IsUserInRole has been removed"));
        }

        public string RegisterProject(string number, string name, string location, double latitude, double longitude, int industryId, int assetId)
        {
            // Checks affiliation first, which throws if nobody is signed in. The registration then
            // runs through the session-gated overload, which returns null if the session is not
            // active, for example before EULA acceptance.
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            return this.MakeAPIServiceCall<string>(() => { return Manager.GetManager().UserManager.RegisterProject(number, name, location, latitude, longitude, industryId, assetId); });
        }

        public ProjectInfo GetProject(string projectId)
        {
            // Runs behind the session gate: it returns null when no active session exists, and
            // also null when the user manager finds no project.
            return this.MakeAPIServiceCall<ProjectInfo>(() => { return ConvertToProjectInfo(Manager.GetManager().UserManager.GetProject(projectId)); });
        }

        public void AddProjectToFavorite(string projectId)
        {
            // Uses the Action overload: when the session is not active the call does nothing and
            // raises no fault. The MRU and remove-favourite calls below behave the same way.
            MakeAPIServiceCall(() => { Manager.GetManager().UserManager.AddProjectToFavorite(projectId); });
        }

        public void RemoveProjectFromFavorite(string projectId)
        {
            MakeAPIServiceCall(() => { Manager.GetManager().UserManager.RemoveProjectFromFavorite(projectId); });
        }

        public void AddProjectToMRU(string projectId, string projectName)
        {
            MakeAPIServiceCall(() => { Manager.GetManager().UserManager.AddProjectToMRU(projectId, projectName); });
        }

        public string GetProjectHomepage(string projectId)
        {
            return this.MakeAPIServiceCall<string>(() => { return Manager.GetManager().UserManager.GetProjectHomepage(projectId); });
        }

        public List<ProjectInfo> FindProject(string name)
        {
            return this.MakeAPIServiceCall<List<ProjectInfo>>(() =>
            {
                // An empty search result comes back as an empty list; a null result stays null.
                return GetProjectInfoList(Manager.GetManager().UserManager.FindProject(name));
            });
        }

        public List<Model.ProjectProperty> GetProjectDisplayProperties(string projectId)
        {
            // Maps each project property's Display, Key, Name and Value into the model type, and
            // returns null when the user manager returns null.
            var pps = Manager.GetManager().UserManager.GetProjectDisplayProperties(projectId);
            if (pps != null)
            {
                List<Model.ProjectProperty> ret = new List<Model.ProjectProperty>();
                foreach (var item in pps)
                {
                    ret.Add(new Model.ProjectProperty()
                  {
                      Display = item.Display,
                      Key = item.Key,
                      Name = item.Name,
                      Value = item.Value
                  });
                }
                return ret;
            }

            return null;
        }

        public bool ProjectExists(string name)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.ProjectExists(name);
            });
        }

        public Dictionary<string, string> GetProjectProperties(string projectId)
        {
            return this.MakeAPIServiceCall<Dictionary<string, string>>(() => { return Manager.GetManager().UserManager.GetProjectProperties(projectId); });
        }

        public List<ProjectInfo> GetProjects()
        {
            return this.MakeAPIServiceCall<List<ProjectInfo>>(() =>
            {
                return GetProjectInfoList(Manager.GetManager().UserManager.GetProjects(false));
            });
        }

        public string GetUserSecurityToken()
        {
            throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.API_OBSOLETE, "GetUserSecurityToken functionality has been removed"));
        }

        public string GetDelegateSecurityToken(string relyingParty)
        {
            // Runs behind the session gate: it obtains a token for the given relying party from
            // the user manager and serialises it to an XML string.
            return this.MakeAPIServiceCall<string>(() => { return RESTAuthHelper.GetTokenXmlString(Manager.GetManager().UserManager.GetAlternateRelyingPartyToken(relyingParty)); });
        }

        public void PublishFileAsync(string fileName, string fullPath, string fileDescription, Guid projectGuid, bool overwrite)
        {
            // Runs the affiliation check, header validation and session check in that order. An
            // unaffiliated user therefore gets USER_NOT_AFFILIATED even if the EULA is pending,
            // and a signed-in user without an active session gets USER_NOT_LOGGED_IN.
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            CallInitialization();

            if (!IsUserSessionActive())
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_LOGGED_IN, "A user is not logged in. this call requires an authenticated user session. Please login to the client."));

            try
            {
                Manager.GetManager().UserManager.PublishFileAsync(fileName, fullPath, fileDescription, projectGuid, overwrite);
            }
            catch (WSGException wsgex)
            {
                // Keeps the numeric code of a WSGException in the fault here, unlike
                // MakeAPIServiceCall, which maps such errors to SERVICE_UNAVAILABLE or
                // UNHANDLED_EXCEPTION.
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(wsgex.Code, wsgex.Message));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates the provider on first use under the static lock and reuses it for later calls on
        /// the same instance.
        /// </summary>
        private ProjectRecommendationProvider ProjectRecommendationProvider
        {
            get
            {
                lock (m_projectRecProviderLock)
                {
                    if (m_projRecProvider == null)
                        m_projRecProvider = new ProjectRecommendationProvider();
                    return m_projRecProvider;
                }
            }
        }

        ProjectRecommendationProvider m_projRecProvider = null;

        public string GetIndustryName(int industryID, string culture)
        {
            string name = string.Empty;
            // An empty culture falls back to the current thread's UI culture name, such as en-US.
            if (string.IsNullOrEmpty(culture))
                culture = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            // Not wrapped in MakeAPIServiceCall, so no header validation or session is needed; any
            // exception is logged and an empty string is returned.
            try
            {
                name = ProjectRecommendationProvider.GetIndustryName(industryID, culture);
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat(string.Format("{0}() encountered an exception -{1}", MethodInfo.GetCurrentMethod().Name, ex.PrintAllExceptions()));
            }
            return name;
        }

        public string GetAssetName(int industryID, int assetID, string culture)
        {
            string name = string.Empty;
            // Uses the same culture fallback and error handling as GetIndustryName; the name is
            // looked up for the industry and asset pair.
            if (string.IsNullOrEmpty(culture))
                culture = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();
            try
            {
                name = ProjectRecommendationProvider.GetAssetName(industryID, assetID, culture);
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat(string.Format("{0}() encountered an exception -{1}", MethodInfo.GetCurrentMethod().Name, ex.PrintAllExceptions()));
            }
            return name;
        }

        public ProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt)
        {
            // Shows a project chooser and returns the chosen project, or null. The USE_PCD_V1
            // setting selects the recommendation provider's chooser; otherwise the manager's
            // dialog is shown through MakeAPIServiceCall after the delegate's own active-session
            // check.
            ProjectInfo selectedProject = null;

            if (string.IsNullOrEmpty(culture))
                culture = System.Threading.Thread.CurrentThread.CurrentUICulture.ToString();

            try
            {
                if (ApplicationSettings.GetBoolSetting("USE_PCD_V1"))
                {
                    // Runs this path without header validation or a session check.
                    selectedProject = ConvertToProjectInfo(ProjectRecommendationProvider.RunProjectChooser(productID, projectID, parentWindow, culture, windowTitle, prompt));
                }
                else
                {
                    selectedProject = this.MakeAPIServiceCall<ProjectInfo>(null, () =>
                    {

                        // This fault does not reach the caller: the surrounding catch logs it and
                        // the method returns null.
                        if (!IsUserSessionActive())
                            throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_LOGGED_IN, "A user is not logged into the client"));

                        var proj = Manager.GetManager().ShowProjectChooserDialog(parentWindow, productID, projectID, culture, windowTitle, prompt);
                        if (proj != null)
                            return ConvertToProjectInfo(proj);
                        else
                            return null;
                    }, true);
                }

                // Treats a result without a usable Id, whether null, empty or the zero GUID text,
                // as no selection and returns null.
                if (selectedProject == null || string.IsNullOrEmpty(selectedProject.Id) || selectedProject.Id.Equals("00000000-0000-0000-0000-000000000000"))
                    return null;
            }
            catch (Exception ex)
            {
                // Logs and swallows every exception here, including faults; selectedProject then
                // holds whatever was assigned before the failure, which is null when the chooser
                // call itself threw.
                s_logger.ErrorFormat(string.Format("{0}() encountered an exception -{1}", MethodInfo.GetCurrentMethod().Name, ex.PrintAllExceptions()));
            }

            return selectedProject;
        }

        public List<FolderInfo> GetFolders(Guid instanceId)
        {
            // Allows affiliated users only. The listing then runs through the session-gated
            // overload, and both an empty listing and an inactive session give null.
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            return this.MakeAPIServiceCall<List<FolderInfo>>(() =>
            {
                return GetFolderInfo(Manager.GetManager().UserManager.GetFolders(instanceId.ToString()));
            });
        }

        public List<FileInfo> GetFiles(System.Guid instanceId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            return this.MakeAPIServiceCall<List<FileInfo>>(() =>
            {
                // Zero files come back as null through GetFileInfo, not as an empty list.
                return GetFileInfo(Manager.GetManager().UserManager.GetFiles(instanceId.ToString()));
            });
        }

        public List<FileInfo> GetMRUFiles()
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            return this.MakeAPIServiceCall<List<FileInfo>>(() =>
            {
                // Returns null when the user manager reports no recent files or returns null.
                return GetFileInfo(Manager.GetManager().UserManager.GetMRUFiles());
            });
        }

        public bool CreateShareRootFolder(Guid projectGuid)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            return this.MakeAPIServiceCall<bool>(() =>
            {
                // Returns false when the session is inactive, because the gate yields
                // default(bool).
                return Manager.GetManager().UserManager.CreateShareRootFolder(projectGuid.ToString());
            });
        }

        public bool DoesShareRootFolderExist(System.Guid projectGuid)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.DoesShareRootFolderExist(projectGuid.ToString());
            });
        }

        public System.Guid CreateShareFolder(string name, Guid parentId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            return this.MakeAPIServiceCall<System.Guid>(() =>
            {
                System.Guid instanceId = System.Guid.Empty;
                var result = Manager.GetManager().UserManager.CreateShareFolder(name, parentId.ToString());
                // The user manager returns the new folder id as a string. If it does not parse,
                // Guid.Empty is returned, which is also what an inactive session yields, so
                // callers cannot tell those two cases apart.
                System.Guid.TryParse(result, out instanceId);
                return instanceId;
            });
        }

        public System.Guid CreateShareFile(string fileName, string filePath, Guid parentId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            return this.MakeAPIServiceCall<System.Guid>(() =>
            {
                System.Guid instanceId = System.Guid.Empty;
                var result = Manager.GetManager().UserManager.CreateShareFile(fileName, filePath, parentId.ToString());
                // Parses the same way as CreateShareFolder: an unparseable id or an inactive
                // session gives Guid.Empty.
                System.Guid.TryParse(result, out instanceId);
                return instanceId;
            });
        }

        public bool UpdateShareFolder(Guid instanceId, string folderName, string folderDesc)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            // Update and delete calls return false both when the user manager reports failure and
            // when the session is inactive.
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.UpdateShareFolder(instanceId.ToString(), folderName, folderDesc);
            });
        }

        public bool UpdateShareFile(Guid instanceId, string fileName, string fileDesc)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.UpdateShareFile(instanceId.ToString(), fileName, fileDesc);
            });
        }

        public bool DeleteShareFolder(Guid instanceId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.DeleteShareFolder(instanceId.ToString());
            });
        }

        public bool DeleteShareFile(System.Guid instanceId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.DeleteShareFile(instanceId.ToString());
            });
        }

        public void Subscribe()
        {
            // Registers the caller's duplex callback channel for login and logout notifications.
            // The verification always passes, so subscribing needs no signed-in user, but
            // CallInitialization still validates the headers.
            this.MakeAPIServiceCall<int>(() => { return true; }, () =>
            {
                IAPIServiceCallback callingClientChannel = OperationContext.Current.GetCallbackChannel<IAPIServiceCallback>();
                // Leaves a channel that is already present as it is, so repeated Subscribe calls
                // neither duplicate notifications nor reset IsActive.
                if (!m_callbackList.Select(i => i.Key).Contains(callingClientChannel))
                {
                    // Stores the client's ClientApiAssemblyVersion header, which may be null, and
                    // starts the listener as active.
                    m_callbackList.TryAdd(callingClientChannel, new CallbackDetails(GetHeaderValue("ClientApiAssemblyVersion"), true));
                    s_logger.DebugFormat($"{MethodInfo.GetCurrentMethod().Name}: listener subscribed to callbacks");
                }

                return 0;
            });
        }

        public void Unsubscribe()
        {
            this.MakeAPIServiceCall<int>(() => { return true; }, () =>
            {
                IAPIServiceCallback callingClientChannel = OperationContext.Current.GetCallbackChannel<IAPIServiceCallback>();
                // Removes only the calling client's own channel and ignores unknown channels, so
                // repeating Unsubscribe has no further effect.
                if (m_callbackList.Select(i => i.Key).Contains(callingClientChannel))
                {
                    CallbackDetails callback;
                    m_callbackList.TryRemove(callingClientChannel, out callback);
                    s_logger.DebugFormat($"{MethodInfo.GetCurrentMethod().Name}: listener unsubscribed to callbacks");
                }
                return 0;
            });
        }

        /// <summary>
        /// Brings up the Connect Client login window.  This is supported as when a job is spawns the APIService, it has no user session context and maybe a user session needs to be created.
        /// </summary>
        /// <param name="parentWindowHandle"> The handle to the parent window</param>
        /// <returns>Returns true if the user is able to login and false if the user is unable to login.</returns>
        public bool ShowLoginWindow(IntPtr parentWindowHandle)
        {
            return this.MakeAPIServiceCall<bool>(null, () =>
            {
                // Fails with USER_ALREADY_LOGGED_IN when a session is active; the window is shown
                // only when no active session exists.
                if (IsUserSessionActive())
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_ALREADY_LOGGED_IN, "A user is already logged into the client"));

                return Manager.GetManager().ShowLoginWindow(parentWindowHandle, false, TimeSpan.MaxValue);
            }, true);
        }

        public bool CheckUpdates(string upgradeCode, bool forceLaunchUpateClient, uint attributes)
        {
            return this.MakeAPIServiceCall<bool>(null, () =>
            {
                // Requires an active session for update checks; the fault raised otherwise reaches
                // the caller, because faults are always rethrown.
                if (!IsUserSessionActive())
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_LOGGED_IN, "A user is not logged into the client"));

                return Manager.GetManager().CheckUpdates(upgradeCode, forceLaunchUpateClient, attributes);
            }, true);
        }

        /// <summary>
        /// Runs the shared precondition check for the roaming settings operations. It throws
        /// USER_NOT_LOGGED_IN when the sync layer has no current user id, and
        /// PREFSYNC_PLUGIN_NOT_FOUND when no plugin matches the product id and version. When
        /// requested, it throws PREFSYNC_APP_NOT_REGISTERED when no app entry exists. On success it
        /// sets plugin, and sets app only when checkForAppRegistrered is true.
        /// </summary>
        private void CheckForValidity(ref SyncAPI syncAPI, int productId, string productVersion, Guid? projectId, ref PrefAppDBEntity app, ref IRoamingProfilePlugin plugin, string methodName, bool checkForAppRegistrered, bool createfirst = false)
        {
            //Verify User is Logged In and is Affiliated
            if (syncAPI.GetCurrentUserID() == null)
            {
                s_logger.ErrorFormat($"User Not Logged in!! -- {methodName}");
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_LOGGED_IN, "User Not Logged in!!"));
            }

            //Verify Plugin is registered
            plugin = syncAPI.GetPlugin(productId.ToString(), productVersion);
            if (plugin == null)
            {
                s_logger.ErrorFormat($"Plugin not available! -- {methodName}");
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.PREFSYNC_PLUGIN_NOT_FOUND, "Plugin not available!"));
            }
            // With createfirst, creates the app entry before the registration check, so a first
            // upload for a project passes the check instead of failing with
            // PREFSYNC_APP_NOT_REGISTERED.
            if (createfirst) syncAPI.CreatePrefApp(productId.ToString(), productVersion, projectId.ToString());
            //Verify App is registered
            if (checkForAppRegistrered)
            {
                // A null projectId looks up the per-user entry SyncAPI.PROJECTID_USER; every
                // caller in this class passes a project GUID.
                app = syncAPI.GetPrefApp(productId.ToString(), productVersion, projectId.HasValue ? projectId.ToString() : SyncAPI.PROJECTID_USER);
                if (app == null)
                {
                    s_logger.ErrorFormat($"App has not been registered -- {methodName}");
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.PREFSYNC_APP_NOT_REGISTERED, "App has not been registered!"));
                }
            }
        }

        public void EnableRoamingProjectSettingsSync(int productId, string productVersion, Guid projectId, string configPath)
        {
            // Registers the product and project for settings sync, records the local configuration
            // folder, queues a first pull and marks the status out of sync. Unlike the other
            // roaming operations it does not check affiliation itself; that check happens inside
            // GetLatestRoamingProjectCacheFromServer.
            s_logger.DebugFormat($"EnableRoamingProjectSettingsSync ({productId}, {productVersion}, {projectId})");
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_ManagedSettings_EnableSync);

            SyncAPI syncAPI = new SyncAPI();
            PrefAppDBEntity app = new PrefAppDBEntity();
            IRoamingProfilePlugin plugin = null;
            // Turns the app registration check off because the app entry is created only
            // afterwards, in the try block.
            CheckForValidity(ref syncAPI, productId, productVersion, projectId, ref app, ref plugin, nameof(EnableRoamingProjectSettingsSync), false, false);

            try
            {
                // Order matters: the app entry must exist before
                // GetLatestRoamingProjectCacheFromServer runs, because its own validity check
                // requires a registered app.
                syncAPI.CreatePrefApp(productId.ToString(), productVersion, projectId.ToString());
                syncAPI.UpdateLocalFolderPath(configPath, productId.ToString(), productVersion, projectId.ToString());
                GetLatestRoamingProjectCacheFromServer(productId, productVersion, projectId);
                syncAPI.SetStatus(productId.ToString(), productVersion, projectId.ToString(), ProductStatus.OUTOFSYNC);
            }
            catch (Exception ex)
            {
                // Rethrows any failure as UNHANDLED_EXCEPTION with the original message appended,
                // including a fault from the nested pull such as USER_NOT_AFFILIATED.
                s_logger.ErrorFormat($"Error encountered in  {nameof(EnableRoamingProjectSettingsSync)}- {ex.Message}");
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.UNHANDLED_EXCEPTION, $"Error encountered in  {nameof(EnableRoamingProjectSettingsSync)}- " + ex.Message));
            }  
        }

        public void DisableRoamingProjectSettingsSync(int productId, string productVersion, Guid projectId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            s_logger.DebugFormat($"DisableRoamingProjectSettingsSync ({productId}, {productVersion}, {projectId})");

            SyncAPI syncAPI = new SyncAPI();
            PrefAppDBEntity app = new PrefAppDBEntity();
            IRoamingProfilePlugin plugin = null;
            // Requires a registered app, so disabling an unknown product and project fails with
            // PREFSYNC_APP_NOT_REGISTERED rather than creating an entry.
            CheckForValidity(ref syncAPI, productId, productVersion, projectId, ref app, ref plugin, nameof(DisableRoamingProjectSettingsSync), true, false);

            syncAPI.SetStatus(productId.ToString(), productVersion, projectId.ToString(), ProductStatus.DISABLED);
        }

        public void GetLatestRoamingProjectCacheFromServer(int productId, string productVersion, Guid projectId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            // Queues a pull job for the registered app and returns without waiting for it;
            // progress is read later through GetRoamingProjectSyncStatus.
            s_logger.DebugFormat($"GetLatestRoamingProjectCacheFromServer ({productId}, {productVersion}, {projectId})");
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_ManagedSettings_GetLatest);

            SyncAPI syncAPI = new SyncAPI();
            PrefAppDBEntity app = new PrefAppDBEntity();
            IRoamingProfilePlugin plugin = null;
            CheckForValidity(ref syncAPI, productId, productVersion, projectId, ref app, ref plugin, nameof(GetLatestRoamingProjectCacheFromServer), true, false);

            try
            {
                // Takes the job's user, product, version and project ids from the app entry that
                // CheckForValidity returned, not from the arguments.
                var jobMsg = new JobQueueMessage(app.UserId, app.ProductId, app.ProductVersion, app.ProjectId, SyncJobAction.PULL, plugin);
                SyncManager.GetSyncManager().JobEnqueue(jobMsg);
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat($"Error encountered in {nameof(GetLatestRoamingProjectCacheFromServer)}- {ex.Message}");
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.UNHANDLED_EXCEPTION, $"Error encountered in {nameof(GetLatestRoamingProjectCacheFromServer)}- " + ex.Message));
            }    
        }

        public void CopyRoamingProjectSettings(int productId, string productVersion, Guid projectId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            s_logger.DebugFormat($"CopyRoamingProjectSettings ({productId}, {productVersion}, {projectId})");
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_ManagedSettings_Copy);

            SyncAPI syncAPI = new SyncAPI();
            PrefAppDBEntity app = new PrefAppDBEntity();
            IRoamingProfilePlugin plugin = null;
            CheckForValidity(ref syncAPI, productId, productVersion, projectId, ref app, ref plugin, nameof(CopyRoamingProjectSettings), true, false);

            // Asks the plugin to refresh preferences from the local cache for the project; nothing
            // is fetched from the server here.
            plugin.RefreshPrefsFromCache(projectId.ToString());
        }

        public void CopyRoamingProjectSettingsBlob(int productId, string productVersion, Guid projectId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            s_logger.DebugFormat($"CopyRoamingProjectSettingsBlob ({productId}, {productVersion}, {projectId})");
            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_ManagedSettings_Copy);

            SyncAPI syncAPI = new SyncAPI();
            PrefAppDBEntity app = new PrefAppDBEntity();
            IRoamingProfilePlugin plugin = null;
            // Logs validation under the CopyRoamingProjectSettings name, and createfirst keeps its
            // default of false, so the app must already be registered.
            CheckForValidity(ref syncAPI, productId, productVersion, projectId, ref app, ref plugin, "CopyRoamingProjectSettings", true);

            plugin.RefreshPrefBlobsFromCache(projectId.ToString());
        }

        public int GetRoamingProjectSyncStatus(int productId, string productVersion, Guid projectId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            // Reports progress as a SyncJobStatus code instead of throwing: no current user gives
            // JOB_AUTH_FAILED, and a missing plugin or app entry gives JOB_PREREQ_NOT_AVAILABLE.
            SyncAPI syncAPI = new SyncAPI();
            if (syncAPI.GetCurrentUserID() == null)
                return (int)SyncJobStatus.JOB_AUTH_FAILED;

            if (syncAPI.GetPlugin(productId.ToString(), productVersion) == null || syncAPI.GetPrefApp(productId.ToString(), productVersion, projectId.ToString()) == null)
                return (int)SyncJobStatus.JOB_PREREQ_NOT_AVAILABLE;

            ProductStatus ps = syncAPI.GetStatus(productId.ToString(), productVersion, projectId.ToString());
            // Translates the stored status into a job status. For example, OUTOFSYNC, as set by
            // EnableRoamingProjectSettingsSync and by uploads, gives
            // JOB_WAITING_FOR_USER_SCHEDULE, and any status not listed gives JOB_INPROGRESS.
            switch (ps)
            {
                case ProductStatus.DISABLED:
                    return (int)SyncJobStatus.JOB_SYNC_DISABLED;
                case ProductStatus.REFRESHNEEDED:
                    return (int)SyncJobStatus.JOB_WAITING_FOR_USER_PERMISSION;
                case ProductStatus.OUTOFSYNC:
                    return (int)SyncJobStatus.JOB_WAITING_FOR_USER_SCHEDULE;
                case ProductStatus.SYNCERROR:
                    return (int)SyncJobStatus.JOB_ERROR_FILE_NOT_FOUND;
                case ProductStatus.NONEAVAILABLE:
                    return (int)SyncJobStatus.JOB_NONE_AVAILABLE;
                default:
                    return (int)SyncJobStatus.JOB_INPROGRESS;
            }
        }

        public bool AreRoamingProjectSettingsAvailable(int productId, string productVersion, Guid projectId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            // Checks only for a plugin before asking the server; no current user id or app
            // registration is checked, so availability can be queried before sync is enabled.
            s_logger.DebugFormat($"AreRoamingProjectSettingsAvailable ({productId}, {productVersion}, {projectId})");
            SyncAPI syncAPI = new SyncAPI();

            //Verify Plugin is registered
            if (syncAPI.GetPlugin(productId.ToString(), productVersion) == null)
            {
                s_logger.ErrorFormat($"Plugin not available! -- AreRoamingProjectSettingsAvailable");
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.PREFSYNC_PLUGIN_NOT_FOUND, "Plugin not available!"));
            }

            try
            {
                // Counts any non-null result from the server as available; server errors are
                // rethrown as UNHANDLED_EXCEPTION faults.
                if (syncAPI.GetPrefFromServer(PrefSyncType.Project, productId.ToString(), productVersion, projectId.ToString(), false) != null)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat($"Error encountered in  AreRoamingProjectSettingsAvailable- {ex.Message}");
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.UNHANDLED_EXCEPTION, "Error encountered in  AreRoamingProjectSettingsAvailable- " + ex.Message));
            }
        }

        public void UploadRoamingProjectSettingsToServer(int productId, string productVersion, Guid projectId, string zipFilePath, string comments)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }

            s_logger.DebugFormat($"UploadRoamingProjectSettingsToServer ({productId}, {productVersion}, {projectId})");

            SyncAPI syncAPI = new SyncAPI();
            PrefAppDBEntity app = new PrefAppDBEntity();
            IRoamingProfilePlugin plugin = null;
            // With createfirst, creates the app entry if needed, so the first upload for a product
            // and project needs no prior enable call.
            CheckForValidity(ref syncAPI, productId, productVersion, projectId, ref app, ref plugin, nameof(UploadRoamingProjectSettingsToServer), true, true);

            // Validates the zip path and the comment text after the prerequisite checks, so a
            // missing plugin or login is reported before a bad argument.
            if (File.Exists(zipFilePath) == false)
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.UNHANDLED_EXCEPTION, "Error encountered in UploadRoamingProjectSettingsToServer- Zip File Path does not exist!"));

            if (string.IsNullOrEmpty(comments))
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.UNHANDLED_EXCEPTION, "Error encountered in UploadRoamingProjectSettingsToServer- Empty Comments!"));

            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_ManagedSettings_Upload);

            try
            {
                // The push job carries the zip path and is only queued, not run; the status is set
                // to OUTOFSYNC right after queuing.
                var jobMsg = new JobQueueMessage(app.UserId, app.ProductId, app.ProductVersion, app.ProjectId, SyncJobAction.PUSH, plugin, new List<string>() { zipFilePath });
                SyncManager.GetSyncManager().JobEnqueue(jobMsg);
                syncAPI.SetStatus(productId.ToString(), productVersion, projectId.ToString(), ProductStatus.OUTOFSYNC);
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat($"Error encountered in UploadRoamingProjectSettingsToServer- {ex.Message}");
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.UNHANDLED_EXCEPTION, "Error encountered in GetLatestRoamingProjectCacheFromServer- " + ex.Message));
            }  
        }

        private void MakeAPIServiceCall(Action action)
        {
            // Wraps a void action for the generic overloads by returning a placeholder 0, so it
            // inherits the session gate: with no active session the action is skipped without any
            // fault.
            s_logger.DebugFormat($"Making API Service Call: {new StackTrace().GetFrame(1).GetMethod().Name}()...");
            MakeAPIServiceCall<int>(() =>
            {
                action();
                return 0;
            });
        }

        private T MakeAPIServiceCall<T>(Func<T> callDelegate)
        {
            // Gates the call on IsUserSessionActive and rethrows exceptions as faults. With no
            // active session it returns default(T), such as null, false or Guid.Empty, without
            // running the delegate.
            s_logger.DebugFormat($"Making API Service Call: {new StackTrace().GetFrame(1).GetMethod().Name}()...");
            return MakeAPIServiceCall<T>(() => IsUserSessionActive(), callDelegate, true);
        }

        private T MakeAPIServiceCall<T>(Func<bool> verificationRoutine, Func<T> callDelegate, bool rethrowExceptions = true)
        {
            // Acts as the core wrapper for service operations. It validates the request through
            // CallInitialization and runs the optional verification, returning default(T) if that
            // fails. It then invokes the delegate and converts exceptions into ConnectClientFault
            // faults, or into default(T) when rethrowExceptions is false.
            s_logger.DebugFormat($"Making API Service Call: {new StackTrace().GetFrame(1).GetMethod().Name}()...");
            // Runs before verification and outside the try, so a rejected client gets a fault even
            // from calls that would otherwise return a default value.
            CallInitialization();

            if (verificationRoutine != null)
            {
                if (verificationRoutine() == false)
                    return default(T);
            }

            try
            {
                return callDelegate();
            }
            catch (WSGException wsgex)
            {
                s_logger.ErrorFormat($"{new StackTrace().GetFrame(1).GetMethod().Name} - WSG exception: {wsgex.ToString()}");
                if (!rethrowExceptions)
                    return default(T);

                // Maps server errors in the 500 range to SERVICE_UNAVAILABLE: code 503 becomes
                // SERVICE_UNAVAILABLE, while 404 or 600 becomes UNHANDLED_EXCEPTION.
                if (wsgex.Code >= 500 && wsgex.Code < 600)
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.SERVICE_UNAVAILABLE, wsgex.Message));

                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.UNHANDLED_EXCEPTION, wsgex.Message));
            }
            catch (FaultException<ConnectClientFault> cfex)
            {
                // Passes faults raised by the delegate or its checks through unchanged even when
                // rethrowExceptions is false, so callers such as HasUserAcceptedEULA still see
                // USER_NOT_LOGGED_IN.
                throw cfex;
            }
            catch (Exception ex)
            {
                s_logger.ErrorFormat($"{new StackTrace().GetFrame(1).GetMethod().Name} - Unhandeled exception:  {ex.ToString()}");
                if (!rethrowExceptions)
                    return default(T);

                // Keeps only the exception's message in the fault; the full exception text goes to
                // the error log above.
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.UNHANDLED_EXCEPTION, ex.Message));
            }
        }
    }
}
