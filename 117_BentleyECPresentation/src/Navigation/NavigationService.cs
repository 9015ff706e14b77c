using System;
using System.Collections.Generic;

using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Presentation.Navigation
{
    /// <summary>
    /// NavigationService that allows for querying, expanding, or lazy loading heirarchies
    /// of NavNode instances, which are used to display information to the user via browsers and trees.  
    /// This object does not directly query for information via Linq but instead uses NavigationProviders
    /// to provide these results and NavigationServiceExtensions to plugin behavior to the NavigationService itself.  
    /// Users of this NavigationService only need to decide which repositories (via ReposityConnection instance)
    /// they would like to query on and use the services APIs to get results.
    /// </summary>
    public abstract class NavigationService : ECService<NavigationServicePolicy, NavigationProvider>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public NavigationService() {}
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="providers">List of providers</param>
        public NavigationService(IList<NavigationProvider> providers) : base(providers) {}

        #region ECSessionService Implementation

        /// <summary>
        /// This method returns the NavNode instances that are the roots of this ECSessionService's
        /// containing tree structures.  This method will look at all registered RepositoryConnections
        /// and and find all root-level data.  This is optimal when the service has few roots.  However,
        /// when overridding the NavigationProvder.GetRootNodes method, it is advised to override the correct
        /// overload of GetRootNodes so as to pass extendedParameters which should contain the requested
        /// RepositoryConnections that the client is looking for data from.
        /// </summary>
        /// <param name="session">ECSession value from which the root service data should be obtained.</param>
        /// <param name="pageSize">Page size</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>The root node results.</returns>
        public abstract NavigationResults GetRootNodes(ECSession session, int pageSize, IExtendedParameters extendedParameters);

        #endregion

        #region NavigationService Query APIs
        /// <summary>
        /// Return the child nodes of a single navigation node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="ecNavNode">Parent navigation node for which the child nodes will be returned.</param>
        /// <param name="pageSize">Number of ECNodes to return in a page from the query.</param>
        /// <returns>Single level of child nodes for parent node.</returns>
        public abstract NavigationResults GetChildren(RepositoryConnection connection, NavNode ecNavNode, int pageSize);

        /// <summary>
        /// Return the child nodes of a single navigation node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="ecNavNode">Parent navigation node for which the child nodes will be returned.</param>
        /// <param name="pageSize">Number of ECNodes to return in a page from the query.</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>Single level of child nodes for parent node.</returns>
        public abstract NavigationResults GetChildren(RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters);
        /// <summary>
        /// Return the parent node for a supplied navigation node.  Unlike GetChildrenEx, this method does know which connection
        /// it is being queried for, because all NavNodes for a connection should be separated.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="ecNavNode">Navigation node for which the parent node should be returned.</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>Node parent, if one exists</returns>
        public abstract NavNode GetParent(RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters);

        /// <summary>
        /// Return the specified node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="key">ECTypedKey to use to query a particular navigation node</param>
        /// <returns>Node or null, if one was not found.</returns>
        public abstract NavNode GetNodeFromKey(RepositoryConnection connection, ECTypedKey key);

        /// <summary>
        /// Return the specified node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="key">ECTypedKey to use to query a particular navigation node</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>Node or null, if one was not found.</returns>
        public abstract NavNode GetNodeFromKey(RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters);

        /// <summary>
        /// Return the specified node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information</param>
        /// <param name="parentNode">The parent node of the query.</param>
        /// <param name="key">ECTypedKey to use to query a particular navigation node</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>Node or null, if one was not found.</returns>
        public abstract NavNode GetNodeFromKey(RepositoryConnection connection, NavNode parentNode, ECTypedKey key, IExtendedParameters extendedParameters);

        /// <summary>
        /// Return the specified node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information</param>
        /// <param name="moniker">Identifier to use to query a particular navigation node</param>
        /// <returns>Node or null, if one was not found.</returns>
        public abstract NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker);

        /// <summary>
        /// Return the specified node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information</param>
        /// <param name="moniker">Identifier to use to query a particular navigation node</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>Node or null, if one was not found.</returns>
        public abstract NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters);

        /// <summary>
        /// Gets a string that uniquely identifies the navigation node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="navNode">Node for which the moniker will be obtained.</param>
        /// <returns>A unique string representing a navigation node.</returns>
        public abstract string GetMonikerByNode(RepositoryConnection connection, NavNode navNode);

        /// <summary>
        /// Gets a string that uniquely identifies the navigation node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="navNode">Node for which the moniker will be obtained.</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>A unique string representing a navigation node.</returns>
        public abstract string GetMonikerByNode(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters);

        /// <summary>
        /// Gets the display path of the navigation node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="navNode">Node for which the display path will be obtained.</param>
        /// <returns>The display path of the navigation node.</returns>
        public abstract string GetDisplayPath(RepositoryConnection connection, NavNode navNode);

        /// <summary>
        /// Gets the display path of the navigation node.
        /// </summary>
        /// <param name="connection">RepositoryConnection context in which to obtain this information.</param>
        /// <param name="navNode">Node for which the display path will be obtained.</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>The display path of the navigation node.</returns>
        public abstract string GetDisplayPath(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters);

        #endregion
        
        #region ECNavigationService Methods

        /// <summary>
        /// Allows the host to update NavigationNodes in a tree without re-querying the entire node hierarchy.  This method will be called before
        /// the ChildNodes are exposed to the public interface.
        /// </summary>
        /// <param name="parentNode">Node to get the children of and expand</param>
        /// <param name="childNodeContainer">Child node page in which to store the children</param>
        /// <param name="mapIndexes">A list of indexes into the container corresponding to the instances provided, so we can map the requested
        /// instances with their results.</param>
        /// <param name="instanceChangeRecords">Dictionary of ECInstance key/ECInstanceChangeRecord value pairs in which to query the provider to see
        /// if any of the ECInstances are included in this ECNavNode.  If there are any that are by virtue of the query (or the caller's custom code),
        /// then the ECInstanceChangeRecord value will be used to determine which action should be taken.
        /// </param>
        /// <param name="relationshipChangeRecords">Dictionary of Related Instance key/ECRelationshipChangeRecord value pairs in which to query the provider to see
        /// if any of the instances are included in this ECNavNode.  If there are any that are by virtue of the query (or the caller's custom code),
        /// then the ECRelationshipChangeRecord will be used by the custom code to determine which action to take.</param>
        /// <param name="extendedParameters">IExtendedParameters allowing the caller to pass any set of objects to service/provider.</param>
        /// <returns>NavigationNavUpdateResult indicating the nodes that should be removed in the change records.</returns>
        public virtual HierarchyUpdateStatus UpdateNodes(NavNode parentNode, ref NavigationResults childNodeContainer, out IList<int> mapIndexes, IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords, IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords, IExtendedParameters extendedParameters)
        {
            // The out parameter must be assigned on every path. Callers should check the returned
            // status before reading mapIndexes, because it is null when nothing was updated.
            mapIndexes = null;
            // This base service does no incremental update. Callers that get NothingToUpdate have
            // to re-query the children themselves.
            return HierarchyUpdateStatus.NothingToUpdate;
        }

        /// <summary>
        /// Return a list of all classes that are contained in the options on the repository connection node
        /// This method calls into the final provider to have the provider calculate all TreePresentationOptions based on the context of the user (i.e. their locale)  This allows
        /// the caller to determine the options that can be inserted into the connection's options ECRelationshipInstanceList (i.e. TreePresentationOptions).
        /// </summary>
        /// <param name="repositoryConnection">
        ///The RepositoryConnection to use to query the options.
        /// </param>
        /// <param name="extendedParameters">
        /// IExtendedParameters allowing the caller to pass any set of objects to service/provider.
        /// </param>
        /// <returns>
        /// Collection of ECClasses that can be placed as options in the repositoryConnection's Options ECRelationshipInstanceList.
        /// </returns>
        public abstract ICollection<IECClass> GetTreePresentationOptionsInfo(RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters);

        /// <summary>
        /// Return a list of all classes that are contained in the options on the repository connection node
        /// This method calls into the final provider to have the provider calculate all TreePresentationOptions based on the context of the user (i.e. their locale)  This allows
        /// the caller to determine the options that can be inserted into the connection's options ECRelationshipInstanceList (i.e. TreePresentationOptions).
        /// </summary>
        /// <param name="repositoryConnection">
        ///The RepositoryConnection to use to query the options.
        /// </param>
        /// <returns>
        /// Collection of ECClasses that can be placed as options in the repositoryConnection's Options ECRelationshipInstanceList.
        /// </returns>
        public virtual ICollection<IECClass> GetTreePresentationOptionsInfo(RepositoryConnection repositoryConnection)
        {
            // Passes null extended parameters, so every implementation of the two-argument
            // overload must accept null there.
            return GetTreePresentationOptionsInfo(repositoryConnection, null);
        }

        /// <summary>
        /// Get the NavNode that represents the RepositoryConnection.  The node is created on first request
        /// and stored in the connection's extended data.
        /// </summary>
        /// <param name="repositoryConnection">
        /// The RepositoryConnection for which the navnode will be requested.
        /// </param>
        /// <returns>
        /// The NavNode for the connection.
        /// </returns>
        public virtual NavNode GetRepositoryConnectionNode(RepositoryConnection repositoryConnection)
        {
            // The node is cached on the connection, so repeated calls for the same connection
            // return the same instance and the same key.
            return RepositoryRootNavNodeFactory.Get(repositoryConnection);
        }
        #endregion
    }
}
