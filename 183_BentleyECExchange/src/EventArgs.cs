using System.Collections.Generic;
using Bentley.ECExchange.Differencing;
using Bentley.Exceptions;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;

namespace Bentley.ECExchange
    {
    /// <summary>
    /// Basic class that wraps the repository connection.
    /// </summary>
    public class ConnectionEventArgs : System.EventArgs
        {
        #region Fields
        private readonly RepositoryConnection m_connection;
        #endregion Fields

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <exception cref="System.ArgumentNullException">connection cannot be null</exception>
        public ConnectionEventArgs (RepositoryConnection connection)
            {
            // Checked at construction so RepositoryConnection never returns null to a handler.
            if (connection == null)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("connection"));

            m_connection = connection;
            }

        /// <summary>
        /// Gets the Source RepositoryConnection
        /// </summary>
        /// <value>RepositoryConnection</value>
        public RepositoryConnection RepositoryConnection
            {
            get { return m_connection; }
            }
        }

    /// <summary>
    /// EventArgs for the BeforeDifferencingDiscoverDeleted event
    /// </summary>
    public class DifferencingDiscoverDeletedEventArgs : System.EventArgs
        {
        #region Fields
        private readonly RepositoryConnection m_connection;
        private readonly ObjectSetComparer m_objectSetComparer;
        private readonly List<ECKey> m_deletedInstanceKeys;
        /// <summary>
        /// Starts as an empty list, so a handler can add keys directly without assigning a list
        /// first.
        /// </summary>
        private List<ECKey> m_rejectedKeys = new List<ECKey>();
        /// <summary>
        /// Defaults to false, so unless a handler sets it the deleted instances are still
        /// discovered as usual.
        /// </summary>
        private bool m_handled;
        #endregion Fields

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="objectSetComparer">The comparer</param>
        /// <param name="keys">The deleted keys</param>
        /// <exception cref="System.ArgumentNullException">connection cannot be null</exception>
        /// <exception cref="System.ArgumentNullException">objectSetComparer cannot be null</exception>
        /// <exception cref="System.ArgumentNullException">keys cannot be null</exception>
        public DifferencingDiscoverDeletedEventArgs (RepositoryConnection connection, ObjectSetComparer objectSetComparer, List<ECKey> keys)
            {
            // Each argument is checked before any assignment, so an object that is constructed
            // always holds a connection, a comparer and a key list.
            if (connection == null)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("connection"));
            if (objectSetComparer == null)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("objectSetComparer"));
            if (keys == null)
                throw ThrowingPolicy.Apply (new System.ArgumentNullException ("keys"));

            m_connection = connection;
            m_objectSetComparer = objectSetComparer;
            // Kept by reference, not copied; a handler changing DeletedInstanceKeys changes the
            // caller's list.
            m_deletedInstanceKeys = keys;
            }

        /// <summary>
        /// Gets the RepositoryConnection
        /// </summary>
        /// <value>RepositoryConnection</value>
        public RepositoryConnection RepositoryConnection
            {
            get { return m_connection; }
            }

        /// <summary>
        /// Gets the ObjectSetComparer
        /// </summary>
        /// <value>ObjectSetComparer</value>
        public ObjectSetComparer Comparer
            {
            get { return m_objectSetComparer; }
            }

        /// <summary>
        /// Gets the List of instance keys that were deleted
        /// </summary>
        /// <value>A list with instance keys</value>
        public List<ECKey> DeletedInstanceKeys
            {
            get { return m_deletedInstanceKeys; }
            }

        /// <summary>
        /// Key for instances that should not be deleted
        /// </summary>
        /// <value>A list with instance keys</value>
        public List<ECKey> RejectedKeys
            {
            // Assigning null leaves an empty list rather than null, so code reading RejectedKeys
            // after the event can walk it without a null check.
            set { m_rejectedKeys = value == null ? new List<ECKey>() : value; }
            get { return m_rejectedKeys; }
            }

        /// <summary>
        /// Set handled flag if instances don't need to be discovered
        /// </summary>
        /// <value>true or false</value>
        public bool Handled
            {
            set { m_handled = value; }
            get { return m_handled; }
            }
        }
    }
