using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Plugin
    {
    /// -----------------------------------------------------------------------------
    /// <summary>
    /// Manages the state of the repository connections of a plug-in.
    /// </summary>
    /// -----------------------------------------------------------------------------
    public interface IRepositoryConnectionManager
        {
        /// <summary>
        /// if connection is null then it will report error else call the following methods on connection
        /// PopulateOpenedConnection
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        bool PopulateOpenedConnection (RepositoryConnection connection);

        /// <summary>
        /// if connection is null then it will report error, 
        /// if connection already closed then it will report error, 
        /// if pluginId in connection doesn't match with from this manager then it will report error, 
        /// if connection is valid then it will call the following methods on connection.
        /// PopulateClosedConnection
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        bool PopulateClosedConnection (RepositoryConnection connection);

        /// <summary>
        /// if connection is already opened then it will return Opened else Closed
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        ConnectionState GetConnectionState (RepositoryConnection connection);
        /// <summary>
        /// For a given ECSession, query the list of all open RepositoryConnections.
        /// </summary>
        /// <param name="session">The session that contains the connections</param>
        /// <returns></returns>
        IEnumerable<RepositoryConnection> GetOpenConnections (ECSession session);
        /// <summary>
        /// Throws if the connection is closed.
        /// </summary>
        /// <param name="connection"></param>
        void ThrowIfConnectionClosed (RepositoryConnection connection);
        }
    }
