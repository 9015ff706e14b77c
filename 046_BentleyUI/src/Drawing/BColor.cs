using System;
using System.Drawing;
using System.Linq;

namespace Bentley.UI.Drawing
    {
    /// <summary>
    /// Custom color structure for you to be able to manipulate colors in the
    /// HSV value system.  To create a BColor object, you must include a type cast.
    /// </summary>
    public struct BColor
        {
        /// <summary>
        /// Hue is measured in degrees from 0 to 360, and the colour wheel is split into six
        /// 60-degree sectors. Saturation and brightness run from 0 to 100.
        /// </summary>
        const Double MAXDEGREES = 360.0;
        const Double DEGREEFACTOR = 60.0;
        const Double MAXFACTOR = 100.0;

        /// <summary>
        /// The RGB colour and the HSV fields are both stored. Every setter recomputes the other
        /// side, so the two always describe the same colour, up to the rounding done in ToHSV.
        /// </summary>
        private Color m_sdColor;
        private Double m_hue;
        private Double m_saturation;
        private Double m_brightness;
        /// <summary>
        /// Creates a new BColor object with the given System.Drawing.Color as the base color.
        /// </summary>
        /// <param name="color">Base color for the BColor object</param>
        public BColor (System.Drawing.Color color)
            {
            m_sdColor = color;
            m_hue = 0;
            m_saturation = 0;
            m_brightness = 0;
            // A struct constructor must assign every field before it may call an instance method
            // such as ToHSV.
            ToHSV();
            }

        /// <summary>
        /// Gets or sets the internal System.Drawing.Color object.
        /// </summary>
        public Color Color
            {
            get
                {
                // Rebuilding through FromArgb drops any known-colour identity. The result compares
                // unequal to a named colour such as Color.White even when all channels match.
                return Color.FromArgb(m_sdColor.A, m_sdColor.R, m_sdColor.G, m_sdColor.B);
                }
            set
                {
                m_sdColor = (Color) value;
                ToHSV();
                }
            }

        /// <summary>
        /// Creates a new BColor object with the given System.Drawing.Color.
        /// </summary>
        /// <param name="inColor">System.Drawing.Color object to use as a base for BColor</param>
        /// <returns>Returns a new BColor object</returns>
        public static implicit operator BColor (System.Drawing.Color inColor)
            {
            return new BColor(inColor);
            }

        /// <summary>
        /// Returns a new System.Drawing.Color object from a BColor object
        /// </summary>
        /// <param name="inColor">BColor object to cast into a System.Drawing.Color object</param>
        /// <returns>Returns a System.Drawing.Color object</returns>
        public static explicit operator Color (BColor inColor)
            {
            return inColor.Color;
            }

        /// <summary>
        /// Gets or sets the Red channel of the color object
        /// </summary>
        public int R
            {
            get
                {
                return m_sdColor.R;
                }
            set
                {
                // Channel setters keep alpha. FromArgb throws ArgumentException for values outside
                // 0 to 255.
                m_sdColor = System.Drawing.Color.FromArgb(m_sdColor.A, value, m_sdColor.G, m_sdColor.B);
                ToHSV();
                }
            }
        /// <summary>
        /// Gets or sets the Green channel of the color object
        /// </summary>
        public int G
            {
            get
                {
                return m_sdColor.G;
                }
            set
                {
                m_sdColor = System.Drawing.Color.FromArgb(m_sdColor.A, m_sdColor.R, value, m_sdColor.B);
                ToHSV();
                }
            }
        /// <summary>
        /// Gets or sets the Blue channel of the color object
        /// </summary>
        public int B
            {
            get
                {
                return m_sdColor.B;
                }
            set
                {
                m_sdColor = System.Drawing.Color.FromArgb(m_sdColor.A, m_sdColor.R, m_sdColor.G, value);
                ToHSV();
                }
            }
        /// <summary>
        /// Gets or sets the Hue of the BColor class
        /// </summary>
        public Double Hue
            {
            get
                {
                return m_hue;
                }
            set
                {
                // The hue is not range-checked. ToRGB expects 0 to 360, or -1 for grey.
                m_hue = value;
                ToRGB();
                }
            }
        /// <summary>
        /// Gets or sets the Saturation of the BColor class
        /// </summary>
        public Double Saturation
            {
            get
                {
                return m_saturation;
                }
            set
                {
                m_saturation = value;
                ToRGB();
                }
            }
        /// <summary>
        /// Gets or sets the Brightness of the BColor class
        /// </summary>
        public Double Brightness
            {
            get
                {
                return m_brightness;
                }
            set
                {
                m_brightness = value;
                ToRGB();
                }
            }

        /// <summary>
        /// Do not use this method unless you know what exactly you are doing.
        /// </summary>
        /// <param name="factor">Amount to dim by</param>
        public void Dim (Double factor)
            {
            // Dim scales saturation, not brightness. For example, a factor of 0.5 turns saturation
            // 80 into 40, producing a paler colour at the same brightness.
            m_saturation *= factor;
            ToRGB();
            }

        /// <summary>
        /// Converts the HSV values to RGB values
        /// </summary>
        public void ToRGB ()
            {
            Double hexValue, fractionValue, calcA, hexFraction;
            int intHVal, colorEnd, p, q, t, v;
            int red = 0;
            int green = 0;
            int blue = 0;
            calcA = m_brightness / MAXFACTOR;

            // Zero saturation or a hue of -1 produces grey at the given brightness. For example,
            // brightness 50 gives (128, 128, 128).
            if (m_saturation == 0 || m_hue == -1)
                {
                intHVal = (int) (255.0 * calcA + .5);
                green = blue = intHVal;
                red = blue;
                m_sdColor = System.Drawing.Color.FromArgb(m_sdColor.A, red, green, blue);
                return;
                }

            hexValue = m_hue;
            fractionValue = m_saturation;
            // A hue of 360 wraps to 0 so that the sector index stays between 0 and 5.
            if (hexValue == MAXDEGREES)
                hexValue = 0.0;
            hexValue /= DEGREEFACTOR;

            // colorEnd is the 60-degree sector, and hexFraction is the position within it. For
            // example, hue 150 gives 2.5, which is sector 2 with fraction 0.5.
            colorEnd = (int) hexValue;
            hexFraction = hexValue - colorEnd;
            fractionValue /= MAXFACTOR;

            // For example, hue 150, saturation 100 and brightness 100 give p = 0, q = 128, t = 128
            // and v = 255. Case 2 then yields (0, 255, 128).
            p = (int) (calcA * (1.0 - fractionValue) * 255.0 + .5);
            q = (int) (calcA * (1.0 - fractionValue * hexFraction) * 255.0 + .5);
            t = (int) (calcA * (1.0 - fractionValue * (1.0 - hexFraction)) * 255.0 + .5);
            v = (int) (calcA * 255.0 + .5);

            // A sector outside 0 to 5, which comes from a hue outside 0 to 360, matches no case
            // and leaves every channel at 0.
            switch (colorEnd)
                {
                case 0:
                    red = v;
                    green = t;
                    blue = p;
                    break;
                case 1:
                    red = q;
                    green = v;
                    blue = p;
                    break;
                case 2:
                    red = p;
                    green = v;
                    blue = t;
                    break;
                case 3:
                    red = p;
                    green = q;
                    blue = v;
                    break;
                case 4:
                    red = t;
                    green = p;
                    blue = v;
                    break;
                case 5:
                    red = v;
                    green = p;
                    blue = q;
                    break;
                }
            m_sdColor = System.Drawing.Color.FromArgb(m_sdColor.A, red, green, blue);
            return;
            }

        /// <summary>
        /// Converts the assigned HSV parameters to RBG values
        /// </summary>
        /// <param name="hue">Hue value</param>
        /// <param name="saturation">Saturation value</param>
        /// <param name="brightness">Brightness value</param>
        public void ToRGB (Double hue, Double saturation, Double brightness)
            {
            m_hue = hue;
            m_saturation = saturation;
            m_brightness = brightness;
            ToRGB();
            }
        /// <summary>
        /// Converts the values to HSV values
        /// </summary>
        public void ToHSV ()
            {
            // Recomputes the stored HSV values from the current RGB colour.
            ToHSV(ref m_hue, ref m_saturation, ref m_brightness);
            }
        /// <summary>
        /// Converts the values to HSV values
        /// </summary>
        /// <param name="hue">Hue to be converted</param>
        /// <param name="saturation">Saturation to be converted</param>
        /// <param name="brightness">Brightness to be converted</param>
        public void ToHSV (ref Double hue, ref Double saturation, ref Double brightness)
            {
            // All results are rounded to whole numbers. For example, (255, 128, 0) gives
            // brightness 100, saturation 100 and hue (1 - 127/255) * 60 ≈ 30.
            Double min;
            Double max;
            Double delta;
            Double r,
            g,
            b;

            r = (Double) m_sdColor.R;
            g = (Double) m_sdColor.G;
            b = (Double) m_sdColor.B;

            min = r < g ? r : g;
            if (b < min)
                min = b;

            max = r > g ? r : g;
            if (b > max)
                max = b;

            brightness = (int) ((max / 255.0) * MAXFACTOR + 0.5);
            delta = max - min;

            if (max != 0.0)
                saturation = (int) ((delta / max) * MAXFACTOR + 0.5);
            else
                saturation = 0.0;
            // This tests the rounded saturation, which also keeps delta away from zero in the
            // divisions below. A delta small enough to round to saturation 0 gives hue 0.
            if (saturation != 0)
                {
                Double outHue;
                Double rr = (max - r) / delta;
                Double gg = (max - g) / delta;
                Double bb = (max - b) / delta;
                if (r == max)
                    outHue = bb - gg;
                else if (g == max)
                    outHue = 2.0 + rr - bb;
                else
                    outHue = 4.0 + gg - rr;
                outHue *= DEGREEFACTOR;
                if (outHue < 0)
                    outHue += MAXDEGREES;
                hue = (int) (outHue + 0.5);
                // Rounding a hue such as 359.6 up produces 360, which wraps to 0.
                if (hue >= MAXDEGREES)
                    hue = 0;
                return;
                }
            hue = 0.0;
            }

        /// <summary>
        /// Gets the best color to use based on the current BColor properties.
        /// </summary>
        /// <returns>Returns Black if the brightness is larger than 40%, else it returns White</returns>
        public BColor GetBestContrastColor ()
            {

            // Blends weighted luma (0.3, 0.59, 0.11) at 75% with the plain channel average at 25%.
            // Below 40% of 255 the result is White. For example, pure blue gives 0.75 * 28.05 +
            // 0.25 * 85 ≈ 42.3, which is about 17%, so White.
            double dbc = 0.3 * (Double) m_sdColor.R + 0.59 * (Double) m_sdColor.G + 0.11 * (Double) m_sdColor.B;
            double dbr = ((Double) m_sdColor.R + (Double) m_sdColor.G + (Double) m_sdColor.B) / 3.0;
            double db = (dbr * 0.25) + (dbc * 0.75);
            BColor bestValue;

            if (db / 255 < 0.4)
                bestValue = (BColor) System.Drawing.Color.White;
            else
                bestValue = (BColor) System.Drawing.Color.Black;
            return bestValue;
            }
        }
    }
