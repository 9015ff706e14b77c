/*
 * Hosts a local licensing API over WCF. Run starts a worker thread whose DoWork builds a
 * ServiceHost with a fixed named pipe endpoint plus optional HTTP endpoints chosen by run-mode
 * settings, opens it, then polls until RequestStop sets the stop flag and closes it. Several
 * operations go through MakeAPIServiceCall, which runs CallInitialization's header identity
 * checks, then an optional verification (by default an active user session), and turns exceptions
 * into ApiFault faults. Clients register duplex callback channels with Subscribe. Login, logout
 * and feature-tracking events from the client framework manager are sent to those channels, and
 * channels that fail are marked false and pruned after each broadcast. The callback dictionary and
 * the registration flag are static, so the instance that calls Run and the instance the host
 * creates share them.
 */
using Bentley.FENLERIO.Licensing.Interface.V1;
using Bentley.Cloud.ThickClient;
using Bentley.Cloud.ThickClient.IMS;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Connect.Client.CloudLib;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Client.Framework.Model;
using Bentley.Discovery.Buddi.Client;
using Bentley.Recommendation.Service;
using Bentley.Select.Shareable;
using Common.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IdentityModel;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Bentley.Connect.Client.Service.Server.V1
{
    /// <summary>
    /// Single instance mode means the host serves every call from one service object, and
    /// IncludeExceptionDetailInFaults sends exception details back to clients inside faults.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
    internal class LicenseServiceV1 : ILicenseAuthService
    {
        /// <summary>
        /// Carries the exception thrown while opening the service host to subscribers of
        /// LicenseServiceStartErrorOccurred.
        /// </summary>
        public class LicenseServiceErrorEventArgs : EventArgs
        {
            private Exception m_ex;
            public Exception Exception { get { return this.m_ex; } }
            public LicenseServiceErrorEventArgs(Exception ex)
            {
                m_ex = ex;
            }
        }

        /// <summary>
        /// One logger shared by every instance and every nested lambda in this class.
        /// </summary>
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(LicenseServiceV1));
        /// <summary>
        /// Static so that only the first constructed instance hooks the manager events; later
        /// instances, including the one the ServiceHost creates, skip RegisterForEvents.
        /// </summary>
        private static bool s_registeredForEvents = false;
        /// <summary>
        /// Thread created by Run that owns the ServiceHost for its whole lifetime.
        /// </summary>
        private Thread m_workerThread = null;
        /// <summary>
        /// Written by RequestStop on the caller's thread and read by the polling loop in DoWork;
        /// volatile keeps the loop from missing the update.
        /// </summary>
        private volatile bool m_shouldStop = false;
        /// <summary>
        /// Named pipe address shared by every process that hosts this class, because it contains no
        /// session or port part.
        /// </summary>
        private static readonly string NET_NAMEDPIPE_ADDR = "net.pipe://localhost/bentleyconnect/client/licenseservice";
        private ProjectRecommendationProvider m_projRecProvider = null;
        /// <summary>
        /// Used by MaxConnections when the APIService.MaxConnections setting is missing or not an
        /// integer.
        /// </summary>
        private static readonly int DEFAULT_MAXIMUM_CONNECTIONS = 200; //Default value of maximum concurrent calls. Can be over-ridden by the maximum conncurrent calls that the server can handler at 1 go. Ref - https://msdn.microsoft.com/en-us/library/system.servicemodel.netnamedpipebinding.maxconnections(v=vs.110).aspx
        private static readonly int DEFAULT_SENDTIMEOUT_IN_MINUTES = 60;
        /// <summary>
        /// Used by ReceiveTimeout when the APIService.ReceiveTimeout setting is missing or not an
        /// integer.
        /// </summary>
        private static readonly int DEFAULT_RECEIVETIMEOUT_IN_MINUTES = 1440; //1440 minutes = 1 day
        /// <summary>
        /// Key is a client's callback channel and value is true while it is usable.
        /// CallEventOnListener flips it to false after certain failures, and
        /// RemoveInactiveListeners deletes entries that are false.
        /// </summary>
        private static ConcurrentDictionary<ILicenseAuthCallback, bool> m_callbackList = new ConcurrentDictionary<ILicenseAuthCallback, bool>(); // callback list to track any listeners

        //-----------------------------------------------------------------------------------------------------------------------------
        public LicenseServiceV1()
        {
            // The check and the set are not atomic, so registration relies on instances not being
            // constructed concurrently.
            if (!s_registeredForEvents)
            {
                RegisterForEvents();
                s_registeredForEvents = true;
            }
        }

        /// <summary>
        /// Raised from DoWork on the worker thread when serviceHost.Open throws; handlers must be
        /// attached before Run to see it.
        /// </summary>
        public event EventHandler<LicenseServiceErrorEventArgs> LicenseServiceStartErrorOccurred; 

        //-----------------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Read the maximum concurrent connections to the license service. This is basically the maximum number of translations that can run concurrently.
        /// </summary>
        /// <returns></returns>
        private int MaxConnections
        {
            get
            {
                // Read from the application config each time the property is used, so it reflects
                // the config when SetupUserSessionBinding runs.
                string maxConnections = ConfigurationManager.AppSettings["APIService.MaxConnections"];
                int max = DEFAULT_MAXIMUM_CONNECTIONS;
                // A failed TryParse writes 0 into max, which is why the fallback returns the
                // constant and not max. For example, "abc" or an empty value gives 200, and "50"
                // gives 50.
                if (string.IsNullOrEmpty(maxConnections) == false && int.TryParse(maxConnections, out max))
                {
                    return max;
                }

                return DEFAULT_MAXIMUM_CONNECTIONS;
            }
        }

        //-----------------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Read the timeout value (in minutes) for sending info to the license service
        /// </summary>
        /// <returns></returns>
        private TimeSpan SendTimeout
        {
            get
            {
                // Same pattern as MaxConnections: a value that is missing or fails to parse falls
                // back to the 60-minute default.
                string sendTimeoutInMinutes = ConfigurationManager.AppSettings["APIService.SendTimeout"];
                int timeout = DEFAULT_SENDTIMEOUT_IN_MINUTES;
                if (string.IsNullOrEmpty(sendTimeoutInMinutes) == false && int.TryParse(sendTimeoutInMinutes, out timeout))
                {
                    // The parsed number is taken as minutes, so "90" becomes a TimeSpan of 1 hour
                    // 30 minutes.
                    return new TimeSpan(0, timeout, 0);
                }

                return new TimeSpan(0, DEFAULT_SENDTIMEOUT_IN_MINUTES, 0);
            }
        }

        //-----------------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Read the timeout value (in minutes) for receiving info from the license service
        /// </summary>
        /// <returns></returns>
        private TimeSpan ReceiveTimeout
        {
            get
            {
                // Value in minutes; when missing or unparsable, the default of 1440 minutes gives
                // a one-day receive timeout.
                string receiveTimeoutInMinutes = ConfigurationManager.AppSettings["APIService.ReceiveTimeout"];
                int timeout = DEFAULT_RECEIVETIMEOUT_IN_MINUTES;
                if (string.IsNullOrEmpty(receiveTimeoutInMinutes) == false && int.TryParse(receiveTimeoutInMinutes, out timeout))
                {
                    return new TimeSpan(0, timeout, 0);
                }

                return new TimeSpan(0, DEFAULT_RECEIVETIMEOUT_IN_MINUTES, 0);
            }
        }

        //-----------------------------------------------------------------------------------------------------------------------------
        private ProjectRecommendationProvider ProjectRecommendationProvider
        {
            get
            {
                // Created lazily on first use and reused afterwards; creation is not locked, so
                // concurrent first calls could each build one.
                if (m_projRecProvider == null)
                    m_projRecProvider = new ProjectRecommendationProvider();
                return m_projRecProvider;
            }
        }

        //-----------------------------------------------------------------------------------------------------------------------------
        public void Run()
        {
            // DoWork runs on this new thread, so Run does not block for the life of the service.
            m_workerThread = new Thread(new ThreadStart(this.DoWork));
            m_workerThread.Start();
            s_logger.DebugFormat("Starting worker thread...");
            // The spin ensures Run returns only once the thread is alive; it does not wait for the
            // host to finish opening.
            while (m_workerThread.IsAlive == false)
            {
                // do nothing.
            }
        }        

        //-----------------------------------------------------------------------------------------------------------------------------
        private void SetupUserSessionBinding(ServiceHost serviceHost)
        {
            // The optional HTTP endpoint is added before the named pipe one, and both are attached
            // to the same host.
            bool isHttpEnabled = DesktopApiRunMode.IsNormalSessionOverHttpEnabled(); // http protocol override
            if (isHttpEnabled)
            {
                // http binding
                WSDualHttpBinding httpBinding = new WSDualHttpBinding()
                {
                    MaxReceivedMessageSize = 50000000L
                };

                // Quotas leave string, array and name table sizes unbounded but cap nesting depth
                // at 32 and each read at 4096 bytes, alongside the 50,000,000-byte message size
                // limit.
                XmlDictionaryReaderQuotas lclBindingReaderQuotas = new XmlDictionaryReaderQuotas();
                lclBindingReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                lclBindingReaderQuotas.MaxArrayLength = Int32.MaxValue;
                lclBindingReaderQuotas.MaxBytesPerRead = 4096;
                lclBindingReaderQuotas.MaxDepth = 32;
                lclBindingReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;

                httpBinding.ReaderQuotas = lclBindingReaderQuotas;
                httpBinding.UseDefaultWebProxy = false;

                // The path ends with this process's Windows session id. For example, port 8080 in
                // session 2 gives ".../bentley/lic/api/V1/2", so each session's host listens on
                // its own URL.
                string urlAddress = String.Format("http://localhost:{0}/bentley/lic/api/V1/{1}", DesktopApiRunMode.GetNormalSessionOverHttpLcPort(), Process.GetCurrentProcess().SessionId);
                s_logger.DebugFormat("http endpoint address '{0}'", urlAddress);
                serviceHost.AddServiceEndpoint(typeof(ILicenseAuthService), httpBinding, urlAddress);
            }
            
            string netNamedPipeUrlAddress = LicenseServiceV1.NET_NAMEDPIPE_ADDR;

            s_logger.DebugFormat("named pipe address: {0}", netNamedPipeUrlAddress);
            // The pipe binding has security mode None. Its connection limit and timeouts come from
            // the config-backed properties above and are logged after being applied.
            NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
            binding.MaxConnections = MaxConnections;
            s_logger.DebugFormat("LicenseService.MaximumConnections={0}", binding.MaxConnections);
            binding.SendTimeout = SendTimeout;
            s_logger.DebugFormat("LicenseService.SendTimeout={0}", binding.SendTimeout.TotalMinutes);
            binding.ReceiveTimeout = ReceiveTimeout;
            s_logger.DebugFormat("LicenseService.ReceiveTimeout={0}", binding.ReceiveTimeout.TotalMinutes);
            serviceHost.AddServiceEndpoint(typeof(ILicenseAuthService), binding, netNamedPipeUrlAddress);
        }

        //-----------------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Open the named pipe for the LicenseService service that Revit, PowerBrowser, or any other host can call
        /// </summary>
        private void DoWork()
        {

            // A ServiceHost built from a type creates its own single instance through the
            // parameterless constructor; this instance is only used to raise
            // LicenseServiceStartErrorOccurred.
            using (ServiceHost serviceHost = new ServiceHost(typeof(LicenseServiceV1)))
            {
                SetupUserSessionBinding(serviceHost);

                // Cross-session mode adds a second HTTP endpoint whose path has no session id, on
                // the port the run mode reports.
                bool isXUserSessionModeEnabled = DesktopApiRunMode.IsXUserSessionModeEnabled();
                if (isXUserSessionModeEnabled)
                {
                    string xUserSessionHttpPath = String.Format("http://localhost:{0}/bentley/lic/api/V1", DesktopApiRunMode.GetXUserSessionPort());
                    s_logger.DebugFormat("ADDING V1 HTTP ENDPOINT '{0}'...", xUserSessionHttpPath);
                    // http binding
                    WSDualHttpBinding httpBinding = new WSDualHttpBinding()
                    {
                        MaxReceivedMessageSize = 50000000L
                    };

                    // Same quota settings as the per-session HTTP endpoint in
                    // SetupUserSessionBinding.
                    XmlDictionaryReaderQuotas lclBindingReaderQuotas = new XmlDictionaryReaderQuotas();
                    lclBindingReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                    lclBindingReaderQuotas.MaxArrayLength = Int32.MaxValue;
                    lclBindingReaderQuotas.MaxBytesPerRead = 4096;
                    lclBindingReaderQuotas.MaxDepth = 32;
                    lclBindingReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;

                    httpBinding.ReaderQuotas = lclBindingReaderQuotas;
                    httpBinding.UseDefaultWebProxy = false;

                    serviceHost.AddServiceEndpoint(typeof(ILicenseAuthService), httpBinding, xUserSessionHttpPath);
                }

                try
                {
                    // When running as an administrator, Open is called inside a PrivilegeModifier
                    // scope built for SeCreateGlobalPrivilege with false, and that scope is
                    // disposed as soon as Open returns.
                    if (Utils.IsUserAdministrator())
                    {
                        s_logger.DebugFormat("IsUserAdministrator = true. Disabling SeCreateGlobalPrivilege before opening pipe...");
                        using (PrivilegeModifier pm = new PrivilegeModifier(Process.GetCurrentProcess(), Bentley.Select.Shareable.ProcessPrivileges.Privilege.SeCreateGlobalPrivilege, false))
                        {
                            serviceHost.Open();
                        }
                    }
                    else
                    {
                        serviceHost.Open();
                    }
                    s_logger.DebugFormat("License service ready.");
                }
                catch (Exception ex)
                {
                    // A failed open does not end the thread. It still waits below for RequestStop,
                    // and the later Close on the unopened host is covered by its own catch.
                    s_logger.ErrorFormat("Exception opening service host for LicenseService - {0}", ExceptionHelper.PrintAllExceptions(ex));
                    if (LicenseServiceStartErrorOccurred != null)
                        LicenseServiceStartErrorOccurred(this, new LicenseServiceErrorEventArgs(ex));
                }
                // Polled every 250 ms, so the host closes up to a quarter second after RequestStop
                // sets the flag.
                while (m_shouldStop == false)
                {
                    // wait until requested to stop...
                    Thread.Sleep(250);
                }

                s_logger.DebugFormat("Stopping the License service.");

                try
                {
                    // Close waits for the host to shut down; any exception is logged briefly at
                    // error level and in full at debug level.
                    serviceHost.Close();
                }
                catch (Exception ex)
                {
                    s_logger.ErrorFormat("Error encountered trying to close the LicenseService - {0}", ex.Message);
                    s_logger.DebugFormat("Error encountered trying to close the LicenseService - {0}", ExceptionHelper.PrintAllExceptions(ex));
                }
                s_logger.DebugFormat("LicenseService stopped.");
            }
        }

        //-----------------------------------------------------------------------------------------------------------------------------
        public void RequestStop()
        {
            // Only sets the flag; the caller is not blocked while the worker thread closes the
            // host.
            m_shouldStop = true;
        }


        /// <summary>
        /// Registers for client application events that will report back to event callback listeners
        /// </summary>
        private void RegisterForEvents()
        {
            // On login
            Connect.Client.Framework.Manager.UserHasLoggedIn += (s, e) =>
            {
                // Each of the three handlers follows the same steps: log the listener count,
                // notify every key through CallEventOnListener, then prune the entries that were
                // marked inactive.
                s_logger.DebugFormat($"A user has logged into the client. Notifying listeners (count={m_callbackList?.Count}).");
                // Listeners are called one after another on the thread that raised the manager
                // event, so a slow callback delays the ones after it.
                m_callbackList.Select(i => i.Key).ForEach(callback => // ILicenseAuthCallback
                {
                    CallEventOnListener(callback, () => callback.NotifyGenericEvent(EventCodes.USER_LOGIN, null));
                });
                // Pruning after the loop removes channels that failed during this broadcast, and
                // any marked false earlier that are still present.
                RemoveInactiveListeners();
            };

            // On logout
            Connect.Client.Framework.Manager.UserHasLoggedOut += (s, e) =>
            {
                s_logger.DebugFormat($"The user has logged out of the client. Notifying listeners (count={m_callbackList?.Count}).");
                m_callbackList.Select(i => i.Key).ForEach(callback => // ILicenseAuthCallback
                {
                    CallEventOnListener(callback, () => callback.NotifyGenericEvent(EventCodes.USER_LOGOUT, null));
                });
                RemoveInactiveListeners();
            };

            // Tracking features
            Connect.Client.Framework.Manager.FeatureTracked += (Guid feature) =>
            {
                s_logger.DebugFormat($"Tracking feature. Notifying listeners (count={m_callbackList?.Count}).");
                s_logger.DebugFormat("Feature track ID {0}.", feature);
                m_callbackList.Select(i => i.Key).ForEach(callback => // ILicenseAuthCallback
                {
                    // The tracked feature Guid is sent as its string form, the only event of the
                    // three that carries a payload.
                    CallEventOnListener(callback, () => callback.NotifyGenericEvent(EventCodes.FEATURE_TRACKED, feature.ToString()));
                });
                RemoveInactiveListeners();
            };
        }

        /// <summary>
        /// Runs one notification and sorts its failures: an aborted or disposed channel is marked
        /// inactive, and anything else is only logged.
        /// </summary>
        private void CallEventOnListener(ILicenseAuthCallback callback, Action eventCall)
        {
            try
            {
                eventCall();
            }
            catch (CommunicationObjectAbortedException)
            {
                s_logger.DebugFormat("inactive\\invalid event listener. marking as invalid");
                // TryUpdate only changes true to false, so a channel already marked inactive stays
                // as it is; the entry is deleted later by RemoveInactiveListeners.
                m_callbackList.TryUpdate(callback, false, true); // mark this callback as invalid
            }
            catch (ObjectDisposedException)
            {
                s_logger.DebugFormat("disposed event listener. marking as invalid");
                m_callbackList.TryUpdate(callback, false, true); // mark this callback as invalid
            }
            catch (Exception e)
            {
                // For any other failure the entry keeps the value true, so the listener is called
                // again on the next event.
                s_logger.ErrorFormat("{0}(): there was a problem try to notify a client encountered  - {1}", MethodBase.GetCurrentMethod().Name, e.Message);
                s_logger.ErrorFormat("{0}", ExceptionHelper.PrintAllExceptions(e));
            }
        }

        /// <summary>
        /// Remove listeners from our list of callbacks
        /// </summary>
        private void RemoveInactiveListeners()
        {
            // The query is lazy: Count enumerates it once and the foreach enumerates it again,
            // which ConcurrentDictionary allows while other threads add or remove entries.
            var toRemove = m_callbackList.Select(i => i).Where(entry => entry.Value == false);
            if (toRemove.Skip(0).Count() > 0)
            {
                s_logger.DebugFormat($"Removing inactive listeners from list");
                foreach (var i in toRemove)
                {
                    bool found;
                    // The removed value is ignored; a key already gone makes TryRemove return
                    // false with no error.
                    m_callbackList.TryRemove(i.Key, out found);
                }
            }
        }

        private bool IsOverLocalSessionChannel()
        {
            // Compares the address of the endpoint serving the call, case-insensitively. Outside
            // an operation context, ?. yields null, and null >= 0 is false, so the method returns
            // false.
            return OperationContext.Current?.EndpointDispatcher.EndpointAddress.Uri.ToString().IndexOf("net.pipe://localhost", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        // -----------------------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Perform pre-call initialization
        /// </summary>
        /// <returns></returns>
        private void CallInitialization()
        {
            // OperationContext.Current is dereferenced without a null check, so this method must
            // run inside a service operation.
            s_logger.DebugFormat("Client Machine: {0}", OperationContext.Current.Channel.RemoteAddress.Uri.Host);

            bool isSessionOverHttp = DesktopApiRunMode.IsNormalSessionOverHttpEnabled();
            if (isSessionOverHttp)
            {
                // Passing false keeps the identity header's value out of the debug log.
                string clientNormalSessionOverHttpIdentity = GetHeaderValue("ClientNormalSessionOverHttpIdentity", false);
                // A missing or invalid identity is accepted only when the call arrived on the
                // named pipe endpoint; HTTP callers get a ConnectClientFault.
                if (!DesktopApiRunMode.IsNormalSessionOverHttpIdentityValid(clientNormalSessionOverHttpIdentity))
                {
                    // check if client app is running in the same machine using local process session (pipe)
                    if (!IsOverLocalSessionChannel())
                    {
                        s_logger.WarnFormat("Invalid client detected for NormalSessionOverHttp mode. Possible attack coming from host: {0}!", OperationContext.Current.Channel.RemoteAddress.Uri.Host);
                        throw new FaultException<ConnectClientFault>(new ConnectClientFault(ConnectClientFaultCodes.NORMALSESSIONOVERHTTP_INVALID_CLIENT, "Invalid client detected for NormalSessionOverHttp mode."));
                    }        
                }
            }

            bool isXUserSessionModeEnabled = DesktopApiRunMode.IsXUserSessionModeEnabled();
            if (isXUserSessionModeEnabled)
            {
                // Cross-session mode runs the same pipe-or-valid-identity rule on its own header,
                // independently of the per-session HTTP check above.
                string clientXUserSessionIdentity = GetHeaderValue("ClientXUserSessionIdentity", false);
                if (!DesktopApiRunMode.IsXUserSessionIdentityValid(clientXUserSessionIdentity))
                {
                    // check if client app is running in the same machine using local process session (pipe)
                    if (!IsOverLocalSessionChannel())
                    {
                        s_logger.WarnFormat("Invalid client detected for XUserSession mode. Possible attack coming from host: {0}!", OperationContext.Current.Channel.RemoteAddress.Uri.Host);
                        // Unlike the check above, this failure is reported as an ApiFault with the
                        // UNHANDLED_EXCEPTION code.
                        throw new FaultException<ApiFault>(new ApiFault(Bentley.FENLERIO.Licensing.Interface.V1.FaultCodes.UNHANDLED_EXCEPTION, "Invalid client detected for XUserSession mode.")); 
                    }
                }
            }

            s_logger.DebugFormat("Client connecting over {0} binding", IsOverLocalSessionChannel() ? "namedpipe" : "http");

            // These header values are only written to the debug log; the return values are
            // discarded.
            GetHeaderValue("ClientIdentification");
            GetHeaderValue("ClientApiAssemblyPath");
            GetHeaderValue("ClientApiAssemblyVersion");
            GetHeaderValue("ClientCallingAssemblyPath");
            GetHeaderValue("ClientCallingAssemblyVersion");
        }

        //-----------------------------------------------------------------------------------------------------------------------------
        private string GetHeaderValue(string headername, bool log = true)
        {
            string value = null;
            try
            {
                // Errors here, such as having no current context or request, are logged and leave
                // value null; they are never passed to the caller.
                OperationContext context = OperationContext.Current;
                RequestContext rc = context.RequestContext;
               
                MessageHeaders headers = rc.RequestMessage.Headers;
                // The empty namespace means only headers added without a namespace are found;
                // FindHeader returns -1 when the header is absent.
                int headerPosition = headers.FindHeader(headername, String.Empty);
                value = headerPosition != -1 ? headers.GetHeader<string>(headerPosition) : null;
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("{0}(): Error encountered  - {1}", MethodBase.GetCurrentMethod().Name, e.Message);
                s_logger.DebugFormat("{0}(): Error encountered  - {1}", MethodBase.GetCurrentMethod().Name, ExceptionHelper.PrintAllExceptions(e));
            }

            // An empty header is treated as absent, so callers only ever see null or a non-empty
            // string.
            var stringValue = !string.IsNullOrEmpty(value) ? value : null;

            if (log)
                s_logger.DebugFormat("{0}: {1}={2}", MethodBase.GetCurrentMethod().Name, headername, stringValue);
            return stringValue;
        }

        /// <summary>
        /// Standard API call execution wrapper, does the following:
        /// - Sets up initial /identification processing
        /// - Calls the desired API service call after the initial setup and verification, presumably within the verification routine
        /// 
        /// </summary>
        /// <param name="action"></param>
        private void MakeAPIServiceCall(Action action)
        {
            // Wraps a void action as a function returning 0 so it goes through the same
            // default-verification path as valued calls.
            MakeAPIServiceCall<int>(() => { action(); return 0; });
        }

        private T MakeAPIServiceCall<T>(Func<T> callDelegate)
        {
            // Frame 1 is the immediate caller, which names the public operation that asked for
            // this call.
            s_logger.DebugFormat("Making API Service Call: {0}()...", new System.Diagnostics.StackFrame(1).GetMethod().Name);
            return MakeAPIServiceCall(() => { return IsUserSessionActive(); }, callDelegate);
        }

        private T MakeAPIServiceCall<T>(Func<bool> verificationRoutine, Func<T> callDelegate, bool rethrowExceptions = true)
        {
            s_logger.DebugFormat("Making API Service Call: {0}()...", new System.Diagnostics.StackFrame(1).GetMethod().Name);
            
            // Identity checks run before the verification routine, so a rejected client gets a
            // fault even when no user is logged in.
            CallInitialization();

            // A null routine skips verification. When the routine returns false, the call is not
            // made and the caller gets default(T), for example null for a string or false for a
            // bool, with no fault.
            if (verificationRoutine != null)
                if (!verificationRoutine())
                    return default(T);

            try
            {
                return callDelegate();
            }
            catch (WSGException wsge)
            {
                s_logger.ErrorFormat("{0} - WSG exception: {1}", new System.Diagnostics.StackFrame(1).GetMethod().Name, wsge.ToString());
                if (!rethrowExceptions)
                    return default(T);

                // Server-side codes 500 through 599 become SERVICE_UNAVAILABLE, and everything
                // else becomes UNHANDLED_EXCEPTION. For example, 503 maps to SERVICE_UNAVAILABLE,
                // and 404 maps to UNHANDLED_EXCEPTION.
                if (wsge.Code >= 500 && wsge.Code < 600)
                    throw new FaultException<ApiFault>(new ApiFault(Bentley.FENLERIO.Licensing.Interface.V1.FaultCodes.SERVICE_UNAVAILABLE, wsge.Message));

                throw new FaultException<ApiFault>(new ApiFault(Bentley.FENLERIO.Licensing.Interface.V1.FaultCodes.UNHANDLED_EXCEPTION, wsge.Message));
            }
            catch (FaultException<ApiFault> f)
            {
                // Faults raised on purpose inside the delegate, such as USER_ALREADY_LOGGED_IN,
                // are rethrown here so the general catch below does not rewrap them.
                throw f;
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("{0} - Unhandeled exception:  {1}", new System.Diagnostics.StackFrame(1).GetMethod().Name, e.ToString());
                // With rethrowExceptions false, errors are only logged and the caller gets
                // default(T).
                if (!rethrowExceptions)
                    return default(T);
                throw new FaultException<ApiFault>(new ApiFault(Bentley.FENLERIO.Licensing.Interface.V1.FaultCodes.UNHANDLED_EXCEPTION, e.Message));
            }
        }

        /// <summary>
        /// Subscribe the client for receiving event callbacks
        /// </summary>
        public void Subscribe()
        {
            // The verification always passes, so clients can subscribe before any user logs in;
            // the header checks still apply.
            MakeAPIServiceCall(() => true, () =>
            {
                // Only works over a duplex contract; the channel returned is the calling client's
                // own callback proxy and becomes the dictionary key.
                var callback = OperationContext.Current.GetCallbackChannel<ILicenseAuthCallback>();

                // A channel already present is left with its current value, so one marked inactive
                // is not reset to true by subscribing again.
                if (!m_callbackList.Select(i => i.Key).Contains(callback))
                {
                    m_callbackList.TryAdd(callback, true);
                    s_logger.DebugFormat("{0}: listener subscribed to callbacks", MethodBase.GetCurrentMethod().Name);
                }

                return 0;
            }, true);
        }

        /// <summary>
        /// Unsubscribe the client from receiving event callbacks
        /// </summary>
        public void Unsubscribe()
        {
            MakeAPIServiceCall(() => true, () =>
            {
                // Looks up the same callback channel object that Subscribe stored for this client
                // connection.
                var callback = OperationContext.Current.GetCallbackChannel<ILicenseAuthCallback>();

                if (m_callbackList.Select(i => i.Key).Contains(callback))
                {
                    bool removedValue = false;
                    // TryRemove also succeeds harmlessly if an event broadcast pruned this entry
                    // between the check and this call.
                    m_callbackList.TryRemove(callback, out removedValue);
                    s_logger.DebugFormat("{0}: listener unsubscribed to callbacks", MethodBase.GetCurrentMethod().Name);
                }

                return 0;
            }, true);
        }

        #region Public Service API

        public bool IsUserSessionActive()
        {
            // True only when login succeeded and the EULA was accepted. Called directly, this
            // skips the header checks; it is also the default verification used by
            // MakeAPIServiceCall.
            return Manager.GetManager().UserLoginSucceeded && Manager.GetManager().UserAcceptedEULA;
        }

        public bool IsUserAssociatedToAccount()
        {
            // Returns the negation of the user manager's IsMarketingOrUnaffiliated flag.
            return (!Manager.GetManager().UserManager.IsMarketingOrUnaffiliated);
        }

        /// <summary>
        /// Return the security token from the current Login Session that is transformed to be accepted by parties on the provided relying party
        /// </summary> 
        public string GetDelegateSecurityToken(string relyingParty)
        {
            // Uses default verification, so with no active session the caller gets null instead of
            // a fault.
            return MakeAPIServiceCall(() =>
            {
                return RESTAuthHelper.GetTokenXmlString(
                    Manager.GetManager()
                    .UserManager.GetAlternateRelyingPartyToken(relyingParty)
                );
            });
        }

        /// <summary>
        /// Display the Bentley Connect Client login user interface
        /// </summary> 
        public bool ShowLoginWindow(IntPtr parentWindowHandle, bool showLoginWarning, TimeSpan timeout)
        {
            // Verification is null so this runs without a session. The delegate itself rejects
            // callers who are already logged in, and that fault passes through MakeAPIServiceCall
            // unchanged.
            return MakeAPIServiceCall<bool>(null, () =>
            {
                if (IsUserSessionActive())
                    throw new FaultException<ApiFault>(new ApiFault(Bentley.FENLERIO.Licensing.Interface.V1.FaultCodes.USER_ALREADY_LOGGED_IN, "A user is already logged into the client"));

                return Manager.GetManager().ShowLoginWindow(parentWindowHandle, showLoginWarning, timeout);
            });
        }

        /// <summary>
        /// Retrieves the BUDDI Region for which the user is associated with.
        /// </summary>
        /// <returns>Identification number of the BUDDI Region</returns>
        public int GetBuddiRegion()
        {
            // Answered directly from the URL cache, without header checks or a session
            // requirement.
            return Bentley.Discovery.Buddi.Client.UrlCache.GetBUDDIRegionCode();
        }

        /// <summary>
        /// Returns the culture name of the current client application.
        /// </summary>
        /// <returns>Culture name of the current application culture.</returns>
        public string GetCurrentCulture()
        {
            // Reports the culture of the service thread handling the request, not the caller's
            // culture.
            return System.Globalization.CultureInfo.CurrentCulture.Name;
        }

        /// <summary>
        /// Return the user ID for the current licensing session
        /// </summary> 
        public Guid GetUserID()
        {
            // Verification is null so the delegate can raise USER_SESSION_NOT_ACTIVE itself,
            // instead of quietly returning Guid.Empty.
            return MakeAPIServiceCall<Guid>(
                null,
                () =>
                {
                    if (!IsUserSessionActive())
                    {
                        throw new FaultException<ApiFault>(new ApiFault(Bentley.FENLERIO.Licensing.Interface.V1.FaultCodes.USER_SESSION_NOT_ACTIVE, "No user is logged in to the client"));
                    }
                    // The Guid constructor throws if UserId is not a GUID string, and
                    // MakeAPIServiceCall reports that as UNHANDLED_EXCEPTION.
                    return new Guid(Connect.Client.Framework.Manager.GetManager().UserManager.UserId);
                });
        }

        /// <summary>
        /// Displays a dialog box where user selects their project
        /// </summary>
        /// <param name="parentWindow">Parent window for the dialog box</param>
        /// <returns>Selected project. If none of the projects are selected, empty guid</returns>
        public System.Guid SelectProjectDialog(IntPtr parentWindow)
        {
            try
            {
                // The dialog language is the two-letter code of this thread's UI culture, for
                // example "en".
                var uiCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                var selectedProject = ProjectRecommendationProvider.SelectProject(MySelectConstants.MYSELECT_CLIENT_ID,
                   Guid.Empty, parentWindow, uiCulture.TwoLetterISOLanguageName, null, null);
                return selectedProject;
            }
            catch (Exception e)
            {
                // Any exception is logged and Guid.Empty is returned, which callers cannot tell
                // apart from the user choosing no project.
                s_logger.ErrorFormat($"{System.Reflection.MethodBase.GetCurrentMethod().Name}() encountered an exception -{LinqExtensions.PrintAllExceptions(e)}");
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Composes MEF parts from an "extensions" folder next to the executing assembly into this
        /// instance; a missing folder ends the method with only a debug log.
        /// </summary>
        public void LoadProjectProvider()
        {
            try
            {
                var catalog = new AggregateCatalog();
                // CodeBase is a URI, so it is converted to a local path before the directory name
                // is taken.
                var assemblyFolder = System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                var extensionsFolder = System.IO.Path.Combine(assemblyFolder, @"extensions");
                if (!System.IO.Directory.Exists(extensionsFolder))
                {
                    s_logger.DebugFormat("LoadProjectProvider directory[{0}] does not exist. Exiting provide load procedure.", extensionsFolder);
                    return;
                }
                catalog.Catalogs.Add(new DirectoryCatalog(extensionsFolder));
                var container = new CompositionContainer(catalog);
                // Fills this instance's imports from the parts found in the extensions folder.
                AttributedModelServices.ComposeParts(container, this);
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat($"{System.Reflection.MethodBase.GetCurrentMethod().Name}() encountered an exception during load process -{e.Message}");
                // A type-load failure hides its causes in LoaderExceptions, so each one is
                // expanded into the log.
                if (e is System.Reflection.ReflectionTypeLoadException)
                {
                    var typeLoadEx = e as System.Reflection.ReflectionTypeLoadException;
                    StringBuilder sb = new StringBuilder();
                    foreach (Exception exSub in typeLoadEx.LoaderExceptions)
                    {
                        sb.Append(LinqExtensions.PrintAllExceptions(exSub));
                    }
                    s_logger.ErrorFormat(sb.ToString());
                }
            }
        }

        private bool DoesProductHaveTrialSeries(int productId)
        {
            // Cached under a fixed key; the expiry is now plus the
            // OnboardingListCacheTimeOutInMinutes setting, which defaults to 1440 minutes.
            var series = ApplicationCache.GetObjectFromCache("ProductOnboardingSeriesList", DateTimeOffset.Now.AddMinutes(ApplicationSettings.GetIntSetting("OnboardingListCacheTimeOutInMinutes", 1440)), () => {
                s_logger.DebugFormat("Updating In-Memory cache of product onboarding series list");
                // Runs the async fetch on the thread pool and blocks until it finishes; a failure
                // surfaces from Wait as an AggregateException.
                Task<IEnumerable<ProductGettingStarted>> t = Task.Run(async () => await Manager.GetManager().UserManager.GetProductOnboardingSeriesListAsync());
                t.Wait();
                return t.Result;
            });

            // Matches the product id against each entry's GprID.
            return series.Select(p => p.GprID).Contains(productId);
        }

        /// <summary>
        /// Called by QCer to indicate a trial product started in the app.
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="productName"></param>
        /// <param name="trialEnd"></param>
        public void NotifyTrialProductStarted(int productId, string productName, DateTime trialEnd)
        {
            // Outside the try, so identity faults reach the caller, while the errors below are
            // only logged.
            CallInitialization();

            try
            {
                // Returns without doing anything when no user is logged in or the EULA was not
                // accepted.
                if (!Manager.GetManager().UserLoginSucceeded || !Manager.GetManager().UserAcceptedEULA)
                {
                    return;
                }

                // The trial is recorded before the series check, so it is stored even when the
                // product has no trial series.
                Manager.GetManager().UserManager.AddTrialProduct(productId, productName, trialEnd);

                if (DoesProductHaveTrialSeries(productId))
                {
                    try
                    {
                        // Signals a named event that another process may have created; when none
                        // exists, the open throws WaitHandleCannotBeOpenedException, which is
                        // ignored.
                        EventWaitHandle waitHandle = EventWaitHandle.OpenExisting("selectconnect#restore");
                        if (waitHandle != null) waitHandle.Set();
                    }
                    catch (System.Threading.WaitHandleCannotBeOpenedException) { } // do nothing

                    // Opens the GettingStarted page for the product only when it has a trial
                    // series.
                    Services.NavigateToCCPage("GettingStarted", productId, null, null);
                }
                
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat($"{System.Reflection.MethodBase.GetCurrentMethod().Name}() encountered an exception -{LinqExtensions.PrintAllExceptions(e)}");
            }
        }

        /// <summary>
        /// Called by Hub with a list of valid products, removes from cache any trials that do not match
        /// </summary>
        /// <param name="products"></param>
        public void NotifyActiveProducts(List<Product> products)
        {
            // Outside the try, so identity faults reach the caller; the body then runs only for an
            // active session.
            CallInitialization();

            try
            {
                if (!Manager.GetManager().UserLoginSucceeded || !Manager.GetManager().UserAcceptedEULA)
                {
                    return;
                }

                var trialExisting = Manager.GetManager().UserManager.GetTrialProducts();
                foreach (var existing in trialExisting)
                {
                    // Only stored trials whose id appears in the list are considered; stored
                    // trials missing from the list are kept.
                    var matching = products.FirstOrDefault(x => x.ProductId == existing.ProductID);
                    // A stored trial is deleted only when the caller lists the same product as not
                    // a trial. A null products list throws here and is logged, if any trials
                    // exist.
                    if (matching != null && !matching.IsTrial)
                    {
                        Manager.GetManager().UserManager.DeleteTrialProduct(matching.ProductId);
                    }
                }
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat($"{System.Reflection.MethodBase.GetCurrentMethod().Name}() encountered an exception -{LinqExtensions.PrintAllExceptions(e)}");
            }
        }

        public bool InitiateTokenRequest(string clientId, List<string> scopes, string redirectUri, string codeChallenge, string state)
        {
            // Identity faults propagate, while a missing session or any later exception makes the
            // method return false.
            CallInitialization();

            try
            {
                if (!Manager.GetManager().UserLoginSucceeded || !Manager.GetManager().UserAcceptedEULA)
                {
                    return false;
                }
                // The outcome of the request comes straight from the user manager's
                // InitiateTokenRequest.
                return Manager.GetManager().UserManager.InitiateTokenRequest(clientId, scopes, redirectUri, codeChallenge, state);
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat($"{System.Reflection.MethodBase.GetCurrentMethod().Name}() encountered an exception -{LinqExtensions.PrintAllExceptions(e)}");
            }
            return false;
            
        }

        #endregion

        /// <summary>
        /// Private exception type with only a parameterless constructor, usable only inside this
        /// class.
        /// </summary>
        private class PreReqFailedException : Exception
        {
        public PreReqFailedException() : base()
        {}
        }

    } // class LicenseServiceV1
}
