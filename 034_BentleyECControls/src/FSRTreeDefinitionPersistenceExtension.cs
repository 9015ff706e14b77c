using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Default implementation of a Tree Definition Persistence Extension. Use this to store tree definitions 
    /// to a file-system repository. See <see cref="DefaultTreeDefinitionRepositoryName"/> for details.
    /// This can be subclassed to provide other persistence mechanisms, such as database persistence.
    /// </summary>
    public class FSRTreeDefinitionPersistenceExtension : TreeDefinitionPersistenceExtension
    {
        #region Work Members

        /// <summary>
        /// The name that is displayed in "File/Open Layout" menu, and the dialog window.
        /// </summary>
        public override string CommandName
        {
            get { return LocalizedStrings.DefaultTreeDefinitionRepositoryName; }
        }

        /// <summary>
        /// The name that is displayed as the tooltip in "File/Open Layout" dialog window when the user hovers over the name.
        /// </summary>
        public override string ToolTipText
        {
            get { return LocalizedStrings.DefaultTreeDefinitionRepositoryToolTip; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Get the default connection provider that provides access to the open file-system repository.
        /// </summary>
        /// <param name="session">Session for the ECPlugin</param>
        /// <param name="extendedParameters">Extended parameters</param>
        /// <returns>The default connection provider to this tree definition</returns>
        public override ConnectionProvider GetDefaultConnectionProvider(ECSession session, IExtendedParameters extendedParameters)
        {
            // A new provider is created on each call; it holds no state and reads the path again
            // when it opens.
            return new FSRConnectionProvider() as ConnectionProvider;
        }

        /// <summary>
        /// Returns 1 if this service is enabled. If it is not enabled, 0 is returned.
        /// </summary>
        public override int ConnectionProviderCount
        {
            get
            {
                // Reports zero providers while no repository path is configured, matching
                // IsEnabled.
                if (!IsEnabled())
                {
                    return 0;
                }

                return 1;
            }
        }
        
        /// <summary>
        /// Is this service enabled.
        /// This service is enabled if and only if the "DefaultTreeDefinitionRepositoryPath" is defined
        /// in ECSessionConfiguration.
        /// </summary>
        /// <returns>Please see implementation notes above</returns>
        public override bool IsEnabled()
        {
            // Reads the setting again on every call, so a changed configuration takes effect
            // without restarting.
            string savedRepository = ConfigurationRoot.GetAppSetting(FSRConnectionProvider.DEFAULT_TREE_DEFINITION_REPOSITORYPATH_KEY);
            return !(String.IsNullOrEmpty(savedRepository));
        }

        /// <summary>
        /// Get the loading priority of this instance.
        /// </summary>
        public override int LoadingPriority
        {
            get
            {
                // Priority 2 sorts this store ahead of extensions that keep the base value of 0.
                return 2;
            }
        }
        #endregion
        #region FSRConnectionProvider
        /// <summary>
        /// Writable provider that opens the single file-system repository named by the configured
        /// path.
        /// </summary>
        internal class FSRConnectionProvider : ConnectionProvider
        {
            #region Work Fields

            /// <summary>
            /// The provider id for the default file system repository.
            /// </summary>
            protected const string DEFAULT_PROVIDERID = "Bentley.FsrECPlugin";

            /// <summary>
            /// The options key for the open tree definition repository path and file name.
            /// </summary>
            public const string DEFAULT_TREE_DEFINITION_REPOSITORYPATH_KEY = "DefaultTreeDefinitionRepositoryPath";

            #endregion            

            #region Overrides

            /// <summary>
            /// Overriden to specify that this provider is not read-only.
            /// </summary>
            public override bool IsReadOnly
            {
                // Not read-only, so the UI offers Save for layouts in this repository.
                get { return false; }
            }

            /// <summary>
            /// Opens and returns the conenction that points to the default tree definition repository.
            /// Derived classes may implement specific RepositroyConnecitonProvider wrappers that perform the open and setting
            /// of other attributes before handing off the reopsitory to the TreeDefinitionRepositoryExtension.
            /// </summary>
            /// <param name="session">The session.</param>
            /// <returns>An RCP to the default repository.</returns>
            public override List<RepositoryConnection> OpenConnections(ECSession session, IExtendedParameters extendedParameters)
            {
                RepositoryConnectionService repositoryConnectionService = RepositoryConnectionServiceFactory.GetService();

                // Get the name of the open file
                string repositoryPath = ConfigurationRoot.GetAppSetting(DEFAULT_TREE_DEFINITION_REPOSITORYPATH_KEY);

                // Returns null, not an empty list, when the path is unset; callers must check for
                // null.
                if (String.IsNullOrEmpty(repositoryPath))
                {
                    return null;
                }

                List<RepositoryConnection> connections = new List<RepositoryConnection>();

                // Opens with the file-system plugin id and the configured path; an open failure
                // raises from the service and no list is returned.
                connections.Add(repositoryConnectionService.Open(session, DEFAULT_PROVIDERID, repositoryPath, null, extendedParameters));
                return connections;
            }

            #endregion
        }

        #endregion FSRConnectionProvider

    }
}
