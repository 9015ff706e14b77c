using System;
using System.Globalization;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.Image;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.Exceptions;

namespace Bentley.EC.Plugin
{
    /// <summary>
    /// Adds the provider to the specific public service.
    /// </summary>
    public class RegisterECProviderOnPublicServiceVisitor : IECPresentationProviderVisitor, IECPersistenceProviderVisitor
    {
        /// <summary>
        /// The Static Instance.
        /// </summary>
        /// <value>The Static Instance.</value>
        public static RegisterECProviderOnPublicServiceVisitor Singleton
        {
            get
            {
                // Lazy without a mode argument defaults to thread-safe creation, so one visitor
                // instance is shared.
                return s_singleton.Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterECProviderOnPublicServiceVisitor"/> class.
        /// </summary>
        protected RegisterECProviderOnPublicServiceVisitor() { }

        #region VisitImageProvider
        /// <summary>
        /// Visits the content provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public void VisitContentProvider(ContentProvider provider)
        {
            // Each visit adds the provider to the process-wide service from its factory. Visiting
            // the same provider twice calls AddProvider twice.
            ContentServiceFactory.GetService().AddProvider(provider);
        }

        /// <summary>
        /// Visits the image provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public void VisitImageProvider(ImageProvider provider)
        {
            ImageServiceFactory.GetService().AddProvider(provider);
        }
        #endregion

        #region VisitNavigationProvider
        /// <summary>
        /// Visits the navigation provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public void VisitNavigationProvider(NavigationProvider provider)
        {
            NavigationServiceFactory.GetService().AddProvider(provider);
        }

        /// <summary>
        /// Visits the View Provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public void VisitViewProvider(ViewProvider provider)
        {
            ViewServiceFactory.GetService().AddProvider(provider);
        }

        /// <summary>
        /// Visits the Persistence Provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        public void VisitPersistenceProvider(PersistenceProvider provider)
        {
            // Persistence providers come through the IECPersistenceProviderVisitor side of this
            // class, not the presentation side.
            PersistenceServiceFactory.GetService().AddProvider(provider);
        }
        #endregion

        /// <summary>
        /// Catch unknown Provider types.  You should add in the known Provider types above, just in case the framework
        /// has added a new PluginType, which your module does not implement.  Some framework provider types will require
        /// extensions.
        /// </summary>
        /// <typeparam name="TServicePolicy">[GENERIC] The Service Policy type.</typeparam>
        /// <param name="provider">The ECPresentationProvider.</param>
        public void CatchUnknown<TServicePolicy>(ECProvider<TServicePolicy> provider)
                                                    where TServicePolicy : ECSystem.ECPolicy, new()
        {
            // Any provider type without a dedicated Visit method ends up here and stops
            // registration with an exception, so new provider types need their own method.
            throw ThrowingPolicy.Apply(new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown ECProvider encountered: {0}", provider)));
        }

        /// <summary>
        /// The lambda reaches the protected constructor. Subclasses can still be built, but
        /// Singleton always returns this base type.
        /// </summary>
        static Lazy<RegisterECProviderOnPublicServiceVisitor> s_singleton = new Lazy<RegisterECProviderOnPublicServiceVisitor>(() => new RegisterECProviderOnPublicServiceVisitor());

        /// <summary>
        /// Visits the RepositoryConnectionProvider and adds it to the repository connection service.
        /// </summary>
        /// <param name="provider">The RepositoryProvider.</param>
        public void VisitRepositoryConnectionProvider(RepositoryConnectionProvider provider)
        {
            // This goes to the repository connection service, separate from the presentation and
            // persistence services above.
            RepositoryConnectionServiceFactory.GetService().AddProvider(provider);
        }
    }
}
