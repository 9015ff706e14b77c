/*
 * Implements the in-process navigation service by sending each request to the selected navigation
 * providers and combining their answers. Root nodes come from the session's open repository
 * connections, one node per connection. Child requests collect a pageable container from every
 * provider that a pre-get-children event does not skip, and merge them behind one aggregate
 * supplier. Lookups by parent, key or moniker handle the repository root node first, then try
 * providers in order and return the first non-null answer. UpdateNodes works on the per-provider
 * containers that GetChildren stores in its NavigationResults, so that result must come from
 * GetChildren.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ServiceModel;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.Logging;

using Bentley.EC.Persistence;
using Bentley.EC.Plugin;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Presentation.Navigation
{
    /// <summary>
    /// NavigationServiceInProcess
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple),
    ErrorHandlerBehavior, ECExtension, ChannelInitializerBehavior, LocalizationBehavior]
    public class NavigationServiceInProcess : NavigationService, INavigationServiceContract, IECServiceContract<NavigationServicePolicy>
    {
        /// <summary>
        /// One logger shared by all instances, used by both log helpers at the end of the class.
        /// </summary>
        private static ILogger s_logger = Bentley.ECSystem.Logging.LoggerManager.CreateLogger("Bentley.EC.Presentation.Navigation.NavigationServiceInProcess");

        /// <summary>
        /// NavigationServiceInProcess
        /// </summary>
        public NavigationServiceInProcess() : base()
        {
            // Nothing beyond the base constructor; provider setup happens in NavigationService.
            ;
        }
        /// <summary>
        /// NavigationServiceInProcess with providers
        /// </summary>
        public NavigationServiceInProcess(IList<NavigationProvider> providers) : base(providers)
        {
            ;
        }
        /// <summary>
        /// DefaultPolicy
        /// </summary>
        public sealed override NavigationServicePolicy DefaultPolicy
        {
            // Sealed, so every subclass reports the same shared default policy.
            get { return NavigationServicePolicy.DefaultPolicy; }
        }
        /// <summary>
        /// GetRootNodes
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public sealed override NavigationResults GetRootNodes(Bentley.ECSystem.Session.ECSession session, int pageSize, Bentley.Collections.IExtendedParameters extendedParameters)
        {
            // A null session is raised through ThrowingPolicy.Apply, but an invalid session is
            // thrown directly.
            if (session == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            if (!session.IsValid)
            {
                throw new Bentley.ECSystem.Session.InvalidSessionException();
            }

            // The caller may supply its own connection service in the extended parameters; if the
            // key is absent or TryGetValueAs yields nothing, the variable stays null and the
            // factory default is used below.
            RepositoryConnectionService repositoryConnectionService = null;
            if ( (extendedParameters != null) && (extendedParameters.ContainsKey(PresentationConstants.EXTENDEDDATA_REPOSITORYCONNECTIONSERVICE)) )
                extendedParameters.TryGetValueAs<RepositoryConnectionService>(PresentationConstants.EXTENDEDDATA_REPOSITORYCONNECTIONSERVICE, out repositoryConnectionService);
            if (repositoryConnectionService == null)
                repositoryConnectionService = RepositoryConnectionServiceFactory.GetService();
            // The extended parameters go on to the connection service too, so they can also affect
            // which connections count as open.
            ICollection<RepositoryConnection> connections = repositoryConnectionService.GetOpenConnections(session, extendedParameters);

            // Sized up front because exactly one root node is made per connection; no open
            // connections gives an empty result.
            List<NavNode> rrns = new List<NavNode>(connections.Count);
            foreach (RepositoryConnection connection in connections)
            {
                NavNode rrn = RepositoryRootNavNodeFactory.Get(connection);
                rrns.Add(rrn);
            }

            // The whole list is already in memory, so the total count is known and a simple
            // forward cursor serves the pages.
            return new NavigationResults(session, rrns.Count, pageSize, new ForwardCursorDataSupplier<NavNode>(rrns));
        }
        /// <summary>
        /// GetChildren
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public sealed override NavigationResults GetChildren(RepositoryConnection connection, NavNode ecNavNode, int pageSize)
        {
            // Forwards with no extended parameters, so every provider the filter allows is
            // consulted.
            return this.GetChildren(connection, ecNavNode, pageSize, null);
        }
        /// <summary>
        /// GetChildren
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public sealed override NavigationResults GetChildren(RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters)
        {
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // The default root node is treated like no node, so the request becomes "root nodes of
            // every provider" rather than children of that node.
            if (RepositoryRootNavNodeFactory.IsDefaultRootNode(ecNavNode))
                ecNavNode = null;

            // The count is the sum over all containers, and random access holds only if every
            // container has it. With no containers the result is an empty random-access set.
            int childrenCount = 0;
            bool supportsRandomAccess = true;

            // The extended parameters decide which providers take part and in what order; that
            // order is the order the aggregate presents nodes in.
            ICollection<string> providerNames = FilterProviderCollection(extendedParameters);
            // Keyed by provider name so UpdateNodes can find each provider's slice later;
            // Dictionary.Add throws if the same name appears twice.
            IDictionary<string, PageableContainer<NavNode>> pageableContainers = new Dictionary<string, PageableContainer<NavNode>>();
            foreach (string providerName in providerNames)
            {
                NavigationProvider provider = GetProviderInstance(providerName);

                if (provider == null)
                {
                    log(SEVERITY.LOG_WARNING, "GetChildren can not locate provider: " + providerName);
                    continue;
                }

                NavProviderPreGetChildrenEvent onEvent = new NavProviderPreGetChildrenEvent(provider);
                // A combined handler result of zero or less means the provider is skipped for this
                // call only.
                int ret = onEvent.Trigger(false, EventHookManager.TriggerEventFlags.AggragateZero);
                if (0 >= ret)
                {
                    log("A handler of NavProviderPreGetChildrenEvent requested that provider '{0}' not be called for getting nodes.", provider);
                    continue;
                }

                PageableContainer<NavNode> pageableContainer = null;
                // Provider root nodes are asked for without pageSize; only real child requests
                // pass it on.
                if (null == ecNavNode) // only get root nodes of providers first
                {
                    pageableContainer = provider.GetRootNodes(connection, extendedParameters);
                }
                else // get child nodes
                {
                    // The same parent node goes to every provider, and each returns its own
                    // children of it.
                    pageableContainer = provider.GetChildren(connection, ecNavNode, pageSize, extendedParameters);
                }
                // A provider that returns null adds no nodes and has no effect on the
                // random-access decision.
                if (pageableContainer != null)
                {
                    pageableContainers.Add(providerName, pageableContainer);
                    // Example: containers of 3 and 5 nodes give childrenCount 8; if the second
                    // lacks random access, supportsRandomAccess becomes false.
                    childrenCount += pageableContainer.Count;
                    supportsRandomAccess = supportsRandomAccess && pageableContainer.HasRandomAccessDataSupplier;
                }
            }

            // Both branches wrap the aggregate in a NavNode supplier bound to the connection and
            // keep the container dictionary and extended parameters in the result for later
            // updates.
            if (supportsRandomAccess)
                return new NavigationResults(connection, childrenCount, pageSize, new NavNodeRandomAccessDataSupplier(connection, new AggregateRandomAccessDataSupplier<NavNode>(pageableContainers.Values)), pageableContainers, extendedParameters);
            else
                return new NavigationResults(connection, childrenCount, pageSize, new NavNodeDataSupplier(connection, new AggregateForwardCursorDataSupplier<NavNode>(pageableContainers.Values)), pageableContainers, extendedParameters);
        }
        /// <summary>
        /// GetParent
        /// </summary>
        public sealed override NavNode GetParent(RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters)
        {
            // Unlike the node lookups below, GetParent reports null arguments through
            // ThrowingPolicy.Apply.
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            if (ecNavNode == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecNavNode"));

            // check if the node is repository root node
            if (RepositoryRootNavNodeFactory.IsRepositoryRoot(ecNavNode))
                return null;

            // Providers are asked in filter order and the first non-null parent wins; providers
            // that cannot be found are logged and skipped.
            ICollection<string> providerNames = FilterProviderCollection(extendedParameters);
            foreach (string providerName in providerNames)
            {
                NavigationProvider provider = GetProviderInstance(providerName);
                if (provider == null)
                {
                    log(SEVERITY.LOG_WARNING, "GetParent can not locate provider: " + providerName);
                    continue;
                }
                NavNode parent = provider.GetParent(connection, ecNavNode, extendedParameters);
                if (parent != null)
                    return parent;
            }

            // if no provider provides the parent, assume that the parent is repository root node
            return RepositoryRootNavNodeFactory.Get(connection);
        }
        /// <summary>
        /// UpdateNodes
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public sealed override HierarchyUpdateStatus UpdateNodes(NavNode parentNode, ref NavigationResults childNodeContainer, out IList<int> mapIndexes, IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords, IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords, Bentley.Collections.IExtendedParameters extendedParameters)
        {
            // Assigned before any check so every normal return, including the early ones, hands
            // back a list.
            mapIndexes = new List<int>();

            if (childNodeContainer == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("childNodeContainer"));
            if (instanceChangeRecords == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instanceChangeRecords"));
            if (relationshipChangeRecords == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipChangeRecords"));

            // With no instance and no relationship changes, providers are never called and the
            // container is left untouched.
            if (instanceChangeRecords.Count <= 0 && relationshipChangeRecords.Count <= 0)
                // nothing to update, return
                return HierarchyUpdateStatus.NothingToUpdate;

            // The ref argument is only read here; this method never assigns a new container to it.
            NavigationResults currentNodes = childNodeContainer;
            if (null == currentNodes)
                return HierarchyUpdateStatus.RefreshAll;

            HierarchyUpdateStatus overallto = HierarchyUpdateStatus.NothingToUpdate;
            // Only providers that filled the container when it was built are visited, in the
            // dictionary's key order, which sets the order their mapIndexes blocks are appended.
            foreach (string providerName in currentNodes.PageableContainers.Keys)
            {
                NavigationProvider provider = GetProviderInstance(providerName);
                if (provider == null)
                    continue;

                // The policy is looked up per provider and may depend on the extended parameters.
                NavigationServicePolicy providerPolicy = GetProviderPolicy(providerName, extendedParameters);

                if (!providerPolicy.SupportsUpdate.Supported)
                    continue;

                IList<int> providerMapIndexes = null;
                HierarchyUpdateStatus to = HierarchyUpdateStatus.NothingToUpdate;
                PageableContainer<NavNode> childNodes = currentNodes.PageableContainers[providerName];
                // The provider gets its own slice by ref and may replace it; childNodes then
                // refers to whatever the provider left there.
                to = provider.UpdateNodes(parentNode, ref childNodes, out providerMapIndexes, instanceChangeRecords, relationshipChangeRecords, extendedParameters);
                // One provider asking for a full refresh ends the loop at once; mapIndexes is then
                // partly filled and should not be relied on.
                if (HierarchyUpdateStatus.RefreshAll == to)
                    return HierarchyUpdateStatus.RefreshAll;
                // Once any provider reports Update, the overall status stays Update even if later
                // ones report NothingToUpdate.
                if (HierarchyUpdateStatus.Update == to)
                    overallto = to;

                // The offset is the number of entries already written by earlier providers, which
                // turns each provider's local indexes into indexes of the combined list. Example:
                // after a first provider with 3 nodes the offset is 3, so a second provider's map
                // value 1 becomes 4 and -1 stays -1.
                int offset = mapIndexes.Count;
                for (int i = 0; i < childNodes.Count; ++i)
                {
                    // Positions past the end of the provider's map, or all of them when it
                    // returned none, map to themselves plus the offset.
                    if (null != providerMapIndexes && i < providerMapIndexes.Count)
                        mapIndexes.Add(-1 == providerMapIndexes[i] ? -1 : providerMapIndexes[i] + offset);
                    else
                        mapIndexes.Add(i + offset);
                }
            }

            // Cached pages are cleared only after a real change, so the next read rebuilds them
            // from the updated containers.
            if (HierarchyUpdateStatus.NothingToUpdate != overallto && null != currentNodes)
                currentNodes.ClearCache();

            return overallto;
        }
        /// <summary>
        /// GetNodeFromKey
        /// </summary>
        public sealed override NavNode GetNodeFromKey(RepositoryConnection connection, ECTypedKey key)
        {
            // Forwards with no extended parameters, which then forwards with no parent node.
            return this.GetNodeFromKey(connection, key, null);
        }
        /// <summary>
        /// GetNodeFromKey
        /// </summary>
        public sealed override NavNode GetNodeFromKey(RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters)
        {
            return this.GetNodeFromKey(connection, null, key, extendedParameters);
        }
        /// <summary>
        /// GetNodeFromKey
        /// </summary>
        public sealed override NavNode GetNodeFromKey(RepositoryConnection connection, NavNode parentNode, ECTypedKey key, IExtendedParameters extendedParameters)
        {
            // These argument checks throw directly instead of going through ThrowingPolicy.Apply.
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (key == null)
                throw new ArgumentNullException("key");

            // A CLR-typed key naming the repository connection class maps to the connection's root
            // node without asking any provider.
            if (ECTypedKey.TYPESYSTEM_CLR == key.TypeSystem && ((ECKey)key).ClassName == PresentationConstants.CLASS_REPOSITORYCONNECTION)
                return RepositoryRootNavNodeFactory.Get(connection);

            ICollection<string> providerNames = FilterProviderCollection(extendedParameters);
            foreach (string providerName in providerNames)
            {
                NavigationProvider provider = GetProviderInstance(providerName);
                // Providers are tried in filter order and the first non-null node ends the search.
                NavNode rn = provider.GetNodeFromKey(connection, parentNode, key, extendedParameters);
                if (null != rn)
                {
                    // The node is tied to this connection before the event handlers see it.
                    rn.Connection = connection;

                    // Extended handling:
                    //      NavNodePreReturnEvent -- let event handlers do some nav node client side tailering. For example, set additional properties.
                    NavNodePreReturnEvent onEvent = new NavNodePreReturnEvent(rn, null);
                    // The return code is ignored, so handlers can adjust the node but cannot stop
                    // it from being returned.
                    onEvent.Trigger(false, EventHookManager.TriggerEventFlags.IgnoreReturnCode);

                    return rn;
                }
            }

            // Null means no provider recognised the key.
            return null;
        }
        /// <summary>
        /// GetNodeByMoniker
        /// </summary>
        public sealed override NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker)
        {
            return this.GetNodeByMoniker(connection, moniker, null);
        }
        /// <summary>
        /// GetNodeByMoniker
        /// </summary>
        public sealed override NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (moniker == null)
                throw new ArgumentNullException("moniker");

            // The connection's location is the root node's moniker, matching what GetMonikerByNode
            // returns for the root.
            if (connection.RepositoryIdentifier.Location == moniker)
                return RepositoryRootNavNodeFactory.Get(connection);

            ICollection<string> providerNames = FilterProviderCollection(extendedParameters);
            foreach (string providerName in providerNames)
            {
                NavigationProvider provider = GetProviderInstance(providerName);
                // Unlike GetNodeFromKey, the returned node's Connection is not set here before the
                // event fires.
                NavNode rn = provider.GetNodeByMoniker(connection, moniker, extendedParameters);
                if (null != rn)
                {
                    // Extended handling:
                    //      NavNodePreReturnEvent -- let event handlers do some nav node client side tailering. For example, set additional properties.
                    NavNodePreReturnEvent onEvent = new NavNodePreReturnEvent(rn, null);
                    onEvent.Trigger(false, EventHookManager.TriggerEventFlags.IgnoreReturnCode);

                    return rn;
                }
            }

            return null;
        }
        /// <summary>
        /// GetMonikerByNode
        /// </summary>
        public sealed override string GetMonikerByNode(RepositoryConnection connection, NavNode navNode)
        {
            return this.GetMonikerByNode(connection, navNode, null);
        }
        /// <summary>
        /// GetMonikerByNode
        /// </summary>
        public sealed override string GetMonikerByNode(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (navNode == null)
                throw new ArgumentNullException("navNode");

            // first check if the node is repository root node
            if (RepositoryRootNavNodeFactory.IsRepositoryRoot(navNode))
            {
                // A root node gets a moniker only if the connection's extended data holds a stored
                // node with the same key; otherwise null is returned and no provider is asked.
                if (connection.ExtendedData.ContainsKey(PresentationConstants.EXTENDEDDATA_NAVNODE))
                {
                    NavNode rootNode = (NavNode)connection.ExtendedData[PresentationConstants.EXTENDEDDATA_NAVNODE];
                    if (rootNode.Key.Equals(navNode.Key))
                        return connection.RepositoryIdentifier.Location;
                }
            }
            else
            {
                // Non-root nodes go to the providers in filter order, and the first non-null
                // moniker is returned.
                ICollection<string> providerNames = FilterProviderCollection(extendedParameters);
                foreach (string providerName in providerNames)
                {
                    NavigationProvider provider = GetProviderInstance(providerName);
                    String str = provider.GetMonikerByNode(connection, navNode, extendedParameters);
                    if (null != str)
                        return str;
                }
            }

            return null;
        }
        /// <summary>
        /// GetDisplayPath
        /// </summary>
        public sealed override string GetDisplayPath(RepositoryConnection connection, NavNode navNode)
        {
            return this.GetDisplayPath(connection, navNode, null);
        }
        /// <summary>
        /// GetDisplayPath
        /// </summary>
        public sealed override string GetDisplayPath(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
        {
            StringBuilder sb = new StringBuilder();
            // Walks up through GetParent, putting each label in front with a backslash between,
            // until GetParent returns null at the repository root. Example: C under B under root A
            // gives "A\B\C". A null node gives an empty string, and each level asks the providers
            // again.
            for (NavNode curNode = navNode; null != curNode; curNode = this.GetParent(connection, curNode, extendedParameters))
            {
                if (sb.Length > 0)
                    sb.Insert(0, "\\");
                sb.Insert(0, curNode.Label);
            }
            return sb.ToString();
        }
        /// <summary>
        /// GetTreePresentationOptionsInfo
        /// </summary>
        public sealed override ICollection<IECClass> GetTreePresentationOptionsInfo(RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters)
        {
            if (repositoryConnection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));

            // Classes from all providers are concatenated in provider order without removing
            // duplicates; an empty list comes back when none report any.
            List<IECClass> plainArray = new List<IECClass>();
            ICollection<string> providerNames = FilterProviderCollection(extendedParameters);
            foreach (string providerName in providerNames)
            {
                NavigationProvider provider = GetProviderInstance(providerName);
                if(null == provider)
                {
                    log(SEVERITY.LOG_WARNING, "GetTreePresentationOptionsInfo can not locate provider: " + providerName);
                    continue;
                }

                ICollection<IECClass> classes = provider.GetTreePresentationOptionsInfo(repositoryConnection, extendedParameters);
                if (null != classes && classes.Count > 0)
                    plainArray.AddRange(classes);
            }

            return plainArray;
        }

        /// <summary>
        /// Shorthand that logs at debug level.
        /// </summary>
        private static void log(string message, params object[] args)
        {
            log(SEVERITY.LOG_DEBUG, message, args);
        }
        private static void log(SEVERITY sev, string message, params object[] args)
        {
            // The format arguments go to the logger unchanged; the warning callers build their
            // text by concatenation and pass none.
            s_logger.message(sev, message, args);
        }
    }
}
