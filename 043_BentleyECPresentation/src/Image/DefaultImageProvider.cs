using System;
using Bentley.EC.Plugin;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Utility;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence.Query;
using System.Drawing;
using System.Reflection;
using System.Resources;
using Bentley.Collections;
using Bentley.ECSystem.Session;
using Bentley.EC.Presentation.Navigation;

namespace Bentley.EC.Presentation.Image
{
    /// <summary>
    /// Provides Images for ECPlugins.
    /// </summary>
    public class DefaultImageProvider : ImageProvider
        {
        #region  constants
        internal const string PLUGIN_ID = "DefaultImageProvider";
        internal const string PLUGIN_DISPLAY_NAME = "Default Image Provider";
        #endregion

        #region internal state
        /// <summary>
        /// Lazily created with no locking, so two threads calling GetInstance at once can each
        /// create an instance; the last one assigned is kept.
        /// </summary>
        internal static DefaultImageProvider s_defaultImageProviderInstance;
		#endregion

		#region public methods


        /// <summary>
        /// Gets a singleton instance of the Default Image Provider.
        /// </summary>
        /// <returns></returns>
        public static DefaultImageProvider GetInstance ()
            {
            if (null == s_defaultImageProviderInstance)
                s_defaultImageProviderInstance = new DefaultImageProvider();
            return s_defaultImageProviderInstance;
            }

        /// <summary>
        /// Constructor for DefaultImageProvider.
        /// </summary>
        public DefaultImageProvider()
			{
			}
        /// <summary>
        /// Returns the embedded default image for the type of the specified imageKey.
        /// </summary>
        /// <param name="connection">The current <see cref="Bentley.ECSystem.Repository.RepositoryConnection">RepositoryConnection</see>. If this service method is not being invoked over a Repository or specific instance(s),
        /// then the RepositoryConnection could be set to null<. Images specific to a RepositoryConnection might be found here. </param>
        /// <param name="imageKey">The specified imageKey to pass.</param>
        /// <param name="extendedParameters">TheParameters of IExtendedParameters to pass.</param>
        /// <returns></returns>
        public override ECImage GetImage (RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters)
            {
            // Maps each key type to an embedded resource name; a literal or unknown type returns
            // null so another provider must supply the image.
            string defaultImageName = string.Empty;
            switch (imageKey.Type)
                {
                case "ECSchemaImage":
                    defaultImageName = "DefaultSchemaImage"; break;
                case "ECClassImage":
                    defaultImageName = "DefaultClassImage"; break;
                case "ECRelationshipClassImage":
                    defaultImageName = "DefaultRelatinoshipClassImage"; break;
                case "ECInstanceImage":
                    defaultImageName = "DefaultInstanceImage"; break;
                case "ECPropertyImage":
                    defaultImageName = "DefaultPropertyImage"; break;
                case "ECRepositoryImage":
                    defaultImageName = "DefaultRepositoryImage"; break;
                default:
                    return null;
                }
            ECImage img = null;
            // A resource missing from the embedded set yields null here, and then no ECImage is
            // returned.
            Bitmap emb = GetEmbeddedImage (defaultImageName, imageKey.Size);
            if (null != emb)
                {
                img = new ECImage();
                img.Image = emb;
                img.IsDefault = true;
                img.SuggestedFileName = defaultImageName;
                }
            return img;
            }
        /// <summary>
        /// Returns a new ImageKey with an empty ImageKey.Key. This implementation always returns a ECClass_Image key type.
        /// </summary>
        /// <param name="connection">The current <see cref="Bentley.ECSystem.Repository.RepositoryConnection">RepositoryConnection</see>. If this service method is not being invoked over a Repository or specific instance(s),
        /// then the RepositoryConnection could be set to null<. Images specific to a RepositoryConnection might be found here.</param>
        /// <param name="ecClass">The specified ecClass to pass.</param>
        /// <param name="size">The specified size to pass.</param>
        /// <param name="extendedParameters">TheParameters of IExtendedParameters to pass.</param>
        /// <returns></returns>
        public override ImageKey GetKeyFromClass (RepositoryConnection connection, IECClass ecClass, System.Drawing.Size size, IExtendedParameters extendedParameters)
        {
            // Ignores the class and size; the empty id means the key names no particular class.
            return new ImageKey ("ECClassImage", String.Empty);
        }

        /// <summary>
        /// Gets the Identifier for this plug-in.
        /// </summary>
        /// <param name="session"></param>
        /// <returns>A pluginIdentifer for this plugin. It contains "DefaultImageProvider" as plugin Identifier, and "Default Image Provider" as the display name.</returns>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)
            {
            return new ECPluginIdentifier (PLUGIN_ID, PLUGIN_DISPLAY_NAME);
            }

        #endregion

        #region local methods

        static Bitmap GetEmbeddedImage (string imageName, Size size)
            {
            // A new ResourceManager is built on every call, so each default image reads the
            // embedded resources again.
            ResourceManager m = new ResourceManager ("DefaultImagesResource", System.Reflection.Assembly.GetExecutingAssembly());
            Bitmap image = m.GetObject (imageName) as Bitmap;
            if (image != null)
                {
                // Scaled to the requested size into a new Bitmap; a zero or negative size makes
                // the Bitmap constructor throw.
                return new Bitmap (image, size);
                }
            return image;
            }
        #endregion
        }
}
