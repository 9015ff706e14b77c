/*
 * Looks up images for an EC class in a small and a large size, and each method falls back to an
 * image from the assembly's resources when its lookups return nothing.
 */
using System.Drawing;

using Bentley.EC.Presentation.Image;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.Collections;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Tools for getting image information
    /// </summary>
    internal class ImageHelper
    {
        public static Image GetSmallImage(RepositoryConnection connection, IECClass ecClass)
        {
            ImageService service = ImageServiceFactory.GetService();
            // Asks the image service for the class image with the Collapsed modifier; a null
            // result, or a result with no Image, falls through to the default small resource.
            ImageKey key = new ImageKey(ImageKey.CreateECClassImageMoniker(ecClass, new string[] { "Collapsed" }));
            ECImage img = service.GetImage(connection, key);

            if (img != null && img.Image != null)
                return img.Image;

            return Resource.DefaultClassSmall.ToBitmap();
        }

        public static Image GetLargeImage(RepositoryConnection connection, IECClass ecClass)
        {
            ImageKey key = null;
            ECImage img = null;

            key = ImageServiceFactory.GetService().GetKeyFromClass(connection, ecClass, new Size(32, 32), null);

            img = ImageServiceFactory.GetService().GetImage(connection, key, null);


            // When the service has no 32 by 32 image, DefaultImageProvider is tried next, and the
            // resource default is returned only if that lookup also yields no image.
            if (img == null || img.Image == null)
            {
                key = DefaultImageProvider.GetInstance().GetKeyFromClass(connection, ecClass, new Size(32, 32), null);
                img = DefaultImageProvider.GetInstance().GetImage(connection, key, null);

                if (img != null && img.Image != null)
                    return img.Image;

                return Resource.DefaultClassLarge.ToBitmap();
            }
            else
                return img.Image;
        }
    }
}
