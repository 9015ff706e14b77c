using System;
using System.Collections.Generic;
using System.Drawing;
using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.EC.Presentation.Image;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.MicroStation.WinForms.Controls;

namespace Bentley.ClashDetection
{
	/// <summary>
    /// Clash Detection Image Provider.
	/// </summary>
    [ECExtension]
    public class ClashImageProvider : ImageProvider
	{
        public const string PluginDisplayName   = "Clash Detection Image Provider";
        public const string PluginId            = "Bentley.ClashDetection.Review";

        /// <summary>
        /// Gets the image for a Type, ID, Moniker and certain sizes.
        /// </summary>
        /// <param name="connection"><see cref="RepositoryConnection"/></param>
        /// <param name="imageKey"><see cref="ImageKey"/></param>
        /// <param name="extendedParameters"><see cref="IExtendedParameters"/></param>
        /// <returns></returns>
        public override ECImage GetImage(RepositoryConnection connection, ImageKey imageKey, IExtendedParameters extendedParameters)
        {
            // Supplies property-browser icons for Interference and InterferenceResultGroup keys
            // only. Other keys get null.
            if (null == imageKey)
                return null;

            // Only these two type names are served. They must match the class names accepted in
            // GetKeyFromClass.
            if (imageKey.Type != "Interference" && imageKey.Type != "InterferenceResultGroup")
                return null; // We're only interested in interferences or result groups

            // Make an ECImage around the bitmap
            ECImage image = new ECImage();
            
            // We return a MS icon that corresponds to the type incoming in the key.
            image.Image = MSWinFormUtilities.GetMSIconFromNameAsBitmap(imageKey.ID, imageKey.Size);

            // The bitmap is looked up by the key ID, which GetKeyFromClass sets to the EC class
            // name. An icon therefore has to exist under each class name.
            image.IsDefault         = true;
            image.SuggestedFileName = imageKey.Moniker;

            return image;
        }

        /// <summary>
        /// Gets the key corresponding to an <see cref="IECClass"/>.
        /// </summary>
        /// <param name="connection"><see cref="RepositoryConnection"/></param>
        /// <param name="ecClass"><see cref="IECClass"/></param>
        /// <param name="size"><see cref="Size"/></param>
        /// <param name="extendedParameters"><see cref="IExtendedParameters"/>.</param>
        /// <returns>Returns a new <see cref="ImageKey"/> made from the incoming <see cref="IECClass"/>.</returns>
        public override ImageKey GetKeyFromClass(RepositoryConnection connection, IECClass ecClass, Size size, IExtendedParameters extendedParameters)
        {
            if (ecClass == null)
                return null;
            
            // The key is built from the class name alone, so both class names must also be valid
            // icon names.
            if (ecClass.Name != "Interference" && ecClass.Name != "InterferenceResultGroup")
                return null; // We're only interested in interferences or result groups

            // Create the image key from the ECName (remember that all our ids & image names are the same as the EC class names)
            return new ImageKey(ecClass.Name);
        }

        /// <summary>
        /// Gets the <see cref="ECPluginIdentifier"/> from the <see cref="ECSession"/>.
        /// </summary>
        /// <param name="session"><see cref="ECSession"/>.</param>
        /// <returns>Returns the <see cref="ECPluginIdentifier"/>.</returns>
        public override ECPluginIdentifier GetECPluginIdentifier ( ECSession session )
        {
            // The same identifier is returned for every session.
            return new ECPluginIdentifier(PluginId, PluginDisplayName);
        }
        
        /// <summary>
        /// No policy assertions are added, at any level.
        /// </summary>
        public override void GetProviderPolicy(ImageServicePolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
        {
            // nop
        }

        public override void GetRepositoryPolicy(ImageServicePolicy policy, RepositoryIdentifier repositoryIdentifier, 
                                                    ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
        {
            // nop
        }

        public override void GetRepositoryConnectionPolicy(ImageServicePolicy policy, RepositoryConnection repositoryConnection, 
                                                    ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
        {
            // nop
        }

        public override void GetClassPolicy(ImageServicePolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, 
                                                    ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
        {
            // nop
        }

        public override void GetInstancePolicy(ImageServicePolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, 
                                                    ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
        {
            // nop
        }
        
        public override void GetInstancePolicy(ImageServicePolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, 
                                                    ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
        {
            // nop
        }
    }
}
