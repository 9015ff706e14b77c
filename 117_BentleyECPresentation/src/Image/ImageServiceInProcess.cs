namespace Bentley.EC.Presentation.Image
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using Bentley.Collections;
    using Bentley.EC.AbstractUI;
    using Bentley.EC.Persistence;
    using Bentley.EC.Plugin;
    using Bentley.ECObjects.Schema;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Extensibility;
    using Bentley.ECSystem.Repository;
    using Bentley.ECSystem.Logging;
    using Bentley.ECSystem.ServiceModel;
    using Bentley.Logging;
    using Bentley.EC.Presentation.Image;

    /// <summary>
    /// Image lookup service talking to Plugin.ImageProvider objects in-process.
    /// </summary>
    /// <remarks>Particulars about supported image sizes and aspect ratios is provider specific.</remarks>
    [ErrorHandlerBehavior]
    [LocalizationBehavior]
    [ECExtension]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [ChannelInitializerBehavior]
    public class ImageServiceInProcess : ImageService, IImageServiceContract
    {
        /// <summary>
        /// Static fields initialize in textual order, but IMAGEKEY_MONIKER is a const, so it is
        /// already available for the keys below.
        /// </summary>
        private static ILogger s_logger = LoggerManager.CreateLogger("Bentley.EC.Presentation.Image.ImageServiceInProcess");
        private static ImageKey IMAGEKEYSMALLICON = new ImageKey(IMAGEKEY_MONIKER, new System.Drawing.Size(16, 16));
        private static ImageKey IMAGEKEYLARGEICON = new ImageKey(IMAGEKEY_MONIKER, new System.Drawing.Size(32, 32));

        private const string IMAGEKEY_MONIKER = "ImageService://DefaultClassImage";

        /// <summary>
        /// The Resources images are shared by all callers for the life of the process.
        /// </summary>
        private static ECImage ECIMAGESMALLICON = new ECImage(IMAGEKEYSMALLICON, Resources.SmallClassImage);
        private static ECImage ECIMAGELARGEICON = new ECImage(IMAGEKEYLARGEICON, Resources.LargeClassImage);

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageServiceInProcess"/> class.
        /// </summary>
        public ImageServiceInProcess()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageServiceInProcess"/> class.
        /// </summary>
        /// <param name="providers">list of <see cref="ImageProvider"/> to be used by this instance.</param>
        public ImageServiceInProcess(IList<ImageProvider> providers)
            : base(providers)
        {
        }

        /// <summary>
        /// Gets the default policy to apply to the <see cref="ImageServiceInProcess"/>.  By default it is the <see cref="ImageServicePolicy.DefaultPolicy"/>, which is thread-safe.
        /// </summary>
        public sealed override ImageServicePolicy DefaultPolicy
        {
            get
            {
                return ImageServicePolicy.DefaultPolicy;
            }
        }

        /// <summary>
        /// Retrieves an image from an <see cref="ImageKey"/>.
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="imageKey">The image key.</param>
        /// <returns>The image, if an image was found, null otherwise.</returns>
        public sealed override ECImage GetImage(RepositoryConnection connection, ImageKey imageKey)
        {
            return GetImage(connection, imageKey, null);
        }


        /// <summary>
        /// Retrieves an image from an <see cref="ImageKey"/>.
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="imageKey">The image key.</param>
        /// <param name="extendedParameters">ECExtended Parameters reserved for future use.</param>
        /// <returns>The image, if an image was found, null otherwise.</returns>
        public sealed override ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters)
        {
            // A null key is still offered to the providers, because a provider may produce an
            // image without one.
            if (null != imageKey)
            {
                s_logger.debug("ImageService.GetImage Moniker = {0}", string.IsNullOrEmpty(imageKey.Moniker) ? "null" : imageKey.Moniker);
            }
            else
            {
                // Imagekey is still null so it is a possible error.
                s_logger.warning("ImageService.GetImage - Input image key is null.");
            }

            // Providers are tried in the order of the filtered collection, and the first non-null
            // image wins.
            ICollection<string> filteredProviders = FilterProviderCollection(extendedParameters);

            foreach (string providerId in filteredProviders)
            {
                ImageProvider provider = GetProviderInstance(providerId);
                if (null != provider)
                {
                    try
                    {
                        ECImage image = provider.GetImage(connection, imageKey, extendedParameters);
                        if (null != image)
                        {
                            s_logger.debug("Got custom image from provider with Id '{0}'", providerId);

                            return image;
                        }
                    }
                    catch (Exception exMsg)
                    {
                        // A failing provider is only logged, and the next provider is tried.
                        s_logger.warning("ImageService.GetImage() caught exception = {0}", exMsg.Message);
                        s_logger.warning("    ex.StackTrace    = {0}", exMsg.StackTrace);
                    }
                }
            }

            if (null != imageKey)
            {
                // The default provider is only asked when no registered provider answered and the
                // key is non-null.
                DefaultImageProvider defaultImageProvider = DefaultImageProvider.GetInstance();
                ECImage defaultImage = defaultImageProvider.GetImage(connection, imageKey, extendedParameters);
                if (null != defaultImage)
                {
                    s_logger.debug("Got image from default image provider.");

                    // got default image from default image provider.
                    return defaultImage;
                }

                if (IMAGEKEY_MONIKER == imageKey.Moniker)
                {
                    s_logger.debug("Got default class image.");
                    if (!IsLargeImage(imageKey.Size))
                    {
                        // Avoided cloning because the ECImage maybe used in native code without control.
                        return ECIMAGESMALLICON;
                    }
                    else
                    {
                        // Avoided cloning because the ECImage maybe used in native code without control.
                        return ECIMAGELARGEICON;
                    }
                }
            }

            // Reached when nothing matched. It logs "null" for both a null key and a key whose
            // moniker is null.
            s_logger.warning("GetImage was passed an invalid key '{0}',", imageKey == null ? "null" : string.IsNullOrEmpty(imageKey.ToString()) ? "null" : imageKey.ToString());
            return null;
        }

        /// <summary>
        /// Retrieves an ImageKey from an ECClass
        /// </summary>
        /// <param name="connection">The repository connection for the provier to look for an ECImage</param>
        /// <param name="ecClass">The ECClass for which to retrieve an ImageKey</param>
        /// <param name="size">size of the ecKey to be retrieved.</param>
        /// <param name="extendedParameters">ECExtended Parameters reserved for future use.</param>
        /// <returns>An ImageKey, if known, null otherwise.</returns>
        public sealed override ImageKey GetKeyFromClass(RepositoryConnection connection, IECClass ecClass, System.Drawing.Size size, IExtendedParameters extendedParameters)
        {
            ICollection<string> filteredProviders = FilterProviderCollection(extendedParameters);

            foreach (string providerId in filteredProviders)
            {
                ImageProvider provider = GetProviderInstance(providerId);
                if (null != provider)
                {
                    // Provider exceptions are not caught here, unlike in GetImage, so a throwing
                    // provider aborts the lookup.
                    ImageKey imageKey = provider.GetKeyFromClass(connection, ecClass, size, extendedParameters);
                    if (null != imageKey)
                    {
                        return imageKey;
                    }
                }
            }

            // Fallback to the default image provider
            DefaultImageProvider defaultImageProvider = DefaultImageProvider.GetInstance();
            ImageKey result = defaultImageProvider.GetKeyFromClass(connection, ecClass, size, extendedParameters);
            if (null != result)
            {
                return result;
            }

            // Never returns null. The default class key is the final fallback, chosen by width.
            if (!IsLargeImage(size))
            {
                return IMAGEKEYSMALLICON;
            }
            else
            {
                return IMAGEKEYLARGEICON;
            }
        }

        /// <summary>
        /// Retrieves an ImageKey from an ECClass given by name
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="schemaName">The name of the Bentley.ECObjects.Schema.IECSchema to which the Bentley.ECObjects.Schema.IECClass for which to retrieve an ImageKey belongs</param>
        /// <param name="className">The name of the ECClass for which to retrieve an ImageKey</param>
        /// <param name="size">size of the ecKey to be retrieved.</param>
        /// <param name="extendedParameters">ECExtended Parameters reserved for future use.</param>
        /// <returns>An ImageKey, if known, null otherwise.</returns>
        public ImageKey GetKeyFromClass(RepositoryConnection connection, string schemaName, string className, System.Drawing.Size size, IExtendedParameters extendedParameters)
        {
            PersistenceService persist = PersistenceServiceFactory.GetService();
            object context = persist.GetSchemaContext(connection);
            // A missing class is not checked here before use.
            IECSchema schema = ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.Exact, null, context);
            if (null == schema)
            {
                return null;
            }
            IECClass ecClassForIcon = schema[className];

            return this.GetKeyFromClass(connection, ecClassForIcon, size, extendedParameters);
        }

        /// <summary>
        /// Retrieves an overlay image from an AbstractUI AUIDisplayItem
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="item">The AbstractUI <see cref="AUIDisplayItem"/> for which to retrieve an overlay <see cref="ECImage"/>.</param>
        /// <param name="extendedParameters">ECExtended Parameters reserved for future use.</param>
        /// <returns>The overlay image, if known, null otherwise.</returns>
        public sealed override ECImage GetOverlayImage(RepositoryConnection connection, AUIDisplayItem item, IExtendedParameters extendedParameters)
        {
            ECImage image = null;

            ICollection<string> filteredProviders = FilterProviderCollection(extendedParameters);

            foreach (string providerId in filteredProviders)
            {
                ImageProvider provider = GetProviderInstance(providerId);
                if (null != provider)
                {
                    // Stops at the first provider that returns an overlay.
                    image = provider.GetOverlayImage(connection, item, extendedParameters);

                    if (null != image)
                    {
                        break;
                    }
                }
            }

            if (null != image)
            {
                return image;
            }
            else
            {
                // Fallback to the default image provider
                DefaultImageProvider defaultImageProvider = DefaultImageProvider.GetInstance();
                image = defaultImageProvider.GetOverlayImage(connection, item, extendedParameters);

                // May return null if the default provider has no overlay either.
                return image;
            }
        }

        //// Needs to be consistent between all of the image service policy implementations!
        private static bool IsLargeImage(System.Drawing.Size size)
        {
            // Widths of 24 and above count as large. Example: 16 maps to the 16x16 icon and 32 to
            // the 32x32 icon. Height is ignored.
            return size.Width >= 24;
        }
    }
}
