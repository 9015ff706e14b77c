using System.Collections.Generic;
using Bentley.ECSystem;
using Bentley.EC.Persistence;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Collections;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.ServiceModel.Localization;
using Bentley.Logging;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// Defines the behavior of a NavigationService
    /// </summary>
    public abstract class NavigationService : ECService<NavigationServicePolicy, NavigationProvider>
        {
        /// <summary>
        /// Returns the root nodes of the OPC tree.
        /// </summary>
        /// <param name="session">The ECSession</param>
        /// <param name="pageSize">The page size to use for the returned data</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <returns>Returns a PageableContainer of NavNodes.</returns>
        public abstract PageableContainer<NavNode> GetRootNodes(ECSession session, int pageSize, IExtendedParameters extendedParameters);
        
        /// <summary>
        /// Returns the children of the specified node.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="ecNavNode">The node</param>
        /// <param name="pageSize">The page size to use for the returned data</param>
        /// <returns>Returns a PageableContainer of NavNodes.</returns>
        public abstract PageableContainer<NavNode> GetChildren(RepositoryConnection connection, NavNode ecNavNode, int pageSize);

        /// <summary>
        /// Returns the children of the specified node.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="ecNavNode">The node</param>
        /// <param name="pageSize">The page size to use for the returned data</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <returns>Returns a PageableContainer of NavNodes.</returns>
        public abstract PageableContainer<NavNode> GetChildren(RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns the parent of the specified node.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="ecNavNode">The node</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <returns>Returns a NavNode.</returns>
        public abstract NavNode GetParent(RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns a node based on its ECTypedKey
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="key">The ECTypedKey identifying the node to retrieve</param>
        /// <remarks>
        /// This method has LINQ to Indexes enabled.
        /// To use it, you need to have indexes on the appropriate properties set up and configure the LINQ to Indexes provider.
        /// </remarks>
        /// <returns>The requested node.</returns>
        public abstract NavNode GetNodeFromKey(RepositoryConnection connection, ECTypedKey key);

        /// <summary>
        /// Returns a node based on its ECTypedKey
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="key">The ECTypedKey identifying the node to retrieve</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <remarks>
        /// This method has LINQ to Indexes enabled.
        /// To use it, you need to have indexes on the appropriate properties set up and configure the LINQ to Indexes provider.
        /// </remarks>
        /// <returns>The requested node.</returns>
        public abstract NavNode GetNodeFromKey(RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns a node based on its ECTypedKey
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="parentNode">The parent of the requested node</param>
        /// <param name="key">The ECTypedKey identifying the node to retrieve</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <returns>The requested node.</returns>
        public abstract NavNode GetNodeFromKey(RepositoryConnection connection, NavNode parentNode, ECTypedKey key, IExtendedParameters extendedParameters);
        
        /// <summary> 
        /// Returns a node based on its moniker. 
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="moniker">The node moniker.</param>
        /// <remarks>
        /// This method has LINQ to Indexes enabled.
        /// To use it, you need to have indexes on the appropriate properties set up and configure the LINQ to Indexes provider.
        /// </remarks> 
        /// <returns>The requested node.</returns>
        public abstract NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker);

        /// <summary> 
        /// Returns a node based on its moniker. 
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="moniker">The node moniker.</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <remarks>
        /// This method has LINQ to Indexes enabled.
        /// To use it, you need to have indexes on the appropriate properties set up and configure the LINQ to Indexes provider.
        /// </remarks> 
        /// <returns>The requested node.</returns>
        public abstract NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns a moniker based on a node passed in.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="navNode">The requested node.</param>
        /// <returns>Node moniker.</returns>
        public abstract string GetMonikerByNode(RepositoryConnection connection, NavNode navNode);

        /// <summary>
        /// Returns a moniker based on a node passed in.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="navNode">The requested node.</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <returns>Node moniker.</returns>
        public abstract string GetMonikerByNode(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns the path to the node. Each element of the path is separated with a backslash. 
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="navNode">The requested node.</param>
        /// <returns>Returns the path to the node.</returns>
        public abstract string GetDisplayPath(RepositoryConnection connection, NavNode navNode);

        /// <summary>
        /// Returns the path to the node. Each element of the path is separated with a backslash. 
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="navNode">The requested node.</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <returns>Returns the path to the node.</returns>
        public abstract string GetDisplayPath(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns the presentation options available for tree nodes based on display classes on which additional tree presentation options classes depend
        /// </summary>
        /// <param name="repositoryConnection">The OPC RepositoryConnection to use</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional filtering criteria, output-only<sup>[<see cref="ECPExtendedParameters"/>]</sup></param>
        /// <returns>Supplemental presentation options classes that depend on provided display classes</returns>
        public abstract ICollection<IECClass> GetTreePresentationOptionsInfo(RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters);


        /// <summary>
        /// Returns the presentation options available for tree nodes based on display classes on which additional tree presentation options classes depend
        /// </summary>
        /// <param name="repositoryConnection">The OPC RepositoryConnection to use</param>
        /// <returns>Supplemental presentation options classes that depend on provided display classes</returns>
        public virtual ICollection<IECClass> GetTreePresentationOptionsInfo(RepositoryConnection repositoryConnection) { return GetTreePresentationOptionsInfo(repositoryConnection, null); }

        /// <summary>
        /// Base constructor
        /// </summary>
        public NavigationService() 
            { }

        /// <summary>
        /// Initialization constructor
        /// </summary>
        /// <param name="providers">The providers</param>
        public NavigationService(System.Collections.Generic.IList<NavigationProvider> providers)
            : base(providers)
            { }

        /// <summary>
        /// Returns the ECNavNode representing an OPC RepositoryConnection
        /// </summary>
        /// <param name="repositoryConnection">The RepositoryConnection</param>
        /// <returns>Returns a NavNode </returns>
        public virtual NavNode GetRepositoryConnectionNode(RepositoryConnection repositoryConnection)
            {
            // Returns the same node each time for a given connection, because the factory caches
            // it on the connection.
            return RepositoryRootNavNodeFactory.Get(repositoryConnection);
            }
        }
    }
