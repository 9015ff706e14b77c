/*
 * Converts colors between RGB and hue/saturation/brightness (HSB), shifts and lightens colors,
 * scores perceived brightness, blends two colors, and builds gradient brushes from a ColorBlend.
 * MutateColorHSB is the main path: it converts to HSB with ColorToHSB, applies the shifts, wraps
 * and clamps the values, then rebuilds the color with ColorFromHSB. The class holds no state, and
 * its private constructor leaves only the static members usable.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

#pragma warning disable 1591 // disable warning regarding missing documentation

namespace Bentley.UI.Drawing
{
    [Serializable]
    public class ColorUtilities
    {
        private ColorUtilities()
        {            
        }
        
        /// <summary>
        /// Both bounds are inclusive, so a value equal to low or high comes back unchanged.
        /// </summary>
        private static int Clamp(int val, int low, int high)
        {
            if ( val <= low )
                return low;
            else if ( val >= high )
                return high;
            return val;
        }

        private static double Clamp(double val, double low, double high)
        {
            if (val <= low)
                return low;
            else if (val >= high)
                return high;
            return val;
        }

        /// <summary>
        /// Hue is in degrees and saturation and brightness are fractions from 0 to 1; values
        /// outside these ranges are clamped first. The three-argument FromArgb calls give an opaque
        /// result. For example, hue 90, saturation 1, brightness 1 gives i=1, f=0.5, p=0, q=0.5, so
        /// the result is (127, 255, 0).
        /// </summary>
        public static Color ColorFromHSB(double hue, double saturation, double brightness)
        {            
            hue = Clamp(hue, 0, 360);
            // A hue of 360 is turned into 0 so that i stays in 0..5.
            if ( 360 == hue )
                hue = 0;
            saturation = Clamp(saturation, 0, 1);
            brightness = Clamp(brightness, 0, 1);

            // With no saturation the hue has no effect, and the result is a gray set only by
            // brightness.
            if ( 0 == saturation )
            {
                int gray = (int) ( brightness * 255 );
                return Color.FromArgb( gray, gray, gray );
            }
            
            hue /= 60;
            
            int i = (int) Math.Floor( hue );
            double f = hue - i;
            double p = brightness * ( 1 - saturation );
            
            double q = brightness * ( 1 - saturation * f );
            double t = brightness * ( 1 - saturation * ( 1 - f ) );
            // i picks the 60-degree sector; the default branch covers sector 5, from 300 to 360
            // degrees.
            switch (i)
            {
                case 0:
                    return Color.FromArgb((int) ( brightness * 255 ), (int) ( t * 255 ), (int) ( p * 255 ));
                case 1:
                    return Color.FromArgb((int) ( q * 255 ), (int) ( brightness * 255 ), (int) ( p * 255 ));
                case 2:
                    return Color.FromArgb((int) ( p * 255 ), (int) ( brightness * 255 ), (int) ( t * 255 ));
                case 3:
                    return Color.FromArgb((int) ( p * 255 ), (int) ( q * 255 ), (int) ( brightness * 255 ));
                case 4:
                    return Color.FromArgb((int) ( t * 255 ), (int) ( p * 255 ), (int) ( brightness * 255 ));
                default:
                    return Color.FromArgb((int) ( brightness * 255 ), (int) ( p * 255 ), (int) ( q * 255 ));
            }
        }

        /// <summary>
        /// Results come back through the ref parameters. For example, R=255, G=128, B=0 gives
        /// brightness 1, saturation 1 and hue about 30.
        /// </summary>
        public static void ColorToHSB(Color col, ref double hue, ref double saturation, ref double brightness)
        {
            double r = ( col.R / 255.0 );
            double g = ( col.G / 255.0 );
            double b = ( col.B / 255.0 );
            double min = Math.Min( r, Math.Min( g, b ) );
            double max = Math.Max( r, Math.Max( g, b ) );
            double delta = max - min;
            
            brightness = max;
            
            // For pure black, saturation is 0 and hue is set to -1, so callers must handle a
            // negative hue.
            if ( 0 != max )
                saturation = delta / max;
            else
            {
                saturation = 0;
                hue = -1;
                return;
            }
            
            if ( delta > 0 )
            {
                if ( r == max )
                    hue = ( g - b ) / delta;
                else if ( g == max )
                    hue = 2 + ( b - r ) / delta;
                else
                    hue = 4 + ( r - g ) / delta;
            }
            else
                hue = 0;
            
            // The 0..6 sector value is scaled to degrees, and a negative result from the red case
            // is wrapped into 0..360.
            hue = hue * 60;
            if ( hue < 0 )
                hue = hue + 360;
        }

        /// <summary>
        /// Any alpha in the input is dropped, because ColorFromHSB always builds an opaque color.
        /// </summary>
        public static Color MutateColorHSB(Color col, double hueShift, double saturationShift, double brightnessShift)
        {
            double hue = 0;
            double saturation = 0;
            double brightness = 0;
            ColorToHSB( col, ref hue, ref saturation, ref brightness );
            
            hue += hueShift;
            saturation += saturationShift;
            brightness += brightnessShift;

            // Wraps the shifted hue into range: -30 becomes 330, and 725 becomes 5. The value -1
            // from black, for example, becomes 359. An exact 360 is kept and then mapped to 0 by
            // ColorFromHSB.
            if ( hue < 0 )
                hue += 360 * Math.Ceiling( Math.Abs( hue ) / 360 );
            else if ( hue > 360 )
                hue -= 360 * Math.Floor( Math.Abs( hue ) / 360 );
            
            saturation = Clamp( saturation, 0, 1 );
            brightness = Clamp( brightness, 0, 1 );
            
            return ColorFromHSB( hue, saturation, brightness );
        }

        /// <summary>
        /// amt is a fraction of the full 0..255 channel range, so 0.1 adds 25 to each channel, and
        /// a negative value darkens. Alpha is kept.
        /// </summary>
        public static Color MutateBrighter(Color col, double amt)
        {
            int darkenBy = (int) ( 255 * amt );
            return Color.FromArgb(col.A, Clamp(col.R + darkenBy, 0, 255), Clamp(col.G + darkenBy, 0, 255), Clamp(col.B + darkenBy, 0, 255));
        }

        /// <summary>
        /// Mutates a color by adjusting the r, g, and b values equally by the specified amount.
        /// Can adjust for brightness.
        /// </summary>
        /// <param name="col">The base color</param>
        /// <param name="iamt">The amount to adjust r g and b by.</param>
        /// <returns>The color given by adjusting r,g,b values by the specified amount </returns>
        public static Color MutateBrighter(Color col, int iamt)
        {
            return Color.FromArgb(col.A, Clamp(col.R + iamt, 0, 255), Clamp(col.G + iamt, 0, 255), Clamp(col.B + iamt, 0, 255));
        }

        /// <summary>
        /// Returns a weighted mix, 75% of the 0.3/0.59/0.11 sum of R, G and B and 25% of their
        /// plain average. White scores 1, and pure red scores about 0.308.
        /// </summary>
        public static double BrightnessOf(Color col)
        {
            double red = ( col.R / 255.0 );
            double blue = ( col.G / 255.0 );
            double green = ( col.B / 255.0 );

            double inverseBrightness = .3 * red + .59 * blue + .11 * green;
            double averageBrightness = ( red + blue + green ) / 3;
            return averageBrightness * .25 + inverseBrightness * .75;
        }

        /// <summary>
        /// Creates a vertically oriented linear gradient (goes from top to bottom) based on a given rectangle and a given color blend.
        /// </summary>
        /// <param name="area">The size of the gradient brush to be created.</param>
        /// <param name="gradient">The main colors of the gradient brush.</param>
        /// <returns>A vertically oriented linear gradient brush.</returns>
        public static LinearGradientBrush CreateVerticalLinearGradientBrushFromBlend(Rectangle area, ColorBlend gradient)
        {
            // The angle of 90 degrees runs the gradient top to bottom. The two empty colors passed
            // to the constructor are not drawn, because InterpolationColors replaces them.
            return new LinearGradientBrush(area, Color.Empty, Color.Empty, 90f)
            {
                InterpolationColors = gradient
            };
        }

        /// <summary>
        /// Creates a horizontally oriented linear gradient (goes from left to right) based on a given rectangle and a given color blend.
        /// </summary>
        /// <param name="area">The size of the gradient brush to be created.</param>
        /// <param name="gradient">The main colors of the gradient brush.</param>
        /// <returns>A horizontally oriented linear gradient brush.</returns>
        public static LinearGradientBrush CreateHorizontalLinearGradientBrushFromBlend(Rectangle area, ColorBlend gradient)
        {
            // The angle of 0 degrees runs the gradient left to right; as in the vertical version,
            // the blend sets the colors.
            return new LinearGradientBrush(area, Color.Empty, Color.Empty, 0f)
            {
                InterpolationColors = gradient
            };
        }

        public static Color GetBestContrastColor(Color col)
        {
            // The work is done by BColor's own GetBestContrastColor, reached through a conversion
            // to BColor and a cast back to Color.
            BColor bc = col;
            Color color = ( Color ) bc.GetBestContrastColor();
            return color;
        }

        public static Color LinearInterpolateColors(Color lhs, Color rhs, double t)
        {
            // t must be in 0..1, and neither color may equal Color.Empty, or an ArgumentException
            // is thrown.
            if ( t < 0 || t > 1 )
                throw new ArgumentException( "t" );
                
            if ( Color.Empty == lhs )
                throw new ArgumentException( "lhs" );
                
            if ( Color.Empty == rhs )
                throw new ArgumentException( "rhs" );
                
            if ( 0 == t )
                return lhs;
            else if ( 1 == t )
                return rhs;
                
            // Each channel, alpha included, is blended and then truncated. For example, R=0 and
            // R=200 at t=0.25 give 50.
            double complement = 1.0 - t;
            return Color.FromArgb((int) ( lhs.A * complement + rhs.A * t ), (int) ( lhs.R * complement + rhs.R * t ), (int) ( lhs.G * complement + rhs.G * t ), (int) ( lhs.B * complement + rhs.B * t ));
        }
    }
}
