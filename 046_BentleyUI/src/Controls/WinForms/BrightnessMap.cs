using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Bentley.UI.Drawing;


namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// A custom control which displays a multi-colored
    /// slider control. This control exposes the ability
    /// to return the color that the slider is currently
    /// selected. It also allows you to configure the 
    /// base color used to generate the colors in the bitmap.
    /// </summary>
    public class BrightnessMap : System.Windows.Forms.Control
        {
        private System.Drawing.Bitmap               m_colorBitmap;
        private System.Drawing.Color                m_baseColor;        // The color that the the control will be based around
        private System.Drawing.Color                m_selectedColor;    // The color that is currently selected;
        private System.Drawing.Rectangle            m_bitmapRect;

        /// <summary>
        /// Creates a new instance of the BrightnessMap control
        /// </summary>
        public BrightnessMap (System.Drawing.Color baseColor) : base ()
            {
            m_baseColor = baseColor;
            m_selectedColor = baseColor;
            // Opaque with full painting in WM_PAINT: the cached bitmap covers every pixel, so no
            // background is erased.
            SetStyle (
                ControlStyles.UserPaint |
                ControlStyles.Opaque |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);
            }


        /// <summary>
        /// Gets or sets the color that is selected on the brightness map
        /// </summary>
        public System.Drawing.Color SelectedColor
            {
            get { return m_selectedColor; }
            set
                {
                m_selectedColor = value;
                // Raising ForeColorChanged is how listeners learn the selected colour changed.
                OnForeColorChanged (new EventArgs ());
                Invalidate ();              // Causes control repaint
                }
            }


        /// <summary>
        /// Gets or sets the base color that the control is hued in
        /// from. This is the seed color that is used
        /// when the control generates its multiple colors
        /// </summary>
        public System.Drawing.Color BaseColor
            {
            get { return m_baseColor; }
            set
                {
                m_baseColor = value;
                // The bitmap is rebuilt only here and in CreateBitmap calls; the gradient must
                // exist before the control is painted.
                CreateBitmap ();
                Invalidate ();              // Causes control repaint
                }
            }


        /// <summary>
        /// Creates the bitmap that the color slider is drawn upon
        /// </summary>
        public Bitmap CreateBitmap ()
            {
            // Sized to the current client area (at least one pixel); it is rebuilt whenever the
            // control is resized.
            System.Drawing.Bitmap colorBitmap = new System.Drawing.Bitmap (Math.Max (1, this.ClientSize.Width), Math.Max (1, this.ClientSize.Height));
            using (System.Drawing.Graphics graphicsContext = Graphics.FromImage (colorBitmap))
                {
                System.Drawing.Pen lt = System.Drawing.Pens.White;
                System.Drawing.Pen md = System.Drawing.Pens.Gray;

                graphicsContext.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                System.Drawing.Rectangle drawingRect = this.ClientRectangle;

                // A one-pixel sunken border: gray top and left, white bottom and right.
                graphicsContext.DrawLine (md, 0, 0, this.ClientSize.Width - 1, 0);
                graphicsContext.DrawLine (md, 0, 0, 0, this.ClientSize.Height - 1);
                graphicsContext.DrawLine (lt, 0, this.ClientSize.Height - 1, this.ClientSize.Width,
                    this.ClientSize.Height - 1);
                graphicsContext.DrawLine (lt, this.ClientSize.Width - 1, 0, this.ClientSize.Width - 1,
                    this.ClientSize.Height - 1);
                // The gradient fills the area inside the border, and that inner rectangle is kept
                // as the clickable and markable region.
                drawingRect.Inflate (-1, -1);
                m_bitmapRect = drawingRect;

                // A client area too small for the border leaves no gradient to fill.
                if (drawingRect.Width > 0 && drawingRect.Height > 0)
                    {
                    System.Drawing.Drawing2D.LinearGradientBrush colorBrush = 
                        new System.Drawing.Drawing2D.LinearGradientBrush (drawingRect, m_baseColor, Color.Black, 90.0f);
                    graphicsContext.FillRectangle (colorBrush, drawingRect);
                    }
                }
            m_colorBitmap = colorBitmap;
            return colorBitmap;
            }

        /// <summary>
        /// Called when the control is resized; rebuilds the bitmap to the new client area
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnResize (System.EventArgs e)
            {
            base.OnResize (e);
            CreateBitmap ();
            }

        /// <summary>
        /// Returns the color selected at a particlar point
        /// </summary>
        /// <param name="point">The point, relative to the client area to find the color at</param>
        private Color LocationToColor (System.Drawing.Point point)
            {
            // Reads the colour straight from the cached bitmap, so the point must lie inside it.
            return m_colorBitmap.GetPixel (point.X, point.Y);
            }


        /// <summary>
        /// Called when the control needs to be redrawn
        /// </summary>
        /// <param name="e">The paint event arguements</param>
        protected override void OnPaint (System.Windows.Forms.PaintEventArgs e)
            {
            e.Graphics.DrawImageUnscaled (m_colorBitmap, 0, 0);

            System.Drawing.Color contrastColor = ColorUtilities.GetBestContrastColor (m_selectedColor);
            SolidBrush brush = new SolidBrush (contrastColor);

            double selectedColorBrightness = m_selectedColor.GetBrightness ();
            double widthHeight = m_bitmapRect.Height;
            double baseColorBrightness = m_baseColor.GetBrightness ();
            // Maps brightness to a row: the base colour's brightness sits at the top and zero at
            // the bottom, e.g. height 100, base 0.5 and selected 0.25 give an offset of 50.
            double yOffset = widthHeight - selectedColorBrightness / (baseColorBrightness / widthHeight);

            int xCenter = m_bitmapRect.Width / 2 + 1;
            int yCenter = (int) yOffset + 1;
            int rightArrowCoordinate = 4;
            int arrowWidth = rightArrowCoordinate;
            int arrowHeight = 3;
            int halfHeight = arrowHeight / 3;
            
            int xPoint = rightArrowCoordinate + arrowWidth - 1;
            // Two small bars are drawn either side of the centre at the selected row, in a colour
            // contrasting with the selection.
            System.Drawing.Rectangle latrualArrowRect = new System.Drawing.Rectangle (xCenter - xPoint, yCenter - halfHeight, 
                arrowWidth, arrowHeight);

            //  Make sure were not drawing outside of the bitmap
            latrualArrowRect.Intersect (m_bitmapRect);
            e.Graphics.FillRectangle (brush, latrualArrowRect);

            latrualArrowRect = new System.Drawing.Rectangle (xCenter + rightArrowCoordinate, yCenter - halfHeight, 
                arrowWidth, arrowHeight);
            latrualArrowRect.Intersect (m_bitmapRect);

            e.Graphics.FillRectangle (brush, latrualArrowRect);
            }


        /// <summary>
        /// Called when the mouse is depressed.
        /// </summary>
        /// <param name="e">The mouse event to indicate why this was clicked.</param>
        protected override void OnMouseDown (System.Windows.Forms.MouseEventArgs e)
            {
            if (MouseButtons.Left == e.Button)
                {
                System.Drawing.Point clickPoint = new System.Drawing.Point (e.X, e.Y);
                // Only points inside the border pick a colour; border clicks are ignored.
                if (m_bitmapRect.Contains (clickPoint))
                    SelectedColor = LocationToColor (clickPoint);
                }
            }


        /// <summary>
        /// Called when the the mouse is moved
        /// </summary>
        /// <param name="e">The mouse event to indicate why this was clicked.</param>
        protected override void OnMouseMove (System.Windows.Forms.MouseEventArgs e)
            {
            if (MouseButtons.Left == e.Button)
                {
                System.Drawing.Point clickPoint = new System.Drawing.Point (e.X, e.Y);
                // Dragging with the left button keeps picking while the cursor stays within the
                // gradient.
                if (m_bitmapRect.Contains (clickPoint))
                    SelectedColor = LocationToColor (clickPoint);
                }

            }
        }
    }
