using System;
using System.Collections.Generic;
using System.Drawing;
namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Provides helper methods for determining display scaling.
    /// </summary>
    public static class ScalingHelper
        {
        /// <summary>
        /// Read once, when the class is first used, from the screen device context, so a later DPI
        /// change is not picked up. At 144 DPI this is 144 / 96 = 1.5.
        /// </summary>
        static double s_dpiFactor = Graphics.FromHwnd(IntPtr.Zero).DpiX / 96f;
        static IDictionary<string, Image> s_scaledImageCache;

        /// <summary>
        /// Given the key generates an image using the supplied Image object.  Uses a cache of scaled
        /// images improve performance.  The cache is cleared when the process exits.
        /// </summary>
        public static Image GetScaledImage(string key, Image originalImage)
            {
            // The cache is created on first use, and disposal is hooked to process exit at the
            // same moment, so the handler is registered exactly once.
            if (s_scaledImageCache == null)
                {
                s_scaledImageCache = new Dictionary<string, Image>();

                AppDomain.CurrentDomain.ProcessExit += DisposeResources;
                }

            Image scaledImage = null;

            // The key alone decides a cache hit, so a later call with the same key but a different
            // image gets the first scaled copy back.
            if (s_scaledImageCache.TryGetValue(key, out scaledImage))
                {
                return scaledImage;
                }

            // Nothing is cached for a null image, so a later call with that key and a real image
            // will still scale it.
            if (originalImage == null)
                {
                return null;
                }

            scaledImage = new Bitmap(originalImage, GetScaledSize(originalImage.Size));

            s_scaledImageCache[key] = scaledImage;

            return scaledImage;
            }

        /// <summary>
        /// Returns a scaled point based on the current system DPI.  On 100 percent DPI settings (96 DPI), the same point
        /// is returned.
        /// </summary>
        public static Point GetScaledPoint(int x, int y)
            {
            return new Point(GetScaledInt(x), GetScaledInt(y));
            }

        /// <summary>
        /// Returns a scaled Size based on the current system DPI.  On 100 percent DPI settings (96 DPI), the same value
        /// is returned.
        /// </summary>
        public static Size GetScaledSize(int width, int height)
            {
            return new Size(GetScaledInt(width), GetScaledInt(height));
            }

        /// <summary>
        /// Returns a scaled Size based on the current system DPI.  On 100 percent DPI settings (96 DPI), the same value
        /// is returned.
        /// </summary>
        public static Size GetScaledSize(Size size)
            {
            return new Size(GetScaledInt(size.Width), GetScaledInt(size.Height));
            }

        /// <summary>
        /// Returns a scaled int based on the current system DPI.  On 100 percent DPI settings (96 DPI), the same value
        /// is returned.
        /// </summary>
        public static int GetScaledInt(int value)
            {
            // The product is truncated, not rounded: at a factor of 1.25, a value of 13 gives
            // 16.25, which becomes 16.
            return (int)(value * s_dpiFactor);
            }

        /// <summary>
        /// Event occurs when the .Net process startes to exit and cleans up unmanaged resources.
        /// </summary>        
        static void DisposeResources(object sender, EventArgs args)
            {
            if (s_scaledImageCache != null)
                {
                // The handler is removed before the images are disposed. Entries stay in the
                // dictionary, so any image handed out earlier is already disposed after this runs.
                AppDomain.CurrentDomain.ProcessExit -= DisposeResources;

                foreach (Image image in s_scaledImageCache.Values)
                    {
                    image.Dispose();
                    }
                }
            }

        /// <summary>
        /// Gets the DPI factor of the computer.
        /// </summary>
        /// <remarks>
        /// This value is 1 for 100% , 1.25 for 125%, and 1.5 for 150%. This represents the percentage that the
        /// displayed point size changes from the original size. For example, if a 48-point size test is displayed at 150% DPI,
        /// it will be displayed as a 72-point size test.
        /// </remarks>
        public static double DpiFactor
            {
            get { return s_dpiFactor; }
            }
        }
    }
