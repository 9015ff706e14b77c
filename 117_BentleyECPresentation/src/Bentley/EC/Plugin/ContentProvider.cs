using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.EC.Presentation.Content;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using Bentley.EC.Persistence;

namespace Bentley.EC.Plugin
{
    /// <summary>
    /// Base ContentProvider class that a Content plug-in inherits from.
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
    /// ContentProviders that Presentation uses when it calls the <see cref="Bentley.EC.Presentation.Content.ContentProvider.GetContents"/> method.
    /// Visual applications with a ContentTree can access content service with Frame.GetShellFeature<IFeatureContentService>()
    /// </remarks>
    public abstract class ContentProvider : ECProvider<ContentServicePolicy>
    {
        //************************************ Programming Notes!! ***********************************
        // Please ensure that all interfaces you implement (by deriving from the included base classes)
        // also implement the complete set of versions of each method. If there is an unwanted 
        // implementation, implement it as throwing an ECNotImplementedException.
        //*********************************************************************************************
        /// <summary>
        /// Returns a full dataset, and associated metadata for a given section identifier and container id.
        /// </summary>
        /// <param name="connection">A <see cref="Bentley.ECSystem.Repository.RepositoryConnection"/> to the repository that the query will be applied to.</param>
        /// <param name="contentProviderPageableContainers">The pageable containers to which to add/update the rows.</param>
        /// <param name="contentGroup">An @Bentley.EC.Presentation.Content.ContentGroup that identifies the group of content who's rows are being requested.</param>
        /// <param name="selectionControl">The control that the user currently has selected.
        /// In WindowsUI, this should be the control that currently has focus. If your plugin does not utilize the ECSelectionManager (which Presentation does), this argument
        /// can be null. If this is the case, it is recommended to use the @Bentley.EC.AbstractUI.WindowsUI.WindowsUISelectionControl, though you are free to create your own if you desire.</param>
        /// <param name="pageSize">Preferred chunk size of the return container</param>
        /// <param name="extendedParameters">Opaque name/value pairs that allows higher-level Presentation Services to place specific instructions for the service.</param>
        /// <returns>Total number of elements in the full dataset retrieved by this call.</returns>
        public abstract int GetContents(RepositoryConnection connection, IList<ContentProviderPageableContainer> contentProviderPageableContainers, ContentGroup contentGroup, IAUISelectionControl selectionControl, int pageSize, IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns a full dataset, and associated metadata for a given section identifier and container id.
        /// </summary>
        /// <param name="connection">A <see cref="Bentley.ECSystem.Repository.RepositoryConnection"/> to the repository that the query will be applied to.</param>
        /// <param name="updatedContentProviderPageableContainers">Pageable containers that need an update.</param>
        /// <param name="totalNumberOfElementsInUpdatedContainer">Total number of elements in the updated container.</param>
        /// <param name="contentGroup">An @Bentley.EC.Presentation.Content.ContentGroup that identifies the group of content who's rows are being requested.</param>
        /// <param name="selectionControl">The control that the user currently has selected.
        /// In WindowsUI, this should be the control that currently has focus. If your plugin does not utilize the ECSelectionManager (which Presentation does), this argument
        /// can be null. If this is the case, it is recommended to use the @Bentley.EC.AbstractUI.WindowsUI.WindowsUISelectionControl, though you are free to create your own if you desire.</param>
        /// <param name="pageSize">Preferred chunk size of the return container</param>
        /// <param name="instanceChangeRecords">Collection of instances that are changed.</param>
        /// <param name="relationshipChangeRecords">Collection of relationship instances that are changed.</param>
        /// <param name="extendedParameters">Opaque name/value pairs that allows higher-level Presentation Services to place specific instructions for the service.</param>
        /// <returns>Status indicating what kind of content update was done by this content provider.</returns>
        public virtual ContentUpdateStatus UpdateContents(RepositoryConnection connection,
                                               IList<ContentProviderPageableContainer> updatedContentProviderPageableContainers,
                                               out int totalNumberOfElementsInUpdatedContainer,
                                               ContentGroup contentGroup,
                                               IAUISelectionControl selectionControl,
                                               int pageSize,
                                               IDictionary<IECKey, InstanceChangeRecord> instanceChangeRecords,
                                               IDictionary<IECKey, RelationshipChangeRecord> relationshipChangeRecords,
                                               IExtendedParameters extendedParameters)
        {
            // C# requires the out value to be set before the method leaves, even by a throw.
            totalNumberOfElementsInUpdatedContainer = 0;

            // Give back the error to it's a popup in client app. This will happen only for those content providers that claim support
            // content update and not override corresponding UpdateContents method.
            throw ThrowingPolicy.Apply(new NotSupportedException("ContentProvider does not support content update."));
        }
        
        /// <summary>
        /// All providers must provide an implementation of this method named 'AcceptVisitor' that calls 'VisitProvider'
        /// passing itself (this).
        /// </summary>
        /// <param name="visitor">Provider visitor</param>
        public override void AcceptVisitor(IECProviderVisitor visitor)
        {
            // A null visitor is rejected before any dispatch.
            ArgumentChecker.ThrowIfNull(visitor, "visitor");

            // Presentation-aware visitors get the content-specific callback. All other visitors go
            // to the base handling.
            IECPresentationProviderVisitor providerVisitor = visitor as IECPresentationProviderVisitor;
            if (providerVisitor != null)
            {
                providerVisitor.VisitContentProvider(this);
            }
            else
            {
                base.AcceptVisitor(visitor); //Log Message will be generated in base class
            }
        }
    }
}
