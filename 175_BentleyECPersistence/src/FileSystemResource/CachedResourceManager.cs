using System;
using Bentley.Logging;
using Bentley.EC.Persistence.FileSystemResource;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.ECSystem;
using System.Xml.XPath;

namespace Bentley.EC.Persistence.FileSystemResource
    {
    /// <summary>
    /// Abstracts a system that is not managed by the framework and is capable of working on instances of its supported schemas.
    /// This one also uses a local working directory for r/w purposes.
    /// </summary>
    public abstract class CachedResourceManager : ECResourceManager
        {
        private string m_workingDirectory;
        private RepositoryConnection m_connection;
        /// <summary>
        /// The connection is required. Its working directory is resolved once here and cached for
        /// the manager's lifetime.
        /// </summary>
        protected CachedResourceManager (RepositoryConnection connection) 
            {
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            m_connection = connection;
            // Resolved through WorkingDirectoryManager only after the null check, so it is never
            // asked about a null connection.
            m_workingDirectory = WorkingDirectoryManager.Get(connection);
            } 
        
        /// <summary>
        /// Gets the connection along which this session runs on.
        /// </summary>
        public RepositoryConnection Connection { get { return m_connection; } }

        /// <summary>
        /// Gets the host working directory used by this resource manager. All files defined and persistent in instances of this resource manager's supported schemas will be LOCATED IN THE GIVEN DIRECTORY!!
        /// </summary>
        public string WorkingDirectory {get {return m_workingDirectory;}}
        }
    }
