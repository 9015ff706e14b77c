/*
 * Defines the serializable exceptions raised for repository access failures:
 * ClosedRepositoryException, InvalidConnectionInfoException, FailedToOpenException with its
 * subclass AccessDeniedException, LocationNotFoundException and FailedToCreateException. Each adds
 * context such as a repository identifier, session, connection info, plugin id, location or error
 * code. That context crosses serialization by being written under string keys in GetObjectData and
 * read back under the same keys in the protected serialization constructor;
 * SerializationInfo.GetValue throws when a key is missing, so both sides must stay in step. The
 * message-only constructors leave all context fields at null or zero.
 */
using System;
using System.Runtime.Serialization;

using Bentley.Exceptions;

#pragma warning disable 1591

namespace Bentley.ECSystem.Repository
    {
    #region Exceptions

    /// <summary>
    /// Exception thrown when an attempt is made to close an already closed <see cref="RepositoryConnection"/>
    /// </summary>
    [Serializable]
    public class ClosedRepositoryException : EnvironmentalException
        {
        /// <summary>
        /// These three stay null when one of the message-only constructors is used; only the
        /// session-based constructors fill them.
        /// </summary>
        private RepositoryIdentifier m_repository;
        private ConnectionInfo m_connectionInfo;
        private Session.ECSession m_session;

        public ClosedRepositoryException ()
            {
            }

        public ClosedRepositoryException (string message) : base (message)
            {
            }

        public ClosedRepositoryException (string message, Exception innerException) : base (message, innerException)
            {
            }

        /// <exclude/>
        public ClosedRepositoryException
            (Session.ECSession session, RepositoryIdentifier repository)
            : this
                (session, repository,
                 null)
            {
            }

        /// <exclude/>
        public ClosedRepositoryException
            (Session.ECSession session, RepositoryIdentifier repository, ConnectionInfo connection)
            : base ("ClosedRepositoryException")
            {
            // The connection may be null here, because the two-argument session constructor chains
            // to this one passing null for it.
            m_repository = repository;
            m_session = session;
            m_connectionInfo = connection;
            }

        /// <exclude/>
        public ClosedRepositoryException
            (Session.ECSession session, RepositoryIdentifier repository, ConnectionInfo connection, Exception innerException)
            : base ("ClosedRepositoryException",innerException)
            {
            m_repository = repository;
            m_session = session;
            m_connectionInfo = connection;
            }


        /// <exclude/>
        protected ClosedRepositoryException
            (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            {
            // The keys repository, session and connectionInfo must match the names written in
            // GetObjectData, since lookup is by name and not by position.
            m_repository = (RepositoryIdentifier) serializationInfo.GetValue ("repository", typeof (RepositoryIdentifier));
            m_session = (Session.ECSession) serializationInfo.GetValue ("session", typeof (Session.ECSession));
            m_connectionInfo = (ConnectionInfo) serializationInfo.GetValue ("connectionInfo", typeof (ConnectionInfo));
            }

        /// <summary>
        /// Gets the identifier of the repository being accessed.
        /// </summary>
        public RepositoryIdentifier Repository
            {
            get
                {
                return m_repository;
                }
            }

        /// <summary>
        /// Gets the session associated with the exception.
        /// </summary>
        public Session.ECSession Session
            {
            get
                {
                return m_session;
                }
            }

        /// <summary>
        /// Gets the connection info associated with the exception.
        /// </summary>
        public ConnectionInfo ConnectionInfo
            {
            get
                {
                return m_connectionInfo;
                }
            }


        /// <exclude/>
        /// <remarks>
        /// Overrides Exception.
        /// Sets the System.Runtime.Serialization.SerializationInfo with information about
        /// the exception.
        /// </remarks>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
            {
            // Lookup is by name, so the order of these AddValue calls does not matter, but each
            // name must match the serialization constructor above.
            info.AddValue ("connectionInfo", ConnectionInfo);
            info.AddValue ("repository", Repository);
            info.AddValue ("session", Session);

            base.GetObjectData (info, context);
            }
        }

    /// <summary>
    /// Exception thrown when a particular ECPlugin does not support a particular ConnectionInfo
    /// </summary>
    [Serializable]
    public class InvalidConnectionInfoException : EnvironmentalException
        {
        /// <summary>
        /// Null unless one of the two constructors that take a plugin id was used.
        /// </summary>
        private string m_pluginID;

        public InvalidConnectionInfoException ()
            {
            }

        public InvalidConnectionInfoException (string message) : base (message)
            {
            }

        public InvalidConnectionInfoException (string message, Exception innerException) : base (message, innerException)
            {
            }

        /// <exclude/>
        public InvalidConnectionInfoException (string pluginID, string message) : base (message)
            {
            // Two string arguments always bind to this overload, so the first string becomes the
            // plugin id and the second the message.
            m_pluginID = pluginID;
            }

        /// <exclude/>
        public InvalidConnectionInfoException (string pluginID, string message, Exception innerException) : base (message, innerException)
            {
            m_pluginID = pluginID;
            }

        /// <exclude/>
        protected InvalidConnectionInfoException
            (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            {
            // The key is pluginId with a lowercase d, unlike the pluginID key used by
            // LocationNotFoundException and FailedToCreateException; it must match the name
            // written in GetObjectData.
            m_pluginID = (string) serializationInfo.GetValue ("pluginId", typeof (string));
            }

        /// <summary>
        /// Gets the ID of the ECPlugin that did not support the ConnectionInfo.
        /// </summary>
        public string ECPluginID
            {
            get
                {
                return m_pluginID;
                }
            }

        /// <exclude/>
        /// <remarks>
        /// Overrides Exception.
        /// Sets the System.Runtime.Serialization.SerializationInfo with information about
        /// the exception.
        /// </remarks>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
            {
            // Writes the same pluginId key that the serialization constructor reads back.
            info.AddValue ("pluginId", ECPluginID);

            base.GetObjectData (info, context);
            }
        }


    /// <summary>
    /// Exception thrown when a repository fails to open
    /// </summary>
    [Serializable]
    public class FailedToOpenException : EnvironmentalException
        {
        private RepositoryIdentifier m_repository;
        /// <summary>
        /// Left at 0 by the message-only constructors, so a code of 0 looks the same as a code that
        /// was never given.
        /// </summary>
        private int m_errorCode;

        public FailedToOpenException ()
            {
            }

        public FailedToOpenException (string message) : base (message)
            {
            }

        public FailedToOpenException (string message, Exception innerException) : base (message, innerException)
            {
            }

        /// <exclude/>
        public FailedToOpenException (RepositoryIdentifier repository, string message, int errorCode) : base (message)
            {
            // The repository identifier is stored as given; no null check is made.
            m_repository = repository;
            m_errorCode = errorCode;
            }

        /// <exclude/>
        public FailedToOpenException (RepositoryIdentifier repository, string message, int errorCode, Exception innerException)
            : base (message, innerException)
            {
            m_repository = repository;
            m_errorCode = errorCode;
            }


        /// <exclude/>
        protected FailedToOpenException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            {
            // The keys repository and errorCode are also used by AccessDeniedException, which
            // inherits this constructor and GetObjectData unchanged.
            m_repository = (RepositoryIdentifier) serializationInfo.GetValue ("repository", typeof (RepositoryIdentifier));
            m_errorCode = (int) serializationInfo.GetValue ("errorCode", typeof (int));
            }

        /// <summary>
        /// Gets the identifier of the repository being accessed.
        /// </summary>
        public RepositoryIdentifier Repository
            {
            get
                {
                return m_repository;
                }
            }

        /// <summary>
        /// Holds the code passed to the repository-based constructors; this class does not
        /// interpret it.
        /// </summary>
        public int ErrorCode
            {
            get
                {
                return m_errorCode;
                }
            }


        /// <exclude/>
        /// <remarks>
        /// Overrides Exception.
        /// Sets the System.Runtime.Serialization.SerializationInfo with information about
        /// the exception.
        /// </remarks>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
            {
            // Writes the same errorCode and repository keys that the serialization constructor
            // reads.
            info.AddValue ("errorCode", ErrorCode);
            info.AddValue ("repository", Repository);

            base.GetObjectData (info, context);
            }
        }

    /// <summary>
    /// Exception thrown when the repository checks if a plugin supports the location and it doesn't.
    /// </summary>
    [Serializable]
    public class LocationNotFoundException : UserFriendlyException 
        {
        /// <summary>
        /// Both stay null when a message-only constructor is used.
        /// </summary>
        private string m_pluginID;
        private string m_location;

        /// <exclude/>
        public LocationNotFoundException ()
            {
            }

        /// <exclude/>
        public LocationNotFoundException (string message) : base (message)
            {
            }

        /// <exclude/>
        public LocationNotFoundException (string message, Exception innerException) : base (message, innerException)
            {
            }

        /// <exclude/>
        public LocationNotFoundException (string pluginID, string location, string message) : base (message)
            {
            // The order here is plugin id, location, then message, the reverse of
            // InvalidConnectionInfoException, where the message follows the plugin id.
            m_pluginID = pluginID;
            m_location = location;
            }

        /// <exclude/>
        public LocationNotFoundException (string pluginID, string location, string message, Exception innerException)
            : base (message, innerException)
            {
            m_pluginID = pluginID;
            m_location = location;
            }

        /// <exclude/>
        public LocationNotFoundException (string pluginID, string location)
            : base ("The location: " + location + " was not found. PluginId (" + pluginID + ")")
            {
            // The message is built from the arguments; for plugin id P and location L it reads The
            // location: L was not found. PluginId (P).
            m_pluginID = pluginID;
            m_location = location;
            }

        /// <exclude/>
        protected LocationNotFoundException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            {
            // The keys pluginID and location must match the names written in GetObjectData below.
            m_pluginID = (string) serializationInfo.GetValue ("pluginID", typeof (string));
            m_location = (string) serializationInfo.GetValue ("location", typeof (string));
            }

        /// <summary>
        /// Gets the ID of the ECPlugin that did not support the ConnectionInfo.
        /// </summary>
        public string ECPluginID
            {
            get
                {
                return m_pluginID;
                }
            }

        /// <summary>
        /// The location that was looked up, as given to the constructor; null after a message-only
        /// constructor.
        /// </summary>
        public string Location
            {
            get
                {
                return m_location;
                }
            }

        /// <exclude/>
        /// <remarks>
        /// Overrides Exception.
        /// Sets the System.Runtime.Serialization.SerializationInfo with information about
        /// the exception.
        /// </remarks>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
            {
            // Writes the same pluginID and location keys that the serialization constructor reads.
            info.AddValue ("pluginID", ECPluginID);
            info.AddValue ("location", Location);

            base.GetObjectData (info, context);
            }
        }

    /// <summary>
    /// Exception thrown when access is denied to a repository
    /// </summary>
    [Serializable]
    public class AccessDeniedException : FailedToOpenException
        {
        /// <summary>
        /// Derives from FailedToOpenException, so handlers catching FailedToOpenException also
        /// catch this, and its repository and error code are serialized by the base class.
        /// </summary>
        public AccessDeniedException ()
            {
            }

        public AccessDeniedException (string message) : base (message)
            {
            }

        public AccessDeniedException (string message, Exception innerException) : base (message, innerException)
            {
            }

        /// <exclude/>
        public AccessDeniedException (RepositoryIdentifier repository, string message, int errorCode) : base (repository, message, errorCode)
            {
            // Only the two repository-based constructors set Category; the message-only and
            // serialization constructors leave it unchanged.
            Category = ExceptionCategory.EnvironmentalException;
            }

        /// <exclude/>
        public AccessDeniedException
            (RepositoryIdentifier repository, string message, int errorCode, Exception innerException)
            : base (repository, message, errorCode, innerException)
            {
            Category = ExceptionCategory.EnvironmentalException;
            }


        /// <exclude/>
        protected AccessDeniedException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            {
            }
        }

    /// <summary>
    /// Exceptions thrown when failed to create 
    /// </summary>
    [Serializable]
    public class FailedToCreateException : EnvironmentalException
        {
        /// <summary>
        /// Null and 0 respectively when a message-only constructor is used.
        /// </summary>
        private string m_pluginID;
        private int m_errorCode;

        public FailedToCreateException ()
            {
            }

        public FailedToCreateException (string message) : base (message)
            {
            }

        public FailedToCreateException (string message, Exception innerException) : base (message, innerException)
            {
            }

        /// <exclude/>
        public FailedToCreateException (string pluginID, string message, int errorCode) : base (message)
            {
            // Both values are stored as given, with no validation.
            m_pluginID = pluginID;
            m_errorCode = errorCode;
            }

        /// <exclude/>
        public FailedToCreateException (string pluginID, string message, int errorCode, Exception innerException)
            : base (message, innerException)
            {
            m_pluginID = pluginID;
            m_errorCode = errorCode;
            }


        /// <exclude/>
        protected FailedToCreateException (SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base (serializationInfo, streamingContext)
            {
            // The keys pluginID and errorCode must match the names written in GetObjectData below.
            m_pluginID = (string) serializationInfo.GetValue ("pluginID", typeof (string));
            m_errorCode = (int) serializationInfo.GetValue ("errorCode", typeof (int));
            }

        public string ECPluginID
            {
            get
                {
                return m_pluginID;
                }
            }

        public int ErrorCode
            {
            get
                {
                return m_errorCode;
                }
            }


        /// <exclude/>
        /// <remarks>
        /// Overrides Exception.
        /// Sets the System.Runtime.Serialization.SerializationInfo with information about
        /// the exception.
        /// </remarks>
        public override void GetObjectData (SerializationInfo info, StreamingContext context)
            {
            // Writes the same two keys that the serialization constructor reads.
            info.AddValue ("pluginID", ECPluginID);
            info.AddValue ("errorCode", ErrorCode);

            base.GetObjectData (info, context);
            }
        }

    #endregion
    }
