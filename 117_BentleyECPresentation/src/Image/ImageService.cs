namespace Bentley.EC.Presentation.Image
{
    using System.Collections.Generic;
    using Bentley.Collections;
    using Bentley.EC.AbstractUI;
    using Bentley.EC.Plugin;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECSystem;
    using Bentley.ECSystem.Repository;
    using Bentley.EC.Presentation.Image;

    /// <summary>
    /// API for looking up images associated with keys, for stand-alone Image Generation.
    /// </summary>
    public abstract class ImageService : ECService<ImageServicePolicy, ImageProvider>
    {

        /// <summary>
        /// This string constant is a KEY in the IECExtendedParameterSet, whose Value is of the type <see cref="System.Boolean"/>.  Setting it to IsTrue indicates that the ImageServices should retrieve a fresh copy of the default ECClass image without retrieving any instance-specific images, or copies from the image cache.
        /// </summary>
#pragma warning disable SA1600
        public const string BYPASS_IMAGE_CACHING = "BypassImageCaching";
#pragma warning restore SA1600

        /// <summary>
        /// Retrieves an image from an <see cref="ImageKey"/>.
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="imageKey">The image key.</param>
        /// <returns>The image, if an image was found, null otherwise.</returns>
        public abstract ECImage GetImage(RepositoryConnection connection, ImageKey imageKey);

        /// <summary>
        /// Retrieves an image from an <see cref="ImageKey"/>.
        /// </summary>
        /// <param name="connection">The repository connection from which to find an ECImage</param>
        /// <param name="imageKey">The image key.</param>
        /// <param name="extendedParameters">ECExtended Parameters reserved for future use.</param>
        /// <returns>The image, if an image was found, null otherwise.</returns>
        public abstract ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters);

        /// <summary>
        /// Retrieves an ImageKey from an <see cref="IECClass"/>.
        /// </summary>
        /// <param name="connection">The repository connection for the provier to look for an ECImage</param>
        /// <param name="ecClass">The ECClass for which to determine the ImageKey.</param>
        /// <param name="size">size of the ecKey to be retrieved.</param>
        /// <param name="extendedParameters">ECExtended Parameters reserved for future use.</param>
        /// <returns>An ImageKey, if known, null otherwise.</returns>
        public abstract ImageKey GetKeyFromClass(RepositoryConnection connection, IECClass ecClass, System.Drawing.Size size, IExtendedParameters extendedParameters);

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageService"/> class.
        /// </summary>
        public ImageService()
            : base() 
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageService"/> class.
        /// </summary>
        /// <param name="providers">The providers that the <see cref="ImageService"/> will use.</param>
        public ImageService(IList<ImageProvider> providers)
            : base(providers)
        {
        }

        /// <summary>
        /// Retrieves an overlay image for a display item
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="item">The <see cref="AUIDisplayItem"/> for which to retrieve an overlay <see cref="ECImage"/>.</param>
        /// <param name="extendedParameters">ECExtended Parameters reserved for future use.</param>
        /// <returns>The overlay image, if known, null otherwise.</returns>
        public virtual ECImage GetOverlayImage(RepositoryConnection connection, AUIDisplayItem item, IExtendedParameters extendedParameters)
        {
            // Base implementation has no overlay. ImageServiceInProcess overrides this.
            return null;
        }
    }
}
