using System.Drawing;
using System.Resources;
using Bentley.RSS.Common.Support;

namespace Bentley.RSS.Common
{
    /// <summary>
    /// The reader's texts (BentleyRSSResources) and icons. A host may hand in its own text or icon source; the icons
    /// have no art of their own here: without a host source each is a blank bitmap of the asked size.
    /// </summary>
    public static class BentleyRSSResourceManager
    {
        private static readonly ResourceManager s_strings = new ResourceManager("Bentley.RSS.Common.BentleyRSSResources", typeof(BentleyRSSResourceManager).Assembly);

        /// <summary>The host's text source, asked first when set.</summary>
        public static GetLocalizedStringDelegate LocalizedStringProvider;

        /// <summary>The host's icon source, asked first when set.</summary>
        public static GetIconBitmapByNameDelegate IconBitmapProvider;

        public static string GetLocalizedString(string name)
        {
            string text = null != LocalizedStringProvider ? LocalizedStringProvider(name) : null;
            return text ?? s_strings.GetString(name) ?? name;
        }

        public static Bitmap GetIconBitmapByName(string name, Size size)
        {
            Bitmap bitmap = null != IconBitmapProvider ? IconBitmapProvider(name, size) : null;
            return bitmap ?? new Bitmap(size.Width, size.Height);
        }
    }
}
