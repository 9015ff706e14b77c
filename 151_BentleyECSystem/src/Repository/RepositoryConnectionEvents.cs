using System;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// An event specific to RepositoryConnections.    
    /// </summary>
    public abstract class RepositoryEvent : ECEvent
        {
        /// <summary>
        /// Every repository event reports this one Application string, so hooks can tell repository
        /// events apart from other ECEvents by it.
        /// </summary>
        [CLSCompliant (false)]
        public static readonly string APPLICATION = "Bentley.ECSystem.Repository.RepositoryConnectionEvent";
                
        /// <summary>
        /// Set only by derived constructors through the protected setter; the constructors shown
        /// reject a null session, while refresh events copy it from the connection without checking
        /// it.
        /// </summary>
        private ECSession m_session;

        public override string Application
            {
            get { return RepositoryEvent.APPLICATION; }
            }

        public ECSession Session
            {
            get { return m_session; }
            protected set { m_session = value; }
            }

        /// <summary>
        /// Constructs a new instance of RepositoryEvent.
        /// </summary>
        protected RepositoryEvent () : base ()
            {
            }

        } // endof class RepositoryEvent

    /// <summary>
    /// An event specific to RepositoryConnections.    
    /// </summary>
    public abstract class RepositoryConnectionEvent : RepositoryEvent
        {
        /// <summary>
        /// Null for an OpenConnectionPostEvent that reports a failed open; every other derived
        /// event requires a connection.
        /// </summary>
        private RepositoryConnection m_repositoryConnection;

        public RepositoryConnection RepositoryConnection
            {
            get { return m_repositoryConnection; }
            protected set { m_repositoryConnection = value; }
            }

        /// <summary>
        /// Constructs a new instance of RepositoryConnectionEvent.
        /// </summary>
        protected RepositoryConnectionEvent () : base ()
            {
            }

        } // endof class RepositoryConnectionEvent

    /// <summary>
    /// Fired after a connection was successfully opened or if the open attempt failed. 
    /// </summary>
    public class OpenConnectionPostEvent : RepositoryConnectionEvent
        {
        /// <summary>
        /// Event codes 2 to 7 are spread across these classes; each must stay unique within this
        /// Application so handlers can tell the events apart.
        /// </summary>
        [CLSCompliant (false)]
        public const int EVENTCODE = 2;

        private string m_failureMessage;
        /// <summary>
        /// Null means no code was given; Open in the service always passes a value, 0 when the
        /// failure carried no code.
        /// </summary>
        private int? m_failureCode = null;

        public override int EventCode
            {
            get { return EVENTCODE; }
            }

        /// <summary>
        /// Constructs a new OpenConnectionPostEvent event.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="connection"></param>
        public OpenConnectionPostEvent (ECSession session, RepositoryConnection connection) : base ()
            {
            // Success form: both a session and the opened connection are required, and the failure
            // fields stay null.
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            this.Session = session;
            this.RepositoryConnection = connection;
            }

        /// <summary>
        /// Constructs a new OpenConnectionPostEvent event.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="failureMessage"></param>
        /// <param name="failureCode"></param>
        public OpenConnectionPostEvent (ECSession session, string failureMessage, int? failureCode)
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));

            this.Session = session;
            m_failureMessage = failureMessage;
            m_failureCode = failureCode;
            }

        /// <summary>
        /// Gets the failure message when the repository connection failed to open.
        /// </summary>
        public string FailureMessage
            {
            get { return m_failureMessage; }
            }

        /// <summary>
        /// Gets the failure code when the repository connection failed to open.
        /// An integer error code. Provider implementations of RepositoryConnectionProvider.Open and
        /// UserInteractionExtension.BeginProvideCredentials may provide values for this property by throwing
        /// a FailedToOpenException instance.
        /// </summary>
        public int? FailureCode
            {
            get { return m_failureCode; }
            }

        } // endof class OpenConnectionPostEvent

    /// <summary>
    /// Fired before a connection is closed.
    /// </summary>
    public class CloseConnectionPreEvent : RepositoryConnectionEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 3;

        public override int EventCode
            {
            get { return EVENTCODE; }
            }

        /// <summary>
        /// Constructs a new CloseConnectionPreEvent event.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="connection"></param>
        public CloseConnectionPreEvent (ECSession session, RepositoryConnection connection) : base ()
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            this.Session = session;
            this.RepositoryConnection = connection;
            }

        } // endof class CloseConnectionPreEvent

    /// <summary>
    /// Fired after a successfull close of a connection.
    /// </summary>
    public class CloseConnectionPostEvent : RepositoryConnectionEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 4;

        public override int EventCode
            {
            get { return EVENTCODE; }
            }

        /// <summary>
        /// Constructs a new CloseConnectionPostEvent event.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="connection"></param>
        public CloseConnectionPostEvent (ECSession session, RepositoryConnection connection) : base ()
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            this.Session = session;
            this.RepositoryConnection = connection;
            }

        } // endof class CloseConnectionPostEvent

    /// <summary>
    /// Fired before a connection is refreshed; the session comes from the connection itself.
    /// </summary>
    public class RefreshConnectionPreEvent : RepositoryConnectionEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 5;

        public override int EventCode
            {
            get { return EVENTCODE; }
            }

        /// <summary>
        /// Constructs a new RefreshConnectionPreEvent event.
        /// </summary>
        /// <param name="connection"></param>
        public RefreshConnectionPreEvent (RepositoryConnection connection) : base ()
            {
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            // connection.Session is copied without a null check, so the event may carry a null
            // Session.
            this.Session                = connection.Session;
            this.RepositoryConnection   = connection;
            }

        } // endof class RefreshConnectionPreEvent

    /// <summary>
    /// Fired when a refresh of the connection starts; built the same way as the pre and post
    /// refresh events.
    /// </summary>
    public class RefreshConnectionStartedEvent : RepositoryConnectionEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 6;

        public override int EventCode
            {
            get { return EVENTCODE; }
            }

        /// <summary>
        /// Constructs a new RefreshConnectionStartedEvent event.
        /// </summary>
        /// <param name="connection"></param>
        public RefreshConnectionStartedEvent (RepositoryConnection connection) : base ()
            {
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            this.Session                = connection.Session;
            this.RepositoryConnection   = connection;
            }

        } // endof class RefreshConnectionStartedEvent

    /// <summary>
    /// Fired after a refresh of the connection; the session comes from the connection itself.
    /// </summary>
    public class RefreshConnectionPostEvent : RepositoryConnectionEvent
        {
        [CLSCompliant (false)]
        public const int EVENTCODE = 7;

        public override int EventCode
            {
            get { return EVENTCODE; }
            }

        /// <summary>
        /// Constructs a new RefreshConnectionPostEvent event.
        /// </summary>
        /// <param name="connection"></param>
        public RefreshConnectionPostEvent (RepositoryConnection connection) : base ()
            {
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            this.Session                = connection.Session;
            this.RepositoryConnection   = connection;
            }

        } // endof class RefreshConnectionPostEvent
    } // endof namespace Bentley.ECSystem.Repository
