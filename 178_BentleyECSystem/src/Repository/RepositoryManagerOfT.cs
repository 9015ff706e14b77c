using System.Collections.Generic;
using Bentley.Collections;

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// The self-referencing constraint makes T the concrete manager type, which is passed to the
    /// base as both type arguments.
    /// </summary>
    public abstract class RepositoryManager<T> : NamedValueAccessor<T, T> where T : RepositoryManager<T>
        {
        #region Members
        private List<RepositoryIdentifier> m_repositoryList;
        private List<RepositoryConnection> m_connectionList;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="RepositoryManager{T}"/> class.
        /// </summary>
        protected RepositoryManager ()
            {
            // Both lists are created here and never replaced, so the properties never return null.
            m_repositoryList = new List<RepositoryIdentifier> ();
            m_connectionList = new List<RepositoryConnection> ();
            }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the repository list.
        /// </summary>
        /// <value>The repository list.</value>
        public IList<RepositoryIdentifier> RepositoryList
            {
            // Returns the live list, so callers add and remove repositories directly; no
            // synchronization is done here.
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
