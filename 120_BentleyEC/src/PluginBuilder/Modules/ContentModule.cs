using System.Collections.Generic;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.View;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.PluginBuilder.Modules
{
    /// <summary>
    /// A module that describes and supplies content items to be displayed in an ECEditor control. To use a ECModule, the ECPlugin should have a subclass
    /// overriding the <see cref="ECPlugin.CreateContentProvider"/> factory method with the <see cref="ECModule"/> and return an instance of that subclass.
    /// </summary>
    public abstract class ContentModule : ECModule
    {
        /// <summary>
        /// Retrieves the collection of contents and adds them to the <paramref name="contentProviderPageableContainers"/>.
        /// </summary>
        /// <param name="connection">The repository connection.</param>
        /// <param name="contentProviderPageableContainers">ContentProvider will populate <paramref name="contentProviderPageableContainers"/>.</param>
        /// <returns>number of available pages</returns>
        /// <param name="contentGroup">Root nodes/Child nodes of ContentGroup</param>
        /// <param name="selectionControl">Current Selection</param>
        /// <param name="pageSize">The total available size of the content page</param>
        /// <param name="extendedParameters">The identifier that states caller<see cref="ExtendedParameterKeys.Caller"/>, application specific codes if any</param>
        public abstract int GetContents(RepositoryConnection connection,
                                         IList<ContentProviderPageableContainer> contentProviderPageableContainers,
                                         ContentGroup contentGroup,
                                         IAUISelectionControl selectionControl,
                                         int pageSize,
                                         IExtendedParameters extendedParameters);
    }
}
