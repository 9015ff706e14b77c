/*
 * Builds pageable containers of ContentServiceElement for content requests and passes commits on
 * to the base class. GetRootContents yields navigation root nodes, but only for one named content
 * group. GetContents and UpdateContents ask each filtered provider whose pre-get-dataset event was
 * handled, collect the provider containers and total their counts. A single container is wrapped
 * in a random-access adapter; otherwise the containers are chained behind an aggregate forward
 * cursor. Each element is converted with the mapper assembly, mapper type and change-set state of
 * the container it came from.
 */
#region using

using System;
using System.ServiceModel;
using System.Collections.Generic;
using System.Linq;

using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Operations;

using Bentley.ECObjects.Instance;

using Bentley.EC.Persistence;

using Bentley.Collections;
using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Plugin;

#endregion using

namespace Bentley.EC.Presentation.Content
{
    /// <summary>
    /// With a Single instance and Multiple concurrency, one object serves all calls at once; the
    /// class keeps no fields, and each call builds its own lists and containers.
    /// </summary>
    [ErrorHandlerBehavior]
    [LocalizationBehavior]
    [ECExtension]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [ChannelInitializerBehavior]
    internal class ContentServiceInProcess : ContentService, IContentServiceContract, IECServiceContract<ContentServicePolicy>
    {
        #region Constructor
        /// <summary>
        /// Provider setup is left entirely to ContentService's parameterless constructor.
        /// </summary>
        public ContentServiceInProcess() { }

        /// <summary>
        /// The given providers go to ContentService, whose provider lookup the content methods
        /// below rely on.
        /// </summary>
        public ContentServiceInProcess(IList<ContentProvider> providers):base(providers)
        {
        }
        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// This is the service-wide default; UpdateContents instead reads a per-provider policy
        /// through GetProviderPolicy.
        /// </summary>
        public override ContentServicePolicy DefaultPolicy
        {
            get { return ContentServicePolicy.DefaultPolicy; }
        }

        #endregion Public Properties

        #region Services
        /// <summary>
        /// The iterator is lazy, so elements are wrapped only as a consumer advances. Each one
        /// carries its own container's mapper data, so elements from different providers keep their
        /// own mapping.
        /// </summary>
        private static IEnumerable<ContentServiceElement> ConvertToContentServiceElement(ContentProviderPageableContainer cpContainer)
        {
            foreach (object eo in cpContainer.ElementsInAllPages)
            {
                yield return new ContentServiceElement(eo, cpContainer.MapperAssembyName, cpContainer.MapperType, cpContainer.ChangeSetElementState);
            }
        }

        #region GetRootContents
        /// <summary>
        /// With AutoDisposeParameters off, WCF does not dispose the arguments after the call; the
        /// returned container keeps the session and is read later, page by page.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public override ContentServicePageableContainer GetRootContents(
            ECSession session, 
            ContentGroup contentGroup,
            int pageSize,
            IExtendedParameters extendedParameters)
        {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            if (null == contentGroup)
                throw ThrowingPolicy.Apply(new ArgumentNullException("contentGroup"));

            int totalCount;
            IPageableContainerDataSupplier<object> elementDataSupplier;
            // Only this exact group name produces data; any other group returns an empty container
            // with a count of 0 rather than an error.
            if (contentGroup.Name == "Bentley.EC.Presentation:NavNodeContentGroup")
	        {
                PageableContainer<NavNode> navNodePageableContainer = NavigationServiceFactory.GetService().GetRootNodes(session, 0, extendedParameters);
                elementDataSupplier = new ForwardCursorDataSupplier<object>(EnumerableAdapter.Create<object, NavNode>(navNodePageableContainer.ElementsInAllPages), navNodePageableContainer);
                // The total is taken from the navigation container's own Count, so the paging here
                // matches what the navigation service reports.
                totalCount = navNodePageableContainer.Count;
	        }
            else
	        {
                // An empty list with capacity 0 gives the other branch a supplier that yields
                // nothing.
                elementDataSupplier = new ForwardCursorDataSupplier<object>(new List<object>(0));
                totalCount = 0;
	        }

            // Both branches use NavNodeViewMapper as the mapper, so an empty group still carries
            // the same mapper names.
            ContentProviderPageableContainer container = new ContentProviderPageableContainer(contentGroup, session, totalCount, pageSize, elementDataSupplier, typeof(NavNodeViewMapper).Assembly.GetName().Name, typeof(NavNodeViewMapper).FullName);
            // The raw objects are wrapped twice: first as ContentServiceElement through the lazy
            // iterator, then as a forward cursor that the outer container pages by pageSize.
            ForwardCursorDataSupplier<ContentServiceElement> contentDataSupplier = new ForwardCursorDataSupplier<ContentServiceElement>(ConvertToContentServiceElement(container), container);
            ContentServicePageableContainer results = new ContentServicePageableContainer(session, totalCount, pageSize, contentDataSupplier, contentGroup);
            return results;
        }
        #endregion GetRootContents

        #region GetContents
        [OperationBehavior(AutoDisposeParameters = false)]
        public override ContentServicePageableContainer GetContents(
            RepositoryConnection connection,
            ContentGroup contentGroup,
            NavNode navNode,
            int pageSize)
        {
            // Passes null extended parameters, which then reach FilterProviderCollection and each
            // provider unchanged.
            return this.GetContents(connection, contentGroup, navNode, pageSize, null);
        }

        [OperationBehavior(AutoDisposeParameters = false)]
        public override ContentServicePageableContainer GetContents(
            RepositoryConnection connection,
            ContentGroup contentGroup,
            NavNode navNode,
            int pageSize,
            IExtendedParameters extendedParameters)
        {
            if (null == contentGroup)
                throw ThrowingPolicy.Apply(new ArgumentNullException("contentGroup"));
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));

            // Get rid of the RootNavNode - we are requesting the RootLevel
            if (RepositoryRootNavNodeFactory.IsDefaultRootNode(navNode))
            {
                navNode = null;
            }

            // Counts are summed across providers. For example, providers reporting 10 and 5 give a
            // totalCount of 15 for the combined container.
            int totalCount = 0;
            List<ContentProviderPageableContainer> containers = new List<ContentProviderPageableContainer>();
            foreach (string providerName in FilterProviderCollection(extendedParameters))
            {
                // A name that yields no provider instance is skipped silently.
                ContentProvider provider = GetProviderInstance(providerName);
                if (null == provider)
                    continue;

                ContentProviderPreGetDatasetEvent datasetEventInfo = new ContentProviderPreGetDatasetEvent(provider);
                // The returned number counts handling of the event; when it is 0, the provider is
                // not asked for contents at all.
                int handled = datasetEventInfo.Trigger(false, EventHookManager.TriggerEventFlags.GlobalPriority);
                if (0 < handled)
                {
                    // Each provider gets a fresh list and may add several containers to it; they
                    // are appended to the shared list in provider order.
                    List<ContentProviderPageableContainer> providerContainers = new List<ContentProviderPageableContainer>();
                    int providerTotalCount = provider.GetContents(connection, providerContainers, contentGroup, navNode, pageSize, extendedParameters);
                    totalCount += providerTotalCount;
                    containers.AddRange(providerContainers);
                }
            }

            // Exactly one container gets random-access paging. Zero or several go through the
            // aggregate forward cursor; with zero, the result simply enumerates nothing.
            if (containers.Count == 1)
            {
                ContentServiceElementRandomAccessDataSupplierAdapter elementDataSupplier = new ContentServiceElementRandomAccessDataSupplierAdapter(containers[0]);
                return new ContentServicePageableContainer(connection, totalCount, pageSize, elementDataSupplier, contentGroup);
            }
            else
            {
                // The adapter keeps the containers list itself and disposes those containers when
                // it is disposed.
                AggregateForwardCursorDataSupplier<ContentServiceElement> elementDataSupplier = new AggregateForwardCursorDataSupplier<ContentServiceElement>(new ContentServiceElementAdapter(containers));
                return new ContentServicePageableContainer(connection, totalCount, pageSize, elementDataSupplier, contentGroup);
            }
        }

        #endregion GetContents

        #region UpdateContents
        [OperationBehavior(AutoDisposeParameters = false)]
        public override ContentUpdateStatus UpdateContents(
            RepositoryConnection connection,
            out ContentServicePageableContainer updatedContentServicePageableContainer,
            ContentGroup contentGroup,
            NavNode navNode,
            int pageSize,
            IDictionary<string, InstanceChangeRecord> instanceChangeRecords,
            IDictionary<string, RelationshipChangeRecord> relationshipChangeRecords,
            IExtendedParameters extendedParameters)
        {
            // The out value is set first, so the early NothingToUpdate returns leave it null.
            updatedContentServicePageableContainer = null;
            if (null == contentGroup)
                throw ThrowingPolicy.Apply(new ArgumentNullException("contentGroup"));
            if (null == connection)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            if (null == instanceChangeRecords)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instanceChangeRecords"));
            if (null == relationshipChangeRecords)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipChangeRecords"));
            // When both change sets are empty, the method returns before any provider is
            // consulted.
            if ((instanceChangeRecords.Count <= 0) && (relationshipChangeRecords.Count <= 0))
                return ContentUpdateStatus.NothingToUpdate;

            // Get rid of the RootNavNode - we are requesting the RootLevel
            if (RepositoryRootNavNodeFactory.IsDefaultRootNode(navNode))
            {
                navNode = null;
            }

            int totalCount = 0;
            List<ContentProviderPageableContainer> containers = new List<ContentProviderPageableContainer>();
            foreach (string providerName in FilterProviderCollection(extendedParameters))
            {
                ContentProvider provider = GetProviderInstance(providerName);
                if (null == provider)
                    continue;

                ContentProviderPreGetDatasetEvent datasetEventInfo = new ContentProviderPreGetDatasetEvent(provider);
                int handled = datasetEventInfo.Trigger(false, EventHookManager.TriggerEventFlags.GlobalPriority);
                if (0 < handled)
                {
                    // Providers whose policy does not support updates are skipped, even though
                    // their event was handled.
                    ContentServicePolicy policy = GetProviderPolicy(providerName, extendedParameters);
                    if (policy.SupportsUpdate.Supported)
                    {
                        int providerTotalCount = 0;
                        List<ContentProviderPageableContainer> providerContainers = new List<ContentProviderPageableContainer>();
                        ContentUpdateStatus providerUpdatedStatus = provider.UpdateContents(
                            connection,
                            providerContainers,
                            out providerTotalCount,
                            contentGroup,
                            navNode,
                            pageSize,
                            instanceChangeRecords,
                            relationshipChangeRecords,
                            extendedParameters);
                        // A provider answering NothingToUpdate contributes neither its count nor
                        // its containers.
                        if (ContentUpdateStatus.NothingToUpdate != providerUpdatedStatus)
                        {
                            if (ContentUpdateStatus.RefreshAll == providerUpdatedStatus)
                            {
                                // RefreshAll from any provider ends the loop at once. Later
                                // providers are not asked, the gathered containers are not
                                // wrapped, and the out container stays null.
                                return ContentUpdateStatus.RefreshAll;
                            }
                            // For example, two providers returning Update with counts 3 and 4 give
                            // a totalCount of 7 and two containers, which takes the aggregate
                            // branch below.
                            totalCount += providerTotalCount;
                            containers.AddRange(providerContainers);
                        }
                    }
                }
            }

            // Unlike GetContents, zero containers leaves the out container null, and the method
            // then returns NothingToUpdate. That happens when every provider reports NothingToUpdate
            // or none is eligible.
            if (containers.Count == 1)
            {
                ContentServiceElementRandomAccessDataSupplierAdapter elementDataSupplier = new ContentServiceElementRandomAccessDataSupplierAdapter(containers[0]);
                updatedContentServicePageableContainer = new ContentServicePageableContainer(connection, totalCount, pageSize, elementDataSupplier, contentGroup);
            }
            else if (containers.Count > 1)
            {
                AggregateForwardCursorDataSupplier<ContentServiceElement> elementDataSupplier = new AggregateForwardCursorDataSupplier<ContentServiceElement>(new ContentServiceElementAdapter(containers));
                updatedContentServicePageableContainer = new ContentServicePageableContainer(connection, totalCount, pageSize, elementDataSupplier, contentGroup);
            }
            else
            {
                return ContentUpdateStatus.NothingToUpdate;
            }
            // Update is returned only when at least one container was produced and wrapped into
            // the out parameter.
            return ContentUpdateStatus.Update;
        }
        #endregion UpdateContents

        #region CommitChanges

        public override void CommitChanges(
            ContentServicePageableContainer container, 
            string comments, 
            WriteModifiers writeModifiers, 
            IList<ECOperation> preCommitSequence, 
            IList<ECOperation> postCommitSequence,
            BatchExecutionController<IECInstance> batchExecutionController, 
            IExtendedParameters extendedParameters)
        {
            // The commit is handed straight to ContentService's static routine with every argument
            // unchanged.
            ContentService.CommitPersistenceChangeSet(container, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
        }
        #endregion CommitChanges

        #endregion Services

        #region Adapters
        /// <summary>
        /// The AdapterClass for converting ContentProviderPageableContainers to a sequence of IPageableContainerDataSupplier&lt;ContentServiceElement&gt;
        /// </summary>
        private class ContentServiceElementAdapter : IEnumerable<IPageableContainerDataSupplier<ContentServiceElement>>, IDisposable
        {
            /// <summary>
            /// This is the caller's list object, not a copy, and Dispose clears it.
            /// </summary>
            private IList<ContentProviderPageableContainer> m_containers;
            /// <summary>
            /// Collects each supplier created during enumeration so Dispose can release it;
            /// enumerating more than once adds a new set of suppliers each time.
            /// </summary>
            private List<IDisposable> m_toDispose = new List<IDisposable>();

            public ContentServiceElementAdapter(IList<ContentProviderPageableContainer> containers)
            {
                m_containers = containers;
            }
            #region IEnumerable<IPageableContainerDataSupplier<ContentServiceElement>> Members

            /// <summary>
            /// One forward cursor is built per container, only when the consumer reaches that
            /// container, so later providers' containers are not touched until the earlier ones are
            /// passed.
            /// </summary>
            public IEnumerator<IPageableContainerDataSupplier<ContentServiceElement>> GetEnumerator()
            {
                foreach (ContentProviderPageableContainer container in m_containers)
                {
                    ForwardCursorDataSupplier<ContentServiceElement> dataSupplier = new ForwardCursorDataSupplier<ContentServiceElement>(ConvertToContentServiceElement(container));
                    m_toDispose.Add(dataSupplier);
                    yield return dataSupplier;
                }
            }

            #endregion

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            #endregion
            #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Containers are disposed before the suppliers built on them. Both lists are then
            /// cleared, so a second Dispose finds nothing left to release.
            /// </summary>
            protected void Dispose(bool disposing)
            {
                if (disposing)
                {
                    foreach (ContentProviderPageableContainer container in m_containers)
                    {
                        container.Dispose();
                    }
                    m_containers.Clear();

                    foreach (IDisposable disposable in m_toDispose)
                    {
                        disposable.Dispose();
                    }
                    m_toDispose.Clear();
                }
            }
            #endregion
        }

        /// <summary>
        /// The AdapterClass for converting a ContentProviderPageableContainer to an IPageableContainerRandomAccessDataSupplier&lt;ContentServiceElement&gt;
        /// </summary>
        private class ContentServiceElementRandomAccessDataSupplierAdapter : PageableContainerRandomAccessDataSupplierAdapter<ContentServiceElement, object>
        {
            /// <summary>
            /// Kept so Convert can read the mapper data; the base class receives the same container
            /// for paging.
            /// </summary>
            private ContentProviderPageableContainer m_container;

            public ContentServiceElementRandomAccessDataSupplierAdapter(ContentProviderPageableContainer container)
                : base(container)
            {
                // The base constructor has already received the argument by the time this null
                // check runs.
                if (null == container)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("container"));
                m_container = container;
            }

            /// <summary>
            /// Each item the base adapter supplies is wrapped with this container's mapper
            /// assembly, mapper type and change-set state.
            /// </summary>
            protected override ContentServiceElement Convert(object item)
            {
                return new ContentServiceElement(item, m_container.MapperAssembyName, m_container.MapperType, m_container.ChangeSetElementState);
            }
        }
        #endregion Adapters
    }



}
