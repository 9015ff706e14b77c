using System.Collections.Generic;

using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// Helpers shared by the plug-in's providers.
    /// </summary>
    internal static class Utility
        {
        /// <summary>
        /// The session's connection to the local computer repository, through which the computer
        /// browser's providers are called. That plug-in opens no connections; it keeps one per
        /// session and reports it as its open connection.
        /// </summary>
        internal static RepositoryConnection GetMyComputerConnection (ECSession session)
            {
            ICollection<RepositoryConnection> connections = RepositoryConnectionServiceFactory.GetService ().GetOpenConnections (session, "Bentley.MyComputerECPlugin", null);
            if (null != connections)
                foreach (RepositoryConnection connection in connections)
                    return connection;
            return null;
            }

        /// <summary>
        /// The instance the key names, read from the connection's instance cache; null when no
        /// instance has the key's id.
        /// </summary>
        internal static IECInstance GetInstanceFromCache (RepositoryConnection connection, ECTypedKey key)
            {
            return InstanceCache.GetInstance (connection).GetInstance (key);
            }
        }
    }
