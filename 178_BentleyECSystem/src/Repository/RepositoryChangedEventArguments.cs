using System;
using System.Collections.Generic;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Repository
    {
	/// <summary>
	/// Arguments used for repository changed events.
	/// </summary>
	public class RepositoryChangedEventArguments
        {         
        private RepositoryConnection m_connection;
        private RepositoryChangeClassification m_changeClassification;
        private IList<RepositoryChangeRecord> m_repositoryChangeRecords;

		/// <summary>
		/// Initialize with connection, classification, and RepositoryChangeRecords.
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="classification"></param>
		/// <param name="repositoryChangeRecords"></param>
		public RepositoryChangedEventArguments(RepositoryConnection connection, RepositoryChangeClassification classification, IList<RepositoryChangeRecord> repositoryChangeRecords)
            {
            // Only the connection is required; a null record list is accepted and passed through
            // to handlers.
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            m_connection = connection;
            m_changeClassification = classification;
            // The list is kept by reference, so handlers share and can modify the caller's list.
            m_repositoryChangeRecords = repositoryChangeRecords;
            }

		/// <summary>
		/// The connection associated with the changes.
		/// </summary>
		public RepositoryConnection Connection
            {
            get { return m_connection; }
            }

		/// <summary>
		/// The classification of the changes.
		/// </summary>
		public RepositoryChangeClassification ChangeClassification
            {
            get { return m_changeClassification; }
            }

		/// <summary>
		/// The RepositoryChangeRecords associated with the changes.
		/// </summary>
		public IList<RepositoryChangeRecord> RepositoryChangeRecords
            {
            get { return m_repositoryChangeRecords; }
            }         
        }
    }
