using System;
using System.Collections.Generic;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Collections;

namespace Bentley.EC.Presentation.Navigation
{
    // ************************************************************************
    // Custom PageableContainer Classes
    // These classes are specialized PageableContainer classes intended to enable
    // and simplify specializd functionality for ECPresentation Navigation Pagination
    // ************************************************************************

    /// <summary>
    /// Custom class to enable FilterTabs for aggregate datasets
    /// </summary>
    internal class AggregateNavNodePageableContainer : PageableContainer<NavNode>
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="AggregateNavNodePageableContainer"/> class.
        /// </summary>
        /// <param name="connection">Repository connection supplying this data</param>
        /// <param name="elementCount">Number of elements in the set</param>
        /// <param name="pageSize">Size of a memory page for this container</param>
        /// <param name="supplier">Data supplier keeping the data in memory</param>
        /// <param name="pageableContainers">Map of PageableContainers of the same type to aggregate</param>
        /// <param name="extendedParameters">Extended parameters used to query provider policies</param>
        public AggregateNavNodePageableContainer (RepositoryConnection connection, int elementCount, int pageSize, IPageableContainerDataSupplier<NavNode> supplier, IDictionary<string, PageableContainer<NavNode>> pageableContainers, IExtendedParameters extendedParameters)
                : base (connection, elementCount, pageSize, supplier)
            {
            PageableContainers = pageableContainers;
            ExtendedParameters = extendedParameters;
            }
        private IExtendedParameters ExtendedParameters { get; set; }

        /// <summary>
        /// Overridden to return false if any registered provider of the aggregated PageableContainers supports updates. This is needed when clearing 
        /// a cache in applications, such as shutdown, that do not want to keep dirty data in memory.
        /// </summary>
        protected override bool CanDisposeSupplierEarly
            {
            get
                {
                // Once disposal has cleared the map, the supplier is never reported as disposable
                // early.
                if (null == PageableContainers)
                    {
                    return false;
                    }
                var services = NavigationServiceFactory.GetService();
                foreach (var key in PageableContainers.Keys)
                    {
                    // Keys with no registered provider are skipped; only registered providers have
                    // a policy to consult.
                    if (services.IsProviderRegistered(key))
                        {
                        var policy = services.GetProviderPolicy(key, ExtendedParameters);
                        if (policy.SupportsUpdate.Supported)
                            {
                            // One updatable provider is enough to keep the supplier, so the
                            // remaining keys are not checked.
                            return false;
                            }
                        }
                    }
                // No registered provider of any aggregated container supports updates, so the base
                // class decides whether the supplier may be released early.
                return base.CanDisposeSupplierEarly;
                }
            }

        /// <summary>
        /// Returns the number of items contained by this aggregate PageableContainer.
        /// </summary>
        public override int Count
            {
            get
                {
                // Checked before the map because disposal sets the map to null, which would
                // otherwise report 0 instead of throwing.
                if (Disposed)
                    throw new ObjectDisposedException ("AggregateNavNodePageableContainer");
                if (null == PageableContainers)
                    return 0;
                int c = 0;
                foreach (var container in PageableContainers.Values)
                    {
                    var container2 = container as PageableContainer<NavNode>;
                    // If any child is already disposed, the sum would be incomplete, so the count
                    // given to the base constructor is returned instead of a partial total.
                    if (container2.Disposed)
                        return base.Count;
                    c += container2.Count;
                    }
                // The total is the sum of child counts, e.g. children of 10 and 25 items give 35.
                // An empty map gives 0.
                return c;
                }
            }

        /// <summary>
        /// Map of <see cref="PageableContainer{T}"/> objects used by this aggregate.
        /// </summary>
        public IDictionary<string, PageableContainer<NavNode>> PageableContainers { get; private set; }

        /// <summary>
        /// Clear out the PageableContainer's cached memory
        /// </summary>
        public void ClearCache ()
            {
            // Only this container's own page cache is cleared; the child containers keep theirs.
            base.ClearPageCache ();
            }

        /// <summary>
        /// Overridden method called by Dispose (true) and via GC through the Finalizer (false).
        /// <param name="disposing">If true, the calling context is explicit; if false, the calling contex is implicit</param>
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            //
            //Explicit Close or Dispose
            //
            if (disposing && PageableContainers != null)
                {
                // The aggregate owns its child containers and disposes them only on an explicit
                // Dispose, not from the finalizer.
                foreach (var container in PageableContainers.Values)
                    {
                    container.Dispose ();
                    }
                // Clearing the map keeps a second Dispose from disposing the children again and
                // makes Count and CanDisposeSupplierEarly treat the aggregate as empty.
                PageableContainers = null;
                }

            //
            //Call Parent Class
            //
            base.Dispose (disposing);
            }
        }
}
