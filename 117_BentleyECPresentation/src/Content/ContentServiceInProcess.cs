/*
 * Runs the content service in process: each request is spread over content providers, and their
 * results are wrapped in pageable containers of ContentServiceElement. GetContents and
 * UpdateContents walk the provider names from FilterProviderCollection. They skip any provider
 * whose pre-get-dataset event returns a count of 0 and gather each remaining provider's
 * ContentProviderPageableContainer list. A single gathered container is exposed through a
 * random-access adapter. Zero or several go through an aggregate forward cursor built on
 * ContentServiceElementAdapter, which also disposes the provider containers. GetRootContents
 * builds its own container from navigation root nodes with a fixed NavNodeViewMapper, and every
 * element carries the mapper and change-set state of the container it came from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Operations;
using Bentley.EC.Plugin;
using Bentley.EC.Persistence;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;

namespace Bentley.EC.Presentation.Content
    {
    /////////////////////////////////////////////////////////////////////////////// ////////////////////
    // ContentServiceInProcess
    /////////////////////////////////////////////////////////////////////////////// ////////////////////
    // NOTE: It is not recommended to register ContentServiceInProcess AppPluginRegistry due
    // to it is basically a thin wrapper around in-process content providers themselves and
    // it will have really big overhead caused by re-implementation of content service
    // interfaces w/o any advantages over just calling content plugins directly. It is totally
    // OK to use ContentService-s though.
    //+===============+===============+===============+===============+===============+======
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [LocalizationBehaviorAttribute]
    [ChannelInitializerBehaviorAttribute]
    [ErrorHandlerBehaviorAttribute]
    [ECExtension]
    public class ContentServiceInProcess : ContentService, IContentServiceContract
        {
        ///////////////////////////////////////////////////////////////////////////////////////
        // CONSTRUCTORS/DESTRUCTOR
        ///////////////////////////////////////////////////////////////////////////////////////
        #region CONSTRUCTORS/DESTRUCTOR

        public ContentServiceInProcess() : base()
            {
            }

        /*---------------------------------------------------------------------------------**//**
        * Constructor accepts pregenerated set of content providers to be used in this
        * content service.
        +===============+===============+===============+===============+===============+======*/
        public ContentServiceInProcess(IList<ContentProvider> providers)
            : base(providers)
            {
            }

        #endregion

        ///////////////////////////////////////////////////////////////////////////////////////
        // PUBLIC PROPERTIES
        ///////////////////////////////////////////////////////////////////////////////////////
        #region PUBLIC PROPERTIES

        /*---------------------------------------------------------------------------------**//**
        * @remarks This property is Thread-Safe.
        +===============+===============+===============+===============+===============+======*/
        public sealed override ContentServicePolicy DefaultPolicy
            {
            get
                {
                // Reads the static ContentServicePolicy.DefaultPolicy on every call; no policy is
                // stored per instance of this service.
                return ContentServicePolicy.DefaultPolicy;
                }
            }

        #endregion

        ///////////////////////////////////////////////////////////////////////////////////////
        // CONTENT SERIVEC INTERFACE METHODS
        ///////////////////////////////////////////////////////////////////////////////////////
        #region CONTENT SERIVEC INTERFACE METHODS

        private static IEnumerable<ContentServiceElement> ConvertToContentServiceElement (ContentProviderPageableContainer cpContainer)
            {
            // Lazy iterator: nothing is read from cpContainer until the caller enumerates. Each
            // item from all pages is then wrapped with that container's MapperAssembyName,
            // MapperType and ChangeSetElementState, so elements that come from different
            // containers keep their own mapper.
            foreach (Object item in cpContainer.ElementsInAllPages)
                {
                // NOTE: ContentProviders by contract always take ownership of instances of type NavNode
                // passed to them via ContentGroup, as a result NavNode objects do not need to be cloned
                // or disposed here in ContentServiceInProcess.
                yield return new ContentServiceElement(item, cpContainer.MapperAssembyName, cpContainer.MapperType, cpContainer.ChangeSetElementState);
                }
            }

        /*---------------------------------------------------------------------------------**//**
        * @remarks 
        * 
        * MTG_SESSION: non-MT-Safe
        * 
        * Session-sensitivity: Don't care.
        +===============+===============+===============+===============+===============+======*/
        [OperationBehavior(AutoDisposeParameters = false)]
        public sealed override ContentServicePageableContainer GetRootContents(ECSession session, ContentGroup contentGroup, int pageSize, IExtendedParameters extendedParameters)
            {
            // Both arguments are checked before the navigation service is touched, so a null
            // session or content group fails here rather than deeper in the call.
            if (session == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
            if (contentGroup == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("contentGroup"));

            // NOTE: Root is only supported as a root since it does not have a sence of being "contents"
            // of something.
            int totalCount;
            // Every branch below assigns both dataSupplier and totalCount, which is what lets the
            // shared container-building code after the if run for any group.
            IPageableContainerDataSupplier<Object> dataSupplier;
            // Exact, case-sensitive string equality on the group name; any other group, even one
            // differing only in case, takes the empty branch.
            if (contentGroup.Name == "Bentley.EC.Presentation:NavNodeContentGroup")
                {
                // Root nodes come from the navigation service returned by
                // NavigationServiceFactory, not from this service's content providers.
                PageableContainer<NavNode> rootNodePegeableContainer = NavigationServiceFactory.GetService().GetRootNodes (session, 0, extendedParameters);
                // EnumerableAdapter presents the NavNode sequence as Object items so the same
                // supplier type serves both branches; the root node container itself is passed to
                // the supplier as its second argument.
                dataSupplier = new ForwardCursorDataSupplier<Object>(Bentley.ECSystem.EnumerableAdapter.Create<Object, NavNode>(rootNodePegeableContainer.ElementsInAllPages), rootNodePegeableContainer);
                // The root container's Count becomes the total for both wrapping containers built
                // below.
                totalCount = rootNodePegeableContainer.Count;
                }
            else
                {
                // Any other content group gets an empty supplier and a count of 0, so the caller
                // receives a valid empty container instead of an exception.
                dataSupplier = new ForwardCursorDataSupplier<Object>(new List<Object>(0));
                totalCount = 0;
                }

            // NOTE: The mapper is hard coded to NavNodeViewMapper for root contents.
            ContentProviderPageableContainer cpContainer = new ContentProviderPageableContainer(contentGroup, session,
                totalCount, pageSize, dataSupplier, typeof (NavNodeViewMapper).Assembly.GetName().Name, typeof (NavNodeViewMapper).FullName);
            // Second layer of wrapping: ConvertToContentServiceElement lazily turns cpContainer's
            // Object items into ContentServiceElement values, and cpContainer is passed to this
            // supplier as its second argument.
            ForwardCursorDataSupplier<ContentServiceElement> forwardCursorDataSupplier = new ForwardCursorDataSupplier<ContentServiceElement>(ConvertToContentServiceElement(cpContainer), cpContainer);
            // The returned container reports the same totalCount as cpContainer, for example 12
            // root nodes give a total of 12 whatever pageSize is.
            return new ContentServicePageableContainer(session, totalCount, pageSize, forwardCursorDataSupplier, contentGroup);
            }

        /*---------------------------------------------------------------------------------**//**
        * @remarks See ContentInterface.GetContents
        +===============+===============+===============+===============+===============+======*/
        [OperationBehavior(AutoDisposeParameters = false)]
        public sealed override ContentServicePageableContainer GetContents(RepositoryConnection connection, ContentGroup contentGroup, IAUISelectionControl selectionControl,
            int pageSize)
            {
            // Delegates with null extended parameters; the overload below passes that null on to
            // FilterProviderCollection and to each provider's GetContents.
            return GetContents(connection, contentGroup, selectionControl, pageSize, null);
            }

        /*---------------------------------------------------------------------------------**//**
        * @remarks See ContentServicePageableContainer.GetContents
        +===============+===============+===============+===============+===============+======*/
        [OperationBehavior(AutoDisposeParameters = false)]
        public sealed override ContentServicePageableContainer GetContents(RepositoryConnection connection, ContentGroup contentGroup, IAUISelectionControl selectionControl,
            int pageSize, IExtendedParameters extendedParameters)
            {
            // contentGroup is checked before connection, so when both are null the exception names
            // contentGroup.
            if (contentGroup == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("contentGroup"));
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            // When the first selected display item is a NavNode that RepositoryRootNavNodeFactory
            // reports as the default root, the selection is replaced with null. Providers then see
            // no selection at all. An item that is not a NavNode becomes null through the as cast
            // before the check.
            if (RepositoryRootNavNodeFactory.IsDefaultRootNode (AUISelectionControlAdapter.GetFirstSelectedDisplayItem(selectionControl) as NavNode))
                {
                // This is some odd rule imported from EC2, not sure if this is still meaningful, but
                // we need to follow same logic in order to provide same behavior of EC3 plugins that
                // assume presence of this rule in EC3
                selectionControl = null;
                }

            // Now we need to decide which content providers will be involved in execution process.
            // Per each selected content provider we need to collect view-s and provide by means
            // of aggregate data supplier to the caller.
            int totalCount = 0;
            // Containers are gathered in the order providers are visited. totalCount becomes the
            // sum of the counts returned by the participating providers.
            List<ContentProviderPageableContainer> contentProviderPageableContainers = new List<ContentProviderPageableContainer> ();
            // GetProviderInstance may return null for a name from FilterProviderCollection; such
            // names are skipped without error.
            foreach (String providerInterfaceName in FilterProviderCollection(extendedParameters))
                {
                ContentProvider cp = GetProviderInstance(providerInterfaceName);
                if (cp != null)
                    {
                    // Trigger PreGetDataset
                    ContentProviderPreGetDatasetEvent datasetEvent = new ContentProviderPreGetDatasetEvent(cp);
                    // The count returned by Trigger decides participation: when it is 0 this
                    // provider contributes neither containers nor count to the result.
                    int preGetDatasetTriggeredCount = datasetEvent.Trigger(false, (EventHookManager.TriggerEventFlags)(/* send only to the specified target */ 2));

                    if (preGetDatasetTriggeredCount > 0)
                        {
                        // Each provider fills a fresh list and returns its own count. For example,
                        // providers returning 5 and 3 give totalCount 8, and their containers are
                        // appended in that order.
                        List<ContentProviderPageableContainer> contentProviderPageableContainersTmp = new List<ContentProviderPageableContainer>();
                        totalCount += cp.GetContents(connection, contentProviderPageableContainersTmp, contentGroup, selectionControl, pageSize, extendedParameters);
                        contentProviderPageableContainers.AddRange (contentProviderPageableContainersTmp);
                        }
                    }
                }

            // Optimize in a case we are working with single container
            {
            // Exactly one container is wrapped for random access; zero or more than one go through
            // the aggregate forward cursor, so an empty result still yields a container with
            // totalCount 0.
            if (contentProviderPageableContainers.Count == 1)
                {
                // The adapter converts items of the single container to ContentServiceElement on
                // access, using that container's mapper data.
                ContentServiceElementRandomAccessDataSupplierAdapter contentServiceElementRandomAccessDataSupplierAdapter = new ContentServiceElementRandomAccessDataSupplierAdapter(contentProviderPageableContainers[0]);
                return new ContentServicePageableContainer(connection, totalCount, pageSize, contentServiceElementRandomAccessDataSupplierAdapter, contentGroup);
                }
            else
                {
                // The aggregate supplier reads the per-container suppliers from
                // ContentServiceElementAdapter one after another, so elements arrive in provider
                // order and can only be read forward.
                AggregateForwardCursorDataSupplier<ContentServiceElement> aggregateForwardCursorDataSupplier = new AggregateForwardCursorDataSupplier<ContentServiceElement>(new ContentServiceElementAdapter(contentProviderPageableContainers));
                return new ContentServicePageableContainer(connection, totalCount, pageSize, aggregateForwardCursorDataSupplier, contentGroup);
                }
            }
            }

        /// <summary>
        /// Re-queries only those providers whose policy supports update, passing both sets of
        /// change records. The out container is set only when the result is Update; NothingToUpdate
        /// and RefreshAll leave it null.
        /// </summary>
        [OperationBehavior(AutoDisposeParameters = false)]
        public sealed override ContentUpdateStatus UpdateContents (RepositoryConnection connection,
            out ContentServicePageableContainer updatedContentServicePageableContainer,
            ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize,
            IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords,
            IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords, IExtendedParameters extendedParameters)
            {
            // Assigned before any check so that every early return below leaves the out parameter
            // null.
            updatedContentServicePageableContainer = null;

            if (contentGroup == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("contentGroup"));
            if (connection == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("connection"));
            // Both change dictionaries must be non-null; empty dictionaries are allowed and
            // handled by the count check that follows.
            if (instanceChangeRecords == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("instanceChangeRecords"));
            if (relationshipChangeRecords == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("relationshipChangeRecords"));

            // With no instance changes and no relationship changes, no provider is consulted at
            // all and NothingToUpdate is returned.
            if (instanceChangeRecords.Count <= 0 && relationshipChangeRecords.Count <= 0)
                return ContentUpdateStatus.NothingToUpdate;

            // Same default-root selection rule as in GetContents, applied only after the
            // empty-change check has passed.
            if (RepositoryRootNavNodeFactory.IsDefaultRootNode (AUISelectionControlAdapter.GetFirstSelectedDisplayItem(selectionControl) as NavNode))
                {
                // This is some odd rule imported from EC2, not sure if this is still meaningful, but
                // we need to follow same logic in order to provide same behavior of EC3 plugins that
                // assume presence of this rule in EC3
                selectionControl = null;
                }

            // Now we need to decide which content providers will be involved in execution process.
            // Per each selected content provider we need to collect view-s and provide by means
            // of aggregate data supplier to the caller.
            int totalCount = 0;
            List<ContentProviderPageableContainer> contentProviderPageableContainers = new List<ContentProviderPageableContainer> ();
            foreach (String providerInterfaceName in FilterProviderCollection(extendedParameters))
                {
                ContentProvider cp = GetProviderInstance(providerInterfaceName);
                if (cp != null)
                    {
                    // Trigger PreGetDataset
                    ContentProviderPreGetDatasetEvent datasetEvent = new ContentProviderPreGetDatasetEvent(cp);
                    int preGetDatasetTriggeredCount = datasetEvent.Trigger(false, (EventHookManager.TriggerEventFlags)(/* send only to the specified target */ 2));

                    if (preGetDatasetTriggeredCount > 0)
                        {
                        // The policy is looked up per provider name together with the extended
                        // parameters; a provider whose SupportsUpdate is not Supported adds
                        // nothing to the result.
                        ContentServicePolicy providerPolicy = GetProviderPolicy(providerInterfaceName, extendedParameters);
                        if (providerPolicy.SupportsUpdate.Supported)
                            {
                            int subTotalCount = 0;
                            List<ContentProviderPageableContainer> contentProviderPageableContainersTmp = new List<ContentProviderPageableContainer>();
                            // The provider reports its count through subTotalCount and its
                            // containers through the temporary list; both are used only when the
                            // returned status is neither NothingToUpdate nor RefreshAll.
                            ContentUpdateStatus updateStatus = cp.UpdateContents(connection, contentProviderPageableContainersTmp, out subTotalCount, contentGroup, selectionControl, pageSize, instanceChangeRecords, relationshipChangeRecords, extendedParameters);

                            if (ContentUpdateStatus.NothingToUpdate != updateStatus)
                                {
                                if (ContentUpdateStatus.RefreshAll == updateStatus)
                                    {
                                    // A RefreshAll from any provider ends the call at once:
                                    // containers gathered from earlier providers are dropped,
                                    // later providers are not asked, and the out container stays
                                    // null.
                                    return ContentUpdateStatus.RefreshAll;
                                    }
                                else
                                    {
                                    // Adding view
                                    totalCount += subTotalCount;
                                    // Any other status adds this provider's containers and count.
                                    // For example, counts of 4 and 2 from two updating providers
                                    // give a total of 6.
                                    contentProviderPageableContainers.AddRange (contentProviderPageableContainersTmp);
                                    }
                                }
                            }
                        }
                    }
                } // foreach

            // When no provider added a container, the result is NothingToUpdate even though change
            // records were supplied.
            if (contentProviderPageableContainers == null || contentProviderPageableContainers.Count == 0)
                return ContentUpdateStatus.NothingToUpdate;

            // Optimize in a case we are working with single container
            {
            // Same single-versus-many choice as in GetContents; at this point the list holds at
            // least one container.
            if (contentProviderPageableContainers.Count == 1)
                {
                ContentServiceElementRandomAccessDataSupplierAdapter contentServiceElementRandomAccessDataSupplierAdapter = new ContentServiceElementRandomAccessDataSupplierAdapter (contentProviderPageableContainers[0]);
                updatedContentServicePageableContainer = new ContentServicePageableContainer (connection, totalCount, pageSize, contentServiceElementRandomAccessDataSupplierAdapter, contentGroup);
                }
            else if (contentProviderPageableContainers.Count > 1)
                {
                AggregateForwardCursorDataSupplier<ContentServiceElement> aggregateForwardCursorDataSupplier = new AggregateForwardCursorDataSupplier<ContentServiceElement>(new ContentServiceElementAdapter(contentProviderPageableContainers));
                updatedContentServicePageableContainer = new ContentServicePageableContainer (connection, totalCount, pageSize, aggregateForwardCursorDataSupplier, contentGroup);
                }
            }

            // Update is returned only after the out container has been assigned in one of the
            // branches above.
            return ContentUpdateStatus.Update;
            }

        /*---------------------------------------------------------------------------------**//**
        * @remarks This method is Thread-Safe.
        +===============+===============+===============+===============+===============+======*/
        public sealed override void CommitChanges (ContentServicePageableContainer container, String comments,
            WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence,
            BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
            {
            // Forwards every argument unchanged to CommitPersistenceChangeSet, which does all of
            // the commit work for this service.
            CommitPersistenceChangeSet (container, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
            }

        #endregion

        ///////////////////////////////////////////////////////////////////////////////////////
        // ADAPTERS ETC
        ///////////////////////////////////////////////////////////////////////////////////////
        #region ADAPTERS ETC

        private class ContentServiceElementRandomAccessDataSupplierAdapter : PageableContainerRandomAccessDataSupplierAdapter <ContentServiceElement, Object>
            {
            ////////////////////////////////////////////////////////////////////////////////////
            // FIELDS
            ////////////////////////////////////////////////////////////////////////////////////
            #region FIELDS

            private ContentProviderPageableContainer m_container;

            #endregion

            ////////////////////////////////////////////////////////////////////////////////////
            // CONSTRUCTORS/DESTRUCTORS
            ////////////////////////////////////////////////////////////////////////////////////
            #region CONSTRUCTORS/DESTRUCTORS

            public ContentServiceElementRandomAccessDataSupplierAdapter (ContentProviderPageableContainer container) : base (container)
                {
                // The null check runs after the base constructor has already been given container.
                if (container == null)
                    throw ThrowingPolicy.Apply(new ArgumentNullException("container"));
                // Kept so that Convert can read the mapper data and change-set state of this one
                // container.
                m_container = container;
                }

            #endregion

            ////////////////////////////////////////////////////////////////////////////////////
            // PROTECTED METHODS OVERRIDES
            ////////////////////////////////////////////////////////////////////////////////////
            #region PROTECTED METHODS OVERRIDES

            /*-----------------------------------------------------------------------------**//**
            * @remarks See PageableContainerRandomAccessDataSupplierAdapter.Convert.
            +===============+===============+===============+===============+===============+======*/
            protected override ContentServiceElement Convert (Object item)
                {
                // Each item is converted when it is accessed, and every element made here carries
                // the same mapper and change-set state from the single wrapped container.
                return new ContentServiceElement (item, this.m_container.MapperAssembyName, this.m_container.MapperType, this.m_container.ChangeSetElementState);
                }
            #endregion
            }

        /// <summary>
        /// Hands the aggregate supplier one forward-cursor supplier per provider container. It owns
        /// both the containers and the suppliers it creates and releases them together in Dispose.
        /// </summary>
        private class ContentServiceElementAdapter : IEnumerable<IPageableContainerDataSupplier<ContentServiceElement>>, IDisposable
            {
            //////////////////////////////////////////////////////////////////////////////////////
            // FIELDS
            //////////////////////////////////////////////////////////////////////////////////////
            #region FIELDS

            private IList<ContentProviderPageableContainer> m_containers;

            /// <summary>
            /// Every supplier handed out by GetEnumerator is recorded here so that Dispose can
            /// release it.
            /// </summary>
            private List<IDisposable> m_toDispose = new List<IDisposable>();

            #endregion

            //////////////////////////////////////////////////////////////////////////////////////
            // CONSTRUCTORS
            //////////////////////////////////////////////////////////////////////////////////////
            #region CONSTRUCTORS

            public ContentServiceElementAdapter (IList<ContentProviderPageableContainer> containers)
                {
                // Stores the caller's list reference itself, so the Clear in Dispose empties that
                // same list.
                m_containers = containers;
                }
            #endregion

            //////////////////////////////////////////////////////////////////////////////////////
            // IEnumerable<IPageableContainerDataSupplier<ContentServiceElement>>
            //////////////////////////////////////////////////////////////////////////////////////
            #region IEnumerable<IPageableContainerDataSupplier<ContentServiceElement>>

            public IEnumerator<IPageableContainerDataSupplier<ContentServiceElement>> GetEnumerator()
                {
                // Lazy: a supplier is created and recorded only when the consumer moves on to that
                // container, so a container that is never reached has no supplier to dispose.
                foreach(ContentProviderPageableContainer container in m_containers)
                    {
                    // Unlike in GetRootContents, no container is passed as a second argument; the
                    // supplier gets only the converted element sequence.
                    ForwardCursorDataSupplier<ContentServiceElement> supplier = new ForwardCursorDataSupplier<ContentServiceElement>(ContentServiceInProcess.ConvertToContentServiceElement(container));
                    // Recorded before it is yielded so that it is disposed even if the consumer
                    // stops enumerating right after receiving it.
                    m_toDispose.Add(supplier);
                    yield return supplier;
                    }
                }

            IEnumerator IEnumerable.GetEnumerator()
                {
                // The non-generic enumerator shares the generic one, so both record their
                // suppliers in m_toDispose in the same way.
                return GetEnumerator();
                }
            #endregion

            //////////////////////////////////////////////////////////////////////////////////////
            // IDisposable
            //////////////////////////////////////////////////////////////////////////////////////
            #region IDisposable
            public void Dispose ()
                {
                // All cleanup runs on the managed path through Dispose(true).
                Dispose (true);
                GC.SuppressFinalize(this);
                }

            protected void Dispose (bool disposing)
                {
                // Containers, which keep their views active, are disposed before the suppliers
                // built over them. Both lists are then cleared, so a second Dispose call finds
                // nothing left to dispose.
                if (disposing)
                    {
                    // Destroy View-s which keep Active Views active
                    foreach (ContentProviderPageableContainer view in m_containers)
                        view.Dispose();
                    m_containers.Clear();

                    foreach (IDisposable supplier in m_toDispose)
                        supplier.Dispose ();
                    m_toDispose.Clear();
                    }
                }
            #endregion
            }
        #endregion
        }
    }
