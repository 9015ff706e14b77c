namespace Bentley.EC.Presentation.Image
    {
    using Plugin;
    using ECSystem.Repository;
    using System.Drawing;
    using Bentley.Collections;
    using Image = System.Drawing.Image;
    using Bentley.EC.Persistence.Query;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Logging;

    /// <summary>
    /// Represents the default image provider
    /// </summary>
    public class DefaultImageProvider : ImageProvider
        {
        /// <summary>
        /// Identifies this provider through GetECPluginIdentifier.
        /// </summary>
        internal const string PLUGIN_ID = "DefaultImageProvider";
        internal const string PLUGIN_DISPLAY_NAME = "Default Image Provider";
        internal static DefaultImageProvider s_defaultImageProviderInstance;

        /// <summary>
        /// Gets the default image provider instance
        /// </summary>
        /// <returns>The DefaultImageProvider instance</returns>
        public static DefaultImageProvider GetInstance()
            {
            // Lazily created without locking, so concurrent first calls may each build an
            // instance, and only one remains stored.
            if (null == s_defaultImageProviderInstance)
                    {
                    s_defaultImageProviderInstance = new DefaultImageProvider();
                    }

            return s_defaultImageProviderInstance;
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultImageProvider"/> class.
        /// </summary>
        public DefaultImageProvider()
            {
            }

        /// <summary>
        /// Gets the appropriate default image.
        /// </summary>
        /// <param name="connection">The open connection to the repository</param>
        /// <param name="imageKey">The key of the image to retrieve.</param>
        /// <param name="extendedParameters"><see cref="IExtendedParameters"/> used for extending the Image Service.
        /// Implementors are not guaranteed to support any extended parameters.
        /// In case of support for extended parameters, providers are still allowed to fallback to default behavior
        /// when extended parameter is not provided or null.</param>
        /// <returns>
        /// The appropriate default image.
        /// </returns>
        public override ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters)
            {
            string defaultImageName = string.Empty;
            switch (imageKey.Type)
                {
                case "ECSchemaImage":
                    defaultImageName = "DefaultSchemaImage";
                    break;
                case "ECClassImage":
                    defaultImageName = "DefaultClassImage";
                    break;
                case "ECRelationshipClassImage":
                    defaultImageName = "DefaultRelatinoshipClassImage";
                    break;
                case "ECInstanceImage":
                    defaultImageName = "DefaultInstanceImage";
                    break;
                case "ECPropertyImage":
                    defaultImageName = "DefaultPropertyImage";
                    break;
                case "ECRepositoryImage":
                    defaultImageName = "DefaultRepositoryImage";
                    break;
                case "SearchResultsImage":
                    defaultImageName = "SearchResultsImage";
                    break;
                default:
                    // Unknown types yield null rather than an image.
                    return null;
                }
            ECImage ecImage = null;
            // The resource name is the default image name chosen above, and it also becomes the
            // suggested file name.
            Bitmap defaultImage = GetEmbeddedImage(defaultImageName, imageKey.Size);
            if (null != defaultImage)
                {
                ecImage = new ECImage();
                ecImage.Image = defaultImage;
                // Marked default so callers can tell a fallback image from one a provider
                // supplied.
                ecImage.IsDefault = true;
                ecImage.SuggestedFileName = defaultImageName;
                }

            return ecImage;
            }

        /// <summary>
        /// Gets the default image key
        /// </summary>
        /// <param name="connection">The open connection to the repository</param>
        /// <param name="ecClass">An ECClass.</param>
        /// <param name="size">The size of the prospective image.</param>
        /// <param name="extendedParameters">Optional - container used for extending the Image Service.
        /// Interface implementors are not guaranteed to support any extended parameters. However: when implemented, extended parameters must be backwards compatible.
        /// For example when extendedParameter is not provided or null, implementors are still allowed (and encouraged) to fallback to previous behavior.</param>
        /// <returns></returns>
        public override ImageKey GetKeyFromClass(RepositoryConnection connection, Bentley.ECObjects.Schema.IECClass ecClass, Size size, IExtendedParameters extendedParameters)
            {
            // Always the class image type with an empty ID, whatever the class, size or
            // parameters.
            return new ImageKey("ECClassImage", string.Empty);
            }

        /// <summary>
        /// Gets the plugin ID
        /// </summary>
        /// <param name="session">The current session</param>
        /// <returns>A new <see cref="ECPluginIdentifier"/>.</returns>
        public override ECPluginIdentifier GetECPluginIdentifier(Bentley.ECSystem.Session.ECSession session)
        {
            return new ECPluginIdentifier(PLUGIN_ID, PLUGIN_DISPLAY_NAME);
        }

        /// <summary>
        /// Gets an embedded image
        /// </summary>
        /// <param name="imageName">Name of the image.</param>
        /// <param name="size">The size</param>
        /// <returns>The loaded image</returns>
        private static Bitmap GetEmbeddedImage(string imageName, Size size)
            {
#pragma warning disable 618
            // A new resource manager is created on every call; nothing is cached here.
            System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("DefaultImagesResource", System.Reflection.Assembly.GetExecutingAssembly());
#pragma warning restore 618
            Bitmap image = resourceManager.GetObject(imageName) as Bitmap;

            if (null != image)
                {
                // Scaled to the requested size; a missing resource or a non-bitmap gives null.
                return new Bitmap(image, size);
                }
            return image;
            }
        }
    }
