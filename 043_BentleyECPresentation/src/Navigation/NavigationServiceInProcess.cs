using System;
using System.Collections.Generic;
using System.Collections;
using System.ServiceModel;
using System.Text;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Plugin;
using FContracts = Bentley.EC.Persistence.FederatedServices.Contracts;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Diagnostics;
using Bentley.EC.Persistence.Services;
using Bentley.EC.Plugin.FederatedPersistence;
using Bentley.ECSystem.Diagnostics;
using Bentley.EC.Persistence.NodeSet;
using Bentley.EC.Persistence.Declarations;
using Bentley.EC.Persistence.LINQProvider.ECQuery;
using Bentley.EC.Persistence.Exceptions;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence.Involvements;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Plugin.Framework;
using Bentley.ECSystem.ServiceModel.Localization;
using Bentley.EC.Persistence.Declarations.RelationalTree;
using Bentley.ECSystem.ServiceModel;
using Bentley.EC.Presentation.Navigation;
using Bentley.Exceptions;
using Bentley.Logging;
using Bentley.ECSystem.Logging;
using Bentley.EC.Presentation.Utility;
using Bentley.Collections;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// Implementation of the NavigationService.
    /// </summary>
    [ErrorHandlerBehavior]
    [ECExtension, ChannelInitializerBehavior, LocalizationBehavior]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    internal class NavigationServiceInProcess : NavigationService, INavigationServiceContract
        {
        /// <summary>
        /// The logger
        /// </summary>
        private static ILogger s_logger = LoggerManager.CreateLogger("Bentley.EC.Presentation.Navigation.NavigationServiceInProcess");

        /// <summary>
        /// Base constructor.
        /// </summary>
        public NavigationServiceInProcess()
            : base()
            { }

        /// <summary>
        /// Constructor that builds the object with the specified navigation providers.
        /// </summary>
        /// <param name="providers">A list of navigation providers.</param>
        public NavigationServiceInProcess(IList<NavigationProvider> providers)
            : base(providers)
            { }

        /// <summary>
        /// Returns the default policy for navigation services.
        /// </summary>
        public override NavigationServicePolicy DefaultPolicy
            {
            get
                {
                return NavigationServicePolicy.DefaultPolicy;
                }
            }

        /// <summary>
        /// Returns the root nodes of this navigation service.
        /// </summary>
        /// <param name="session">The ECSession</param>
        /// <param name="pageSize">The page size to use in the returned PageableResult</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <returns>Returns a PageableContainer of NavNodes.</returns>
        [OperationBehavior(AutoDisposeParameters = false)]
        public override PageableContainer<NavNode> GetRootNodes(ECSession session, int pageSize, IExtendedParameters extendedParameters)
            {
            #region Error Checking
            // A null session is rejected before IsValid is read; an invalid session throws its own
            // exception type instead of going through the throwing policy.
            if (session == null) { throw ThrowingPolicy.Apply(new ArgumentNullException("session")); }
            if (!session.IsValid) { throw new InvalidSessionException(); }
            #endregion

            RepositoryConnectionService rcs = null;
            // A caller can supply its own connection service through extended parameters;
            // otherwise the factory default is used.
            if (extendedParameters != null && extendedParameters.ContainsKey("RepositoryConnectionService"))
                extendedParameters.TryGetValueAs<RepositoryConnectionService>("RepositoryConnectionService", out rcs);
            if (rcs == null)
                rcs = RepositoryConnectionServiceFactory.GetService();

            ICollection<RepositoryConnection> repCons = rcs.GetOpenConnections(session, extendedParameters);
            List<NavNode> ret = new List<NavNode>(repCons.Count);
            foreach (RepositoryConnection repCon in repCons)
                {
                // Each open connection becomes one root node, reused from the connection's cache
                // when present.
                ret.Add(RepositoryRootNavNodeFactory.Get(repCon));
                }

            // The whole list is built up front, so the total count is exact before paging.
            return new PageableContainer<NavNode>(session, ret.Count, pageSize, new ForwardCursorDataSupplier<NavNode>(ret));
            }

        /// <summary>
        /// Returns the pageable children of the specified NavNode.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="ecNavNode">The NavNode to start from</param>
        /// <param name="pageSize">The page size to use in the returned PageableResult</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <returns>Returns a PageableContainer of NavNodes.</returns>
        private PageableContainer<NavNode> GetChildrenAsPageable(RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters)
            {
            // Each provider's container is kept as its own supplier and read lazily through an
            // aggregate, so providers are not enumerated here and NavNodePreReturnEvent is not
            // raised on this path.
            List<IPageableContainerDataSupplier<NavNode>> navNodes = new List<IPageableContainerDataSupplier<NavNode>>();
            ICollection<string> providers = FilterProviderCollection(extendedParameters);
            int itemsCount = 0;
            foreach (string providerName in providers)
                {
                NavigationProvider provider = GetProviderInstance(providerName);
                if (provider != null)
                    {
                    NavProviderPreGetChildrenEvent navEvent = new NavProviderPreGetChildrenEvent(provider);
                    // A positive return lets the provider run; zero or less skips it. Handler
                    // exceptions are not suppressed and propagate to the caller.
                    int eventRet = navEvent.Trigger(false, EventHookManager.TriggerEventFlags.EH_TRIGGER_EVENT_DONT_SUPPRESS_EXCEPTIONS);
                    PageableContainer<NavNode> container = null;
                    if (eventRet > 0)
                        {
                        // A null node means the parent is the connection root, so the provider's
                        // own root nodes are its children here.
                        if (null == ecNavNode)
                            {
                            container = provider.GetRootNodes(connection, extendedParameters);
                            }
                        else
                            {
                            container = provider.GetChildren(connection, ecNavNode, pageSize, extendedParameters);
                            }
                        if (container != null)
                            {
                            navNodes.Add(container);
                            // The total is the sum of the providers' reported counts, not a count
                            // of nodes actually read.
                            itemsCount += container.Count;
                            }
                        }
                    else
                        {
                        log("A handler of NavProviderPreGetChildrenEvent requested that provider '{0}' not be called for getting nodes.", provider);
                        }
                    }
                else
                    {
                    log(SEVERITY.WARNING, "GetChildren can not locate provider: " + providerName, new object[0]);
                    }
                }
            // Items follow provider order: all of the first provider's nodes come before any of
            // the second's.
            return new PageableContainer<NavNode>(connection, itemsCount, pageSize, new AggregateForwardCursorDataSupplier<NavNode>(navNodes));
            }

        /// <summary>
        /// Unlike the pageable path, this reads every page from the provider at once and gives each
        /// node to NavNodePreReturnEvent, so handlers can hide individual nodes.
        /// </summary>
        private static List<NavNode> GetNodesFromProvider(RepositoryConnection connection, NavigationProvider provider,
            NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters)
            {
            #region Error Checks
            if (null == connection)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }
            #endregion

            List<NavNode> nodes = new List<NavNode>();
            NavProviderPreGetChildrenEvent navEvent = new NavProviderPreGetChildrenEvent(provider);
            int eventRet = navEvent.Trigger(false, EventHookManager.TriggerEventFlags.EH_TRIGGER_EVENT_DONT_SUPPRESS_EXCEPTIONS);
            if (eventRet > 0)
                {
                PageableContainer<NavNode> container = null;

                if (null == ecNavNode)
                    {
                    container = provider.GetRootNodes(connection, extendedParameters);
                    }
                else
                    {
                    container = provider.GetChildren(connection, ecNavNode, pageSize, extendedParameters);
                    }

                if (container != null)
                    {
                    // The provider's container is disposed once its nodes are copied out; the
                    // nodes themselves stay in the returned list.
                    using (PageableContainer<NavNode> containerScope = container)
                        {
                        foreach (NavNode node in container.ElementsInAllPages)
                            {
                            NavNodePreReturnEvent navEventReturn = new NavNodePreReturnEvent(node, extendedParameters);
                            int eventRetReturn = navEventReturn.Trigger(false, EventHookManager.TriggerEventFlags.EH_TRIGGER_EVENT_DONT_SUPPRESS_EXCEPTIONS);
                            // A node is kept only when the event returns exactly 1; any other
                            // value hides it.
                            if (1 == eventRetReturn)
                                {
                                nodes.Add(node);
                                }
                            else
                                {
                                log("A handler of NavNodePreReturnEvent requested that NavNode '{0}' be suppressed.", node.Label);
                                }
                            }
                        }
                    }
                }
            else
                {
                log("A handler of NavProviderPreGetChildrenEvent requested that provider '{0}' not be called for getting nodes.", provider);
                }
            return nodes;
            }

        /// <summary>
        /// Returns the children of the specified NavNode.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="ecNavNode">The NavNode to start from</param>
        /// <param name="pageSize">The page size to use in the returned PageableResult</param>
        /// <returns>Returns a PageableContainer of NavNodes.</returns>
        [OperationBehavior(AutoDisposeParameters = false)]
        public override PageableContainer<NavNode> GetChildren(RepositoryConnection connection, NavNode ecNavNode, int pageSize)
            {
            return GetChildren(connection, ecNavNode, pageSize, null);
            }

        /// <summary>
        /// Returns the children of the specified NavNode.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="ecNavNode">The NavNode to start from</param>
        /// <param name="pageSize">The page size to use in the returned PageableResult</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <returns>Returns a PageableContainer of NavNodes.</returns>
        [OperationBehavior(AutoDisposeParameters = false)]
        public override PageableContainer<NavNode> GetChildren(RepositoryConnection connection, NavNode ecNavNode, int pageSize, IExtendedParameters extendedParameters)
            {
            if (connection == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }
            // A connection root node is not passed on to providers; null tells them to return
            // their top-level nodes instead.
            if (RepositoryRootNavNodeFactory.IsDefaultRootNode(ecNavNode))
                {
                ecNavNode = null;
                }

            bool retPageableChildren = false;
            // Paging is chosen only when the flag is present and true; a missing or false flag
            // falls through to the eager path below.
            if (extendedParameters != null && extendedParameters.TryGetValueAs<bool>("RetrievePageableChildren", out retPageableChildren))
                {
                if (retPageableChildren == true)
                    {
                    return GetChildrenAsPageable(connection, ecNavNode, pageSize, extendedParameters);
                    }
                }
            PageableContainer<NavNode> container = null;

            List<NavNode> nodes = new List<NavNode>();
            ICollection<string> providers = FilterProviderCollection(extendedParameters);
            foreach (string providerName in providers)
                {
                NavigationProvider provider = GetProviderInstance(providerName);
                if (provider != null)
                    {
                    // Providers are asked in the order FilterProviderCollection returns them, and
                    // their nodes are concatenated in that order.
                    nodes.AddRange(GetNodesFromProvider(connection, provider, ecNavNode, pageSize, extendedParameters));
                    }
                else
                    {
                    log(SEVERITY.WARNING, "GetChildren can not locate provider: " + providerName, new object[0]);
                    }
                }
            int count = nodes.Count;

            // The container is tied to the connection, whereas GetRootNodes ties its container to
            // the session.
            container = new PageableContainer<NavNode>(connection, count, pageSize, new ForwardCursorDataSupplier<NavNode>(nodes));
            return container;
            }

        /// <summary>
        /// Returns the parent of this navigation node.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="ecNavNode">The child NavNode</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <returns>The parent NavNode or null of this is a root node.</returns>
        public override NavNode GetParent(RepositoryConnection connection, NavNode ecNavNode, IExtendedParameters extendedParameters)
            {
            #region Error Checking
            if (null == connection)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
                }
            if (null == ecNavNode)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecNavNode"));
                }
            #endregion

            // A connection root has no parent; returning null is what ends the walk in
            // GetDisplayPath.
            if (RepositoryRootNavNodeFactory.IsRepositoryRoot(ecNavNode))
                {
                return null;
                }

            ICollection<string> providers = FilterProviderCollection(extendedParameters);
            foreach (string providerName in providers)
                {
                NavigationProvider provider = GetProviderInstance(providerName);
                // The first provider to return a non-null parent wins. As in GetChildren, a
                // provider name that does not resolve is skipped.
                if (provider == null)
                    {
                    log(SEVERITY.WARNING, "GetParent can not locate provider: " + providerName, new object[0]);
                    continue;
                    }
                NavNode parentNode = provider.GetParent(connection, ecNavNode, extendedParameters);
                if (parentNode != null)
                    {
                    return parentNode;
                    }
                }

            // When no provider claims a parent, the node is treated as a top-level node, so its
            // parent is the connection root.
            return RepositoryRootNavNodeFactory.Get(connection);
            }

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
        public override NavNode GetNodeFromKey(RepositoryConnection connection, ECTypedKey key)
            {
            return GetNodeFromKey(connection, key, null);
            }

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
        public override NavNode GetNodeFromKey(RepositoryConnection connection, ECTypedKey key, IExtendedParameters extendedParameters)
            {
            return GetNodeFromKey(connection, null, key, extendedParameters);
            }

        /// <summary>
        /// Returns a node based on its ECTypedKey
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="parentNode">The parent of the requested node</param>
        /// <param name="key">The ECTypedKey identifying the node to retrieve</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <remarks>
        /// This method has LINQ to Indexes enabled.
        /// To use it, you need to have indexes on the appropriate properties set up and configure the LINQ to Indexes provider.
        /// </remarks>
        /// <returns>The requested node.</returns>
        public override NavNode GetNodeFromKey(RepositoryConnection connection, NavNode parentNode, ECTypedKey key, IExtendedParameters extendedParameters)
            {
            #region Error Checks
            if (null == connection)
                {
                throw new ArgumentNullException("connection");
                }
            if (null == key)
                {
                throw new ArgumentNullException("key");
                }
            #endregion

            // Matches the same test as IsDefaultRootNode, so any root key, whatever its id, maps
            // to this connection's cached root.
            if (key.TypeSystem == ECTypedKey.TYPESYSTEM_CLR && key.ClassName == PresentationConstants.CLASS_REPOSITORYCONNECTION)
                return RepositoryRootNavNodeFactory.Get(connection);

            ICollection<string> providers = FilterProviderCollection(extendedParameters);
            foreach (string providerName in providers)
                {
                NavigationProvider provider = GetProviderInstance(providerName);
                // Providers that do not override the parent overload get the key-only lookup. The
                // first non-null result is returned.
                NavNode retVal = provider.GetNodeFromKey(connection, parentNode, key, extendedParameters);
                if (retVal != null)
                    {
                    NavNodePreReturnEvent navEvent = new NavNodePreReturnEvent(retVal, null);
                    // The event result is ignored here, so handlers cannot hide a node looked up
                    // by key, unlike the child listing.
                    navEvent.Trigger(false, default(EventHookManager.TriggerEventFlags));
                    return retVal;
                    }
                }
            return null;
            }

        /// <summary>
        /// Returns a node based on its moniker.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="moniker">Node moniker</param>
        /// <remarks>
        /// This method has LINQ to Indexes enabled.
        /// To use it, you need to have indexes on the appropriate properties set up and configure the LINQ to Indexes provider.
        /// </remarks>
        /// <returns>The requested node.</returns>
        public override NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker)
            {
            return GetNodeByMoniker(connection, moniker, null);
            }

        /// <summary>
        /// Returns a node based on its moniker.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="moniker">Node moniker</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <remarks>
        /// This method has LINQ to Indexes enabled. 
        /// To use it, you need to have indexes on the appropriate properties set up and configure the LINQ to Indexes provider.
        /// </remarks>
        /// <returns>The requested node.</returns>
        public override NavNode GetNodeByMoniker(RepositoryConnection connection, string moniker, IExtendedParameters extendedParameters)
            {
            #region Error Checks
            if (null == connection)
                {
                throw new ArgumentNullException("connection");
                }
            if (null == moniker)
                {
                throw new ArgumentNullException("moniker");
                }
            #endregion

            // The connection's location serves as the moniker of its root node, the counterpart of
            // GetMonikerByNode.
            if (connection.RepositoryIdentifier.Location == moniker)
                return RepositoryRootNavNodeFactory.Get(connection);

            ICollection<string> providers = FilterProviderCollection(extendedParameters);
            foreach (string providerName in providers)
                {
                NavigationProvider provider = GetProviderInstance(providerName);
                NavNode retVal = provider.GetNodeByMoniker(connection, moniker, extendedParameters);
                if (retVal != null)
                    {
                    NavNodePreReturnEvent navEvent = new NavNodePreReturnEvent(retVal, null);
                    // As with key lookup, the event's return value cannot suppress the node.
                    navEvent.Trigger(false, default(EventHookManager.TriggerEventFlags));
                    return retVal;
                    }
                }
            return null;
            }

        /// <summary>
        /// Returns a moniker based on a node passed in.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="navNode">The requested node.</param>
        /// <returns>Node moniker.</returns>
        public override string GetMonikerByNode(RepositoryConnection connection, NavNode navNode)
            {
            return GetMonikerByNode(connection, navNode, null);
            }

        /// <summary>
        /// Returns a moniker based on a node passed in.
        /// </summary>
        /// <param name="connection">The OPC RepositoryConnection to use</param>
        /// <param name="navNode">The requested node.</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <returns>Node moniker.</returns>
        public override string GetMonikerByNode(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
            {
            #region Error Checks
            if (null == connection)
                {
                throw new ArgumentNullException("connection");
                }
            if (null == navNode)
                {
                throw new ArgumentNullException("navNode");
                }
            #endregion

            if (RepositoryRootNavNodeFactory.IsRepositoryRoot(navNode))
                {
                if (connection.ExtendedData.ContainsKey(PresentationConstants.EXTENDEDDATA_NAVNODE))
                    {
                    NavNode findNode = (NavNode)connection.ExtendedData[PresentationConstants.EXTENDEDDATA_NAVNODE];
                    // A root node from another connection, or one made before this connection
                    // cached its root, has a different key and yields null.
                    if (findNode.Key.Equals(navNode.Key))
                        return connection.RepositoryIdentifier.Location;
                    }

                }
            else
                {
                ICollection<string> providers = FilterProviderCollection(extendedParameters);
                foreach (string providerName in providers)
                    {
                    NavigationProvider provider = GetProviderInstance(providerName);
                    string moniker = provider.GetMonikerByNode(connection, navNode, extendedParameters);
                    if (moniker != null)
                        {
                        return moniker;
                        }
                    }
                }

            // Also reached when no provider gives a moniker or a root node does not match this
            // connection.
            return null;
            }

        /// <summary>
        /// Returns the path to a node.  Each element of the path is separated with a backslash. 
        /// The <see cref="RepositoryConnection"/> identifies the connection this <see cref="NavNode"/> is associated
        /// with for purposes of walking up the parents with <see cref="GetParent"/>.
        /// </summary>
        /// <param name="connection">The RepositoryConnection to use</param> 
        /// <param name="navNode">The node to get the path for.</param>
        /// <returns>Returns the path to the node.</returns>
        public override string GetDisplayPath(RepositoryConnection connection, NavNode navNode)
            {
            return GetDisplayPath(connection, navNode, null);
            }

        /// <summary>
        /// Returns the path to a node.  Each element of the path is separated with a backslash. 
        /// The <see cref="RepositoryConnection"/> identifies the connection this <see cref="NavNode"/> is associated
        /// with for purposes of walking up the parents with <see cref="GetParent"/>.
        /// </summary>
        /// <param name="connection">The RepositoryConnection to use</param>
        /// <param name="navNode">The node to get the path for.</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional context</param>
        /// <returns>Returns the path to the node.</returns>
        public override string GetDisplayPath(RepositoryConnection connection, NavNode navNode, IExtendedParameters extendedParameters)
            {
            StringBuilder path = new StringBuilder();
            // Walks parents until GetParent returns null, which happens at the connection root, so
            // the path always starts with the connection's label. For example, labels Root, A and
            // B give "Root\A\B".
            for (; navNode != null; navNode = GetParent(connection, navNode, extendedParameters))
                {
                if (path.Length > 0)
                    {
                    // The separator goes in before the parent's label, so the path never has a
                    // leading or trailing backslash.
                    path.Insert(0, @"\");
                    }
                path.Insert(0, navNode.Label);
                }
            return path.ToString();
            }

        /// <summary>
        /// Returns the presentation options available for tree nodes based on display classes on which additional tree presentation options classes depend
        /// </summary>
        /// <param name="repositoryConnection">The RepositoryConnection to use</param>
        /// <param name="extendedParameters">Extended parameters to use for providing additional filtering criteria, output-only<sup>[<see cref="ECPExtendedParameters"/>]</sup></param>
        /// <returns>Supplemental presentation options classes that depend on provided display classes</returns>
        public override ICollection<IECClass> GetTreePresentationOptionsInfo(RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters)
            {
            #region Error Checks
            if (null == repositoryConnection)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));
                }
            #endregion
            List<IECClass> ecClasses = new List<IECClass>();

            ICollection<string> providers = FilterProviderCollection(extendedParameters);
            foreach (string providerName in providers)
                {
                NavigationProvider provider = GetProviderInstance(providerName);
                if (null != provider)
                    {
                    ICollection<IECClass> dodiExtensions = provider.GetTreePresentationOptionsInfo(repositoryConnection, extendedParameters);
                    // Null or empty results from providers are skipped, so the returned collection
                    // is never null.
                    if (null != dodiExtensions && dodiExtensions.Count > 0)
                        {
                        ecClasses.AddRange(dodiExtensions);
                        }
                    }
                else
                    {
                    log(SEVERITY.WARNING, "GetTreePresentationOptionsInfo can not locate provider: " + providerName, new object[0]);
                    }
                }

            return ecClasses;
            }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        /// <param name="message">The message format</param>
        /// <param name="args">The message arguments</param>
        private static void log(string message, params object[] args)
            {
            log(SEVERITY.DEBUG, message, args);
            }

        /// <summary>
        /// Logs a message with the given severity.
        /// </summary>
        /// <param name="sev">The severity</param>
        /// <param name="message">The message format</param>
        /// <param name="args">The message arguments</param>
        private static void log(SEVERITY sev, string message, params object[] args)
            {
            s_logger.message(sev, message, args);
            }
        }
    }
