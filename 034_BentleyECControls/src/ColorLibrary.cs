using System;
using System.Drawing;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// This class provides convenience methods and constants for various colors
    /// </summary>
    public static class ColorLibrary
    {
        /// <summary>
        /// Parse a RGB or ARGB color from a string in csv format.
        /// </summary>
        /// <param name="acsvcolor">Color string in the format "[alpha],red,green,blue", where the numbers are 0-255.</param>
        /// <returns></returns>
        public static Color FromCsv(String acsvcolor)
        {
            int value;
            // A null string throws here. Each field that fails int.TryParse becomes 0, and
            // surrounding spaces are accepted.
            String[] argb = acsvcolor.Split(',');
            if (argb.Length == 3)
            {
                int red = int.TryParse(argb[0], out value) ? value : 0;
                int green = int.TryParse(argb[1], out value) ? value : 0;
                int blue = int.TryParse(argb[2], out value) ? value : 0;
                // Three fields give an opaque colour, so "255,0,0" is red.
                return Color.FromArgb(red, green, blue);
            }
            else if (argb.Length == 4)
            {
                int alpha = int.TryParse(argb[0], out value) ? value : 0;
                int red = int.TryParse(argb[1], out value) ? value : 0;
                int green = int.TryParse(argb[2], out value) ? value : 0;
                int blue = int.TryParse(argb[3], out value) ? value : 0;
                // Alpha comes first, so "128,255,0,0" is half-transparent red. Values outside
                // 0-255 make Color.FromArgb throw ArgumentException.
                return Color.FromArgb(alpha, red, green, blue);
            }
            else
                return Color.Black;
        }

        /// <summary>
        /// Static and settable, so one value is shared by every grid in the process.
        /// </summary>
        private static Color m_readOnlyBackColor = Color.LightYellow;
        /// <summary>
        /// Represents the back color of read only cells in datagrids
        /// </summary>
        public static Color ReadOnlyBackColor
        {
            get { return m_readOnlyBackColor; }
            set { m_readOnlyBackColor = value; }
        }

        private static Color m_readOnlyForeColor    =   SystemColors.WindowText;
        /// <summary>
        /// Represents the fore color of read only cells in datagrids
        /// </summary>
        public static Color ReadOnlyForeColor
        {
            get { return m_readOnlyForeColor; }
            set { m_readOnlyForeColor = value; }
        }

        private static Color m_filterActiveTextColor = Color.Blue;
        /// <summary>
        /// Represents the color used to highlight textboxes with modified filter strings in datagrids
        /// </summary>
        public static Color FilterActiveTextColor
        {
            get { return m_filterActiveTextColor; }
            set { m_filterActiveTextColor = value; }
        }

    }
}
