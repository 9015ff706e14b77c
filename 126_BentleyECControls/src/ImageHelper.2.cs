/*
 * Resolves the icon for an ECClass at 16x16 or 32x32 in three steps. It first asks the service
 * from ImageServiceFactory for a key and an image. If that yields nothing, it falls back to
 * DefaultImageProvider. As a last resort it uses an icon from the control's resources. Both
 * methods are static and share no state; they differ only in the requested size and the final
 * resource icon.
 */
using System.Drawing;
using Bentley.ECObjects.Property;
using Bentley.ECObjects.Instance;
using Bentley.EC.Instance;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Persistence;
using Bentley.EC.Persistence.DataProvider;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Operations;
using Bentley.EC.Persistence.Cache;
using Bentley.EC.Persistence.Relationship;
using Bentley.EC.Relationship;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Image;

namespace Bentley.EC.Controls
{
	/// <summary>
	/// This class is used to get the images associated with an ECClass
	/// </summary>
	class ImageHelper
	{
		#region ImageServices
		/// <summary>
		/// Gets the 16x16 ECImage for the SchemaTreeNode
		/// </summary>
		/// <param name="ecClass">IECClass SchemaTreeNode</param>
		/// <returns>16x16 Image for the Class</returns>
		static public Image GetSmallImage(RepositoryConnection connection,IECClass ecClass)
		{
			// The key is requested for an exact pixel size, so the service can resolve a different
			// image for each size.
			Bentley.EC.Presentation.Image.ImageKey imageKey = Bentley.EC.Presentation.Image.ImageServiceFactory.GetService().GetKeyFromClass(connection, ecClass, new Size(16, 16));
			Bentley.EC.Presentation.Image.ECImage image = Bentley.EC.Presentation.Image.ImageServiceFactory.GetService().GetImage(connection,imageKey);
			// A missing ECImage and an ECImage whose Image is null both count as no result and
			// trigger the fallback.
			if (image == null || image.Image == null)
			{
				// A fresh key is obtained from the default provider instead of reusing the key
				// from the first service.
				imageKey = DefaultImageProvider.GetInstance().GetKeyFromClass(connection, ecClass, new Size(16, 16));
				image = DefaultImageProvider.GetInstance().GetImage(connection, imageKey);
                // If the default provider also has no image, the resource icon is converted with
                // ToBitmap and returned.
                if (image != null && image.Image != null)
                    return image.Image;
                else
                    return Bentley.EC.Controls.Resource.DefaultClassSmall.ToBitmap();
			}
			else
			{
				return image.Image;
			}
		}

		/// <summary>
		/// Gets the 32x32 ECImage for the SchemaTreeNode
		/// </summary>
		/// <param name="ecClass">IECClass SchemaTreeNode</param>
		/// <returns>32x32 Image for the Class</returns>
		static public Image GetLargeImage(RepositoryConnection connection,IECClass ecClass)
		{
            // This is the same three-step lookup as GetSmallImage, but with a 32x32 size and the
            // large default icon as the last resort.
            Bentley.EC.Presentation.Image.ImageKey imageKey = Bentley.EC.Presentation.Image.ImageServiceFactory.GetService().GetKeyFromClass(connection, ecClass, new Size(32, 32));
			Bentley.EC.Presentation.Image.ECImage image = Bentley.EC.Presentation.Image.ImageServiceFactory.GetService().GetImage(connection,imageKey);
			if (image == null || image.Image == null)
			{
				imageKey = DefaultImageProvider.GetInstance().GetKeyFromClass(connection, ecClass, new Size(32, 32));
				image = DefaultImageProvider.GetInstance().GetImage(connection, imageKey);
                if (image != null && image.Image != null)
                    return image.Image;
                else
                    return Bentley.EC.Controls.Resource.DefaultClassLarge.ToBitmap();
			}
			else
			{
				return image.Image;
			}
		}
		#endregion

	}
}
