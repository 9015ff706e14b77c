using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.Collections.Generic;
using Bentley.ECSystem.Repository;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.Exceptions;
using Bentley.EC.Persistence;

namespace Bentley.EC.Plugin
    {
    /// <summary>
    /// Provides a Content dataset (metadata and property values) of the resulting set of ECClasses and ECObjects contained within a parent entity.
    /// </summary>
    public abstract class ContentProvider : ECProvider<Presentation.Content.ContentServicePolicy>
        {
        #region Constructors
        /// <summary> Protected, Empty default constructor. Exists to disable use of a default constructor without supplying a policy.</summary>
        protected ContentProvider ()
            {
            }
        #endregion

        /// <summary>
        /// Gets all the contents associated with the combination of the parent node, content group and
        /// additional extended properties.
        /// </summary>
        /// <param name="connection"> Repository connection object that can be used to run queries.</param>
        /// <param name="contentProviderPageableContainers">The container to fill with the requested contents.</param>
        /// <param name="contentGroup">The contentGroup that is being sought.</param>
        /// <param name="navNode">The navigation node that is the parent of this content. May be null in some cases.</param>
        /// <param name="pageSize"> The maximum limit to the number of items the container may hold in a page.</param>
        /// <param name="extendedParameters">Any extended parameters the caller would like to pass through. Parameters that are part of the Presentation services will have key values
        /// that are part of the PresentationConstants class.</param>
        /// <returns>The total number of items in this container.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/>, <paramref name="contentProviderPageableContainers"/>, <paramref name="contentGroup"/>,
        ///             <paramref name="navNode"/> may not be null.</exception>
        public abstract int GetContents (RepositoryConnection connection, IList<Presentation.Content.ContentProviderPageableContainer> contentProviderPageableContainers, ContentGroup contentGroup, NavNode navNode, int pageSize, IExtendedParameters extendedParameters);

        /// <summary>
        /// Updates the underlying changed Content Providers with the respective changed instances and changed relationships.
        /// </summary>
        /// <param name="connection"> Repository connection object that can be used to run queries.</param>
        /// <param name="updatedContentProviderPageableContainers">The container storing all the changed ContentProviders.</param>
        /// <param name="contentGroup">The contentGroup that is being sought.</param>
        /// <param name="navNode">The navigation node that is the parent of this content. May be null in some cases.</param>
        /// <param name="pageSize"> The maximum limit to the number of items the container may hold in a page.</param>
        /// <param name="extendedParameters">Any extended parameters the caller would like to pass through. Parameters that are part of the Presentation services will have key values
        /// that are part of the PresentationConstants class.</param>
        /// <returns>The <see cref="Presentation.Content.ContentUpdateStatus"/>.</returns>
        /// <exception cref="NotSupportedException">Content update is not supported by the base provider.</exception>
        public virtual Presentation.Content.ContentUpdateStatus UpdateContents (RepositoryConnection connection, IList<Presentation.Content.ContentProviderPageableContainer> updatedContentProviderPageableContainers, out int totalNumberOfElementsInUpdatedContainer, ContentGroup contentGroup, NavNode navNode, int pageSize, IDictionary<string, InstanceChangeRecord> instanceChangeRecords, IDictionary<string, RelationshipChangeRecord> relationshipChangeRecords, IExtendedParameters extendedParameters)
            {
            // An out parameter must be assigned before the method exits, even when it throws.
            totalNumberOfElementsInUpdatedContainer = 0;
            // Providers that do not override this fail on every call, so callers must be ready for
            // NotSupportedException and must not read the out count as a real total.
            throw ThrowingPolicy.Apply(new NotSupportedException ("ContentProvider does not support content update."));
            }
        }
    }
