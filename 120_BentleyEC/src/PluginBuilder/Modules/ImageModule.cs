using System.Drawing;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.AbstractUI;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Image;

namespace Bentley.EC.PluginBuilder.Modules
{
    /// <summary>
    /// Gets the image from the given ImageKey
    /// </summary>
    public abstract class ImageModule : ECModule
    {
        /// <summary>
        /// Gets the ECPlugin Default Image Moniker.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        public abstract string GetECPluginImageMoniker(ECSession session);

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <param name="connection">The current repository connection.</param>
        /// <param name="imageKey">The imageKey.</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        /// <returns>The ECImage.</returns>
        public abstract ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters);

        /// <summary>
        /// Gets the image key for a class.
        /// </summary>
        /// <param name="connection">The current repository connection.</param>
        /// <param name="ecClass">The EC class.</param>
        /// <param name="size">The size.</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        /// <returns>The ImageKey.</returns>
        public abstract ImageKey GetKeyFromClass(RepositoryConnection connection, Bentley.ECObjects.Schema.IECClass ecClass, Size size,
                                                                        IExtendedParameters extendedParameters);

        /// <summary>
        /// Gets the overlay image.
        /// </summary>
        /// <param name="connection">The current repository connection.</param>
        /// <param name="item">The item.</param>
        /// <param name="extendedParameters">The extended parameters required for the operation.</param>
        /// <returns>The overlay EC Image (maybe null)</returns>
        public virtual ECImage GetOverlayImage(RepositoryConnection connection, AUIDisplayItem item, IExtendedParameters extendedParameters)
        {
            // Null is the normal result and means no overlay is drawn; callers must handle it.
            return null;
        }
    }
}
