namespace Bentley.UI.Controls.WinForms
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using Bentley.UI.Drawing;

    /// <summary>
    /// User control to provide representation for colors picking.z
    /// </summary>
    public class ColorMap : Control
    {
        /// <summary>
        /// A representational image file which holds colors.
        /// </summary>
        private Bitmap m_colorBitmap;

        /// <summary>
        /// Currently selected color from the bitmap.
        /// </summary>
        private Color m_selectedColor;

        /// <summary>
        /// Bitmap rectangle for the representational image.
        /// </summary>
        private Rectangle m_bitmapRect;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorMap"/> class.
        /// </summary>
        public ColorMap()
        {
            // Enable some GDI+ features to make the user control render fairly quick.
            this.SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.Opaque |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Gets or sets the color currently selected on the map.
        /// </summary>
        public Color SelectedColor
        {
            get
            {
                return m_selectedColor;
            }

            set
            {
                m_selectedColor = value;
                // Raises ForeColorChanged, not a dedicated event, so listeners subscribe to
                // ForeColorChanged to learn of a new selection; it fires even when the value is
                // unchanged.
                this.OnForeColorChanged(new System.EventArgs());
                // The marker position is derived from the color in OnPaint, so a repaint is needed
                // to move it.
                this.Invalidate();
            }
        }

        /// <summary>
        /// Creates color crete bitmap image.
        /// </summary>
        /// <returns>Bitmap created containing colors.</returns>
        public Bitmap CreateBitmap()
        {
            // The bitmap is sized from the current client area and is rebuilt whenever the control
            // is resized, so the map and the hit rectangle match the control.
            Bitmap bitmap = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                System.Drawing.Pen white = System.Drawing.Pens.White;
                System.Drawing.Pen gray = System.Drawing.Pens.Gray;
                float degrees = 90;

                // Fill in our pretty colors.
                graphics.CompositingMode = CompositingMode.SourceOver;
                Rectangle rect = this.ClientRectangle;

                // Draw our border.
                graphics.DrawLine(gray, 0, 0, this.ClientSize.Width - 1, 0);
                graphics.DrawLine(gray, 0, 0, 0, this.ClientSize.Height - 1);
                graphics.DrawLine(white, 0, this.ClientSize.Height - 1, this.ClientSize.Width, this.ClientSize.Height - 1);
                graphics.DrawLine(white, this.ClientSize.Width - 1, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);

                // The one-pixel border is excluded, so m_bitmapRect is the client area shrunk by
                // one pixel on every side and is the only area that accepts clicks.
                rect.Inflate(-1, -1);
                this.m_bitmapRect = rect;

                // Six hue bands share the width equally. For an inner width of 302, steps is 50
                // and the two leftover columns stay unpainted. A width under 6 gives zero steps
                // and the next division throws DivideByZeroException.
                int steps = rect.Width / 6;
                rect.Width = 1;
                // Integer division: with 50 steps, change is 5, so a rising channel ends at 245
                // rather than 255 and a falling channel ends at 10.
                int change = 256 / steps;
                int value;

                // Create tall thin gradients.
                // Red --> Yellow, each column fading to white.
                value = 0;
                for (int i = 0; i < steps; i++)
                {
                    // Each column is one pixel wide and runs from the pure hue at the top to white
                    // at the bottom, so height maps to saturation and x maps to hue.
                    Brush brush = new LinearGradientBrush(rect, Color.FromArgb(255, 255, value, 0), Color.White, degrees);
                    graphics.FillRectangle(brush, rect);
                    // Columns are laid left to right without reset between bands, so the six loops
                    // must run in this order to keep hue increasing across the map.
                    rect.Offset(1, 0);
                    value += change;
                }

                // Yellow --> Green, each column fading to white.
                value = 255;
                for (int i = 0; i < steps; i++)
                {
                    Brush brush = new LinearGradientBrush(rect, Color.FromArgb(255, value, 255, 0), Color.White, degrees);
                    graphics.FillRectangle(brush, rect);
                    rect.Offset(1, 0);
                    value -= change;
                }

                // Green --> Cyan, each column fading to white.
                value = 0;
                for (int i = 0; i < steps; i++)
                {
                    Brush brush = new LinearGradientBrush(rect, Color.FromArgb(255, 0, 255, value), Color.White, degrees);
                    graphics.FillRectangle(brush, rect);
                    rect.Offset(1, 0);
                    value += change;
                }

                // Cyan --> Blue, each column fading to white.
                value = 255;
                for (int i = 0; i < steps; i++)
                {
                    Brush brush = new LinearGradientBrush(rect, Color.FromArgb(255, 0, value, 255), Color.White, degrees);
                    graphics.FillRectangle(brush, rect);
                    rect.Offset(1, 0);
                    value -= change;
                }

                // Blue --> Magenta, each column fading to white.
                value = 0;
                for (int i = 0; i < steps; i++)
                {
                    Brush brush = new LinearGradientBrush(rect, Color.FromArgb(255, value, 0, 255), Color.White, degrees);
                    graphics.FillRectangle(brush, rect);
                    rect.Offset(1, 0);
                    value += change;
                }

                // Magenta --> Red, each column fading to white.
                value = 255;
                for (int i = 0; i < steps; i++)
                {
                    Brush brush = new LinearGradientBrush(rect, Color.FromArgb(255, 255, 0, value), Color.White, degrees);
                    graphics.FillRectangle(brush, rect);
                    rect.Offset(1, 0);
                    value -= change;
                }
            }

            // OnPaint, mouse handling and LocationToColor all read this field, so CreateBitmap
            // must have run before the control is painted or clicked.
            this.m_colorBitmap = bitmap;
            return bitmap;
        }

        /// <summary>
        /// Rebuilds the bitmap to the new client area when the control is resized.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // An area too small for the border and six hue bands keeps the last bitmap.
            if (this.ClientSize.Width >= 8 && this.ClientSize.Height >= 3)
            {
                this.CreateBitmap();
            }
        }

        /// <summary>
        /// Method to convert location into a color.
        /// </summary>
        /// <param name="point">Location of color.</param>
        /// <returns>Color at a point on the bitmap.</returns>
        private Color LocationToColor(Point point)
        {
            // The point is in client coordinates and the bitmap is drawn at 0,0, so client and
            // bitmap pixels coincide; callers check m_bitmapRect first to stay inside the bitmap.
            return this.m_colorBitmap.GetPixel(point.X, point.Y);
        }

        /// <summary>
        /// Overridable to handle paint events.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // BitBlt image to client area.
            e.Graphics.DrawImageUnscaled(this.m_colorBitmap, 0, 0);

            // Convert the foreground colors to HSV and map their H and S to the image.
            SolidBrush brush = new SolidBrush(Color.Black);
            double h = 0, s = 0, v = 0;
            // Conversion goes through BColor to obtain hue and saturation; value is computed but
            // not used for placement.
            BColor bColor = this.m_selectedColor;
            bColor.ToHSV(ref h, ref s, ref v);

            double w = this.m_bitmapRect.Width;
            double height = this.m_bitmapRect.Height;

            // Hue in degrees maps linearly across the width: with width 300, hue 180 gives x =
            // 150.
            double x = (h / (360 / w));
            // Saturation is taken as 0 to 100 and is inverted, so full saturation sits at the top:
            // with height 100, saturation 100 gives y = 0.
            double y = height - (s / (100 / height));
            // Plus one shifts from the inner rectangle back to client coordinates past the border.
            int newX = (int)x + 1;
            int newY = (int)y + 1;

            // Redraw the current color.
            Rectangle rect;

            const int innerWidth = 4;
            const int outerWidth = 4;
            int barWidth = 3;
            int width = barWidth / 3;
            // Each bar starts 7 pixels from the centre and is 4 long, leaving a gap of 4 around
            // the picked pixel so its color stays visible.
            int offSet = innerWidth + outerWidth - 1;

            // Top
            rect = new Rectangle(newX - width, newY - offSet, barWidth, outerWidth);
            // Clipping to the inner rectangle keeps the marker bars from drawing over the border
            // when the color sits near an edge.
            rect.Intersect(this.m_bitmapRect);
            e.Graphics.FillRectangle(brush, rect);

            // Bottom
            rect = new Rectangle(newX - width, newY + innerWidth, barWidth, outerWidth);
            rect.Intersect(this.m_bitmapRect);
            e.Graphics.FillRectangle(brush, rect);

            // Left
            rect = new Rectangle(newX - offSet, newY - width, outerWidth, barWidth);
            rect.Intersect(this.m_bitmapRect);
            e.Graphics.FillRectangle(brush, rect);

            // Right
            rect = new Rectangle(newX + innerWidth, newY - width, outerWidth, barWidth);
            rect.Intersect(this.m_bitmapRect);
            e.Graphics.FillRectangle(brush, rect);
        }

        /// <summary>
        /// Overridable to handle mouse down events.
        /// </summary>
        /// <param name="e">MouseEventArgs related to mouse down event.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // When use clicks the left mouse button.
            if (MouseButtons.Left == e.Button)
            {
                // Get point at clicked location.
                Point p = new Point(e.X, e.Y);
                // Clicks on the border fall outside m_bitmapRect and are ignored.
                if (this.m_bitmapRect.Contains(p))
                {
                    // Determine the color at that location and set it.
                    this.SelectedColor = this.LocationToColor(p);
                }
            }
        }

        /// <summary>
        /// Overridable to handle mouse move events.
        /// </summary>
        /// <param name="e">MouseEventArgs related to mouse move event.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Determine if the left mouse button is being used to drag the mouse.
            if (MouseButtons.Left == e.Button)
            {
                // Use the point where the mouse button has been pressed.
                Point p = new Point(e.X, e.Y);

                // Test the point to make sure the point lies within the image visible to the user.
                if (this.m_bitmapRect.Contains(p))
                {
                    // Determine the color at that location and set it.
                    this.SelectedColor = this.LocationToColor(p);
                }
            }
        }
    }
}
