/*
 * Hosts the desktop client's API as a WCF service that answers both the V1 and V2 contracts:
 * always over a named pipe, and over dual HTTP endpoints when the run mode enables them. Run
 * starts DoWork on a new thread, which builds the endpoints, opens the host, polls until
 * RequestStop sets the stop flag, and then closes the host. Many operations go through
 * MakeAPIServiceCall, which validates the caller's headers, checks that a user session is active
 * and turns exceptions into ConnectClientFault faults. Many others are handed straight to a
 * wrapped APIServiceV1 instance. Clients that call Subscribe are kept in a static callback table.
 * Events registered once per process are pushed to them, and listeners whose channel turns out
 * aborted or disposed are marked inactive and then removed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Xml.Linq;
using System.Xml;
using Bentley.Connect.Client.CloudLib;
using Bentley.Connect.Client.CloudLib.Model;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.PrefSyncAPI;
using Bentley.Connect.Client.Service.V1;
using Bentley.Connect.Client.Service.Server.V1;
using Bentley.Connect.Client.Service.V1.Model;
using Bentley.Connect.Client.Service.V2;
using Bentley.Connect.Client.Service.V2.Model;
using Bentley.Connect.Cloud.Interface;
using Bentley.Discovery.Buddi.Client;
using Bentley.Select.Shareable;
using Bentley.Select.Shareable.ProcessPrivileges;
using Common.Logging;
using Bentley.Cloud.ThickClient.Util;
using FileInfo = Bentley.Connect.Client.Service.V2.Model.FileInfo;
using FolderInfo = Bentley.Connect.Client.Service.V2.Model.FolderInfo;
using CustomProperty = Bentley.Connect.Client.Service.V2.Model.CustomProperty;
using ProjectInfo = Bentley.Connect.Client.Service.V1.Model.ProjectInfo;
using UserInfo = Bentley.Connect.Client.Service.V1.Model.UserInfo;
using ProjectProperty = Bentley.Connect.Client.Service.V1.Model.ProjectProperty;

namespace Bentley.Connect.Client.Service.Server.V2
{
    /// <summary>
    /// Implements the V1 and V2 service contracts and the V2 callback-forward contract, so one
    /// class answers calls arriving on either version's endpoints. DoWork builds its ServiceHost
    /// from GetType() rather than from an instance, so the host constructs APIServiceV2 objects
    /// itself, and each construction passes through the one-time event registration guard.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = true, ValidateMustUnderstand = true, IncludeExceptionDetailInFaults = true)]
    internal class APIServiceV2 : BaseDisposable, Bentley.Connect.Client.Service.V2.IAPIService, Bentley.Connect.Client.Service.V2.IAPIServiceCallbackV1Forward, Bentley.Connect.Client.Service.V1.IAPIService
    {
        #region " Private Const"

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(APIServiceV2));

        /// <summary>
        /// The pipe address is used for both contracts in SetupUserSessionBinding. Unlike the
        /// normal-session HTTP paths it carries no session id, so every process that builds it gets
        /// the same address.
        /// </summary>
        private static readonly string NET_NAMEDPIPE_ADDR = @"net.pipe://localhost/bentleyconnect/client/apiservice";
        /// <summary>
        /// This is the fallback for MaxConnections when the APIService.MaxConnections app setting
        /// is absent, empty or not a whole number.
        /// </summary>
        private static readonly int DEFAULT_MAXIMUM_CONNECTIONS = 200;
        /// <summary>
        /// This is the fallback for SendTimeout, in minutes; 60 minutes becomes a TimeSpan of one
        /// hour.
        /// </summary>
        private static readonly int DEFAULT_SENDTIMEOUT_IN_MINUTES = 60; // 1hr
        /// <summary>
        /// This is the fallback for ReceiveTimeout, in minutes; 1440 minutes is 24 hours, which
        /// bounds how long the pipe binding waits to receive.
        /// </summary>
        private static readonly int DEFAULT_RECEIVETIMEOUT_IN_MINUTES = 1440; // 24hrs

        #endregion

        #region " Nested Class "
        /// <summary>
        /// Carries the exception thrown by ServiceHost.Open to APIServiceStartErrorOccurred
        /// handlers. The exception is set once in the constructor and exposed read-only.
        /// </summary>
        public class APIServiceErrorEventArgs : EventArgs
        {
            private Exception m_ex;

            public Exception Exception
            {
                get { return m_ex; }
            }

            public APIServiceErrorEventArgs(Exception ex)
            {
                m_ex = ex;
            }
        } //class APIServiceErrorEventArgs

        private class PreReqFailedException : Exception
        {
            public PreReqFailedException() : base() { }
        }

        #endregion

        #region " Public Event "

        /// <summary>
        /// Raised from DoWork, on the worker thread that Run starts, when opening the host fails.
        /// Handlers therefore do not run on the thread that called Run. After raising it, DoWork
        /// still waits in its polling loop for a stop request.
        /// </summary>
        public event EventHandler<APIServiceErrorEventArgs> APIServiceStartErrorOccurred;

        #endregion

        #region " Private"

        /// <summary>
        /// Holds the subscribed clients, keyed by their callback channel object and shared by every
        /// instance because it is static. Each value holds the client's API version header and an
        /// active flag. CallEventOnListener clears that flag, and RemoveInactiveListeners removes
        /// entries whose flag is cleared.
        /// </summary>
        private static ConcurrentDictionary<object, CallbackDetails> m_callbackList = new ConcurrentDictionary<object, CallbackDetails>();
        /// <summary>
        /// Run assigns this field; it holds the thread that executes DoWork for the whole life of
        /// the service host.
        /// </summary>
        private Thread m_workerThread = null;
        /// <summary>
        /// RequestStop writes this flag on one thread and DoWork's polling loop reads it on the
        /// worker thread. Volatile keeps the loop from reusing a stale cached value, so the stop
        /// request is seen on the next poll.
        /// </summary>
        private volatile bool m_shouldStop = false;
        /// <summary>
        /// Each instance wraps its own APIServiceV1. Many V1 operations and some V2 ones are handed
        /// to it directly, without passing through this class's MakeAPIServiceCall.
        /// </summary>
        private APIServiceV1 m_apiServiceV1 = new APIServiceV1();

        private static object m_projectRecProviderLock = new object();

        /// <summary>
        /// Max number of client pipe connections allowed.
        /// </summary>
        private int MaxConnections
        {
            get
            {
                // The limit is read from app settings on every access. For example, "50" returns
                // 50, while a missing value or "abc" falls through to 200. On failure TryParse
                // leaves the local at 0, so the explicit default return is what restores 200.
                string value = ConfigurationManager.AppSettings["APIService.MaxConnections"];
                int maxConnections = DEFAULT_MAXIMUM_CONNECTIONS;
                if (!String.IsNullOrEmpty(value) && int.TryParse(value, out maxConnections))
                    return maxConnections;

                return DEFAULT_MAXIMUM_CONNECTIONS;
            }
        }

        /// <summary>
        /// Timeout for send, based on the value specified in app.config.
        /// </summary>
        private TimeSpan SendTimeout
        {
            get
            {
                // Follows the same pattern as MaxConnections: the setting is read on each access
                // and taken as whole minutes. "90" gives 1 hour 30 minutes, and an empty or
                // unparsable value gives the 60-minute default.
                string value = ConfigurationManager.AppSettings["APIService.SendTimeout"];
                int minutes = DEFAULT_SENDTIMEOUT_IN_MINUTES;

                if (!String.IsNullOrEmpty(value) && int.TryParse(value, out minutes))
                    return new TimeSpan(0, minutes, 0);

                return new TimeSpan(0, DEFAULT_SENDTIMEOUT_IN_MINUTES, 0);
            }
        }

        /// <summary>
        /// Timeout for receive, based on the value specified in app.config.
        /// </summary>
        private TimeSpan ReceiveTimeout
        {
            get
            {
                // Read on each access and taken as whole minutes; "120" gives two hours, and a
                // missing or unparsable value yields 1440 minutes, one day.
                string value = ConfigurationManager.AppSettings["APIService.ReceiveTimeout"];
                int minutes = DEFAULT_RECEIVETIMEOUT_IN_MINUTES;

                if (!String.IsNullOrEmpty(value) && int.TryParse(value, out minutes))
                    return new TimeSpan(0, minutes, 0);

                return new TimeSpan(0, DEFAULT_RECEIVETIMEOUT_IN_MINUTES, 0);
            }
        }

        /// <summary>
        /// This process-wide guard makes only the first constructed instance attach the event
        /// handlers. Later instances skip RegisterForEvents, and the handlers only touch the static
        /// callback table, so which instance attached them does not matter to delivery.
        /// </summary>
        private static bool s_registeredForEvents = false;

        #endregion


        #region " Constructor and Registration "

        public APIServiceV2()
        {
            if (!s_registeredForEvents)
            {
                RegisterForEvents();
                s_registeredForEvents = true;
            }
        }

        /// <summary>
        /// Attaches four handlers. Each broadcasts one GlobalEvents value to the subscribed
        /// callbacks and then purges listeners marked inactive. Login and logout reach every
        /// subscriber, while settings-updated and publish-complete reach only clients that pass
        /// DoesClientImplementEventRaisedCall.
        /// </summary>
        private void RegisterForEvents()
        {
            Manager.UserHasLoggedIn += (s, e) =>
            {
                s_logger.Debug($"A user has logged into the client. Notifying listeners (count={m_callbackList?.Count}).");

                // Notify callbacks.
                m_callbackList.Select(i => i.Key).ForEach(delegate(object callback)
                {
                    // Each delivery goes through CallEventOnListener, so a dead channel is flagged
                    // instead of ending the loop and the remaining listeners still get the event.
                    // The login event carries no payload, hence null.
                    CallEventOnListener(callback, () => ((Client.Service.V2.IAPIServiceCallback)callback).EventRaised(GlobalEvents.UserHasLoggedIn, null));
                });

                // Remove inactive callbacks.
                RemoveInactiveListeners();
            };

            Manager.UserHasLoggedOut += (s, e) =>
            {
                s_logger.Debug($"The user has logged out of the client. Notifying listeners (count={m_callbackList?.Count}).");
                // Notify callbacks.
                m_callbackList.Select(i => i.Key).ForEach(delegate(object callback)
                {
                    CallEventOnListener(callback, () => ((Client.Service.V2.IAPIServiceCallback)callback).EventRaised(GlobalEvents.UserHasLoggedOut, null));
                });
                // Remove inactive callbacks.
                RemoveInactiveListeners();
            };

            SyncAPI.SettingsUpdatedEvent += arg =>
            {
                // A null argument returns before any logging or notification, so no listener sees
                // the event and no purge runs.
                if (arg == null) return;
                // Notify callbacks.
                var data = new { arg.ProductId, arg.Project, arg.Version };
                // Only ProductId, Project and Version are serialized, as a JSON object with those
                // three property names in that order. The same string is written to the log and
                // sent as the payload to each compatible client.
                var strData = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                s_logger.Debug($"Managed Application Settings updated for product {strData}. Notifying listeners (count={m_callbackList?.Count}).");
                m_callbackList.Select(i => i.Key).ForEach(delegate(object callback)
                {
                    // The check is per callback, so older clients that share the table are skipped
                    // for this event and still receive login and logout.
                    if (DoesClientImplementEventRaisedCall(callback))
                        CallEventOnListener(callback, () => ((Client.Service.V2.IAPIServiceCallback)callback).EventRaised(GlobalEvents.SettingsUpdatedForProduct, strData));       
                });
                // Remove inactive callbacks.
                RemoveInactiveListeners();
            };

            // The publish payload is forwarded exactly as the manager supplies it. Unlike the
            // settings event, nothing is serialized here.
            Manager.PublishFileComplete += (pubdata) =>
            {
                s_logger.Debug($"A publish file operation has completed. Notifying listeners (count={m_callbackList?.Count}).");
                // Notify callbacks.
                m_callbackList.Select(i => i.Key).ForEach(delegate(object callback)
                {
                    if (DoesClientImplementEventRaisedCall(callback))
                        CallEventOnListener(callback, () => ((Client.Service.V2.IAPIServiceCallback)callback).EventRaised(GlobalEvents.PublishFileComplete, pubdata));
                });
                // Remove inactive callbacks.
                RemoveInactiveListeners();
            };
        }

        private bool DoesClientImplementEventRaisedCall(object callback)
        {
            CallbackDetails cbDetails = m_callbackList[callback];
            var isClientCompatible = cbDetails.ClientVersion > new NORLANIAVersion((10), (0), (7), (20));
            return isClientCompatible;
        }


        /// <summary>
        /// Runs one notification and sorts its failures. An aborted or disposed channel marks the
        /// entry inactive, so the next RemoveInactiveListeners drops it. Any other exception is
        /// only logged, and that listener stays active and keeps receiving later events.
        /// </summary>
        private void CallEventOnListener(object callback, Action eventCall)
        {
            try
            {
                eventCall();
            }
            catch (CommunicationObjectAbortedException)
            {
                s_logger.Debug("inactive\\invalid event listener. marking as invalid");
                CallbackDetails callbackDetails;
                // TryUpdate writes the new value only when the stored value still equals the one
                // just read, so a concurrent change to the entry is not overwritten. If the key is
                // already gone, the update is skipped silently.
                if (m_callbackList.TryGetValue(callback, out callbackDetails))
                {
                    var data = callbackDetails;
                    data.IsActive = false;
                    m_callbackList.TryUpdate(callback, data, callbackDetails);
                }
            }
            catch (ObjectDisposedException)
            {
                s_logger.Debug("disposed event listener. marking as invalid");
                CallbackDetails callbackDetails;
                if (m_callbackList.TryGetValue(callback, out callbackDetails))
                {
                    var data = callbackDetails;
                    data.IsActive = false;
                    m_callbackList.TryUpdate(callback, data, callbackDetails);
                }
            }
            catch (Exception ex)
            {
                s_logger.Error($"{MethodInfo.GetCurrentMethod().Name}(): there was a problem try to notify a client encountered  - {ex.Message}");
                s_logger.Error($"{ExceptionHelper.PrintAllExceptions(ex)}");
            }
        }


        /// <summary>
        /// Builds a lazy query over the concurrent dictionary. The count enumerates it once and the
        /// loop enumerates it again. ConcurrentDictionary allows removals while it is being
        /// enumerated, so calling TryRemove inside the loop does not break the iteration.
        /// </summary>
        private void RemoveInactiveListeners()
        {
            var list = m_callbackList
                .Select(i => i)
                .Where(entry => !entry.Value.IsActive);

            // Skip(0) leaves the sequence as it is, so this is a plain count of inactive entries.
            // When there are none, the method returns without logging or removing anything.
            if (list.Skip(0).Count() > 0)
            {
                s_logger.Debug("Removing inactive listeners from list");

                foreach (var j in list)
                {
                    CallbackDetails callbackDetails;
                    // The removed value is discarded. A key already removed by another thread only
                    // makes TryRemove return false.
                    m_callbackList.TryRemove(j.Key, out callbackDetails);
                }
            }
        }


        /// <summary>
        /// Returns true if called over local session channel.
        /// </summary>
        private bool IsOverLocalSessionChannel()
        {
            // Returns true only when the current operation's endpoint address contains the pipe
            // prefix, compared case-insensitively. With no current OperationContext the
            // null-conditional yields a null int, and null >= 0 is false, so the method returns
            // false.
            return OperationContext.Current?.EndpointDispatcher.EndpointAddress.Uri.ToString()
                .IndexOf(@"net.pipe://localhost", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Performs APIService required pre/post call intialization.
        /// </summary>
        private void CallInitialization()
        {
            // Runs at the start of every MakeAPIServiceCall. It must run inside a service
            // operation, because it reads OperationContext.Current.Channel directly for this log
            // line.
            s_logger.Debug($"Client Machine: {OperationContext.Current.Channel.RemoteAddress.Uri.Host}");

            // Validate the calling client is who we expect - the UI client.
            if (DesktopApiRunMode.IsNormalSessionOverHttpEnabled())
            {
                // Normal Session Over Http: Validate calling client is the connect client UI
                var identity = GetHeaderValue("ClientNormalSessionOverHttpIdentity", false);
                // The identity header is fetched without logging its value. The fault is thrown
                // only when the validator rejects the identity and the call did not arrive over
                // the pipe, so pipe callers pass without the header. An HTTP caller that omits the
                // header hands null to the validator.
                if (!DesktopApiRunMode.IsNormalSessionOverHttpIdentityValid(identity) && !IsOverLocalSessionChannel())
                {
                    s_logger.Warn($"Invalid client detected for NormalSessionOverHttp mode. Possible attack coming from host: {OperationContext.Current.Channel.RemoteAddress.Uri.Host}!");
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.NORMALSESSIONOVERHTTP_INVALID_CLIENT, "Invalid client detected for NormalSessionOverHttp mode."));
                }
            }
            // This block is checked separately from the one above. When both modes are enabled, an
            // HTTP caller must satisfy both identity checks, and the first one that fails decides
            // which fault code is sent.
            if (DesktopApiRunMode.IsXUserSessionModeEnabled()) 
            {
                // Over XUserSession: Validate calling client is the connect client UI
                var identity = GetHeaderValue("ClientXUserSessionIdentity", false);
                if (!DesktopApiRunMode.IsXUserSessionIdentityValid(identity) && !IsOverLocalSessionChannel())
                {
                    s_logger.Warn($"Invalid client detected for XUserSession mode. Possible attack coming from host: {OperationContext.Current.Channel.RemoteAddress.Uri.Host}!");
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.XUSERSESSION_INVALID_CLIENT, "Invalid client detected for XUserSession mode."));
                }
            }

            s_logger.Debug($"Client connecting over {(IsOverLocalSessionChannel() ? "namedpipe" : "http")} binding");

            // These five lookups are kept only for their logging side effect. The returned values
            // are discarded, and an absent header is simply logged as null.
            GetHeaderValue("ClientIdentification");
            GetHeaderValue("ClientApiAssemblyPath");
            GetHeaderValue("ClientApiAssemblyVersion");
            GetHeaderValue("ClientCallingAssemblyPath");
            GetHeaderValue("ClientCallingAssemblyVersion");
        }

        /// <summary>
        /// Get the header value.
        /// </summary>
        private string GetHeaderValue(string headername, bool log = true)
        {
            // Returns the named header's string content from the empty namespace, or null. Any
            // failure while reading the context or the header is logged and swallowed. An empty
            // string is also turned into null, so callers only ever see a non-empty value or null.
            string headervalue = null;

            try
            {
                OperationContext context = OperationContext.Current;
                RequestContext requestContext = context.RequestContext;
                MessageHeaders headers = requestContext.RequestMessage.Headers;

                // FindHeader returns -1 when no header with this name exists in the empty
                // namespace. That maps to null below instead of throwing from GetHeader.
                var indexOfClientApiAssemblyVersionHeader = headers.FindHeader(headername, string.Empty);
                headervalue = indexOfClientApiAssemblyVersionHeader != -1 ? headers.GetHeader<string>(indexOfClientApiAssemblyVersionHeader) : null;
            }
            catch (Exception e)
            {
                s_logger.Error($"{MethodInfo.GetCurrentMethod().Name}(): Error encountered  - {e.Message}");
                s_logger.Debug($"{MethodInfo.GetCurrentMethod().Name}(): Error encountered  - {ExceptionHelper.PrintAllExceptions(e)}");
                // Note: Bypass this exception for backwards compatibility with older clients.
            }

            var value = !String.IsNullOrEmpty(headervalue) ? headervalue : null;
            if(log) s_logger.Debug($"{MethodInfo.GetCurrentMethod().Name}: {headername}={value}");

            return value;
        }


        /// <summary>
        /// Adds the endpoints the local user session uses: two HTTP endpoints when
        /// normal-session-over-HTTP is enabled, and the shared named-pipe endpoint pair, which is
        /// added in every case.
        /// </summary>
        private void SetupUserSessionBinding(ServiceHost serviceHost)
        {
            // HTTP Duplex Channel - Normal dotnet console application mode.
            if (DesktopApiRunMode.IsNormalSessionOverHttpEnabled())
            {
                // MaxReceivedMessageSize is 50,000,000 bytes, about 47.7 MiB. The binding rejects
                // any incoming message larger than that.
                var binding = new WSDualHttpBinding()
                {
                    MaxReceivedMessageSize = 50000000
                };
                var quotas = new XmlDictionaryReaderQuotas();
                // The quotas allow strings, arrays and name tables up to int.MaxValue but cap
                // nesting depth at 32 and each read at 4096 bytes. A payload nested 33 elements
                // deep therefore fails to deserialize even if it is small.
                quotas.MaxStringContentLength = int.MaxValue; quotas.MaxArrayLength = int.MaxValue; quotas.MaxBytesPerRead = 4096; quotas.MaxDepth = 32; quotas.MaxNameTableCharCount = int.MaxValue;
                binding.ReaderQuotas = quotas;
                // Setting this to false keeps the binding from sending its localhost traffic
                // through the system's default web proxy.
                binding.UseDefaultWebProxy = false;

                // Both HTTP paths end with the current process's session id, so processes in
                // different sessions can share the configured port while listening on different
                // paths. The V1 and V2 paths differ only in their version segment.
                var serviceEndpointStringV1 = $"http://localhost:{DesktopApiRunMode.GetNormalSessionOverHttpCcPort()}/bentley/cc/api/V1/{Process.GetCurrentProcess().SessionId}";
                s_logger.Debug($"v1 http endpoint address '{serviceEndpointStringV1}'");

                var serviceEndpointStringV2 = $"http://localhost:{DesktopApiRunMode.GetNormalSessionOverHttpCcPort()}/bentley/cc/api/V2/{Process.GetCurrentProcess().SessionId}";
                s_logger.Debug($"v2 http endpoint address '{serviceEndpointStringV2}'");

                // The same binding object serves both contracts, each at its own versioned
                // address.
                serviceHost.AddServiceEndpoint(typeof(Bentley.Connect.Client.Service.V1.IAPIService), binding, serviceEndpointStringV1);
                serviceHost.AddServiceEndpoint(typeof(Bentley.Connect.Client.Service.V2.IAPIService), binding, serviceEndpointStringV2);
            }

            // NamedPipe Channel - Local UI mode
            {
                // =================================================================
                // We need the IAPIService to be accessible over both the v1 and v2 endpoint address to allow 
                // UI clients that are released with v1 endpoints to be able to access the ConnectClientCoordinator's new v2 enpoint aka
                // its is the bridge than enable both v1 UI clients and v2 UI clients to coexist on the same machine
                // =================================================================
                string serviceEndpointStringNamedPipe = NET_NAMEDPIPE_ADDR;
                s_logger.Debug($"named pipe address: {serviceEndpointStringNamedPipe}");
                // The pipe binding uses NetNamedPipeSecurityMode.None. Its connection limit and
                // two timeouts come from the app-setting properties, each read once here and
                // logged after it is applied.
                var Namedbinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
                Namedbinding.MaxConnections = MaxConnections;
                s_logger.Debug($"APIService.MaximumConnections={Namedbinding.MaxConnections}");
                Namedbinding.SendTimeout = SendTimeout;
                s_logger.Debug($"APIService.SendTimeout={Namedbinding.SendTimeout.TotalMinutes}");
                Namedbinding.ReceiveTimeout = ReceiveTimeout;
                s_logger.Debug($"APIService.ReceiveTimeout={Namedbinding.ReceiveTimeout.TotalMinutes}");

                serviceHost.AddServiceEndpoint(typeof(Bentley.Connect.Client.Service.V1.IAPIService), Namedbinding, serviceEndpointStringNamedPipe);
                serviceHost.AddServiceEndpoint(typeof(Bentley.Connect.Client.Service.V2.IAPIService), Namedbinding, serviceEndpointStringNamedPipe);
            }
        }


        /// <summary>
        /// Performs work on a seperate thread.
        /// </summary>
        protected void DoWork()
        {
            // The list stays empty, so the host has no base addresses. Every endpoint added below
            // must use an absolute address, and they all do.
            var uriList = new List<Uri>();

            // The using block disposes the host when DoWork ends, after the explicit Close further
            // down. Endpoint setup, Open, the wait and Close all happen on this worker thread.
            using (var serviceHost = new ServiceHost(GetType(), uriList.ToArray()))
            {
                // =================================================================
                // Host a named pipe endpoint for the UI client to connect to.
                // =================================================================
                SetupUserSessionBinding(serviceHost);

                // =================================================================
                // Host an http duplex service endpoint for the XUserSession mode (Root Service).
                // =================================================================
                if (DesktopApiRunMode.IsXUserSessionModeEnabled())
                {
                    {
                        // XUserSession endpoints use their own port and, unlike the normal-session
                        // ones, no session-id segment. Each contract gets a separate binding
                        // instance with the same size and quota settings used in
                        // SetupUserSessionBinding.
                        var serviceEndpointStringV1 = $"http://localhost:{DesktopApiRunMode.GetXUserSessionPort()}/bentley/cc/api/V1";
                        s_logger.Debug($"ADDING V1 HTTP ENDPOINT '{serviceEndpointStringV1}'...");

                        var binding = new WSDualHttpBinding()
                        {
                            MaxReceivedMessageSize = 50000000
                        };
                        var quotas = new XmlDictionaryReaderQuotas();
                        quotas.MaxStringContentLength = int.MaxValue; quotas.MaxArrayLength = int.MaxValue; quotas.MaxBytesPerRead = 4096; quotas.MaxDepth = 32; quotas.MaxNameTableCharCount = int.MaxValue;
                        binding.ReaderQuotas = quotas;
                        binding.UseDefaultWebProxy = false;

                        serviceHost.AddServiceEndpoint(typeof(Bentley.Connect.Client.Service.V1.IAPIService), binding, serviceEndpointStringV1);
                    }

                    {
                        // The V2 endpoint mirrors the V1 block above, differing only in the
                        // contract type and the version segment of the path.
                        var serviceEndpointStringV2 = $"http://localhost:{DesktopApiRunMode.GetXUserSessionPort()}/bentley/cc/api/V2";
                        s_logger.Debug($"ADDING V2 HTTP ENDPOINT '{serviceEndpointStringV2}'...");

                        var binding = new WSDualHttpBinding()
                        {
                            MaxReceivedMessageSize = 50000000
                        };
                        var quotas = new XmlDictionaryReaderQuotas();
                        quotas.MaxStringContentLength = int.MaxValue; quotas.MaxArrayLength = int.MaxValue; quotas.MaxBytesPerRead = 4096; quotas.MaxDepth = 32; quotas.MaxNameTableCharCount = int.MaxValue;
                        binding.ReaderQuotas = quotas;
                        binding.UseDefaultWebProxy = false;

                        serviceHost.AddServiceEndpoint(typeof(Bentley.Connect.Client.Service.V2.IAPIService), binding, serviceEndpointStringV2);
                    }
                }

                try
                {
                    // Open is attempted once. On failure the exception is logged and reported
                    // through APIServiceStartErrorOccurred, but the thread still enters the
                    // polling loop and later calls Close; any error from that Close is logged as
                    // well.
                    if (Utils.IsUserAdministrator())
                    {
                        s_logger.Debug($"IsUserAdministrator = true. Disabling SeCreateGlobalPrivilege before opening pipe...");
                        // If we don't disable the privilege then we cannot create this NamedPipe to allow xssockets and pipe to both listen on the same NamedPipe path
                        using (new PrivilegeModifier(Process.GetCurrentProcess(), Privilege.SE_CREATE_GLOBAL_PRIVILEGE, false))
                        {
                            // Open runs inside the PrivilegeModifier scope, so
                            // SeCreateGlobalPrivilege is off only while Open runs. The modifier is
                            // disposed as soon as Open returns or throws.
                            serviceHost.Open();
                        }
                    }
                    else
                    {
                        serviceHost.Open();
                    }
                    
                    s_logger.Debug($"API service ready.");
                }
                catch (Exception e)
                {
                    s_logger.Error($"Exception opening service host for APIService - {ExceptionHelper.PrintAllExceptions(e)}");
                    // The null check avoids raising the event when nobody has subscribed; handlers
                    // receive this instance as the sender.
                    if (APIServiceStartErrorOccurred != null)
                        APIServiceStartErrorOccurred(this, new APIServiceErrorEventArgs(e));
                }

                // Polls every 250 ms, so after RequestStop the host begins closing within about a
                // quarter second. Until then this thread only sleeps while WCF serves calls on its
                // own threads.
                while (!m_shouldStop)
                {
                    Thread.Sleep(250);
                }

                s_logger.Debug($"Stopping the API service.");

                try
                {
                    // Close lets in-flight work finish within the host's close timeout. Any
                    // exception it raises is logged and swallowed, so DoWork goes on to its final
                    // log line and the using block still disposes the host.
                    serviceHost.Close();
                }
                catch (Exception e)
                {
                    s_logger.Error($"Error encountered trying to close the APIService - {e.Message}");
                    s_logger.Debug($"Error encountered trying to close the APIService - {ExceptionHelper.PrintAllExceptions(e)}");
                }
                s_logger.Debug($"Service stopped.");
            } // using serviceHost
        }

        /// <summary>
        /// Run the service on a background thread.
        /// </summary>
        public void Run()
        {
            // Starts DoWork on a new thread with the default IsBackground value of false, so the
            // process stays alive until RequestStop lets DoWork return.
            m_workerThread = new Thread(DoWork);
            m_workerThread.Start();

            // The spin that follows only waits for the thread to be running. Run returns before
            // the host has opened, so a caller cannot assume the endpoints are listening yet; it
            // learns of a failed Open only through APIServiceStartErrorOccurred.
            s_logger.Debug($"Starting worker thread...");

            //spin the service up
            while (!m_workerThread.IsAlive) ;
        }

        /// <summary>
        /// Request service stopping.
        /// </summary>
        public void RequestStop()
        {
            // Only sets the flag. It neither waits for the worker thread nor closes the host
            // itself; the host shuts down on the worker's next poll.
            m_shouldStop = true;
        }

        #endregion

        #region " APIService Implementation"

        /// <summary>
        /// Adapts a void operation to the generic path by wrapping it in a function that returns 0,
        /// so it gets the same header validation, session check and fault mapping. If the session
        /// check fails, the action is skipped without any error.
        /// </summary>
        private void MakeAPIServiceCall(Action action)
        {
            s_logger.Debug($"Making API Service Call: {new StackFrame(1).GetMethod().Name}()...");

            MakeAPIServiceCall<int>(() =>
            {
                action();
                return 0;
            });
        }

        /// <summary>
        /// Applies the default verification, IsUserSessionActive, with exceptions rethrown as
        /// faults. When no user session is active the delegate never runs, and the caller gets
        /// default(T): null for lists and strings, false for bool, Guid.Empty for Guid.
        /// </summary>
        private T MakeAPIServiceCall<T>(Func<T> callDelegate)
        {
            // StackFrame(1) names the immediate caller at each level. A call entering through the
            // void overload therefore writes one debug line per wrapper level, each naming the
            // frame just above that level.
            s_logger.Debug($"Making API Service Call: {new StackFrame(1).GetMethod().Name}()...");

            return MakeAPIServiceCall<T>(() => IsUserSessionActive(), callDelegate, true);
        }

        private T MakeAPIServiceCall<T>(Func<bool> verificationRoutine, Func<T> callDelegate, bool rethrowExceptions = true)
        {
            s_logger.Debug($"Making API Service Call: {new StackFrame(1).GetMethod().Name}()...");

            // Runs before verification, so header validation can throw its fault even for calls
            // whose session check would only have returned the default value.
            CallInitialization();

            // A null verification routine, as ShowSnoozableLoginWindow passes, skips the check
            // entirely and runs the delegate.
            if (verificationRoutine != null)
                if (!verificationRoutine())
                    return default(T);

            try
            {
                // Whatever the delegate returns is passed back unchanged, including null lists
                // from the conversion helpers.
                return callDelegate();
            }
            catch (WSGException e)
            {
                s_logger.Error($"{new StackFrame(1).GetMethod().Name} - WSG exception: {e.ToString()}");

                if (!rethrowExceptions)
                    return default(T);

                // WSGException codes are mapped by range: 500 through 599 become
                // SERVICE_UNAVAILABLE and anything else becomes UNHANDLED_EXCEPTION. For example,
                // 503 gives SERVICE_UNAVAILABLE, while 404 or 401 gives UNHANDLED_EXCEPTION. The
                // exception message travels in the fault either way.
                if (e.Code >= 500 && e.Code < 600)
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.SERVICE_UNAVAILABLE, e.Message));
                else
                    throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.UNHANDLED_EXCEPTION, e.Message));
            }
            catch (FaultException<ConnectClientFault> fe)
            {
                // Faults already shaped for the client, such as USER_ALREADY_LOGGED_IN, pass on
                // unchanged instead of being wrapped as UNHANDLED_EXCEPTION by the general catch.
                // They are rethrown even when rethrowExceptions is false.
                throw fe;
            }
            catch (Exception e)
            {
                s_logger.Error($"{new StackFrame(1).GetMethod().Name} - Unhandeled exception:  {e.ToString()}");

                // With rethrowExceptions false, the error is only logged and default(T) is
                // returned. Every caller shown passes true, so in practice a fault reaches the
                // client.
                if (!rethrowExceptions)
                    return default(T);

                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.UNHANDLED_EXCEPTION, e.Message));
            }
        }

        #endregion

        #region " APIService V1 Implementation"

        /// <summary>
        /// Handed straight to the wrapped APIServiceV1. Like the other direct delegations in this
        /// region, it does not run this class's CallInitialization or session check, so any checks
        /// are whatever APIServiceV1 applies itself.
        /// </summary>
        public NORLANIAVersion GetClientVersion()
        {
            return m_apiServiceV1.GetClientVersion();
        }

        public string GetBuddiUrl(string buddiName, int buddiRegion)
        {
            return m_apiServiceV1.GetBuddiUrl(buddiName, buddiRegion);
        }

        /// <summary>
        /// Answered from UrlCache directly, not through the wrapped APIServiceV1, and without the
        /// session check.
        /// </summary>
        public int GetBuddiRegionCode()
        {
            return UrlCache.GetBUDDIRegionCode();
        }

        public string GetA2PUrl(string url)
        {
            return m_apiServiceV1.GetA2PUrl(url);
        }

        public string GetA2PUrl2(string relyingParty, string url)
        {
            return m_apiServiceV1.GetA2PUrl2(relyingParty, url);
        }

        public bool IsUserSessionActive()
        {
            return m_apiServiceV1.IsUserSessionActive();
        }


        /// <summary>
        /// Returns true unless the user manager reports the user as marketing-only or unaffiliated.
        /// Many V2 share operations call this first and throw USER_NOT_AFFILIATED when it is false.
        /// </summary>
        public bool IsUserAssociatedToAccount()
        {
            return !Manager.GetManager().UserManager.IsMarketingOrUnaffiliated;
        }

        public UserInfo GetUserInformation()
        {
            return m_apiServiceV1.GetUserInformation();
        }


        public string GetDefaultUsername()
        {
            return m_apiServiceV1.GetDefaultUsername();
        }

        #region " Profile Documents - OBSOLETE "
        /// <summary>
        /// All five profile-document operations fail with an API_OBSOLETE fault on every call. They
        /// never touch the manager and never validate headers.
        /// </summary>
        public string SaveProfileDocument(string documentPath)
        {
            throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.API_OBSOLETE, "Profile Document API has been removed"));
        }

        public string SaveProfileDocumentWithName(string documentPath, string documentName)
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
        #endregion

        public bool HasCachedCredentials()
        {
            return m_apiServiceV1.HasCachedCredentials();
        }

        public bool IsUserLoggedIn()
        {
            return m_apiServiceV1.IsUserLoggedIn();
        }

        public bool HasUserAcceptedEULA()
        {
            return m_apiServiceV1.HasUserAcceptedEULA();
        }

        public bool Logon(string username, string password)
        {
            return m_apiServiceV1.Logon(username, password);
        }

        public bool Logoff()
        {
            return m_apiServiceV1.Logoff();
        }

        /// <summary>
        /// Faults with API_OBSOLETE on every call, whatever role id is passed.
        /// </summary>
        public bool IsUserInRole(Guid roleGuid)
        {
            throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.API_OBSOLETE, "IsUserInRole has been removed"));
        }

        public string RegisterProject(string number, string name, string location, double latitude, double longitude, int industryId, int assetId)
        {
            return m_apiServiceV1.RegisterProject(number, name, location, latitude, longitude, industryId, assetId);
        }

        /// <summary>
        /// Unlike its neighbours, which delegate to APIServiceV1, this operation runs through
        /// MakeAPIServiceCall. Without an active session it returns without unregistering anything
        /// and without a fault.
        /// </summary>
        public void UnRegisterProject(string projectGuid)
        {
            MakeAPIServiceCall(() =>
            {
                Manager.GetManager().UserManager.UnRegisterProject(projectGuid);
            });
        }

        public ProjectInfo GetProject(string projectId)
        {
            return m_apiServiceV1.GetProject(projectId);
        }

        public void AddProjectToFavorite(string projectId)
        {
            m_apiServiceV1.AddProjectToFavorite(projectId);
        }

        public void RemoveProjectFromFavorite(string projectId)
        {
            m_apiServiceV1.RemoveProjectFromFavorite(projectId);
        }

        public void AddProjectToMRU(string projectId, string projectName)
        {
            m_apiServiceV1.AddProjectToMRU(projectId, projectName);
        }

        public string GetProjectHomepage(string projectId)
        {
            return m_apiServiceV1.GetProjectHomepage(projectId);
        }

        public List<Client.Service.V1.Model.ProjectInfo> FindProject(string name)
        {
            return m_apiServiceV1.FindProject(name);
        }

        /// <summary>
        /// Builds a property whose display Name is the translation for the key when the dictionary
        /// has one, otherwise the key itself. For example, key "number" with no dictionary entry
        /// yields Name "number", with Value and Display copied as given.
        /// </summary>
        private ProjectProperty CreateProperty(Dictionary<string, string> translatedProperties, string key, string value, bool display)
        {
            return new ProjectProperty
            {
                Key = key,
                Display = display,
                Value = value,
                Name = translatedProperties.ContainsKey(key) ? translatedProperties[key] : key
            };
        }

        public List<ProjectProperty> GetProjectDisplayProperties(string projectId)
        {
            return m_apiServiceV1.GetProjectDisplayProperties(projectId);
        }

        public bool ProjectExists(string name)
        {
            return m_apiServiceV1.ProjectExists(name);
        }

        public Dictionary<string, string> GetProjectProperties(string projectId)
        {
            return m_apiServiceV1.GetProjectProperties(projectId);
        }

        public List<ProjectInfo> GetProjects()
        {
            return m_apiServiceV1.GetProjects();
        }

        public string GetUserSecurityToken()
        {
            return m_apiServiceV1.GetUserSecurityToken();
        }

        public string GetDelegateSecurityToken(string relyingParty)
        {
            return m_apiServiceV1.GetDelegateSecurityToken(relyingParty);
        }

        public void PublishFileAsync(string fileName, string fullPath, string fileDescription, Guid projectGuid, bool overwrite)
        {
            m_apiServiceV1.PublishFileAsync(fileName, fullPath, fileDescription, projectGuid, overwrite);
        }

        public string GetIndustryName(int industryID, string culture)
        {
            return m_apiServiceV1.GetIndustryName(industryID, culture);
        }

        public string GetAssetName(int industryID, int assetID, string culture)
        {
            return m_apiServiceV1.GetAssetName(industryID, assetID, culture);
        }

        public ProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt)
        {
            return m_apiServiceV1.RunProjectChooser(productID, projectID, parentWindow, culture, windowTitle, prompt);
        }

        #endregion

        #region " APIService V2 Implementation"

        /// <summary>
        /// Returns the immediate child folders under a given folder with the following information.
        /// 1) InstanceID - Property of the folder.
        /// 2) FolderName - Name of the folder.
        /// 3) CreatedBy - Userid who created the folder in Project Share.
        /// 4) Path - File system Path where the folder is located in Project Share.
        /// 5) CreatedTimeStamp - Created date of the folder in Project Share.
        /// 6) ModifiedBy - Userid who most recently modified the folder in Project Share.
        /// 7) ModifiedTimeStamp - Most recent modified date of the folder in Project Share.
        /// 8) RootFolder - Indicates if its the root folder.
        /// 9) Size - Size of the folder in Project Share.
        /// </summary>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public List<FolderInfo> GetFolders(string instanceId)
        {
            // The affiliation check runs before MakeAPIServiceCall, so an unaffiliated user gets
            // USER_NOT_AFFILIATED before header validation or the session check. The same
            // guard-then-wrap shape repeats in the share operations below.
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                return this.MakeAPIServiceCall<List<FolderInfo>>(() =>
                {
                    var projectFolderInfoList = Manager.GetManager().UserManager.GetFolders(instanceId);
                    // GetFolderInfo returns null both for a null result and for an empty one. A
                    // folder with no child folders therefore comes back as null, not as an empty
                    // list.
                    return GetFolderInfo(projectFolderInfoList);
                });
            }
        }

        /// <summary>
        /// Returns the immediate child files under a given folder with the following information.
        /// 1) InstanceID - Property of the file.
        /// 2) ContentType - ContentType of the file.
        /// 3) CreatedBy - Userid who created the file in Project Share.
        /// 4) Path - File system Path where the file is located in Project Share.
        /// 5) CreatedTimeStamp - Created date of the file in Project Share.
        /// 6) ModifiedBy - Userid who most recently modified the file in Project Share.
        /// 7) ModifiedTimeStamp - Most recent modified date of the file in Project Share.
        /// 8) Size - Size of the file in Project Share.
        /// 9) Description - Description of the file in Project Share.
        /// 10) AccessUrl - Current access url of the file to access the file directly in the cloud.
        /// 11) Alias - Unique name given to a file for easy access and identification.
        /// 12) ContainerName - Cloud storage server unique Container name that holds the file.
        /// 13) FileExists - Indicates if the file exist in cloud storage server.
        /// 14) FileName - Filename of the given file.
        /// 15) RootFile - Indicates if its a root file.
        /// </summary>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public List<FileInfo> GetFiles(string instanceId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                return this.MakeAPIServiceCall<List<FileInfo>>(() =>
                {
                    var projectFileInfoList = Manager.GetManager().UserManager.GetFiles(instanceId);
                    // The same null-for-empty rule applies through GetFileInfo: a folder with no
                    // files returns null.
                    return GetFileInfo(projectFileInfoList);
                });
            }
        }

        public List<FileInfo> GetMRUFilesV2()
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                return this.MakeAPIServiceCall<List<FileInfo>>(() =>
                {
                    var projectFileInfoList = Manager.GetManager().UserManager.GetMRUFiles();
                    // The MRU list is converted with the same helper, so an empty MRU list also
                    // reaches the client as null.
                    return GetFileInfo(projectFileInfoList);
                });
            }
        }

        /// <summary>
        /// Creates a ProjectShare root folder for the given project
        /// </summary>
        /// <param name="projectGuid"></param>
        /// <returns></returns>
        public bool CreateShareRootFolder(Guid projectGuid)
        {
            // This Guid overload delegates to APIServiceV1. The string overload further down calls
            // the user manager itself, behind the affiliation check.
            return m_apiServiceV1.CreateShareRootFolder(projectGuid);
        }

        /// <summary>
        /// Checks to see if ProjectShare root folder exists for the given project
        /// </summary>
        /// <param name="projectGuid"></param>
        /// <returns></returns>
        public bool DoesShareRootFolderExist(Guid projectGuid)
        {
            return m_apiServiceV1.DoesShareRootFolderExist(projectGuid);
        }


        /// <summary>
        /// Creates a share folder
        /// </summary>
        /// <param name="name"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public Guid CreateShareFolder(string name, Guid parentId)
        {
            return m_apiServiceV1.CreateShareFolder(name, parentId);
        }

        /// <summary>
        /// Uploads a file to Project Share given the local file path , and parent id. 
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="filePath"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public Guid CreateShareFile(string fileName, string filePath, Guid parentId)
        {
            return m_apiServiceV1.CreateShareFile(fileName, filePath, parentId);
        }

        /// <summary>
        /// Update folder properties like the name and description
        /// </summary>
        /// <param name="instanceId"></param>
        /// <param name="folderName"></param>
        /// <param name="folderDesc"></param>
        /// <returns></returns>
        public bool UpdateShareFolder(Guid instanceId, string folderName, string folderDesc)
        {
            return m_apiServiceV1.UpdateShareFolder(instanceId, folderName, folderDesc);
        }

        /// <summary>
        /// Update file properties.
        /// </summary>
        /// <param name="instanceId"></param>
        /// <param name="fileName"></param>
        /// <param name="fileDesc"></param>
        /// <returns></returns>
        public bool UpdateShareFile(Guid instanceId, string fileName, string fileDesc)
        {
            return m_apiServiceV1.UpdateShareFile(instanceId, fileName, fileDesc);
        }

        /// <summary>
        /// Deletes a share folder
        /// </summary>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public bool DeleteShareFolder(Guid instanceId)
        {
            return m_apiServiceV1.DeleteShareFolder(instanceId);
        }


        /// <summary>
        /// Deletes a share file
        /// </summary>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public bool DeleteShareFile(Guid instanceId)
        {
            return m_apiServiceV1.DeleteShareFile(instanceId);
        }

        public bool IsProjectShareEnabledForOrganization()
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                // Returns false without a fault when the user is affiliated but has no active
                // session, because the delegate is then never run.
                return this.MakeAPIServiceCall<bool>(() =>
                {
                    return Manager.GetManager().UserManager.IsProjectShareEnabledForOrganization();
                });
            }
        }

        public bool IsProjectShareEnabledForProject(string project)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                return this.MakeAPIServiceCall<bool>(() =>
                {
                    return Manager.GetManager().UserManager.IsProjectShareEnabledForProject(project);
                });
            }
        }

        public bool ShowLoginWindow(IntPtr parentWindowHandle)
        {
            return m_apiServiceV1.ShowLoginWindow(parentWindowHandle);
        }

        public bool CheckUpdates(string upgradeCode, bool forceLaunchUpateClient, uint attributes)
        {
            return m_apiServiceV1.CheckUpdates(upgradeCode, forceLaunchUpateClient, attributes);
        }

        public bool ShowSnoozableLoginWindow(IntPtr parentWindowHandle)
        {
            // Passes null as the verification routine because this call is for the case where
            // nobody is logged in. The session test is done inside the delegate instead and turned
            // into USER_ALREADY_LOGGED_IN.
            return this.MakeAPIServiceCall<bool>(null, () =>
            {
                if (IsUserSessionActive()) throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_ALREADY_LOGGED_IN, "A user is already logged into the client"));

                // Returns the manager's result directly, passing false and TimeSpan.MaxValue as
                // the last two arguments along with the caller's window handle.
                return Manager.GetManager().ShowSnoozableLoginWindow(parentWindowHandle, false, TimeSpan.MaxValue);
            }, true);
        }

        public void EnableRoamingProjectSettingsSync(int productId, string productVersion, Guid projectId, string configPath)
        {
            m_apiServiceV1.EnableRoamingProjectSettingsSync(productId, productVersion, projectId, configPath);
        }

        public void DisableRoamingProjectSettingsSync(int productId, string productVersion, Guid projectId)
        {
            m_apiServiceV1.DisableRoamingProjectSettingsSync(productId, productVersion, projectId);
        }

        public void GetLatestRoamingProjectCacheFromServer(int productId, string productVersion, Guid projectId)
        {
            m_apiServiceV1.GetLatestRoamingProjectCacheFromServer(productId, productVersion, projectId);
        }

        public void CopyRoamingProjectSettings(int productId, string productVersion, Guid projectId)
        {
            m_apiServiceV1.CopyRoamingProjectSettings(productId, productVersion, projectId);
        }

        public void CopyRoamingProjectSettingsBlob(int productId, string productVersion, Guid projectId)
        {
            m_apiServiceV1.CopyRoamingProjectSettingsBlob(productId, productVersion, projectId);
        }

        public int GetRoamingProjectSyncStatus(int productId, string productVersion, Guid projectId)
        {
            return m_apiServiceV1.GetRoamingProjectSyncStatus(productId, productVersion, projectId);
        }

        public bool AreRoamingProjectSettingsAvailable(int productId, string productVersion, Guid projectId)
        {
            return m_apiServiceV1.AreRoamingProjectSettingsAvailable(productId, productVersion, projectId);
        }

        public void UploadRoamingProjectSettingsToServer(int productId, string productVersion, Guid projectId, string zipFilePath, string comments)
        {
            m_apiServiceV1.UploadRoamingProjectSettingsToServer(productId, productVersion, projectId, zipFilePath, comments);
        }

        public void Subscribe()
        {
            // Uses a verification that always passes, so a client can subscribe before any user
            // logs in and still receive the later login event.
            MakeAPIServiceCall<int>(
                () => true,
                () =>
                {
                    // Add the calling client to the callback list.
                    var registeredCallback = GetCallbackChannelObject(OperationContext.Current);
                    // Searches the keys linearly to skip clients that have already subscribed.
                    // TryAdd would also refuse a duplicate key, so a repeated Subscribe keeps the
                    // original version and active flag.
                    if (m_callbackList.Select(i => i.Key).Contains(registeredCallback) == false)
                    {
                        // Stores the ClientApiAssemblyVersion header as the version that
                        // DoesClientImplementEventRaisedCall later compares. A client that sends
                        // no such header has null passed to CallbackDetails.
                        m_callbackList.TryAdd(registeredCallback, new CallbackDetails(GetHeaderValue("ClientApiAssemblyVersion"), true));
                        s_logger.Debug($"{MethodInfo.GetCurrentMethod().Name}: listener subscribed to callbacks");
                    }
                    return 0;
                }
                , true
            );
        }

        public void Unsubscribe()
        {
            MakeAPIServiceCall<int>(
                () => true,
                () =>
                {
                    // Remove the calling client to the callback list.
                    var registeredCallback = GetCallbackChannelObject(OperationContext.Current);
                    // Removes only the entry for the caller's own channel; for a client that never
                    // subscribed, nothing happens.
                    if (m_callbackList.Select(i => i.Key).Contains(registeredCallback))
                    {
                        CallbackDetails callbackDetails = null;
                        m_callbackList.TryRemove(registeredCallback, out callbackDetails);
                        s_logger.Debug($"{MethodInfo.GetCurrentMethod().Name}: listener unsubscribed to callbacks");
                    }
                    return 0;
                }
                , true
            );
        }

        /// <summary>
        /// Tries the V2 callback contract first and falls back to V1, returning null when the
        /// channel implements neither. The returned object is the key that Subscribe and
        /// Unsubscribe use.
        /// </summary>
        private object GetCallbackChannelObject(OperationContext context)
        {
            object result = null;
            if (ServerLinqExtensions.TryGetCallbackChannel<Client.Service.V2.IAPIServiceCallback>(context, out result))
                return result;
            if (ServerLinqExtensions.TryGetCallbackChannel<Client.Service.V1.IAPIServiceCallback>(context, out result))
                return result;
            return null;
        }

        public List<Notification> GetNotifications()
        {
            return this.MakeAPIServiceCall<List<Notification>>(() =>
            {
                var list = Manager.GetManager().UserManager.GetNotifications();
                // GetNotificationList keeps a null list as null and turns each message into a
                // Notification, in order.
                return GetNotificationList(list);
            });
        }

        public void MarkNotificationAsRead(string messageId)
        {
            MakeAPIServiceCall(() =>
            {
                Manager.GetManager().UserManager.MarkNotificationAsRead(messageId);
            });
        }

        #region " Conversion"

        /// <summary>
        /// Copies the four file fields; null input yields null, so list conversions keep a slot for
        /// it.
        /// </summary>
        private ConnectUserFile ConvertToConnectUserFile(WSGConnectUserFile wsg)
        {
            if (wsg == null) return null;

            return new ConnectUserFile
            {
                Id = wsg.Id,
                FileName = wsg.FileName,
                DateModified = wsg.DateModified,
                Size = wsg.Size
            };
        }

        private List<Notification> GetNotificationList(List<INotificationMessage> list)
        {
            // A null source gives null, but an empty source gives an empty list, unlike
            // GetFolderInfo and GetFileInfo.
            if (list == null) return null;

            var dlist = new List<Notification>();
            foreach (var nm in list)
            {
                bool isRead;
                // IsRead arrives as text. bool.TryParse accepts "true" or "False" in any letter
                // case, and anything else, including null or "1", is treated as unread.
                if (!bool.TryParse(nm.IsRead, out isRead))
                    isRead = false;

                // create xml for url
                var xDoc = new XDocument(new XElement("notification", new XElement("url", nm.Url)));

                var newNotification = new Notification
                {
                    MessageId = nm.Id,
                    CreatedDate = nm.CreatedDate,
                    IsRead = isRead,
                    Subject = nm.ShortMessage,
                    TopicName = nm.TopicName,
                    Url = nm.Url,
                    MessageContent = xDoc.ToString()
                };

                dlist.Add(newNotification);
            }

            return dlist;
        }

        /// <summary>
        /// Converts each file in source order. Null elements become null entries, and a null
        /// collection returns null.
        /// </summary>
        private List<ConnectUserFile> GetFileInfoList(IEnumerable<WSGConnectUserFile> collection)
        {
            if (collection == null) return null;

            List<ConnectUserFile> list = new List<ConnectUserFile>();

            foreach (WSGConnectUserFile file in collection)
            {
                list.Add(ConvertToConnectUserFile(file));
            }

            return list;
        }

        /// <summary>
        /// Copies the WSG project into the V1 ProjectInfo field for field; null input returns null.
        /// </summary>
        private ProjectInfo ConvertToProjectInfo(WSGProjectInfo wsg)
        {
            if (wsg == null) return null;

            return new ProjectInfo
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

        /// <summary>
        /// Builds a V1 folder record from a share folder. The string InstanceId is parsed to a
        /// Guid; text that is not a Guid, such as "abc", leaves Guid.Empty instead of throwing.
        /// </summary>
        private Client.Service.V1.Model.FolderInfo ConvertToRootFolderInfo(ProjectShareFolderInfo project)
        {
            if (project == null) return null;
            var instanceId = Guid.Empty;
            Guid.TryParse(project.InstanceId, out instanceId);
            return new Client.Service.V1.Model.FolderInfo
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
        /// Works like ConvertToRootFolderInfo but also copies ContentType and parses
        /// ParentRelationshipId. Each id is parsed on its own, so one malformed id leaves only that
        /// field as Guid.Empty.
        /// </summary>
        private Client.Service.V1.Model.FolderInfo ConvertToFolderInfo(ProjectShareFolderInfo folder)
        {
            if (folder == null) return null;

            var instanceId = Guid.Empty;
            Guid.TryParse(folder.InstanceId, out instanceId);

            var parentRelationshipId = Guid.Empty;
            Guid.TryParse(folder.ParentRelationshipId, out parentRelationshipId);

            return new Client.Service.V1.Model.FolderInfo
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
                ParentRelationshipGuid = parentRelationshipId
            };
        }

        /// <summary>
        /// Builds a V1 file record. Both ids are parsed to Guids with the same Guid.Empty fallback,
        /// and the remaining fields are copied as they are.
        /// </summary>
        private Client.Service.V1.Model.FileInfo ConvertToFileInfo(ProjectShareFileInfo file)
        {
            if (file == null) return null;

            var instanceId = Guid.Empty;
            Guid.TryParse(file.InstanceId, out instanceId);

            var parentRelationshipId = Guid.Empty;
            Guid.TryParse(file.ParentRelationshipId, out parentRelationshipId);

            return new Client.Service.V1.Model.FileInfo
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
                ParentRelationshipGuid = parentRelationshipId
            };
        }

        #endregion

        #region " Conversion v2"

        /// <summary>
        /// The V2 model takes InstanceId directly from the source, without the Guid parsing that
        /// the V1 conversions perform.
        /// </summary>
        private FolderInfo ConvertToRootFolderInfoV2(IProjectShareFolderInfo project)
        {
            if (project == null) return null;
            return new FolderInfo
            {
                InstanceId = project.InstanceId,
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
        /// Copies the same fields as the root version plus ContentType, ParentRelationshipId,
        /// Deleted and Name.
        /// </summary>
        private FolderInfo ConvertToFolderInfoV2(IProjectShareFolderInfo folder)
        {
            if (folder == null) return null;

            return new FolderInfo
            {
                InstanceId = folder.InstanceId,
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
                ParentRelationshipId = folder.ParentRelationshipId,
                Deleted = folder.Deleted,
                Name = folder.Name
            };
        }

        private FileInfo ConvertToFileInfoV2(IProjectShareFileInfo file)
        {
            if (file == null) return null;

            // The result's CustomProperties is never null. It is empty when the source has none or
            // a null list; otherwise it holds one copy per source property with Name, Value and
            // IsDeleted.
            var customProperties = new List<CustomProperty>();
            if (file.CustomProperties != null)
                file.CustomProperties.ForEach(cp => customProperties.Add(new CustomProperty { Name = cp.Name, Value = cp.Value, IsDeleted = cp.IsDeleted }));

            return new FileInfo
            {
                InstanceId = file.InstanceId,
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
                ParentRelationshipId = file.ParentRelationshipId,
                CustomProperties = customProperties,
                Deleted = file.Deleted,
                Name = file.Name,
                Locked = file.Locked
            };
        }

        /// <summary>
        /// Keeps order and null elements. An empty collection gives an empty list and a null one
        /// gives null.
        /// </summary>
        private List<ProjectInfo> GetProjectInfoList(IEnumerable<WSGProjectInfo> collection)
        {
            if (collection == null) return null;

            List<ProjectInfo> list = new List<ProjectInfo>();

            foreach (WSGProjectInfo project in collection)
            {
                list.Add(ConvertToProjectInfo(project));
            }
            return list;
        }

        private List<FolderInfo> GetRootFolderInfo(IEnumerable<ProjectShareFolderInfo> projects)
        {
            // A null sequence gives null and an empty one gives an empty list. Each item goes
            // through the V2 root-folder conversion.
            if (projects == null) return null;

            List<FolderInfo> list = new List<FolderInfo>();

            foreach (ProjectShareFolderInfo project in projects)
            {
                list.Add(ConvertToRootFolderInfoV2(project));
            }
            return list;
        }

        private List<FolderInfo> GetFolderInfo(IEnumerable<IProjectShareFolderInfo> folders)
        {
            // Count() enumerates the sequence once and the loop enumerates it again, so the source
            // is walked twice. For zero items the method returns null rather than an empty list.
            if (folders == null || folders.Count() == 0) return null;

            List<FolderInfo> list = new List<FolderInfo>();

            foreach (IProjectShareFolderInfo folder in folders)
            {
                list.Add(ConvertToFolderInfoV2(folder));
            }
            return list;
        }

        private List<FileInfo> GetFileInfo(IEnumerable<IProjectShareFileInfo> files)
        {
            // Follows the same two-pass rule as GetFolderInfo: null or zero files give null, and
            // three files give a three-item list in source order.
            if (files == null || files.Count() == 0) return null;

            List<FileInfo> list = new List<FileInfo>();

            foreach (IProjectShareFileInfo file in files)
            {
                list.Add(ConvertToFileInfoV2(file));
            }
            return list;
        }

        #endregion

        /// <summary>
        /// Does the same as CreateShareRootFolder(string) below: it creates the root folder through
        /// the user manager and returns that bool, without listing any folders.
        /// </summary>
        public bool CreateShareRootFolderGetFolders(string projectGuid)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                return this.MakeAPIServiceCall(() =>
                {
                    return Manager.GetManager().UserManager.CreateShareRootFolder(projectGuid);
                });
            }
        }

        public bool CreateShareRootFolder(string projectGuid)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                return this.MakeAPIServiceCall(() =>
                {
                    return Manager.GetManager().UserManager.CreateShareRootFolder(projectGuid);
                });
            }
        }

        public string CreateShareFolder(string name, string parentId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                return this.MakeAPIServiceCall(() =>
                {
                    return Manager.GetManager().UserManager.CreateShareFolder(name, parentId);
                });
            }
        }

        public string CreateShareFile(string fileName, string filePath, string parentId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                return this.MakeAPIServiceCall(() =>
                {
                    return Manager.GetManager().UserManager.CreateShareFile(fileName, filePath, parentId);
                });
            }
        }

        /// <summary>
        /// There is no affiliation check here, only the session check inside MakeAPIServiceCall, so
        /// false means either no session or the manager's own result.
        /// </summary>
        public bool CreateSyncFolder(string folderId, string projectId)
        {
            return MakeAPIServiceCall(() =>
            {
                return Manager.GetManager().UserManager.CreateSyncFolder(folderId, projectId);
            });
        }

        public bool DeleteSyncFolder(string folderId, string projectId)
        {
            return MakeAPIServiceCall(() =>
            {
                return Manager.GetManager().UserManager.DeleteSyncFolder(folderId, projectId);
            });
        }
        public List<string> GetSyncProjects()
        {
            // Returns the manager's list unchanged, or null when no session is active.
            return this.MakeAPIServiceCall<List<string>>(() =>
            {
                return Manager.GetManager().UserManager.GetSyncProjects();
            });
        }

        // This is used only for automated integration tests
        public void SyncNow()
        {
             // Calls Services.TestSyncNow directly, outside MakeAPIServiceCall. No header
             // validation, session check or fault mapping applies to it.
             Services.TestSyncNow();
        }

        public bool UpdateShareFolder(string instanceId, string folderName, string folderDesc)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                return this.MakeAPIServiceCall(() =>
                {
                    return Manager.GetManager().UserManager.UpdateShareFolder(instanceId.ToString(), folderName, folderDesc);
                });
            }
        }

        /// <summary>
        /// The overloads that take projectGuid pass it to the user manager alongside the item id;
        /// the shorter overloads leave it out.
        /// </summary>
        public bool UpdateShareFolder(string instanceId, string projectGuid, string folderName, string folderDesc)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                return this.MakeAPIServiceCall(() =>
                {
                    return Manager.GetManager().UserManager.UpdateShareFolder(instanceId, projectGuid, folderName, folderDesc);
                });
            }
        }

        public bool UpdateShareFile(string instanceId, string fileName, string fileDesc)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {

                return this.MakeAPIServiceCall(() =>
                {
                    return Manager.GetManager().UserManager.UpdateShareFile(instanceId.ToString(), fileName, fileDesc);
                });
            }
        }

        public bool DeleteShareFolder(string instanceId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {

                return this.MakeAPIServiceCall(() =>
                {
                    return Manager.GetManager().UserManager.DeleteShareFolder(instanceId.ToString());
                });
            }
        }
        public bool DeleteShareFolder(string instanceId, string projectGuid)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {

                return this.MakeAPIServiceCall(() =>
                {
                    return Manager.GetManager().UserManager.DeleteShareFolder(instanceId, projectGuid);
                });
            }
        }

        public bool DeleteShareFile(string instanceId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {

                return this.MakeAPIServiceCall(() =>
                {
                    return Manager.GetManager().UserManager.DeleteShareFile(instanceId);
                });
            }
        }

        public bool DeleteShareFile(string instanceId, string projectGuid)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {

                return this.MakeAPIServiceCall(() =>
                {
                    return Manager.GetManager().UserManager.DeleteShareFile(instanceId, projectGuid);
                });
            }
        }

        public bool DoesShareRootFolderExist(string projectGuid)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                return this.MakeAPIServiceCall<bool>(() =>
                {
                    return Manager.GetManager().UserManager.DoesShareRootFolderExist(projectGuid);
                });
            }
        }

        /// <summary>
        /// These Guid-based V1 listings delegate to APIServiceV1, while the string-based ones above
        /// build V2 models through this class's conversion helpers.
        /// </summary>
        public List<Client.Service.V1.Model.FolderInfo> GetFolders(Guid instanceId)
        {
            return m_apiServiceV1.GetFolders(instanceId);
        }

        public List<Client.Service.V1.Model.FileInfo> GetFiles(Guid instanceId)
        {
            return m_apiServiceV1.GetFiles(instanceId);
        }

        public List<Client.Service.V1.Model.FileInfo> GetMRUFiles()
        {
            return m_apiServiceV1.GetMRUFiles();
        }

        /// <summary>
        /// The move, recycle-bin and restore operations below have no affiliation check and rely
        /// only on the session check. Without a session they return false without calling the
        /// manager.
        /// </summary>
        public bool MoveShareFolder(string folderId, string parentFolderId)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.MoveShareFolder(folderId, parentFolderId);
            });
        }

        public bool MoveShareFolder(string folderId, string projectGuid, string parentFolderId)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.MoveShareFolder(folderId, projectGuid, parentFolderId);
            });
        }

        public bool MoveShareFile(string fileId, string parentFolderId)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.MoveShareFile(fileId, parentFolderId);
            });
        }

        public bool MoveShareFile(string fileId, string projectGuid, string parentFolderId)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.MoveShareFile(fileId, projectGuid, parentFolderId);
            });
        }

        public bool MoveShareFolderToRecycleBin(string folderId)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.MoveShareFolderToRecycleBin(folderId);
            });
        }
        public bool MoveShareFolderToRecycleBin(string folderId, string projectGuid)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.MoveShareFolderToRecycleBin(folderId, projectGuid);
            });
        }

        public bool MoveShareFileToRecycleBin(string fileId)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.MoveShareFileToRecycleBin(fileId);
            });
        }

        public bool MoveShareFileToRecycleBin(string fileId, string projectGuid)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.MoveShareFileToRecycleBin(fileId, projectGuid);
            });
        }

        public bool RestoreShareFolder(string folderId)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.RestoreShareFolder(folderId);
            });
        }
        public bool RestoreShareFolder(string folderId, string projectGuid)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.RestoreShareFolder(folderId, projectGuid);
            });
        }

        public bool RestoreShareFile(string fileId)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.RestoreShareFile(fileId);
            });
        }

        public bool RestoreShareFile(string fileId, string projectGuid)
        {
            return this.MakeAPIServiceCall<bool>(() =>
            {
                return Manager.GetManager().UserManager.RestoreShareFile(fileId, projectGuid);
            });
        }

        /// <summary>
        /// Returns the user manager's string result, or null when no session is active. No
        /// affiliation check is made here.
        /// </summary>
        public string CreateShareFolder(string folderName, string parentId, string projectGuid)
        {
            return this.MakeAPIServiceCall<string>(() =>
            {
                return Manager.GetManager().UserManager.CreateShareFolder(folderName, parentId, projectGuid);
            });
        }

        /// <summary>
        /// Converts the V2 CustomProperty list to the CloudLib model before the call. A null list
        /// becomes an empty list, so the manager never receives null for it.
        /// </summary>
        public string CreateShareFile(string fileName, string projectGuid, string filePath, string parentId, List<CustomProperty> fileCustomProperties)
        {
            return this.MakeAPIServiceCall<string>(() =>
            {
                var customProperties = new List<Client.CloudLib.Model.CustomProperty>();
                if (fileCustomProperties != null)
                    fileCustomProperties.ForEach(cp => customProperties.Add(new Client.CloudLib.Model.CustomProperty { Name = cp.Name, Value = cp.Value, IsDeleted = cp.IsDeleted }));

                return Manager.GetManager().UserManager.CreateShareFile(fileName, projectGuid, filePath, parentId, customProperties);
            });
        }

        /// <summary>
        /// Uses the same conversion as CreateShareFile but returns the Guid the manager gives back.
        /// With no session the caller receives Guid.Empty.
        /// </summary>
        public Guid CreateShareFileAsync(string fileName, string projectGuid, string filePath, string parentId, List<CustomProperty> fileCustomProperties)
        {
            return this.MakeAPIServiceCall<Guid>(() =>
            {
                var customProperties = new List<Client.CloudLib.Model.CustomProperty>();
                if (fileCustomProperties != null)
                    fileCustomProperties.ForEach(cp => customProperties.Add(new Client.CloudLib.Model.CustomProperty { Name = cp.Name, Value = cp.Value, IsDeleted = cp.IsDeleted }));

                return Manager.GetManager().UserManager.CreateShareFileAsync(fileName, projectGuid, filePath, parentId, customProperties);
            });
        }


        /// <summary>
        /// A project-scoped listing that, like the other list methods, returns null for an empty
        /// folder.
        /// </summary>
        public List<FileInfo> GetFiles(string instanceId, string projectGuid)
        {
            return this.MakeAPIServiceCall<List<FileInfo>>(() =>
            {
                var fileInfo = Manager.GetManager().UserManager.GetFiles(instanceId, projectGuid);
                return GetFileInfo(fileInfo);
            });
        }

        public List<FolderInfo> GetFolders(string instanceId, string projectGuid)
        {
            return this.MakeAPIServiceCall<List<FolderInfo>>(() =>
            {
                var fileInfo = Manager.GetManager().UserManager.GetFolders(instanceId, projectGuid);
                return GetFolderInfo(fileInfo);
            });
        }

        /// <summary>
        /// EnableAdHocChangeset is forwarded unchanged after the custom-property conversion.
        /// </summary>
        public bool UpdateShareFile(string fileId, string projectGuid, string fileName, string description, List<CustomProperty> fileCustomProperties, bool EnableAdHocChangeset)
        {
            return this.MakeAPIServiceCall(() =>
            {
                var customProperties = new List<Client.CloudLib.Model.CustomProperty>();
                if (fileCustomProperties != null)
                    fileCustomProperties.ForEach(cp => customProperties.Add(new Client.CloudLib.Model.CustomProperty { Name = cp.Name, Value = cp.Value, IsDeleted = cp.IsDeleted }));

                return Manager.GetManager().UserManager.UpdateShareFile(fileId, projectGuid, fileName, description, customProperties, EnableAdHocChangeset);
            });
        }

        public List<FileInfo> GetRecycleBinFiles(string projectGuid)
        {
            return this.MakeAPIServiceCall<List<FileInfo>>(() =>
            {
                var fileInfo = Manager.GetManager().UserManager.GetRecycleBinFiles(projectGuid);
                return GetFileInfo(fileInfo);
            });
        }

        public List<FolderInfo> GetRecycleBinFolders(string projectGuid)
        {
            return this.MakeAPIServiceCall<List<FolderInfo>>(() =>
            {
                var fileInfo = Manager.GetManager().UserManager.GetRecycleBinFolders(projectGuid);
                return GetFolderInfo(fileInfo);
            });
        }

        public List<FolderInfo> SearchFolders(string projectGuid, string path, string searchString)
        {
            return this.MakeAPIServiceCall<List<FolderInfo>>(() =>
            {
                var folderInfo = Manager.GetManager().UserManager.SearchFolders(projectGuid, path, searchString);
                return GetFolderInfo(folderInfo);
            });
        }

        /// <summary>
        /// modifiedTime defaults to null and is passed to the manager as given. The overload above
        /// takes a search string instead.
        /// </summary>
        public List<FolderInfo> SearchFolders(string projectGuid, string path, DateTime? modifiedTime = null)
        {
            return this.MakeAPIServiceCall<List<FolderInfo>>(() =>
            {
                var folderInfo = Manager.GetManager().UserManager.SearchFolders(projectGuid, path, modifiedTime);
                return GetFolderInfo(folderInfo);
            });
        }

        public List<FileInfo> SearchFiles(string projectGuid, string path, string searchString, string contentType)
        {
            return this.MakeAPIServiceCall<List<FileInfo>>(() =>
            {
                var fileInfo = Manager.GetManager().UserManager.SearchFiles(projectGuid, path, searchString, contentType);
                return GetFileInfo(fileInfo);
            });
        }

        public List<FileInfo> SearchFiles(string projectGuid, string path, DateTime? modifiedTime = null)
        {
            return this.MakeAPIServiceCall<List<FileInfo>>(() =>
            {
                var fileInfo = Manager.GetManager().UserManager.SearchFiles(projectGuid, path, modifiedTime);
                return GetFileInfo(fileInfo);
            });
        }

        /// <summary>
        /// Asks the manager for the operation's status and converts it with Convert(). When the
        /// manager returns null, the caller receives null.
        /// </summary>
        public Client.Service.V2.Model.AsyncOperationInfo GetAsyncOperationInfo(Guid asyncOperationId)
        {
            return this.MakeAPIServiceCall(() =>
            {
                var wsgAsyncOp = Manager.GetManager().GetAsyncOperationStatus(asyncOperationId);
                return wsgAsyncOp != null ? wsgAsyncOp.Convert() : null;
            });
        }

        public string GetProjectFolderPath(string projectId)
        {
            // Creates a new SyncProjectDbExtensions on each call and returns its folder path for
            // the project, subject to the usual session check.
            return this.MakeAPIServiceCall(() => new Bentley.Connect.Client.ProjectShareSync.projectShareExtensions.SyncProjectDbExtensions().GetProjectFolderPath(projectId));
        }

        /// <summary>
        /// Like unlocking below, locking is guarded by both the affiliation check and the session
        /// check and returns the manager's bool.
        /// </summary>
        public bool LockShareFile(string projectId, string fileId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {

                return this.MakeAPIServiceCall<bool>(() =>
                {
                    return Manager.GetManager().UserManager.LockShareFile(projectId, fileId);
                });
            }
        }
        public bool UnlockShareFile(string projectId, string fileId)
        {
            if (!IsUserAssociatedToAccount())
            {
                throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.USER_NOT_AFFILIATED, "This API is not available for unaffiliated users"));
            }
            else
            {
                return this.MakeAPIServiceCall<bool>(() =>
                {
                    return Manager.GetManager().UserManager.UnlockShareFile(projectId, fileId);
                });
            }
        }

        /// <summary>
        /// generation and releaseLabel default to null and are passed through as given. With no
        /// active session the navigation is skipped without a fault.
        /// </summary>
        public void NavigateToSpecifiedPage(string pageName, int productID, string generation = null, string releaseLabel = null)
        {
            MakeAPIServiceCall(() =>
            {
                Client.Service.Server.Services.NavigateToCCPage(pageName, productID, generation, releaseLabel);
            });
        }

        public string GetAccountContentName()
        {
            return MakeAPIServiceCall(() =>
            {
                return Client.Service.Server.Services.GetAccountContentName();
            });
        }

        /// <summary>
        /// Forwards the token-request parameters unchanged and returns the manager's bool. With no
        /// active session it returns false without starting a request.
        /// </summary>
        public bool InitiateTokenRequest(string clientId, List<string> scopes, string redirectUri, string codeChallenge, string state)
        {
            return MakeAPIServiceCall(() =>
            {
                return Manager.GetManager().UserManager.InitiateTokenRequest(clientId, scopes, redirectUri, codeChallenge, state);
            });
        }
        #endregion

    }
}
