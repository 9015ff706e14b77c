using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// A plain swatch filling its client area with one colour inside a one-pixel sunken border.
    /// </summary>
    public class ColorDisplay : System.Windows.Forms.Control
        {
        private System.Drawing.Bitmap               m_colorBitmap;
        private System.Drawing.Color                m_baseColor;        // The color that the the control displays

        /// <summary>
        /// Creates a new instance of the ColorDisplay control
        /// </summary>
        public ColorDisplay (System.Drawing.Color baseColor) : base ()
            {
            m_baseColor = baseColor;
            // Opaque painting relies on the cached bitmap covering the whole control.
            SetStyle (
                ControlStyles.UserPaint |
                ControlStyles.Opaque |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);
            }

        /// <summary>
        /// Gets or sets the color that the control displays
        /// </summary>
        public System.Drawing.Color Color
            {
            get { return m_baseColor; }
            set
                {
                m_baseColor = value;
                // The bitmap is built from the client size at this moment; it is not rebuilt on
                // resize.
                CreateBitmap ();
                Invalidate ();              // Causes control repaint
                }
            }


        /// <summary>
        /// Creates the bitmap that the color is drawn upon
        /// </summary>
        public Bitmap CreateBitmap ()
            {
            System.Drawing.Bitmap colorBitmap = new System.Drawing.Bitmap (ClientSize.Width, ClientSize.Height);
            using (System.Drawing.Graphics graphicsContext = Graphics.FromImage (colorBitmap))
                {
                System.Drawing.Pen lt = System.Drawing.Pens.White;
                System.Drawing.Pen md = System.Drawing.Pens.Gray;

                graphicsContext.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                System.Drawing.Rectangle drawingRect = ClientRectangle;

                // Gray top and left edges with white bottom and right give a sunken look.
                graphicsContext.DrawLine (md, 0, 0, ClientSize.Width - 1, 0);
                graphicsContext.DrawLine (md, 0, 0, 0, ClientSize.Height - 1);
                graphicsContext.DrawLine (lt, 0, ClientSize.Height - 1, ClientSize.Width, ClientSize.Height - 1);
                graphicsContext.DrawLine (lt, ClientSize.Width - 1, 0, ClientSize.Width - 1, ClientSize.Height - 1);
                // The colour fills only the area inside the border.
                drawingRect.Inflate (-1, -1);

                SolidBrush colorBrush = new SolidBrush (m_baseColor);
                graphicsContext.FillRectangle (colorBrush, drawingRect);
                }
            m_colorBitmap = colorBitmap;
            return colorBitmap;
            }


        /// <summary>
        /// Called when the control needs to be redrawn
        /// </summary>
        /// <param name="e">The paint event arguements</param>
        protected override void OnPaint (System.Windows.Forms.PaintEventArgs e)
            {
            // Painted at the origin without scaling, so the cached bitmap must exist before the
            // first paint.
            e.Graphics.DrawImageUnscaled (m_colorBitmap, 0, 0);
            }
        }
    }
