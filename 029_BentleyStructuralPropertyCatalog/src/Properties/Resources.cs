using System.Drawing;

namespace Bentley.Structural.PropertyCatalog.UI.Properties
{
    /// <summary>
    /// The catalog tree's node images. The art is not part of the sources: each is a blank 22x15
    /// placeholder, the size the tree's image list shows.
    /// </summary>
    internal static class Resources
    {
        internal static Image catalog { get { return Blank(); } }
        internal static Image MaterialSubSystem { get { return Blank(); } }
        internal static Image materials { get { return Blank(); } }
        internal static Image SectionSubSystem { get { return Blank(); } }
        internal static Image sections { get { return Blank(); } }
        internal static Image template { get { return Blank(); } }

        private static Image Blank()
        {
            return new Bitmap(22, 15);
        }
    }
}
