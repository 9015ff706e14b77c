using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bentley.Collections;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// This class is a named connection to a repository.
    /// </summary>
    /// <remarks>
    /// The information contained within this connection handle may be serialized
    /// and persisted permanently or temporarily to multiple sessions.
    /// </remarks>
    [DataContract]
    public class RepositoryConnection : IExtendable
    {
        #region Fields

        /// <summary>
        /// Reference to the encapsulating ECSession.
        /// </summary>
        /// <remarks>
        /// Must be serialized as the first member.
        /// </remarks>
        [DataMember(IsRequired = true)]
        ECSession m_session;
        /// <summary>
        /// Localizable repository identifier for this connection.
        /// </summary>
        [DataMember(Name = "Repository", EmitDefaultValue = false)]
        RepositoryIdentifier m_repository;
        /// <summary>
        /// Connection information required to make a connection to the repository
        /// </summary>
        [DataMember(Name = "ConnectionInfo", EmitDefaultValue = false)]
        ConnectionInfo m_connectionInfo;
        /// <summary>
        /// Display label instead of generic repository type display label.
        /// </summary>
        [DataMember(Name = "DisplayLabel", EmitDefaultValue = false)]
        string m_displayLabel;
        /// <summary>
        /// UserLabel for this connection.
        /// </summary>
        [DataMember(Name = "UserLabel", EmitDefaultValue = false)]
        string m_userLabel;
        /// <summary>
        /// Indicates whether the connection is read-only.
        /// </summary>
        [DataMember(Name = "IsReadOnly", EmitDefaultValue = false)]
        bool m_isReadOnly;
        /// <summary>
        /// The unique ID for this connection.
        /// </summary>
        [DataMember(Name="ID", IsRequired=true)]
        string m_connectionID;
        /// <summary>
        /// Dictionary of arbitrary extended data that may have been added via <see cref="RepositoryConnection.ExtendedDataValueSetter"/>.
        /// This can be used to store additional information carried along with this RepositoryConnection.
        /// </summary>
        OptimizedDictionary<object> m_extendedData;
        #endregion



        #region Methods

        /// <summary>
        /// Constructs a repository connection.  Typically should only be called by providers.
        /// </summary>
        /// <param name="session">Session which built this repository connection.</param>
        /// <param name="identifier">Identifier for this repository connection.</param>
        /// <param name="connectionInfo">Connection info to connect to.</param>
        /// <param name="userLabel">Label for specifed connection (user-customizable)</param>
        /// <param name="extendedData">Extended data from RCA's ConnectionProvider.</param>
        /// <param name="isReadOnly">If true, indicates that the connection will only be use for read operations.</param>
        public RepositoryConnection(ECSession session, RepositoryIdentifier identifier, ConnectionInfo connectionInfo, string userLabel,
            OptimizedDictionary<object> extendedData, bool isReadOnly = false)
            : this(session, identifier, connectionInfo, userLabel, isReadOnly)
        {
            // Stored by reference as given; later changes through the setter act on the caller's
            // dictionary.
            m_extendedData = extendedData;
        }

        /// <summary>
        /// Constructs a repository connection.  Typically should only be called by providers.
        /// </summary>
        /// <param name="session">Session which built this repository connection.</param>
        /// <param name="identifier">Identifier for this repository connection.</param>
        /// <param name="connectionInfo">Connection info to connect to.</param>
        /// <param name="userLabel">Label for specifed connection (user-customizable)</param>
        /// <param name="isReadOnly">If true, indicates that the connection will only be use for read operations.</param>
        public RepositoryConnection(ECSession session, RepositoryIdentifier identifier, ConnectionInfo connectionInfo, string userLabel, bool isReadOnly = false)
        {
            if (session == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            if (identifier == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("identifier"));
            if (userLabel == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("userLabel"));

            m_session = session;
            m_repository = identifier;
            // Connection info may be null; only the session, identifier and label are required.
            m_connectionInfo = connectionInfo;
            m_userLabel = userLabel;
            // Each construction makes a new GUID, so two connections to the same repository never
            // share an ID.
            m_connectionID = Guid.NewGuid().ToString();
            m_isReadOnly = isReadOnly;
        }

        /// <summary>
        /// Constructor for deserialization use only (the caller should take responsibility to reinit fields
        /// which may not be deserialized.)
        /// </summary>
        internal RepositoryConnection(ECSession session, RepositoryIdentifier repositoryIdentifier, String connectionID)
        {
            // No null checks here, so a deserialized connection can lack a session or identifier.
            m_session = session;
            m_repository = repositoryIdentifier;
            m_connectionID = connectionID;
        }

        #endregion

        #region IExtendable Members
        /// <summary>
        /// Gets the session to which this connection belongs.
        /// </summary>
        public ECSession Session
        {
            get { return m_session; }
        }

        /// <summary>
        /// Gets the repository identifier for this connection.
        /// </summary>
        public RepositoryIdentifier RepositoryIdentifier
        {
            get { return m_repository; }
        }

        /// <summary>
        /// Gets the connection info required to make a connection to the repository.
        /// </summary>
        public ConnectionInfo ConnectionInfo
        {
            get { return m_connectionInfo; }
        }

        /// <summary>
        /// Gets the user label for the connection.
        /// </summary>
        public string UserLabel
        {
            get { return m_userLabel; }
        }

        /// <summary>
        /// Gets or sets the display label for the connection.
        /// </summary>
        /// <remarks>
        /// This value will override any display label specified  by the plugin repository type information.
        /// </remarks>
        public string DisplayLabel
        {
            get
            {
                if (m_displayLabel != null)
                    return m_displayLabel;

                // Falls back to the identifier's label; throws NullReferenceException if no
                // identifier was set and no label override exists.
                return RepositoryIdentifier.DisplayLabel;
            }
            set { m_displayLabel = value; }
        }

        /// <summary>
        /// Gets the connection ID for this connection.
        /// </summary>
        public string ConnectionID
        {
            get { return m_connectionID; }
        }

        /// <summary>
        /// Data which may be set by the RCA during connection operations.
        /// </summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter 
        { 
            get 
            { 
                // Passed by ref so the dictionary can be created on first write and stored back
                // into the field.
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); 
            } 
        }

        /// <summary>
        /// Data  which may be read by the RCA during connection operations.
        /// </summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
        { 
            get 
            { 
                // Passed by value, so reading never allocates; the result for a null dictionary
                // depends on OptimizedDictionary.
                return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); 
            } 
        }
        #endregion

        /// <summary>
        /// Returns whether the connection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return m_isReadOnly; }
        }
        /// <summary>
        /// Returns the display string.
        /// </summary>
        /// <returns>The display string.</returns>
        public override string ToString()
        {
            return DisplayLabel;
        }
    }
}
