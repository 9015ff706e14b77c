using Bentley.Collections;

namespace Bentley.ECSystem.Repository
    {
	/// <summary>
	/// Used to communicate a changed object or entity change between connections that represent the same repository.
	/// </summary>
	public class RepositoryChangeRecord : IExtendable
        {
        /// <summary>
        /// Left null until a value is first set; the setter accessor receives it by ref so it can
        /// be created on demand.
        /// </summary>
        private OptimizedDictionary<object> m_extendedData;
        private RepositoryIdentifier m_repositoryIdentifier;

		/// <summary>
		/// Initialize with a RepositoryIdentifier for the object or entity that changed.
		/// </summary>
		/// <param name="id"></param>
		public RepositoryChangeRecord(RepositoryIdentifier id)
            {
            m_repositoryIdentifier = id;
            }

		/// <summary>
		/// The RepositoryIdentifier.
		/// </summary>
		public RepositoryIdentifier RepositoryId
            {
            get { return m_repositoryIdentifier; }
            }

        /// <summary>
        /// Get an IAddAndSetNamedValues object to add/set values in this RepositoryChangeRecord's extended data.
        /// </summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get { return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData); }
            }

        /// <summary>
        /// Get an IReadAndRemoveNamedValues object to enumerate, access, and remove values in this RepositoryChangeRecord's extended data.
        /// </summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            // Passes the field as it stands, which may be null when nothing has been set yet.
            get { return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData); }
            }         
        }
    }
