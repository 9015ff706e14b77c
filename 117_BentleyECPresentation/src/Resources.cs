using System.Drawing;
using System.Resources;
using System.Reflection;

namespace Bentley.EC.Presentation
{
    /// <summary>
    /// Provides access to specific resources.
    /// </summary>
    class Resources
    {
        /// <summary>
        /// These base names must match the resource names embedded in this assembly, or lookups
        /// fail at run time.
        /// </summary>
        private static ResourceManager s_localizedStrings = new ResourceManager("LocalizedStrings", Assembly.GetExecutingAssembly());
        private static ResourceManager s_objects = new ResourceManager("Resources" ,Assembly.GetExecutingAssembly());

        /// <summary>
        /// Resource Manager for Localized strings.
        /// </summary>
        public static ResourceManager LocalizedStrings
        {
            get 
            {
                return s_localizedStrings;
            }
        }

        /// <summary>
        /// Resource Manager for Objects.
        /// </summary>
        public static ResourceManager Objects
        {
            get 
            {
                return s_objects;
            }
        }

        /// <summary>
        /// Returns the bitmap image for the small icon
        /// </summary>
        public static System.Drawing.Image SmallClassImage
        {
            get 
            {
                // The stored object must be an Icon, or the cast throws. Each call returns a new
                // Bitmap, which the caller owns and should dispose.
                Icon icon = (Icon)Resources.Objects.GetObject(PresentationConstants.DEFAULT_CLASS_SMALLIMAGE);
                return icon.ToBitmap();
            }
        }

        /// <summary>
        /// Returns the bitmap image for the small icon
        /// </summary>
        public static System.Drawing.Image LargeClassImage
        {
            get
            {
                // This follows the same rule as the small image: the object must be an Icon, and a
                // new Bitmap comes back on every call.
                Icon icon = (Icon)Resources.Objects.GetObject(PresentationConstants.DEFAULT_CLASS_LARGEIMAGE);
                return icon.ToBitmap();
            }
        }
    }
}
