namespace Bentley.EC.Plugin
{
    using Bentley.Collections;
    using Bentley.EC.Presentation.Image;
    using Bentley.ECObjects;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECSystem.Repository;
    using Bentley.EC.AbstractUI;
    using Bentley.Exceptions;

#pragma warning disable SA1600
    /// <summary>
    /// Abstract base class for a plugin that can provide images to the <see cref="ImageService"/>.
    /// </summary>
    /// <remarks>Actual plugin instances must be ECExtensions.</remarks>
    public abstract class ImageProvider : ECProvider<ImageServicePolicy>
    {
        /// <summary>
        /// Returns the image associate with the image key.
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="imageKey">Key for the image.</param>
        /// <param name="extendedParameters">Additional parameters used in image generation</param>
        /// <returns>The image, or null if nothing could be generated</returns>
        public abstract ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters);

        /// <summary>
        /// Retrieves an ImageKey from an ECClass
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="ecClass">The IECClass for which to retrieve an ImageKey</param>
        /// <param name="size">returned size of the ecKey.</param>
        /// <param name="extendedParameters">Additional parameters passed to the receiving provider</param>
        /// <returns>An ImageKey representing an image that is appropriate in some way for the <see cref="IECClass"/>.</returns>
        public abstract ImageKey GetKeyFromClass(RepositoryConnection connection, IECClass ecClass, System.Drawing.Size size, IExtendedParameters extendedParameters);

        /// <summary>
        /// Retrieves an overlay image for a display item
        /// </summary>
        /// <param name="connection">The repository connection</param>
        /// <param name="item">The display item for which to retrieve an overlay image</param>
        /// <param name="extendedParameters">Additional parameters passed to the receiving provider</param>
        /// <returns>The overlay image, or null if there is none.</returns>      
        public virtual ECImage GetOverlayImage(RepositoryConnection connection, AUIDisplayItem item, IExtendedParameters extendedParameters)
        {
            // Default means no overlay. Providers override this to supply one.
            return null;
        }

        /// <summary>
        /// Provides a subset implementation of <see cref="ECProvider&lt;TProvider,TService&gt;.AcceptVisitor"/> to support visiting of ImageProviders.
        /// </summary>
        /// <param name="visitor">the visitor</param>
        public override void AcceptVisitor(IECProviderVisitor visitor)
        {
            // Presentation visitors get the image-provider callback. Any other visitor falls back
            // to the base handling.
            ArgumentChecker.ThrowIfNull(visitor, "visitor");

            var generalVisitor = visitor as IECPresentationProviderVisitor;
            if (null != generalVisitor)
            {
                generalVisitor.VisitImageProvider(this);
            }
            else
            {
                base.AcceptVisitor(visitor);
            }
        }
    }
#pragma warning restore SA1600
}
