using System.Collections.Generic;
using System.Drawing;
using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.ECObjects.Plugin;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECSystem;
using Bentley.ECSystem.Connection;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel.Logging;
using Bentley.ECSystem.ServiceModel.Tracing;
using Bentley.EC.AbstractUI;
using Bentley.EC.Presentation.Image;

namespace Bentley.EC.Presentation.Image
{
    /// <summary>
    /// Defines an image service that can be used to retrieve images from ECObjects.
    /// </summary>
    public abstract class ImageService : ECService<ImageServicePolicy, ImageProvider>
    {
        /// <summary>
        /// Name of an extended parameter asking that image caching be skipped; this class only
        /// defines it and never reads it.
        /// </summary>
        public const string BYPASS_IMAGE_CACHING = "BypassImageCaching";

        /// <summary>
        /// Implementations try providers in order and return the first non-null result.
        /// </summary>
        public abstract ECImage GetImage(RepositoryConnection connection, ImageKey imageKey);
        public abstract ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters);
        public abstract ImageKey GetKeyFromClass(RepositoryConnection connection, IECClass ecClass, Size size, IExtendedParameters extendedParameters);

        /// <summary>
        /// Constructor for the ImageService.
        /// </summary>
        public ImageService()
            : base()
        {
        }

        /// <summary>
        /// Constructor for the ImageService.
        /// </summary>
        /// <param name="providers">Collection of ProviderInformation objects for derived invariant</param>
        public ImageService(IList<ImageProvider> providers)
            : base(providers)
        {

        }
        /// <summary>
        /// Returns null here; only implementations that override it search providers.
        /// </summary>
        public virtual ECImage GetOverlayImage(RepositoryConnection connection, AUIDisplayItem item, IExtendedParameters extendedParameters)
        {
            return null;
        }
    }
}
