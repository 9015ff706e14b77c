/*
 * Provides a WinForms user control that stores a minimum and maximum location plus an arbitrary
 * backing object, and paints itself as two square end blocks joined by a narrow bar. The two
 * locations are only held for callers, and painting never reads them. Painting depends only on the
 * control's size, orientation, border, custom color and selected flag. Changing the color,
 * selected flag or border invalidates the control so that OnPaint redraws it, and every paint also
 * resets the control's Region to the drawn outline.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Bentley.UI.Controls.WinForms
    {
    internal class SliderControl : UserControl
        {
        #region Member Variables

        /// <summary>
        /// Chooses which branch of DrawSlider runs; a value other than Horizontal or Vertical
        /// leaves the control unpainted.
        /// </summary>
        private Orientation     m_orientation;
        private double          m_sliderMinLocation;
        private double          m_sliderMaxLocation;
        /// <summary>
        /// Stored as given and returned by BackingObject; nothing in this class reads it.
        /// </summary>
        private object          m_backingObject;
        private bool            m_selected;
        /// <summary>
        /// Inset in pixels between an end block's outer square and the inner square that gets
        /// filled; a border of 1 on a 10-pixel block leaves an 8-pixel fill.
        /// </summary>
        private int             m_border = 1;
        /// <summary>
        /// Color.Empty means no custom fill is drawn.
        /// </summary>
        private Color           m_customThumbColor = Color.Empty;
        #endregion Member Variables

        #region Constructors
        public SliderControl(System.Windows.Forms.Orientation orientation, double minLocation, double maxLocation, object backingObject)
            {
            // The check rejects only values at or below -1.0, so a value such as -0.5 passes.
            if (-1.0 >= minLocation)
                throw new System.ArgumentException("minLocation should be non-negative");
                
            if (-1.0 >= maxLocation)
                throw new System.ArgumentException("maxLocation should be non-negative");
                
            m_backingObject     = backingObject;
            m_orientation       = orientation;
            m_sliderMaxLocation = maxLocation;
            m_sliderMinLocation = minLocation;
            Margin              = new Padding(0);
            BackColor           = SystemColors.Control;
            // Buffering makes the several fills and borders drawn per paint appear at once.
            this.DoubleBuffered = true;
            }
        #endregion Constructors


        #region Properties

        /// <summary>
        /// Gets / sets the minimum location of slider thumb.
        /// </summary>
        public double MinLocation
            {
            get { return m_sliderMinLocation; }
            // Stored without a range check or Invalidate, since the drawing does not depend on it.
            set { m_sliderMinLocation = value; }
            }

        /// <summary>
        /// Gets / sets the maximum location of slider thumb.
        /// </summary>
        public double MaxLocation
            {
            get { return m_sliderMaxLocation; }
            set { m_sliderMaxLocation = value; }
            }

        /// <summary>
        /// Gets the object associated with this slider control.
        /// </summary>
        public object BackingObject
            {
            get { return m_backingObject; }
            }

        /// <summary>
        /// Gets or sets the custom color for the thumb.
        /// </summary>
        public Color CustomThumbColor
            {
            get
                {
                return m_customThumbColor;
                }
            set
                {
                // Repaints only on an actual change; setting Color.Empty again removes the fill on
                // the next paint.
                if (value != m_customThumbColor)
                    {
                    m_customThumbColor = value;
                    Invalidate();
                    }
                }
            }

        /// <summary>
        /// When true, DrawSlider fills the inner square of one end block with the system highlight
        /// brush.
        /// </summary>
        public bool Selected
            {
            get
                {
                return m_selected;
                }
            set
                {
                if (value != m_selected)
                    {
                    m_selected = value;
                    Invalidate();
                    }
                }
            }

        /// <summary>
        /// Gets or sets the min vertical border thickness between the highlighted and normal rect  
        /// </summary>
        public int Border
            {
            get
                {
                return m_border;
                }
            set
                {
                // Negative or unchanged values are ignored silently, with no exception and no
                // repaint.
                if (0 <= value && value != m_border)
                    {
                    m_border = value;
                    Invalidate();
                    }
                }
            }

        #endregion Properties


        #region Overridden Methods
        protected override void OnPaint(PaintEventArgs e)
            {
            DrawSlider(e.Graphics);
            }

        #endregion Overridden Methods


        //---------------------------------------------------------------------
        // Draws the slider control: two thumbs joined by a thin track, laid
        // out horizontally or vertically according to the orientation.
        //---------------------------------------------------------------------
        private void DrawSlider(System.Drawing.Graphics graphics)
            {
            GraphicsPath gp = new GraphicsPath();
            
            if (Orientation.Horizontal == m_orientation)
                {
                // End blocks are squares whose side is the control height. For example, Width 100,
                // Height 10 and border 1 give a left block at (0,0,10,10) with inner (1,1,8,8) and
                // a right block at (90,0,10,10).
                Rectangle rect0_1 = new Rectangle(0, 0, this.Height, this.Height);
                Rectangle rect0_2 = new Rectangle(m_border, m_border, this.Height - 2 * m_border, this.Height - 2 * m_border);
                
                Rectangle rect2_1 = new Rectangle(this.Width - this.Height, 0, this.Height, this.Height);
                Rectangle rect2_2 = new Rectangle(this.Width - this.Height + m_border, m_border, this.Height - 2 * m_border, this.Height - 2 * m_border);
                // A 2-pixel track centred vertically fills the gap between the blocks; in that
                // example it is (10,4,80,2).
                Rectangle rect1 = new Rectangle(this.Height, (this.Height - 2) / 2, this.Width - 2 * this.Height, 2);

                gp.AddRectangle(rect0_1);
                gp.CloseFigure();

                gp.AddRectangle(rect1);
                gp.CloseFigure();

                gp.AddRectangle(rect2_1);
                gp.CloseFigure();

                // In horizontal layout the custom color fills the left block and the selection
                // highlight fills the right one.
                if (Color.Empty != m_customThumbColor)
                    {
                    SolidBrush drawBrush = new SolidBrush(m_customThumbColor);
                    graphics.FillRectangle(drawBrush, rect0_2);
                    }

                if (m_selected)
                    {
                    graphics.FillRectangle(SystemBrushes.Highlight, rect2_2);
                    }

                // The region is rebuilt on every paint from the three rectangles, so pixels
                // outside the blocks and track are neither drawn nor hit-tested, and the control
                // follows size changes.
                this.Region = new Region(gp);
                // Draw the control using the local color settings.
                ControlPaint.DrawBorder(graphics, rect0_1, Color.White, ButtonBorderStyle.Solid);
                ControlPaint.DrawBorder(graphics, rect2_1, Color.White, ButtonBorderStyle.Solid);

                // Draw the 3D border for raised edges
                // Right and Bottom edges
                ControlPaint.DrawBorder3D(graphics, rect0_1.X, rect0_1.Y, rect0_1.Width, rect0_1.Height, Border3DStyle.Raised, Border3DSide.Right | Border3DSide.Bottom);
                // The thin track gets only a raised bottom edge, while each block gets right and
                // bottom edges.
                ControlPaint.DrawBorder3D(graphics, rect1.X, rect1.Y, rect1.Width, rect1.Height, Border3DStyle.Raised, Border3DSide.Bottom);
                ControlPaint.DrawBorder3D(graphics, rect2_1.X, rect2_1.Y, rect2_1.Width, rect2_1.Height, Border3DStyle.Raised, Border3DSide.Right | Border3DSide.Bottom);
                }
            else if(Orientation.Vertical == m_orientation)
                {
                Rectangle rect0_1 = new Rectangle(0, 0, this.Width, this.Width);
                // rect0_1 is the top block, but rect0_2 sits inside the bottom block and rect2_2
                // inside the top one. So in vertical layout the custom color fills the bottom
                // block and the highlight fills the top block.
                Rectangle rect0_2 = new Rectangle(m_border, this.Height - this.Width + m_border, this.Width - 2 * m_border, this.Width - 2 * m_border);

                Rectangle rect2_1 = new Rectangle(0, this.Height - this.Width, this.Width, this.Width);
                Rectangle rect2_2 = new Rectangle(m_border, m_border, this.Width - 2 * m_border, this.Width - 2 * m_border);
                // The vertical track is 2 pixels wide, centred horizontally, and runs from the top
                // block's lower edge to the bottom block's upper edge.
                Rectangle rect1 = new Rectangle((this.Width - 2) / 2, this.Width, 2, this.Height - 2 * this.Width);

                gp.AddRectangle(rect0_1);
                gp.CloseFigure();

                gp.AddRectangle(rect1);
                gp.CloseFigure();

                gp.AddRectangle(rect2_1);
                gp.CloseFigure();

                if (Color.Empty != m_customThumbColor)
                    {
                    SolidBrush drawBrush = new SolidBrush(m_customThumbColor);
                    graphics.FillRectangle(drawBrush, rect0_2);
                    }

                if (m_selected)
                    {
                    graphics.FillRectangle(SystemBrushes.Highlight, rect2_2);
                    }

                this.Region = new Region(gp);
                // Draw the control using the local color settings.
                ControlPaint.DrawBorder(graphics, rect0_1, Color.White, ButtonBorderStyle.Solid);
                ControlPaint.DrawBorder(graphics, rect2_1, Color.White, ButtonBorderStyle.Solid);

                // Draw the 3D border for raised edges
                // Right and Bottom edges
                ControlPaint.DrawBorder3D(graphics, rect0_1.X, rect0_1.Y, rect0_1.Width, rect0_1.Height, Border3DStyle.Raised, Border3DSide.Right | Border3DSide.Bottom);
                // In vertical layout the track's raised edge is on its right side instead of its
                // bottom.
                ControlPaint.DrawBorder3D(graphics, rect1.X, rect1.Y, rect1.Width, rect1.Height, Border3DStyle.Raised, Border3DSide.Right);
                ControlPaint.DrawBorder3D(graphics, rect2_1.X, rect2_1.Y, rect2_1.Width, rect2_1.Height, Border3DStyle.Raised, Border3DSide.Right | Border3DSide.Bottom);
                }
            }
        }
}
