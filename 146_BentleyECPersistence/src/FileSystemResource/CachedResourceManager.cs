using System;

using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;


namespace Bentley.EC.Persistence.FileSystemResource
    {
    /// @beginGroup

    ///-------------------------------------------------------------------
    /// All the methods available for the .NET Resource Manager.  This Manager handles
    /// downloading files from the data source, keeping track of what version is locally
    /// cached, pushing files to the repository, applying locks as needed, moving
    /// files, deleting existing files and folders, checking in files, undoing checkouts,
    /// and determining the available instances 
    ///
    /// @bsiclass
    ///-------------------------------------------------------------------
    public abstract class CachedResourceManager : ECResourceManager
        {
        /// <summary>
        /// Set once in the constructor and never reassigned, so the working directory always
        /// belongs to this connection.
        /// </summary>
        string                       m_workingDirectory;
        RepositoryConnection         m_connection;


        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        protected CachedResourceManager (RepositoryConnection connection)
            {
            // A null connection is rejected before the working directory is looked up.
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            m_connection    = connection;
            // The working directory is resolved once from the connection when the manager is
            // built, so later changes in WorkingDirectoryManager don't reach an existing manager.
            m_workingDirectory = WorkingDirectoryManager.Get(connection);
            }


        ///-------------------------------------------------------
        /// @bsimethod
        ///-------------------------------------------------------
        /// @return     The ECRepositoryConnection of this Resource Manager 
        ///-------------------------------------------------------
        public RepositoryConnection Connection
            {
            get { return m_connection; }
            }

        ///-------------------------------------------------------
        /// @bsimethod
        ///------------------------------------------------------------------------
        /// @return     The local working directory of this Resource Manager
        ///------------------------------------------------------------------------
        ///-------------------------------------------------------
        public string WorkingDirectory
            {
            get { return m_workingDirectory; }
            }
        }
        /// @endGroup
    }
