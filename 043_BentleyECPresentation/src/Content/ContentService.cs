/*
 * Defines the abstract content service contract, with methods that turn a session or repository
 * connection, a content group and an optional navigation node into a pageable container of content
 * elements, and commit the edits made through such a container. The factory registers the
 * in-process implementation in its static constructor. It then hands out either the registered
 * shared service or a new private instance built over a list of providers the caller supplies.
 * CommitPersistenceChangeSet is the shared commit path: it takes the container's persistence
 * change set and passes it, with the container's connection, to the persistence service.
 */
#region using

using System;
using System.Collections.Generic;
using System.ServiceModel;

using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Extensibility;

using Bentley.ECObjects.Instance;

using Bentley.EC.Persistence;

using Bentley.Collections;
using Bentley.EC.Presentation.View;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Plugin;

#endregion using


namespace Bentley.EC.Presentation.Content
{
    #region ContentService

    /// <summary>
    /// A Pluggable service
    /// </summary>
    public abstract class ContentService : ECService<ContentServicePolicy, ContentProvider>
    {
        #region Constructors

        public ContentService() { }

        public ContentService(IList<ContentProvider> providers) : base(providers)
        {
        }

        #endregion Constructors

        #region Operations
        public abstract ContentServicePageableContainer GetRootContents(
            ECSession session,
            ContentGroup contentGroup,
            int pageSize,
            IExtendedParameters extendedParameters
            );

        public abstract ContentServicePageableContainer GetContents(
            RepositoryConnection connection, 
            ContentGroup contentGroup, 
            NavNode navNode,
            int pageSize
            );

        public abstract ContentServicePageableContainer GetContents(
            RepositoryConnection connection, 
            ContentGroup contentGroup, 
            NavNode navNode, 
            int pageSize,
            IExtendedParameters extendedParameters
            );

        /// <summary>
        /// The default performs no incremental update. It sets the output container to null and
        /// reports NothingToUpdate, so a subclass that does not override this method never offers
        /// updated content.
        /// </summary>
        public virtual ContentUpdateStatus UpdateContents(
            RepositoryConnection connection,
            out ContentServicePageableContainer updatedContentServicePageableContainer,
            ContentGroup contentGroup, 
            NavNode navNode,
            int pageSize,
            IDictionary<string, InstanceChangeRecord> instanceChangeRecords,
            IDictionary<string, RelationshipChangeRecord> relationshipChangeRecords,
            IExtendedParameters extendedParameters
            )
        {
            updatedContentServicePageableContainer = null;
            return ContentUpdateStatus.NothingToUpdate;
        }

        public abstract void CommitChanges(ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence,
            BatchExecutionController<IECInstance> batchExecutionsController, IExtendedParameters extendedParameters);

        /// <summary>
        /// A null container is rejected through ThrowingPolicy. A container without a persistence
        /// change set is rejected with an ArgumentException thrown directly, because only
        /// containers backed by ECObjects carry one.
        /// </summary>
        protected static void CommitPersistenceChangeSet(ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence,
            BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
        {
            if (null == container)
                throw ThrowingPolicy.Apply(new ArgumentNullException("container"));

            ChangeSet changeSet = container.GetPersistenceChangeSet();
            if (null == changeSet)
                throw new ArgumentException("You can not commit changes on a pageable container that is not based on ECObjects.", "container");

            // The change set is committed on the container's own Connection, so edits go back to
            // the repository the content was read from.
            PersistenceService pService = PersistenceServiceFactory.GetService();
            pService.CommitChangeSet(container.Connection, changeSet, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
        }
        #endregion Operations
    }
    #endregion ContentService

    #region ContentServiceFactory
    /// <summary>
    /// This is a factory class that is used to provide an instance of ContentService.
    /// </summary>
    public class ContentServiceFactory : ECServiceFactory<ContentService, ContentServicePolicy, ContentProvider>
    {
        #region Constructors

        /// <summary>
        /// The private constructor means the factory is used only through its static members.
        /// </summary>
        private ContentServiceFactory() { }

        #endregion Constructors
    
        #region Register Service

        /// <summary>
        /// The static constructor runs before the first use of any static member. This registers
        /// ContentServiceInProcess before GetService or GetPrivateService can resolve an
        /// implementation.
        /// </summary>
        static ContentServiceFactory()
        {
            RegisterServiceImplementation(typeof(ContentServiceInProcess), true);
        }
        
        #endregion Register Service

        #region Get Services

        /// <summary>
        /// Delegates to the generic base factory, which returns the service implementation
        /// registered for ContentService.
        /// </summary>
        public static ContentService GetService()
        {
            return ECServiceFactory<ContentService, ContentServicePolicy, ContentProvider>.GetService();
        }

        /// <summary>
        /// Each call builds a new ContentServiceInProcess over the given providers instead of
        /// returning the shared service. Every provider that also implements IEventHookHandler is
        /// registered with EventHookManager.
        /// </summary>
        public static ContentService GetPrivateService(IList<ContentProvider> providers)
        {
            if (null == providers)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("providers"));
            }

            // Create new instance of the ContentService
            ContentService service = new ContentServiceInProcess(providers);

            // Create any EventHookHandlers and register them
            foreach (ContentProvider p in providers)
            {
                // The as cast yields null for providers that do not implement IEventHookHandler,
                // so those providers are skipped without an exception.
                IEventHookHandler hookHandler = p as IEventHookHandler;
                if (null != hookHandler)
                {
                    EventHookManager.RegisterEventHook(hookHandler);
                }
            }
            
            return service;
        }
        #endregion Get Services
    }
    #endregion ContentServiceFactory
}
