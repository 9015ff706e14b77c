using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;

namespace WixInstallBA
{
    public static class Util
    {
        /// <summary>A system icon (for example the elevation shield) as an image the pages can show.</summary>
        public static BitmapImage GetSystemImage(Icon icon)
        {
            var image = new BitmapImage();
            using (Bitmap bitmap = icon.ToBitmap())
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            return image;
        }
    }
}
