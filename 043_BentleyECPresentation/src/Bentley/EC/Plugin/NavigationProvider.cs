using System.Collections.Generic;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Exceptions;
using Bentley.EC.AbstractUI;
using System.ComponentModel;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Plugin
    {
    /// <summary>
    /// This base class is intended to be subclassed by a developer when creating a NavigationProvider extension. 
    /// </summary>
    public abstract class NavigationProvider : ECProvider<NavigationServicePolicy>
        {
        /// <summary>
        /// Returns the root nodes of this navigation provider.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="extendedParameters">Extended parameters to use when fetching the nodes</param>
        /// <returns>Returns a PageableContainer of NavNodes.</returns>
        public abstract PageableContainer<NavNode> GetRootNodes(RepositoryConnection connection, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns the children of this NavNode.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="ecNavNode">The NavNode to start from</param>
        /// <param name="pageSize">The page size to use in the returned PageableResult</param>
        /// <param name="extendedParameters">Extended parameters to use when fetching the nodes</param>
        /// <returns>A Container of NavNodes which are all children of the specified NavNode.</returns>
        public abstract PageableContainer<NavNode> GetChildren(RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns the parent of this navigation node.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="ecNavNode">The child NavNode</param>
        /// <param name="extendedParameters">Extended parameters to use when fetching the nodes</param>
        /// <returns>The parent NavNode or null of this is a root node.</returns>
        public abstract NavNode GetParent(RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns a node based on its ECTypedKey
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="key">The ECTypedKey identifying the node to retrieve</param>
        /// <param name="extendedParameters">Extended parameters to use when fetching the node</param>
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
        /// <param name="extendedParameters">Extended parameters to use when fetching the node</param>
        /// <remarks>
        /// This method has LINQ to Indexes enabled. 
        /// To use it, you need to have indexes on the appropriate properties set up and configure the LINQ to Indexes provider.
        /// </remarks>
        /// <returns>The requested node.</returns>
        public virtual NavNode GetNodeFromKey(RepositoryConnection connection, NavNode parentNode, ECTypedKey key, IExtendedParameters extendedParameters)
            {
            // Falls back to the key-only lookup, so a provider that does not override this
            // overload ignores the parent node entirely.
            return GetNodeFromKey(connection, key, extendedParameters);
            }

        /// <summary>
        /// Returns a node based on its moniker.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="moniker">Node moniker</param>
        /// <param name="extendedParameters">Extended parameters to use when fetching the node</param>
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
        /// <param name="extendedParameters">Extended parameters to use when fetching the moniker</param>
        /// <returns>Node moniker.</returns>
        public abstract string GetMonikerByNode(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns the presentation options available for tree nodes based on display classes on which additional tree presentation options classes depend
        /// </summary>
        /// <param name="repositoryConnection">The OPC RepositoryConnection to use</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional filtering criteria, output-only<sup>[<see cref="ECPExtendedParameters"/>]</sup></param>
        /// <returns>Supplemental presentation options classes that depend on provided display classes</returns>
        public virtual ICollection<IECClass> GetTreePresentationOptionsInfo(RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters)
            {
            // Returning null is allowed here; the service skips null or empty results, so a
            // provider with no presentation options needs no override.
            return null;
            }
        }
    }
