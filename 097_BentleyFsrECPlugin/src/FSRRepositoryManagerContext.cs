/*
 * Holds per-session state for the file system repository provider. The provider attaches it to a
 * session with SetIn and reads it back with TryGetFrom.
 */
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem;

namespace Bentley.FsrECPlugin
    {
    class FSRRepositoryManagerContext : NamedValueAccessor<FSRRepositoryManagerContext, FSRRepositoryManagerContext>
        {
        /// <summary>
        /// Both lists are created eagerly and handed out by reference, so the provider adds and
        /// removes entries directly through the properties.
        /// </summary>
        private List<RepositoryIdentifier> m_repositoryList = new List<RepositoryIdentifier>();
        private List<RepositoryConnection> m_connectionList = new List<RepositoryConnection>();

        public List<RepositoryIdentifier> RepositoryList { get { return this.m_repositoryList; } }
        public List<RepositoryConnection> ConnectionList { get { return this.m_connectionList; } }
        }
    }
