using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using System.Threading;
using System.Globalization;
using Bentley.ECSystem.Configuration;
using Bentley.Collections;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;

namespace Bentley.ECSystem.Session
{
    /// <summary>
    /// Static manager for session related functionality
    /// </summary>
    public static class SessionManager
    {
        #region Class Init

        private static IDictionary<string, ECSession> m_allSessions;

        /// <summary>
        /// Extension plugins are loaded first so that handlers for session events are registered
        /// before any session is created.
        /// </summary>
        static SessionManager()
        {
            // Implicitly load all auto-registered extension plugins as a
            //  natural evolution from traditional static constructor
            //  initialization.
            ExtensionDirectory.TryImplicitInitialize();

            // Zero means sessions never expire; a setting that fails to parse leaves it at zero.
            m_timeoutMinutes = 0;
            try
            {
                string existingAppSetting = ConfigurationRoot.GetAppSetting("ECSessionTimeoutMinutes");
                if (existingAppSetting != null)
                {
                    Logger.Instance.info("SessionManager.TimeoutMinutes being set to " + existingAppSetting + " by ECSessionTimeoutMinutes appSettings.");
                    m_timeoutMinutes = int.Parse(existingAppSetting, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogErrorAndAssert(Logger.Instance, ex);
            }

            m_allSessions = new Dictionary<string, ECSession>();

            // System.Timers.Timer fires on thread-pool threads, so the session collection is
            // always accessed under a lock.
            m_timer = new System.Timers.Timer(1000.0 * 60.0); // run every minute
            m_timer.Elapsed += new ElapsedEventHandler(OnCollectSessions);
            m_timer.Start();

            try
            {
                RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();

                // Remote service events are subscribed only when connections go through the remote
                // proxy.
                if (service is RepositoryConnectionRemoteServiceProxy)
                {
                    m_eventsServiceClient = new EventsServiceClient();
                    m_eventsServiceClient.Subscribe();
                }
            }
            catch (Exception)
            {
                // silently fail if could not subscribe
            }
        }

        #endregion

        #region Private Methods


        private static object s_sessionCleanUpLock = new object();

        /// <summary>
        /// A tick that finds cleanup still running is skipped rather than queued.
        /// </summary>
        private static void OnCollectSessions(Object source, ElapsedEventArgs e)
        {
            if (m_timeoutMinutes == 0)
            {
                return;
            }

            // Do not allow 2 threads to clean up sessions.
            if (Monitor.TryEnter(s_sessionCleanUpLock))
            {
                try
                {
                    CloseExpiredSessions();
                }
                finally
                {
                    Monitor.Exit(s_sessionCleanUpLock);
                }
            }
        }

        private static void CloseExpiredSessions()
        {
            ArrayList expiredSessions = new ArrayList();
            DateTime now = DateTime.Now;
            // Example: a timeout of 30 makes a session expire once it has been idle for 30 minutes
            // or more, checked at most once a minute.
            TimeSpan minutes = new TimeSpan(0, 0, m_timeoutMinutes, 0, 0);

            // do not call CloseSession for each session because CloseSession will modify the collection of sessions (AllSessions)
            lock (m_allSessions)
            {
                foreach (ECSession session in m_allSessions.Values)
                {
                    if (now - session.LastAccessed >= minutes)
                    {
                        expiredSessions.Add(session);
                    }
                }
            }

            foreach (ECSession session in expiredSessions)
            {
                SessionExpiredPreEvent evnt = new SessionExpiredPreEvent(session);
                int code = evnt.Trigger(false, EventHookManager.TriggerEventFlags.AggragateNonZero);
                // Any hook returning a positive code keeps the session alive by refreshing its
                // access time.
                if (code > 0)
                {
                    session.Touch();
                }
                else
                {
                    session.SetExpired(true);
                    CloseSession(session);
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Closes (destroys) a session. Any pending operations are cancelled, for example, the connections association
        /// with the session is removed and the connection is closed.
        /// </summary>
        /// <param name="session"></param>
        public static void CloseSession(ECSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // Removal happens before the closing event, so hooks see the session as already
            // unregistered.
            Logger.Instance.debug("Closing session {0}", session.ID);

            lock (m_allSessions)
            {
                m_allSessions.Remove(session.ID);
            }

            SessionClosingEvent evnt = new SessionClosingEvent(session);
            evnt.Trigger(false);

            session.m_session = null;
            Logger.Instance.debug("Session {0} is closed", session.ID);
        }

        #endregion

        #region Static Properties

        private static System.Timers.Timer m_timer;
        private static int m_timeoutMinutes;

        /// <summary>
        /// Returns the timeout in minutes.
        /// </summary>
        public static int TimeoutMinutes
        {
            get { return m_timeoutMinutes; }
            internal set
            {
                m_timeoutMinutes = value;
            }
        }

        #endregion

        #region Session Creation

        /// <summary>
        /// Creates a new session.
        /// </summary>
        /// <returns>A newly created ECSession.</returns>
        public static ECSession CreateSession()
        {
            return CreateSession(false);
        }

        /// <summary>
        /// Closes all sessions. This could be useful in cases when we want to close an ECPlugin
        /// for upgrade proposes.
        /// </summary>
        public static void CloseAllSessions()
        {
            Dictionary<string, ECSession> sessions;

            // Closing works from a copy because CloseSession removes entries from the live
            // dictionary; the lock is reentrant on the same thread.
            lock (m_allSessions)
            {
                sessions = new Dictionary<string, ECSession>(m_allSessions);

                foreach (ECSession session in sessions.Values)
                {
                    CloseSession(session);
                }
            }
        }

        /// <summary>
        /// Creates a new session.
        /// </summary>
        /// <param name="synchronized">If true, command execution be synchronized between multiple
        /// threads.  This ensures that two threads cannot both execute commands using the
        /// session at the same time.</param>
        /// <returns>A newly created ECSession.</returns>
        public static ECSession CreateSession(bool synchronized)
        {
            return CreateSession(synchronized, Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Creates a new session.
        /// </summary>
        /// <param name="synchronized">If true, command execution be synchronized between multiple
        /// threads.  This ensures that two threads cannot both execute commands using the
        /// session at the same time.</param>
        /// <param name="sessionID">ID of the newly requested session.</param>
        /// <returns>A newly created ECSession.</returns>
        public static ECSession CreateSession(bool synchronized, string sessionID)
        {
            // An ID already in use makes Dictionary.Add throw, after the session object has been
            // built but before the created event fires.
            ECSession session = new ECSession(sessionID, synchronized);

            Logger.Instance.debug(string.Format(CultureInfo.InvariantCulture, "Session '{0}' created", session.ID));

            lock (m_allSessions)
            {
                m_allSessions.Add(session.ID, session);
            }

            SessionCreatedEvent evnt = new SessionCreatedEvent(session);
            evnt.Trigger(false);

            return session;
        }

        #endregion

        #region miscellaneous SessionManager methods

        internal static ECSession GetSession(string sessionID)
        {
            if (sessionID == null)
            {
                throw new ArgumentNullException("sessionID");
            }

            ECSession session = null;
            // Read under the lock; returns null when the ID is unknown.
            lock (m_allSessions)
            {
                m_allSessions.TryGetValue(sessionID, out session);
            }
            return session;
        }

        private static EventsServiceClient m_eventsServiceClient;
        #endregion
    }
}
