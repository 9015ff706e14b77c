using System;
using System.Collections.Generic;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;


namespace Bentley.EC.Plugin
{
    /// <summary>
    /// This class is a collection of connections.  This class is used in the RepositoryConnectionManager, therefore
    /// attempts to enforce thread safety on all known connections.  However only PluginConnections use this class
    /// and must.  If you use this class outside of the scope of PluginConnection then you will have to create your 
    /// own thread safety.
    /// </summary>
    public class RepositoryConnectionCollection : IEnumerable<RepositoryConnection>
    {
        /// <summary>
        /// Returns all of the connections.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<RepositoryConnection> GetEnumerator()
        {
            // return a duplicate of the collection so that clients can enumerate safely.
            IEnumerable<RepositoryConnection> connections;
            lock (m_connections)
            {
                // The copy is taken under the lock, and the returned enumerator walks that copy.
                // Adds or removes during enumeration therefore do not invalidate it, but they are
                // not seen either.
                connections = new List<RepositoryConnection>(m_connections);
            }// lock (m_connections)
            return connections.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator goes through the same snapshot.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// adds a connection, but only if it is unique.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public bool TryAdd(RepositoryConnection connection)
        {
            // Null is rejected before locking, and false is returned.
            if (null == connection)
                return false;
            lock (m_connections)
            {
                // HashSet.Add returns false for a duplicate ConnectionID, so this reports whether
                // the connection was new.
                return m_connections.Add(connection);
            }// lock (m_connections)
        }

        /// <summary>
        /// Returns true if the connection is in the collection.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public bool Contains(RepositoryConnection connection)
        {
            if (null == connection)
                return false;
            lock (m_connections)
            {
                return m_connections.Contains(connection);
            }
        }

        /// <summary>
        /// Removes the connection from the collection (if it is in the collection).
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public bool TryRemove(RepositoryConnection connection)
        {
            if (null == connection)
                return false;
            lock (m_connections)
            {
                return m_connections.Remove(connection);
            }// lock (m_connections)
        }

        /// <summary>
        /// The HashSet uses the ConnectionID comparer, not reference equality, which defines what a
        /// duplicate is. Every access to it locks on the set itself.
        /// </summary>
        readonly HashSet<RepositoryConnection> m_connections = new HashSet<RepositoryConnection>(RepositoryConnectionEqualityComparer.Instance);
    }

    /// <summary>
    /// Distinct sessions are based on the identifier strings, and that's it.
    /// </summary>
    public sealed class RepositoryConnectionEqualityComparer : IEqualityComparer<RepositoryConnection>
    {
        /// <summary>
        /// Static instance.
        /// </summary>
        public static RepositoryConnectionEqualityComparer Instance
        {
            get
            {
                return s_singleton.Value;
            }
        }

        /// <summary>
        /// The private constructor forces use of the shared Instance, since the comparer holds no
        /// state.
        /// </summary>
        private RepositoryConnectionEqualityComparer() { }

        /// <summary>
        /// Return true of the connection ID for both matches
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(RepositoryConnection x, RepositoryConnection y)
        {
            // This covers the same reference and both null. A single null then falls to the next
            // check as unequal.
            if (x == y)
                return true;
            if (null == x || null == y)
                return false;
            // The comparison is ordinal and case sensitive, so IDs that differ only in case are
            // distinct connections.
            return string.Equals(x.ConnectionID, y.ConnectionID, StringComparison.Ordinal);
        }

        /// <summary>
        /// Get the hash code for this connection's connection ID
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(RepositoryConnection obj)
        {
            // A null connection and a null ConnectionID both hash to 0, which stays consistent
            // with Equals treating two null IDs as equal.
            if (null == obj)
                return 0;
            string connectionID = obj.ConnectionID;
            if (null == connectionID)
                return 0;
            return connectionID.GetHashCode();
        }

        /// <summary>
        /// The factory lambda is needed because the constructor is private, and the Lazy default
        /// constructor could not call it.
        /// </summary>
        static Lazy<RepositoryConnectionEqualityComparer> s_singleton
            = new Lazy<RepositoryConnectionEqualityComparer>(() => new RepositoryConnectionEqualityComparer());
    }

}
