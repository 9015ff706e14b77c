using System;
using Bentley.Collections;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
    {
        /// <summary>
        /// Base class for all RepositoryEvents.
        /// </summary>
    public abstract class RepositoryEvent : ECEvent
        {
        /// <summary>
        /// All repository connection events share this application key and are told apart by
        /// EventCode.
        /// </summary>
        [CLSCompliant(false)]
        public static readonly string APPLICATION = "Bentley.ECSystem.Repository.RepositoryConnectionEvent";

		public override string Application
            {
            get { return APPLICATION; }
            }

		/// <summary>
		/// The ECSession associated with the RepositoryConnection on which the event occurred.
		/// </summary>
		public ECSession Session
            {
            get { return m_session; }
            protected set { m_session = value; }
            }

		/// <summary>
		/// Prevent users from creating a RepositoryEvent.
		/// </summary>
		protected RepositoryEvent() { }
        private ECSession m_session;
        }

    /// <summary>
    /// Base class for RepositoryConnection lifecycle events.
    /// </summary>
    public abstract class RepositoryConnectionEvent : RepositoryEvent
        {
		public RepositoryConnection RepositoryConnection
            {
            get { return m_repositoryConnection; }
            protected set { m_repositoryConnection = value; }
            }

		/// <summary>
		/// Prevent external creation of RepositoryConnectionEvents.
		/// </summary>
		protected RepositoryConnectionEvent() { }
        private RepositoryConnection m_repositoryConnection;
        }

    /// <summary>
	/// An event occurring prior to opening a repository.
	/// </summary>
    public class OpenConnectionPreEvent : RepositoryEvent
        {
        [CLSCompliant(false)]
        public const int EVENTCODE = 1;

		public override int EventCode
            {
            get { return EVENTCODE; }
            }

        /// <summary>
		/// Initialize with ECSession and location.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="location"></param>
		public OpenConnectionPreEvent(ECSession session, string location) :
            this (session, location, null, null)
            {
            }

        /// <summary>
		/// Initialize with ECSession, location, <paramref name="connectionInfo"/>, and <paramref name="extendedParameters"/>.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="location"></param>
        /// <param name="connectionInfo"></param>
        /// <param name="extendedParameters"></param>
        public OpenConnectionPreEvent(ECSession session, string location, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
            {
            // Connection info and extended parameters may be null; session and location are
            // required.
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            if (null == location)
                throw ThrowingPolicy.Apply(new ArgumentNullException("location"));

            Session = session;
            m_location = location;
            m_extendedParameters = extendedParameters;
            m_connectionInfo = connectionInfo;
            }

		/// <summary>
		/// The ConnectionInfo associated with this event.
		/// </summary>
		public ConnectionInfo ConnectionInfo
            {
            get { return m_connectionInfo; }
            }

		/// <summary>
		/// The location for which to open a repository connection.
		/// </summary>
		public string Location
            {
            get { return m_location; }
            }
        
        /// <summary>
		/// This value will be used in the message of the exception if any event handler throws an exception.
		/// </summary>
        public string FailureMessage
            {
            get { return m_failureMessage; }
            // Settable so handlers can supply the message used if a handler throws.
            set { m_failureMessage = value; }
            }

        /// <summary>
		/// Extended parameters from a ConnectionParameters object.
		/// </summary>
        public IExtendedParameters ExtendedParameters 
            {
            get { return m_extendedParameters; }
            // Settable so handlers can change the parameters before the connection is opened.
            set { m_extendedParameters = value; }
            }
        private string m_failureMessage;
        private string m_location;
        private IExtendedParameters m_extendedParameters;
        private ConnectionInfo m_connectionInfo;
        }

    /// <summary>
	/// An event occurring after opening a repository.
	/// </summary>
    public class OpenConnectionPostEvent : RepositoryConnectionEvent
        {
        [CLSCompliant(false)]
        public const int EVENTCODE = 2;  

		/// <summary>
		/// The event code for this event.
		/// </summary>
		public override int EventCode
            {
            get { return EVENTCODE; }
            }

		/// <summary>
		/// Initialize with session and connection.
        /// It is permissible for the connection to exist before this event is triggered and report to the trigger code when connection was succesful, 
        /// for instance when pre-connecting in order to have a connection to query before the next open call a new pre-connection connection is not created,
        /// or when an existing connection is being refreshed and its connection is being reused.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="connection"></param>
		public OpenConnectionPostEvent(ECSession session, RepositoryConnection connection)
            {
            // This success form always has a connection and leaves FailureMessage and FailureCode
            // null.
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            Session = session;
            RepositoryConnection = connection;
            }

        /// <summary>
		/// Initialize with session, failureMessage, and failureCode.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="failureMessage"></param>
        /// <param name="failureCode"></param>
        public OpenConnectionPostEvent(ECSession session, string failureMessage, int? failureCode)
            {
            // This failure form leaves RepositoryConnection null; handlers check it to tell
            // failure from success.
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            Session = session;              
            m_failureMessage = failureMessage;
            // The failure code may be null when the failure has no notification code.
            m_failureCode = failureCode;            
            }

        /// <summary>
		/// Since the description could be huge for an xml based connection this value cannot be deterministically generated if the open has succeeded.
		/// Note: One could argue for bursting the event into two separate events so that single event structure holds true :
		/// 1 - for successful connections
		/// 2 - for failed connections.
		/// For now we will deal with both cases from the same message handler.
		/// </summary>
        public string FailureMessage
            {
            get { return m_failureMessage; }
            }

        /// <summary>
		/// If there was an error opening the repository based on a error notification, this will contain the failure code.
		/// </summary>
        public int? FailureCode 
            {
            get { return m_failureCode; }
            }
        
        private string m_failureMessage;
        private int? m_failureCode;
        }

    /// <summary>
	/// An event occurring before closing a repository.
	/// </summary>
    public class CloseConnectionPreEvent : RepositoryConnectionEvent
        {
        [CLSCompliant(false)]
        public const int EVENTCODE = 3;

		public override int EventCode
            {
            get { return EVENTCODE; }
            }

		/// <summary>
		/// Initialize with session and connection.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="connection"></param>
		public CloseConnectionPreEvent(ECSession session, RepositoryConnection connection)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            Session = session;
            RepositoryConnection = connection;
            }
        }

    /// <summary>
	/// An event occurring after closing a repository.
	/// </summary>
    public class CloseConnectionPostEvent : RepositoryConnectionEvent
        {
        [CLSCompliant(false)]
        public const int EVENTCODE = 4; 

		/// <summary>
		/// The event code associated with this event.
		/// </summary>
		public override int EventCode
            {
            get { return EVENTCODE; }
            }

		/// <summary>
		/// Initialize with session and connection.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="connection"></param>
		public CloseConnectionPostEvent(ECSession session, RepositoryConnection connection)
            {
            if (null == session) 
                throw ThrowingPolicy.Apply (new ArgumentNullException("session"));
            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException("connection"));
    
            Session = session;
            RepositoryConnection = connection;
            }
        }
    
    /// <summary>
	/// An event occurring before refreshing a repository.
	/// </summary>
    public class RefreshConnectionPreEvent : RepositoryConnectionEvent
        {
        [CLSCompliant(false)]
        public const int EVENTCODE = 5; 

		/// <summary>
		/// The event code associated with this event.
		/// </summary>
		public override int EventCode
            {
            get { return EVENTCODE; }
            }

		/// <summary>
		/// Initialize with connection.
		/// </summary>
		/// <param name="connection"></param>
		public RefreshConnectionPreEvent(RepositoryConnection connection)
            { 
            if (null == connection)
                throw ThrowingPolicy.Apply (new ArgumentNullException("connection"));
            // Refresh events take the session from the connection, so its Session must already be
            // set.
            Session = connection.Session;
            RepositoryConnection = connection;
            }
        }

    /// <summary>
	/// An event occurring when a repository refresh starts.
	/// This is the point at which charms can be recalculated to include new key fields,
    /// so updates to the charm prior to this point will have an impact on the refresh process.
	/// </summary>
    public class RefreshConnectionStartedEvent : RepositoryConnectionEvent
        {
        [CLSCompliant(false)]
        public const int EVENTCODE = 6; 
                       
		/// <summary>
		/// The event code associated with this event.
		/// </summary>
		public override int EventCode
            {
            get { return EVENTCODE; }
            }

		/// <summary>
		/// Initialize with connection.
		/// </summary>
		/// <param name="connection"></param>
		public RefreshConnectionStartedEvent(RepositoryConnection connection)
            {
            if (null == connection) 
                throw ThrowingPolicy.Apply (new ArgumentNullException("connection"));
            Session = connection.Session;
            RepositoryConnection = connection;
            }
        }
    
    /// <summary>
    /// An event occurring after refreshing a repository.
    /// </summary>
    public class RefreshConnectionPostEvent : RepositoryConnectionEvent
        {
        [CLSCompliant(false)]
        public const int EVENTCODE = 7; 

		/// <summary>
		/// The event code associated with this event.
		/// </summary>
		public override int EventCode
            {
            get { return EVENTCODE; }
            }

		/// <summary>
		/// Initialize with connection.
		/// </summary>
		/// <param name="connection"></param>
		public RefreshConnectionPostEvent(RepositoryConnection connection)
            {
            if (null == connection) 
                throw ThrowingPolicy.Apply (new ArgumentNullException("connection"));
          
            Session = connection.Session;
            RepositoryConnection = connection;
            }
        }
    }
