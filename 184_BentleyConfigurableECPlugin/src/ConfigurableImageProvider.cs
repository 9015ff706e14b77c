using System.Drawing;

using System.Collections.Generic;

using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.EC.Presentation.Image;
using Bentley.Exceptions;

namespace Bentley.ConfigurableECPlugin
{
    /* ==============================================================+
    |                     Class ConfigurableImageProvider          |
    |--------------------------------------------------------------|
    |The Configurable Image Provider isolates the image handling 
    |code from the presentation service. The code in this class
    |serves images stored as embedded resources.
    |
    |                                                              |
    +=============================================================*/
    [ECExtension]
    public class ConfigurableImageProvider : BaseImageProvider
    {
        #region Constants

        private const string PROVIDER_ID = "ConfigurableNavigationProvider";
        private const string PROVIDER_NAME = "ConfigurableImageProvider";
        private const string DEFAULT_IMAGES_DIRECTORY = "icons\\";
        private const string IMAGE_SIZE_ID_16X16 = "_16X16";
        private const string IMAGE_SIZE_ID_32X32 = "_32X32";

        #endregion Constants

        #region Constructor

        public ConfigurableImageProvider()
        {
            m_info = new ECPluginIdentifier(PROVIDER_ID, PROVIDER_NAME);
        }

        #endregion Constructor

        #region Override methods

        /// <summary>
        /// Base method to convert a key to an image - helper allows derived objects to call back to this
        /// to take care of searching etc.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="imageKey"></param>
        /// <returns></returns>
        public override Bentley.EC.Presentation.Image.ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters)
        {
            // A null key is an argument error, while an unsupported key type returns null so that
            // other providers can try.
            if (imageKey == null)
                throw new System.ArgumentNullException("imageKey").Apply();

            if (!IsImageMonikerTypeSupported(imageKey.Type))
                return null;

            Bentley.EC.Presentation.Image.ECImage image = null;

            // See if we have something cached
            if (TryGetCachedImage(imageKey, out image, extendedParameters))
                return image;

            // The cache lookup may have written to the out parameter, so image is reset before
            // searching.
            image = null;
            IList<string> imageNames = GetCandidateImageNames(imageKey);

            // Candidates are tried in order and the first resource found wins; if none is found,
            // image stays null and that null is still cached.
            foreach (string imageName in imageNames)
            {
                Image actualImage = GetImageFromEmbeddedResources(imageName, imageKey.Size);
                if (null != actualImage)
                {
                    // If we found an image, then we're done.
                    image = new Bentley.EC.Presentation.Image.ECImage();
                    image.Image = actualImage;
                    // Every image served here is marked as the default image and keeps the key it
                    // was requested with.
                    image.IsDefault = true;
                    image.Key = imageKey;
                    image.SuggestedFileName = imageName;

                    break;
                }
            }

            // Cache the image if so requested
            CacheECImage(imageKey, image, extendedParameters);

            return image;
        }

        /// <summary>
        /// Override GetKeyFromClass; this provider returns no image key (moniker) for an ECClass.
        /// </summary>
        /// <param name="connection">session/catalog/project connection context</param>
        /// <param name="ecClass">ECClass to return a key from</param>
        /// <param name="size">The size of the image associated with the key</param>
        /// <param name="extendedParameters">Extended parameters (e.g. timeout, etc.).</param>
        /// <returns></returns>
        public override ImageKey GetKeyFromClass(RepositoryConnection connection, ECObjects.Schema.IECClass ecClass, System.Drawing.Size size, IExtendedParameters extendedParameters)
        {
            return null;
        }

        /// <summary>
        /// Only an exact 16x16 request maps to the "_16X16" resource; every other size, including
        /// 24x24 or 64x64, falls back to "_32X32". For example, "Folder" at 20x20 resolves to
        /// "Folder_32X32".
        /// </summary>
        private static Image GetImageFromEmbeddedResources(string imageID, Size size)
        {
            string resourceID;
            if (size == new Size(16, 16))
            {
                resourceID = imageID + IMAGE_SIZE_ID_16X16;
            }
            else
            {
                resourceID = imageID + IMAGE_SIZE_ID_32X32;
            }

            // A missing resource yields null rather than an exception, so the caller moves on to
            // the next candidate name.
            object o = ConfigurableECPluginResource.ResourceManager.GetObject(resourceID, ConfigurableECPluginResource.Culture);
            if (o == null)
            {
                return null;
            }

            // The cast throws if the resource exists but is not an Image.
            Image image = (Image) o;

            return image;
        }

        #endregion Override methods

        #region ECPlugin methods

        /// <summary>
        /// GetECPluginIdentifier identifies the ConfigurableNavigationProvider.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public override ECPluginIdentifier GetECPluginIdentifier(ECSession session)
        {
            return m_info;
        }
        #endregion ECPlugin methods

        #region Member variables

        private ECPluginIdentifier m_info;

        #endregion
    }
}
