using System;
using System.Globalization;
using System.Text;

using Bentley.ECSystem.Repository;
using Bentley.ECSystem;
using Bentley.ECObjects.Schema;
using Bentley.EC.Presentation;
using Bentley.ECSystem.Session;
using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Presentation.Image;
using Bentley.Exceptions;
using System.Reflection;
using System.Drawing;
using System.IO;


namespace Bentley.ECSchema.ECPlugin
    {
    /// <summary>
    /// SchemaBrowserImageService
    /// </summary>    
    [ECExtension]
    public class SchemaBrowserImageService : ImageProvider
        {
        /// <summary>
        /// This is the ECExtension Ctor. This Ctor is called by ECOM.
        /// </summary>
                public SchemaBrowserImageService ()
            {
            }

        /// <summary>
        /// Gets the embedded image named by the image key.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="imageKey"/> is null.</exception>
        public override ECImage GetImage (RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters)
            {
            // Only keys of type "schemabrowsericon" are served; others return null so other image
            // providers can answer.
            if (null == imageKey)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("imageKey"));


            if (imageKey.Type != "schemabrowsericon")
                {
                return null;
                }

            ECImage returnImage = new ECImage ();

            // The key ID is used directly as the manifest resource name, so it must match the
            // embedded name exactly; an unknown name leaves Image null.
            returnImage.Image = GetEmbeddedImage (imageKey.ID);

            returnImage.IsDefault = true;
            returnImage.SuggestedFileName = imageKey.ID;

            return returnImage;
            }

        /// <summary>
        /// gets image keys
        /// </summary>
        public override ImageKey GetKeyFromClass (RepositoryConnection connection,
                                                IECClass ecClass,
                                                Size size,
                                                IExtendedParameters extendedParameters)
            {
            return null;
            }

        ///<summary>
        ///  Returns the ECPluginIdentifier for this provider. This is useful when the plugin
        ///  wants to return some from different providers a well known way.
        ///</summary>
        ///<returns>A well formatted ECPluginIdentifier object.</returns>
        public override ECPluginIdentifier GetECPluginIdentifier (ECSession session)
            {
            CultureInfo cultureInfo;

            if (null != session)
                cultureInfo = session.UICulture;
            else
                cultureInfo = CultureInfo.CurrentUICulture;

            return new ECPluginIdentifier ("Bentley.ECSchema.ECPlugin", Bentley.ECSchema.ECPlugin.Resources.LocalizedStrings.GetString ("SchemaBrowserPluginDisplayLabel", cultureInfo));
            }

        private Image GetEmbeddedImage (string imageName)
            {
            Assembly thisExe;

            thisExe = System.Reflection.Assembly.GetExecutingAssembly ();

            // A missing resource gives a null stream and hence a null image instead of an
            // exception. The stream is not disposed because Image.FromStream needs it open for the
            // image's lifetime.
            System.IO.Stream file = thisExe.GetManifestResourceStream (imageName);
            if (null == file)
                return null;

            return Image.FromStream (file);
            }
        }
    }
