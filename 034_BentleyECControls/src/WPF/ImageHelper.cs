/*
 * Converts System.Drawing bitmaps to frozen WPF BitmapImages through an in-memory PNG, and
 * overlays two images. The Bitmap overload of MergeImages converts both inputs with Convert and
 * draws the second over the first into a 16x16 render target. The BitmapImage overload writes
 * pixels of the second image, from a rectangle set by where the two differ, onto a writable copy
 * of the first.
 */
using System.Drawing;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows;

using Image = System.Windows.Controls.Image;
using Imaging = System.Drawing.Imaging;

namespace Bentley.EC.Controls.WPF
{
    internal static class ImageHelper
    {
        internal static BitmapImage Convert(Bitmap image)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                image.Save(memoryStream, Imaging.ImageFormat.Png);
                // Rewind after saving so the decoder reads the PNG from its start.
                memoryStream.Position = 0;

                BitmapImage bitmapImage = new BitmapImage();

                bitmapImage.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so the image stays usable after
                // the MemoryStream is disposed.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = memoryStream;
                bitmapImage.EndInit();
                // Freezing makes the image read-only and usable from other threads.
                bitmapImage.Freeze();

                return bitmapImage;
            }
        }

        internal static RenderTargetBitmap MergeImages(Bitmap image1, Bitmap image2)
        {
            BitmapImage bmp1 = Convert(image1);
            BitmapImage bmp2 = Convert(image2);

            var visual = new DrawingVisual();
            using (var ctx = visual.RenderOpen())
            {
                var rect = new Rect(0, 0, 16, 16);
                ctx.DrawImage(bmp1, rect);
                // Both images fill the same 16x16 rectangle, so the second is composited over the
                // first by its alpha.
                ctx.DrawImage(bmp2, rect);
                ctx.Close();
                var bmp = new RenderTargetBitmap(16, 16, 96, 96, PixelFormats.Pbgra32);
                bmp.Render(visual);
                return bmp;
            }
        }
       
        internal static WriteableBitmap MergeImages(BitmapImage bmp1, BitmapImage bmp2)
        {
            WriteableBitmap wbmp1 = new WriteableBitmap(bmp1);
            WriteableBitmap wbmp2 = new WriteableBitmap(bmp2);

            // Both bitmaps are read with the first bitmap's width, height and stride.
            int w = wbmp1.PixelWidth, h = wbmp1.PixelHeight, stride = wbmp1.BackBufferStride;
            int[] pix1 = new int[w * h], pix2 = new int[pix1.Length];
            wbmp1.CopyPixels(pix1, stride, 0);
            wbmp2.CopyPixels(pix2, stride, 0);

            int x1 = 0, y1 = 0, x2 = 0, y2 = 0;
            for (int i = 0; i < pix1.Length; i++)
                if (pix1[i] != pix2[i])
                {
                    // Maps a flat index to a row and column, e.g. w = 16 and i = 35 give row 2,
                    // column 3.
                    int y = i / w, x = i % w;
                    x1 = System.Math.Min(x1, y); y1 = System.Math.Max(y1, y);
                    x2 = System.Math.Min(x2, x); y2 = System.Math.Max(y2, x);
                }

            Int32Rect copyRect = new Int32Rect(x2, x1, y2 - x2 + 1, y1 - x1 + 1);
            int[] pixels = new int[copyRect.Width * copyRect.Height];
            for (int x = 0; x < copyRect.Width; x++)
                for (int y = 0; y < copyRect.Height; y++)
                    pixels[x + y * copyRect.Width] = pix2[copyRect.X + x + (copyRect.Y + y) * w];

            wbmp1.WritePixels(copyRect, pixels, stride * copyRect.Width / w, 0);
            return wbmp1;
        }
    }
}
