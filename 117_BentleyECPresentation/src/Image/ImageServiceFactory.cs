namespace Bentley.EC.Presentation.Image
{
    using System;
    using System.Collections.Generic;
    using Bentley.EC.Plugin;
    using Bentley.EC.Presentation;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Extensibility;
    using Bentley.Exceptions;

    /// <summary>
    /// Instantiates instances of the image service.
    /// </summary>
    public class ImageServiceFactory : ECServiceFactory<ImageService, ImageServicePolicy, ImageProvider>
    {
        /// <summary>
        /// Initializes static members of the <see cref="ImageServiceFactory" /> class.
        /// </summary>
        static ImageServiceFactory()
        {
            // Registers ImageServiceInProcess as the implementation for ImageService. The static
            // constructor runs before the first use of the factory.
            RegisterServiceImplementation(typeof(ImageServiceInProcess), true);
        }

        /// <summary>
        /// Constructs a new ImageServiceFactory
        /// </summary>
        private ImageServiceFactory()
        {
        }

        /// <summary>
        /// Creates an instance of the image service using the default policy.
        /// </summary>
        /// <returns>an image service.</returns>
        public static new ImageService GetService()
        {
            return ECServiceFactory<ImageService, ImageServicePolicy, ImageProvider>.GetService();
        }

        /// <summary>
        /// Creates a private image service using the given providers.
        /// </summary>
        /// <param name="providers">ilit of Image Providers.</param>
        /// <returns>an image service.</returns>
        public static ImageService GetPrivateService(IList<ImageProvider> providers)
        {
            // A null list is rejected. An empty list is allowed and leaves only the default
            // provider fallbacks.
            if (null == providers)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("providers"));
            }

            // A new instance that does not go through the shared GetService path, so its providers
            // are limited to those given.
            ImageServiceInProcess instance = new ImageServiceInProcess(providers);

            foreach (ImageProvider provider in providers)
            {
                var eventHookHandler = provider as IEventHookHandler;
                if (null != eventHookHandler)
                {
                    // Event hooks are registered for each provider that handles them, which
                    // happens on every call with the same providers.
                    EventHookManager.RegisterEventHook(eventHookHandler);
                }
            }

            return instance;
        }
    }
}
