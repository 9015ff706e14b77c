using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Clas for handling/manipulating color bitmaps.
    /// </summary>
    class FastBitmap : IDisposable
        {
        #region Constructors
        //---------------------------------------------------------------------
        // Constructor.
        //---------------------------------------------------------------------
        public FastBitmap(Bitmap bitmap)
            {
            // Only 32bpp ARGB is accepted, because the pixel pointer maths assumes
            // sizeof(PixelData) per pixel.
            if (PixelFormat.Format32bppArgb != bitmap.PixelFormat)
                throw new System.ArgumentException("FastBitmap currently supports only PixelFormat.Format32bppArgb", "bitmap");

            m_bitmap = bitmap;
            }


        //---------------------------------------------------------------------
        // Constructor.
        //---------------------------------------------------------------------
        public FastBitmap(int width, int height)
            {
            m_bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            }


        //---------------------------------------------------------------------
        // Releases the bitmap.
        //---------------------------------------------------------------------
        public unsafe void Dispose()
            {
            // Dispose disposes the wrapped bitmap, including one passed into the constructor. The
            // caller must clone it first if the bitmap is to outlive this object.
            if (null != m_bitmap)
                {
                m_bitmap.Dispose();

                m_bitmap      = null;
                m_bitmapData  = null;
                m_pBase       = null;
                }
            }
        #endregion Constructors

        #region Properties

        //---------------------------------------------------------------------
        // Bitmap
        //---------------------------------------------------------------------
        public Bitmap Bitmap
            {
            get
                {
                return m_bitmap;
                }
            }
        #endregion Properties


        #region Methods
        //---------------------------------------------------------------------
        // This method is used to lock the bitmap.  Once locked, pixel info can 
        // be updated/changed and then it must be unlocked in order to apply 
        // changes.
        //
        // Caller can use GetPixel() and Set Pixel() in between Lock/Unlock 
        // calls.
        //---------------------------------------------------------------------
        public unsafe void LockBitmap()
            {
            GraphicsUnit unit = GraphicsUnit.Pixel;
            RectangleF boundsF = m_bitmap.GetBounds(ref unit);

            Rectangle bounds = new Rectangle((int)boundsF.X, (int)boundsF.Y, (int)boundsF.Width, (int)boundsF.Height);

            // The row stride is computed rather than read from BitmapData.Stride. For example, 256
            // px at 4 bytes per pixel gives 1024. Rounding up to a multiple of 4 matches GDI+
            // padding.
            m_width = (int)boundsF.Width * sizeof(PixelData);
            if (0 != m_width % 4)
                m_width = 4 * (m_width / 4 + 1);

            // The bitmap stays locked until UnlockBitmap. Other GDI+ use of the bitmap in between
            // fails.
            m_bitmapData = m_bitmap.LockBits(bounds, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            m_pBase = (byte*)m_bitmapData.Scan0.ToPointer();
            }


        //---------------------------------------------------------------------
        // Gets a pixel
        //---------------------------------------------------------------------
        public unsafe PixelData GetPixel(int x, int y)
            {
            // No bounds or lock checks are made; coordinates must lie inside the bitmap and the
            // bitmap must be locked.
            return *PixelAt(x, y);
            }


        //---------------------------------------------------------------------
        // Sets a pixel
        //---------------------------------------------------------------------
        public unsafe void SetPixel(int x, int y, Color color)
            {
            PixelData* pPixel = PixelAt(x, y);
            PixelData pixel = default(PixelData);
            pixel.Blue = color.B;
            pixel.Red = color.R;
            pixel.Green = color.G;
            pixel.Alpha = color.A;

            *pPixel = pixel;
            }


        //---------------------------------------------------------------------
        // This method "unlocks" the bitmap.  Once unlocked, the bitmap
        // becomes ready for use.  Pixels can be modified.
        //---------------------------------------------------------------------
        public unsafe void UnlockBitmap()
            {
            m_bitmap.UnlockBits(m_bitmapData);
            m_bitmapData = null;
            m_pBase = null;
            }

        //---------------------------------------------------------------------
        // Returns a pointer to the given pixel.
        //---------------------------------------------------------------------
        public unsafe PixelData* PixelAt(int x, int y)
            {
            // Byte offset = y * stride + x * pixel size. For example, (2, 1) at stride 1024 gives
            // 1024 + 8.
            return (PixelData*)(m_pBase + y * m_width + x * sizeof(PixelData));
            }
        #endregion  Methods

        #region Member Variables
        private Bitmap m_bitmap;
        private int m_width;
        private BitmapData m_bitmapData;
        private unsafe byte* m_pBase = null;
        #endregion Member Variables
        }

    //
    // Class for constructing a gradient color map based on a List of ColorKeys
    //
    class GradientColorMap
        {
        /// <summary>
        /// Cached segment index, kept between calls. Lookups for neighbouring values walk only a
        /// step or two, which suits the row-by-row scans.
        /// </summary>
        private int ndx;
        public float[] ColorMap;

        public int numColors = -1;
        public float[] Red;
        public float[] Green;
        public float[] Blue;
        public float[] Alpha;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="colors"></param>
        public GradientColorMap(System.Collections.Generic.List<GradientKeyColor> colors)
            {
            // Keys must already be sorted by location; no sorting happens here.
            numColors = colors.Count;

            ColorMap = new float[numColors];

            Red = new float[numColors];
            Blue = new float[numColors];
            Green = new float[numColors];
            Alpha = new float[numColors];

            for (int i = 0; i < numColors; i++)
                {
                GradientKeyColor colorKey = colors[i];

                // Note that we get the alpha channel as well
                //
                float red = (float)((colorKey.KeyColor.R & 0xFF) / 255.0);
                float blue = (float)((colorKey.KeyColor.B & 0xFF) / 255.0);
                float green = (float)((colorKey.KeyColor.G & 0xFF) / 255.0);
                float alpha = (float)((colorKey.KeyColor.A & 0xFF) / 255.0);

                Red[i] = red;
                Blue[i] = blue;
                Green[i] = green;
                Alpha[i] = alpha;
                }

            // Now populate the map array
            //
            for (int i = 0; i < numColors; i++)
                {
                ColorMap[i] = (float)colors[i].KeyLocation;
                }
            }


        public Color GetGradientColor(float f)
            {
            // Test the normalized value 'f' to make sure that it is between 0.0 and 1.0
            if (0.0f > f)
                f = 0.0f;
            else if (1.0f < f)
                f = 1.0f;

            float ndxFactor;
            float blendFactor;
            float[] values = new float[4];


            // ColorMap is always assigned in the constructor, so this branch is never taken.
            if (null == this.ColorMap)
                {
                blendFactor = 1.0f - f;
                ndxFactor = f;
                }
            else
                {
                // If 'f' is smaller than the second map value then iterate ndx down from the existing value as far as required
                while (0 < ndx && f < this.ColorMap[ndx])
                    ndx--;

                // If 'f' is larger than the second map value then iterate ndx up from the existing value as far as required (must we stop at 'size - 1')
                while (ndx < numColors - 2 && f > this.ColorMap[ndx + 1])
                    ndx++;

                // Compute 'ndxFactor' and 'blendFactor' where
                //      ndxFactor + blendFactor = 1
                // AND 0 <= ndxFactor <= 1
                // AND 0 <= blendFactor <= 1
                //
                float distance = this.ColorMap[ndx + 1] - this.ColorMap[ndx];

                // Coincident keys, less than 0.0001 apart, take the left colour outright to avoid
                // dividing by near zero. For example, keys at 0.2 and 0.6 with f = 0.5 give
                // ndxFactor 0.75.
                ndxFactor = (distance < 0.0001f) ? 0.0f : (f - this.ColorMap[ndx]) / distance;

                blendFactor = 1.0f - ndxFactor;
                }

            //  Calculate the arrangement of location colors
            values[0] = blendFactor * Blue[ndx] + ndxFactor * Blue[ndx + 1];
            values[1] = blendFactor * Green[ndx] + ndxFactor * Green[ndx + 1];
            values[2] = blendFactor * Red[ndx] + ndxFactor * Red[ndx + 1];
            values[3] = blendFactor * Alpha[ndx] + ndxFactor * Alpha[ndx + 1];

            for (int loop = 0; loop < 4; loop++)
                {
                // Scales to 0..255 and clamps. The int cast below truncates, so 254.9 becomes 254.
                float dummy = (values[loop] * 0xff);
                if (0 > dummy)
                    dummy = 0;
                else if (0xff < dummy)
                    dummy = 0xff;

                values[loop] = dummy;
                }

            Color color = Color.FromArgb((int)values[3], (int)values[2], (int)values[1], (int)values[0]);

            return color;
            }
        }
    }
