using System;
using System.Collections.Generic;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Image;
using Bentley.Exceptions;
using Bentley.EC.Presentation;
using Bentley.Logging;
using Bentley.EC.Presentation.Image.Properties;


namespace Bentley.EC.Presentation.Image
{
    /// <summary>
    /// Factory class for retrieving the image services.
    /// </summary>
    public class ImageServiceFactory : ECServiceFactory<ImageService, ImageServicePolicy, EC.Plugin.ImageProvider>
    {
        /// <summary>
        /// Registers the in-process implementation once per application domain, before GetService
        /// can be reached through this type.
        /// </summary>
        static ImageServiceFactory()
        {
            RegisterServiceImplementation(typeof(ImageServiceInProcess), true);
        }

        /// <summary>
        /// Private, so the factory is used only through its static methods.
        /// </summary>
        ImageServiceFactory()
        {
        }

        /// <summary>
        /// Returns an instance of the image service.
        /// </summary>
        /// <returns>A new image service instance.</returns>
        public static ImageService GetService()
        {
            return ECServiceFactory<ImageService, ImageServicePolicy, EC.Plugin.ImageProvider>.GetService();
        }

        /// <summary>
        /// A private image service with the specified providers will be created and returned. There will be no IECExtensions
        /// loaded. There will only be the specified providers loaded. If any of the supplied providers are also IECEventHookHandler's, they will have their
        /// event hooks registered.
        /// </summary>
        /// <param name="providers">The providers to use with the private service. This will
        /// replace providers specified in the catalog as well as IECExtensions.</param>
        /// <returns>The <see cref="ImageService"/>.</returns>
        public static ImageService GetPrivateService(IList<Bentley.EC.Plugin.ImageProvider> providers)
        {
            // Null is rejected, but an empty list is allowed and gives a service that uses only
            // the default provider and built-in icons.
            if (providers == null)
                throw ThrowingPolicy.Apply(new ArgumentNullException("providers"));

            
            ImageServiceInProcess imageService = new ImageServiceInProcess(providers);
            

            // Look for any providers which have event hooks.
            IEventHookHandler eventHook;
            // The service is built before hooks are registered, so if registering a hook throws,
            // the new service is not returned.
            foreach (Bentley.EC.Plugin.ImageProvider provider in providers)
            {
                eventHook = provider as IEventHookHandler;
                if (null != eventHook)
                    EventHookManager.RegisterEventHook(eventHook);
            }

            return imageService;
        }
    }
}
