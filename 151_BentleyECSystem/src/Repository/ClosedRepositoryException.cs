using System;

namespace Bentley.ECSystem.Repository
{
	/// <summary>
	/// Thrown when attempting operations that requre repository context and connection within an already closed repository instance.
    /// Here's an example: A repository context is created and opened. Next, the context is closed. Now suppose something tries to
    /// create a session with the closed context, the createSession function throws this exception.
	/// </summary>
    [System.Serializable]
    public class ClosedRepositoryException : Bentley.Exceptions.EnvironmentalException
        {
        /// <summary>
        /// The session, the repository and the connection info are all written into the
        /// serialization data, so each of their types must be serializable, or GetObjectData fails.
        /// </summary>
        RepositoryIdentifier        m_repository;
        ConnectionInfo              m_connectionInfo;
        Bentley.ECSystem.Session.ECSession m_session;

        /// <summary>
        /// constructs a ClosedRepositoryException. 
        /// </summary>
        public ClosedRepositoryException()
            {
            }

        /// <summary>
        /// constructs a ClosedRepositoryException. 
        /// </summary>
        /// <param name="message"> - The error message that explains the reason for the exception.</param>
        public ClosedRepositoryException(string message) : base(message)
            {
            }

        /// <summary>
        /// constructs a ClosedRepositoryException, and specifies what caused the exception.
        /// </summary>
        /// <param name="message"> - The error message that explains the reason for the exception.</param>
        /// <param name="innerException"> - The exception that caused this exception.</param>
        public ClosedRepositoryException(string message, Exception innerException) : base(message, innerException)
            {
            }

        /// <summary>
        /// constructs a ClosedRepositoryException.
        /// </summary>
        /// <param name="session"> - Session object which provides a handle to the repository connection to use</param>
        /// <param name="repository"> - Identifier of the repository that is closed.</param>
        public ClosedRepositoryException(Bentley.ECSystem.Session.ECSession session, RepositoryIdentifier repository)
            : this(session, repository, null)
            {
            }

        /// <summary>
        /// constructs a ClosedRepositoryException.
        /// </summary>
        /// <param name="session"> - Session object which provides a handle to the repository connection to use</param>
        /// <param name="repository"> - Identifier of the repository that is closed.</param>
        /// <param name="connection"> - ConnectionInfo object that was used to create the repository.</param>
        public ClosedRepositoryException(Bentley.ECSystem.Session.ECSession session, RepositoryIdentifier repository, ConnectionInfo connection)
            : base("ClosedRepositoryException")
            {
            // The message is fixed to the type name, so the details are available only through
            // these fields.
            m_repository = repository;
            m_session = session;
            m_connectionInfo = connection;
            }

        /// <summary>
        /// constructs a ClosedRepositoryException.
        /// </summary>
        /// <param name="session"> - Session object which provides a handle to the repository connection to use</param>
        /// <param name="repository"> - Identifier of the repository that is closed.</param>
        /// <param name="connection"> - ConnectionInfo object that was used to create the repository.</param>
        /// <param name="innerException"> - The exception that caused this exception.</param>
        public ClosedRepositoryException(Bentley.ECSystem.Session.ECSession session, RepositoryIdentifier repository, ConnectionInfo connection, Exception innerException)
            : base("ClosedRepositoryException", innerException)
            {
            m_repository = repository;
            m_session = session;
            m_connectionInfo = connection;
            }

        /// <summary>
        /// This constructor is required in the case that this exception is sent across an app domain. 
        /// The seralizationInfo contains everything required to make a ClosedRepositoryException.
        /// </summary>
        /// <param name="serializationInfo"> - context required to reconstruct a ClosedRepositoryException instance.</param>
        /// <param name="streamingContext"> - context required to reconstruct data that is serialized.</param>
        protected ClosedRepositoryException(System.Runtime.Serialization.SerializationInfo serializationInfo,
                                                System.Runtime.Serialization.StreamingContext streamingContext)
                                                : base(serializationInfo, streamingContext)
            {
            // The key names here must match the ones used in GetObjectData, or deserialization
            // throws a SerializationException.
            m_repository = (RepositoryIdentifier)serializationInfo.GetValue("repository", typeof(RepositoryIdentifier));
            m_session = (Bentley.ECSystem.Session.ECSession) serializationInfo.GetValue("session", typeof(Bentley.ECSystem.Session.ECSession));
            m_connectionInfo = (ConnectionInfo)serializationInfo.GetValue("connectionInfo", typeof(ConnectionInfo));
            }

        /// <summary>
        /// This returns the identifier of the repository that caused this exception.
        /// </summary>
        public RepositoryIdentifier Repository
            {
            get
                {
                return m_repository;
                }
            }

        /// <summary>
        /// This returns the session instance which provides a handle to the repository connection to use
        /// </summary>
        public Bentley.ECSystem.Session.ECSession Session
            {
            get
                {
                return m_session;
                }
            }

        /// <summary>
        /// This returns the Connection information that was passed to this repository instance.  May be NULL.
        /// </summary>
        public ConnectionInfo ConnectionInfo
            {
            get
                {
                return m_connectionInfo;
                }
            }

        /// <summary>
        /// Using the passed in serialization information, this method writes the dependancies to the class and adds it to the serialization stream.
        /// </summary>
        /// <param name="info"> Describes the serialized stream to add this instance to.</param>
        /// <param name="context"> Streaming context information.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            // The extra values are added before calling the base class, which then adds its own
            // values to the same SerializationInfo.
            info.AddValue("connectionInfo", ConnectionInfo);
            info.AddValue("repository", Repository);
            info.AddValue("session", Session);
            base.GetObjectData(info, context);
            }
        }
}
