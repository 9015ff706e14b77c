/*
 * Resolves images, class image keys and overlay images by asking a chain of providers. Each
 * request walks the provider names returned by FilterProviderCollection for its extended
 * parameters, resolves each name to an instance and returns the first non-null answer. If no
 * provider answers, the DefaultImageProvider instance is asked. Image and key requests then fall
 * back to a built-in default class image in a 16 or 32 pixel form, picked by IsLargeImage. The
 * static default keys and images are shared, so every caller receiving them gets the same objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ServiceModel;
using Bentley.Collections;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Image;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECPersistence;
using Bentley.ECSystem.Connection;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.ServiceModel.Client;
using Bentley.Logging;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;

namespace Bentley.EC.Presentation.Image
{
    /// <summary>
    /// Single instance mode with multiple concurrency means one object serves all calls at once.
    /// The methods therefore keep per-request data in locals and touch only static, shared state.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [LocalizationBehavior]
    [ChannelInitializerBehavior]
    [ECExtension]
    [ErrorHandlerBehavior]
    internal class ImageServiceInProcess : ImageService, IImageServiceContract
    {
        static ILogger s_logger = ECSystem.Logging.LoggerManager.CreateLogger("Bentley.EC.Presentation.Image.ImageServiceInProcess");
        /// <summary>
        /// Both default keys use the same moniker and differ only in size. IMAGEKEY_MONIKER is a
        /// const, so it is available here even though it is declared below.
        /// </summary>
        private static ImageKey IMAGEKEYSMALLICON = new ImageKey(IMAGEKEY_MONIKER, new Size(16, 16));
        private static ImageKey IMAGEKEYLARGEICON = new ImageKey(IMAGEKEY_MONIKER, new Size(32, 32));
        /// <summary>
        /// These default images are returned as-is to callers, so changing their properties would
        /// affect every later fallback result.
        /// </summary>
        private static ECImage ECIMAGESMALLICON = new ECImage(IMAGEKEYSMALLICON, Bentley.EC.Presentation.Image.Properties.Resources.SmallClassImage);
        private static ECImage ECIMAGELARGEICON = new ECImage(IMAGEKEYLARGEICON, Bentley.EC.Presentation.Image.Properties.Resources.LargeClassImage);

        /// <summary>
        /// Used in GetImage to recognise a request for the built-in default class image.
        /// </summary>
        public const string IMAGEKEY_MONIKER = "ImageService://DefaultClassImage";

        /// <summary>
        /// Constructor for the ImageService.
        /// </summary>
        public ImageServiceInProcess()
            : base()
        {
        }

        /// <summary>
        /// Constructor for the ImageService.
        /// </summary>
        /// <param name="providers">Collection of ProviderInformation objects for derived invariant</param>
        public ImageServiceInProcess(IList<ImageProvider> providers)
            : base(providers)
        {
        }

        /// <summary>
        /// Returns the shared policy, which is made read-only when it is created.
        /// </summary>
        public override ImageServicePolicy DefaultPolicy { get { return ImageServicePolicy.DefaultPolicy; } }

        /// <summary>
        /// Looks for the key and returns its associated image.
        /// </summary>
        public override ECImage GetImage(RepositoryConnection connection, ImageKey imageKey)
        {
            // Passes null extended parameters, so the provider filter and each provider see no
            // extra options.
            return GetImage(connection, imageKey, null);
        }

        /// <summary>
        /// Looks for the key and returns its associated image.
        /// </summary>
        public override ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters)
        {
            // Iterate through requested providers.
            ICollection<string> providerNames = FilterProviderCollection(extendedParameters);
            // The order of providerNames sets priority, because the first non-null image ends the
            // search.
            foreach (string value in providerNames)
            {
                ImageProvider provider = GetProviderInstance(value);

                if (null != provider)
                {
                    ECImage ecImage = provider.GetImage(connection, imageKey, extendedParameters);
                    if (null != ecImage)
                        return ecImage;
                }
            }

            // Now try the fallback DefaultImageProvider
            DefaultImageProvider dip = DefaultImageProvider.GetInstance();
            // Consulted only after every listed provider has returned null or failed to resolve.
            ECImage ecImageDefaultProvider = dip.GetImage(connection, imageKey, extendedParameters);
            if (null != ecImageDefaultProvider)
                return ecImageDefaultProvider;

            if (imageKey.Moniker == IMAGEKEY_MONIKER)
            {
                if (IsLargeImage(imageKey.Size))
                {
                    return ECIMAGELARGEICON;
                }
                else
                {
                    return ECIMAGESMALLICON;
                }
            }
            // Any other unresolved key is logged and yields null.
            s_logger.warning("GetImage was passed an invalid key '{0}',", imageKey.ToString());

            return null;
        }

        /// <summary>
        /// Looks for the ECClass and returns its associated image key.
        /// </summary>
        public override ImageKey GetKeyFromClass(RepositoryConnection connection, IECClass ecClass, System.Drawing.Size size, IExtendedParameters extendedParameters)
        {
            // Uses the same provider ordering as GetImage.
            ICollection<string> providerNames = FilterProviderCollection(extendedParameters);
            foreach (string value in providerNames)
            {
                ImageProvider provider = GetProviderInstance(value);
                if (null != provider)
                {
                    ImageKey ecKey = provider.GetKeyFromClass(connection, ecClass, size, extendedParameters);
                    if (null != ecKey)
                        return ecKey;
                }
            }

            // Now try the fallback DefaultImageProvider
            DefaultImageProvider dip = DefaultImageProvider.GetInstance();
            ImageKey defaultProviderKey = dip.GetKeyFromClass(connection, ecClass, size, extendedParameters);
            if (null != defaultProviderKey)
                return defaultProviderKey;

            // Unlike GetImage, this method never returns null. For example, a request for 20x20
            // with no provider match gets the 16x16 default key.
            if (IsLargeImage(size))
            {
                return IMAGEKEYLARGEICON;
            }
            else
            {
                return IMAGEKEYSMALLICON;
            }
        }

        /// <summary>
        /// Looks for the ECClass and returns its associated image key.
        /// </summary>
        public ImageKey GetKeyFromClass(RepositoryConnection connection, string schemaName, string className, System.Drawing.Size size, IExtendedParameters extendedParameters)
        {
            // Finds the schema by exact name in the connection's schema context, then indexes the
            // class by name, and hands the class to the provider chain above.
            PersistenceService ps = PersistenceServiceFactory.GetService();
            object schemaContext = ps.GetSchemaContext(connection);
            IECSchema schema = Bentley.ECObjects.ECObjects.LocateSchema(schemaName, SchemaMatchType.Exact, null, schemaContext);
            IECClass ecClass = schema[className];
            return GetKeyFromClass(connection, ecClass, size, extendedParameters);
        }

        public override ECImage GetOverlayImage(RepositoryConnection connection, AUIDisplayItem item, IExtendedParameters extendedParameters)
        {
            ECImage overlayImage = null;
            ICollection<string> providerNames = FilterProviderCollection(extendedParameters);
            // Stops at the first provider that supplies an overlay.
            foreach (string value in providerNames)
            {
                ImageProvider provider = GetProviderInstance(value);
                if (null != provider)
                {
                    overlayImage = provider.GetOverlayImage(connection, item, extendedParameters);
                    if (null != overlayImage)
                    {
                        break;
                    }
                }
            }

            if (null != overlayImage)
            {
                return overlayImage;
            }

            DefaultImageProvider dip = DefaultImageProvider.GetInstance();
            // There is no built-in overlay fallback, so whatever the default provider returns,
            // including null, goes back to the caller.
            return dip.GetOverlayImage(connection, item, extendedParameters);
        }
        
        /// <summary>
        /// Only the width is checked. Widths of 24 or more count as large, so 24x16 is large and
        /// 16x32 is small.
        /// </summary>
        private static bool IsLargeImage(Size size)
        {
            return size.Width >= 24;
        }

        /// <summary>
        /// Shorthand that logs at debug severity through the overload below.
        /// </summary>
        private static void log(string message, params object[] args) { log(SEVERITY.debug, message, args); }

        private static void log(SEVERITY sev, string message, params object[] args) { s_logger.message(sev, message, args); }
    }
}
