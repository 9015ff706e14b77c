using System;
using System.Collections.Generic;
using Bentley.EC.AbstractUI;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.View;
using Bentley.ECSystem.Operations;
using Bentley.Logging;
using Bentley.Collections;
using Bentley.ECSystem.Session;
using Bentley.ECSystem;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.EC.Persistence;

namespace Bentley.EC.Presentation.Content
{
    /// <summary>
    /// Base ContentService class for a Content service implementation.
    /// </summary>
    /// <remarks>
    /// Content Tree uses this class to populate its nodes and provide content for a node that it's children soes not come from
    /// navigation or be a category. A Content Tree Node values are <see cref="Bentley.EC.Presentation.Content.ContentProviderPageableContainer"/>, with each
    ///  <see cref="Bentley.EC.Presentation.Content.ContentProviderPageableContainer"/>'s <see cref="Bentley.EC.Presentation.Content.ContentProviderPageableContainer.DataSetRetriever"/>
    /// allowing a way to retrieve the associated rows for a tree node (for field categories, this
    /// is the rows for the fields assigned to that category) and <see cref="Bentley.EC.Presentation.Content.ContentProviderPageableContainer.FormRetriever"/> allowing a way
    /// to retrieve a custom form that can be associated with a tree node and displayed in a Property Pane with a context.
    /// <para/>
    /// The rows in the <see cref="Bentley.EC.Presentation.Content.ContentProviderPageableContainer.DataSetRetriever"/> will also display a context menu based on the associated <see cref="Bentley.ECSystem.Extensibility.IECInteractiveObject"/>
    /// when they are right clicked.
    /// <para/>
    /// To make use of this class a ContentProvider implementation must have an associated <see cref="Bentley.EC.Plugin.ContentProvider.Providers"/> attribute that
    /// identifies the provider by a globally unique name. At startup, the ContentProviders that are published as plugins by other assemblies will be inventoried and
    /// those that are associated with a <see cref="Bentley.EC.Plugin.ContentProvider.Providers"/> attribute will be added to the list of available
    /// ContentProviders that Presentation uses when it calls the <see cref="Bentley.EC.Presentation.Content.ContentService.GetContents"/> method.
    /// Visual applications with a ContentTree can access content service with Frame.GetShellFeature<IFeatureContentService>()
    /// </remarks>
    public abstract class ContentService : ECSystem.ECService<ContentServicePolicy, ContentProvider>
    {
        /// <summary>
        /// Gets a page container that matches the Rootnodes using the given parameters.
        /// </summary>
        /// <param name="session">Bentley.ECSystem.Session.ECSession object maintained by the client application</param>
        /// <param name="contentGroup">Group of Contents; Determines which section of the Contents that can be retrieved</param>
        /// <param name="pageSize">Number of nodes per page</param>
        /// <param name="extendedParameters">List of Extended Parameters.</param>
        /// <returns>A ContentServicePageableContainer that contains the page of top-level content instances in the contents that can be navigated with paging</returns>
        public abstract ContentServicePageableContainer GetRootContents(ECSession session, ContentGroup contentGroup, int pageSize, IExtendedParameters extendedParameters);

        /// <summary>
        /// Gets a page container that matches the Childnodes of the given parent, with default filter templates and default page size.
        /// </summary>
        /// <param name="connection">A <see cref="Bentley.ECSystem.Repository.RepositoryConnection"/> to the repository that the query will be applied to.</param>
        /// <param name="contentGroup">Group of Contents; Determines which section of the Contents that can be retrieved</param>
        /// <param name="selectionControl">The Instance being selected in the UI</param>
        /// <param name="pageSize">Number of nodes per page</param>
        /// <returns>A ContentServicePageableContainer that contains the page of children that can be navigated with paging</returns>
        public abstract ContentServicePageableContainer GetContents(RepositoryConnection connection, ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize);

        /// <summary>
        /// Gets a page container that matches the Childnodes of the given parent, with default filter templates and default page size.
        /// </summary>
        /// <param name="connection">A <see cref="Bentley.ECSystem.Repository.RepositoryConnection"/> to the repository that the query will be applied to.</param>
        /// <param name="contentGroup">Group of Contents; Determines which section of the Contents that can be retrieved</param>
        /// <param name="selectionControl">The Instance being selected in the UI</param>
        /// <param name="pageSize">Number of nodes per page</param>
        /// <param name="extendedParameters">List of Extended Parameters.</param>
        /// <returns>A ContentServicePageableContainer that contains the page of children that can be navigated with paging</returns>
        public abstract ContentServicePageableContainer GetContents(RepositoryConnection connection, ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize, IExtendedParameters extendedParameters);

        /// <summary>
        /// Commits changes to the provided repository connection.
        /// </summary>
        /// <remarks>Content service implementations should never know or care about <see cref="Bentley.EC.Persistence.PersistenceService"/>, that is
        /// what Persistence API implementation is for.</remarks>
        /// <param name="container">The container whose change should be committed.</param>
        /// <param name="comments">Comments to associate with the transaction.</param>
        /// <param name="writeModifiers">Enumeration that controls whether content conflict checks should be done or not.</param>
        /// <param name="preCommitSequence">Operation sequence to be performed before committing this changeset.</param>
        /// <param name="postCommitSequence">Operation sequence to be performed after committing this changeset.</param>
        /// <param name="batchExecutionsController">Defines whether the operations are run sequentially, in parallel, or all threaded</param>
        /// <param name="extendedParameters">Opaque name/value pairs that allows higher-level Presentation Services to place speciafic
        /// instructions for the service.
        /// <list>
        /// <item><see cref="Bentley.EC.Persistence.PersistenceConstants.KEY_PERSISTENCE_KEYCHANGEDINSTANCE"/>.</item>
        /// <item><see cref="Bentley.EC.Persistence.PersistenceConstants.KEY_PERSISTENCE_KEYNEWINSTANCE"/>.</item>
        /// <item><see cref="Bentley.EC.Persistence.PersistenceConstants.KEY_PERSISTENCE_KEYMAPPING"/>.</item>
        /// <item>See remarks in <see cref="Bentley.EC.Persistence.PersistenceServiceFactory.CommitChangeSet"/>.</item>
        /// </list>
        /// </param>
        public abstract void CommitChanges(ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionsController, IExtendedParameters extendedParameters);

        /// <summary>
        /// Initializes a new instance of the ContentService class.
        /// </summary>
        public ContentService() { }

        /// <summary>
        /// Initializes a new instance of the ContentService class.
        /// </summary>
        /// <param name="providers">Dataset Provider object that implement IContentProvider interfaces</param>
        public ContentService(IList<ContentProvider> providers) : base(providers) { }

        /// <summary>
        /// Updates the page container that matches the Childnodes of the given connection, contentGroup, selectionControl and pageSize if needed.
        /// </summary>
        /// <param name="connection">Repository for which data has been changed.</param>
        /// <param name="updatedContentServicePageableContainer">New ContentServicePageableContainer with updated contents.</param>
        /// <param name="contentGroup">Group of Contents; Determines which section of the Contents that can be retrieved.</param>
        /// <param name="selectionControl">The Instance being selected in the UI.</param>
        /// <param name="pageSize">Number of nodes per page.</param>
        /// <param name="instanceChangeRecords">Collection of instances that are changed.</param>
        /// <param name="relationshipChangeRecords">Collection of relationship instances that are changed.</param>
        /// <param name="extendedParameters">Opaque name/value pairs that allows higher-level Presentation Services to place specific instructions for the service.</param>
        /// <returns>Status indicating what kind of content update was done by this content service.</returns>
        public virtual ContentUpdateStatus UpdateContents(RepositoryConnection connection,
                                                           out ContentServicePageableContainer updatedContentServicePageableContainer,
                                                           ContentGroup contentGroup,
                                                           IAUISelectionControl selectionControl,
                                                           int pageSize,
                                                           IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords,
                                                           IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords,
                                                           IExtendedParameters extendedParameters)
        {
            // By default this reports NothingToUpdate and returns no container. Callers must check
            // the status before using the out value.
            updatedContentServicePageableContainer = null;
            return ContentUpdateStatus.NothingToUpdate;
        }

        /// <summary>
        /// Sends a change set to the provided repository connection.
        /// </summary>
        /// <remarks>Content service implementations should never know or care about <see cref="Bentley.EC.Persistence.PersistenceService"/>, that is
        /// what Persistence API implementation is for.</remarks>
        /// <param name="container">The container whose change should be committed.</param>
        /// <param name="comments">Comments to associate with the transaction.</param>
        /// <param name="writeModifiers">Enumeration that controls whether content conflict checks should be done or not.</param>
        /// <param name="preCommitSequence">Operation sequence to be performed before committing this changeset.</param>
        /// <param name="postCommitSequence">Operation sequence to be performed after committing this changeset.</param>
        /// <param name="batchExecutionController">Defines whether the operations are run sequentially, in parallel, or all threaded</param>
        /// <param name="extendedParameters">Opaque name/value pairs that allows higher-level Presentation Services to place specific
        /// instructions for the service.
        /// <list>
        /// <item><see cref="Bentley.EC.Persistence.PersistenceConstants.KEY_PERSISTENCE_KEYCHANGEDINSTANCE"/></item>
        /// <item><see cref="Bentley.EC.Persistence.PersistenceConstants.KEY_PERSISTENCE_KEYNEWINSTANCE"/>.</item>
        /// <item><see cref="Bentley.EC.Persistence.PersistenceConstants.KEY_PERSISTENCE_KEYMAPPING"/>.</item>
        /// <item>See remarks in <see cref="Bentley.EC.Persistence.PersistenceServiceFactory.CommitChangeSet"/>.</item>
        /// </list>
        /// </param>
        protected static void CommitPersistenceChangeSet(ContentServicePageableContainer container, string comments, WriteModifiers writeModifiers, IList<ECOperation> preCommitSequence, IList<ECOperation> postCommitSequence, BatchExecutionController<IECInstance> batchExecutionController, IExtendedParameters extendedParameters)
        {
            // The null check runs first, because GetPersistenceChangeSet is called on the
            // container.
            if (null == container)
                throw ThrowingPolicy.Apply(new ArgumentNullException("container"));

            ChangeSet changeSet = container.GetPersistenceChangeSet();
            // A null change set means the container is not backed by ECObjects instances, so there
            // is nothing to commit. This exception is thrown directly, not through ThrowingPolicy.
            if (null == changeSet)
                throw new System.ArgumentException("You can not commit changes on a pageable container that is not based on ECObjects.", "container");

            // The commit always targets the container's own connection, so the changes go back to
            // the repository they were read from.
            PersistenceServiceFactory.GetService().CommitChangeSet(container.Connection, changeSet, comments, writeModifiers, preCommitSequence, postCommitSequence, batchExecutionController, extendedParameters);
        }
    }
}
