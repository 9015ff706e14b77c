using System;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.Logging;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Holds the current repository connection for the current thread.
    /// </summary>
    /// <remarks>
    /// Creating an instance makes the given connection current until the instance is disposed.
    /// </remarks>
    public class RepositoryConnectionContext : IDisposable
        {
        /// <summary>
        /// Each thread has its own stack, so a connection made current on one thread is not visible
        /// from another, including thread-pool continuations.
        /// </summary>
        [ThreadStatic]
        private static Stack<RepositoryConnection> m_connectionStack;
        private bool m_disposed;

        /// <summary>
        /// Gets the current connection.
        /// </summary>
        public static RepositoryConnection Connection
            {
            get
                {
                // A thread that has never created a context has no stack, so null here means no
                // current connection.
                if (m_connectionStack == null || m_connectionStack.Count == 0)
                    return null;

                return m_connectionStack.Peek();
                }
            }

        /// <summary>
        /// Makes the given connection the current connection.
        /// </summary>
        /// <param name="connection">The connection to make current.</param>
        public RepositoryConnectionContext(RepositoryConnection connection)
            {
            if (m_connectionStack == null)
                m_connectionStack = new Stack<RepositoryConnection>();

            // Contexts nest: the newest connection becomes current, and disposing its context
            // makes the previous one current again.
            m_connectionStack.Push(connection);
            }

        /// <summary>
        /// Restores the previously current connection.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }

        /// <summary>
        /// Restores the previously current connection.
        /// </summary>
        /// <param name="disposing">True when called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
            {
            // m_disposed guards against a double Dispose popping a second, outer connection. The
            // stack is popped from the top, so contexts must be disposed in the reverse order of
            // creation and on the same thread.
            if (disposing && !m_disposed)
                {
                m_connectionStack.Pop();
                m_disposed = true;
                }
            }
        }

    /// <summary>
    /// Contains information about a connection to a repository.
    /// </summary>
    [DataContract]
    public class RepositoryConnection : Bentley.Collections.IExtendable
        {
        /// <summary>
        /// The session is required when deserializing, though only the display label, user label,
        /// repository and connection info may be left out.
        /// </summary>
        [DataMember(IsRequired = true)]
        private ECSystem.Session.ECSession m_session;
        [DataMember(Name = "Repository", EmitDefaultValue = false)]
        private RepositoryIdentifier m_repository;
        [DataMember(Name = "ConnectionInfo", EmitDefaultValue = false)]
        private ConnectionInfo m_connectionInfo;
        [DataMember(Name = "DisplayLabel", EmitDefaultValue = false)]
        private string m_displayLabel;
        [DataMember(Name = "UserLabel", EmitDefaultValue = false)]
        private string m_userLabel;
        [DataMember(Name = "ID", IsRequired = true)]
        private string m_connectionID;
        private Collections.OptimizedDictionary<object> m_extendedData;

        /// <summary>
        /// Initialize a new RepositoryConnection with a newly generated connection id.
        /// </summary>
        /// <param name="session">Session connected with the repository.</param>
        /// <param name="identifier">Repository that is connected to.</param>
        /// <param name="connectionInfo">Login info for the connection with the repository.</param>
        /// <param name="userLabel">Friendly name of the user the connection is being made for.</param>
        /// <param name="extendedData">Extended data to store with the RepositoryConnection.</param>
        /// <exception cref="ArgumentNullException">session is null.</exception>
        /// <exception cref="ArgumentNullException">identifier is null.</exception>
        /// <exception cref="ArgumentNullException">userLabel is null.</exception>
        public RepositoryConnection(ECSystem.Session.ECSession session, RepositoryIdentifier identifier, ConnectionInfo connectionInfo, string userLabel, Collections.OptimizedDictionary<object> extendedData)
            : this(session, identifier, connectionInfo, userLabel)
            {
            m_extendedData = extendedData;
            }

        /// <summary>
        /// Initialize a new RepositoryConnection with a newly generated connection id.
        /// </summary>
        /// <param name="session">Session connected with the repository.</param>
        /// <param name="identifier">Repository that is connected to.</param>
        /// <param name="connectionInfo">Login info for the connection with the repository.</param>
        /// <param name="userLabel">Friendly name of the user the connection is being made for.</param>
        /// <exception cref="ArgumentNullException">session is null.</exception>
        /// <exception cref="ArgumentNullException">identifier is null.</exception>
        /// <exception cref="ArgumentNullException">userLabel is null.</exception>
        public RepositoryConnection(ECSystem.Session.ECSession session, RepositoryIdentifier identifier, ConnectionInfo connectionInfo, string userLabel)
            {
            if (null == session) throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            if (null == identifier) throw ThrowingPolicy.Apply(new ArgumentNullException("identifier"));
            if (null == userLabel) throw ThrowingPolicy.Apply(new ArgumentNullException("userLabel"));

            m_session = session; m_repository = identifier; m_connectionInfo = connectionInfo;
            // A new GUID string gives each connection its own ID, for example
            // "3f2504e0-4f89-11d3-9a0c-0305e82c3301".
            m_userLabel = userLabel; m_connectionID = Guid.NewGuid().ToString();
            }

        /// <summary>
        /// This internal constructor skips the null checks and reuses an existing connection ID, so
        /// it can rebuild a connection under a known ID.
        /// </summary>
        internal RepositoryConnection(ECSystem.Session.ECSession session, RepositoryIdentifier repositoryIdentifier, string connectionID)
            {
            m_session = session; m_repository = repositoryIdentifier; m_connectionID = connectionID;
            }

        /// <summary>
        /// Gets the session.
        /// </summary>
        public Bentley.ECSystem.Session.ECSession Session
            {
            get { return m_session; }
            }

        /// <summary>
        /// Gets the RepositoryIdentifier representing the repository the session is connected to.
        /// </summary>
        public RepositoryIdentifier RepositoryIdentifier
            {
            get { return m_repository; }
            }

        /// <summary>
        /// Gets the ConnectionInfo used when obtaining connection to repository.
        /// </summary>
        public ConnectionInfo ConnectionInfo
            {
            get { return m_connectionInfo; }
            }

        /// <summary>
        /// Gets the friendly name of the user for whom the connection is being estalished.
        /// </summary>
        public string UserLabel
            {
            get { return m_userLabel; }
            }

        /// <summary>
        /// Gets or sets the label to display to the end user about this repository.
        /// </summary>
        public string DisplayLabel
            {
            get
                {
                if (m_displayLabel != null)
                    return m_displayLabel;

                // Falls back to the identifier's label, which in turn falls back to its location.
                // This throws if the connection was built internally without an identifier.
                return this.RepositoryIdentifier.DisplayLabel;
                }

            set
                {
                m_displayLabel = value;
                }
            }

        /// <summary>
        /// Gets the unique ID of this connection.  This combination is unique across
        /// all repository connections in all threads in all caches.
        /// </summary>
        public string ConnectionID
            {
            get { return m_connectionID; }
            }

        /// <summary>
        /// Gets the value setter interface for the extended data
        /// </summary>
        /// <remarks>
        /// This is used if you want to create <see cref="RepositoryConnection"/> with extended data.
        /// </remarks>
        /// <seealso cref="ExtendedData"/>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "Stands alone")]
        public Collections.IAddAndSetNamedValues<object> ExtendedDataValueSetter
            { get { return Collections.OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); } }
        /// <summary>
        /// Gets the extended data as a read only name/value object list.
        /// </summary>
        public Collections.IReadAndRemoveNamedValues<object> ExtendedData
            { get { return Collections.OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); } }

        /// <summary>
        /// String of this instance's display label.
        /// </summary>
        public override string ToString()
            {
            return DisplayLabel;
            }
        }
    }
