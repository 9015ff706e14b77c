using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Plugin
{
    /// <summary>
    /// ECProvider implementation that allows providers to hook into the NavigationService.
    /// </summary>
    public abstract class NavigationProvider : ECProvider<NavigationServicePolicy>
    {
        /// <summary>
        /// Method to get the root nodes of the container of NavNodes returned by the NavigationProvider.
        /// </summary>
        /// <param name="connection">Connection to the repository to be queried.</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>Pageable Container of root ECNavNode values (not populated until they are enumerated over).</returns>
        public abstract PageableContainer<NavNode> GetRootNodes(RepositoryConnection connection, IExtendedParameters extendedParameters);

        /// <summary>
        /// Get the child nodes of a single ECNavNode.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="ecNavNode">Parent navigation node for which the child nodes will be returned.</param>
        /// <param name="pageSize">Number of ECNodes to be queried per chunk.</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>A paged collection of child nodes.</returns>
        public abstract PageableContainer<NavNode> GetChildren(RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters);

        /// <summary>
        /// Return the parent node for a supplied navigation node.  Unlike GetChildrenEx, this method does know  which
        /// connection it is being queried for, because all NavNodes for a connection should be separated.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="ecNavNode">Navigation node for which the parent node should be returned.</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>Node parent, if one exists</returns>
        public abstract NavNode GetParent(RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters);

        /// <summary>
        /// Get the specified navigation node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="key">ECTypedKey to use to query a particular navigation node</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>Node or null, if one was not found.</returns>
        public abstract NavNode GetNodeFromKey(RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters);

        /// <summary>
        /// Get the specified navigation node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="parentNode">Parent node of the query</param>
        /// <param name="key">ECTypedKey to use to query a particular navigation node</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>Node or null, if one was not found.</returns>
        public virtual NavNode GetNodeFromKey(RepositoryConnection connection, NavNode parentNode, ECTypedKey key, IExtendedParameters extendedParameters)
        {
            // The parent node is ignored by default and lookup goes by key alone. Providers whose
            // keys are unique only under a parent must override this overload.
            return GetNodeFromKey(connection, key, extendedParameters);
        }

        /// <summary>
        /// Get the specified navigation node by moniker.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="moniker">Identifier to use to query a particular navigation node</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>Node or null, if one was not found.</returns>
        public abstract NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters);

        /// <summary>
        /// Get a string that uniquely identifies the navigation node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="navNode">Node for which the moniker will be obtained.</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>A unique string representing a navigation node.</returns>
        public abstract string GetMonikerByNode(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters);

        #region ECNavigationService Methods

        /// <summary>
        /// Allows the provider to update NavigationNodes in a tree without re-querying the entire node hierarchy.  This method will be called before
        /// the ChildNodes are exposed to the public interface.  The default implementation does not support updating nodes.
        /// </summary>
        /// <param name="parentNode">Node to expand when updating child nodes.</param>
        /// <param name="childNodeContainer">Child node page in which to store the children</param>
        /// <param name="mapIndexes">A list of indexes into the container corresponding to the instances provided, so we can map the requested
        /// instances with their results.</param>
        /// <param name="instanceChangeRecords">Dictionary of ECInstance Key/ECInstanceChangeRecord value pairs in which to query the provider to see
        /// if any of the ECInstances are included in this ECNavNode to be updated.  If there are any that are by virtue of the query (or the caller's custom code),
        /// then the ECInstanceChangeRecord value will be used to determine which action should be taken.</param>
        /// <param name="relationshipChangeRecords">Dictionary of Related Instance key/ECRelationshipChangeRecord value pairs in which to query the provider to see
        /// if any of the ECInstances are included in this ECNavNode to be updated.  If there are any that are by virtue of the query (or the caller's custom code),
        /// then the ECRelationshipChangeRecord value will be passed to custom code to determine which action to take.</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        public virtual HierarchyUpdateStatus UpdateNodes(NavNode parentNode, ref PageableContainer<NavNode> childNodeContainer, 
            out IList<int> mapIndexes, IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords, 
            IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords, IExtendedParameters extendedParameters)
        {
            // Always throws. An override that supports updates must not call base, and callers
            // should only reach this for providers known to override it.
            throw ThrowingPolicy.Apply(new NotSupportedException("NavigationProvider does not support nodes update."));
        }

        /// <summary>
        /// Return a list of all classes that are contained in the options on the repository connection node
        /// This method returns all TreePresentationOptions suitable for the locale of the connection node.
        /// This allow the client to determine the options that can be inserted into the Options ECRelationshipInstanceList on the connection connode
        /// </summary>
        /// <param name="repositoryConnection">
        /// The RepositoryConnection for which the options will be returned.
        /// </param>
        /// <param name="extendedParameters">
        /// IExtendedParameters allowing the caller to pass any set of objects to service/provider.
        /// </param>
        /// <returns>
        /// Collection of ECClasses that represent all the tree presntation options that can be inserted into the
        /// connection node's Options ECRelationshipInstanceList.
        /// </returns>
        public virtual ICollection<IECClass> GetTreePresentationOptionsInfo(RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters)
        {
            // Returns null rather than an empty collection when a provider offers no options.
            // Callers must handle null.
            return null;
        }
        #endregion

        /// <summary>
        /// This method acepts a visitor
        /// </summary>
        /// <param name="visitor">ECProvider visitor</param>
        public override void AcceptVisitor(IECProviderVisitor visitor)
        {
            // Checked first so that a null visitor fails with an argument error instead of
            // reaching either dispatch branch.
            ArgumentChecker.ThrowIfNull(visitor, "visitor");

            // A presentation-aware visitor gets only the navigation-specific callback. The base
            // dispatch is skipped for it, so generic provider handling in such a visitor never
            // runs for this provider.
            IECPresentationProviderVisitor presentationVisitor = visitor as IECPresentationProviderVisitor;
            if (null != presentationVisitor)
            {
                presentationVisitor.VisitNavigationProvider(this);
            }
            else
            {
                base.AcceptVisitor(visitor);
            }
        }
    }
}
