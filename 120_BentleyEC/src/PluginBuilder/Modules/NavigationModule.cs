using System;
using System.Collections.Generic;
using System.Linq;

using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Navigation;
using Bentley.Exceptions;


namespace Bentley.EC.PluginBuilder.Modules
{
    /// <summary>
    /// Navigation is used to navigate EC Instances in a tree view structure.  
    /// The root node is a Fake NavNode, because the navigation provider serves 
    /// up many connections which have many root NavNodes. The children of the 
    /// fake NavNode are the actual root NavNodes in each connection. From there 
    /// the children of those NavNodes are not 'fake'.
    /// </summary>
    public abstract class NavigationModule : ECModule
    {
        /// <summary>
        /// Fetches the root nodes of the navigation tree.
        /// </summary>
        /// <param name="connection">The current repository connection</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        /// <returns>List of root nodes</returns>
        public abstract PageableContainer<NavNode> GetRootNodes(RepositoryConnection connection,
                                                                        IExtendedParameters extendedParameters);

        /// <summary>
        /// Fetches the children of a parent node. The pageSize is used for paging, not limiting.  It is basically a suggestion of how big a page should be.
        /// </summary>
        /// <param name="connection">The current repository connection</param>
        /// <param name="ecNavNode">The current node</param>
        /// <param name="pageSize">Requested page size.</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        /// <returns>List of child nodes</returns>
        public abstract PageableContainer<NavNode> GetChildren(RepositoryConnection connection, NavNode ecNavNode, int pageSize,
                                                                        IExtendedParameters extendedParameters);

        /// <summary>
        /// Gets the NavNode that represents the parent of the passed in ecNavNode.
        /// </summary>
        /// <param name="connection">The current repository connection</param>
        /// <param name="ecNavNode">The current node</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        /// <returns>The parent of ecNavNode (otherwise null</returns>
        public abstract NavNode GetParent(RepositoryConnection connection, NavNode ecNavNode, 
                                            IExtendedParameters extendedParameters);

        /// <summary>
        /// GetMoniker - provides a unique identifier for any NavNode in the hierarchy.  You are 
        /// encouraged to NavNode.Update the Nodes Name.
        /// </summary>
        /// <param name="connection">The current repository connection</param>
        /// <param name="navNode">The current node</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        /// <returns></returns>
        public abstract string GetMonikerByNode(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters);

        /// <summary>
        /// Finds the NavNode -- if it is available within the context of the ECPlugin -- that is represented by the moniker.
        /// </summary>
        /// <param name="connection">The current repository connection</param>
        /// <param name="moniker">The moniker of the node you want to get</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        /// <returns>A NavNode with the matching moniker.</returns>
        public abstract NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker,
                                                                           IExtendedParameters extendedParameters);

        /// <summary>
        /// Creates or gets the NavNode from a key.  If it can't be created or found it returns null.
        /// </summary>
        /// <remarks>
        /// This method does not specify a parent node, therefore it must quickly find the NavNode with
        /// minimal resources. The key may not be a known instance key.  To find the NavNode for a key use GetNodeFromKey(.., .., key, ..).
        /// </remarks>
        /// <param name="connection">The current repository connection</param>
        /// <param name="key">The current node's key</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        /// <returns></returns>
        public abstract NavNode GetNodeFromKey(RepositoryConnection connection, ECTypedKey key,
                                                                        IExtendedParameters extendedParameters);

        /// <summary>
        /// Retrieves the node that has the ECTypedKey that is passed in under the given parent node.
        /// </summary>
        /// <remarks>
        /// By default this calls GetNodeFromKey(connection, key, extendedParameters). The key may not be a known instance key.
        /// </remarks>
        /// <param name="connection">The connection to work this under</param>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="key">The key</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        /// <returns></returns>
        public virtual NavNode GetNodeFromKey(RepositoryConnection connection, NavNode parentNode, ECTypedKey key,
                                                                        IExtendedParameters extendedParameters)
        {
            // The parent node is ignored by default. Override this when a key can only be resolved
            // cheaply or correctly under a known parent.
            return GetNodeFromKey(connection, key, extendedParameters);
        }

        /// <summary>
        /// Gets Navigator Tree Presentation option information.
        /// </summary>
        /// <param name="connection">The connection to work this under</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        /// <returns>The classes that hold the tree navigation option information (null by default).</returns>
        public virtual ICollection<IECClass> GetTreePresentationOptionsInfo(RepositoryConnection connection,
                                                                          IExtendedParameters extendedParameters)
        {
            // Null means the module offers no tree presentation options; callers must accept null,
            // not an empty collection.
            return null;
        }

        /// <summary>
        /// UpdateNodes : gets the updated nodes for child of a parent node.  If the modules does not support dynamic updates 
        /// then the module doesn't need to override this method.
        /// </summary>
        /// <param name="parentNode">parent node.</param>
        /// <param name="childNodeContainer">childnode collection.</param>
        /// <param name="mapIndexes">given back list of indexes which were updated.</param>
        /// <param name="instanceChangeRecords">InstanceChanges to Nodes and their children.</param>
        /// <param name="relationshipChangeRecords">RelationshipChanges to Nodes and their children. </param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        /// <returns>HierarchyUpdateStatus to identify the hierarchy is:Valid;ValidChanged;Invalid</returns>
        public virtual HierarchyUpdateStatus UpdateNodes(NavNode parentNode,
                                                            ref PageableContainer<NavNode> childNodeContainer,
                                                            out IList<int> mapIndexes,
                                                            IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords,
                                                            IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords,
                                                            IExtendedParameters extendedParameters)
        {
            // Modules that do not override this throw NotSupportedException, so callers must
            // expect it when dynamic updates are not implemented.
            throw ThrowingPolicy.Apply(new NotSupportedException("Module does not support nodes update."));
        }
    }
}
