using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Bentley.Select.Shareable;
using Bentley.Select.Shareable.Logging.V1;
using Bentley.SelectServer.Client;

namespace Bentley.Connect.Licensing
{
    /// <summary>
    /// Class to keep the license entry for this process
    /// </summary>
    public class BentleyLicense : IDisposable
    {
        #region constants
        private const int SEND_LOGS_THRESHOLD_IN_MINUTES = 10;
        #endregion

        #region private variables
        /// <summary>
        /// Auto-reset: each Set releases a single WaitOne, then the event closes again.
        /// </summary>
        private System.Threading.AutoResetEvent m_waitHandle = new System.Threading.AutoResetEvent(false);
        private bool m_isHeartBeating = false;
        private DateTime LastHeartbeatTime = DateTime.MinValue;
        private DateTime m_lastSentLogsDateTime = DateTime.MinValue;
        private bool m_isDesktopLicense = false;
        private bool m_newLicense = true; // used for logging purposes only
        private string m_freeProductSelectServer = "selectserver-view.example";
        private string m_freeProductActivationKey = "<ACTIVATION_KEY>";
        #endregion

        #region Events

        /// <summary>
        /// Heartbeat messages are raised on the worker thread, so handlers may run off the caller's
        /// thread.
        /// </summary>
        public event EventHandler<MessageEventArgs> LogLicMessage = null;
        #endregion

        #region Threading code
        private Thread m_workerThread;
        /// <summary>
        /// Volatile so the worker loop sees a stop flag set from another thread.
        /// </summary>
        private volatile bool m_shouldStop = false;
        private Timer m_timer;

        private void InitThread()
        {
            // The worker thread is not a background thread, so it keeps the process alive until
            // StopLicense or Dispose lets the loop end.
            m_workerThread = new Thread(DoWork);
            m_workerThread.Start();

            // Wait until the thread has started.
            do
            {
            } while (!m_workerThread.IsAlive);
        }
        #endregion

        #region Private composite properites

        private TimeSpan HeartBeatInterval { get; set; }
        protected int Id { get; set; }
        protected string Features { get; set; }
        protected string DisplayName { get; set; }
        protected string Version { get; set; }
        public Guid UsageID { get; private set; }
        public bool IsDesktopLicenseStarted { get; private set; }
        protected ClientAttributeCollection ClientAttributes { get; set; }
        public bool IsFreeProduct { get; set; }

        public string FreeProductSelectServer
        {
            get
            {
                return m_freeProductSelectServer;
            }
            set
            {
                m_freeProductSelectServer = value;
            }
        }

        public string FreeProductActivationKey
        {
            get
            {
                return m_freeProductActivationKey;
            }
            set
            {
                m_freeProductActivationKey = value;
            }    
        }

        #endregion

        public BentleyLicense(int productId, string featureString, string version
                              , string displayName, bool desktop)
            : this(productId, featureString, version, displayName, desktop, null)
        {
        }

        public BentleyLicense(int productId, string featureString, string version
                              , string displayName, bool desktop, ClientAttributeCollection clientAttributes)
        {
            this.Id = productId;
            this.Features = featureString;
            this.DisplayName = displayName;
            this.Version = version;
            this.ClientAttributes = clientAttributes;

            this.m_isDesktopLicense = desktop;
        }

        public void StartLicense()
        {
            if (this.m_isDesktopLicense)
            {
                // A desktop license is started once, directly on the caller's thread. No worker
                // thread is created on this path, so the zero interval is never used for
                // heartbeats.
                this.HeartBeatInterval = new TimeSpan(0, 0, 0);
                this.StartDesktopLicense();
            }
            else
            {
                // The configured duration is the minutes argument of TimeSpan(hours, minutes,
                // seconds), so 15 gives a heartbeat every 15 minutes.
                this.HeartBeatInterval = new TimeSpan(0, SelectServer.Client.LicenseClient.GetConfiguredDuration(this.Id), 0);
                this.Run();
            }
        }

        /// <summary>
        /// Licensing API that is used to record the imsUserId on Connect Client login 
        /// </summary>
        /// <param name="imsUserId"></param>
        public static void RecordSELECTUserLogin(Guid imsUserId)
        {
            ILogger logger = LoggerManager.GetLogger();

            // sanity check to see if imsuserid is blank
            logger.Debug("{0}({1}) called... ", System.Reflection.MethodBase.GetCurrentMethod().Name, imsUserId);
            // An empty id is logged and never passed to the license client.
            if (Guid.Empty == imsUserId)
            {
                logger.Debug("{0} passed empty guid. it will not be recorded in the license client. ", System.Reflection.MethodBase.GetCurrentMethod().Name, imsUserId);
                return;
            }

            var result = 0;
            // A nonzero result is an error code. It is logged only and nothing is thrown.
            if (0 != (result = SelectServer.Client.LicenseClient.AddUserLogin(imsUserId)))
            {
                logger.Error("{0}({1}) encountered an error - {2}", System.Reflection.MethodBase.GetCurrentMethod().Name, imsUserId, result);
            }
        }

        /// <summary>
        /// Only sets the stop flag. It neither waits for the worker nor stops a desktop session.
        /// </summary>
        public void StopLicense()
        {
            RequestStop();
        }

        private void Run()
        {
            InitThread();
        }

        #region Logging Methods

        /// <summary>
        /// Creates a MessageEventArgs object with only a message and notifies all external listeners of the message
        /// </summary>
        /// <param name="message"></param>
        private void LogLicenseMessage(string message)
        {
            LogLicenseMessage(LogLevel.DEBUG, message);
        }

        /// <summary>
        /// Creates a MessageEventArgs object with a log level AND a message and notifies all external listeners of the message
        /// </summary>
        /// <param name="level"></param>
        /// <param name="message"></param>
        private void LogLicenseMessage(LogLevel level, string message)
        {
            LogLicenseMessage(level, message, null);
        }

        /// <summary>
        /// Does string formatting for external listeners, using args and Format, then calls LogLicenseMessage(LogLevel, string)
        /// </summary>
        /// <param name="level"></param>
        /// <param name="format"></param>
        /// <param name="args"></param>
        private void LogLicenseMessage(LogLevel level, string format, params object[] args)
        {
            // With no subscribers nothing is formatted. A null args array passes the text through
            // unformatted, so braces in plain messages are never read as format placeholders. The
            // sender is always null.
            if (LogLicMessage == null) return;

            if (args == null)
                LogLicMessage(null, new MessageEventArgs(level, format));
            else
                LogLicMessage(null, new MessageEventArgs(level, String.Format(format, args)));
        }
        #endregion

        private void HeartBeatLicense()
        {
            this.m_isHeartBeating = true;

            try
            {
                var status = this.AddLicenseEntry();
                
                this.LastHeartbeatTime = DateTime.Now;
            }
            catch (Exception ex)
            {
                LogLicenseMessage(LogLevel.ERROR, string.Format("HeartBeatLicense failed! Here's why: \n\n" + ex.Message));
                return;
            }

            this.m_isHeartBeating = false;
        }

        public Bentley.SelectServer.Client.LicenseStatus AddLicenseEntry()
        {
            LicenseStatus licenseStatus = MakeLicenseAPICall((clientAttributes, usageId) =>
            {
                LicenseStatus status = LicenseStatus.LS_SERVER_GENERIC_FAILURE;

                // A session that already has an id gets its end time extended instead of being
                // started again. A zero result means the update worked, and clearing m_newLicense
                // then suppresses the start log lines.
                if (UsageID != Guid.Empty)
                {
                    if (0 == Bentley.SelectServer.Client.LicenseClient.UpdateUsageEndTime(Id, UsageID))
                    {
                        m_newLicense = false;
                        return status;
                    }
                }
                m_newLicense = true;
                status = Bentley.SelectServer.Client.LicenseClient.StartServerLicense(Id, Version
                                                                       , null, null, Features
                                                                       , clientAttributes, null
                                                                       , ref usageId);
                // usageId here is the lambda's own parameter, filled by the ref call.
                // MakeLicenseAPICall always passes Guid.Empty, so the new id survives only through
                // this assignment to UsageID.
                UsageID = usageId;
                return status;
            });

            if (m_newLicense)
            {
                LogLicenseMessage(string.Format("StartServerLicense[{0} ({1})] = {2}", DisplayName, Id, Enum.GetName(typeof(LicenseStatus), licenseStatus)));
                LogLicenseMessage(string.Format("License UsageId = {0}", UsageID));
            }

            return licenseStatus;
        }

        private Bentley.SelectServer.Client.LicenseStatus StartDesktopLicense()
        {
            LicenseStatus licenseStatus = MakeLicenseAPICall((clientAttributes, usageId) =>
            {
                LicenseStatus status = LicenseStatus.LS_SERVER_GENERIC_FAILURE;

                if (UsageID != Guid.Empty)
                {
                    if (0 == Bentley.SelectServer.Client.LicenseClient.UpdateUsageEndTime(Id, UsageID))
                    {
                        m_newLicense = false;
                        return status;
                    }
                }

                m_newLicense = true;

                status = Bentley.SelectServer.Client.LicenseClient.StartDesktopLicense(
                                                                    Id, Version, Features,
                                                                    clientAttributes, LicenseClient.LICCLIENT_NULL_PROJECT_ID, ref usageId);

                this.UsageID = usageId; // keep track of the guid

                return status;
            });

            if (m_newLicense)
            {
                LogLicenseMessage(string.Format("StartDesktopLicense[{0} ({1})] = {2}", DisplayName, Id, Enum.GetName(typeof(LicenseStatus), licenseStatus)));
                LogLicenseMessage(string.Format("License UsageId = {0}", this.UsageID));
            }

            IsDesktopLicenseStarted = true;

            return licenseStatus;
        }

        /// <summary>
        /// Restarts a license based on the client attributes currently set up in this instance. Optionally, this call also accepts a new client attributes collection and will
        /// update the restarted license with the updated client attributes
        /// </summary>
        /// <param name="attributesCollection"></param>
        public void RestartDesktopLicense(ClientAttributeCollection attributesCollection = null)
        {
            LicenseStatus restartLicenseStatus = _RestartDesktopLicense(attributesCollection);

            // Only LS_FAIL throws. Any other status, including other failures, returns without
            // notice.
            if (restartLicenseStatus == LicenseStatus.LS_FAIL)
            {
                string errmsg = string.Format("License restart failed, status = {0}", restartLicenseStatus);
                throw new Exception(errmsg);
            }
        }

        /// <summary>
        /// Restarts a license based on the client attributes currently set up in this instance. Optionally, this call also accepts a new client attributes collection and will
        /// update the restarted license with the updated client attributes
        /// </summary>
        /// <param name="attributesCollection"></param>
        private LicenseStatus _RestartDesktopLicense(ClientAttributeCollection attributesCollection)
        {
            // A null or empty collection keeps the current attributes; it never clears them.
            if (attributesCollection != null && attributesCollection.Count > 0)
                ClientAttributes = attributesCollection;

            LicenseStatus licenseStatus = LicenseStatus.LS_SERVER_VIRTUAL_MACHINE_DETECTED;

            // Restarting before any desktop start falls back to a fresh StartDesktopLicense.
            if (!IsDesktopLicenseStarted)
            {
                LogLicenseMessage("A desktop license was not detected. Cannot restart. Calling StartDesktopLicense");
                licenseStatus = StartDesktopLicense();
                IsDesktopLicenseStarted = true;
                return licenseStatus;
            }

            licenseStatus = MakeLicenseAPICall((clientAttributes, usageId) =>
            {
                // Seeds the ref argument with the current session id, because the value passed in
                // by MakeLicenseAPICall is always Guid.Empty.
                usageId = UsageID;
                var result = Bentley.SelectServer.Client.LicenseClient.RestartDesktopLicense(Id, Version, Features,
                                                                       clientAttributes, LicenseClient.LICCLIENT_NULL_PROJECT_ID, ref usageId);
                UsageID = usageId;
                return result;
            });

            LogLicenseMessage(string.Format("RestartDesktopLicense[{0} ({1})] = {2}", DisplayName, Id, Enum.GetName(typeof(LicenseStatus), licenseStatus)));
            LogLicenseMessage(string.Format("License UsageId = {0}", UsageID));
            return licenseStatus;
        }

        public void StopDesktopLicense()
        {
            // Without a started desktop session this returns after logging; the client is not
            // called.
            if (!IsDesktopLicenseStarted)
            {
                LogLicenseMessage(string.Format("StopDesktopLicense called, but there was no desktop license running. no-op."));
                return;
            }

            var result = SelectServer.Client.LicenseClient.StopDesktopLicense(this.UsageID);
            LogLicenseMessage(string.Format("StopDesktopLicense[{0} ({1})]({2}) = {3}",
                DisplayName, Id, UsageID, result));
        }

        private delegate LicenseStatus desktopCallDelegate(IntPtr clientAttributes, Guid usageId);
        private LicenseStatus MakeLicenseAPICall(desktopCallDelegate desktopLicenseCall)
        {
            // Missing server configuration is only logged; the license call below still goes
            // ahead.
            if (!SelectServer.Client.LicenseClient.IsConfigured(Id, Version, Features))
            {
                LogLicenseMessage(string.Format("SELECTServer name or site activation key missing for productId {0}\n", Id));
            }

            // Mandate setting SELECTServer location for the free product programs
            if (IsFreeProduct)
            {
                LogLicenseMessage(string.Format("Free product flag set for Product [{0}].", Id));
                LicenseClient.SetOverrideServerInformation(Id, FreeProductSelectServer, FreeProductActivationKey, false);
            }

            IntPtr clientAttributesPtr = IntPtr.Zero;
            // The native attribute struct is allocated only when there is at least one attribute.
            // Otherwise IntPtr.Zero goes to the delegate and to FreeClientAttributesStruct.
            if (ClientAttributes != null && ClientAttributes.Count > 0)
            {
                LicenseClient.InitClientAttributesStruct(ref clientAttributesPtr);

                foreach (ClientAttribute attr in ClientAttributes)
                {
                    LicenseClient.AddClientAttribute(clientAttributesPtr, attr.Key, attr.Value, attr.Metadata == null ? null : attr.Metadata);
                }
            }

            LicenseStatus result = LicenseStatus.LS_SERVER_VIRTUAL_MACHINE_DETECTED;

            Guid usageId = Guid.Empty;
            result = desktopLicenseCall(clientAttributesPtr, usageId);
            
            // The attribute struct is built for each call and freed right after the delegate
            // returns, so a pointer must never be kept across calls.
            LicenseClient.FreeClientAttributesStruct(ref clientAttributesPtr);

            return result;
        }

        /// <summary>
        /// Called to send license logs and results to the server side logs.
        /// </summary>
        public bool SendLogs()
        {
            // m_lastSentLogsDateTime starts at MinValue, so the first call always sends. If logs
            // were last sent at 10:00, a call at 10:07 (7 < 10) is skipped and returns false, and
            // a call at 10:10 sends.
            if ((DateTime.Now - m_lastSentLogsDateTime).TotalMinutes < SEND_LOGS_THRESHOLD_IN_MINUTES)
            {
                LogLicenseMessage(string.Format("Skipping SendLogs. Last called @ {0}, which is less than {1} minutes ago", m_lastSentLogsDateTime, SEND_LOGS_THRESHOLD_IN_MINUTES));
                return false;
            }

            LogLicenseMessage("Calling SendLogs...");

            bool result = false;
            Bentley.SelectServer.Client.LicenseClient.SendLogs(result);
            this.m_lastSentLogsDateTime = DateTime.Now;
            // True means the send was requested, not that the server accepted the logs.
            return true;
        }

        /// <summary>
        /// Called to signal feature starts
        /// </summary>
        /// <param name="featureId"></param>
        public int StartFeature(string featureId)
        {
            int featureInstanceId = 0;

            try
            {
                Guid feature = Guid.Empty;
                // A string that is not a GUID is ignored, and 0 is returned.
                if (Guid.TryParse(featureId, out feature))
                    featureInstanceId = StartFeature(feature);
            }
            catch (Exception x)
            {
                LogLicenseMessage(LogLevel.ERROR, string.Format("Error on StartFeature - {0}", x.Message));
            }

            return featureInstanceId;
        }

        /// <summary>
        /// Called to signal feature starts
        /// </summary>
        /// <param name="featureId"></param>
        public int StartFeature(Guid featureId)
        {
            // Stays 0 when the client call throws.
            int featureInstanceId = 0;

            try
            {
                // Feature times are sent in UTC.
                LicenseClient.StartFeature(UsageID, featureId, ref featureInstanceId, null, DateTime.UtcNow);
            }
            catch (Exception x)
            {
                LogLicenseMessage(LogLevel.ERROR, string.Format("Error on StartFeature - {0}", x.Message));
            }

            return featureInstanceId;
        }

        /// <summary>
        /// Called to signal feature end
        /// </summary>
        /// <param name="featureInstanceId"></param>
        public void StopFeature(int featureInstanceId)
        {
            try
            {
                LicenseClient.EndFeature(featureInstanceId);
            }
            catch (Exception x)
            {
                LogLicenseMessage(LogLevel.ERROR, string.Format("Error on StartFeature - {0}", x.Message));
            }
        }

        /// <summary>
        /// Called to mark a feature only
        /// </summary>
        /// <param name="featureId"></param>
        public void MarkFeature(string featureId)
        {
            try
            {
                Guid feature = Guid.Empty;
                if (Guid.TryParse(featureId, out feature))
                    MarkFeature(feature);
            }
            catch (Exception x)
            {
                LogLicenseMessage(LogLevel.ERROR, string.Format("Error on StartFeature - {0}", x.Message));
            }
        }

        /// <summary>
        /// Called to mark a feature only
        /// </summary>
        /// <param name="featureId"></param>
        public void MarkFeature(Guid featureId)
        {
            MarkFeature(featureId, null);
        }

        public void MarkFeature(Guid featureId, System.Collections.Specialized.StringDictionary userData)
        {
            try
            {
                // Feature marks are sent with a UTC timestamp and the current session UsageID.
                LicenseClient.MarkFeature(UsageID, featureId, userData, DateTime.UtcNow);
                LogLicenseMessage(string.Format("MarkFeature: {0}", featureId.ToString()));
            }
            catch (Exception x)
            {
                LogLicenseMessage(LogLevel.ERROR, string.Format("Error on StartFeature - {0}", x.Message));
            }
        }

        #region Thread methods

        /// <summary>
        /// The "main" method of this worker thread.  This is where the "work" 
        /// of the thread should be placed.
        ///
        /// When the "work" is done, the run method and consequently, the thread, 
        /// returns--should not use Thread.Abort nor Thread.Suspend.
        /// </summary>
        private void DoWork()
        {
            // Set a timer to get called every x milliseconds
            TimerCallback timerCallback = (stateObj) =>
            {
                this.m_waitHandle.Set();
            };
            // Due time 0 and period -1 make a one-shot timer that fires at once, so the first loop
            // pass runs without delay. After that it fires only when the loop re-arms it with
            // Change.
            m_timer = new Timer(timerCallback, null, 0, -1);

            try
            {
                while (!m_shouldStop)
                {
                    if (this.IsTimeToHeartbeat())
                        HeartBeatLicense();
                    
                    // wait 1/4 second for a stop signal .. if we dont get it, do the while iterate through the heartbeat again.
                    m_timer.Change(250, -1);
                    m_waitHandle.WaitOne();
                }
            }
            catch (ThreadAbortException)
            {
                // The runtime raises a ThreadAbortException again when this handler ends.
                LogLicenseMessage("BentleyLicense thread stopped.");
            }
            catch (ThreadInterruptedException)
            {
                LogLicenseMessage("BentleyLicense thread interrupted");
            }
        }

        private bool IsTimeToHeartbeat()
        {
            TimeSpan diff = DateTime.Now.Subtract(this.LastHeartbeatTime);

            // LastHeartbeatTime starts at DateTime.MinValue, so the first check always passes.
            // With a configured duration of 15, the interval is 00:15:00 and the next heartbeat
            // runs once at least 15 minutes have passed since the last one that did not throw.
            return !this.m_isHeartBeating && diff >= this.HeartBeatInterval;
        }

        private void RequestStop()
        {
            m_shouldStop = true;
        }

        private void HardStop()
        {
            if (this.m_workerThread != null)
            {
                this.m_workerThread.Interrupt();
            }
        }
        #endregion

        #region IDisposable Members
        // Track whether Dispose has been called.
        private bool disposed = false;

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            // Signals the worker to stop but does not wait for it to finish.
            RequestStop();
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                if (disposing)
                {
                }
            }

            // Note disposing has been done.
            disposed = true;
        }
        #endregion IDispose Members
    }

    /// <summary>
    /// A value type, so items read from the collection are copies. Changing a property on one
    /// leaves the stored entry unchanged; replace the item instead.
    /// </summary>
    public struct ClientAttribute
    {
        private string key;
        private string val;
        private string metadata;


        public string Key { get { return key; } set { key = value; } }
        public string Value { get { return val; } set { val = value; } }
        public string Metadata { get { return metadata; } set { metadata = value; } }
    }

    /// <summary>
    /// Custom collection for Client Attributes. Some client attributes are setup internally within the Licensing framework
    /// and are simply exposed via this collection class. 
    /// </summary>
    public class ClientAttributeCollection : System.Collections.ObjectModel.ObservableCollection<ClientAttribute>, IDisposable
    {
        // Track whether Dispose has been called.
        private bool disposed = false;
        public ClientAttributeCollection()
            : base()
        {
        }

        public ClientAttributeCollection Clone()
        {
            ClientAttributeCollection coll = (ClientAttributeCollection)MemberwiseClone();
            return coll;
        }

        private bool ItemExists(string key)
        {
            foreach (ClientAttribute item in this.Items)
            {
                // Case-sensitive, culture-aware comparison; two null keys compare equal.
                if (String.Compare(item.Key, key) == 0)
                    return true;
            }
            return false;
        }

        #region IDisposable implementation
        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                if (disposing)
                {
                }
            }

            // Note disposing has been done.
            disposed = true;
        }
        #endregion IDisposable Members
    }

    public class MessageEventArgs : EventArgs
    {
        private string message;
        private LogLevel level;

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public LogLevel Level
        {
            get { return level; }
            set { level = value; }
        }

        public MessageEventArgs(string message)
            : this(LogLevel.DEBUG, message)
        {
        }

        public MessageEventArgs(LogLevel level, string message)
        {
            this.Level = level;
            this.Message = message;
        }
    }
}
