/*
 * Converts a System.Drawing image, such as the Bitmap icon of a PlayListItem, into a frozen WPF
 * BitmapImage by re-encoding it as PNG in memory. The conversion is one way only.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Bentley.Connect.Project.UI.Views.PlayList.Converters
{
    /// <summary>
    /// Convert resources icon to Bitmap image.
    /// </summary>
    [ValueConversion(typeof(Image), typeof(ImageSource))]
    public class IconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            Image img = (Image)value;
            BitmapImage bmpImg = new BitmapImage();
            bmpImg.CacheOption = BitmapCacheOption.Default;
            bmpImg.BeginInit();
            try
            {
                MemoryStream ms = new MemoryStream();
                // The stream is rewound after saving so the decoder reads the PNG from its first
                // byte.
                img.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Seek(0, SeekOrigin.Begin);
                bmpImg.StreamSource = ms;
            }
            finally
            {
                // EndInit and Freeze run in finally so the image leaves initialization even if
                // saving throws. Freezing makes it read-only and usable from other threads.
                bmpImg.EndInit();
                bmpImg.Freeze();
            }
            return bmpImg;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
