using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;


namespace Bentley.UI.Controls.WinForms
    {

    /// <summary>
    /// Paints a cached 256x256 gradient bitmap, stretched to the client area. The bitmap is rebuilt
    /// whenever the keys, mode, angle or shift change.
    /// </summary>
    public class GradientDisplayControl : Control
        {
        private List<GradientKeyColor>  m_gradientColors;
        private GradientDisplayMode     m_displayMode;
        private System.Drawing.Bitmap   m_bitmap;
        private float                   m_gradientAngle;    // in radians
        private float                   m_gradientShift;

        /// <summary>
        /// Constructor.
        /// </summary>
        public GradientDisplayControl(List<GradientKeyColor> gradientColors, GradientDisplayMode mode) : this(gradientColors, mode, 0.0f, 0.0f)
            {
            // These styles are set only when this two-argument constructor is used, not when the
            // four-argument one is called directly. Opaque plus AllPaintingInWmPaint relies on
            // OnPaint covering the whole client area.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            }

        /// <summary>
        /// Constructor.
        /// </summary>
        public GradientDisplayControl(List<GradientKeyColor> gradientColors, GradientDisplayMode mode, float gradientAngle, float gradientShift)
            {
            // At least two keys are required, because the colour map interpolates between
            // neighbouring pairs. The list is sorted in place, so the caller's list is reordered
            // and stays shared with this control.
            if (null == gradientColors || 1 >= gradientColors.Count)
                throw new System.ArgumentNullException("gradientColors");

            m_gradientColors    = gradientColors;
            m_gradientColors.Sort(new GradientKeyColorComparer());

            m_displayMode       = mode;
            m_gradientAngle     = gradientAngle;
            m_gradientShift     = gradientShift;

            // The constructor does not check for keys at 0.0 and 1.0, unlike SetGradientKeyColors.
            CreateBitmap();
            }


        #region Properties

        /// <summary>
        /// Gets specifiied KeyedColors
        /// </summary>
        public List<GradientKeyColor> GradientColors
            {
            get { return m_gradientColors; }
            }

        /// <summary>
        /// Gets or sets the display mode enumeration
        /// </summary>
        public GradientDisplayMode DisplayMode
            {
            get { return m_displayMode; }
            set
                {
                if (value != m_displayMode)
                    {
                    m_displayMode = value;
                    CreateBitmap();
                    Refresh();
                    }
                }
            }

        /// <summary>
        /// Gets or sets gradient angle in degrees (default is zero)
        /// <para>
        /// Angle can be positive or negative with counter-clockwise being postive, for a linear gradient it
        /// defines the angle of the gradient line and for a radial gradient it defines the offset between 
        /// color key locations.
        /// </para>
        /// </summary>
        public float GradientAngleDegrees
            {
            get { return m_gradientAngle * 180.0f / (float)Math.PI; }
            set
                {
                // Stored internally in radians. Round-tripping degrees through float can make the
                // getter differ slightly from the value that was set.
                float newAngle = (float)(Math.PI * value) / 180.0f;
                if (newAngle != m_gradientAngle)
                    {
                    m_gradientAngle = newAngle;
                    CreateBitmap();
                    Refresh();
                    }
                }
            }

        /// <summary>
        /// Gets or sets gradient angle in radians (default is zero)
        /// <para>
        /// Angle can be positive or negative with counter-clockwise being postive, for a linear gradient it
        /// defines the angle of the gradient line and for a radial gradient it defines the offset between 
        /// color key locations.
        /// </para>
        /// </summary>
        public float GradientAngleRadians
            {
            get { return m_gradientAngle; }
            set
                {
                if (value != m_gradientAngle)
                    {
                    m_gradientAngle = value;
                    CreateBitmap();
                    Refresh();
                    }
                }
            }

        /// <summary>
        /// Gets or sets gradient shift (default is zero)
        /// <para>
        /// Values should be from -1.0 to +1.0, for a linear gradient it defines the shift of the "not-even"
        /// gradient locations, for a round gradient it defines the distance between resulting "gradient" 
        /// center and control's center.
        /// </para>
        /// </summary>
        public float GradientShift
            {
            get { return m_gradientShift; }
            set
                {
                // Normalize input values
                if (0.0f > value)
                    value = -value;
                if (1.0 < value)
                    value = 1.0f;

                if (value != m_gradientShift)
                    {
                    m_gradientShift = value;
                    CreateBitmap();
                    Refresh();
                    }
                }
            }

        #endregion Properties


        #region Public Methods

        /// <summary>
        /// Sets the colorKeys on the GradientDisplayControl
        /// </summary>
        /// <param name="keyColors"></param>
        public void SetGradientKeyColors(List<GradientKeyColor> keyColors)
            {
            // Sorted in place before the end checks, so the first and last keys must sit at
            // exactly 0.0 and 1.0. On failure the new list is already stored and sorted, but the
            // bitmap still shows the previous keys.
            if (null == keyColors || 1 >= keyColors.Count)
                throw new System.ArgumentNullException("keyColors");

            // Set on member instead of property so that we do not have to
            // update/regenerate the bitmap for each GradientKeyColor added.
            m_gradientColors = keyColors;
            m_gradientColors.Sort(new GradientKeyColorComparer());

            if (0.0 != m_gradientColors[0].KeyLocation)
                throw new System.ArgumentException("No color key found at location 0.0");

            if (1.0 != m_gradientColors[m_gradientColors.Count - 1].KeyLocation)
                throw new System.ArgumentException("No color key found at location 1.0");
            
            // Update/generate bitmap
            CreateBitmap();

            // Notify base class that control needs to be redrawn
            Refresh();
            }
        #endregion Public Methods

        #region Overridden Methods
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
            {
            // The bitmap is stretched to ClientRectangle, so the 256x256 resolution is scaled to
            // any control size.
            e.Graphics.DrawImage(m_bitmap, this.ClientRectangle);
            }

        #endregion Overridden Methods


        #region Internal Methods

        /// <summary>
        /// Create a bitmap (256x256 pixel) using current settings (m_gradientColors, m_displayMode, m_gradientAngle and m_gradientShift)
        /// <para>
        /// Adapted from ScrollBarEx solution ...
        /// Graphics *DONT* directly support the simulation of two-color
        /// gradients.  We need to do a pixel-by-pixel drawing to trick
        /// the gradient.  What is happening here is that we are calculating
        /// the distance by which a particular pixel is offset from the
        /// starting two-color tip.  Once that distance is known, we use
        /// the logic below to derive the color of the pixel.
        /// 
        ///  The basic equation is y = a + bx using two endpoints where:
        ///  y = final red, green, blue or alpha color value and x = {0,1} with 0 being the start point, and 1 is the end point
        /// </para>
        /// </summary>
        private void CreateBitmap()
            {
            Bitmap result;

            // Rendering always happens at a fixed 256x256 resolution. Each pixel's normalized
            // coordinates are col / 255 and row / 255, ranging over 0..1.
            using (FastBitmap bitmap = new FastBitmap(256, 256))
                {
                bitmap.LockBitmap();

                // Set up our color map from the gradientColors
                GradientColorMap colorMap = new GradientColorMap(m_gradientColors);

                // Local variables
                float midPoint;      // Normalized mid-point location
                float gradRow;       // Row offset from mid-point

                float gradDist;      // The offset distance

                // Pi/2 scale: sin(radDelta * (1 - d)) maps a distance d = 0 to 1 and d = 1 to 0.
                float radDelta = 0.5f * (float)Math.PI;     // Radian half delta for calculation


                // cos & sin of gradient angle
                float cos = (float)Math.Cos(m_gradientAngle);
                float sin = (float)Math.Sin(m_gradientAngle);

                // Switch on our type of gradient
                switch (m_displayMode)
                    {
                    case GradientDisplayMode.Linear:
                    case GradientDisplayMode.Cylindrical:
                        // Calculate the normalized mid-point location from center
                        midPoint = 0.5f - 0.25f * m_gradientShift * cos;
                        gradRow  = 0.5f - 0.25f * m_gradientShift * sin;

                        // These numbers are the furthest possible row positions from the mid-point
                        float smallRow = 0.0f;
                        float largeRow = 0.0f;

                        // Calculate the furthest set of points from the mid-point
                        for (int i = 0; i < 2; i++)
                            {
                            for (int j = 0; j < 2; j++)
                                {
                                gradDist = (j - midPoint) * cos + (i - gradRow) * sin;
                                if (gradDist < smallRow)
                                    smallRow = gradDist;

                                if (gradDist > largeRow)
                                    largeRow = gradDist;
                                }
                            }

                        // Scan through each row of pixels
                        for (int row = 0; row < 256; row++)
                            {
                            // Calculate the distance from the mid-point
                            float rowOffset = row / 255.0f - gradRow;

                            // Loop through row and calculate appropriate pixel colors
                            for (int col = 0; col < 256; col++)
                                {
                                // Calculate Offset
                                float colOffset = col / 255.0f - midPoint;

                                // For diffusion direction is linear
                                float Z = 0.0f;

                                // Calculate how far the pixel is from the center point
                                gradDist = colOffset * cos + rowOffset * sin;

                                if (GradientDisplayMode.Linear == m_displayMode)
                                    {
                                    // Formula for a linear interpolation
                                    if (0.0f < gradDist)
                                        Z = 0.5f + 0.5f * gradDist / largeRow;
                                    else
                                        Z = 0.5f - 0.5f * gradDist / smallRow;
                                    }
                                else if (GradientDisplayMode.Cylindrical == m_displayMode)
                                    {
                                    // Same calculation used for linear
                                    // except that we end up with a sine
                                    if (0.0f < gradDist)
                                        Z = (float)Math.Sin(radDelta * (1.0 - gradDist / largeRow));
                                    else
                                        Z = (float)Math.Sin(radDelta * (1.0 - gradDist / smallRow));
                                    }

                                Color newColor = colorMap.GetGradientColor(Z);    // Locate the blended color

                                // Transpose pixel colors to bitmap using above determined colors
                                bitmap.SetPixel(col, row, newColor);
                                } // end for (int col = 0; col < 256; col++)
                            } // end for (int row = 0; row < 256; row++)

                        break;

                    // This is the simulated range for 2-colors for the Hemispherical pattern
                    case GradientDisplayMode.Hemispherical:
                        {
                        // Calculate the normalized mid-point location from center
                        midPoint = 0.5f + 0.5f * sin - 0.5f * m_gradientShift * cos;
                        gradRow = 0.5f - 0.5f * cos - 0.5f * m_gradientShift * sin;

                        //  Diminution of the colors is spherical based from the mid point
                        for (int row = 0; row < 256; row++)
                            {
                            float rowOffset = row / 255.0f - gradRow;
                            for (int col = 0; col < 256; col++)
                                {
                                float colOffset = col / 255.0f - midPoint;

                                // Distance formula: square root [(dx * dx) + (dy * dy)]
                                float Z = (float)Math.Sin(radDelta * (1.0 - Math.Sqrt(colOffset * colOffset + rowOffset * rowOffset)));
                                Color newColor = colorMap.GetGradientColor(Z);    // Locate the blended color

                                // Transpose pixel colors to bitmap using above determined colors
                                bitmap.SetPixel(col, row, newColor);
                                } // end for (int col = 0; col < 256; col++)
                            } // end for (int row = 0; row < 256; row++)

                        break;
                        }

                        // This is the simulated range for 2-colors for the Curved pattern
                    case GradientDisplayMode.Curved:
                        {
                        // Calculate the normalized mid-point location from center
                        midPoint = 0.5f + 0.5f * sin - 0.25f * m_gradientShift * cos;
                        gradRow  = 0.5f - 0.5f * cos - 0.25f * m_gradientShift * sin;

                        //  Diminution of the colors is spherical based from the mid point
                        for (int row = 0; row < 256; row++)
                            {
                            float rowOffset = row / 255.0f - gradRow;
                            for (int col = 0; col < 256; col++)
                                {
                                float colOffset = col / 255.0f - midPoint;

                                // Calculate using the rotated formula x = (m.x * D.y + m.y * D.x) and y = (m.y * D.y - m.x * D.x)

                                float A = 0.8f * (colOffset * cos + rowOffset * sin);   // x - ordinate
                                float B = rowOffset * cos - colOffset * sin;            // y - ordinate

                                // Distance formula: square root [(dx * dx) + (dy * dy)]
                                // The final pattern is a sine curve (hence stud)
                                float Z = (float)Math.Sin(radDelta * (1.0 - Math.Sqrt(A * A + B * B)));

                                Color newColor = colorMap.GetGradientColor(Z);    // Locate the blended color

                                // Transpose pixel colors to bitmap using above determined colors
                                bitmap.SetPixel(col, row, newColor);
                                } // end for (int col = 0; col < 256; col++)
                            } // end for (int row = 0; row < 256; row++)

                        break;
                        }

                    // This is the simulated range for 2-colors for the Spherical pattern
                    case GradientDisplayMode.Spherical:
                        {
                        // The radius varies between 0.375 and 0.625 with twice the angle, and
                        // distance is divided by it. Pixels outside the radius clamp to colour 0.
                        float divergence = 0.5f + 0.125f * (float)Math.Sin(2.0 * m_gradientAngle);

                        // Calculate the mid-point
                        midPoint = 0.5f * m_gradientShift * (cos + sin) * divergence;
                        gradRow  = 0.5f * m_gradientShift * (sin - cos) * divergence;

                        // Diminution of the colors is spherical based from the mid point
                        for (int row = 0; row < 256; row++)
                            {
                            float rowOffset = gradRow + row / 255.0f - 0.5f;
                            for (int col = 0; col < 256; col++)
                                {
                                float colOffset = midPoint + col / 255.0f - 0.5f;

                                // Set the final transposed spherical pattern
                                float Z = (float)Math.Sin(radDelta * (1.0 - Math.Sqrt(colOffset * colOffset + rowOffset * rowOffset) / divergence));

                                Color newColor = colorMap.GetGradientColor(Z);    // Locate the blended color

                                // Transpose pixel colors to bitmap using above determined colors
                                bitmap.SetPixel(col, row, newColor);
                                } // end for (int col = 0; col < 256; col++)
                            } // end for (int row = 0; row < 256; row++)

                        break;
                        }
                    } // end switch (gradientStyle)

                // Unlocking the bitmap for compat
                bitmap.UnlockBitmap();

                // Clone out the resulting 256x256 bitmap
                result = (Bitmap)bitmap.Bitmap.Clone();
                }

            // Flips the image vertically after rendering, so row 0 of the computed gradient ends
            // up at the bottom of the display.
            result.RotateFlip(RotateFlipType.Rotate180FlipX);

            m_bitmap = result;
            }
        #endregion Internal Methods
        }
}
