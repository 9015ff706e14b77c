using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;


namespace Bentley.EC.Plugin
{
    /// <summary>
    /// This base class tracks the open repository connections of each session.
    /// </summary>
    /// <typeparam name="TSignatureType">The signature type.  This should be the concrete type of the subclass. (See documentation on Signature Types</typeparam>
    public abstract class RepositoryConnectionManager<TSignatureType> : IRepositoryConnectionManager
        where TSignatureType : RepositoryConnectionManager<TSignatureType>, new()
    {
        /// <summary>
        /// Lazy with true makes creation thread-safe, so concurrent first calls to Instance all see
        /// one TSignatureType, built through its public parameterless constructor.
        /// </summary>
        private static Lazy<TSignatureType> s_pluginId = new Lazy<TSignatureType>(true);

        /// <summary>
        /// Returns the ECPlugin Singleton.
        /// </summary>
        public static TSignatureType Instance
        {
            get
            {
                // The first read builds the instance, and every later read returns that same
                // object for the life of the AppDomain.
                return s_pluginId.Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the connection manager.
        /// </summary>
        protected RepositoryConnectionManager() { }

        #region IECPluginConnection interface
        /// <summary>
        /// Returns a connection state - identifies connection opened or close. Generic behavior.
        /// </summary>
        /// <param name="connection">This connection</param>
        /// <returns></returns>
        public ConnectionState GetConnectionState(RepositoryConnection connection)
        {
            // A null connection, or one with no session, reports Unknown instead of throwing, so
            // callers can ask about any connection.
            if (null == connection)
                return ConnectionState.NonAccessible;

            ECSession session = connection.Session;

            // "this connection" is not active.
            if (null == session)
                return  ConnectionState.NonAccessible;

            // The collection is keyed in the session by TSignatureType, so each concrete manager
            // subclass keeps its own connection set in a shared session.
            RepositoryConnectionCollection activeConnections;
            // Locking the session object serializes lookups and creation of the per-session
            // collection with PopulateOpenedConnection, which locks the same object.
            lock (session)
            {
                // if there are no active connections then this connection is not active.
                if (!NamedValueAccessor<TSignatureType, RepositoryConnectionCollection>.TryGetFrom(session, out activeConnections)
                        || null == activeConnections)
                    return ConnectionState.NonAccessible;

            }// lock (session)

            // if this connection is not found then it is not active.
            if (!activeConnections.Contains(connection))
                return ConnectionState.Closed;

            // This connection exists and is active.
            return ConnectionState.Open;
        }

        /// <summary>
        /// Make the given connection visible based on all connected sessions.
        /// </summary>
        /// <param name="connection">This connection</param>
        /// <returns></returns>
        public bool PopulateOpenedConnection(RepositoryConnection connection)
        {
            // Opening requires both a connection and a session and throws if either is null,
            // unlike the other members, which return quietly.
            ArgumentChecker.ThrowIfNull(connection, "connection");
            ECSession session = connection.Session;
            ArgumentChecker.ThrowIfNull(session, "connection.Session");

            // find the named value of type RepositoryConnectionCollection
            RepositoryConnectionCollection connections;
            // The check and the create run under one session lock, so two threads opening
            // connections at once cannot each install a separate collection and lose one of them.
            lock (session)
            {
                //First check whether any repository connection collection exists in the session.
                //If not then create a new one and add it to the session.

                if (!NamedValueAccessor<TSignatureType, RepositoryConnectionCollection>.TryGetFrom(session, out connections)
                    || null == connections)
                {
                    connections = new RepositoryConnectionCollection();
                    NamedValueAccessor<TSignatureType, RepositoryConnectionCollection>.SetIn(session, connections);
                }
            }// lock (session)

            // The add runs outside the session lock; the collection takes its own lock. A
            // connection whose ConnectionID is already present is not added again, and false is
            // returned.
            return connections.TryAdd(connection);
        }

        /// <summary>
        /// Hide a connection from all other sessions that may have it visible.
        /// </summary>
        /// <param name="connection">This connection</param>
        /// <returns></returns>
        public bool PopulateClosedConnection(RepositoryConnection connection)
        {
            // A null connection, a null session or no collection all report false, meaning nothing
            // was removed.
            if (null == connection)
                return false;
            ECSession session = connection.Session;
            if (null == session)
                return false;

            // find the named value of type RepositoryConnectionCollection
            RepositoryConnectionCollection connections;
            lock (session)
            {
                //If no connection collection exists it is assumed that the connection doesn't exist.
                //Otherwise try to remove from collection.

                if (!NamedValueAccessor<TSignatureType, RepositoryConnectionCollection>.TryGetFrom(session, out connections)
                    || null == connections)
                    return false;
            }// lock (session)

            // Removal matches by ConnectionID, so a different object with the same ID removes the
            // stored entry.
            return connections.TryRemove(connection);
        }

        /// <summary>
        /// Gets the open connections for the session.
        /// </summary>
        /// <param name="session">This session</param>
        /// <returns></returns>
        public IEnumerable<RepositoryConnection> GetOpenConnections(ECSession session)
        {
            // A null session or a session with no collection yields an empty sequence, never null.
            if (null == session)
                return Enumerable.Empty<RepositoryConnection>();

            // find the named value of type RepositoryConnectionCollection
            RepositoryConnectionCollection connections;
            // Once the lookup finishes, the lock is released and the live collection is returned.
            // Each enumeration takes its own snapshot.
            lock (session)
            {
                // get the connection collection, if there is not one then return an empty set
                if (!NamedValueAccessor<TSignatureType, RepositoryConnectionCollection>.TryGetFrom(session, out connections)
                    || null == connections)
                    return Enumerable.Empty<RepositoryConnection>();
            }// lock (session)

            // return the collection of connections
            return connections;
        }

        /// <summary>
        /// Throws an exception if the connection is not open and active.
        /// </summary>
        public void ThrowIfConnectionClosed(RepositoryConnection connection)
        {
            // Unknown and IsClosed both cause the throw; only IsOpen passes.
            ArgumentChecker.ThrowIfNull(connection, "connection");
            if (GetConnectionState(connection) != ConnectionState.Open)
                throw ThrowingPolicy.Apply(new ClosedRepositoryException(connection.Session, connection.RepositoryIdentifier, connection.ConnectionInfo));
        }
        #endregion
    }
}
