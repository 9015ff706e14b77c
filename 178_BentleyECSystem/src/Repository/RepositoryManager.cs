using System.Collections.Generic;
using Bentley.Collections;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// Manages all preconfigured repository entries.
    /// </summary>
    public class RepositoryManager : NamedValueAccessor<RepositoryManager, RepositoryManager>
    {
        #region Fields

        /// <summary>
        /// Both lists start empty and are handed out directly, so callers change the manager's
        /// contents in place.
        /// </summary>
        List<RepositoryIdentifier> m_repositoryList;
        List<RepositoryConnection> m_connectionList;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the RepositoryManager class.
        /// </summary>
        public RepositoryManager ()
        {
            m_repositoryList = new List<RepositoryIdentifier> ();
            m_connectionList = new List<RepositoryConnection> ();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the repository list.
        /// </summary>
        public IList<RepositoryIdentifier> RepositoryList
        {
            // The live list is returned, not a copy.
            get { return m_repositoryList; }
        }

        /// <summary>
        /// Gets the connection list.
        /// </summary>
        public IList<RepositoryConnection> ConnectionList
        {
            get { return m_connectionList; }
        }

        #endregion
    }
}
