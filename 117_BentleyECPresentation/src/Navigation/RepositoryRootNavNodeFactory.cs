using System;

using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Presentation.Navigation;

namespace Bentley.EC.Presentation.Navigation
{
    /// <summary>
    /// Static class to create a NavNode for a RepositoryConnection
    /// </summary>
    internal static class RepositoryRootNavNodeFactory
    {
        /// <summary>
        /// Get a NavNode for a RepositoryConnection
        /// </summary>
        /// <param name="connection">Connection to represent with a NavNode</param>
        /// <returns>Returns a NavNode representing the RepositoryConnection</returns>
        internal static NavNode Get(RepositoryConnection connection)
        {
            // Rejected up front, because every later step dereferences the connection.
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            
            NavNode repositoryConnectionNode;
            // The connection's extended data serves as a per-connection cache. The first call
            // stores the node and later calls return that same object.
            if (connection.ExtendedData.ContainsKey(PresentationConstants.EXTENDEDDATA_NAVNODE))
            {
                // The cast throws if something other than a NavNode was stored under this key.
                repositoryConnectionNode = (NavNode) connection.ExtendedData[PresentationConstants.EXTENDEDDATA_NAVNODE];
            }
            else
            {
                // A new Guid makes the id of each connection's root node distinct. The key stays
                // stable only because the node is cached. If the cache entry were removed, the
                // next call would build a node with a different key.
                repositoryConnectionNode = new NavNode(ECTypedKey.TYPESYSTEM_CLR, PresentationConstants.CLASS_REPOSITORYCONNECTION, Guid.NewGuid().ToString());
                // Both images use the repository's moniker, so the node looks the same collapsed
                // or expanded.
                repositoryConnectionNode.CollapsedImageID = connection.RepositoryIdentifier.ImageMoniker;
                repositoryConnectionNode.ExpandedImageID = connection.RepositoryIdentifier.ImageMoniker;
                // Set without querying, so the tree always offers to expand a repository root even
                // when it turns out to be empty.
                repositoryConnectionNode.HasChildren = true;
                repositoryConnectionNode.Label = connection.DisplayLabel;
                // Kept on the node so that later child queries can reach the repository from the
                // node alone.
                repositoryConnectionNode.Connection = connection;
                // Stored only after every property is set, so any lookup that finds this node gets
                // a fully initialized one.
                connection.ExtendedDataValueSetter[PresentationConstants.EXTENDEDDATA_NAVNODE] = repositoryConnectionNode;
            }

            return repositoryConnectionNode;
        }
        
        /// <summary>
        /// Is this a default RepositoryConnection root node?
        /// </summary>
        /// <param name="node">NavNode to check</param>
        /// <returns>Return true if this NavNode is a default root node</returns>
        internal static bool IsDefaultRootNode(NavNode node)
        {
            // A root is recognized by type system and class name only, not by id, so any node
            // built with this key shape counts as a repository root. A non-null node with a null
            // Key throws here.
            if (null != node && node.Key.TypeSystem == ECTypedKey.TYPESYSTEM_CLR && node.Key.ClassName == PresentationConstants.CLASS_REPOSITORYCONNECTION)
                return true;
            else
                return false;
        }
        
        /// <summary>
        /// Is this a repository root node?
        /// </summary>
        /// <param name="node">NavNode to check</param>
        /// <returns>Returns true if this is a default RepositoryConnection root node</returns>
        internal static bool IsRepositoryRoot(NavNode node)
        {
            // Currently the same test as IsDefaultRootNode.
            return IsDefaultRootNode(node);
        }
    }
}
