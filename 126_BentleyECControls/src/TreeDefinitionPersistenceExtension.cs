using System;
using System.Collections.Generic;
using System.Drawing;

using Bentley.Collections;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// A <see cref="TreeDefinitionPersistenceExtension"/> facilitates the retrieval and storage of tree definitions to and from arbitrary EC repositories.
    /// </summary>
    /// <remarks>
    /// New custom tree definition persistence extensions may be retrieved through the <see cref="ExtensionDirectory"/> class.
    /// </remarks>
    public abstract class TreeDefinitionPersistenceExtension : IComparable<TreeDefinitionPersistenceExtension>, IComparer<TreeDefinitionPersistenceExtension>
        {
        /// <summary>
        /// The maximum number of connection providers this <see cref="TreeDefinitionPersistenceExtension"/> may support.
        /// </summary>
        public readonly int MAX_CONNECTION_PROVIDER_COUNT = 24;

        /// <summary>
        /// The command name for invoking the menu item for saving this custom configuration to a repository.
        /// </summary>
        public abstract string CommandName { get; }

        /// <summary>
        /// The custom tooltip to display for the command.
        /// </summary>
        public abstract string ToolTipText { get; }

        /// <summary>
        /// Gets the default connection provider for this <see cref="TreeDefinitionPersistenceExtension"/>.
        /// </summary>
        /// <param name="session">
        /// The session with which to associate the connections provided by the returned <see cref="ConnectionProvider"/>.
        /// </param>
        /// <param name="extendedParameters">
        /// An <see cref="IExtendedParameters"/> for all named parameters associated with this request.
        /// </param>
        /// <returns>
        /// Returns the <see cref="ConnectionProvider"/> for this persistence provider.
        /// </returns>
        public abstract ConnectionProvider GetDefaultConnectionProvider (ECSession session, IExtendedParameters extendedParameters);

        /// <summary>
        /// Gets the number of connection providers supported by this <see cref="TreeDefinitionPersistenceExtension"/>.
        /// </summary>
        /// <remarks>
        /// This property should be overridden only if more than one connection provider is supported by
        /// this <see cref="TreeDefinitionPersistenceExtension"/>.
        /// </remarks>
        public abstract int ConnectionProviderCount { get; }

        /// <summary>
        /// Gets all connection providers implemented by this <see cref="TreeDefinitionPersistenceExtension"/>.
        /// </summary>
        /// <param name="session">
        /// The session with which to associate the returned connection providers.
        /// </param>
        /// <param name="extendedParameters">
        /// An <see cref="IExtendedParameters"/> for all named parameters associated with this request.
        /// </param>
        /// <returns>
        /// An <see cref="IEnumerable{ConnectionProvider}"/> containing the the connection providers for tree definitions this
        /// <see cref="TreeDefinitionPersistenceExtension"/> supports.
        /// </returns>
        /// <remarks>
        /// If this <see cref="TreeDefinitionPersistenceExtension"/> supports more than one connection provider, it should override this method
        /// to return all the connection providers as well as the <see cref="ConnectionProviderCount"/> property and <i>not</i> override the
        /// <see cref="GetDefaultConnectionProvider"/> method. Otherwise the base implementation will suffice.
        /// </remarks>
        public virtual IEnumerable<ConnectionProvider> GetConnectionProviders (ECSession session, IExtendedParameters extendedParameters)
            {
            // Wraps the single default provider. Subclasses with several providers override this
            // method instead.
            return new List<ConnectionProvider> (1)  { GetDefaultConnectionProvider (session, extendedParameters) };
            }

        /// <summary>
        /// The <see cref="Image"/> to display next to the toolbar command. 
        /// </summary>
        public virtual Image ToolbarImage
            {
            get
                {
                return Resource.Save;
                }
            }

        /// <summary>
        /// Determines whether this persistence provider is enabled.
        /// <para/>
        /// A persistence provider may not be enabled for many reasons. For example it may be intended for internal use only, or the repository may not be configured.
        /// </summary>
        /// <returns>
        /// Returns <b>true</b> if the persistence provider is enabled.
        /// </returns>
        /// <remarks>
        /// This base implementation always returns true. Subclasses of <see cref="TreeDefinitionPersistenceExtension"/> should override if
        /// they wish to provide custom <see cref="TreeDefinition"/> load/save behavior.
        /// </remarks>
        public virtual bool IsEnabled ()
            {
            return true;
            }

        /// <summary>
        /// An integer indicating the priority with which this <see cref="TreeDefinitionPersistenceExtension"/>
        /// should be loaded (prior to other <see cref="TreeDefinitionPersistenceExtension"/>s. The lower the number,
        /// the higher the priority.
        /// </summary>
        public virtual int LoadingPriority
            {
            get
                {
                return 0;
                }
            }


        #region IComparable, IComparer implementation 

        /// <summary>
        /// Used to compare against other <see cref="TreeDefinitionPersistenceExtension"/>s to establish Load priority order.
        /// </summary>
        /// <param name="first">The first <see cref="TreeDefinitionPersistenceExtension"/> to compare</param>
        /// <param name="second">The second <see cref="TreeDefinitionPersistenceExtension"/> to compare</param>
        public int Compare (TreeDefinitionPersistenceExtension first, TreeDefinitionPersistenceExtension second)
            {
            // Only LoadingPriority is compared. Equal priorities give 0.
            if (first.LoadingPriority > second.LoadingPriority)
                return 1;
            else if (first.LoadingPriority < second.LoadingPriority)
                return -1;
            else
                return 0;
            }

        /// <summary>
        /// Used to compare against other <see cref="TreeDefinitionPersistenceExtension"/>s to establish Load priority order.
        /// </summary>
        /// <param name="other">The other <see cref="TreeDefinitionPersistenceExtension"/> to compare against this one</param>
        public int CompareTo (TreeDefinitionPersistenceExtension other)
            {
            // This is the comparison List.Sort uses when Persistence orders extensions for
            // loading.
            return Compare (this, other);
            }

        #endregion 

        /// <summary>
        /// Represents an object that will set up and maintain a valid repository connection.
        /// </summary>
        public abstract class ConnectionProvider
            {
            /// <summary>
            /// A method to load and open repository connections using a session.
            /// </summary>
            /// <param name="session">
            /// The session with which to associate the connections provided by this provider.
            /// </param>
            /// <param name="extendedParameters">
            /// An <see cref="IExtendedParameters"/> for all named parameters associated with this request.
            /// </param>
            public abstract List<RepositoryConnection> OpenConnections (ECSession session, IExtendedParameters extendedParameters);

            /// <summary>
            /// The command name for invoking the menu item for saving this custom configuration to a repository.
            /// </summary>
            public virtual string CommandName
                {
                get
                    {
                    return "TreeDefinitionPersistenceConnectionProvider";
                    }
                }

            /// <summary>
            /// Indicates whether this connection provider will be used read-only.
            /// </summary>
            /// <remarks>
            /// This method should return false only if your provider will be accessing connections that require security
            /// privileges higher than just read-only access.
            /// </remarks>
            public virtual bool IsReadOnly
                {
                get
                    {
                    // Read-only by default. A provider whose store is written to overrides this to
                    // false, as the file-based one below does.
                    return true;
                    }
                }
            }
        }

    #region - FSR Implementation of the TDPE -
    /// <summary>
    /// Built-in store backed by a repository path taken from the app settings. It is used when no
    /// extension is registered and is enabled only while that setting is non-empty.
    /// </summary>
    internal class FSRTreeDefinitionPersistenceExtension : TreeDefinitionPersistenceExtension
        {
        /// <summary>
        /// The command name for invoking the menu item for saving this custom configuration to a repository.
        /// </summary>
        public override string CommandName
            {
            get
                {
                return LocalizedStrings.DefaultTreeDefinitionRepositoryName;
                }
            }

        /// <summary>
        /// The custom tooltip to display for the command.
        /// </summary>
        public override string ToolTipText
            {
            get
                {
                return LocalizedStrings.DefaultTreeDefinitionRepositoryToolTip;
                }
            }

        /// <summary>
        /// Gets the default connection provider for this <see cref="TreeDefinitionPersistenceExtension"/>.
        /// </summary>
        /// <param name="session">
        /// The session with which to associate the connections provided by the returned <see cref="ConnectionProvider"/>.
        /// </param>
        /// <param name="extendedParameters">
        /// An <see cref="IExtendedParameters"/> for all named parameters associated with this request.
        /// </param>
        /// <returns>
        /// Returns the <see cref="ConnectionProvider"/> for this persistence provider.
        /// </returns>
        public override ConnectionProvider GetDefaultConnectionProvider (ECSession session, IExtendedParameters extendedParameters)
            {
            // Returns a new provider on every call. It holds no state and reads the path setting
            // only when connections are opened.
            return new FSRConnectionProvider ();
            }

        /// <summary>
        /// Gets the number of connection providers supported by this <see cref="TreeDefinitionPersistenceExtension"/>.
        /// </summary>
        /// <remarks>
        /// This property should be overridden only if more than one connection provider is supported by
        /// this <see cref="TreeDefinitionPersistenceExtension"/>.
        /// </remarks>
        public override int ConnectionProviderCount
            {
            get
                {
                // Zero when disabled, so no provider is reported for an unconfigured store.
                if (!IsEnabled ())
                    return 0;
                else
                    return 1;
                }
            }

        #region TreeDefinitionPersistenceExtension Members

        public override bool IsEnabled ()
            {
            // The setting is read on every call, so a change to it takes effect at the next check.
            return (!string.IsNullOrEmpty (ConfigurationRoot.GetAppSetting (FSRConnectionProvider.DEFAULT_TREE_DEFINITION_REPOSITORYPATH_KEY)));
            }

        public override int LoadingPriority
            {
            get
                {
                // Compared against other extensions' LoadingPriority when ordering. The base
                // default is 0.
                return 2;
                }
            }

        #endregion
        #region - The FSR Connection Provider -

        internal class FSRConnectionProvider : ConnectionProvider
            {
            #region - Constants-

            /// <summary>
            /// Provider id passed to the connection service when the repository path is opened.
            /// </summary>
            protected const string DEFAULT_PROVIDERID = "Bentley.FsrECPlugin";
            /// <summary>
            /// App setting key holding the repository connection string. IsEnabled and
            /// OpenConnections both read it.
            /// </summary>
            public const string DEFAULT_TREE_DEFINITION_REPOSITORYPATH_KEY = "DefaultTreeDefinitionRepositoryPath";

            #endregion

            public override bool IsReadOnly
                {
                get
                    {
                    // Writable, because SaveTreeDefinitions deletes and adds instances through
                    // these connections.
                    return false;
                    }
                }

            public override List<RepositoryConnection> OpenConnections (ECSession session, IExtendedParameters extendedParameters)
                {
                RepositoryConnectionService connService = RepositoryConnectionServiceFactory.GetService ();
                string connString = ConfigurationRoot.GetAppSetting (DEFAULT_TREE_DEFINITION_REPOSITORYPATH_KEY);

                // return null if nothing is to be loaded
                if (string.IsNullOrEmpty (connString))
                    return null;

                // Exactly one connection per call. The caller owns it and must close it, as
                // Persistence.CloseAllRepositories does. Failures from Open propagate.
                return new List<RepositoryConnection> () { connService.Open (session, DEFAULT_PROVIDERID, connString, null, extendedParameters) };
                }
            }
            #endregion
        }
    #endregion
    }
