/*
 * Acts as an in-process client for a local license service: each request crosses a WCF duplex
 * channel, which is a named pipe or, when normal-session-over-HTTP mode is on, a dual HTTP
 * binding. Most public methods hand a delegate to MakeAPIServiceCall, which first runs
 * VerifyConnection to start the service if needed. It then opens a fresh channel, runs the
 * delegate and closes the channel, retrying when the endpoint is not found. Methods that start a
 * license also register a per-usage heartbeat in a static map, which reports usage every minute
 * until a stop call removes it. Event listeners get service callbacks through this object, which
 * is the duplex callback instance; a long-lived callback channel and a one-second timer keep that
 * subscription alive.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Xml;

using Microsoft.Win32;

using Common.Logging;

using Bentley.Licensing.Client.API.Utils;
using Bentley.Licensing.Client.API.V1.Interface;
using Bentley.Licensing.Common;
using Bentley.Licensing.ServiceInterface;
using Bentley.Licensing.ServiceInterface.V1;
using ApplicationHeartbeatMap = Bentley.Licensing.Client.API.Utils.ApplicationHeartbeatMap;
using FlsResetMode = Bentley.Licensing.ServiceInterface.V1.FlsResetMode;
using ApplicationHeartbeatMapEntry = Bentley.Licensing.Client.API.Utils.ApplicationHeartbeatMapEntry;
using LicenseServiceInfo = Bentley.Licensing.Client.API.Utils.LicenseServiceInfo;
using OSInfo = Bentley.Select.Shareable.OSInfo;


namespace Bentley.Licensing.Client.API.V1
{
    using Retry = Bentley.Licensing.Client.API.Utils.Retry;
    /// <summary>
    /// Exposed to COM with a fixed GUID and ProgId and no generated class interface, so COM callers
    /// reach it only through the interfaces it implements. Because GetAPIServiceClient_Base wraps
    /// this object in the InstanceContext, service callbacks on IAPILicenseCallback, such as
    /// EventRaised, arrive here.
    /// </summary>
    [ComVisible(true)]
    [Guid("AFF4DD5E-7423-4EBE-8D2F-8D82CFD6F839")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("API.V1.ServiceClientAPI")]
    public class ServiceClientAPI : IAPILicenseCallback, IServiceClient, IDisposable
    {
        /// <summary>
        /// Created once when the type loads, so it is one value per process shared by every
        /// instance. It is sent to the service in StartServerHeartbeat and changes on every process
        /// start.
        /// </summary>
        private static readonly Guid ClientApiId = Guid.NewGuid();
        private static ILog s_logger = new ApiLogger();
    
        /// <summary>
        /// Static, so heartbeats started by one instance are visible to every other instance.
        /// Dispose on any instance clears the whole map, which also ends heartbeats that other
        /// instances started.
        /// </summary>
        private static ApplicationHeartbeatMap s_applicationHeartbeatMap = new ApplicationHeartbeatMap();
        /// <summary>
        /// One value per process. GetSessionId returns it, it travels in the ClientSessionId
        /// address header, and GetProcessInformation puts it in each ProcessRecord.
        /// </summary>
        private static Guid s_sessionId = Guid.NewGuid();
        /// <summary>
        /// Per-usage counts used only by the on-behalf-of start and stop pair.
        /// StartLicenseOnBehalfOf adds one, StopLicenseOnBehalfOf takes one away, and the service
        /// stop runs only once the count falls to zero or below.
        /// </summary>
        private static ConcurrentDictionary<Guid, int> s_licenseReferenceCountMap = new ConcurrentDictionary<Guid, int>();
        
        /// <summary>
        /// Joined with the install folder read from the registry in GetClientLocation to form the
        /// full path of the service executable that StartLicenseService launches.
        /// </summary>
        private string ExecutableName = "Bentley.Licensing.Service.exe";
        /// <summary>
        /// Filled lazily by ClientIdentification and then reused, so the identification keeps the
        /// timestamp of its first use for the life of the instance.
        /// </summary>
        private string m_clientIdentification = null;
        private ApiHelper m_apiHelper = null;
        /// <summary>
        /// Replaced on every GetAPIServiceClient_Base call, so it holds the channel most recently
        /// created by any operation on this instance, not necessarily the one a given call is
        /// using.
        /// </summary>
        private ILicenseService cachedChannel;
        /// <summary>
        /// Replaced along with cachedChannel. Callers read its endpoint binding's CloseTimeout when
        /// they close a per-call channel, and DisposeCachedChannelAndFactory closes or aborts
        /// whatever factory it holds last.
        /// </summary>
        private DuplexChannelFactory<ILicenseService> cachedFactory;

        /// <summary>
        /// Listeners that receive each service event through EventRaised. AddClientEventListener
        /// skips a listener that is already present, so each one is called once per event.
        /// </summary>
        private List<ILicensingEvents> m_listeners = new List<ILicensingEvents>();
        /// <summary>
        /// The long-lived channel used for Subscribe. Unlike the per-call channels in
        /// MakeAPIServiceCall it is not closed after use, so the service can keep calling back
        /// through it.
        /// </summary>
        private ILicenseService m_callbackClient = null;
        /// <summary>
        /// Set by the first AddClientEventListener after the subscription step has run, including
        /// when that step swallowed an error. It stops later listener adds from subscribing again
        /// and lets EventRefresh do work; Dispose clears it.
        /// </summary>
        private bool m_isInstanceRegisteredForEvents = false;
        /// <summary>
        /// Cache for ClientAddressHeaders, so the header array is built once per instance and
        /// reused on every endpoint address.
        /// </summary>
        private AddressHeader[] m_clientAddressHeaders = null;

        /// <summary>
        /// Time each distinct message text was last written by LogStagger. The dictionary gains one
        /// entry for every distinct string and never removes any.
        /// </summary>
        private static readonly ConcurrentDictionary<string, DateTime> LastLogged = new ConcurrentDictionary<string, DateTime>();

        /// <summary>
        /// Subkey under HKLM that holds the API caching switch and timeout read by the two methods
        /// below.
        /// </summary>
        private static string RegKeyBentleyDesktopClient = @"Software\Bentley\BentleyDesktopClient";

        #region REGISTRY
        /// <summary>
        /// Any nonzero integer enables caching. A missing value, or one whose registry type does
        /// not box to int, makes the "as int?" cast yield null, which becomes 0 and so turns
        /// caching off.
        /// </summary>
        protected static bool GetIsApiCachingEnabled()
        {
            int enableCaching = (RegistryHelper.GetRegistryValueAndCache("HKLM", RegKeyBentleyDesktopClient, "ConnectAPI_EnableCaching") as int?) ?? 0;
            return enableCaching != 0;
        }

        /// <summary>
        /// Falls back to 24 * 60 = 1440 minutes, one day, when the value is missing or is not an
        /// integer.
        /// </summary>
        protected static int GetApiCacheTimeOutInMinutes()
        {
            return (RegistryHelper.GetRegistryValueAndCache("HKLM", RegKeyBentleyDesktopClient, "ConnectAPI_CacheTimeoutMinutes") as int?) ?? (int)(24 * 60);
        }
        
        /// <summary>
        /// A nonzero integer flag selects the per-session BMAP pipe endpoint.
        /// GetServiceEndpointAddress checks this flag before every other endpoint choice.
        /// </summary>
        protected static bool IsBMAP()
        {
            bool isBMAP = (RegistryHelper.GetRegistryValueAndCache("HKLM", @"Software\Bentley\LicenseService", "IsBMAP") as int?).GetValueOrDefault() != 0;
            return isBMAP;
        }
        #endregion // REGISTRY

        #region SERVICE CLIENT ENDPOINTS
        protected string HTTP_API_SERVICE_ENDPOINT => $"http://localhost:{DesktopApiRunMode.GetXUserSessionPort()}/licenseservice/client/apiservice";
        /// <summary>
        /// Appends the Windows session id of the current process, so each logged-on session reaches
        /// its own path; session 2 yields ".../licenseservice/client/apiservice/2". The port comes
        /// from DesktopApiRunMode.
        /// </summary>
        protected string NORMAL_SESSION_HTTP_API_SERVICE_ENDPOINT => $"http://localhost:{DesktopApiRunMode.GetNormalSessionOverHttpCcPort()}/licenseservice/client/apiservice/{Process.GetCurrentProcess().SessionId}";
        /// <summary>
        /// Default named-pipe endpoint, chosen when no BMAP, SYSTEM or HTTP condition applies.
        /// </summary>
        private string NET_PIPE_API_SERVICE_ENDPOINT => "net.pipe://localhost/licenseservice/client/apiservice";
        /// <summary>
        /// Pipe endpoint used when the process runs as LocalSystem.
        /// </summary>
        private string NET_PIPE_API_SERVICE_SYSTEM_ENDPOINT => "net.pipe://localhost/licenseservice/client/SYSTEMapiservice";
        /// <summary>
        /// Per-session pipe endpoint like the HTTP one, with the current process's session id as
        /// the last path segment.
        /// </summary>
        private string NET_PIPE_API_SERVICE_BMAP_ENDPOINT => $"net.pipe://localhost/licenseservice/client/BMAPapiservice/{Process.GetCurrentProcess().SessionId}";
        #endregion // SERVICE CLIENT ENDPOINTS
    
        #region MESSAGES
        private string MSG_NULL_API_SERVICE_CLIENT => "Failed to get API Service Client!";
        #endregion // MESSAGES

        #region PROPERTIES
        private string ClientApiAssemblyVersion
        {
            get
            {
                string assemblyFilePath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                FileVersionInfo assemblyVersion = FileVersionInfo.GetVersionInfo(assemblyFilePath);
                return $"{assemblyVersion.FileMajorPart}.{assemblyVersion.FileMinorPart}.{assemblyVersion.FileBuildPart}.{assemblyVersion.FilePrivatePart}";
            }
        }

        /// <summary>
        /// CodeBase is a file URI; converting it through Uri.LocalPath gives a normal file-system
        /// path, including unescaped characters such as spaces.
        /// </summary>
        private string ClientApiAssemblyPath => new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;

        /// <summary>
        /// Built on first use as "PID_PROCESSNAME_timestamp" and upper-cased; process 1234 named
        /// "myapp" yields "1234_MYAPP_" followed by month, day, year, "T", hour, minute and second.
        /// The FFF specifier drops trailing zero fraction digits, so the millisecond part can be
        /// shorter or absent.
        /// </summary>
        private string ClientIdentification
        {
            get
            {
                if (m_clientIdentification != null)
                {
                    return m_clientIdentification;
                }

                // Local time, not UTC, so the identification reflects the machine's clock and time
                // zone.
                DateTime now = DateTime.Now;
                m_clientIdentification = $"{Process.GetCurrentProcess().Id}_{Process.GetCurrentProcess().ProcessName}_{now.ToString(@"MMddyyyyTHHmmss.FFF", CultureInfo.InvariantCulture)}".ToUpper(); ;
                return m_clientIdentification;
            }
        }

        /// <summary>
        /// Sent as SOAP address headers on every endpoint, so the service can tell which process,
        /// client assembly, host executable and session is calling. Built once; a later change to
        /// the HTTP mode does not alter the cached array.
        /// </summary>
        private AddressHeader[] ClientAddressHeaders
        {
            get
            {
                if (m_clientAddressHeaders != null)
                {
                    return m_clientAddressHeaders;
                }

                s_logger.Debug("ClientId=" + ClientIdentification);

                // All values are read at build time. The two host-executable entries come from
                // Process.MainModule and GetApplicationVersion, and the session id is the static
                // per-process GUID.
                List<AddressHeader> addressHeaders = new List<AddressHeader>()
                {
                    AddressHeader.CreateAddressHeader("ClientIdentification", string.Empty, ClientIdentification),
                    AddressHeader.CreateAddressHeader("ClientApiAssemblyPath", string.Empty, ClientApiAssemblyPath),
                    AddressHeader.CreateAddressHeader("ClientApiAssemblyVersion", string.Empty, ClientApiAssemblyVersion),
                    AddressHeader.CreateAddressHeader("ClientCallingAssemblyPath", string.Empty, Process.GetCurrentProcess().MainModule.FileName),
                    AddressHeader.CreateAddressHeader("ClientCallingAssemblyVersion", string.Empty, GetApplicationVersion()),
                    AddressHeader.CreateAddressHeader("ClientSessionId", string.Empty, GetSessionId()),
                };

                // The identity header is added only in normal-session-over-HTTP mode, so pipe
                // clients send six headers and HTTP clients send seven.
                if(DesktopApiRunMode.IsNormalSessionOverHttpEnabled())
                {
                    addressHeaders.Add(AddressHeader.CreateAddressHeader("ClientNormalSessionOverHttpIdentity", string.Empty, DesktopApiRunMode.GetNormalSessionOverHttpIdentity().ToString()));
                }

                m_clientAddressHeaders = addressHeaders.ToArray();
                return m_clientAddressHeaders;
            }
        }

        /// <summary>
        /// Send timeout default in minutes, used by GetServiceBinding when neither the registry nor
        /// app settings give ConnectAPI_SendTimeout.
        /// </summary>
        private static readonly int DEFAULT_SENDTIMEOUT_IN_MINUTES = 60; // time should be large enough to cover prompts and browser stuff, checkedout
        /// <summary>
        /// Receive timeout default of 1440 minutes, used the same way for
        /// ConnectAPI_ReceiveTimeout.
        /// </summary>
        private static readonly int DEFAULT_RECEIVETIMEOUT_IN_MINUTES = 1440; // again, time should be large enough to cover prompts -- 24 hours, for checked out
        /// <summary>
        /// Pipe MaxConnections used when the ConnectAPI_MaxConnections app setting is missing or
        /// not an integer.
        /// </summary>
        private static readonly int DEFAULT_MAXIMUM_CONNECTIONS = 200;

        /// <summary>
        /// Read from app settings on every binding creation, so a config change takes effect for
        /// channels created after it.
        /// </summary>
        private int MaxConnections
        {
            get
            {
                string value = System.Configuration.ConfigurationManager.AppSettings["ConnectAPI_MaxConnections"];
                int intValue = DEFAULT_MAXIMUM_CONNECTIONS;
                // int.TryParse writes 0 to intValue when it fails, so the default must be returned
                // explicitly rather than relying on the earlier assignment.
                if (string.IsNullOrEmpty(value) || !int.TryParse(value, out intValue))
                {
                    return DEFAULT_MAXIMUM_CONNECTIONS;
                }

                return intValue;
            }
        }

        /// <summary>
        /// Precedence is registry first, then app settings, then the default. For example, a
        /// registry string "90" gives 90 minutes whatever the config says; no registry value with
        /// config "30" gives 30; neither gives defaultValueInMinutes.
        /// </summary>
        private TimeSpan GetTimeoutValue(string appSettingName, int defaultValueInMinutes)
        {
            string value = System.Configuration.ConfigurationManager.AppSettings[appSettingName];
            int intValue = defaultValueInMinutes; 

            // Cast with "as string", so only a string registry value counts; a DWORD value yields
            // null and falls through to the app setting.
            string ps1Value = RegistryHelper.GetRegistryValue(@"SOFTWARE\Bentley\LicenseService", appSettingName) as string;
            if (!string.IsNullOrEmpty(ps1Value) && int.TryParse(ps1Value, out intValue))
            {
                return new TimeSpan(0, intValue, 0);
            }

            // A failed TryParse on the registry value has already set intValue to 0, which is
            // harmless because this branch either replaces it with the parsed config value or
            // returns the default.
            if (string.IsNullOrEmpty(value) || !int.TryParse(value, out intValue))
            {
                return new TimeSpan(0, defaultValueInMinutes, 0);
            }

            return new TimeSpan(0, intValue, 0);
        }

        /// <summary>
        /// Builds a new binding on every call. It is a dual HTTP binding when
        /// normal-session-over-HTTP is enabled, otherwise an unsecured named-pipe binding. Both
        /// allow messages up to 50,000,000 bytes, and both get the send and receive timeouts
        /// applied after the branch.
        /// </summary>
        protected Binding GetServiceBinding()
        {
            Binding binding = null;

            if(DesktopApiRunMode.IsNormalSessionOverHttpEnabled())
            {
                // The service contract has callbacks, so HTTP needs the dual binding, which
                // carries a return channel. UseDefaultWebProxy is false so that localhost traffic
                // does not go through the system proxy, and the reader quotas are raised so large
                // strings and arrays deserialize.
                WSDualHttpBinding httpBinding = new WSDualHttpBinding()
                {
                    ReaderQuotas = new XmlDictionaryReaderQuotas
                    {
                        MaxStringContentLength = Int32.MaxValue,
                        MaxArrayLength = Int32.MaxValue,
                        MaxBytesPerRead = 4096,
                        MaxDepth = 32,
                        MaxNameTableCharCount = Int32.MaxValue
                    },
                    MaxReceivedMessageSize = 50000000,
                    UseDefaultWebProxy = false
                };

                binding = httpBinding;
            }
            else
            {
                // NetNamedPipeSecurityMode.None means the pipe carries no transport security.
                // MaxConnections limits concurrent pipe connections from this binding.
                NetNamedPipeBinding pipeBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
                {
                    MaxReceivedMessageSize = 50000000,
                    MaxConnections = MaxConnections
                };

                binding = pipeBinding;            

                // Logged through LogStagger because a binding is built for every service call, and
                // unthrottled logging would repeat this line on each one.
                LogStagger($"GetAPIServiceClient.MaximumConnections={pipeBinding.MaxConnections}");
            }

            // Both timeouts are set on the base Binding, so they apply to whichever binding was
            // chosen above.
            binding.SendTimeout = GetTimeoutValue("ConnectAPI_SendTimeout", DEFAULT_SENDTIMEOUT_IN_MINUTES);
            LogStagger($"GetAPIServiceClient.SendTimeout={binding.SendTimeout.TotalMinutes}");

            // The receive timeout is long by default so that the service can hold a call open
            // while it shows prompts or waits on a checkout.
            binding.ReceiveTimeout = GetTimeoutValue("ConnectAPI_ReceiveTimeout", DEFAULT_RECEIVETIMEOUT_IN_MINUTES);
            LogStagger($"GetAPIServiceClient.ReceiveTimeout={binding.ReceiveTimeout.TotalMinutes}");

            return binding;
        }

        // Logs a string no more often than secondsToWait seconds between logging off the same contents
        private void LogStagger(string logContents, int secondsToWait = 1)
        {
            // With secondsToWait 1, a message logged at t = 0 is skipped at t = 0.5 and logged
            // again at t = 1.2. Messages with different text, such as a changed timeout value, are
            // throttled separately.
            if (LastLogged.TryGetValue(logContents, out var logTime))
            {
                if ((DateTime.Now - logTime).TotalSeconds < secondsToWait)
                {
                    return;
                }
            }

            // The timestamp is updated only when the message is actually written, so the wait
            // counts from the last real log line.
            LastLogged[logContents] = DateTime.Now;
            s_logger.Trace(logContents);
        }

        /// <summary>
        /// Chooses the endpoint in a fixed order: BMAP flag, then LocalSystem identity, then HTTP
        /// mode, then the default pipe. Every choice carries the same address headers, so the
        /// service sees the same identification whichever transport is used.
        /// </summary>
        protected EndpointAddress GetServiceEndpointAddress()
        {
            // Checked first, so a BMAP machine uses the per-session BMAP pipe even when the
            // process runs as SYSTEM or HTTP mode is on.
            if(IsBMAP())
            {
                s_logger.Info("GetServiceEndpointAddress: Setting BMAP Endpoint");
                return new EndpointAddress(new Uri(NET_PIPE_API_SERVICE_BMAP_ENDPOINT), ClientAddressHeaders);
            }

            // Reached only when BMAP is off; a SYSTEM process always gets the SYSTEM pipe,
            // whatever the HTTP setting.
            if (IsSystemContext())
            {
                s_logger.Info("GetServiceEndpointAddress: Setting SYSTEM Endpoint");
                return new EndpointAddress(new Uri(NET_PIPE_API_SERVICE_SYSTEM_ENDPOINT), ClientAddressHeaders);
            }

            s_logger.Info("GetServiceEndpointAddress: Setting normal or http Endpoint");
            // HTTP mode switches the address here and the binding in GetServiceBinding, so both
            // must agree on the mode for a call to connect.
            if(DesktopApiRunMode.IsNormalSessionOverHttpEnabled())
            {
                return new EndpointAddress(new Uri(NORMAL_SESSION_HTTP_API_SERVICE_ENDPOINT), ClientAddressHeaders);
            }

            return new EndpointAddress(new Uri(NET_PIPE_API_SERVICE_ENDPOINT), ClientAddressHeaders);
        }

        private bool IsSystemContext()
        {
            // True only when the current process identity is LocalSystem (IsSystem compares the
            // LocalSystem SID; Mono lacks SIDs and answers for root).
            return WindowsIdentity.GetCurrent().IsSystem;
        }

        /// <summary>
        /// Aborts only the channel currently held in cachedChannel and swallows any exception. It
        /// does nothing when no channel has been created yet.
        /// </summary>
        public void Abort()
        {
            try
            {
                ((IClientChannel)cachedChannel)?.Abort();
            }
            catch
            {
                // ignored
            }
        }

        private void EnsureValidChannel()
        {
            if (cachedChannel == null || ((IClientChannel)cachedChannel).State != CommunicationState.Opened)
            {
                var state = ((IClientChannel)cachedChannel).State;
                s_logger.Trace(" CachedChannel exists, checking state = " + state);
                if (state == CommunicationState.Faulted || state == CommunicationState.Closed || state == CommunicationState.Closing)
                {
                    s_logger.Warn(" CachedChannel state Faulted, Closed, or closing, Aborting and Recreating Channel");
                    Abort();
                    cachedChannel = cachedFactory.CreateChannel();
                }
            }
        }

        /// <summary>
        /// Each call builds a new binding, endpoint address, factory and channel, and stores the
        /// new factory and channel in the cached fields. Service callbacks on any of these channels
        /// are dispatched to this object. A failure is logged and rethrown as a plain Exception
        /// that carries only the fixed message.
        /// </summary>
        private ILicenseService GetAPIServiceClient_Base()
        {
            try
            {
                // Create Callback instance context for callbacks to be invoked on
                InstanceContext context = new InstanceContext(this);

                // The binding and endpoint are built here even when the config endpoint below is
                // used, and the endpoint's selection is logged.
                Binding binding = GetServiceBinding();
                EndpointAddress endpointAddress = GetServiceEndpointAddress();
                s_logger.Info("GetApiServiceClient_Base: Endpoint = " + endpointAddress.Uri.AbsoluteUri);

                // Create duplexChannelFactory
                // A client endpoint for the contract in the program's config (under Mono, which
                // has no named-pipe WCF client, net.tcp on this machine) takes the named pipe's place.
                var configured = (System.Configuration.ConfigurationManager.GetSection("system.serviceModel/client") as System.ServiceModel.Configuration.ClientSection)?.Endpoints
                    .Cast<System.ServiceModel.Configuration.ChannelEndpointElement>().FirstOrDefault(e => e.Contract == typeof(ILicenseService).FullName);
                // When the config has an endpoint for the ILicenseService contract, the first
                // match wins: the factory takes its binding by endpoint name and its address with
                // the same headers. Otherwise the binding and endpoint built above are used.
                var factory = configured == null ? new DuplexChannelFactory<ILicenseService>(context, binding, endpointAddress)
                    : new DuplexChannelFactory<ILicenseService>(context, configured.Name, new EndpointAddress(configured.Address, ClientAddressHeaders));
                // Overwrites the previous factory reference without closing it; the older factory
                // is closed by the Closed handler on its own channel.
                cachedFactory = factory;

                // Create service channel
                ILicenseService channel = cachedFactory.CreateChannel();
                ((IClientChannel)channel).Closed += (sender, e) =>
                {
                    // Captures the local factory, not the field, so closing a channel closes the
                    // factory that created it even after cachedFactory points to a newer one.
                    factory.Close();
                };
                // Returned for a single use. MakeAPIServiceCall and IsRunning2 close it after the
                // call, while SubscribeToEventNotifications and RepairChannel keep theirs open for
                // callbacks.
                cachedChannel = channel;

                return cachedChannel;
            }
            catch (Exception e)
            {
                s_logger.Error("GetAPIServiceClient_Base(): " + MSG_NULL_API_SERVICE_CLIENT);
                s_logger.Trace(string.Format("{0}() An error has occurred - {1}", MethodBase.GetCurrentMethod().Name, e));
                // The original exception is written only at trace level, so callers and error logs
                // see just the fixed message.
                throw new Exception(MSG_NULL_API_SERVICE_CLIENT);
            }
        }

        #endregion // PROPERTIES

        #region REFCOUNTING
        
        /// <summary>
        /// Guid.Empty is ignored so that failed starts, which return no usage, are not counted. A
        /// first start stores 1 and each repeat adds 1.
        /// </summary>
        private void IncrementUsageRefCount(Guid usageId)
        {
            if (usageId == Guid.Empty)
            {
                return;
            }

            // AddOrUpdate makes the add or increment atomic for a single key on
            // ConcurrentDictionary.
            s_licenseReferenceCountMap.AddOrUpdate(usageId, 1, (k, ov) => ov + 1);
        }

        /// <summary>
        /// Returns 0 for Guid.Empty or an unknown usage, which makes the caller stop the usage.
        /// Otherwise it returns the new count. Entries are never removed, so a usage stopped to 0
        /// keeps its key.
        /// </summary>
        private int DecrementUsageRefCount(Guid usageId)
        {
            if (usageId == Guid.Empty || !s_licenseReferenceCountMap.Keys.Contains(usageId))
            {
                return 0;
            }

            // The -1 seed value is used only if the key vanished between the Contains check and
            // this call. For an existing key the count goes down by one, for example 2 becomes 1.
            return s_licenseReferenceCountMap.AddOrUpdate(usageId, -1, (k, ov) => ov - 1);
        }
        #endregion // REFCOUNTING

        #region Private Helpers
        /// <summary>
        /// Reads the file version of the host executable, not of this assembly, as four
        /// dot-separated parts. It is sent in the ClientCallingAssemblyVersion header.
        /// </summary>
        private static string GetApplicationVersion()
        {
            FileVersionInfo fvi = Process.GetCurrentProcess().MainModule.FileVersionInfo;
            return $"{fvi.FileMajorPart}.{fvi.FileMinorPart}.{fvi.FileBuildPart}.{fvi.FilePrivatePart}";
        }
        private bool disposed = false;

        #endregion // Private Helpers

        #region Dispose

        /// <summary>
        /// Runs its body only once. With disposing true it ends all heartbeats in the process,
        /// stops the refresh timer, and marks the instance as unregistered. It then closes the
        /// callback channel, aborting it if Close throws, and finally closes or aborts the cached
        /// channel and factory.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Free other managed objects that implement
                    // IDisposable only
                    s_applicationHeartbeatMap.Clear(true);
                    // The timer is stopped before the callback channel is torn down, so
                    // EventRefresh cannot resubscribe on a channel that is being closed.
                    StopEventRefreshTimer();
                    m_isInstanceRegisteredForEvents = false;
                    // Close is tried first for an orderly shutdown. Abort is the fallback because
                    // Close throws on a faulted channel.
                    if (m_callbackClient != null)
                    {
                        try
                        {
                            ((IClientChannel)m_callbackClient).Close();
                        }
                        catch (Exception)
                        {
                            try
                            {
                                ((IClientChannel)m_callbackClient).Abort();
                            }
                            catch
                            {
                                // ignored
                            }
                        }
                        // Cleared even when both Close and Abort failed, so later code sees no
                        // callback channel.
                        m_callbackClient = null;
                    }
                    // Only the most recently created channel and factory are handled here; earlier
                    // per-call channels were already closed by their callers.
                    DisposeCachedChannelAndFactory();
                }
                // Set even when disposing is false, so a later Dispose(true) skips the managed
                // cleanup.
                disposed = true;
            }
        }

        /// <summary>
        /// Close is used only on an Opened channel or factory, and Abort in every other state,
        /// because Close on a faulted or unopened object can throw or block. Failures in the
        /// channel step do not prevent the factory step.
        /// </summary>
        private void DisposeCachedChannelAndFactory()
        {
            try
            {
                if (cachedChannel != null)
                {
                    // Only an Opened channel is closed gracefully; Created, Faulted and Closing
                    // channels are aborted.
                    if (((IClientChannel)cachedChannel).State == CommunicationState.Opened)
                    {
                        ((IClientChannel)cachedChannel).Close();
                    }
                    else
                    {
                        ((IClientChannel)cachedChannel).Abort();
                    }
                }
            }
            catch (System.Exception)
            {
                // Abort acts on the same cachedChannel and swallows its own errors, so this catch
                // cannot throw.
                Abort();
            }

            try
            {
                // The factory is handled separately from the channel, because a factory whose
                // channel was aborted can still be open.
                if (cachedFactory != null)
                {
                    if (cachedFactory.State == CommunicationState.Opened)
                    {
                        cachedFactory.Close();
                    }
                    else
                    {
                        cachedFactory.Abort();
                    }
                }
            }
            catch (System.Exception)
            {
                // Abort runs after a failed Close or a failed Abort. Any error from it is
                // swallowed so that Dispose always completes.
                try
                {
                    cachedFactory.Abort();
                }
                catch
                {
                    // ignored
                }
            }
        }


        /// <summary>
        /// The usual public entry point for the dispose pattern; after cleanup the finalizer is
        /// suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion // Dispose

        /// <summary>
        /// Does not contact the service. It logs the client version and run mode and creates the
        /// ApiHelper that IsRunning_Base uses to check the service startup wait handle.
        /// </summary>
        public ServiceClientAPI()
        {
            s_logger.Info("Loading License Client API v" + ClientApiAssemblyVersion);
            // The helper shares the static logger, so its messages go to the same log as this
            // class.
            m_apiHelper = new ApiHelper(s_logger);
            s_logger.Info($"API Run Mode = {Enum.GetName(typeof(ApiRunMode), DesktopApiRunMode.GetApiRunMode())}" );
        }

        /// <summary>
        /// Validates the product, gathers the process record, and asks the service to start a
        /// license, with one outer retry on communication errors. Unless the result is a denial or
        /// error, it starts the minute heartbeat for the returned usage id. A faulted channel
        /// becomes an Error status; other exceptions propagate.
        /// </summary>
        public StartLicenseStatus StartLicense(IntPtr parentWindowHandle, IProduct product, IClientAttributeCollection attributes, System.Guid projectGuid)
        {
            ValidateProduct(product);
            // The "as" cast keeps attributes only when the caller passed the concrete
            // ClientAttributeCollection; any other implementation, or null, is replaced by an
            // empty collection.
            ClientAttributeCollection cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();

            try
            {
                // One immediate retry (0 s interval) on CommunicationException or
                // CommunicationObjectFaultedException. Each attempt still has the inner 12 × 5 s
                // endpoint retry. The call passes castException false, so original exception types
                // reach the catch below.
                // The process record's own service calls run before the start's channel opens (Mono
                // opens a duplex channel at once, and its service accepts no other until it is used).
                ProcessRecord processInformation = GetProcessInformation();
                StartLicenseResponse response = Retry.Do2(s_logger, () => MakeAPIServiceCall(VerifyConnection, c => c.StartLicense(parentWindowHandle, product.ConvertProduct(), cAttrs.ConvertClientAttributes(), projectGuid, processInformation, ProductType.License), false),
                    TimeSpan.FromSeconds(0), 1, new List<Type>() { typeof(CommunicationException), typeof(CommunicationObjectFaultedException) });

                // ToStartLicenseStatus is called here only to read the code; the status returned
                // at the end is converted again from the same response.
                var resultCode = response.ToStartLicenseStatus().Code;

                // Every code other than AccessDenied, Expired, NotEntitled and Error starts a
                // heartbeat. StartHeartbeat then ignores a missing or empty usage id and a usage
                // that already has one.
                if (!ShouldNotStartHeartbeat(resultCode))
                {
                    StartHeartbeat(product, response.UsageId ?? Guid.Empty);
                }

                return response.ToStartLicenseStatus();
            }
            catch (CommunicationObjectFaultedException e4)
            {
                // Reached when the faulted-channel error survives both the inner endpoint retries
                // and the outer retry; the caller gets an Error status with the full exception
                // text instead of an exception.
                s_logger.Error(e4.PrintAllExceptions());
                s_logger.Error("Returning LicenseCode.Error because of CommunicationObjectFaulted Exception in ServiceClientAPI");
                return new StartLicenseStatus() {Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e4.PrintAllExceptions() };
            }
        }

        /// <summary>
        /// Lists the codes for which no usage is live, so there is nothing to keep alive. All other
        /// codes, including Ok and Trial, get a heartbeat.
        /// </summary>
        private static bool ShouldNotStartHeartbeat(LicenseStatusCode resultCode)
        {
            return resultCode == LicenseStatusCode.AccessDenied ||
                   resultCode == LicenseStatusCode.Expired || 
                   resultCode == LicenseStatusCode.NotEntitled || 
                   resultCode == LicenseStatusCode.Error;
        }

        /// <summary>
        /// Same flow as StartLicense with a DLL path added. Here GetProcessInformation runs inside
        /// the delegate, after this call's channel has been created, and it runs again on every
        /// retry attempt.
        /// </summary>
        public StartLicenseStatus StartLicenseWithPath(IntPtr parentWindowHandle, IProduct product, IClientAttributeCollection attributes, System.Guid projectGuid, string dllpath)
        {
            ValidateProduct(product);
            ClientAttributeCollection cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();

            try
            {
                // Each GetProcessInformation call inside the delegate makes its own service calls
                // on separate channels before StartLicenseWithPath is sent.
                StartLicenseResponse response = Retry.Do2(s_logger, () => MakeAPIServiceCall(VerifyConnection, c => c.StartLicenseWithPath(parentWindowHandle, product.ConvertProduct(), cAttrs.ConvertClientAttributes(), projectGuid, GetProcessInformation(), ProductType.License, dllpath), false),
                    TimeSpan.FromSeconds(0), 1, new List<Type>() { typeof(CommunicationException), typeof(CommunicationObjectFaultedException) });

                var resultCode = response.ToStartLicenseStatus().Code;

                if (!ShouldNotStartHeartbeat(resultCode))
                {
                    StartHeartbeat(product, response.UsageId ?? Guid.Empty);
                }

                return response.ToStartLicenseStatus();
            }
            catch (CommunicationObjectFaultedException e4)
            {
                s_logger.Error(e4.PrintAllExceptions());
                s_logger.Error("Returning LicenseCode.Error because of CommunicationObjectFaulted Exception in ServiceClientAPI");
                return new StartLicenseStatus() { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e4.PrintAllExceptions() };
            }
        }

        /// <summary>
        /// Removes the local heartbeat first. If that removal fails, it returns false without
        /// telling the service. A usage with no heartbeat counts as removed, so the service call
        /// still runs.
        /// </summary>
        public bool StopServerLicense(Guid usageId)
        {
            if (usageId == Guid.Empty)
            {
                String msg = $"a valid usageId is required.";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }

            // A failed removal leaves the heartbeat running and the usage open on the service.
            if (!StopHeartbeat(usageId))
            {
                return false;
            }

            // Passes through the service's own result; exceptions other than those handled in
            // MakeAPIServiceCall propagate.
            bool retVal = MakeAPIServiceCall(VerifyConnection, c => c.StopServerLicense(usageId));

            return retVal;
        }

        /// <summary>
        /// Like StopServerLicense, but sends the ordinary stop and maps a busy service to false.
        /// The heartbeat has already been removed at that point, so the usage is no longer extended
        /// either way.
        /// </summary>
        public bool StopLicense(Guid usageId)
        {
            if (usageId == Guid.Empty)
            {
                String msg = $"a valid usageId is required.";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }

            // Stopping the heartbeat before the service call means that even a failed service stop
            // ends the minute updates for this usage.
            if (!StopHeartbeat(usageId))
            {
                return false;
            }

            try
            {
                bool retVal = MakeAPIServiceCall(VerifyConnection, c => c.StopLicense(usageId));

                return retVal;
            }
            catch (ServerTooBusyException ex)
            {
                // The service may still treat the usage as active until its end time runs out,
                // because no further heartbeat extends it.
                s_logger.Error("ServerTooBusy Exception in StopLicense -- heartbeat should already be stopped");
                return false;
            }

        }

        /// <summary>
        /// Starts a server-type usage for another user on another host. No window handle is passed,
        /// and the process record is built with the given user name, IMS id and host, so the SID
        /// lookups are done for those names. The reference count rises for every start that returns
        /// a usage id.
        /// </summary>
        public StartLicenseStatus StartLicenseOnBehalfOf(IntPtr parentWindowHandle, IProduct product, IClientAttributeCollection attributes, System.Guid projectGuid, string userName, Guid imsId, string hostName)
        {
            ValidateProduct(product);

            if (String.IsNullOrEmpty(userName))
            {
                String msg = $"username cannot be null or empty.";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }

            if (String.IsNullOrEmpty(hostName))
            {
                String msg = $"hostName cannot be null or empty.";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }

            // Validation above runs before any service call, so an empty user or host name throws
            // a parameter error without starting the service.
            ClientAttributeCollection cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();
            try
            {
                // GetProcessInformation receives the caller's names, so the user and machine SIDs
                // are looked up for that user and host rather than for this process.
                StartLicenseResponse response = Retry.Do2(s_logger, () => MakeAPIServiceCall(VerifyConnection, c => c.StartLicense(System.IntPtr.Zero, product.ConvertProduct(), cAttrs.ConvertClientAttributes(), projectGuid, GetProcessInformation(userName, imsId, hostName), ProductType.Server), false),
                    TimeSpan.FromSeconds(0), 1, new List<Type>() { typeof(CommunicationException), typeof(CommunicationObjectFaultedException) });

                var resultCode = response.ToStartLicenseStatus().Code;

                if (!ShouldNotStartHeartbeat(resultCode))
                {
                    StartHeartbeat(product, response.UsageId ?? Guid.Empty);
                }

                // Counted even when the status code is a denial, as long as a usage id came back;
                // StartHeartbeat skips duplicates, so repeated starts of the same usage share one
                // heartbeat.
                IncrementUsageRefCount(response.UsageId ?? Guid.Empty);

                return response.ToStartLicenseStatus();
            }
            catch (CommunicationObjectFaultedException e4)
            {
                s_logger.Error(e4.PrintAllExceptions());
                return new StartLicenseStatus() { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e4.PrintAllExceptions() };
            }
        }
        // Called once per usage, dereferences on StopLicense
        public bool StopLicenseOnBehalfOf(Guid usageId)
        {
            if (usageId == Guid.Empty)
            {
                String msg = $"a valid usageId is required.";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }

            // With two starts of the same usage, the first stop lowers the count to 1 and returns
            // true without a service call; the second lowers it to 0, stops the heartbeat and
            // sends StopLicense. An unknown usage returns 0 and is stopped at once.
            if (0 >= DecrementUsageRefCount(usageId))
            {
                StopHeartbeat(usageId);
                bool retVal = MakeAPIServiceCall(VerifyConnection, c => c.StopLicense(usageId));
                return retVal;
            }

            // True here means only that another reference still holds the usage; nothing was sent
            // to the service.
            return true;
        }
        
        /// <summary>
        /// Sends the new parent window handle for the usage, which the service can use for its
        /// prompts.
        /// </summary>
        public bool UpdateWindowHandle(Guid usageId, IntPtr parentWindowHandle)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.UpdateWindowHandle(usageId, parentWindowHandle));
        }
        
        /// <summary>
        /// The public overload always uses the License product type; the private overload holds the
        /// logic.
        /// </summary>
        public ProjectStatus StartProject(Guid usageId, Guid projectId)
        {
            return StartProject(usageId, projectId, ProductType.License);
        }

        /// <summary>
        /// Delegates with the License product type; see the private StopProject for the rules.
        /// </summary>
        public ProjectStatus StopProject(Guid usageId)
        {
            return StopProject(usageId, ProductType.License);
        }
        
        /// <summary>
        /// Like most methods below, this is a straight pass-through: VerifyConnection, which may
        /// launch the service, then one call on a fresh channel with endpoint retries.
        /// </summary>
        public bool TryPolicyRefresh()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.TryPolicyRefresh());
        }

        public void ClearCachedTokens()
        {
            // The delegate type must return a value, so void service operations are wrapped in a
            // lambda that returns a dummy 0.
            MakeAPIServiceCall(VerifyConnection, c => { c.ClearCachedTokens(); return 0; });
        }
        
        public bool TryPolicyReset(bool ResetAll = false)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.TryPolicyReset(ResetAll));
        }
        
        public bool RefreshBuddiCache()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.RefreshBuddiCache());
        }
        
        /// <summary>
        /// Returns the service's value unchanged; no local default applies if the service cannot be
        /// reached, and the exception propagates.
        /// </summary>
        public int MaxLogFileDurationInMinutes()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.MaxLogFileDurationInMinutes());
        }
        
        /// <summary>
        /// Called by every heartbeat entry once a minute to extend a usage. Busy-service and
        /// communication errors are logged and turned into 0, so a missed minute does not throw
        /// into the timer. An endpoint failure after all retries arrives as a plain Exception and
        /// is not caught here.
        /// </summary>
        public int UpdateUsageEndTime(int productId, Guid usageId)
        {
            // Product id 0 is accepted here, while ValidateProduct requires an id above 0 for the
            // start methods.
            if (productId < 0)
            {
                String msg = $"product >= 0 is required.";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }

            if (usageId == Guid.Empty)
            {
                String msg = $"usageId can't be empty (null GUID).";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }

            // MakeAPIServiceCall is called without the generic-exception flag, so the service's
            // exception types reach the catches below.
            try
            {
                return MakeAPIServiceCall(VerifyConnection, c => c.UpdateUsageEndTime(productId, usageId));
            }
            catch (ServerTooBusyException e)
            {
                // ServerTooBusyException derives from CommunicationException, so it must be caught
                // first for this specific message to be logged.
                s_logger.Error("ServerTooBusyException in UpdateUsageEndTime -- heart beat will not extend this minute");
                string eMessage = e.Message;
                return 0;
            }
            catch (CommunicationException e3)
            {
                // Covers any other communication failure, including a faulted channel; the
                // heartbeat will try again on its next tick.
                s_logger.Error("CommunicationException in UpdateUsageEndTime -- heart beat will not extend this minute");
                string eMessage = e3.Message;
                return 0;
            }
        }

        /// <summary>
        /// Validates the product before asking the service; only the converted product is sent.
        /// </summary>
        public bool IsCheckedOutLicense(IProduct product, string hostName)
        {
            ValidateProduct(product);

            // Product validation throws before VerifyConnection, so an invalid product never
            // starts the service.
            return MakeAPIServiceCall(VerifyConnection, c => c.IsCheckedOutLicense(product.ConvertProduct()));
        }
        
        public void ClearIMSCredentials()
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.ClearIMSCredentials(); return 0; });
        }

        public void SetCredentials(string tokenXml)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.SetCredentials(tokenXml); return 0; });
        }
        
        public void SetLoggingLevel(ServiceLogLevel level)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.SetLoggingLevel(level.ConvertLogLevel()); return 0; });
        }
        
        /// <summary>
        /// Answered locally from the operating system bitness with no service call, so it works
        /// even when the service is not installed.
        /// </summary>
        public Architecture GetComputerArchitecture()
        {
            return (OSInfo.Is64BitOperatingSystem()) ? Architecture.ARCH_X64 : Architecture.ARCH_X86;
        }

        
        public string GetMachineName()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetMachineName());
        }

        public string GetMachineSID(string machineName)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetMachineSID(machineName));
        }

        public string GetMachineUserName()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetUserName());
        }

        public string GetMachineUserSID(string userName)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetUserSID(userName));
        }

        /// <summary>
        /// Uncached service query; IsTerminalServerOrCitrixRunning wraps it with the optional API
        /// cache.
        /// </summary>
        private bool IsTerminalServerOrCitrixRunning2()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.IsRunningWindowsTerminalServer());
        }

        public void SetProxyInformation(IProxyInfo proxyInfo)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.SetProxyInformation(proxyInfo.ConvertProxyInfo()); return 0; });
        }

        public bool SetOIDC(string token)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.SetOIDC(token));
        }

        public bool SetSAML(string token)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.SetSAML(token));
        }
        
        public void LogComment(string comment)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.LogComment(comment); return 0; });
        }

        /// <summary>
        /// Adds the current process id so the service can attribute the tracked feature to this
        /// process.
        /// </summary>
        public bool FeatureTrack(String FeatureName)
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                int processId = Process.GetCurrentProcess().Id;
                return c.FeatureTrack(FeatureName, processId);
            });
        }
        
        /// <summary>
        /// Returns proxy settings only to callers whose handshake passes IsValidHandshake. That
        /// check itself calls the service for the machine name, and on success it records a
        /// feature-tracking call.
        /// </summary>
        public IProxyInfo GetProxyInformation(string handshake)
        {
            // The null-or-empty test comes first, so IsValidHandshake can safely read the
            // handshake's first character.
            if (String.IsNullOrEmpty(handshake) || !IsValidHandshake(handshake))
            {
                String msg = $"bad handshake.";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }
            
            // This call comes after the handshake check and so after at least one earlier service
            // round trip.
            ServiceInterface.V1.ProxyInfo info = MakeAPIServiceCall(VerifyConnection, c => c.GetProxyInformation());

            var myInfo = info.ConvertProxyInfo();
            if(myInfo.UseProxy.Equals(true))
            {
                string msg = $"GetProxyInformation -- Not using a custom proxy.";
                s_logger.Error(msg);
                throw new LicenseAPIException(msg);
            }
            
            return myInfo;
        }

        /// <summary>
        /// Converts each service product into the client product type; the array keeps the
        /// service's order.
        /// </summary>
        public IProduct[] GetAvailableProducts()
        {
            List<ServiceInterface.V1.Product> productList = MakeAPIServiceCall(VerifyConnection, c => c.GetAvailableProducts());
            return productList.Select(p => p.ConvertProduct()).ToArray();
        }
        
        public IProduct[] GetStartedProducts()
        {
            // Uses the service's GetAllProducts and converts each ProductInfo into a product, so
            // GetStartedProducts and GetAllProducts read the same list in different shapes.
            List<ServiceInterface.V1.ProductInfo> productList = MakeAPIServiceCall(VerifyConnection, c => c.GetAllProducts());
            return productList.Select(p => p.ConvertProductInfoToProduct()).ToArray();
        }

        public IProduct ImportReservedPolicy(string policyJwtAsString)
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                ServiceInterface.V1.Product product = c.ImportReservedPolicy(policyJwtAsString);
                return product.ConvertProduct();
            });
        }

        public int UploadPolicyFileAsString(string policyFileContents)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.UploadPolicyFileAsString(policyFileContents));
        }

        public List<int> ImportPolicyFile(string filename)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.ImportPolicyFile(filename));
        }

        public List<int> ImportPolicyFromFolder(string folder)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.ImportPolicyFromFolder(folder));
        }

        /// <summary>
        /// The default process id 0 is sent to the service as it is; this method does not replace
        /// it with the current process id.
        /// </summary>
        public ProductInfo[] GetEntitlements(int processId = 0)
        {
            List<ServiceInterface.V1.ProductInfo> results = MakeAPIServiceCall(VerifyConnection, c => c.GetEntitlements(processId));
            return results.Select(e => e.ConvertProductInfo()).ToArray();
        }
        
        public ProductInfo[] GetAllProducts()
        {
            List<ServiceInterface.V1.ProductInfo> results = MakeAPIServiceCall(VerifyConnection, c => c.GetAllProducts());
            return results.Select(e => e.ConvertProductInfo()).ToArray();
        }

        public string GetProductName(int productId)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetProductName(productId));
        }
        
        public Guid GetSessionId()
        {
            // The session ID need not require a service call each time. Get it once and store it.
            return s_sessionId;
        }

        public Guid GetUserId()
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                int processId = Process.GetCurrentProcess().Id;
                return c.GetUserId(processId);
            });
        }

        public Guid[] GetActiveUsageIds(int goBackInMinutes)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetActiveUsageIds(goBackInMinutes).ToArray());
        }

        public string GetA2PUrl(string relyingParty, string url)
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                return c.GetA2PUrl(relyingParty, url);
            });
        }
        
        public bool IsConfiguredNonProductionMode(int productId)
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                return c.IsConfiguredNonProductionMode(productId);
            });
        }

        public void SetProductMode(int productId, ProductMode mode)
        {
            MakeAPIServiceCall(VerifyConnection, c =>
            {
                c.SetProductMode(productId, mode);
                return true;
            });
        }

        /// <summary>
        /// Builds a product with empty name and version and asks for its status without running
        /// ValidateProduct, so any id and feature string are sent as given.
        /// </summary>
        public LicenseStatusCode GetStatus(int productId, string featureString)
        {
            var product = new Product() { FeatureString = featureString, Id = productId, Name = String.Empty, Version = String.Empty };
            return GetProductLicenseStatus(product);
        }
        /// <summary>
        /// Same as GetStatus but for the server-product status query.
        /// </summary>
        public LicenseStatusCode GetStatusServerProduct(int productId, string featureString)
        {
            var product = new Product() { FeatureString = featureString, Id = productId, Name = String.Empty, Version = String.Empty };
            return GetProductLicenseStatusServerProduct(product);
        }


        public bool DoesServiceSessionSupportGui()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.DoesServiceSessionSupportGui());
        }
        
        /// <summary>
        /// Copies only Id and Name of each child product. Any exception, including a service that
        /// is not installed, is logged and turned into an empty list, so callers cannot tell "no
        /// children" from a failure.
        /// </summary>
        public List<Product> GetSELChildren()
        {
            try
            {
                // VerifyConnection runs inside this try, so even its install and start failures
                // end in the empty list.
                List<ServiceInterface.V1.Product> results = MakeAPIServiceCall(VerifyConnection, c => c.GetSELChildren());
                List<Product> myResults = new List<Product>();
                foreach (var p in results)
                {
                    Product myProduct = new Product();
                    myProduct.Id = p.Id;
                    myProduct.Name = p.Name;
                    myResults.Add(myProduct);
                }
                return myResults;
            }
            catch (Exception ex)
            {
                s_logger.Error("GetSELChildren() Exception: " + ex.PrintAllExceptions());
                return new List<Product>();
            }
        }

        public LicenseStatusCode GetProductLicenseStatus(IProduct product)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetProductLicenseStatus(product.ConvertProduct()).ConvertStatus());
        }

        public LicenseStatusCode GetProductLicenseStatusServerProduct(IProduct product)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetProductLicenseStatusServerProduct(product.ConvertProduct()).ConvertStatus());
        }

        /// <summary>
        /// Returns the expiration as whole seconds since the Unix epoch, computed on the client
        /// from the DateTime the service returns.
        /// </summary>
        public long GetExpirationDate(int productId, string version, string features)
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                DateTime expiration = c.GetExpirationDate(productId, version, features);
                
                // DateTime.Subtract works on raw ticks and ignores Kind, so the value counts from
                // the epoch in whatever time base the service's DateTime uses.
                double secondsFromEpoc = (double)expiration.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                // The cast truncates toward zero: 86400.9 seconds, just over one day after the
                // epoch, becomes 86400.
                long result = (long)secondsFromEpoc;
                return result;
            });
        }

        public int GetDaysUntilDisabled(int productId, string features)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetDaysUntilDisabled(productId, features));
        }

        public void DeleteAlertingHistory()
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.DeleteAlertingHistory(); return 0; });
        }
        
        public List<int> GetRecentlyCheckedIn()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetRecentlyCheckedIn());
        }

        public void AddToRecentlyCheckedIn(int productId)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.AddToRecentlyCheckedIn(productId); return 0; });
        }

        public void RemoveFromRecentlyCheckedIn(int productId)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.RemoveFromRecentlyCheckedIn(productId); return 0; });
        }

        public List<int> GetRecentlyUsed()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetRecentlyUsed());
        }

        public void AddToHiddenEntitlements(int productId, string featureString)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.AddToHiddenEntitlements(productId, featureString); return 0; });
        }

        public LicenseType GetLicenseType(int productId, string version, string features)
        {
            if (GetIsApiCachingEnabled())
            {
                // Passes the uncached call as the factory, so the service is contacted only when
                // ApiCache calls it.
                return ApiCache.GetObjectFromCache("LC_GetLicenseType" + productId.ToString() + version.ToString() + features.ToString()
                        , DateTimeOffset.Now.AddMinutes(GetApiCacheTimeOutInMinutes())
                        , () => GetLicenseType2(productId, version, features));
            }
            else
            {
                return GetLicenseType2(productId, version, features);
            }
        }

        /// <summary>
        /// Same caching scheme as GetLicenseType, with the DLL path appended to the key and passed
        /// to the service.
        /// </summary>
        public LicenseType GetLicenseTypeWithPath(int productId, string version, string features, string dllpath)
        {
            if (GetIsApiCachingEnabled())
            {
                return ApiCache.GetObjectFromCache("LC_GetLicenseTypeWithPath" + productId.ToString() + version.ToString() + features.ToString() + dllpath.ToString()
                        , DateTimeOffset.Now.AddMinutes(GetApiCacheTimeOutInMinutes())
                        , () => GetLicenseTypeWithPath2(productId, version, features, dllpath));
            }
            else
            {
                return GetLicenseTypeWithPath2(productId, version, features, dllpath);
            }
        }

        /// <summary>
        /// Uncached form; sends a null project id and an empty access-key name, which select the
        /// default, non-named variant of the service query.
        /// </summary>
        private LicenseType GetLicenseType2(int productId, string version, string features)
        {
            LicenseType retVal = MakeAPIServiceCall(VerifyConnection, c => c.GetLicenseType(productId, version, features, null, String.Empty).ConvertType());
            return retVal;
        }

        /// <summary>
        /// The path variant sends Guid.Empty instead of null for the project id, along with an
        /// empty access-key name.
        /// </summary>
        private LicenseType GetLicenseTypeWithPath2(int productId, string version, string features, string dllpath)
        {
            LicenseType retVal = MakeAPIServiceCall(VerifyConnection, c => c.GetLicenseTypeWithPath(productId, version, features, dllpath, Guid.Empty, String.Empty).ConvertType());
            return retVal;
        }


        /// <summary>
        /// Named-access-key variant; it is never cached, even when API caching is enabled.
        /// </summary>
        public LicenseType GetLicenseTypeNamedAccessKey(int productId, string version, string features, string accessKeyName, Guid projectId)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetLicenseType(productId, version, features, projectId, accessKeyName).ConvertType());
        }

        public LicenseType GetLicenseTypeNamedAccessKeyWithPath(int productId, string version, string features, string dllpath, string accessKeyName, Guid projectId)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetLicenseTypeWithPath(productId, version, features, dllpath, projectId, accessKeyName).ConvertType());
        }

        public string GetCurrentCulture()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetCurrentCulture());
        }

        public Guid GetOrganizationId()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetOrganizationId());
        }

        public string GetOrganizationName()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetOrganizationName());
        }

        public string GetCurrentUserName()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetCurrentUserName());
        }

        public List<string> GetAllValidUsageCountries()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetAllValidUsageCountries());
        }

        public string GetActivatedCountry()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetActivatedCountry());
        }

        public string[] GetFeatureList(int productId)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetFeatureList(productId));
        }
        public string[] GetCheckoutFeatureList(int productId, string version)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetCheckoutFeatureList(productId, version));
        }
        
        /// <summary>
        /// Forwards with a null window handle. A four-argument call binds to this overload rather
        /// than the five-parameter one, because C# prefers the candidate that needs no omitted
        /// optional parameter.
        /// </summary>
        public int CheckOutLicense(int productId, string version, string features, uint daysUntil)
        {
            return CheckOutLicense(productId, version, features, daysUntil, null);
        }
        /// <summary>
        /// Fills in the non-practitioner defaults, false and Guid.Empty, and returns the service's
        /// integer result unchanged.
        /// </summary>
        public int CheckOutLicense(int productId, string version, string features, uint daysUntil, IntPtr? parentWindowHandle = null)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.CheckOutLicense(productId, version, features, false, Guid.Empty, daysUntil, parentWindowHandle));
        }
        
        /// <summary>
        /// Full form; every other CheckOutLicense overload ends here with defaults filled in.
        /// </summary>
        public int CheckOutLicense(int productId, string version, string features, bool cappedPractitioner, Guid practitionerId, uint daysUntil, IntPtr? parentWindowHandle = null)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.CheckOutLicense(productId, version, features, cappedPractitioner, practitionerId, daysUntil, parentWindowHandle));
        }
        
        /// <summary>
        /// Sends the current process id with the peek so the service can attribute the query to
        /// this process.
        /// </summary>
        public LicenseType PeekEntitlement(int productId, string version, string features)
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                int processId = Process.GetCurrentProcess().Id;
                return c.PeekEntitlement(productId, version, features, processId).ConvertType();
            });
        }
        
        public LicenseType PeekEntitlementServer(int productId, string version, string features, string accessKeyName)
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                var processId = Process.GetCurrentProcess().Id;
                return c.PeekEntitlementServer(productId, version, features, accessKeyName, processId).ConvertType();
            });
        }
        
        /// <summary>
        /// Starts several licenses in one service call and then starts a heartbeat for each result
        /// that ShouldStartHeartBeat accepts. No ValidateProduct runs for the batch entries. On a
        /// faulted channel it returns whatever results were collected rather than throwing.
        /// </summary>
        public IBatchLicenseInfo[] BatchStartLicense(IntPtr parentWindowHandle, IBatchLicenseInfo[] products, IClientAttributeCollection attributes, Guid projectId, string dllPath)
        {
            // As elsewhere, attributes that are not the concrete ClientAttributeCollection are
            // replaced by an empty collection.
            var cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();
            var resultList = new List<BatchLicenseInfo>();
            try
            {
                // The results are copied inside the delegate into a list declared outside it, so
                // the list is still reachable from the fault handler below.
                MakeAPIServiceCall(VerifyConnection, c =>
                {
                    int processId = Process.GetCurrentProcess().Id;
                    var results = c.BatchStartLicense(parentWindowHandle, products.Select(p => p.ConvertBatchStartInfo()).ToArray(), cAttrs.ConvertClientAttributes(), projectId, GetProcessInformation(), ProductType.License, dllPath);

                    foreach(ServiceInterface.V1.BatchLicenseInfo provider in results)
                    {
                        resultList.Add(new BatchLicenseInfo()
                        {
                            ProductId = provider.ProductId,
                            Features = provider.Features,
                            Version = provider.Version,
                            LicenseType = provider.LicenseType,
                            LicenseStatus = provider.LicenseStatus,
                            usageId = provider.usageId,
                        });
                    }
                    return true;
                });

                // Heartbeats start only after the whole batch reply has been copied, so a failure
                // during the service call leaves no heartbeats from this batch.
                foreach (var prod in resultList)
                {
                    if (ShouldStartHeartBeat(prod))
                    {
                        // The heartbeat product is rebuilt from the batch reply, with id, version
                        // and features but no name.
                        StartHeartbeat(new Product() { Id = prod.ProductId, Version = prod.Version, FeatureString = prod.Features }, (prod.usageId != Guid.Empty ? prod.usageId : Guid.Empty));
                    }
                }
                return resultList.ToArray();
            }
            catch (CommunicationObjectFaultedException nex)
            {
                // The returned array may be empty or partial; callers must check each entry's
                // status rather than rely on the array length.
                s_logger.Error(nex.PrintAllExceptions());
                s_logger.Error("Returning immediately because of CommunicationObjectFaulted Exception in ServiceClientAPI -- result list might be partial");
                return resultList.ToArray();
            }
        }

        /// <summary>
        /// Skips AccessDenied, Expired, NotEntitled and the raw value -1. Unlike
        /// ShouldNotStartHeartbeat, Error is not in this list.
        /// </summary>
        private static bool ShouldStartHeartBeat(BatchLicenseInfo prod)
        {
            return prod.LicenseStatus != (int)LicenseStatusCode.AccessDenied && 
                   prod.LicenseStatus != (int)LicenseStatusCode.Expired && 
                   prod.LicenseStatus != (int)LicenseStatusCode.NotEntitled && prod.LicenseStatus != -1;
        }

        /// <summary>
        /// A null or empty request returns an empty array at once, without VerifyConnection or any
        /// service call.
        /// </summary>
        public IPeekEntitlementInfo[] PeekEntitlementBatch(IPeekEntitlementInfo[] peekInfo)
        {
            // Count() on an array is a LINQ call over the array's length; checking null first
            // avoids an ArgumentNullException.
            if (peekInfo == null || peekInfo.Count() == 0)
            {
                return new IPeekEntitlementInfo[] { };
            }

            // Only ProductId, Features, Version and LicenseType are copied back from each service
            // result.
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                List<PeekEntitlementInfo> resultList = new List<PeekEntitlementInfo>();

                int processId = Process.GetCurrentProcess().Id;
                var results = c.PeekEntitlementBatch(peekInfo.Select(p => p.ConvertPeekEntitlementInfo()).ToArray(), processId);
                foreach (ServiceInterface.V1.PeekEntitlementInfo provider in results)
                {
                    resultList.Add(new PeekEntitlementInfo()
                    {
                        ProductId = provider.ProductId,
                        Features = provider.Features,
                        Version = provider.Version,
                        LicenseType = (int)provider.LicenseType,
                    });
                }
                return resultList.ToArray();
            });
        }

        /// <summary>
        /// Same as PeekEntitlementBatch but scoped to a named access key; empty input again skips
        /// the service entirely.
        /// </summary>
        public IPeekEntitlementInfo[] PeekEntitlementServerBatch(IPeekEntitlementInfo[] peekInfo, string accessKeyName)
        {
            if (peekInfo == null || peekInfo.Count() == 0)
            {
                return new IPeekEntitlementInfo[] { };
            }

            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                List<PeekEntitlementInfo> resultList = new List<PeekEntitlementInfo>();

                int processId = Process.GetCurrentProcess().Id;
                var results = c.PeekEntitlementServerBatch(peekInfo.Select(p => p.ConvertPeekEntitlementInfo()).ToArray(), accessKeyName, processId);
                foreach (ServiceInterface.V1.PeekEntitlementInfo provider in results)
                {
                    resultList.Add(new PeekEntitlementInfo()
                    {
                        ProductId = provider.ProductId,
                        Features = provider.Features,
                        Version = provider.Version,
                        LicenseType = (int)provider.LicenseType,
                    });
                }
                return resultList.ToArray();
            });
        }
        
        public int CheckOutMultipleLicenses(List<ServiceInterface.V1.Product> prodList, uint daysUntil)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.CheckOutMultipleLicenses(prodList, daysUntil));
        }
        
        /// <summary>
        /// Forwards with the non-practitioner defaults to the full on-behalf-of checkout.
        /// </summary>
        public string CheckOutOnBehalfOf(int productId, string version, string features, string imsId, uint daysUntil)
        {
            return CheckOutOnBehalfOf(productId, version, features, false, Guid.Empty, imsId, daysUntil);
        }
        public string CheckOutOnBehalfOf(int productId, string version, string features, bool cappedPractitioner, Guid practitionerId, string imsId, uint daysUntil)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.CheckOutOnBehalfOf(productId, version, features, cappedPractitioner, practitionerId, imsId, daysUntil));
        }

        public List<Tuple<int, string>> GetProductsForMultipleCheckIn(int productId, string version, string features, string policyJwt)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetProductsForMultipleCheckIn(productId, version, features, policyJwt));
        }

        public void CheckInLicense(int productId, string version, string features)
        {
            CheckInLicense(productId, version, features, String.Empty);
        }

        public void CheckInLicense(int productId, string version, string features, string policyJwt)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.CheckInLicense(productId, version, features, policyJwt); return 0; });
        }

        public void CheckInLicenseLocal(int productId, string version, string features, string policyJwt)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.CheckInLicenseLocal(productId, version, features, policyJwt); return 0; });
        }

        public void CheckInAllLocalLicenses(int productId, string features, string machineName = "")
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.CheckInAllLocalLicenses(productId, features, machineName); return 0; });
        }

        /// <summary>
        /// Sends an empty policy JWT and maps the service's integer result to a bool: only 0 counts
        /// as success.
        /// </summary>
        public bool CheckInLicenseWithResult(int productId, string version, string features)
        {
            return MakeAPIServiceCall(VerifyConnection, c => 
            {
                int result = c.CheckInLicense(productId, version, features, String.Empty);

                // Any nonzero code, including positive ones, yields false; the specific code is
                // lost.
                return result == 0;
            });
        }
        public string CheckInLicenseWithFullResult(int productId, string version, string features)
        {
            return CheckInLicenseWithFullResult(productId, version, features, false, Guid.Empty, String.Empty);
        }
        
        /// <summary>
        /// Returns the service's full result string as is. The three-argument overload reaches here
        /// with false, Guid.Empty and an empty JWT.
        /// </summary>
        public string CheckInLicenseWithFullResult(int productId, string version, string features, bool cappedPractitioner, Guid practitionerId, string policyJwt)
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                var result = c.CheckInLicenseWithFullResult(productId, version, features, cappedPractitioner, practitionerId, policyJwt);
                return result;
            });
        }

        /// <summary>
        /// Copies five fields of each available license into the client type inside the delegate,
        /// so the conversion happens on the same attempt as the service call.
        /// </summary>
        public IAvailableLicenseItem[] GetAllAvailableLicensesList()
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                List<AvailableLicenseItem> results = new List<AvailableLicenseItem>();
                var list = c.GetAllAvailableLicensesList();
                foreach (var entry in list)
                {
                    results.Add(new AvailableLicenseItem()
                    {
                        Name = entry.Name,
                        FeatureString = entry.FeatureString,
                        Id = entry.Id,
                        Version = entry.Version,
                        NumAvailable = entry.NumAvailable,
                    });
                }

                return results.ToArray();
            });
        }

        /// <summary>
        /// Converts each service checkout response with ConvertAvailableCheckoutResponse, keeping
        /// the service's order.
        /// </summary>
        public List<AvailableCheckoutResponse> GetAllAvailableNonCloud()
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                var result = c.GetAllAvailableNonCloud();
                return result.Select(checkoutResponse => checkoutResponse.ConvertAvailableCheckoutResponse()).ToList();
            });
        }

        public DateTime GetMaxCheckoutDate(int productId, string featureString)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetMaxCheckoutDate(productId, featureString));
        }

        public int InstalledServerProductCount()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.InstalledServerProductCount());
        }

        public bool TrackServerProductInstall(int pID)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.TrackServerProductInstall(pID));
        }

        public bool TrackServerProductUninstall(int pID)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.TrackServerProductUninstall(pID));
        }

        public List<ContractProductInfo> GetFeatureStringProductsEntitlements()
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                List<ServiceInterface.V1.ContractProductInfo> results = c.GetFeatureStringProductsEntitlements();
                List<ContractProductInfo> myProductInfo = new List<ContractProductInfo>();
                foreach (var p in results)
                {
                    ContractProductInfo myProduct = new ContractProductInfo()
                    {
                        Id = p.Id,
                        Name = p.Name,
                        FeatureString = p.FeatureString,
                        Quantity = p.Quantity,
                        AccessKind = p.AccessKind,
                        masterProductName = p.masterProductName,
                        masterProductId = p.masterProductId,
                    }
                        ;
                    myProductInfo.Add(myProduct);
                }

                return myProductInfo;
            });
        }

        /// <summary>
        /// A null contract from the service is returned as null rather than converted.
        /// </summary>
        public ContractInfo GetUserContractInformation()
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                var result = c.GetUserContractInformation();

                // Guards the conversion, since ConvertContract would otherwise run on a null
                // reference.
                if (result == null)
                {
                    return null;
                }
                else
                {
                    return result.ConvertContract();
                }
            });
        }

        public List<ServiceInterface.V1.AvailableLicenseItem> GetEvals()
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                return c.GetEvals();
            });
        }

        public string GetFeatureLevelString(int productId, bool showGui)
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                return c.GetFeatureLevelString(productId, showGui);
            });
        }

        public void SetFeatureLevelString(int productId, string featureString)
        {
            MakeAPIServiceCall(VerifyConnection, c =>
            {
                c.SetFeatureLevelString(productId, featureString);
                return 0;
            });
        }

        public void ClearDefaultFeatureString(int productId)
        {
            MakeAPIServiceCall(VerifyConnection, c =>
            {
                c.ClearDefaultFeatureString(productId);
                return 0;
            });
        }

        public List<string> GetAvailableProductVersions(int productId)
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                return c.GetAvailableProductVersions(productId);
            });
        }

        public string GetLastVersionRun(int productId, string featureString, Guid imsId)
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                return c.GetLastVersionRun(productId, featureString, imsId);
            });
        }

        public bool IsHHProduct(int productId)
        {
            return true;
        }

        public bool SendLogsNow()
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                return c.SendLogsNow();
            });
        }

        public void ConnectionClientAvailable(IProduct product, Guid usageId, Guid userId)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.ConnectionClientAvailable(product.ConvertProduct(), usageId, userId, GetProcessInformation(), ProductType.License); return 0; });
        }

        public HttpStatusCode TestProxy(IProxyInfo proxyInfo)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.TestProxy(proxyInfo.ConvertProxyInfo()));
        }

        public Guid GetNamedAccessKeyIMS(string accessKeyName)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetNamedAccessKeyIMS(accessKeyName));
        }

        /// <summary>
        /// A null or empty array returns without VerifyConnection or a service call.
        /// </summary>
        public void SetRelatedProducts(IProduct[] products)
        {
            if (products == null || (!products.Any()) )
            {
                return;
            }

            MakeAPIServiceCall(VerifyConnection, c => { c.SetRelatedProducts(products.Select(p => p.ConvertProduct()).ToArray()); return 0; });
        }

        /// <summary>
        /// True when the registry holds an install location and the service executable exists
        /// there. GetClientLocation throws FileNotFoundException when the location is set but the
        /// executable is absent, so this method throws in that case instead of returning false.
        /// </summary>
        public bool IsLicenseServiceInstalled()
        {
            string clientLocation = GetClientLocation();
            // If the client is not installed, then just return false.
            return !String.IsNullOrEmpty(clientLocation);
        }

        /// <summary>
        /// With caching on, the service's answer is kept under a fixed key until the absolute
        /// expiry of now plus the configured minutes; otherwise every call asks the service.
        /// </summary>
        public bool IsTerminalServerOrCitrixRunning()
        {
            if(GetIsApiCachingEnabled())
            {
                return ApiCache.GetObjectFromCache("LC_TerminalServerOrCitrixRunning"
                        , DateTimeOffset.Now.AddMinutes(GetApiCacheTimeOutInMinutes())
                        , () => IsTerminalServerOrCitrixRunning2());                
            }
            else
            { 
                return IsTerminalServerOrCitrixRunning2();
            }
        }

        /// <summary>
        /// With caching on, both true and false answers are kept until expiry, and
        /// VerifyConnection, which calls this method, sees the cached value.
        /// </summary>
        public bool IsRunning()
        {
            if (GetIsApiCachingEnabled())
            {
                return ApiCache.GetObjectFromCache("LC_IsRunning"
                    , DateTimeOffset.Now.AddMinutes(GetApiCacheTimeOutInMinutes())
                    , () => IsRunning2());
            }
            else
            {
                return IsRunning2();
            }
        }
        /// <summary>
        /// Uncached check in three steps, each of which can return false: the service is installed,
        /// the startup wait handle is up, and an IsRunning call on a new channel succeeds.
        /// </summary>
        private bool IsRunning2()
        {
            // Can throw rather than return false, through GetClientLocation, when the install
            // folder lacks the executable.
            if (!IsLicenseServiceInstalled())
            {
                return false;
            }

            // A cheap local check with no channel, so a service that has not signalled startup is
            // reported as stopped without any WCF traffic.
            bool isRunning = IsRunning_Base();
            if (!isRunning)
            {
                return false;
            }

            // Created outside the try, so a failure to build the channel propagates from this
            // method as the plain "Failed to get API Service Client!" exception.
            ILicenseService APIService = GetAPIServiceClient_Base();
            try
            {
                // Only reaching the service matters here; the call's return value is discarded.
                APIService.IsRunning();
            }
            catch (EndpointNotFoundException e2)
            {
                s_logger.Warn(string.Format("EndpointNotFoundException when determining if running: {0}", e2));
                // EndpointNotFoundException is logged separately because it means the pipe or HTTP
                // endpoint is not listening.
                isRunning = false;
            }
            catch (Exception e)
            {
                s_logger.Warn(string.Format("Exception when determining if running: {0}", e));
                isRunning = false;
            }
            finally
            {
                // The probe channel is always closed, whether the probe succeeded or failed, using
                // the close timeout of the factory that GetAPIServiceClient_Base stored just
                // before.
                if (APIService != null)
                {
                    // Close on a faulted probe channel throws; the catch swallows it so that it
                    // cannot change the result.
                    try
                    {
                        ((IClientChannel)APIService).Close(cachedFactory.Endpoint.Binding.CloseTimeout);
                        ((IClientChannel)APIService).Dispose();
                        APIService = null;
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }

            return isRunning;
        }

        /// <summary>
        /// Checks only the startup wait handle through ApiHelper, with no service call.
        /// EventRefresh and the channel repair paths use it because it is fast.
        /// </summary>
        private bool IsRunning_Base()
        {
            return m_apiHelper.IsStartupWaitHandleUp();
        }

        /// <summary>
        /// Throws if the service is not installed. Returns at once if an uncached probe finds it
        /// running. Otherwise it launches the executable hidden, polls IsRunning2 through Retry.Do
        /// with a one-second interval and 30 attempts, throws if the service never answers, and
        /// then waits one more second.
        /// </summary>
        public void StartLicenseService()
        {
            s_logger.Trace("ServiceClientAPI StartLicenseService() entered");
            if (!IsLicenseServiceInstalled())
            {
                s_logger.Trace("ServiceClientAPI StartLicenseService() LS not installed");
                throw new LicenseAPIException(ConnectAClientError.LICENSE_SERVICE_NOT_INSTALLED);
            }

            s_logger.Trace("ServiceClientAPI StartLicenseService() precall IsRunning");
            // This check and the polling below always probe the service, bypassing the API cache.
            if (IsRunning2())
            {
                s_logger.Trace("ServiceClientAPI StartLicenseService() already running, returning now");
                return;
            }

            s_logger.Trace("ServiceClientAPI StartLicenseService() not running, attempt to launch");
            try
            {
                // Resolved again here because IsRunning2 may have taken time, and the path is read
                // fresh from the registry.
                string clientLocation = GetClientLocation();
                // CreateNoWindow takes effect only with UseShellExecute false, so both are set to
                // launch the service without a console window.
                ProcessStartInfo p = new ProcessStartInfo(clientLocation) {CreateNoWindow = true, UseShellExecute = false};
                Process.Start(p);
            }
            catch (Exception ex)
            {
                string msg = string.Format("An error occurred trying to start the service");
                s_logger.Error("LicenseAPIException: " + msg);
                throw new LicenseAPIException(msg, ex);
            }

            // wait until it is running - it should already be started, but don't trust that fact
            s_logger.Trace("ServiceClientAPI StartLicenseService() after process launch -- check is running");
            int numRetries = 30;
            // IsRunning2 is passed as the probe, so each attempt repeats the install, wait-handle
            // and channel checks.
            bool running = Retry.Do(s_logger, IsRunning2, true, TimeSpan.FromSeconds(1), numRetries);
            if (!running)
            {
                string msg = string.Format("Could not start {0} after {1} retries ", "license service", numRetries);
                s_logger.Error("LicenseAPIException: " + msg);
                throw new LicenseAPIException(ConnectAClientError.LICENSE_SERVICE_NOT_STARTED);
            }

            s_logger.Trace("ServiceClientAPI StartLicenseService() started");
            // Give the License Service some time to load master policy, usage details, checkouts, etc.
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Fetches checkouts, filtered by machine by default, and copies each one field by field
        /// into client Checkout objects.
        /// </summary>
        public Checkout[] GetCheckoutsForUser(Guid imsId, bool filterForMachine = true)
        {
            // filterForMachine is the only filter sent to the service.
            var results = MakeAPIServiceCall(VerifyConnection, c => c.GetCheckouts(filterForMachine));
            if (imsId == Guid.Empty)
            {
                imsId = GetUserId();
            }
            // Builds a new client-side array; later changes to it do not affect the service.
            return results.Select(c => new Checkout
            {
                ImsId = c.ImsId,
                ProductId = c.ProductId,
                ProductName = c.ProductName,
                FeatureString = c.FeatureString,
                PolicyJwt = c.PolicyJwt,
                Version = c.Version,
                ExpirationDate = c.ExpirationDate,
                Machine = c.Machine,
                CappedPractitioner = c.CappedPractitioner,
                PractitionerId = c.PractitionerId,
            }).ToArray();
        }
        
        public bool IsUserAdmin()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.IsUserAdmin());
        }
        
        #region Private Methods

        // This method just relays to the license service to start a project on the specified usageId.
        private ProjectStatus StartProject(Guid usageId, Guid projectId, ServiceInterface.V1.ProductType productType)
        {
            // An empty usage id is rejected before any service call.
            if (usageId == Guid.Empty)
            {
                String msg = $"a valid usageId is required.";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }

            // An empty project id means "no project", so the request becomes a stop of the usage's
            // current project.
            if (projectId == Guid.Empty)
            {
                String msg = $"StartProject called with LICCLIENT_NO_PROJECT_ID (null guid). Executing StopProject.";
                s_logger.Trace(msg);
                return StopProject(usageId, productType);
            }
            // The heartbeat is stopped before the call and restarted afterwards with the product
            // and usage id from the response, which may differ from the ones passed in. If the
            // service call throws, the heartbeat stays stopped.
            StopHeartbeat(usageId);
            
            // Sent with the product type chosen by the public overload.
            ProjectResponse response = MakeAPIServiceCall(VerifyConnection, c => c.StartProject(usageId, projectId, productType));

            // An empty or missing usage id in the response leaves no heartbeat running.
            StartHeartbeat(response.Product.ConvertProduct(), response.UsageId ?? Guid.Empty );
            
            return response.ToStartProjectStatus();
        }
        
        /// <summary>
        /// Stops the project only when the service reports one for the usage. Guid.Empty and the
        /// all-nines GUID are both treated as "no project" and answered locally with Ok. A null
        /// answer compares unequal to both, so it takes the stop path.
        /// </summary>
        private ProjectStatus StopProject(Guid usageId, ServiceInterface.V1.ProductType productType)
        {
            if (usageId == Guid.Empty)
            {
                String msg = $"a valid usageId is required.";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }

            // A service call through the usual VerifyConnection and retry path, made before any
            // heartbeat change.
            var projectId = GetUsageProjectId(usageId);
            
            // Both sentinel checks must fail for the stop to run; only then is the heartbeat
            // swapped around the service call, as in StartProject.
            if (projectId != Guid.Empty && projectId!=new Guid("99999999-9999-9999-9999-999999999999")) {
                StopHeartbeat(usageId);
                var response = MakeAPIServiceCall(VerifyConnection, c => c.StopProject(usageId, productType));
                
                StartHeartbeat(response.Product.ConvertProduct(), response.UsageId ?? Guid.Empty );
                return response.ToStartProjectStatus();
            }
            else
            {
                // Nothing is sent to the service and the heartbeat is left untouched; the caller's
                // usage id is echoed back.
                return new ProjectStatus()
                {
                    Code = LicenseStatusCode.Ok,
                    Message = "Usage not associated with Project",
                    UsageId = usageId
                };
            }
        }
        
        /// <summary>
        /// The nullable result is passed through unchanged, so StopProject sees null when the
        /// service returns no value.
        /// </summary>
        private Guid? GetUsageProjectId(Guid usageId)
        {
            var results = MakeAPIServiceCall(VerifyConnection, c => c.GetUsageProjectId(usageId));
            return results;
        }

        private Product GetUsageProduct(Guid usageId)
        {
            var results = MakeAPIServiceCall(VerifyConnection, c => c.GetUsageProduct(usageId));
            if (results == null)
                return null;
            var product = new Product() { FeatureString = results.FeatureString, Id = results.Id, Name = String.Empty, Version = results.Version };
            return product;
        }

        /// <summary>
        /// Registers a one-minute heartbeat that calls UpdateUsageEndTime for this usage. A missing
        /// or empty usage id, or one already in the map, is ignored, so repeated starts of a usage
        /// keep one heartbeat. Errors are logged, not thrown, so a start still returns its status.
        /// </summary>
        private void StartHeartbeat(IProduct product, Guid? usageId)
        {
            // Equals on the nullable compares the wrapped value, so a usage id holding Guid.Empty
            // is rejected here too.
            if (!usageId.HasValue || usageId.Equals(Guid.Empty))
            {
                return;
            }

            var uId = usageId.Value;
            // Keeps the first entry for a usage; a later start does not replace its product
            // details.
            if (s_applicationHeartbeatMap.ContainsKey(uId))
            {
                return;
            }

            try
            {
                // The lambda captures product.Id and uId, so each tick reports for this usage even
                // after the caller has discarded the product.
                var entry = new ApplicationHeartbeatMapEntry(product.Id, product.Name, uId, () => { UpdateUsageEndTime(product.Id, uId); }, TimeSpan.FromMinutes(1));
                entry.Start();
                // The entry is started before it is added, so it is already running when the map
                // first holds it.
                s_applicationHeartbeatMap.Add(uId, entry);
                s_logger.Debug(String.Format("Current Heartbeat Count ({0}).", s_applicationHeartbeatMap.Count()));
            }
            catch (Exception e)
            {
                // A failure here leaves the usage without a heartbeat while the caller still
                // receives a successful status.
                s_logger.Error("Error adding entry to heartbeat map - " + e.PrintAllExceptions());
            }
        }
        
        /// <summary>
        /// Returns true when the usage has no heartbeat or its entry was removed, and false when
        /// removal fails or throws. StopLicense and StopServerLicense skip the service stop when it
        /// returns false.
        /// </summary>
        private bool StopHeartbeat(Guid usageId)
        {
            // A usage that never had a heartbeat, such as one whose start returned a denial,
            // counts as already stopped.
            if (!s_applicationHeartbeatMap.ContainsKey(usageId))
            {
                return true;
            }
            
            try
            {
                // Relies on the map's Remove to end the entry; false here means another caller
                // removed it between the two checks or the removal itself failed.
                if (!s_applicationHeartbeatMap.Remove(usageId))
                {
                    s_logger.Error(string.Format("Error removing usageId '{0}' from heartbeat map", usageId));
                    return false;
                }

                s_logger.Debug(String.Format("{0}({1}). UsageId removed from heartbeat.", MethodBase.GetCurrentMethod().Name, usageId));
                s_logger.Debug(String.Format("Current Heartbeat Count ({0}).", s_applicationHeartbeatMap.Count()));
            }
            catch (Exception e)
            {
                // Exceptions are logged and reported as false, so a stop call does not throw for a
                // heartbeat problem.
                s_logger.Error("Error removing entry to heartbeat map - " + e.PrintAllExceptions());
                return false;
            }

            return true;
        }
        
        private void ValidateProduct(IProduct product)
        {
            // Input Sanity Checks
            if (product == null)
            {
                String msg = $"product is required";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }

            // Zero and negative ids are rejected; id 1 is the smallest accepted.
            if (product.Id <= 0)
            {
                String msg = $"'{product.Id}' is an invalid product id";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }

            // The null-or-empty test runs first, so the regex never receives null.
            if (string.IsNullOrEmpty(product.Version) || !IsValidProductVersion(product.Version))
            {
                String msg = $"'{product.Version}' is an invalid product version";
                s_logger.Error(msg);
                throw new LicenseAPIException(ConnectAClientError.PARAMETER_FAILURE, msg);
            }
        }

        /// <summary>
        /// Requires exactly four groups of decimal digits separated by dots; leading zeros and long
        /// groups such as "01.0.0.99999" are accepted.
        /// </summary>
        private static readonly String REGEX_VERSION = @"^([0-9]+)\.[0-9]+\.[0-9]+\.([0-9]+)$";

        /// <summary>
        /// Builds a new Regex on every validation, so nothing is shared between calls.
        /// </summary>
        private bool IsValidProductVersion(string versionString)
        {
            System.Text.RegularExpressions.Regex rex = new System.Text.RegularExpressions.Regex(REGEX_VERSION);
            return rex.Match(versionString).Success;
        }

        /// <summary>
        /// Rebuilds the expected handshake from the service's machine name. It makes a 16-character
        /// salt, rotates it by the offset in the first character, hashes it with SHA1 and then
        /// SHA256, and compares each result with the given handshake. The first match records which
        /// algorithm succeeded through FeatureTrack.
        /// </summary>
        private bool IsValidHandshake(string handshake)
        {
            // PadRight(4) pads names shorter than four characters with spaces, so the Substring
            // calls below always have four characters; name "ab" becomes "ab  ".
            string machineName = GetMachineName().PadRight(4);

            string lower = machineName.ToLower();
            string upper = machineName.ToUpper();

            // The salt is the first four and last four characters of the lower-case name, then the
            // same from the upper-case name; "ab  " gives "ab  ab  AB  AB  ", 16 characters in
            // all.
            string salt = "";
            salt += lower.Substring(0, 4);
            salt += lower.Substring(lower.Length - 4, 4);
            salt += upper.Substring(0, 4);
            salt += upper.Substring(upper.Length - 4, 4);

            // first character - 67 = amount to skip in salt
            // ASCII 'C' is 67 -- allows for 10 different hash values
            int skip = (int)(handshake[0] - 67);

            // Only first characters from 'C' (offset 0) to 'L' (offset 9) are accepted; anything
            // else fails before any hashing.
            if (skip < 0 || skip > 9)
            {
                return false;
            }

            // reset salt according to byte #1
            String saltString = null;

            try
            {
                // A left rotation by the offset: with offset 2, "ab  ab  AB  AB  " becomes "  ab
                // AB  AB  ab". The salt is always 16 characters, so offsets 0 to 9 stay in range.
                saltString = salt.Substring(skip);
                saltString += salt.Substring(0, skip);
            } catch(Exception ex)
            {
                s_logger.Warn("Error validating handshake - " + ex.PrintAllExceptions());
                return false;
            }

            // Stays false when neither algorithm produces a match.
            bool result = false;

            // to allow new shared installs to pair with old installed licenseservice by using it's handshake, we support both SHA1 and SHA256
            var sha1 = new SHA1CryptoServiceProvider();
            // Both algorithms are tried in order, SHA1 first, so a handshake made with either one
            // is accepted.
            var sha256 = new SHA256CryptoServiceProvider();
            List<HashAlgorithm> listHashAlgorithms = new List<HashAlgorithm>() { sha1, sha256 };
            foreach (var hashAlogithm in listHashAlgorithms)
            {
                // hash salt string 127 + 'skip value' times according to the below
                byte[] hash = Encoding.Unicode.GetBytes(saltString);
                // The salt's UTF-16 bytes are hashed repeatedly, each round hashing the previous
                // digest, 127 plus offset times; offset 2 gives 129 rounds.
                for (int i = 0; i < 127 + skip; i++)
                {
                    var input = hash;
                    hash = hashAlogithm.ComputeHash(input);
                }

                // build handshake byte array comprised of 'skip' value + base64string of hash
                String builtHandshake = new String((char)(67 + skip), 1);
                // The expected handshake is the offset character, e.g. 'E' for offset 2, followed
                // by the Base64 text of the final digest.
                builtHandshake += Convert.ToBase64String(hash);

                // Compare with ignoreCase false is case-sensitive, which matters because Base64
                // text mixes upper and lower case.
                result = String.Compare(builtHandshake, handshake, false) == 0;

                if (result)
                {
                    // Records the algorithm that matched through another service call before
                    // returning true.
                    if (hashAlogithm is SHA1)
                    {
                        FeatureTrack("IsValidHandShakeSHA1");
                    }
                    else if (hashAlogithm is SHA256)
                    {
                        FeatureTrack("IsValidHandShakeSHA256");
                    }
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the full path of the service executable. It returns null when the install key or
        /// its Location value is missing or empty, and throws FileNotFoundException when the
        /// location is set but the file is not there.
        /// </summary>
        private string GetClientLocation()
        {
            using (var regKey = Registry.LocalMachine.OpenSubKey(@"Software\Bentley\LicenseService\Install", false))
            {

                // The null-conditional handles a missing key, and "as string" turns a non-string
                // value into null, so both count as not installed.
                string installLocation = regKey?.GetValue("Location") as string;
                if (string.IsNullOrEmpty(installLocation))
                {
                    return null;
                }

                // Path.Combine joins the install folder and the fixed executable name, adding a
                // separator when needed.
                string serviceExe = System.IO.Path.Combine(installLocation, ExecutableName);
                if (!System.IO.File.Exists(serviceExe))
                {
                    String msg = $"{ExecutableName} was not found at location \"{serviceExe}\" ";
                    s_logger.Error("ConnectClientAPIException: " + msg);
                    // This throw passes through IsLicenseServiceInstalled to every caller that
                    // checks installation, including VerifyConnection.
                    throw new System.IO.FileNotFoundException(msg);
                }
                return serviceExe;
            }
        }

        public string GetInstallLocation()
        {
            return LicenseServiceInfo.GetInstallLocation();
        }

        public string GetLicenseToolPath()
        {
            return LicenseServiceInfo.GetLicenseToolPath();
        }

        /// <summary>
        /// Fills a record describing the calling process. Unless names are supplied, it makes four
        /// service calls for user name, user SID, machine name and machine SID, each with its own
        /// VerifyConnection and channel. Supplied names skip only the name lookups; their SIDs are
        /// still fetched.
        /// </summary>
        private ProcessRecord GetProcessInformation(string userName = null, Guid imsId = default(Guid), string machineName = null)
        {
            ProcessRecord pr = new ProcessRecord()
            {
                ProcessId = Process.GetCurrentProcess().Id, 
                SessionId = s_sessionId, 
            };

            // "??" replaces only null, so an empty user name passed by a caller is kept and its
            // SID looked up as given.
            pr.Username = userName ?? GetMachineUserName();
            pr.UserSID = GetMachineUserSID(pr.Username);

            // The machine SID is requested for the resolved name, whether it came from the caller
            // or from the service.
            pr.MachineName = machineName ?? GetMachineName();
            pr.MachineSID = GetMachineSID(pr.MachineName);

            // ImsId is left unset for the default Guid.Empty, so the service receives whatever
            // default the record type has.
            if (System.Guid.Empty != imsId)
            {
                pr.ImsId = imsId;
            }

            return pr;
        }

        public int RemoveAccessKey()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.RemoveAccessKey());
        }

        public bool SetAccessKey(string accessKey, long ultimateId)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.SetAccessKey(accessKey, ultimateId));
        }

        public bool SetNamedAccessKey(string accessKey, string accessKeyName, long ultimateId)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.SetNamedAccessKey(accessKey, accessKeyName, ultimateId));
        }

        public string GetAccessKey()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetAccessKey());
        }

        public bool HasValidAccessKey()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.HasValidAccessKey());
        }

        public bool RegisterServer(Guid imsId, int accountId, string countryIso, bool canQueryCrossUlt, string accessKey)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.RegisterServer(imsId, accountId, countryIso, canQueryCrossUlt,  accessKey));
        }

        public bool CreateNamedAccessKey(string accessKeyName, Guid imsId, int accountId, string countryIso, bool canQueryCrossUlt, string accessKey = null)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.CreateNamedAccessKey(accessKeyName, imsId, accountId, countryIso, canQueryCrossUlt, accessKey));
        }

        public LicenseStatusCode ActivateProduct(IProduct product)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.ActivateProduct(product.ConvertProduct()).ConvertStatus());
        }

        public bool ActivateServerProduct(IProduct product)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.ActivateServerProduct(product.ConvertProduct()));
        }

        /// <summary>
        /// Starts a license under a named access key, following the StartLicense pattern: validate,
        /// start with one outer retry, heartbeat unless denied, and an Error status on a faulted
        /// channel.
        /// </summary>
        public StartLicenseStatus StartApplication(string accessKeyName, IntPtr parentWindowHandle, IProduct product, IClientAttributeCollection attributes, System.Guid projectId)
        {
            ValidateProduct(product);
            s_logger.Info("ServiceClientAPI - Start Applicaction product validated");
            ClientAttributeCollection cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();

            try
            {
                // The process record is gathered inside the delegate, so its service calls repeat
                // on each attempt.
                StartLicenseResponse response = Retry.Do2(s_logger, () =>
                    MakeAPIServiceCall(VerifyConnection,
                    c => c.StartApplication(accessKeyName, parentWindowHandle, product.ConvertProduct(), cAttrs.ConvertClientAttributes(),
                        projectId, GetProcessInformation(), ProductType.License), false), 
                        TimeSpan.FromSeconds(0), 1,
                    new List<Type>() {typeof(CommunicationException), typeof(CommunicationObjectFaultedException)});

                var resultCode = response.ToStartLicenseStatus().Code;

                if (!ShouldNotStartHeartbeat(resultCode))
                {
                    StartHeartbeat(product, response.UsageId ?? Guid.Empty);
                }            
                
                return response.ToStartLicenseStatus();
            }
            catch (CommunicationObjectFaultedException e)
            {
                s_logger.Error("Service Client API - StartApplication CommunicationObjectFaultedException caught");
                s_logger.Error(e.PrintAllExceptions());
                return new StartLicenseStatus()
                    {Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e.PrintAllExceptions()};
            }
        }

        /// <summary>
        /// Project-scoped form of StartApplication; the only difference is the service operation
        /// called.
        /// </summary>
        public StartLicenseStatus StartApplicationForProject(string accessKeyName, IntPtr parentWindowHandle, IProduct product, IClientAttributeCollection attributes, System.Guid projectId)
        {
            ValidateProduct(product);
            s_logger.Info("ServiceClientAPI - Start Applicaction for project product validated");
            ClientAttributeCollection cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();

            try
            {
                // Same retry arguments as the other start methods: no outer delay, one outer
                // retry, and communication and faulted-channel errors as retryable.
                StartLicenseResponse response = Retry.Do2(s_logger, () =>
                    MakeAPIServiceCall(VerifyConnection,
                        Client => Client.StartApplicationForProject(accessKeyName, parentWindowHandle, product.ConvertProduct(), cAttrs.ConvertClientAttributes(),
                            projectId, GetProcessInformation(), ProductType.License), false),
                    TimeSpan.FromSeconds(0), 1,
                        new List<Type>() { typeof(CommunicationException), typeof(CommunicationObjectFaultedException) });

                var result = response.ToStartLicenseStatus();
                
                if (!ShouldNotStartHeartbeat(result.Code))
                {
                    StartHeartbeat(product, response.UsageId ?? Guid.Empty);
                }            
                
                return result;

            }
            catch (CommunicationObjectFaultedException e)
            {
                s_logger.Error("Service Client API - StartApplicationForProject CommunicationObjectFaultedException caught");
                s_logger.Error(e.PrintAllExceptions());
                return new StartLicenseStatus()
                { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e.PrintAllExceptions() };
            }
        }

        /// <summary>
        /// Project-scoped license start with no access key name, otherwise identical to
        /// StartApplicationForProject.
        /// </summary>
        public StartLicenseStatus StartLicenseForProject(IntPtr parentWindowHandle, IProduct product, IClientAttributeCollection attributes, System.Guid projectId)
        {
            ValidateProduct(product);
            ClientAttributeCollection cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();

            try
            {
                StartLicenseResponse response = Retry.Do2(s_logger, () =>
                    MakeAPIServiceCall(VerifyConnection, c => c.StartLicenseForProject(parentWindowHandle, product.ConvertProduct(), cAttrs.ConvertClientAttributes(), projectId, GetProcessInformation(), ProductType.License), false),
                    TimeSpan.FromSeconds(0), 1,
                        new List<Type>() { typeof(CommunicationException), typeof(CommunicationObjectFaultedException) });

                var result = response.ToStartLicenseStatus();

                if (!ShouldNotStartHeartbeat(result.Code))
                {
                    StartHeartbeat(product, response.UsageId ?? Guid.Empty);
                }

                return result;
            }
            catch (CommunicationObjectFaultedException e)
            {
                s_logger.Error("Service Client API - StartLicenseForProject CommunicationObjectFaultedException caught");
                s_logger.Error(e.PrintAllExceptions());
                return new StartLicenseStatus()
                { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e.PrintAllExceptions() };
            }
        }

        /// <summary>
        /// Server-license start that sends only the product and attributes; no process record is
        /// gathered, so it makes no user or machine lookups.
        /// </summary>
        public StartLicenseStatus StartServerLicense(IProduct product, IClientAttributeCollection attributes)
        {
            ValidateProduct(product);
            ClientAttributeCollection cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();

            try
            {
                // The inner call passes false for castException, so a faulted-channel error keeps
                // its type for the catch below.
                StartLicenseResponse response = Retry.Do2(s_logger, () => MakeAPIServiceCall(VerifyConnection, c =>
                    c.StartServerLicense(product.ConvertProduct(), cAttrs.ConvertClientAttributes()), false),
                    TimeSpan.FromSeconds(0), 1,
                        new List<Type>() { typeof(CommunicationException), typeof(CommunicationObjectFaultedException) });

                var resultCode = response.ToStartLicenseStatus().Code;

                if (!ShouldNotStartHeartbeat(resultCode))
                {
                    StartHeartbeat(product, response.UsageId ?? Guid.Empty);
                }

                return response.ToStartLicenseStatus();
            }
            catch (CommunicationObjectFaultedException e4)
            {
                s_logger.Error(e4.PrintAllExceptions());
                return new StartLicenseStatus() { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e4.PrintAllExceptions() };
            }
        }

        /// <summary>
        /// Forwards to the named variant with an empty access-key name and an empty project, so
        /// this path starts no heartbeat.
        /// </summary>
        public StartLicenseStatus LogServerUsageForUser(IProduct product, System.Guid imsId, IClientAttributeCollection attributes)
        {
            return NamedLogServerUsageForUser(String.Empty, product, imsId, attributes, Guid.Empty);
        }

        /// <summary>
        /// Logs a server-side usage for a remote user without ValidateProduct. The outer retry is
        /// given a one-second interval, a count of 3, and also treats a busy service as retryable;
        /// if that error persists, it is returned as an Error status.
        /// </summary>
        public StartLicenseStatus LogServerUsageForUser2(IProduct product, String username, string clientMachineName, System.Guid imsId, IClientAttributeCollection attributes, Guid projectId, string accessKeyName)
        {
            ClientAttributeCollection cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();

            try
            {
                // The user name and client machine name travel to the service as given; nothing
                // here checks them for null or empty.
                StartLicenseResponse response = Retry.Do2(s_logger, () => MakeAPIServiceCall(VerifyConnection, c =>
                    c.LogServerUsageForUser(product.ConvertProduct(), imsId, cAttrs.ConvertClientAttributes(), accessKeyName, projectId, username, clientMachineName), false),
                    TimeSpan.FromSeconds(1), 3,
                        new List<Type>() { typeof(CommunicationException), typeof(CommunicationObjectFaultedException), typeof(ServerTooBusyException) });

                var resultCode = response.ToStartLicenseStatus().Code;

                if (!ShouldNotStartHeartbeat(resultCode))
                {
                    StartHeartbeat(product, response.UsageId ?? Guid.Empty);
                }

                return response.ToStartLicenseStatus();
            }
            catch (CommunicationObjectFaultedException e4)
            {
                s_logger.Error(e4.PrintAllExceptions());
                return new StartLicenseStatus() { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e4.PrintAllExceptions() };
            }
            catch (ServerTooBusyException e)
            {
                // A busy service that remains busy after the retries is reported as Error with the
                // exception text, like a faulted channel.
                s_logger.Error(e.PrintAllExceptions());
                return new StartLicenseStatus() { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e.PrintAllExceptions() };
            }
        }

        /// <summary>
        /// Same flow as LogServerUsageForUser2, but the user is identified by an OIDC token instead
        /// of an IMS id.
        /// </summary>
        public StartLicenseStatus LogServerUsageForUserWithOIDC(IProduct product, String username, string clientMachineName, String token, IClientAttributeCollection attributes, Guid projectId, string accessKeyName)
        {
            ClientAttributeCollection cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();

            try
            {
                StartLicenseResponse response = Retry.Do2(s_logger, () => MakeAPIServiceCall(VerifyConnection, c =>
                    c.LogServerUsageForUserWithOIDC(product.ConvertProduct(), token, cAttrs.ConvertClientAttributes(), accessKeyName, projectId, username, clientMachineName), false),
                    TimeSpan.FromSeconds(1), 3,
                        new List<Type>() { typeof(CommunicationException), typeof(CommunicationObjectFaultedException), typeof(ServerTooBusyException) });

                var resultCode = response.ToStartLicenseStatus().Code;

                if (!ShouldNotStartHeartbeat(resultCode))
                {
                    StartHeartbeat(product, response.UsageId ?? Guid.Empty);
                }

                return response.ToStartLicenseStatus();
            }
            catch (CommunicationObjectFaultedException e4)
            {
                s_logger.Error(e4.PrintAllExceptions());
                return new StartLicenseStatus() { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e4.PrintAllExceptions() };
            }
            catch (ServerTooBusyException e)
            {
                s_logger.Error(e.PrintAllExceptions());
                return new StartLicenseStatus() { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e.PrintAllExceptions() };
            }
        }

        public bool HasCheckout(IProduct product)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.HasCheckout(product.ConvertProduct()));
        }

        /// <summary>
        /// Same flow again, with a SAML token identifying the user.
        /// </summary>
        public StartLicenseStatus LogServerUsageForUserWithSAML(IProduct product, String username, string clientMachineName, String token, IClientAttributeCollection attributes, Guid projectId, string accessKeyName)
        {
            ClientAttributeCollection cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();

            try
            {
                StartLicenseResponse response = Retry.Do2(s_logger, () => MakeAPIServiceCall(VerifyConnection, c =>
                    c.LogServerUsageForUserWithSAML(product.ConvertProduct(), token, cAttrs.ConvertClientAttributes(), accessKeyName, projectId, username, clientMachineName), false),
                    TimeSpan.FromSeconds(1), 3,
                        new List<Type>() { typeof(CommunicationException), typeof(CommunicationObjectFaultedException), typeof(ServerTooBusyException) });

                var resultCode = response.ToStartLicenseStatus().Code;

                if (!ShouldNotStartHeartbeat(resultCode))
                {
                    StartHeartbeat(product, response.UsageId ?? Guid.Empty);
                }

                return response.ToStartLicenseStatus();
            }
            catch (CommunicationObjectFaultedException e4)
            {
                s_logger.Error(e4.PrintAllExceptions());
                return new StartLicenseStatus() { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e4.PrintAllExceptions() };
            }
            catch (ServerTooBusyException e)
            {
                s_logger.Error(e.PrintAllExceptions());
                return new StartLicenseStatus() { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e.PrintAllExceptions() };
            }
        }

        /// <summary>
        /// Legacy form that identifies the user by name and machine through the alias operation,
        /// with an empty project and an optional access-key name.
        /// </summary>
        public StartLicenseStatus LogServerUsageForLegacyUser(IProduct product, String username, string clientMachineName, IClientAttributeCollection attributes, string accessKeyName = "")
        {
            ClientAttributeCollection cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();

            try
            {
                // Uses the same busy-tolerant retry settings as the token-based variants.
                StartLicenseResponse response = Retry.Do2(s_logger, () => MakeAPIServiceCall(VerifyConnection, c =>
                    c.LogServerUsageForUserWithAlias(product.ConvertProduct(), username, clientMachineName, cAttrs.ConvertClientAttributes(), accessKeyName, Guid.Empty), false),
                    TimeSpan.FromSeconds(1), 3,
                        new List<Type>() { typeof(CommunicationException), typeof(CommunicationObjectFaultedException), typeof(ServerTooBusyException) });

                var resultCode = response.ToStartLicenseStatus().Code;

                if (!ShouldNotStartHeartbeat(resultCode))
                {
                    StartHeartbeat(product, response.UsageId ?? Guid.Empty);
                }

                return response.ToStartLicenseStatus();
            }
            catch (CommunicationObjectFaultedException e4)
            {
                s_logger.Error(e4.PrintAllExceptions());
                return new StartLicenseStatus() { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e4.PrintAllExceptions() };
            }
            catch (ServerTooBusyException e)
            {
                s_logger.Error(e.PrintAllExceptions());
                return new StartLicenseStatus() { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e.PrintAllExceptions() };
            }
        }

        /// <summary>
        /// Logs server usage under a named access key. It sends the fixed text
        /// "unknown-deprecated-API" as both user name and client machine name. Unlike the other
        /// usage-logging methods, it starts no heartbeat, so the returned usage is not extended by
        /// this client.
        /// </summary>
        public StartLicenseStatus NamedLogServerUsageForUser(string accessKeyName, IProduct product, Guid imsId, IClientAttributeCollection attributes, Guid projectId)
        {
            ClientAttributeCollection cAttrs = attributes as ClientAttributeCollection ?? new ClientAttributeCollection();

            try
            {
                // Uses the shorter retry settings of the start methods, with no delay, one retry,
                // and no ServerTooBusyException handling.
                StartLicenseResponse response = Retry.Do2(s_logger, () => MakeAPIServiceCall(VerifyConnection, c =>
                    c.LogServerUsageForUser(product.ConvertProduct(), imsId, cAttrs.ConvertClientAttributes(), accessKeyName, projectId, "unknown-deprecated-API", "unknown-deprecated-API"), false),
                        TimeSpan.FromSeconds(0), 1,
                        new List<Type>() { typeof(CommunicationException), typeof(CommunicationObjectFaultedException) });

                return response.ToStartLicenseStatus();
            }
            catch (CommunicationObjectFaultedException e4)
            {
                s_logger.Error(e4.PrintAllExceptions());
                return new StartLicenseStatus() { Code = LicenseStatusCode.Error, UsageId = Guid.Empty, Message = e4.PrintAllExceptions() };
            }
        }

        private bool StartServerHeartbeat(Guid usageId)
        {
            return Retry.Do2(s_logger, () =>
                MakeAPIServiceCall(VerifyConnection, c => c.StartServerHeartbeat(ClientApiId, usageId), false),
                TimeSpan.FromSeconds(0), 1,
                new List<Type> { typeof(CommunicationException), typeof(CommunicationObjectFaultedException) });
        }

        // This variant of ActivateClient is for clients that want to support the default IMS stuff. Any older client to can continue to utilize the NamedActivateClient variant.
        public StartLicenseStatus ActivateClientSideSession(IProduct product, Guid imsId, IClientAttributeCollection attributes)
        {
            // Checks the user's entitlement first and logs usage only for Ok or Trial. Any other
            // code is returned with an empty usage id and no usage logged. No product validation
            // runs, so a null product throws here.
            var code = CheckServerLicenseForUser2(product.Id, product.Version, product.FeatureString, imsId);

            if (code == LicenseStatusCode.Ok || code == LicenseStatusCode.Trial)
            {
                return LogServerUsageForUser(product, imsId, attributes);
            }
            else
            {
                return new StartLicenseStatus() { Code = code, UsageId = Guid.Empty, Message = "client user failed check for entitlement" };
            }
        }

        public StartLicenseStatus NamedActivateClientSideSession(string accessKeyName, IProduct product, Guid imsId, IClientAttributeCollection attributes, Guid projectId)
        {
            // Named-key form of the same two-step check: it passes the access key and project to
            // both the check and the usage log.
            var code = NamedKeyCheckServerLicenseForUser(accessKeyName, product.Id, product.Version, product.FeatureString, imsId, projectId);

            if (code == LicenseStatusCode.Ok || code == LicenseStatusCode.Trial)
            {
                return NamedLogServerUsageForUser(accessKeyName, product, imsId, attributes, projectId);
            }
            else
            {
                return new StartLicenseStatus() { Code = code, UsageId = Guid.Empty, Message = "client user failed check for entitlement" };
            }
        }
        
        // Does a Stop License on the server
        public bool StopUsageForProcess(int processId)
        {
            // Asks the service to stop usage for the given process id, which may be any process,
            // and returns the service's answer.
            bool retVal = MakeAPIServiceCall(VerifyConnection, c => c.StopUsageForProcess(processId));

            return retVal;
        }

        public LicenseStatusCode CheckServerLicenseForUser(int productId, System.Guid imsId)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.CheckServerLicenseForUser(productId, "1.1.1.1", "", imsId).ConvertStatus());
        }

        /// <summary>
        /// Same check with the caller's version and features; ActivateClientSideSession uses this
        /// form.
        /// </summary>
        public LicenseStatusCode CheckServerLicenseForUser2(int productId, string version, string features, Guid imsId)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.CheckServerLicenseForUser(productId, version, features, imsId).ConvertStatus());
        }

        /// <summary>
        /// Named-key check, also scoped to a project.
        /// </summary>
        public LicenseStatusCode NamedKeyCheckServerLicenseForUser(string accessKeyName, int productId, string version, string features, Guid imsId, Guid projectId)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.NamedKeyCheckServerLicenseForUser(accessKeyName, productId, version, features, imsId, projectId).ConvertStatus());
        }

        public bool IsNamedKeySystemProcess()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.IsNamedKeySystemProcess());
        }
        
        public bool IsServerModeEnabled()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.IsServerModeEnabled());
        }
        
        public WebProxy InternalGetSystemProxy()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetSystemProxy());
        }
        
        public bool HasCustomProxy()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.HasCustomProxy());
        }
        
        public bool ProxyUsesDefaultCredentials()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.ProxyUsesDefaultCredentials());
        }

        public IProduct[] ImportPolicyReturnCheckouts(string checkoutFileContents)
        {
            return MakeAPIServiceCall(VerifyConnection, c =>
            {
                List<ServiceInterface.V1.Product> products = c.ImportPolicyReturnCheckouts(checkoutFileContents);
                return products.Select(x => x.ConvertProduct()).ToArray();
            });
        }

        public string SendExampleCcUsage()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.SendExampleCcUsage());
        }
        
        public void FeatureLevelAccessDeniedDialog(IntPtr parentWindowHandle)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.FeatureLevelAccessDeniedDialog(parentWindowHandle); return 0; });
        }

        public string ShowAccessKeyNeededPrompt()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.ShowAccessKeyNeededPrompt());
        }

        /// <summary>
        /// Returns the service's tuple as is; both element names come from the service interface.
        /// </summary>
        public (FlsResetMode NewResetModeValue, int V) GetFeatureLevelSelectorResetMode()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetFeatureLevelSelectorResetMode());
        }

        public void SetFeatureLevelSelectorResetMode(FlsResetMode flsResetMode, int value)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.SetFeatureLevelSelectorResetMode(flsResetMode, value); return 0; });
        }

        public void SetLockFeatureLevelSelectorResetMode(bool lockVal)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.SetLockFeatureLevelSelectorResetMode(lockVal); return 0; });
        }

        public (FlsResetMode NewResetModeValue, object V) GetDefaultFeatureStringResetSetting(int productId)
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetDefaultFeatureStringResetSetting(productId));
        }

        public void ClearFeatureLevelSelectorResetMode()
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.ClearFeatureLevelSelectorResetMode(); return 0; });
        }

        public bool GetFeatureLevelSelectorResetModeLockedStatus()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetFeatureLevelSelectorResetModeLockedStatus());
        }

        public void DeleteAllDefaultFeatureStrings()
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.DeleteAllDefaultFeatureStrings(); return 0; });
        }

        /// <summary>
        /// Every filter argument is forwarded, including the defaults: no checked-out search, empty
        /// project and empty key name.
        /// </summary>
        public object GetStoredPolicy(Guid imsId, int productId, string featureString, bool searchCheckedOut = false, Guid projectId = default(Guid), string accessKeyName = "")
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetStoredPolicy(imsId, productId, featureString, searchCheckedOut, projectId, accessKeyName));
        }
        
        public string GetDatabasePath()
        {
            return MakeAPIServiceCall(VerifyConnection, c => c.GetDatabasePath());
        }
        
        #region Helpers

        /// <summary>
        /// Always builds a new channel and factory; there is no reuse of cachedChannel here.
        /// </summary>
        private ILicenseService GetAPIServiceClient()
        {
            return GetAPIServiceClient_Base();
        }

        /// <summary>
        /// Uses the standard endpoint retry of count 12 with a five-second interval. castException
        /// true turns any failure into a plain Exception; the start methods pass false so they can
        /// catch the original types.
        /// </summary>
        private T MakeAPIServiceCall<T>(Action verificationRoutine, ClientAPICallDelegate<T> callDelegate, bool castException)
        {
            try
            {
                return MakeAPIServiceCall(verificationRoutine, callDelegate, 12, TimeSpan.FromSeconds(5), castException);
            }
            catch (Exception ex)
            {
                // Rethrows the same exception object; with "throw ex" the stack trace starts at
                // this method.
                throw ex;
            }
        }

        /// <summary>
        /// Default form used by most methods: the same count of 12 and five-second interval, and
        /// original exception types are kept.
        /// </summary>
        private T MakeAPIServiceCall<T>(Action verificationRoutine, ClientAPICallDelegate<T> callDelegate)
        {
            try
            {
                // made this align with the license service
                return MakeAPIServiceCall(verificationRoutine, callDelegate, 12, TimeSpan.FromSeconds(5), false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        /// <summary>
        /// The operation to run against one channel; it receives the ILicenseService proxy and
        /// returns the method's result.
        /// </summary>
        private delegate T ClientAPICallDelegate<T>(ILicenseService serviceInterface);

        /// <summary>
        /// Runs the verification once, outside the retry, so install or start failures are not
        /// retried. Then, through Retry.Do, each attempt opens a new channel, runs the delegate and
        /// closes the channel, and endpoint-not-found errors are retried. Remaining failures are
        /// logged and rethrown as described below.
        /// </summary>
        private T MakeAPIServiceCall<T>(Action verificationRoutine, ClientAPICallDelegate<T> callDelegate, int numberOfRetries, TimeSpan retryInterval, bool genericException)
        {
            // A null verification routine skips the installed and running checks.
            if (verificationRoutine != null)
            {
                verificationRoutine();
            }

            try
            {
                // Only EndpointNotFoundException is named as retryable here; other exceptions from
                // the delegate leave the retry and reach the catches below.
                return Retry.Do<T, EndpointNotFoundException>(s_logger, () =>
                {
                    // A new channel per attempt means a faulted channel from an earlier attempt is
                    // never reused.
                    ILicenseService client = GetAPIServiceClient();
                    try
                    {
                        T retVal = callDelegate(client);
                        return retVal;
                    }
                    finally
                    {
                        // The finally closes the channel whether the delegate returned or threw.
                        // Close on a faulted channel throws, and the catch swallows that so the
                        // delegate's own exception or result is what the caller sees.
                        if (client != null)
                        {
                            try
                            {
                                ((IClientChannel)client).Close(cachedFactory.Endpoint.Binding.CloseTimeout);
                                ((IClientChannel)client).Dispose();
                                client = null;
                            }
                            catch (Exception e)
                            {
                                // ignored
                            }
                        }
                    }
                }, retryInterval, numberOfRetries);
            }
            catch (EndpointNotFoundException ex)
            {
                // Reached when every endpoint attempt failed; the exception is replaced by a plain
                // Exception whose message is the original's ToString().
                string message = string.Format("APIService not currently running.");
                s_logger.Error(MethodBase.GetCurrentMethod().Name + "(): " + message);
                // The original type is lost, so callers that catch EndpointNotFoundException never
                // see it from this method.
                throw new Exception(ex.ToString());
            }
            catch (Exception ex)
            {
                // Every other failure is logged with its type name before it is rethrown in one of
                // two forms.
                s_logger.Error(MethodBase.GetCurrentMethod().Name + "(): - " + ex.GetType().Name + ": " + ex.Message);

                // Keep Compatibility with oldLicense API
                if (genericException)
                {
                    // The generic form wraps the text of the original, including its stack trace,
                    // in a plain Exception.
                    throw new Exception(ex.ToString());
                }
                else
                {
                    // Rethrows the same object, so catches for
                    // CommunicationObjectFaultedException, ServerTooBusyException and similar
                    // types in the callers work.
                    throw ex;
                }
            }
        }
        #endregion // Helpers

        #region Event Listening

        /// <summary>
        /// Requires an installed service. The first call on an instance starts the service if
        /// needed and subscribes for callbacks; later calls only add the listener. The flag is set
        /// after SubscribeToEventNotifications returns, even if it logged and swallowed an error.
        /// </summary>
        public void AddClientEventListener(ILicensingEvents connectClientEventListener)
        {
            if (!IsLicenseServiceInstalled())
            {
                throw new LicenseAPIException(ConnectAClientError.LICENSE_SERVICE_NOT_INSTALLED);
            }

            // Subscription happens once per instance; EventRefresh handles any later
            // resubscription after the service restarts.
            if (!m_isInstanceRegisteredForEvents)
            {
                s_logger.Debug(MethodBase.GetCurrentMethod().Name + "(): Registering instance for event listening...");

                // Uses the possibly cached IsRunning, so a cached true skips the start even if the
                // service has since stopped.
                if (!IsRunning())
                {
                    StartLicenseService();
                }

                // Errors other than a faulted channel are swallowed inside this call, so the
                // listener is still added even when no subscription exists.
                SubscribeToEventNotifications();
                m_isInstanceRegisteredForEvents = true;
            }

            // The Contains check stops the same listener from being added twice and then called
            // twice per event.
            if (!m_listeners.Contains(connectClientEventListener))
            {
                m_listeners.Add(connectClientEventListener);
            }
        }

        /// <summary>
        /// Requires an installed service, then removes the listener if present. The callback
        /// subscription stays in place even after the last listener is removed.
        /// </summary>
        public void RemoveClientEventListener(ILicensingEvents connectClientEventListener)
        {
            if (!IsLicenseServiceInstalled())
            {
                throw new LicenseAPIException(ConnectAClientError.LICENSE_SERVICE_NOT_INSTALLED);
            }

            if (m_listeners.Contains(connectClientEventListener))
            {
                m_listeners.Remove(connectClientEventListener);
            }
        }

        /// <summary>
        /// Called by the service over the callback channel. It forwards the code and data to each
        /// listener in order and swallows each listener's exception, so one failing listener
        /// neither stops the others nor returns a fault to the service.
        /// </summary>
        public void EventRaised(int code, string data)
        {
            s_logger.Debug(String.Format("{0}(): Code={1}, Data={2}.", MethodBase.GetCurrentMethod().Name, code, data));

            // List.ForEach throws InvalidOperationException if the list is changed during the
            // loop, for example by a listener that removes itself.
            m_listeners.ForEach(delegate(ILicensingEvents evtListener)
            {
                try
                {
                    // Each listener receives the same code and data as the service sent them.
                    evtListener.EventRaised(code, data);
                }
                catch (Exception e)
                {
                    // ignored
                }
            });
        }

        public void LicenseSimulatorShutdownProduct(int productId)
        {
            MakeAPIServiceCall(VerifyConnection, c => { c.LicenseSimulatorShutdownProduct(productId); return true; });
        }

        public int GetAPIVersion()
        {
            return 1;
        }
        #endregion Event Listening

        /// <summary>
        /// Replaces any existing callback channel with a new one, subscribes on the service, and
        /// starts the refresh timer. On a faulted channel it tries one repair when the service's
        /// wait handle is up, and turns a failed repair into a LicenseAPIException. Any other error
        /// is logged and leaves no callback channel.
        /// </summary>
        private void SubscribeToEventNotifications()
        {
            try
            {
                // The old channel is closed before the new one is created, so the service keeps
                // only one subscription channel from this instance.
                if (m_callbackClient != null)
                {
                    try
                    {
                        ((IClientChannel)m_callbackClient).Close();
                        ((IClientChannel)m_callbackClient).Dispose();
                    }
                    catch (Exception e)
                    {
                        // ignored
                    }

                    m_callbackClient = null;
                }

                // The new channel becomes the long-lived callback channel and is not closed after
                // use.
                m_callbackClient = GetAPIServiceClient();

                // Subscribe is the first call on the new channel, so it is also what opens the
                // channel.
                RegisterCallbackOnServer();
                // Does nothing when a timer already exists, so resubscribing from EventRefresh
                // does not create a second timer.
                SetupEventRefreshTimer();
            }
            catch (CommunicationObjectFaultedException faultED)
            {
                s_logger.Error("Service Client API - SubscribeToEventNotifications CommunicationObjectFaultedException caught -- will try to repair the WCF channel");
                s_logger.Error(faultED.PrintAllExceptions());

                // A repair is tried only when the service reports startup; otherwise the channel
                // is dropped and EventRefresh retries once the service comes back.
                if (IsRunning_Base())
                {
                    try
                    {
                        // RepairChannel aborts the faulted channel and assigns a new one through
                        // the ref parameter, directly into m_callbackClient.
                        RepairChannel(ref m_callbackClient);
                        RegisterCallbackOnServer();
                        SetupEventRefreshTimer();
                    }
                    catch (Exception e)
                    {
                        s_logger.Warn(MethodBase.GetCurrentMethod().Name + "(): Could not repair WCF channel");
                        m_callbackClient = null;
                        s_logger.Error(MethodBase.GetCurrentMethod().Name + "(): " + e.Message);
                        // Only this repair failure escapes the method; every other failure is
                        // swallowed.
                        throw new LicenseAPIException(e);
                    }
                }
                else
                {
                    s_logger.Warn(MethodBase.GetCurrentMethod().Name + "(): !IsRunning_Base - Could not repair WCF channel");
                    // The faulted-channel error is logged but not rethrown in this branch.
                    m_callbackClient = null;
                    s_logger.Error(MethodBase.GetCurrentMethod().Name + "(): " + faultED.Message);
                }
            }
            catch (Exception ex)
            {
                s_logger.Error("Service Client API - SubscribeToEventNotifications - Exception caught");
                s_logger.Error(ex.PrintAllExceptions());
                // Callers cannot tell from a return value that subscription failed; a null
                // m_callbackClient is the only trace.
                m_callbackClient = null;
                s_logger.Error(MethodBase.GetCurrentMethod().Name + "(): " + ex.Message);
            }
        }

        /// <summary>
        /// Attaches the lifecycle handlers and then calls Subscribe, retrying on
        /// EndpointNotFoundException through Retry.Do with a two-second interval and a count of 15,
        /// which gives a service that is still starting time to listen.
        /// </summary>
        private void RegisterCallbackOnServer()
        {
            // Handlers are attached before Subscribe so that the Opening and Opened events of the
            // channel's first open are logged. Each new callback channel gets its own set of
            // handlers.
            LinkCallbackChannelEvents();

            int retryAttempts = 15;
            // Only EndpointNotFoundException is retried; any other Subscribe failure propagates to
            // the caller.
            Retry.Do<bool, EndpointNotFoundException>(s_logger, () =>
            {
                m_callbackClient.Subscribe();
                return true;
            }, TimeSpan.FromSeconds(2), retryAttempts);
        }
        
        /// <summary>
        /// Wires trace logging for each channel state change. The Faulted handler also repairs the
        /// channel, subscribes again, and tells listeners to re-register.
        /// </summary>
        private void LinkCallbackChannelEvents()
        {
            s_logger.Trace("GetAPIServiceClient connecting to ICommunicationObject events...");

            // opening event handler
            ((ICommunicationObject)m_callbackClient).Opening += delegate (object s, EventArgs e)
            {
                s_logger.Trace("Callback channel Opening.");
            };

            // closing event handler
            ((ICommunicationObject)m_callbackClient).Closing += delegate (object s, EventArgs e)
            {
                s_logger.Trace("Callback channel Closing.");
            };

            // opened event handler
            ((ICommunicationObject)m_callbackClient).Opened += delegate (object s, EventArgs e)
            {
                s_logger.Trace("Callback channel in Opened state.");
            };

            // closed event handler
            ((ICommunicationObject)m_callbackClient).Closed += delegate (object s, EventArgs e)
            {
                s_logger.Trace("Callback channel in Closed State.");
            };

            // faulted event handler
            ((ICommunicationObject)m_callbackClient).Faulted += delegate (object s, EventArgs e)
            {
                // Runs when the callback channel faults, for example when the service process
                // exits or the pipe breaks.
                s_logger.Trace("CallBack Channel in Faulted State.");

                // Repair is skipped when the service has not signalled startup; EventRefresh later
                // resubscribes once it has.
                if (IsRunning_Base())
                {
                    try
                    {
                        // The repaired channel gets fresh handlers from RegisterCallbackOnServer,
                        // so a later fault on it is handled the same way.
                        RepairChannel(ref m_callbackClient);
                        RegisterCallbackOnServer();
                        NotifyNativeClientsToReRegister();
                    }
                    catch (Exception)
                    {
                        // This is a CommutationFaulted state bellowing out -- ignore it
                    }
                }
            };
        }

        /// <summary>
        /// Sends the RE_REGISTER event with data "ReRegister" to each listener after a channel
        /// repair, so they know their earlier state on the service may have been lost. Each
        /// listener's exception is logged and the loop continues.
        /// </summary>
        private void NotifyNativeClientsToReRegister()
        {
            // Locks the listener list for the loop; the add, remove and EventRaised paths do not
            // take this lock.
            lock (m_listeners)
            {
                foreach (ILicensingEvents listener in m_listeners)
                {
                    try
                    {
                        listener.EventRaised((int)ConnectClientCallbackEventId.RE_REGISTER, "ReRegister");
                    }
                    catch (Exception e)
                    {
                        s_logger.Error("Failed to notify listener: " + e.Message);
                    }
                }
            }
        }
        
        /// <summary>
        /// Aborts the old channel only when it is Faulted, then replaces the caller's reference
        /// with a new channel from GetAPIServiceClient_Base. The new channel is not yet subscribed;
        /// callers run RegisterCallbackOnServer afterwards.
        /// </summary>
        private void RepairChannel(ref ILicenseService service)
        {
            s_logger.Trace("Repairing channel...");

            ICommunicationObject com = (ICommunicationObject)service;
            if (com != null)
            {
                // Abort, not Close, is used because Close throws on a faulted channel.
                if (CommunicationState.Faulted == com.State)
                {
                    try
                    {
                       ((IClientChannel)service).Abort();
                    }
                    catch (Exception e)
                    {
                        // ignored
                    }
                    service = null;
                }
            }

            // Assigned through ref, so m_callbackClient itself points to the new channel when
            // called with that field.
            service = GetAPIServiceClient_Base();
            s_logger.Trace("channel repaired.");
        }
        
        private void UnsubscribeFromEventNotifications()
        {
            try
            {
                if (!m_isInstanceRegisteredForEvents || m_callbackClient == null)
                {
                    return;
                }

                StopEventRefreshTimer();

                int retryAttempts = 15;
                Retry.Do<bool, EndpointNotFoundException>(s_logger, () =>
                {
                    m_callbackClient.Unsubscribe();
                    return true;
                }, TimeSpan.FromSeconds(2), retryAttempts);
            }
            catch (Exception e)
            {
                m_callbackClient = null;
                m_isInstanceRegisteredForEvents = false;
                s_logger.Error(MethodBase.GetCurrentMethod().Name + "(): " + e.Message);
            }
        }
        
        /// <summary>
        /// Creates the refresh timer at most once: its first tick comes five seconds after creation
        /// and then one tick every second.
        /// </summary>
        private void SetupEventRefreshTimer()
        {
            // Returning early keeps one timer per instance however often subscription is repeated.
            if (m_timer != null)
            {
                return;
            }

            // One-second period between EventRefresh calls after the first.
            TimeSpan intervalToCallback = new TimeSpan(0, 0, 1);
            TimeSpan intervalFromStart = new TimeSpan(0, 0, 5);
            TimerCallback fp = new TimerCallback(EventRefresh);

            // No state object is passed; EventRefresh reads this instance's fields directly.
            m_timer = new System.Threading.Timer(fp, null, intervalFromStart, intervalToCallback);
        }
        
        /// <summary>
        /// Disposing the timer stops future ticks; a null timer makes this a no-op, so it is safe
        /// to call from Dispose more than once.
        /// </summary>
        private void StopEventRefreshTimer()
        {
            if (m_timer == null)
            {
                return;
            }

            m_timer.Dispose();
            m_timer = null;
        }
        
        /// <summary>
        /// A two-step watch on the service wait handle. When the service is down, a tick sets
        /// m_firedClientStoppedEvent. When it is up again and the flag is set, a tick clears the
        /// flag and subscribes again. For example, the service stops, one tick sets the flag, the
        /// service restarts, and the next tick resubscribes.
        /// </summary>
        private void EventRefresh(Object StateObject)
        {
            // Does nothing until AddClientEventListener has run, and again after Dispose clears
            // the flag.
            if (!m_isInstanceRegisteredForEvents)
            {
                return;
            }

            // Not really necessary, but let's honor the true spirit of concurrency
            lock (this)
            {
                // Only records the stop; no event is sent to listeners at this point.
                if (!IsRunning_Base() && !m_firedClientStoppedEvent)
                {
                    m_firedClientStoppedEvent = true;
                }

                // try to restore channel if the server is running
                if (IsRunning_Base() && m_firedClientStoppedEvent)
                {
                    // The flag is cleared before resubscribing, so one restart triggers one
                    // resubscription even if later ticks find the service still up.
                    m_firedClientStoppedEvent = false;
                    // Runs on a timer thread while holding the instance lock, so ticks cannot
                    // overlap for this instance.
                    SubscribeToEventNotifications();
                }
            }
        }
        
        /// <summary>
        /// Created by SetupEventRefreshTimer and disposed by StopEventRefreshTimer; null means no
        /// timer is running.
        /// </summary>
        private System.Threading.Timer m_timer;

        // Client state management
        private bool m_firedClientStoppedEvent = false;

        /// <summary>
        /// Runs before nearly every service call. It throws if the service is not installed and
        /// starts it if IsRunning says it is not running, so the first call of a session can take
        /// as long as the service launch and its polling.
        /// </summary>
        private void VerifyConnection()
        {
            if (!IsLicenseServiceInstalled())
            {
                throw new LicenseAPIException(ConnectAClientError.LICENSE_SERVICE_NOT_INSTALLED);
            }

            // IsRunning may return a cached answer when API caching is enabled, in which case no
            // probe is made here.
            if (!IsRunning())
            {
                s_logger.Debug("Service not running. Attemping to start.");
                StartLicenseService();
            }
        }
        #endregion
    }
}
