using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// The header on a control that renders a gradient back ground with a bitmap and a label.
    /// </summary>
    public class FormHeader : UserControl
        {
        #region Constructor

        /// <summary>
        /// Constructs the <see cref="FormHeader"/>.
        /// </summary>
        public FormHeader()
            {
            // Configure the required field symbol and position it on the page.
            m_labelIndicator = new Label ();
            m_labelIndicator.AutoSize = true;
            // The 8-pixel left padding keeps the text clear of the asterisk that label_Paint draws
            // at the label's left edge.
            m_labelIndicator.Padding = new Padding(8, 0, 0, 0);
            m_labelIndicator.BackColor = Color.Transparent;
            m_labelIndicator.Paint += new PaintEventHandler (this.label_Paint);
            // Anchored top-right, so the indicator keeps its distance from the right edge as the
            // docked header widens.
            m_labelIndicator.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            m_labelIndicator.Location = new System.Drawing.Point(12, 42);
            m_labelIndicator.TextAlign = ContentAlignment.MiddleRight;
            m_labelIndicator.Name = "m_label1";
            m_labelIndicator.Size = new System.Drawing.Size(129, 13);
            m_labelIndicator.TabIndex = 13;
            m_labelIndicator.Text = Bentley.EC.Controls.LocalizedStrings.OpenRepositoryForm_RequiredField;

        // Add the required field indicator to the header
            Controls.Add (m_labelIndicator);

        // Size and position the header.
            Size = new Size(100, 70);
            // Docked to the top, the header's width follows its parent; only the height of 70 set
            // above stays in effect.
            Dock = DockStyle.Top;
            DoubleBuffered = true;
            // Repaint the whole header on resize, since the gradient and the text position depend
            // on the size.
            ResizeRedraw = true;
            }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the label that is displayed in center of the header.
        /// </summary>
        public string Label
            {
            get { return Text; }

            set
                {
                // Label is the control's Text; setting it repaints the header.
                Text = value;
                Invalidate ();
                }
            }

        /// <summary>
        /// Gets or sets weather or not to show the required field indicator (*).
        /// </summary>
        public bool IndicatorVisible
            {
            get { return m_labelIndicator.Visible; }
            set { m_labelIndicator.Visible = value; }
            }

        /// <summary>
        /// Gets or sets the image that is displayed on the left side of the header. 
        /// The height of the header will automatically adjust to accommodate a larger image.
        /// </summary>
        public Image Image
            {
            get { return m_image; }

            set
                {
                m_image = value;

                // Height only grows to fit a taller image; a smaller image or null leaves the
                // height as it is.
                if (m_image != null && m_image.Height > Height)
                    Height = m_image.Height;

                Invalidate ();
                }
            }

        /// <summary>
        /// Gets or sets the start color of the gradient background.
        /// </summary>
        public Color GradientStartColor
            {
            get { return m_startColor; }

            set
                {
                m_startColor = value;
                Invalidate ();
                }
            }

        /// <summary>
        /// Gets or sets the end color of the gradient background.
        /// </summary>
        public Color GradientEndColor
            {
            get { return m_endColor; }

            set
                {
                m_endColor = value;
                Invalidate ();
                }
            }

        /// <summary>
        /// Gets or sets the angle of the gradient background.
        /// </summary>
        public LinearGradientMode GradientAngle
            {
            get { return m_angle; }

            set
                {
                m_angle = value;
                Invalidate ();
                }
            }

        /// <summary>
        /// Gets or sets the percent of the background shaded. 
        /// Reducing this number will allow the Back Color of the control to be the 
        /// dominant color in the control, all though it will remain behind the gradient image
        /// in regions being shaded.
        /// <remarks>This value should be between 0 and 100.
        /// The default value is 100.</remarks>
        /// </summary>
        public float HorizontalFillPercent
            {
            get { return m_horizontalFillPercent; }

            set
                {
                // Values outside 0 to 100 are ignored and the previous value stays.
                if (value >= 0 && value <= 100)
                    {
                    m_horizontalFillPercent = value;
                    Invalidate ();
                    }
                }
            }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Draws the 3D highlight along the bottom of the header.
        /// </summary>
        protected void Draw3dLine (Graphics graphics)
            {
            ControlPaint.DrawBorder3D (graphics, 0, Height, Width, 0, Border3DStyle.RaisedInner);
            }

        /// <summary>
        /// Draws the text in the header.
        /// </summary>
        protected void DrawText (Graphics g)
            {
            //Get measurements
            Rectangle clientRect = ClientRectangle;
            int x, y, padding;
            // Centres a band three font lines tall; e.g. height 70 and a font height of 13 give y
            // = (70 - 39) / 2 = 15.
            y = (clientRect.Height - (Font.Height * 3)) / 2;
            padding = m_imageSpacing;

            if (Image != null)
                padding += Image.Width + m_textSpacing;

            // Text starts after the image and both spacings; e.g. a 32-wide image gives x = 10 +
            // 32 + 10 = 52, and no image gives 10.
            x = padding;

            Rectangle rectangle = new Rectangle (x, y, (ClientRectangle.Width - x), ClientRectangle.Height - y);

            //Draw string
            g.DrawString (Text, Font, new SolidBrush (ForeColor), rectangle);
            }

        /// <summary>
        /// Draws the image in the header.
        /// </summary>
        protected void DrawImage (Graphics g)
            {
            // Centred vertically; e.g. a 48-high image in a 70-high header is drawn at y = 11.
            g.DrawImage (Image, m_imageSpacing, (Height - m_image.Height) / 2);
            }

        /// <summary>
        /// Draws the gradient.
        /// </summary>
        protected void DrawBackground (Graphics g)
            {
            try
                {
                Rectangle rectangle = ClientRectangle;

                // The gradient covers this fraction of the client area; e.g. 300 wide at 50
                // percent gives a 150-wide gradient.
                int width = (int)(rectangle.Width * (m_horizontalFillPercent / 100));
                int height = (int)(rectangle.Height * (m_verticalFillPercent / 100));

                // Draw solid background to non shaded region.
                if (m_horizontalFillPercent < 100 || m_verticalFillPercent < 100)
                    {
                    using (Brush backgroundBrush = new SolidBrush (BackColor))
                        {
                        g.FillRectangle (backgroundBrush,
                            rectangle.X,
                            rectangle.Y,
                            rectangle.Width,
                            rectangle.Height);
                        }
                    }

                Rectangle gradientRegion = new Rectangle (rectangle.Location, new Size (width, height));

                // Draw gradient background
                using (Brush gradientBackground =
                    new LinearGradientBrush (gradientRegion, GradientStartColor, GradientEndColor, m_angle))
                    {
                    g.FillRectangle (gradientBackground,
                        rectangle.X,
                        rectangle.Y,
                        width,
                        height);
                    }
                }

            catch
                {
                // The gradient brush was probably too big so just don't fill the background with
                // a gradient. It should stay it's default color. Accepting color changed events when
                // the control size is 0 will automatically try to do this.
                }
            }

        #endregion

        #region Overrides

        /// <summary>
        /// On Paint Background.
        /// </summary>
        protected override void OnPaintBackground (PaintEventArgs pevent)
            {
            // The base background painting is not called; DrawBackground paints the whole
            // background.
            DrawBackground (pevent.Graphics);
            }

        /// <summary>
        /// On Paint.
        /// </summary>
        protected override void OnPaint (PaintEventArgs e)
            {
            // The line and text are drawn before the image, so the image sits on top where they
            // overlap.
            Draw3dLine (e.Graphics);
            DrawText (e.Graphics);

            if (Image != null)
                DrawImage (e.Graphics);
            }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Draws the required field symbol in the indicator.
        /// </summary>
        private void label_Paint (object sender, PaintEventArgs e)
            {
            Label label = sender as Label;

            // Brush that will draw the star in the cross hairs ( *). 
            e.Graphics.DrawString ("*", SystemFonts.DialogFont, Brushes.Red, label.ClientRectangle);
            }

        #endregion

        #region Private Variables

        private Label m_labelIndicator;
        private Image m_image;
        private LinearGradientMode m_angle;
        private int m_imageSpacing = 10;
        private int m_textSpacing = 10;
        private Color m_startColor = SystemColors.ControlLightLight;
        private Color m_endColor = SystemColors.ControlDark;
        private float m_horizontalFillPercent = 100.0f;
        private float m_verticalFillPercent = 100.0f;
        private const string REQUIREDFIELDSYMBOL = "*";

        #endregion
        }
    }
