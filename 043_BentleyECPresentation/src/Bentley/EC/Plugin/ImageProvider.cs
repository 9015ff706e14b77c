/*
 * Abstract plugin base for image lookups. Subclasses must map an image key to an image, and an EC
 * class plus a requested size to an image key. Overlay support is optional.
 */
using Bentley.Collections;
using Bentley.ECObjects.Plugin;
using Bentley.EC.Presentation.Image;
using Bentley.ECSystem.Filter;
using Bentley.ECSystem.Presentation.Image;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Connection;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Plugin
{
    public abstract class ImageProvider : ECProvider<ImageServicePolicy>
    {
        public abstract ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters);
        public abstract ImageKey GetKeyFromClass(RepositoryConnection connection, IECClass ecClass, System.Drawing.Size size, IExtendedParameters extendedParameters);

        /// <summary>
        /// By default no overlay is offered. A null result makes the in-process service move on to
        /// the next provider.
        /// </summary>
        public virtual ECImage GetOverlayImage(RepositoryConnection connection, AUIDisplayItem item, IExtendedParameters extendedParameters)
        {
            return null;
        }
    }
}
