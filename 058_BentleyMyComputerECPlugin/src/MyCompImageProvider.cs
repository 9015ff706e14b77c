using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Image;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.General;
using Bentley.Windows;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;

namespace Bentley.MyComputerECPlugin
    {
    /// <summary>
    /// Image Provider for the MyComputerExtension.
    /// </summary>
    [ECExtension]
    public class MyCompImageProvider : ImageProvider
        {
        /// <summary>
        /// MyComputer Image ID.
        /// </summary>
        public static ImageKey IMAGE_MYCOMPUTER = new ImageKey ("MyComputerEmbeddedImage", "mycomputer.ico");
        /// <summary>
        /// Gets an image from a connection for a given ImageKey.
        /// </summary>
        /// <param name="connection">Connection for which the image will be obtained. Use null if the image by itself is enough to produce an ECImage.</param>
        /// <param name="imageKey">Key to identify an image.</param>
        /// <param name="extendedParameters">Extended parameters.</param>
        /// <exception cref="ArgumentNullException">imageKey</exception>
        public override ECImage GetImage (RepositoryConnection connection, ImageKey imageKey, Collections.IExtendedParameters extendedParameters)
            {
            // A null key is a caller error and throws, while a key without an ID below is treated
            // as simply having no image.
            if (null == imageKey)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("imageKey"));

            if (null == imageKey.ID)
                return null;

            //check to see if a connection is provided. If it is, check the connection to see that it is MCP connection.
            //if it is then we won't get the image, otherwise we do.
            //if a connection is not provided, we will attempt to get the image.
            if (null != connection && imageKey.Type != "MyComputerEmbeddedImage" && "Bentley.MyComputerECPlugin" != connection.RepositoryIdentifier.ECPluginID)
                {
                //we have a connection. This connection is not a MCP connection so we will get out of here.
                return null;
                }
            Image image = null;
            // The three key types are produced by this plug-in: "MyComputerImageIcon" by
            // CreateImageKey in the navigation provider, "MyComputerImageClassIcon" by
            // GetKeyFromClass, and "MyComputerEmbeddedImage" by the static key above. Any other
            // type falls through and yields null.
            if ("MyComputerImageIcon" == imageKey.Type)
                {
                bool smallHandle = true;

                var size = imageKey.Size;
                // A width of 24 or more selects the large system icon. GetKeyFromClass uses ">
                // 24", so a width of exactly 24 gets a "Small" key there but a large icon here.
                if (size.Width >= 24)
                    smallHandle = false;
                // The ID has the form "<index>_<expanded>", for example "17_True". Everything
                // before the last underscore is the system image list index, so 17 here. An ID
                // with no underscore gives -1 and Substring throws.
                int iLay = imageKey.ID.LastIndexOf ("_");
                int index = Convert.ToInt32 (imageKey.ID.Substring (0, iLay));
                Icon ico = FileSystemImageUtilities.GetSystemImageListIcon (index, smallHandle);

                if (null != ico)
                    image = ico.ToBitmap ();
                }
            else if ("MyComputerImageClassIcon" == imageKey.Type)
                {
                bool small = true;

                if (imageKey.Size.Width >= 24)
                    small = false;
                Icon ico;
                // Only the "Document" prefix is checked, so any other class ID, including
                // "DirectoryLarge" or "DirectorySmall", gets the default folder icon.
                if (imageKey.ID.StartsWith ("Document"))
                    ico = ExtractIcon.GetDefaultFileIcon (small);
                else
                    ico = ExtractIcon.GetDefaultFolderIcon (small);

                if (null != ico)
                    image = ico.ToBitmap ();
                }
            else if(imageKey.Type == "MyComputerEmbeddedImage")
                {
                var assembly = System.Reflection.Assembly.GetExecutingAssembly ();
                // The ID is used directly as the manifest resource name. A missing resource gives
                // a null stream and no image, not an exception.
                using (Stream stream = assembly.GetManifestResourceStream (imageKey.ID))
                    {
                    if (null == stream)
                        return null;

                    // Icon resources are rendered at the requested key size, and anything else is
                    // loaded as a plain bitmap at its own size.
                    if (imageKey.ID.ToLower ().EndsWith ("ico"))
                        image = new Icon (stream, imageKey.Size).ToBitmap ();
                    else
                        image = new Bitmap (stream);
                    }
                }

            if (null != image)
                {
                ECImage img = new ECImage ();
                img.Image = image;
                img.IsDefault = true;
                img.SuggestedFileName = imageKey.ID;
                img.Key = imageKey;
                return img;
                }

            return null;
            }
        /// <summary>
        /// Gets ECInstance's image Key from a class.
        /// </summary>
        /// <param name="connection">Connection for which the image will be obtained. Use null if the image by itself is enough to produce an ECImage.</param>
        /// <param name="ecClass">Image Class which should be returned as an image Key.</param>
        /// <param name="size">image size.</param>
        /// <param name="extendedParameters">Extended parameters.</param>
        /// <exception cref="ArgumentNullException">ecClass</exception>
        public override ImageKey GetKeyFromClass (RepositoryConnection connection, IECClass ecClass, Size size, Collections.IExtendedParameters extendedParameters)
            {
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("ecClass"));

            // Only the two file-system classes have class icons, and every other class gets no
            // key.
            if (ecClass.Name == "Document" || ecClass.Name == "Directory")
                {
                // The size is split into "Large" and "Small" IDs, but GetImage decides large or
                // small from the key's Size, not from this suffix.
                if (size.Width > 24)
                    {
                    return new ImageKey ("MyComputerImageClassIcon", ecClass.Name + "Large", size);
                    }
                else
                    {
                    return new ImageKey ("MyComputerImageClassIcon", ecClass.Name + "Small", size);
                    }
                }
            return null;
            }

        /// <summary>
        /// Gets the ECPlugin identifier.
        /// </summary>
        /// <param name="ecSession">ECSesssion.</param>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession ecSession)
            {
            System.Globalization.CultureInfo culture;
            // Without a session, the display name is localized for the thread's current UI
            // culture.
            if (null == ecSession)
                culture = System.Globalization.CultureInfo.CurrentUICulture;
            else
                culture = ecSession.UICulture;

            return new ECPluginIdentifier ("Bentley.MyComputerECPlugin",
                Resources.LocalizedStrings.GetString("ProviderDisplayName", culture));
            }
        }
    }
