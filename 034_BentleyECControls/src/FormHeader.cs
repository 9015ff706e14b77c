using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /*--------------------------------------------------------------------------------------**/
    /// <summary>
    /// A <code>FormHeader</code> is a control that allows a label and an image to be
    /// displayed.  Additionally, the control can be configured to paint the background with
    /// a gradiant from a start color to a stop color.
    /// 
    /// This control is docked to the top by default and sets it's size to 100x70.
    /// </summary>
    /*+===============+===============+===============+===============+===============+======*/
    public class FormHeader : UserControl
        {
        private const string REQUIREDFIELDSYMBOL = "*";
        private int m_imageSpacing = 10;
        private int m_textSpacing = 10;
        private Color m_startColor = SystemColors.ControlLightLight;
        private Color m_endColor = SystemColors.ControlDark;
        private Image m_image = null;
        private LinearGradientMode m_angle;
        private float m_horizontalFillPercent = 100.0F;
        /// <summary>
        /// No public setter exists, so this stays at 100 and only the horizontal percentage can
        /// shrink the gradient.
        /// </summary>
        private float m_verticalFillPercent = 100.0F;
        private System.Windows.Forms.Label m_labelIndicator;

        /// <summary>
        /// Creates an instance of <code>FormHeader</code>.
        /// </summary>
        public FormHeader ()
            {
            /*--------------------------------------------------------------------------------------+
            | Initialize the Required Field Indicator.  It is located at the lower right
            | hand corner.
            +--------------------------------------------------------------------------------------*/
            this.m_labelIndicator = new System.Windows.Forms.Label();
            this.m_labelIndicator.AutoSize = true;
            this.m_labelIndicator.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.m_labelIndicator.BackColor = System.Drawing.Color.Transparent;
            this.m_labelIndicator.Paint += new System.Windows.Forms.PaintEventHandler(this.label_Paint);
            this.m_labelIndicator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            // Anchored Top|Right, so it keeps its distance from the right edge when the header
            // resizes.
            this.m_labelIndicator.Location = new System.Drawing.Point(12, 42);
            this.m_labelIndicator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.m_labelIndicator.Name = "m_label1";
            this.m_labelIndicator.Size = new System.Drawing.Size(129, 13);
            this.m_labelIndicator.TabIndex = 13;
            this.m_labelIndicator.Text = LocalizedStrings.OpenRepositoryForm_RequiredField;
            Controls.Add(m_labelIndicator);

            this.Size = new Size ( 100, 70 );
            this.Dock = DockStyle.Top;
            this.DoubleBuffered = true;
            // ResizeRedraw repaints the whole control on resize, which the gradient needs because
            // it is stretched to the client size.
            this.ResizeRedraw = true;           
            }

        /// <summary>
        /// Get or set the text of the header.
        /// </summary>
        public string Label
            {
            get
                {
                return Text;
                }
            set
                {
                Text = value;
                Invalidate();
                }
            }

        public bool IndicatorVisible
            {
            get
                {
                return m_labelIndicator.Visible;
                }
            set
                {
                m_labelIndicator.Visible = value;
                }
            }

        /// <summary>
        /// Gets or sets an <see cref="Image"/> to display in the header.  The image
        /// will be left aligned vertically centered.
        /// </summary>
        public Image Image
            {
            get
                {
                return m_image;
                }
            set
                {
                m_image = value;
                // The header only grows to fit a taller image. It never shrinks back when the
                // image is cleared.
                if ( ( m_image != null ) && ( m_image.Height > Height ) )
                    {
                    Height = m_image.Height;
                    }
                Invalidate();
                }
            }

        /// <summary>
        /// Gets or sets the start <see cref="Color"/> of the gradient displayed behind this control.
        /// </summary>
        public Color GradientStartColor
            {
            get
                {
                return m_startColor;
                }
            set
                {
                m_startColor = value;
                Invalidate();
                }
            }

        /// <summary>
        /// Gets or sets the end <see cref="Color"/> of the gradient displayed behind this control.
        /// </summary>
        public Color GradientEndColor
            {
            get
                {
                return m_endColor;
                }
            set
                {
                m_endColor = value;
                Invalidate();
                }
            }

        /// <summary>
        /// Gets or sets the angle of the linear gradiant.
        /// </summary>
        public LinearGradientMode GradientAngle
            {
            get
                {
                return m_angle;
                }
            set
                {
                m_angle = value;
                Invalidate();
                }
            }

        /// <summary>
        /// Gets or sets the amount, in percent, of the form to paint horizontally using the gradiant scheme.
        /// </summary>
        public float HorizontalFillPercent
            {
            get
                {
                return m_horizontalFillPercent;
                }
            set
                {
                // Values outside 0 to 100 are ignored silently and leave the old value in place.
                if ( value >= 0.0 && value <= 100.0 )
                    {
                    m_horizontalFillPercent = value;
                    Invalidate();
                    }
                }
            }

        /// <summary>
        /// Draws a raised 3D line along the bottom of the control.
        /// </summary>
        /// <param name="graphics"><see cref="Graphics"/> to draw with.</param>
        protected void Draw3dLine ( Graphics graphics )
            {
            // The rectangle starts at y = Height with zero height, so the border is drawn on the
            // bottom edge.
            ControlPaint.DrawBorder3D ( graphics, 0, Height, Width, 0, Border3DStyle.RaisedInner );
            }

        /// <summary>
        /// Draws the text of the control.
        /// </summary>
        /// <param name="g"><see cref="Graphics"/> to draw with.</param>
        protected void DrawText ( Graphics g )
            {
            /*--------------------------------------------------------------------------------------+
            | Draw the text starting on the top left with text padding between image and text.
            +--------------------------------------------------------------------------------------*/
            int y, x2;

            /*--------------------------------------------------------------------------------------+
            | Calculate the y center vertical since when there is enough room for three lines
            | two are never rendered.
            +--------------------------------------------------------------------------------------*/
            Rectangle rect = this.ClientRectangle;
            // Centres a block three font-heights tall. For example, a height of 70 with a 13-pixel
            // font gives y = (70 - 39) / 2 = 15. If the text overflows, y can go negative.
            y = (rect.Height - Font.Height * 3) / 2;

            /*--------------------------------------------------------------------------------------+
            | Calculate the start position of the text from the image size.
            +--------------------------------------------------------------------------------------*/
            x2 = m_imageSpacing;
            // The text starts after the image plus spacing. For example, a 48-pixel image gives x
            // = 10 + 48 + 10 = 68.
            if ( Image != null )
                x2 += Image.Width + m_textSpacing;

            /*--------------------------------------------------------------------------------------+
            | Since possible three lines, reserve area.
            +--------------------------------------------------------------------------------------*/
            Rectangle display = new Rectangle ( x2, y, ClientRectangle.Width - x2, ClientRectangle.Height - y );
            g.DrawString (Text, Font, new SolidBrush (ForeColor), display);
            }

        /// <summary>
        /// Draws an image on the left side of the header, vertically centered.
        /// </summary>
        /// <param name="g"><see cref="Graphics"/> to draw with.</param>
        protected void DrawImage ( Graphics g )
            {
            /*--------------------------------------------------------------------------------------+
            | Draw the image on the left, center vertically.
            +--------------------------------------------------------------------------------------*/
            g.DrawImage (Image, m_imageSpacing, (Height - m_image.Height) / 2);
            }

        /// <summary>
        /// Draws the gradient.
        /// </summary>
        /// <param name="g"><see cref="Graphics"/> to draw with.</param>
        protected void DrawBackground ( Graphics g )
            {
            // The catch suppresses drawing errors, for example a LinearGradientBrush built from a
            // zero-size rectangle when the control is minimised or a percentage is 0.
            try
                {
                Rectangle rect = this.ClientRectangle;
                // At 50% of a 200-pixel width the gradient covers 100 pixels, and BackColor fills
                // the rest.
                int width = (int) ( rect.Width * ( m_horizontalFillPercent / 100f ) );
                int height = (int) ( rect.Height * ( m_verticalFillPercent / 100f ) );

                /*--------------------------------------------------------------------------------------+
                | If either horizontal or vertical fill less than 100%, fill background for us there is
                | an "edge" that still needs painted.
                +--------------------------------------------------------------------------------------*/
                if ( m_horizontalFillPercent < 100.0F || m_verticalFillPercent < 100.0F )
                    {
                    using ( Brush back = new SolidBrush ( BackColor ) )
                        {
                        g.FillRectangle ( back, rect.X, rect.Y, rect.Width, rect.Height );
                        }
                    }

                /*--------------------------------------------------------------------------------------+
                | On vertical axis have from top to height % of form, going left to width % of form.
                +--------------------------------------------------------------------------------------*/
                Rectangle brushloc = new Rectangle ( rect.Location, new Size ( width, height ) );
                using ( Brush brush = new LinearGradientBrush ( brushloc, GradientStartColor, GradientEndColor, m_angle ) )
                    {
                    g.FillRectangle ( brush, rect.X, rect.Y, width, height );
                    }
                }
            catch
                { }
            }

        /// <summary>
        /// Fills the entire client area of the <see cref="FormHeader"/>.
        /// </summary>
        /// <param name="pevent">Contains paint information passed from <see cref="Control.OnPaint"/>.</param>
        protected override void OnPaintBackground ( PaintEventArgs pevent )
            {
            // Replaces the default background painting completely. BackColor shows only where the
            // fill is below 100%.
            DrawBackground ( pevent.Graphics );
            }

        /// <summary>
        /// Paints the control.
        /// </summary>
        /// <param name="e">A <see cref="PaintEventArgs"/> that contains information about the event.</param>
        protected override void OnPaint ( PaintEventArgs e )
            {
            Draw3dLine ( e.Graphics );
            DrawText ( e.Graphics );
            if ( Image != null )
                {
                DrawImage ( e.Graphics );
                }
            }

        private void label_Paint ( object sender, PaintEventArgs e )
            {
            Label lbl = sender as Label;

            e.Graphics.DrawString ( "*", SystemFonts.DialogFont, Brushes.Red, lbl.ClientRectangle );
            }
        }
    }
