
namespace Bentley.EC.Plugin
    {
    /// <summary>
    /// Interface for the visitor pattern where each visitor visits a certain provider type
    /// </summary>
    public interface IECPresentationProviderVisitor : IECPersistenceProviderVisitor, IECProviderVisitor
        {
        /// <summary>
        /// Visits the content provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        void VisitContentProvider(ContentProvider provider);

        /// <summary>
        /// Visits the navigation provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        void VisitNavigationProvider(NavigationProvider provider);

        /// <summary>
        /// Visits the image provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        void VisitImageProvider(ImageProvider provider);

        /// <summary>
        /// Visits the View provider.
        /// </summary>
        /// <param name="provider">The provider</param>
        void VisitViewProvider(ViewProvider provider);
        }
    }
