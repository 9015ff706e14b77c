/*
 * Exposes a COM-visible V2 client for the desktop Connect client's local API service. Most user,
 * project and roaming-settings calls are forwarded to a wrapped V1 instance, while share, sync,
 * search, notification and token calls go over a WCF duplex channel built for each call. Each such
 * call first runs VerifyConnection or a narrower check. MakeAPIServiceCall then picks binding and
 * endpoint from the run mode (named pipe by default, dual HTTP in the two HTTP session modes),
 * retries the call, closes the channel and turns failures into ConnectClientAPIException. Events
 * use a second, long-lived channel: the first listener subscribes this object as the callback, and
 * a one-second timer watches whether the client app runs, raising start/exit events and
 * resubscribing; Dispose unsubscribes and closes that channel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Configuration;
using Bentley.Connect.Client.Service;
using Bentley.Connect.Client.API.V1.Interface;
using Bentley.Connect.Client.API.V2.Interface;
using Bentley.Connect.Client.API.V1;
// Both interface namespaces declare these names; this class and its members are the V2 ones.
using IConnectClientAPI = Bentley.Connect.Client.API.V2.Interface.IConnectClientAPI;
using IConnectClientEvents = Bentley.Connect.Client.API.V2.Interface.IConnectClientEvents;
using IFolderInfo = Bentley.Connect.Client.API.V2.Interface.IFolderInfo;
using IFileInfo = Bentley.Connect.Client.API.V2.Interface.IFileInfo;

namespace Bentley.Connect.Client.API.V2
{
    /// <summary>
    /// COM registration uses this fixed Guid and ProgId, so COM clients can create the class by
    /// either. ClassInterfaceType.None means COM sees only the implemented interfaces. Both service
    /// callback contracts are implemented because the duplex channels are built with
    /// InstanceContext(this), so this object receives the service's notifications.
    /// </summary>
    [ComVisible(true)]
    [Guid("0130F1EC-E616-4EB2-B8DD-EE910B52E4E7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("API.V2.ConnectClientAPI")]
    public class ConnectClientAPI : IConnectClientAPI, Service.V2.IAPIServiceCallback, 
        Service.V1.IAPIServiceCallback, IDisposable
    {
        #region Constants
        /// <summary>
        /// Minutes, read through GetTimeoutValue when the app setting ConnectAPI_SendTimeout is
        /// missing or not an integer.
        /// </summary>
        protected static readonly int DEFAULT_SENDTIMEOUT_IN_MINUTES = 60;
        /// <summary>
        /// 24 * 60 = 1440 minutes, one day, so a channel can wait a full day for incoming messages
        /// unless ConnectAPI_ReceiveTimeout overrides it.
        /// </summary>
        protected static readonly int DEFAULT_RECEIVETIMEOUT_IN_MINUTES = 24 * 60;
        /// <summary>
        /// Fallback for MaxConnections when the ConnectAPI_MaxConnections setting is absent or not
        /// an integer; it only affects the named-pipe binding.
        /// </summary>
        protected static readonly int DEFAULT_MAXIMUM_CONNECTIONS = 200;
        protected static readonly int BUDDI_REGION_ASSIGNED_TO_CLIENT = -1;
        #endregion

        #region Private/Readonly fields
        /// <summary>
        /// Created together with this object by the field initializer. It handles the installation,
        /// running, login and EULA checks and every member that simply forwards. Each V2 instance
        /// therefore has its own V1 instance.
        /// </summary>
        private V1.ConnectClientAPI m_v1Api = new V1.ConnectClientAPI(); 
        /// <summary>
        /// True once SubscribeToEventNotifications has succeeded. It is cleared when the last
        /// listener is removed or when unsubscribing fails. EventRefresh does nothing while it is
        /// false.
        /// </summary>
        private bool m_isInstanceRegisteredForEvents = false;
        /// <summary>
        /// Guarded by locking the list itself. Notifications iterate a copy from ListenerSnapshot
        /// instead of the list.
        /// </summary>
        protected List<IConnectClientEvents> m_listeners = new List<IConnectClientEvents>();  
        #endregion

        #region Properties
        /// <summary>
        /// Used both as the logged error and as the message of the exception thrown when a channel
        /// cannot be built.
        /// </summary>
        protected string MSG_NULL_API_SERVICE_CLIENT { get { return "Failed to get API Service Client!"; } }
        /// <summary>
        /// Used in cross-user session mode; the port comes from DesktopApiRunMode on each read.
        /// </summary>
        protected string HTTP_API_SERVICE_ENDPOINT { get { return string.Format("http://localhost:{0}/bentley/cc/api/V2", DesktopApiRunMode.GetXUserSessionPort()); } }
        protected string NORMAL_SESSION_HTTP_API_SERVICE_ENDPOINT { get { return string.Format("http://localhost:{0}/bentley/cc/api/V2/{1}", DesktopApiRunMode.GetNormalSessionOverHttpCcPort(), Process.GetCurrentProcess().SessionId); } }
        /// <summary>
        /// Fixed named-pipe address used when neither HTTP mode is enabled.
        /// </summary>
        protected string NET_PIPE_API_SERVICE_ENDPOINT { get { return "net.pipe://localhost/bentleyconnect/client/apiservice"; } }
        private string ClientApiAssemblyVersion
        {
            get
            {
                // CodeBase is a file URI; LocalPath turns it into a file-system path so the file's
                // version resource can be read. This is the file version, not the assembly version
                // attribute.
                var apiPath = new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                var versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(apiPath);
                // Yields the four parts joined with dots, for example 10.2.0.15. The file is read
                // again on every access.
                return string.Format("{0}.{1}.{2}.{3}",
                    versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart);
            }
        }
        private string ClientApiAssemblyPath
        {
            get
            {
                // The same path as in ClientApiAssemblyVersion; it is sent to the service as a
                // header.
                return new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            }
        }
        /// <summary>
        /// Built lazily once and then reused for the life of the instance.
        /// </summary>
        private string m_clientIdentification = null;
        private string ClientIdentification
        {
            get
            {
                if (m_clientIdentification != null) return m_clientIdentification;
                // The time is taken at first access, so it marks when this instance first
                // identified itself, not when the process started.
                DateTime utcTime = DateTime.Now;
                // The T is not a format specifier and is copied literally; FFF gives up to three
                // fraction digits, with trailing zeros dropped.
                var logTime = utcTime.ToString("MMddyyyyTHHmmss.FFF", System.Globalization.CultureInfo.InvariantCulture);
                // Process id, process name and time joined by underscores and upper-cased. A
                // process 4120 named Viewer yields 4120_VIEWER_ followed by the time stamp.
                m_clientIdentification  = (string.Format("{0}_{1}_{2}", Process.GetCurrentProcess().Id, Process.GetCurrentProcess().ProcessName, logTime)).ToUpper();
                return m_clientIdentification;
            }
        }
        /// <summary>
        /// Cache for ClientAddressHeaders.
        /// </summary>
        private AddressHeader[] m_clientAddressHeaders = null;
        protected AddressHeader[] ClientAddressHeaders
        {
            get
            {
                // Built once per instance, so identity headers reflect the run mode at the first
                // channel build; later mode changes are not picked up.
                if(m_clientAddressHeaders != null) return m_clientAddressHeaders;
                // Logged only when the headers are first built.
                m_log.Debug(string.Format("ClientId={0}", ClientIdentification));

                // These five headers are always present. Each has an empty namespace and a string
                // value, and is attached to every endpoint this class builds so the service can
                // tell callers apart. The calling path is the host executable's main module.
                List<AddressHeader> headers =  new List<AddressHeader>()
                    {
                        AddressHeader.CreateAddressHeader("ClientIdentification", string.Empty, ClientIdentification),
                        AddressHeader.CreateAddressHeader("ClientApiAssemblyPath", string.Empty, ClientApiAssemblyPath),
                        AddressHeader.CreateAddressHeader("ClientApiAssemblyVersion", string.Empty, ClientApiAssemblyVersion),
                        AddressHeader.CreateAddressHeader("ClientCallingAssemblyPath", string.Empty, Process.GetCurrentProcess().MainModule.FileName),
                        AddressHeader.CreateAddressHeader("ClientCallingAssemblyVersion", string.Empty, V1.ConnectClientAPI.GetApplicationVersion())
                    };
                // Adds an identity header for normal-session-over-HTTP mode. Both mode headers are
                // added if both modes report enabled.
                if (DesktopApiRunMode.IsNormalSessionOverHttpEnabled())
                {
                    headers.Add(AddressHeader.CreateAddressHeader("ClientNormalSessionOverHttpIdentity", string.Empty,
                        DesktopApiRunMode.GetNormalSessionOverHttpIdentity().ToString()));
                }

                // Identity for cross-user session mode, sent alongside the normal-session one if
                // both apply.
                if(DesktopApiRunMode.IsXUserSessionModeEnabled())
                {
                    headers.Add(AddressHeader.CreateAddressHeader("ClientXUserSessionIdentity", string.Empty, DesktopApiRunMode.GetXUserSessionIdentity().ToString()));
                }

                // Stored as an array because EndpointAddress takes the headers in that form; the
                // cached array is returned on later reads.
                m_clientAddressHeaders = headers.ToArray();
                return m_clientAddressHeaders;
            }
        }
        protected int MaxConnections
        {
            get
            {
                // Read from the host application's config on every access, so a config change
                // takes effect at the next binding build.
                string strMaxConnections = ConfigurationManager.AppSettings["ConnectAPI_MaxConnections"];
                int maxConnections = DEFAULT_MAXIMUM_CONNECTIONS;
                // TryParse writes 0 into maxConnections on failure, so a bad value falls back to
                // the default here. For example, "50" yields 50; missing, empty or "abc" yields
                // 200.
                if (string.IsNullOrEmpty(strMaxConnections) || !int.TryParse(strMaxConnections, out maxConnections))
                    return DEFAULT_MAXIMUM_CONNECTIONS;
                return maxConnections;
            }
        }
        #endregion

        #region Private fields
        /// <summary>
        /// Long-lived channel used only for event subscription, distinct from the short-lived
        /// channels MakeAPIServiceCall opens and closes for each call.
        /// </summary>
        private Service.V2.IAPIService m_callbackClient = null;
        #endregion

        #region Constructor/Destructor
        public ConnectClientAPI()
        {
            // Logger and helper are created before any logging. m_v1Api and m_listeners already
            // exist from their field initializers, and m_v1Api keeps its own logger until
            // SetLogger is called.
            m_log = new BackupLogger();
            m_apiHelper = new ApiHelper(m_log);
            m_log.Info(string.Format("Loading Connect Client API v{0}", ClientApiAssemblyVersion));
            // Enum.GetName yields null for a value not defined in ApiRunMode, which string.Format
            // prints as empty.
            m_log.Info(string.Format("API Run Mode = {0}", Enum.GetName(typeof(ApiRunMode), DesktopApiRunMode.GetApiRunMode())));
        }
        #endregion

        #region Implementation of  IConnectClientAPI
        #region  ILoggerHelper implementation
        private ICCLogger m_log = null;
        private ApiHelper m_apiHelper = null;
        /// <summary>
        /// Replaces the logger on this object, the wrapped V1 instance and the helper, so all three
        /// write to the same sink. Null is rejected before anything changes.
        /// </summary>
        public void SetLogger(ICCLogger logger)
        {
            if (logger == null) throw new ArgumentNullException("logger");
            m_log = logger;
            m_v1Api.SetLogger(logger);
            if (m_apiHelper != null) m_apiHelper.Logger = logger;
        }
        #endregion

        #region ConnectClientAPIv2
        /// <summary>
        /// Adds a listener for service and app events. The first call on an instance starts the
        /// client app if needed and subscribes; later calls only add to the list.
        /// </summary>
        public void AddClientEventListener(IConnectClientEvents connectClientEventListener)
        {
            // Error 10004 is thrown when the desktop client API is not installed; nothing is
            // subscribed or stored in that case.
            if(!m_v1Api.IsDesktopClientApiInstalled())
                throw new ConnectClientAPIException(10004);
            if (!m_isInstanceRegisteredForEvents)
            {
                m_log.Debug(string.Format("{0}(): Registering instance for event listening...", MethodBase.GetCurrentMethod().Name));

                // Subscribing needs the service up, so the client app is started first if V1
                // reports it is not running.
                if (!m_v1Api.IsRunning())
                {
                    m_v1Api.StartClientApp();
                }
                // If this throws, the flag stays false and the listener is not stored, so a later
                // call retries the whole subscription.
                SubscribeToEventNotifications();
                m_isInstanceRegisteredForEvents = true;
            }

            // Duplicates are ignored, so each listener is told of an event once, however many
            // times it was added.
            lock (m_listeners) { if (!m_listeners.Contains(connectClientEventListener)) m_listeners.Add(connectClientEventListener); }
        }

        /// <summary>
        /// Removes a listener; when none remain, the service subscription is dropped.
        /// </summary>
        public void RemoveClientEventListener(IConnectClientEvents connectClientEventListener)
        {
            if (!m_v1Api.IsDesktopClientApiInstalled())
                throw new ConnectClientAPIException(10004);
            // Removing a listener that was never added changes nothing.
            lock (m_listeners) { if (m_listeners.Contains(connectClientEventListener)) m_listeners.Remove(connectClientEventListener); }
            // Unsubscribing only after the last removal keeps one service subscription shared by
            // all listeners of this instance.
            if (m_listeners.Count == 0 && m_isInstanceRegisteredForEvents)
            {
                UnsubscribeFromEventNotifications();
                m_isInstanceRegisteredForEvents = false;
            }
        }

        #region Service.V1.IAPIServiceCallback
        /// <summary>
        /// Called by the service through the duplex callback. Login is passed to every listener as
        /// event code 1 with empty data.
        /// </summary>
        void Service.V1.IAPIServiceCallback.NotifyUserLoggedIn()
        {
            m_log.Debug(string.Format("{0}(): User Logged In.", MethodBase.GetCurrentMethod().Name));
            // Each listener runs in its own try, so one that throws cannot stop the rest or send
            // an exception back into the callback dispatch.
            ListenerSnapshot().ForEach((evtListener) =>
            {
                try
                {
                    evtListener.EventRaised(1, string.Empty);
                }
                catch (Exception) { }
            });
        }

        /// <summary>
        /// Logout reaches listeners as event code 2 with empty data, with the same per-listener
        /// isolation.
        /// </summary>
        void Service.V1.IAPIServiceCallback.NotifyUserLoggedOut()
        {
            m_log.Debug(string.Format("{0}(): User Logged Out.", MethodBase.GetCurrentMethod().Name));
            ListenerSnapshot().ForEach((evtListener) =>
            {
                try
                {
                    evtListener.EventRaised(2, string.Empty);
                }
                catch (Exception) { }
            });
        }
        #endregion

        #region Service.V2.IAPIServiceCallback
        /// <summary>
        /// V2 service events are passed through unchanged, so listeners see the service's own code
        /// and data.
        /// </summary>
        void Service.V2.IAPIServiceCallback.EventRaised(int code, string data)
        {
            m_log.Debug(string.Format("{0}(): Id={1}, Data={2}.", MethodBase.GetCurrentMethod().Name, code, data));
            ListenerSnapshot().ForEach((evtListener) =>
            {
                try
                {
                    evtListener.EventRaised(code, data);
                }
                catch (Exception) { }
            });
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Each per-call channel goes through here. If V1 says the client app is not running, it is
        /// started with no arguments before the channel is built.
        /// </summary>
        private Service.V2.IAPIService GetAPIServiceClient() 
        {
           if (!m_v1Api.IsRunning()) m_v1Api.StartApp( new string[] {});
           return GetAPIServiceClient_Base<Service.V2.IAPIService>();
        }

        /// <summary>
        /// Builds the transport for both per-call and callback channels. Dual HTTP is used when
        /// either HTTP mode is on; otherwise a named pipe with no transport security is used.
        /// </summary>
        protected Binding GetServiceBinding()
        {
            Binding binding = null;
            if (DesktopApiRunMode.IsXUserSessionModeEnabled() || DesktopApiRunMode.IsNormalSessionOverHttpEnabled()) // HTTP desktop client; use HTTP
            {
                // WSDualHttpBinding is used because callbacks need a duplex binding over HTTP.
                // Messages may reach 50,000,000 bytes and string, array and name-table quotas are
                // unlimited. UseDefaultWebProxy = false keeps localhost traffic off the system
                // proxy.
                binding = new WSDualHttpBinding()
                {
                    MaxReceivedMessageSize = 50000000,
                    ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas
                    {
                        MaxStringContentLength = int.MaxValue, MaxArrayLength = int.MaxValue, MaxBytesPerRead = 4096, MaxDepth = 32, MaxNameTableCharCount = int.MaxValue
                    },
                    UseDefaultWebProxy = false
                };
            }
            else // Desktop Mode (.Net Pipe) Default
            {
                // NetNamedPipeBinding is duplex by nature. Its connection limit comes from
                // MaxConnections, which config can change.
                NetNamedPipeBinding netNamedPipeBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
                {
                    MaxReceivedMessageSize = 50000000,
                    MaxConnections = MaxConnections
                };
                binding = netNamedPipeBinding;
                m_log.Trace(string.Format("GetAPIServiceClient.MaximumConnections={0}", netNamedPipeBinding.MaxConnections));
            }
            // Both timeouts apply to either binding and are read from config on every build. For
            // example, ConnectAPI_SendTimeout = 30 gives 30 minutes, and a missing value gives 60.
            binding.SendTimeout = GetTimeoutValue("ConnectAPI_SendTimeout", DEFAULT_SENDTIMEOUT_IN_MINUTES);
            m_log.Trace(string.Format("GetAPIServiceClient.SendTimeout={0}", binding.SendTimeout.TotalMinutes));
            binding.ReceiveTimeout = GetTimeoutValue("ConnectAPI_ReceiveTimeout", DEFAULT_RECEIVETIMEOUT_IN_MINUTES);
            m_log.Trace(string.Format("GetAPIServiceClient.ReceiveTimeout={0}", binding.ReceiveTimeout.TotalMinutes));
            return binding;
        }
        /// <summary>
        /// Cross-user session mode is checked first, so if both HTTP modes are enabled the
        /// cross-user endpoint wins. Every address carries ClientAddressHeaders.
        /// </summary>
        protected EndpointAddress GetServiceEndpointAddress()
        {
            if (DesktopApiRunMode.IsXUserSessionModeEnabled())
                return new EndpointAddress(new Uri(HTTP_API_SERVICE_ENDPOINT), ClientAddressHeaders);
            else if (DesktopApiRunMode.IsNormalSessionOverHttpEnabled())
                return new EndpointAddress(new Uri(NORMAL_SESSION_HTTP_API_SERVICE_ENDPOINT), ClientAddressHeaders);
            else
                return new EndpointAddress(new Uri(NET_PIPE_API_SERVICE_ENDPOINT), ClientAddressHeaders);
        }
        /// <summary>
        /// Builds a duplex channel whose callback object is this instance; a factory is created on
        /// each call. Failures are logged and rethrown as ConnectClientAPIException carrying
        /// MSG_NULL_API_SERVICE_CLIENT.
        /// </summary>
        protected T GetAPIServiceClient_Base<T>() 
        {
            try
            {
                DuplexChannelFactory<T> factory = ApiHelper.CreateChannelFactory<T>(new InstanceContext(this), GetServiceBinding(), GetServiceEndpointAddress());
                T channel = ApiHelper.CreateChannel(factory);
                return channel;
            }
            catch (Exception ex)
            {
                m_log.Error(string.Format("GetAPIServiceClient(): " + MSG_NULL_API_SERVICE_CLIENT));
                m_log.Trace(string.Format("{0}() An error has occured - {1}", MethodBase.GetCurrentMethod().Name, ExceptionHelper.PrintAllExceptions(ex)));
                // The original exception appears only in the trace log; it is not attached as the
                // inner exception.
                throw new ConnectClientAPIException(MSG_NULL_API_SERVICE_CLIENT);
            }
        }

        /// <summary>
        /// Replaces any existing callback channel with a new one, registers it with the service and
        /// starts the refresh timer. It runs for the first listener and again from EventRefresh
        /// when the client app comes back.
        /// </summary>
        private void SubscribeToEventNotifications()
        {
            try
            {
                // An earlier channel is closed and disposed first, with errors ignored, so its
                // handlers and registration do not linger beside the new one.
                if (m_callbackClient != null)
                {
                    try
                    {
                        ApiHelper.CloseChannel(m_callbackClient);
                        ((IDisposable)m_callbackClient).Dispose();
                    }
                    catch (Exception) { }
                    m_callbackClient = null;
                }
                // Uses GetAPIServiceClient, so the client app is started here if it is not
                // running.
                m_callbackClient = GetAPIServiceClient();
                RegisterCallbackOnServer();
                // Safe to call on resubscribe: SetupEventRefreshTimer returns early if a timer
                // already exists.
                SetupEventRefreshTimer();
            }
            catch (Exception ex)
            {
                // After a failure the field is cleared so no half-registered channel is kept;
                // callers get a ConnectClientAPIException wrapping the cause.
                m_callbackClient = null;
                m_log.Error(string.Format("{0}(): {1}", MethodBase.GetCurrentMethod().Name, ex.Message));
                throw new ConnectClientAPIException(ex);
            }
        }

        /// <summary>
        /// Registers the current m_callbackClient with the service. It also runs after
        /// RepairChannel, where linking the events again attaches the handlers to the new channel.
        /// </summary>
        private void RegisterCallbackOnServer()
        {
            // Handlers are attached before Subscribe, so a fault while subscribing already reaches
            // the repair handler.
            LinkCallbackChannelEvents();  // subscribe to events from the raw channel
            int numberOfRetries = 15;
            // The retry helper receives EndpointNotFoundException, a 2-second interval and 15
            // retries, which gives a service that is still starting time to open its endpoint.
            Retry.Do<bool, EndpointNotFoundException>(m_log, () =>
            {
                m_callbackClient.Subscribe();  // register our callback with the service
                return true;
            }
            , TimeSpan.FromSeconds(2), numberOfRetries);
        }

        /// <summary>
        /// Attaches logging handlers to the channel's state events. The Faulted handler also
        /// rebuilds and re-registers the channel while the client app is up.
        /// </summary>
        private void LinkCallbackChannelEvents()
        {
            m_log.Trace("GetAPIServiceClient connecting to ICommunicationObject events...");

            ((ICommunicationObject)m_callbackClient).Opening += (object s, EventArgs e) =>
            {
                m_log.Trace("Callback channel Opening.");
            };
            ((ICommunicationObject)m_callbackClient).Closing += (object s, EventArgs e) =>
            {
                m_log.Trace("Callback channel Closing.");
            };
            ((ICommunicationObject)m_callbackClient).Opened += (object s, EventArgs e) =>
            {
                m_log.Trace("Callback channel in Opened state.");
            };
            ((ICommunicationObject)m_callbackClient).Closed += (object s, EventArgs e) =>
            {
                m_log.Trace("Callback channel in Closed State.");
            };
            ((ICommunicationObject)m_callbackClient).Faulted += (object s, EventArgs e) =>
            {
                m_log.Trace("CallBack Channel in Faulted State.");
                // Repair is attempted only while the client app's startup signal is up. When it is
                // down, EventRefresh resubscribes once the app runs again.
                if (IsRunning_Base())
                {
                    try
                    {
                        // Passed by ref, so the field itself is replaced with the new channel
                        // before the callback is registered on it.
                        RepairChannel(ref m_callbackClient);
                        RegisterCallbackOnServer();
                    }
                    catch (Exception) { }
                }
            };
        }

        /// <summary>
        /// Aborts the channel if it is faulted, then builds a new one into service.
        /// </summary>
        private void RepairChannel(ref Service.V2.IAPIService service)
        {
            m_log.Trace("Repairing channel...");
            ICommunicationObject co = (ICommunicationObject)service;
            // Only a faulted channel is aborted, since a faulted WCF channel cannot be closed
            // normally. A channel in any other state is replaced without being closed.
            if (co != null && co.State == CommunicationState.Faulted)
            {
                try
                {
                    ((IClientChannel)service).Abort();
                }
                catch (Exception) { }
                service = null;
            }
            // Calls GetAPIServiceClient_Base directly, so no attempt is made to start the client
            // app here.
            service = GetAPIServiceClient_Base<Service.V2.IAPIService>();
            m_log.Trace("channel repaired.");
         }
        /// <summary>
        /// Stops the timer and tells the service to drop this callback. Errors are logged, not
        /// thrown, and the local event state is reset.
        /// </summary>
        private void UnsubscribeFromEventNotifications()
        {
            try
            {
                // Nothing to do when this instance never subscribed or has no callback channel.
                if (!m_isInstanceRegisteredForEvents || (m_callbackClient == null)) return;

                // The timer stops before the service call, so EventRefresh cannot resubscribe
                // while the subscription is being removed.
                StopEventRefreshTimer();

                int numberOfRetries = 15;
                // Same retry policy as registration: up to 15 retries at 2-second intervals on
                // EndpointNotFoundException.
                Retry.Do<bool, EndpointNotFoundException>(m_log, () =>
                {
                    m_callbackClient.Unsubscribe();
                    return true;
                }
                , TimeSpan.FromSeconds(2), numberOfRetries);
            }
            catch (Exception ex)
            {
                // On failure the channel reference and flag are cleared, so the next
                // AddClientEventListener subscribes from scratch.
                m_callbackClient = null;
                m_isInstanceRegisteredForEvents = false;
                m_log.Error(string.Format("{0}(): {1}", MethodBase.GetCurrentMethod().Name, ex.Message));
            }
        }

        /// <summary>
        /// Reads a whole number of minutes from the named app setting, or uses the given default
        /// when the setting is missing or not an integer. For example, "90" gives 1 hour 30
        /// minutes.
        /// </summary>
        protected TimeSpan GetTimeoutValue(string appSettingName, int defaultValueInMinutes) {
            string stringTimeoutValue = ConfigurationManager.AppSettings[appSettingName];
            int timeoutValue = defaultValueInMinutes;
            // On a failed parse TryParse sets timeoutValue to 0, so the early return with the
            // default is what keeps bad values out.
            if (string.IsNullOrEmpty(stringTimeoutValue) || !int.TryParse(stringTimeoutValue, out timeoutValue))
                return new TimeSpan(0, defaultValueInMinutes, 0);;
            return new TimeSpan(0, timeoutValue, 0);
        }

        /// <summary>
        /// Raised locally from EventRefresh, not by the service: code 3 tells listeners the client
        /// app is running again.
        /// </summary>
        private void NotifyAppStart()
        {
            m_log.Debug(string.Format("{0}(): AppStartEvent.", MethodBase.GetCurrentMethod().Name));
            ListenerSnapshot().ForEach((evtListener) =>
            {
                try
                {
                    evtListener.EventRaised(3, string.Empty);
                }
                catch (Exception) { }
            });
        }
        /// <summary>
        /// Raised locally from EventRefresh: code 4 tells listeners the client app has stopped.
        /// </summary>
        private void NotifyAppExit()
        {
            m_log.Debug(string.Format("{0}(): AppExitEvent.", MethodBase.GetCurrentMethod().Name));
            ListenerSnapshot().ForEach((evtListener) =>
            {
                try
                {
                    evtListener.EventRaised(4, string.Empty);
                }
                catch (Exception) { }
            });
        }
        /// <summary>
        /// A copy of the listeners, so a listener that adds or removes listeners while it is told
        /// of an event does not break the loop that tells the others.
        /// </summary>
        private List<IConnectClientEvents> ListenerSnapshot()
        {
            // The lock keeps the copy from being taken while another thread adds or removes a
            // listener.
            lock (m_listeners) return m_listeners.ToList();
        }
        /// <summary>
        /// Checks whether the client app is up without asking V1: a startup file lock in cross-user
        /// session mode, otherwise a startup wait handle. EventRefresh and the Faulted handler use
        /// it.
        /// </summary>
        protected bool IsRunning_Base() {
            return DesktopApiRunMode.IsXUserSessionModeEnabled() ? m_apiHelper.IsStartupFileLockPresent() : m_apiHelper.IsStartupWaitHandleUp();
        }
        #endregion

        #region  Event Listeners methods ...
        /// <summary>
        /// Created by SetupEventRefreshTimer and disposed by StopEventRefreshTimer; null while no
        /// timer is running.
        /// </summary>
        private System.Threading.Timer m_timer = null;
        /// <summary>
        /// Starts polling whether the client app runs. The first tick comes after five seconds and
        /// later ticks every second, on thread-pool threads.
        /// </summary>
        protected void SetupEventRefreshTimer()
        {
            // At most one timer per instance; a second call while one exists does nothing.
            if (m_timer != null) return;

            TimeSpan oneSecond = new TimeSpan(0, 0, 1);
            TimeSpan fiveSeconds = new TimeSpan(0, 0, 5);

            System.Threading.TimerCallback tcb = this.EventRefresh;
            m_timer = new System.Threading.Timer(tcb, null, fiveSeconds, oneSecond);
        }
        /// <summary>
        /// Disposes the timer and clears the field so SetupEventRefreshTimer can create a new one
        /// later.
        /// </summary>
        protected void StopEventRefreshTimer()
        {
            if (m_timer == null) return;
            m_timer.Dispose();
            m_timer = null;
        }

        /// <summary>
        /// Remembers that an exit event has been raised, so each stop and each restart is reported
        /// once, not on every tick.
        /// </summary>
        private bool m_firedClientStoppedEvent = false;
        /// <summary>
        /// Runs on each timer tick and turns changes in IsRunning_Base into exit and start events.
        /// Example: app running with flag false, nothing happens; the app stops, the next tick
        /// raises code 4 and sets the flag; ticks while it is down do nothing; the app returns, a
        /// tick raises code 3, clears the flag and resubscribes.
        /// </summary>
        private void EventRefresh(Object StateObject)
        {
            if (!m_isInstanceRegisteredForEvents) return;
            // Ticks can overlap when one takes longer than a second, for example during a
            // resubscribe with retries, so the lock serialises them.
            lock (this)
            {
                if (!IsRunning_Base() && !m_firedClientStoppedEvent)
                {
                    NotifyAppExit();
                    m_firedClientStoppedEvent = true;
                }
                if (IsRunning_Base() && m_firedClientStoppedEvent)
                {
                    NotifyAppStart();
                    m_firedClientStoppedEvent = false;
                    // The service lost the old registration when the app stopped, so a new channel
                    // and subscription are needed. A failure is only logged, and the start event
                    // has already been sent.
                    try
                    {
                        SubscribeToEventNotifications();
                    }
                    catch (Exception ex)
                    {
                        m_log.Error(string.Format("Failed to SubscribeToEventNotifications in EventRefresh: {0}", ex.ToString()));
                    }
                }
            }
        }
        #endregion
        #endregion

        #region ConnectClientAPI Implementation
        /// <summary>
        /// Members in this region that only forward to m_v1Api keep the V1 behaviour, including its
        /// own checks and exceptions. Only those that call MakeAPIServiceCall use the V2 channel
        /// built in this class.
        /// </summary>
        public void DisplayUI()
        {
            m_v1Api.DisplayUI();
        }

        public bool IsRunning()
        {
            return m_v1Api.IsRunning();
        }

        public void StartClientApp()
        {
            m_v1Api.StartClientApp();
        }
        public bool IsLoggedIn()
        {
            return m_v1Api.IsLoggedIn();
        }
        public string GetClientVersion()
        {
            return m_v1Api.GetClientVersion();
        }
        public V1.Interface.IUserInfo GetUserInformation()
        {
            return m_v1Api.GetUserInformation();
        }

        public void RefreshApp()
        {
            m_v1Api.RefreshApp();
        }

        public V1.Interface.IProjectInfo[] GetProjects()
        {
            return m_v1Api.GetProjects();
        }

        public V1.Interface.IProjectInfo GetProject(string projectId)
        {
            return m_v1Api.GetProject(projectId);
        }

        [Obsolete("Logon (username, password) is obsolete")]
        public bool Logon(string username, string password)
        {
            return m_v1Api.Logon(username, password);
        }

        public string GetBuddiUrl(string buddiName)
        {
            return m_v1Api.GetBuddiUrl(buddiName);
        }

        public string GetBuddiUrl(string buddiName, int buddiRegion)
        {
            return m_v1Api.GetBuddiUrl(buddiName, buddiRegion);
        }

        public bool ProjectExists(string name)
        {
            return m_v1Api.ProjectExists(name);
        }

        public V1.Interface.IProjectInfo[] FindProject(string name)
        {
            return m_v1Api.FindProject(name);
        }

        public string GetInvalidFilenameChars()
        {
            return m_v1Api.GetInvalidFilenameChars();
        }

        public string GetSerializedDelegateSecurityToken(string relyingParty)
        {
            return m_v1Api.GetSerializedDelegateSecurityToken(relyingParty);
        }

        public string GetA2PUrl(string url)
        {
            return m_v1Api.GetA2PUrl(url);
        }

        public void PublishFileAsync(string fileName, string fullPath, string fileDescription,
          System.Guid projectGuid, bool overwrite)
        {
            m_v1Api.PublishFileAsync(fileName, fullPath, fileDescription, projectGuid, overwrite);
        }

        public string GetProjectHomepage(string projectId)
        {
            return m_v1Api.GetProjectHomepage(projectId);
        }

        public bool IsUserSessionActive()
        {
            return m_v1Api.IsUserSessionActive();
        }

        public bool HasUserAcceptedEULA()
        {
            return m_v1Api.HasUserAcceptedEULA();
        }

        public void StartClientApp(bool minimizeOnStartup)
        {
            m_v1Api.StartClientApp(minimizeOnStartup);
        }

        public bool ShowLoginWindow(IntPtr parentWindowHandle)
        {
            return m_v1Api.ShowLoginWindow(parentWindowHandle);
        }

        /// <summary>
        /// Shows a login window that can be deferred. The checks run in order: installed (10004),
        /// running (10005), no active session (10001).
        /// </summary>
        public bool ShowSnoozableLoginWindow(IntPtr parentWindowHandle)
        {
            if (!IsDesktopClientApiInstalled())
                throw new ConnectClientAPIException(10004);
            if (!IsRunning())
                throw new ConnectClientAPIException(10005);
            if (IsUserSessionActive())
                throw new ConnectClientAPIException(10001);
            // No verification routine is passed, since VerifyConnection would reject a user who is
            // not logged in, which is the case this window serves.
            return MakeAPIServiceCall(null, (client) =>
            {
                return client.ShowSnoozableLoginWindow(parentWindowHandle);
            });
        }

        public string RegisterProject(string number, string name, string location, double latitude, double longitude, int industryId, int assetId)
        {
            return m_v1Api.RegisterProject(number, name, location, latitude, longitude, industryId, assetId);
        }

        /// <summary>
        /// Removes a project through the V2 service after checking the id is not null or empty.
        /// </summary>
        public void UnRegisterProject(string ProjectGuid)
        {
            // invalid argument check
            m_log.Trace("CreateSyncFolder()...");
            if (String.IsNullOrEmpty(ProjectGuid))
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argumement is null or empty", "projectGuid");
            }

            // The delegate returns true only because MakeAPIServiceCall needs a result type; that
            // value is discarded and failures arrive as exceptions.
            MakeAPIServiceCall<bool>(VerifyConnection, (client) =>
            {
             client.UnRegisterProject(ProjectGuid);
             return true;
            });
                
            return ;
        }
        public void AddProjectToFavorite(string projectId)
        {
            m_v1Api.AddProjectToFavorite(projectId);
        }
        public void RemoveProjectFromFavorite(string projectId)
        {
            m_v1Api.RemoveProjectFromFavorite(projectId);
        }
        public void AddProjectToMRU(string projectId, string projectName)
        {
            m_v1Api.AddProjectToMRU(projectId, projectName);
        }
        public bool Logoff()
        {
            return m_v1Api.Logoff();
        }

        public void EnableRoamingProjectSettingsSync(int productId, string productVersion, Guid projectId, string configPath)
        {
            m_v1Api.EnableRoamingProjectSettingsSync(productId, productVersion, projectId, configPath);
        }

        public void DisableRoamingProjectSettingsSync(int productId, string productVersion, Guid projectId)
        {
            m_v1Api.DisableRoamingProjectSettingsSync(productId, productVersion, projectId);
        }

        public void GetLatestRoamingProjectCacheFromServer(int productId, string productVersion, Guid projectId)
        {
            m_v1Api.GetLatestRoamingProjectCacheFromServer(productId, productVersion, projectId);
        }

        public void CopyRoamingProjectSettings(int productId, string productVersion, Guid projectId)
        {
            m_v1Api.CopyRoamingProjectSettings(productId, productVersion, projectId);
        }

        public RoamingProjectSyncStatus GetRoamingProjectSyncStatus(int productId, string productVersion, Guid projectId)
        {
            return m_v1Api.GetRoamingProjectSyncStatus(productId, productVersion, projectId);
        }

        public bool AreRoamingProjectSettingsAvailable(int productId, string productVersion, Guid projectId)
        {
            return m_v1Api.AreRoamingProjectSettingsAvailable(productId, productVersion, projectId);
        }

        public bool CheckUpdates(string upgradeCode, bool forceLaunchUpdateClient, uint attributes)
        {
            return m_v1Api.CheckUpdates(upgradeCode, forceLaunchUpdateClient, attributes);
        }

        public void UploadRoamingProjectSettingsToServer(int productId, string productVersion, Guid projectId, string zipFilePath, string comments)
        {
            m_v1Api.UploadRoamingProjectSettingsToServer(productId, productVersion, projectId, zipFilePath, comments);
        }

        public V1.Interface.IProjectProperty[] GetProjectDisplayProperties(string projectId)
        {
            return m_v1Api.GetProjectDisplayProperties(projectId);
        }

        public void CopyRoamingProjectSettingsBlob(int productId, string productVersion, Guid projectId)
        {
            m_v1Api.CopyRoamingProjectSettingsBlob(productId, productVersion, projectId);
        }

        public string GetA2PUrl2(string relyingParty, string url)
        {
            return m_v1Api.GetA2PUrl2(relyingParty, url);
        }

        public string GetIndustryName(int industryID, string culture)
        {
            return m_v1Api.GetIndustryName(industryID, culture);
        }

        public string GetAssetName(int industryID, int assetID, string culture)
        {
            return m_v1Api.GetAssetName(industryID, assetID, culture);
        }

        public V1.Interface.IProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt)
        {
            return m_v1Api.RunProjectChooser(productID, projectID, parentWindow, culture, windowTitle, prompt);
        }

        /// <summary>
        /// The client API counts as installed when V1 reports a non-empty client location.
        /// </summary>
        public bool IsDesktopClientApiInstalled()
        {
            return !String.IsNullOrEmpty(m_v1Api.GetClientLocation());
        }

        /// <summary>
        /// Returns true whenever the call completes; failures surface as ConnectClientAPIException,
        /// never as false.
        /// </summary>
        public bool SyncNow()
        {
            return MakeAPIServiceCall(VerifyConnection, (client) =>
                           {
                               client.SyncNow();
                               return true;
                           });

        }

        public bool IsUserAssociatedToAccount()
        {
            // Returns false instead of throwing when the client is missing or not running. It also
            // skips the login and EULA checks that VerifyConnection would apply.
            if (!IsDesktopClientApiInstalled() || !IsRunning()) return false;
            m_log.Trace(string.Format("{0}...", MethodBase.GetCurrentMethod().Name));
            return MakeAPIServiceCall(null, (client) =>
             {
                 return client.IsUserAssociatedToAccount();
             });

        }

        /// <summary>
        /// Marked obsolete as an error, so code compiled against this class cannot call it, though
        /// it is still implemented for the interface.
        /// </summary>
        [Obsolete("Use V2.GetShareFolders (string folderId,string projectGuid)", true)]
        public IFolderInfo[] GetShareFolders(string folderId)
        {
            m_log.Trace("GetShareFolders()...");

            // invalid argument check
            if (folderId == string.Empty || folderId == null)
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }

            // Runs the full VerifyConnection before the service call, as do all share operations
            // here.
            return MakeAPIServiceCall(VerifyConnection, (client) =>
           {
               List<Service.V2.Model.FolderInfo> items = client.GetFolders(folderId);
               // A null or empty service result becomes an empty array, so callers never get null
               // from these list methods.
               if (items == null || items.Count == 0)
                   return new IFolderInfo[0];
               IFolderInfo[] list = Converter.ServerToLocalFolderInfo(items).ToArray();
               return list;
           });
        }
        /// <summary>
        /// Lists a folder's children within a project. Only folderId is checked here; projectGuid
        /// goes to the service as given, null included.
        /// </summary>
        public IFolderInfo[] GetShareFolders(string folderId, string projectGuid)
        {
            m_log.Trace("GetShareFolders()...");

            // invalid argument check
            if (folderId == string.Empty || folderId == null)
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                List<Service.V2.Model.FolderInfo> items = client.GetFolders(folderId, projectGuid);
                if (items == null || items.Count == 0)
                    return new IFolderInfo[0];
                IFolderInfo[] list = Converter.ServerToLocalFolderInfo(items).ToArray();
                return list;
            });
        }
        /// <summary>
        /// Lists folders in a project's recycle bin; an empty or null result becomes an empty
        /// array.
        /// </summary>
        public IFolderInfo[] GetRecycleBinFolders(string projectGuid)
        {
            m_log.Trace("GetShareFolders()...");
            // invalid argument check
            if (projectGuid == string.Empty || projectGuid == null)
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                List<Service.V2.Model.FolderInfo> items = client.GetRecycleBinFolders(projectGuid);
                if (items == null || items.Count == 0)
                    return new IFolderInfo[0];
                IFolderInfo[] list = Converter.ServerToLocalFolderInfo(items).ToArray();
                return list;
            });
        }

        /// <summary>
        /// Obsolete as an error; the replacement also takes the project id.
        /// </summary>
        [Obsolete("Use V2.GetShareFiles (string folderId,string projectGuid)", true)]
        public IFileInfo[] GetShareFiles(string fileId)
        {
            m_log.Trace("GetShareFiles()...");

            // invalid argument check
            if (fileId == string.Empty || fileId == null)
            {
                m_log.Trace("Invalid fileId");
                throw new ArgumentException("Argument is null or empty", "fileId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
           {
               List<Service.V2.Model.FileInfo> items = client.GetFiles(fileId);
               if (items == null || items.Count == 0)
                   return new IFileInfo[0];
               IFileInfo[] list = Converter.ServerToLocalShareFileInfo(items).ToArray();
               return list;
           });
        }


        /// <summary>
        /// Lists the files in a folder; both the folder id and the project id must be non-empty.
        /// </summary>
        public IFileInfo[] GetShareFiles(string folderId, string projectGuid)
        {
            m_log.Trace("GetShareFiles()...");

            // invalid argument check
            if (folderId == string.Empty || folderId == null)
            {
                m_log.Trace("Invalid fileId");
                throw new ArgumentException("Argument is null or empty", "fileId");
            }
            if (projectGuid == string.Empty || projectGuid == null)
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                List<Service.V2.Model.FileInfo> items = client.GetFiles(folderId, projectGuid);
                if (items == null || items.Count == 0)
                    return new IFileInfo[0];
                IFileInfo[] list = Converter.ServerToLocalShareFileInfo(items).ToArray();
                return list;
            });
        }
        /// <summary>
        /// Lists files in a project's recycle bin; results pass through
        /// Converter.ServerToLocalShareFileInfo, with empty-array fallback.
        /// </summary>
        public IFileInfo[] GetRecycleBinFiles(string projectGuid)
        {
            m_log.Trace("GetShareFiles()...");
            // invalid argument check
            if (projectGuid == string.Empty || projectGuid == null)
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                List<Service.V2.Model.FileInfo> items = client.GetRecycleBinFiles(projectGuid);
                if (items == null || items.Count == 0)
                    return new IFileInfo[0];
                IFileInfo[] list = Converter.ServerToLocalShareFileInfo(items).ToArray();
                return list;
            });
        }

        /// <summary>
        /// Obsolete as an error; still implemented against GetMRUFilesV2 for the interface.
        /// </summary>
        [Obsolete("MRU is not supported by ProjectShare anymore", true)]
        public IFileInfo[] GetShareMRUFiles()
        {
            m_log.Trace("GetShareMRUFiles()...");

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                List<Service.V2.Model.FileInfo> items = client.GetMRUFilesV2();
                if (items == null || items.Count == 0)
                    return new IFileInfo[0];
                IFileInfo[] list = Converter.ServerToLocalShareFileInfo(items).ToArray();
                return list;
            });
        }

        /// <summary>
        /// Asks the service to create the project's share root; the service's boolean result is
        /// returned as is.
        /// </summary>
        public Boolean CreateShareRootFolder(string projectGuid)
        {
            m_log.Trace("CreateShareRootFolder()...");

            // invalid argument check
            if (string.IsNullOrEmpty(projectGuid))
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
             {
                 return client.CreateShareRootFolder(projectGuid);
             });

        }

        /// <summary>
        /// Reports whether the project's share root exists; projectGuid must be non-empty.
        /// </summary>
        public Boolean DoesShareRootFolderExist(string projectGuid)
        {
            m_log.Trace("DoesShareRootFolderExist()...");

            // invalid argument check
            if (string.IsNullOrEmpty(projectGuid))
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.DoesShareRootFolderExist(projectGuid);
            });
        }
        /// <summary>
        /// Obsolete as an error; the replacement takes projectGuid as well.
        /// </summary>
        [Obsolete("Use V2.CreateShareFolder(string name, string parentId,string projectGuid)", true)]
        public string CreateShareFolder(string name, string parentId)
        {
            m_log.Trace("CreateShareFolder()...");

            // invalid argument check
            if (string.IsNullOrEmpty(parentId))
            {
                m_log.Trace("Invalid parentFolderId");
                throw new ArgumentException("Argument is null or empty", "parentFolderId");
            }
            if (string.IsNullOrEmpty(name))
            {
                m_log.Trace("Invalid folderName");
                throw new ArgumentException("Argument is null or empty", "folderName");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
           {
               return client.CreateShareFolder(name, parentId);
           });
        }
        /// <summary>
        /// Creates a subfolder and returns the service's string result. The checks run in order:
        /// parentId, name, projectGuid.
        /// </summary>
        public string CreateShareFolder(string name, string parentId, string projectGuid)
        {
            m_log.Trace("CreateShareFolder()...");
            
            // invalid argument check
            if (string.IsNullOrEmpty(parentId))
            {
                m_log.Trace("Invalid parentFolderId");
                throw new ArgumentException("Argument is null or empty", "parentFolderId");
            }
            if (string.IsNullOrEmpty(name))
            {
                m_log.Trace("Invalid folderName");
                throw new ArgumentException("Argument is null or empty", "folderName");
            }
            if (projectGuid == string.Empty || projectGuid == null)
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.CreateShareFolder(name, parentId, projectGuid);
            });
        }

        /// <summary>
        /// Obsolete as an error; fileName is not checked here, only filePath and parentId.
        /// </summary>
        [Obsolete("Use V2.CreateShareFile (string fileName,string projectGuid, string filePath, string parentId, Interface.ICustomProperty[] fileCustomProperties)", true)]
        public string CreateShareFile(string fileName, string filePath, string parentId)
        {
            m_log.Trace("CreateShareFile()...");

            // invalid argument check
            if (string.IsNullOrEmpty(filePath))
            {
                m_log.Trace("Invalid path for local file");
                throw new ArgumentException("Argument is null or empty", "localFileToUpload");
            }
            if (string.IsNullOrEmpty(parentId))
            {
                m_log.Trace("Invalid parentFolderId");
                throw new ArgumentException("Argument is null or empty", "parentFolderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.CreateShareFile(fileName, filePath, parentId);
            });
        }
        /// <summary>
        /// Uploads a local file into a share folder. filePath, projectGuid and parentId must be
        /// non-empty; fileName is passed through unchecked.
        /// </summary>
        public string CreateShareFile(string fileName, string projectGuid, string filePath, string parentId, Interface.ICustomProperty[] fileCustomProperties)
        {
            m_log.Trace("CreateShareFile()...");

            // invalid argument check
            if (string.IsNullOrEmpty(filePath))
            {
                m_log.Trace("Invalid path for local file");
                throw new ArgumentException("Argument is null or empty", "localFileToUpload");
            }
            if (projectGuid == string.Empty || projectGuid == null)
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }
            if (string.IsNullOrEmpty(parentId))
            {
                m_log.Trace("Invalid parentFolderId");
                throw new ArgumentException("Argument is null or empty", "parentFolderId");
            }

            // Custom properties are copied into the service model, keeping their order and mapping
            // Deleted to IsDeleted. A null array sends an empty list, never null.
            List<Service.V2.Model.CustomProperty> customProperties = new List<Service.V2.Model.CustomProperty>();
            if(fileCustomProperties != null)
            {
                fileCustomProperties.ToList().ForEach(cp =>
                {
                    customProperties.Add(new Service.V2.Model.CustomProperty() { Name = cp.Name, Value = cp.Value, IsDeleted = cp.Deleted });
                });
            }
            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.CreateShareFile(fileName, projectGuid, filePath, parentId, customProperties);
            });
        }
		/// <summary>
		/// Same checks and property copying as CreateShareFile, but the service is asked for the
		/// async variant, and the Guid it returns is passed back unchanged.
		/// </summary>
		public Guid CreateShareFileAsync(string fileName, string projectGuid, string filePath, string parentId, Interface.ICustomProperty[] fileCustomProperties)
        {
            m_log.Trace("CreateShareFile()...");

            // invalid argument check
            if (string.IsNullOrEmpty(filePath))
            {
                m_log.Trace("Invalid path for local file");
                throw new ArgumentException("Argument is null or empty", "localFileToUpload");
            }
            if (projectGuid == string.Empty || projectGuid == null)
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }
            if (string.IsNullOrEmpty(parentId))
            {
                m_log.Trace("Invalid parentFolderId");
                throw new ArgumentException("Argument is null or empty", "parentFolderId");
            }

            List<Service.V2.Model.CustomProperty> customProperties = new List<Service.V2.Model.CustomProperty>();
            if (fileCustomProperties != null)
            {
                fileCustomProperties.ToList().ForEach(cp =>
                {
                    customProperties.Add(new Service.V2.Model.CustomProperty() { Name = cp.Name, Value = cp.Value, IsDeleted = cp.Deleted });
                });
            }
            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.CreateShareFileAsync(fileName, projectGuid, filePath, parentId, customProperties);
            });
        }

        /// <summary>
        /// Asks the service to create a sync folder; both ids must be non-empty and the service's
        /// boolean is returned.
        /// </summary>
        public bool CreateSyncFolder(string folderId, string projectGuid)
        {
            m_log.Trace("CreateSyncFolder()...");

            // invalid argument check
            if (String.IsNullOrEmpty(folderId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argumement is null or empty", "folderId");
            }

            // invalid argument check
            if (String.IsNullOrEmpty(projectGuid))
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argumement is null or empty", "projectGuid");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.CreateSyncFolder(folderId, projectGuid);
            });
        }

        /// <summary>
        /// Removes a sync folder through the service, with the same checks on both ids as
        /// CreateSyncFolder.
        /// </summary>
        public bool DeleteSyncFolder(string folderId, string projectGuid)
        {
            m_log.Trace("CreateSyncFolder()...");

            // invalid argument check
            if (String.IsNullOrEmpty(folderId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argumement is null or empty", "folderId");
            }

            // invalid argument check
            if (String.IsNullOrEmpty(projectGuid))
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argumement is null or empty", "projectGuid");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.DeleteSyncFolder(folderId, projectGuid);
            });
        }

        /// <summary>
        /// Returns the service's list as an array. Unlike the folder and file lists, there is no
        /// empty-array fallback.
        /// </summary>
        public String[] GetSyncProjects()
        {
            m_log.Trace("GetSyncProjects()...");

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.GetSyncProjects().ToArray();
            });

        }

        /// <summary>
        /// Obsolete as an error; the replacement adds projectGuid.
        /// </summary>
        [Obsolete("Use V2.UpdateShareFolder(string folderId, string projectGuid, string newFolderName, string newFolderDesc)", true)]
        public Boolean UpdateShareFolder(string folderId, string newFolderName, string newFolderDesc)
        {
            m_log.Trace("UpdateShareFolder()...");

            // invalid argument check
            if (string.IsNullOrEmpty(folderId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.UpdateShareFolder(folderId, newFolderName, newFolderDesc);
            });

        }
        /// <summary>
        /// Renames or redescribes a folder. Only folderId is checked; projectGuid, name and
        /// description go to the service as given.
        /// </summary>
        public Boolean UpdateShareFolder(string folderId, string projectGuid, string newFolderName, string newFolderDesc)
        {
            m_log.Trace("UpdateShareFolder()...");

            // invalid argument check
            if (string.IsNullOrEmpty(folderId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.UpdateShareFolder(folderId, projectGuid, newFolderName, newFolderDesc);
            });

        }
        /// <summary>
        /// Obsolete as an error; the replacement adds projectGuid and custom properties.
        /// </summary>
        [Obsolete("Use V2.UpdateShareFile (string fileId,string projectGuid, string newFileName, string newFileDesc, Interface.ICustomProperty[] fileCustomProperties, bool EnableAdHocChangeset=false)", true)]
        public Boolean UpdateShareFile(string fileId, string newFileName, string newFileDesc)
        {
            m_log.Trace("UpdateShareFile()...");

            // invalid argument check
            if (string.IsNullOrEmpty(fileId))
            {
                m_log.Trace("Invalid fileId");
                throw new ArgumentException("Argument is null or empty", "fileId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
           {
               return client.UpdateShareFile(fileId, newFileName, newFileDesc);
           });
        }

        /// <summary>
        /// Updates a file's name, description and custom properties. EnableAdHocChangeset defaults
        /// to false and is sent to the service as given.
        /// </summary>
        public Boolean UpdateShareFile(string fileId, string projectGuid, string newFileName, string newFileDesc, Interface.ICustomProperty[] fileCustomProperties, Boolean EnableAdHocChangeset = false)
        {
            m_log.Trace("UpdateShareFile()...");

            // invalid argument check
            if (string.IsNullOrEmpty(fileId))
            {
                m_log.Trace("Invalid fileId");
                throw new ArgumentException("Argument is null or empty", "fileId");
            }
            if (projectGuid == string.Empty || projectGuid == null)
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }

            // Same mapping as CreateShareFile: a null property array becomes an empty list, and
            // Deleted maps to IsDeleted.
            List<Service.V2.Model.CustomProperty> customProperties = new List<Service.V2.Model.CustomProperty>();
            if (fileCustomProperties != null)
            {
                fileCustomProperties.ToList().ForEach(cp =>
                {
                    customProperties.Add(new Service.V2.Model.CustomProperty() { Name = cp.Name, Value = cp.Value, IsDeleted = cp.Deleted });
                });
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.UpdateShareFile(fileId, projectGuid, newFileName, newFileDesc, customProperties, EnableAdHocChangeset);
            });
        }

        /// <summary>
        /// Obsolete as an error; the replacement adds projectGuid.
        /// </summary>
        [Obsolete("Use V2.DeleteShareFolder(string folderId, string projectGuid)", true)]
        public Boolean DeleteShareFolder(string folderId)
        {
            m_log.Trace("DeleteShareFolder()...");

            // invalid argument check
            if (string.IsNullOrEmpty(folderId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
           {
               return client.DeleteShareFolder(folderId);
           });
        }

        /// <summary>
        /// Deletes a folder by id; projectGuid is passed through unchecked.
        /// </summary>
        public Boolean DeleteShareFolder(string folderId, string projectGuid)
        {
            m_log.Trace("DeleteShareFolder()...");

            // invalid argument check
            if (string.IsNullOrEmpty(folderId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.DeleteShareFolder(folderId, projectGuid);
            });
        }
        /// <summary>
        /// Obsolete as an error; the replacement adds projectGuid.
        /// </summary>
        [Obsolete("Use V2.DeleteShareFile(string fileId, string projectGuid)", true)]
        public Boolean DeleteShareFile(string fileId)
        {
            m_log.Trace("DeleteShareFile()...");

            // invalid argument check
            if (string.IsNullOrEmpty(fileId))
            {
                m_log.Trace("Invalid fileId");
                throw new ArgumentException("Argument is null or empty", "fileId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
           {
               return client.DeleteShareFile(fileId);
           });
        }
        /// <summary>
        /// Deletes a file by id; projectGuid is passed through unchecked.
        /// </summary>
        public Boolean DeleteShareFile(string fileId, string projectGuid)
        {
            m_log.Trace("DeleteShareFile()...");

            // invalid argument check
            if (string.IsNullOrEmpty(fileId))
            {
                m_log.Trace("Invalid fileId");
                throw new ArgumentException("Argument is null or empty", "fileId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.DeleteShareFile(fileId, projectGuid);
            });
        }

        /// <summary>
        /// Obsolete as an error; the replacement adds projectGuid.
        /// </summary>
        [Obsolete("Use MoveShareFolder (string folderId, string projectGuid, string parentFolderId)", true)]
        public Boolean MoveShareFolder(string folderId, string parentFolderId)
        {
            m_log.Trace("MoveShareFolder()...");

            // invalid argument check
            if (string.IsNullOrEmpty(folderId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }
            if (string.IsNullOrEmpty(parentFolderId))
            {
                m_log.Trace("Invalid parentFolderId");
                throw new ArgumentException("Argument is null or empty", "parentFolderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.MoveShareFolder(folderId, parentFolderId);
            });
        }
        /// <summary>
        /// Moves a folder under a new parent. projectGuid is checked first, so when several
        /// arguments are empty its error is the one thrown.
        /// </summary>
        public Boolean MoveShareFolder(string folderId, string projectGuid, string parentFolderId)
        {
            m_log.Trace("MoveShareFolder()...");

            // invalid argument check
            if (string.IsNullOrEmpty(projectGuid))
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }
            if (string.IsNullOrEmpty(folderId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }
            if (string.IsNullOrEmpty(parentFolderId))
            {
                m_log.Trace("Invalid parentFolderId");
                throw new ArgumentException("Argument is null or empty", "parentFolderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
             {
                 return client.MoveShareFolder(folderId, projectGuid, parentFolderId);
             });

        }
        /// <summary>
        /// Obsolete as an error; the replacement adds projectGuid.
        /// </summary>
        [Obsolete("Use MoveShareFile (string fileId, string projectGuid, string parentFolderId)", true)]
        public Boolean MoveShareFile(string fileId, string parentFolderId)
        {
            m_log.Trace("MoveShareFile()...");

            // invalid argument check
            if (string.IsNullOrEmpty(fileId))
            {
                m_log.Trace("Invalid fileId");
                throw new ArgumentException("Argument is null or empty", "fileId");
            }
            if (string.IsNullOrEmpty(parentFolderId))
            {
                m_log.Trace("Invalid parentFolderId");
                throw new ArgumentException("Argument is null or empty", "parentFolderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.MoveShareFile(fileId, parentFolderId);
            });
        }

        /// <summary>
        /// Moves a file under a new parent folder; as with folders, projectGuid is checked before
        /// the two ids.
        /// </summary>
        public Boolean MoveShareFile(string fileId, string projectGuid, string parentFolderId)
        {
            m_log.Trace("MoveShareFile()...");

            // invalid argument check
            if (string.IsNullOrEmpty(projectGuid))
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }
            if (string.IsNullOrEmpty(fileId))
            {
                m_log.Trace("Invalid fileId");
                throw new ArgumentException("Argument is null or empty", "fileId");
            }
            if (string.IsNullOrEmpty(parentFolderId))
            {
                m_log.Trace("Invalid parentFolderId");
                throw new ArgumentException("Argument is null or empty", "parentFolderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
             {
                 return client.MoveShareFile(fileId, projectGuid, parentFolderId);
             });
        }

        /// <summary>
        /// Obsolete as an error; the replacement adds projectGuid.
        /// </summary>
        [Obsolete("Use MoveShareFolderToRecycleBin (string folderId, string projectGuid)", true)]
        public Boolean MoveShareFolderToRecycleBin(string folderId)
        {
            m_log.Trace("MoveShareFolderToRecycleBin()...");

            // invalid argument check
            if (string.IsNullOrEmpty(folderId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
             {
                 return client.MoveShareFolderToRecycleBin(folderId);
             });

        }

        /// <summary>
        /// Sends a folder to the recycle bin; the project id is checked before the folder id.
        /// </summary>
        public Boolean MoveShareFolderToRecycleBin(string folderId, string projectGuid)
        {
            m_log.Trace("MoveShareFolderToRecycleBin()...");

            // invalid argument check
            if (string.IsNullOrEmpty(projectGuid))
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }
            if (string.IsNullOrEmpty(folderId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.MoveShareFolderToRecycleBin(folderId, projectGuid);
            });
        }
        /// <summary>
        /// Obsolete as an error; the file id is reported under the name folderId.
        /// </summary>
        [Obsolete("Use MoveShareFileToRecycleBin (string fileId, string projectGuid)", true)]
        public Boolean MoveShareFileToRecycleBin(string fileId)
        {
            m_log.Trace("MoveShareFileToRecycleBin()...");

            // invalid argument check
            if (string.IsNullOrEmpty(fileId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
             {
                 return client.MoveShareFileToRecycleBin(fileId);
             });

        }
        /// <summary>
        /// Sends a file to the recycle bin; an empty file id is reported under the name folderId.
        /// </summary>
        public Boolean MoveShareFileToRecycleBin(string fileId, string projectGuid)
        {
            m_log.Trace("MoveShareFileToRecycleBin()...");

            // invalid argument check
            if (string.IsNullOrEmpty(projectGuid))
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }
            if (string.IsNullOrEmpty(fileId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.MoveShareFileToRecycleBin(fileId, projectGuid);
            });
        }
        /// <summary>
        /// Obsolete as an error; the replacement adds projectGuid.
        /// </summary>
        [Obsolete("Use RestoreShareFolder (string folderId, string projectGuid)", true)]
        public Boolean RestoreShareFolder(string folderId)
        {
            m_log.Trace("RestoreShareFolder()...");

            // invalid argument check
            if (string.IsNullOrEmpty(folderId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
             {
                 return client.RestoreShareFolder(folderId);
             });
        }

        /// <summary>
        /// Restores a folder from the recycle bin; the project id is checked before the folder id.
        /// </summary>
        public Boolean RestoreShareFolder(string folderId, string projectGuid)
        {
            m_log.Trace("RestoreShareFolder()...");

            // invalid argument check
            if (string.IsNullOrEmpty(projectGuid))
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }
            if (string.IsNullOrEmpty(folderId))
            {
                m_log.Trace("Invalid folderId");
                throw new ArgumentException("Argument is null or empty", "folderId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.RestoreShareFolder(folderId, projectGuid);
            });
        }
        /// <summary>
        /// Obsolete as an error; the replacement adds projectGuid.
        /// </summary>
        [Obsolete("Use RestoreShareFile (string fileId, string projectGuid)", true)]
        public Boolean RestoreShareFile(string fileId)
        {
            m_log.Trace("RestoreShareFolder()...");

            // invalid argument check
            if (string.IsNullOrEmpty(fileId))
            {
                m_log.Trace("Invalid fileId");
                throw new ArgumentException("Argument is null or empty", "fileId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
             {
                 return client.RestoreShareFile(fileId);
             });
        }

        /// <summary>
        /// Restores a file from the recycle bin; the project id is checked before the file id.
        /// </summary>
        public Boolean RestoreShareFile(string fileId, string projectGuid)
        {
            m_log.Trace("RestoreShareFolder()...");

            // invalid argument check
            if (string.IsNullOrEmpty(projectGuid))
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }
            if (string.IsNullOrEmpty(fileId))
            {
                m_log.Trace("Invalid fileId");
                throw new ArgumentException("Argument is null or empty", "fileId");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.RestoreShareFile(fileId, projectGuid);
            });
        }


        /// <summary>
        /// Searches folders under Path by text; project id, path and search string must all be
        /// non-empty.
        /// </summary>
        public IFolderInfo[] SearchFolders(string projectGuid, string Path, string searchString)
        {
            m_log.Trace("SearcFolders()...");
            // invalid argument check
            if (projectGuid == string.Empty || projectGuid == null)
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }
            if (string.IsNullOrEmpty(Path))
            {
                m_log.Trace("Invalid path");
                throw new ArgumentException("Argument is null or empty", "path");
            }
            // invalid argument check
            if (string.IsNullOrEmpty(searchString))
            {
                m_log.Trace("Invalid searchString");
                throw new ArgumentException("Argument is null or empty", "searchString");
            }
            return MakeAPIServiceCall(VerifyConnection, (client) =>
             {
                 List<Service.V2.Model.FolderInfo> items = client.SearchFolders(projectGuid, Path, searchString);

                 if (items == null || items.Count == 0)
                     return new IFolderInfo[0];
                 IFolderInfo[] list = Converter.ServerToLocalFolderInfo(items).ToArray();
                 return list;
             }
             );
        }

        /// <summary>
        /// Searches folders under Path, optionally limited by modification time. A null
        /// modifiedTime is passed to the service unchanged.
        /// </summary>
        public IFolderInfo[] SearchFolders(string projectGuid, string Path, DateTime? modifiedTime = null)
        {
            m_log.Trace("SearcFolders()...");
            // invalid argument check
            if (projectGuid == string.Empty || projectGuid == null)
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }
            if (string.IsNullOrEmpty(Path))
            {
                m_log.Trace("Invalid path");
                throw new ArgumentException("Argument is null or empty", "path");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                List<Service.V2.Model.FolderInfo> items = client.SearchFolders(projectGuid, Path, modifiedTime);

                if (items == null || items.Count == 0)
                    return new IFolderInfo[0];
                IFolderInfo[] list = Converter.ServerToLocalFolderInfo(items).ToArray();
                return list;
            }
            );
        }
        /// <summary>
        /// Searches files by text under Path. ContentType is not checked and may be null or empty.
        /// </summary>
        public IFileInfo[] SearchFiles(string projectGuid, string Path, string searchString, string ContentType)
        {
            m_log.Trace("SearcFolders()...");
            // invalid argument check
            if (projectGuid == string.Empty || projectGuid == null)
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }
            if (string.IsNullOrEmpty(Path))
            {
                m_log.Trace("Invalid path");
                throw new ArgumentException("Argument is null or empty", "path");
            }
            // invalid argument check
            if (string.IsNullOrEmpty(searchString))
            {
                m_log.Trace("Invalid searchString");
                throw new ArgumentException("Argument is null or empty", "searchString");
            }
            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                List<Service.V2.Model.FileInfo> items = client.SearchFiles(projectGuid, Path, searchString, ContentType);

                if (items == null || items.Count == 0)
                    return new IFileInfo[0];
                IFileInfo[] list = Converter.ServerToLocalShareFileInfo(items).ToArray();
                return list;
            }
            );
        }

        /// <summary>
        /// Searches files under Path with an optional modification time, which is passed through as
        /// null when omitted.
        /// </summary>
        public IFileInfo[] SearchFiles(string projectGuid, string Path, DateTime? modifiedTime = null)
        {
            m_log.Trace("SearcFiles()...");
            // invalid argument check
            if (projectGuid == string.Empty || projectGuid == null)
            {
                m_log.Trace("Invalid projectGuid");
                throw new ArgumentException("Argument is null or empty", "projectGuid");
            }
            if (string.IsNullOrEmpty(Path))
            {
                m_log.Trace("Invalid path");
                throw new ArgumentException("Argument is null or empty", "path");
            }

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                List<Service.V2.Model.FileInfo> items = client.SearchFiles(projectGuid, Path, modifiedTime);

                if (items == null || items.Count == 0)
                    return new IFileInfo[0];
                IFileInfo[] list = Converter.ServerToLocalShareFileInfo(items).ToArray();
                return list;
            }
            );
        }
        /// <summary>
        /// Runs the full VerifyConnection first, so it throws, rather than returning false, when
        /// the user is not logged in.
        /// </summary>
        public bool IsProjectShareEnabledForOrganization()
        {
            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.IsProjectShareEnabledForOrganization();
            });
        }

        /// <summary>
        /// projectId is passed to the service without a local check.
        /// </summary>
        public bool IsProjectShareEnabledForProject(string projectId)
        {
            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.IsProjectShareEnabledForProject(projectId);
            });
        }

        /// <summary>
        /// Returns null when the service has no record for the id; otherwise the record is
        /// converted to the local interface.
        /// </summary>
        public IAsyncOperationInfo GetAsyncOperationInfo(Guid asyncOperationInfoId)
        {
            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                Service.V2.Model.AsyncOperationInfo asynchOpInfo = client.GetAsyncOperationInfo(asyncOperationInfoId);
                if (asynchOpInfo == null) return null;
                return Converter.ServerToLocalAsyncOperationInfo(asynchOpInfo);
            });
        }

        /// <summary>
        /// Returns the service's folder path for the project as given; projectId is not checked
        /// locally.
        /// </summary>
        public string GetProjectFolderPath(string projectId)
        {
            return MakeAPIServiceCall(VerifyConnection, (client) =>
             {
                 return client.GetProjectFolderPath(projectId);
             });
        }

        /// <summary>
        /// Locks a share file; the ids are not checked locally and the service's boolean is
        /// returned.
        /// </summary>
        public bool LockShareFile(string projectId, string fileId)
        {
            return MakeAPIServiceCall(VerifyConnection, (client) =>
             {
                 return client.LockShareFile(projectId, fileId);
             });
        }

        /// <summary>
        /// Releases a lock taken with LockShareFile; same argument handling.
        /// </summary>
        public bool UnlockShareFile(string projectId, string fileId)
        {
            return MakeAPIServiceCall(VerifyConnection, (client) =>
             {
                 return client.UnlockShareFile(projectId, fileId);
             });
        }

        /// <summary>
        /// Fetches notifications, returning an empty array when the service returns null or none.
        /// </summary>
        public INotification[] GetNotifications()
        {
            m_log.Trace("GetNotifications()...");

            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                List<Service.V2.Model.Notification> items = client.GetNotifications();

                if (items == null || items.Count == 0)
                    return new INotification[0];

                INotification[] list = Converter.ServerToLocalNotifications(items).ToArray();

                return list;
            });
        }

        /// <summary>
        /// The delegate's true only satisfies the generic result type; nothing is returned to the
        /// caller.
        /// </summary>
        public void MarkNotificationAsRead(string messageId)
        {
            m_log.Trace("MarkNotificationAsRead()...");

            MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                client.MarkNotificationAsRead(messageId);
                return true;
            });

        }

        /// <summary>
        /// The page enum travels as its member name via ToString(), so renaming a CCPageNames
        /// member changes the string the service receives.
        /// </summary>
        public void NavigateToSpecifiedPage(CCPageNames pageName, int productID, string generation, string releaseLabel)
        {
            m_log.Trace("NavigateToSpecifiedPage()...");

            MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                client.NavigateToSpecifiedPage(pageName.ToString(), productID, generation, releaseLabel);
                return true;
            });

        }

        /// <summary>
        /// Returns the service's string after the full connection checks.
        /// </summary>
        public string GetAccountContentName()
        {
            m_log.Trace("GetAccountContentName()...");

            return MakeAPIServiceCall(VerifyConnection, (client) =>
                       {
                           return client.GetAccountContentName();
                       });
        }

        /// <summary>
        /// A null scopes array is sent as null rather than as an empty list, because of the
        /// null-conditional ToList.
        /// </summary>
        public bool InitiateTokenRequest(string clientId, string[] scopes, string redirectUri, string codeChallenge, string state)
        {
            m_log.Trace(MethodBase.GetCurrentMethod().Name + "()...");
            return MakeAPIServiceCall(VerifyConnection, (client) =>
            {
                return client.InitiateTokenRequest(clientId, scopes?.ToList(), redirectUri, codeChallenge, state);
            });
        }

        /// <summary>
        /// No verification routine, so this works before login or EULA acceptance.
        /// GetAPIServiceClient still starts the client app if it is not running.
        /// </summary>
        public int GetBuddiRegionCode()
        {
            m_log.Trace(MethodBase.GetCurrentMethod().Name + "()...");
            return MakeAPIServiceCall(null, (client) =>
            {
                return client.GetBuddiRegionCode();
            });
        }
        #endregion
        #endregion

        #region Private Methods
        /// <summary>
        /// Preconditions for most V2 calls, checked in this order with the first failure thrown:
        /// installed (10004), running (10005), logged in (10002), EULA accepted (10006).
        /// </summary>
        private void VerifyConnection()
        {
            if (!IsDesktopClientApiInstalled())
                throw new ConnectClientAPIException(10004);
            if (!IsRunning())
                throw new ConnectClientAPIException(10005);
            if (!IsLoggedIn())
                throw new ConnectClientAPIException(10002);
            if (!HasUserAcceptedEULA())
                throw new ConnectClientAPIException(10006);
        }
        /// <summary>
        /// Shape of the work MakeAPIServiceCall runs: it receives an open V2 service channel and
        /// returns the call's result.
        /// </summary>
        private delegate T ConnectClientAPICallDelegate<T>(Service.V2.IAPIService serviceInterface);

        #region MakeAPIServiceCall implementation variations

        /// <summary>
        /// Create client to API service connection, call the service with the specified verification routine and call delegate.
        /// </summary>
        private T MakeAPIServiceCall<T>(System.Action verificationRoutine, ConnectClientAPICallDelegate<T> callDelegate)
        {
            // Default policy: 12 retries with 5 seconds between tries.
            return MakeAPIServiceCall(verificationRoutine, callDelegate, 12, TimeSpan.FromSeconds(5));
          }

          /// <summary>
          /// Create client to API service connection, call the service with the specified verification routine and call delegate.
          /// Allow call retries until successful outcome or the default/specified number of retries have been exhausted.
          /// </summary>
          private T MakeAPIServiceCall<T>(System.Action verificationRoutine, ConnectClientAPICallDelegate<T> callDelegate, int numberOfRetries, TimeSpan retryInterval)
        {
            // Verification runs once, outside the try, so its ConnectClientAPIException reaches
            // the caller unwrapped and no channel is opened.
            if (verificationRoutine != null) verificationRoutine();
            try
            {
                // Each try builds a fresh channel, which can start the client app, and runs the
                // delegate. EndpointNotFoundException is the exception type given to the retry
                // helper.
                T returnValue = Retry.Do<T, EndpointNotFoundException>(m_log, () =>
                {
                    Service.V2.IAPIService client = GetAPIServiceClient();
                    try
                    {
                        return callDelegate(client);
                    }
                    finally
                    {
                        // The channel is closed and disposed after every try, success or failure.
                        // Close errors are swallowed so they cannot replace the call's own result
                        // or exception.
                        if (client != null)
                        {
                            try
                            {
                                ApiHelper.CloseChannel(client);
                                ((IDisposable)client).Dispose();
                                client = null;
                            }
                            catch (Exception) { }
                        }
                    }

                }, retryInterval, numberOfRetries);
                return returnValue;
            }
            catch (FaultException<Bentley.Connect.Client.Service.ConnectClientFault> cf)
            {
                // Service faults keep their code and message in the rethrown exception; the log
                // names the method one frame up the stack.
                m_log.Error(string.Format("{0}() ConnectClientFault: {1} - {2}", new StackFrame(1).GetMethod().Name, cf.Detail.Code, cf.Detail.Message));
                throw new ConnectClientAPIException(cf.Detail.Code, cf.Detail.Message);
            }
            catch (EndpointNotFoundException nrex)
            {
                // Reached when the endpoint still cannot be found after the retries; the endpoint
                // exception's inner exception is attached.
                string msg = string.Format("APIService not currently running.");
                m_log.Error(string.Format("{0}(): " + msg, MethodBase.GetCurrentMethod().Name));
                throw new ConnectClientAPIException(msg, nrex.InnerException);
            }
            catch (Exception ex)
            {
                // Any other failure, including one thrown by the delegate, is logged and wrapped
                // in ConnectClientAPIException.
                m_log.Error(string.Format("{0}(): " + ex.Message, MethodBase.GetCurrentMethod().Name));
                throw new ConnectClientAPIException(ex);
            }
        }
        #endregion
        #endregion


        #region IDisposable Members

        /// <summary>
        /// Tears down event delivery once: unsubscribe, which also stops the timer, then close and
        /// dispose the callback channel. Every error is swallowed so Dispose never throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources
                    try
                    {
                        UnsubscribeFromEventNotifications();
                        // Unsubscribing leaves the callback channel open, so it is closed here; it
                        // is already null if unsubscribing failed.
                        if (m_callbackClient != null)
                        {
                            try
                            {
                                ApiHelper.CloseChannel(m_callbackClient);
                                ((IDisposable)m_callbackClient).Dispose();
                            }
                            catch (Exception) { }
                            m_callbackClient = null;
                        }
                    }
                    catch { }
                }
            }
            // Set even when disposing is false, so later calls do nothing.
            disposed = true;
        }

        /// <summary>
        /// Makes Dispose idempotent; it is checked only in Dispose(bool).
        /// </summary>
        bool disposed = false;

        /// <summary>
        /// Runs the full teardown and tells the GC that no finalization is needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
