using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.ECSystem.Session;
using Bentley.Logging;

namespace Bentley.EC.Presentation.Navigation
{
    /// <summary>
    /// Represents a pageable collection of navigation nodes. Exposes additional properties required while manipulating the navigation nodes.
    /// </summary>
    /// <remarks>ATTENTION: This class must not be created by client applications, use NavigationService.GetRoot() or NavigationService.GetChildren() instead.</remarks>
    public class NavigationResults : PageableContainer<NavNode>, IIndexedDataSupplier<NavNode>
    {
        /// <summary>
        /// Creates a new navigation service page container with the specified container ID and page size, data supplier, evaluator, and formatter.
        /// </summary>
        /// <param name="session">Session object to be associated with this object.</param>
        /// <param name="elementCount">Total number of elements in this container.</param>
        /// <param name="pageSize">Number of elements per page.</param>
        /// <param name="supplier">The supplier.</param>
        public NavigationResults(ECSession session, int elementCount, int pageSize, IPageableContainerDataSupplier<NavNode> supplier)
            : base(session, elementCount, pageSize, supplier)
        {
            // Sessions built this way have no nested containers, so Count, TryGetIndex and
            // CanDisposeSupplierEarly all use this container's own elements.
            PageableContainers = null;
            ExtendedParameters = null;
        }

        /// <summary>
        /// Creates a new navigation service page container with the specified container ID and page size, data supplier, evaluator, and formatter.
        /// </summary>
        /// <param name="connection">Connection object to be associated with this object.</param>
        /// <param name="elementCount">Total number of elements in this container.</param>
        /// <param name="pageSize">Number of elements per page.</param>
        /// <param name="supplier">The supplier.</param>
        /// <param name="pageableContainers">The nested pageable containers.</param>
        /// <param name="extendedParameters">The extended parameters.</param>
        public NavigationResults(RepositoryConnection connection, int elementCount, int pageSize, IPageableContainerDataSupplier<NavNode> supplier, IDictionary<string, PageableContainer<NavNode>> pageableContainers, IExtendedParameters extendedParameters)
            : base(connection, elementCount, pageSize, supplier)
        {
            // The nested containers are concatenated into one list, and their keys are read as
            // provider names by CanDisposeSupplierEarly. This object owns them, and Dispose
            // disposes each one.
            PageableContainers = pageableContainers;
            ExtendedParameters = extendedParameters;
        }

        /// <summary>
        /// Gets the extended parameters.
        /// </summary>
        private IExtendedParameters ExtendedParameters { get; set; }

        /// <summary>
        /// Gets or sets the pageable containers.
        /// </summary>
        internal IDictionary<string, PageableContainer<NavNode>> PageableContainers { get; private set; }

        /// <summary>
        /// Returns a boolean value indicating if this object can dispose the supplier even if there are more elements.
        /// </summary>
        protected override bool CanDisposeSupplierEarly
        {
            get
            {
                // A container with no nested containers never lets go of its supplier early.
                if (PageableContainers == null)
                    return false;

                // Keys that are not registered providers are skipped. A single registered provider
                // whose policy supports update keeps the supplier alive, so later updates can
                // still reach it.
                NavigationService service = NavigationServiceFactory.GetService();
                foreach (string providerName in PageableContainers.Keys)
                {
                    if (service.IsProviderRegistered(providerName))
                    {
                        NavigationServicePolicy policy = service.GetProviderPolicy(providerName, ExtendedParameters);
                        if (policy.SupportsUpdate.Supported)
                            return false;
                    }
                }
                // No nested provider needs updates, so the base class rule decides.
                return base.CanDisposeSupplierEarly;
            }
        }

        /// <summary>
        /// Gets the total number of elements in the container.
        /// </summary>
        public override int Count
        {
            get
            {
                // Reading the count after disposal is an error, not zero.
                if (Disposed)
                    throw new ObjectDisposedException("NavigationResults");

                // With no nested containers, the count is just this container's own elements.
                if (PageableContainers == null)
                    return base.Count;

                // The total is the sum of the nested counts, for example 3 + 5 = 8. If any nested
                // container has been disposed, the partial sum is dropped and the base count is
                // returned instead.
                int count = 0;
                foreach (PageableContainer<NavNode> c in PageableContainers.Values)
                {
                    if (c.Disposed)
                        return base.Count;
                    count += c.Count;
                }
                return count;
            }
        }

        /// <summary>
        /// Returns the index of the node inside the container, using the node's key
        /// </summary>
        private static bool TryGetIndex(PageableContainer<NavNode> container, NavNode navNode, out int index)
        {
            // This is a linear scan over every page, so it may load all pages. Null slots are
            // skipped but still counted, so the index stays a true position.
            index = -1;
            int i = 0;
            foreach (NavNode node in container.ElementsInAllPages)
            {
                // Nodes are matched by key equality, not by reference, so an equal key from
                // another node instance also matches.
                if (node != null && node.Key.Equals(navNode.Key))
                {
                    index = i;
                    return true;
                }

                i++;
            }

            return false;
        }

        #region IIndexedDataSupplier<NavNode> Members

        /// <summary>
        /// Gets the index of the navigation node inside the container
        /// </summary>
        public bool TryGetIndex(NavNode item, out int index)
        {
            // A null item is never found, and index stays -1.
            index = -1;
            if (item == null)
                return false;

            if (PageableContainers != null)
            {
                // This is the running offset of the containers already passed. For example, a
                // match at local index 2 in the second container, after a first container of 3,
                // gives 5. It depends on Values enumerating in the same order each time.
                int decorationContainerTotalCount = 0;
                foreach (PageableContainer<NavNode> c in PageableContainers.Values)
                {
                    // Containers that can index themselves are asked directly. Others fall back to
                    // the key scan.
                    IIndexedDataSupplier<NavNode> supplier = c as IIndexedDataSupplier<NavNode>;
                    if (supplier != null)
                    {
                        if (supplier.TryGetIndex(item, out index))
                        {
                            index += decorationContainerTotalCount;
                            return true;
                        }
                    }
                    else//If IIndexedDataSupplier<> wasn't implemented we can simply loop through all applied nodes
                    {
                        if (TryGetIndex(c, item, out index))
                        {
                            index += decorationContainerTotalCount;
                            return true;
                        }
                    }

                    // Only containers without a match add to the offset.
                    decorationContainerTotalCount += c.Count;
                }
            }
            else if (TryGetIndex(this, item, out index))
            {
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Clears the cache of pages in this container.
        /// </summary>
        internal void ClearCache()
        {
            // This exposes the protected page cache reset to the rest of the assembly.
            ClearPageCache();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing (releasing), or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">If false, need not proceed for disposing unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Nested containers are disposed only on explicit disposal, not from a finalizer.
            if (disposing && PageableContainers != null)
            {
                foreach (PageableContainer<NavNode> c in PageableContainers.Values)
                    c.Dispose();
                // Nulling the dictionary stops a second Dispose from disposing them again.
                PageableContainers = null;
            }
            // The base class disposes this container's own pages and supplier after the nested
            // ones.
            base.Dispose(disposing);
        }
    }
}
