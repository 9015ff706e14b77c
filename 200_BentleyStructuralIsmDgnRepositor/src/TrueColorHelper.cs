using System;
using Bentley.DgnPlatformNET;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    /// <summary>
    /// True colours of the ISM presentations: HSV to packed RGB (red in the low byte, as RgbColorDef packs it), and the
    /// per-file element colour cache.
    /// </summary>
    internal static class TrueColorHelper
    {
        /// <summary>Hue in degrees (0-360), saturation and value in percent (0-100).</summary>
        public static int ConvertHSVToRGB(int hue, int saturation, int value)
        {
            double h = ((hue % 360) + 360) % 360 / 60.0, s = saturation / 100.0, v = value / 100.0;
            double c = v * s, x = c * (1 - Math.Abs(h % 2 - 1)), m = v - c;
            double r, g, b;
            switch ((int)h)
            {
                case 0: r = c; g = x; b = 0; break;
                case 1: r = x; g = c; b = 0; break;
                case 2: r = 0; g = c; b = x; break;
                case 3: r = 0; g = x; b = c; break;
                case 4: r = x; g = 0; b = c; break;
                default: r = c; g = 0; b = x; break;
            }
            int red = (int)Math.Round((r + m) * 255), green = (int)Math.Round((g + m) * 255), blue = (int)Math.Round((b + m) * 255);
            int rgb = red | (green << 8) | (blue << 16);
            ElementColorInventory.GetInstance().AddRgbValue(rgb);
            return rgb;
        }

        /// <summary>Element colours belong to the file they were made for; forget them.</summary>
        public static void ClearElementColorCache(DgnFile dgnFile)
        {
            ElementColorInventory.GetInstance().ClearElementColors();
        }
    }
}
