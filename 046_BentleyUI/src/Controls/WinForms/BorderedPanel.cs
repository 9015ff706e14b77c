/*
 * Draws a panel whose four sides each have their own border width and color, painted over the
 * normal background. Per-side values live in two four-entry arrays indexed left, top, right,
 * bottom. The per-side properties read and write single entries and request a repaint. The
 * BorderWidth and BorderColor properties write all four entries at once. Painting happens in
 * OnPaintBackground, which the constructor's double-buffered user-paint styles route through a
 * single WM_PAINT pass.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
{
    public class BorderedPanel : Panel
    {
        #region Protected Fields

        /// <summary>
        /// Per-side widths in pixels, indexed 0 left, 1 top, 2 right, 3 bottom. Derived classes can
        /// reach them directly, and every property indexes entries 0 through 3, so the array must
        /// keep four entries.
        /// </summary>
        protected uint[] m_borderWidths;
        /// <summary>
        /// Per-side colors in the same left, top, right, bottom order as m_borderWidths.
        /// Color.Empty on a side suppresses that side's line.
        /// </summary>
        protected Color[] m_borderColors;

        #endregion

        #region Public Properties

        /// <summary>
        /// Write-only shorthand that assigns one width to all four entries; a value of 0 hides
        /// every side.
        /// </summary>
        public uint BorderWidth
        {
            set
            {
                this.m_borderWidths[0] = this.m_borderWidths[1] = this.m_borderWidths[2] = this.m_borderWidths[3] = value;
            }
        }

        /// <summary>
        /// Reads and writes index 0 of m_borderWidths. Setting it invalidates the panel so the new
        /// width shows on the next paint.
        /// </summary>
        public uint BorderLeftWidth
        {
            get { return this.m_borderWidths[0]; }
            set
            {
                this.m_borderWidths[0] = value;
                this.Invalidate();
            }
        }

        public uint BorderTopWidth
        {
            get { return this.m_borderWidths[1]; }
            set
            {
                this.m_borderWidths[1] = value;
                this.Invalidate();
            }
        }

        public uint BorderRightWidth
        {
            get { return this.m_borderWidths[2]; }
            set
            {
                this.m_borderWidths[2] = value;
                this.Invalidate();
            }
        }

        public uint BorderBottomWidth
        {
            get { return this.m_borderWidths[3]; }
            set
            {
                this.m_borderWidths[3] = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Write-only shorthand that assigns one color to all four sides; Color.Empty hides every
        /// border.
        /// </summary>
        public Color BorderColor
        {
            set
            {
                this.m_borderColors[0] = this.m_borderColors[1] = this.m_borderColors[2] = this.m_borderColors[3] = value;
            }
        }

        public Color BorderLeftColor
        {
            get { return this.m_borderColors[0]; }
            set
            {
                this.m_borderColors[0] = value;
                this.Invalidate();
            }
        }

        public Color BorderTopColor
        {
            get { return this.m_borderColors[1]; }
            set
            {
                this.m_borderColors[1] = value;
                this.Invalidate();
            }
        }

        public Color BorderRightColor
        {
            get { return this.m_borderColors[2]; }
            set
            {
                this.m_borderColors[2] = value;
                this.Invalidate();
            }
        }

        public Color BorderBottomColor
        {
            get { return this.m_borderColors[3]; }
            set
            {
                this.m_borderColors[3] = value;
                this.Invalidate();
            }
        }

        #endregion

        #region Constructors/Destructors

        public BorderedPanel()
        {
            // Each side starts one pixel wide, so a new panel shows a thin frame in the default
            // foreground color.
            this.m_borderWidths = new uint[] { 1, 1, 1, 1 };
            this.m_borderColors = new Color[] { DefaultForeColor, DefaultForeColor, DefaultForeColor, DefaultForeColor };

            // avoid flickering...
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Pushes the style flags set just above to the control so they apply right away.
            this.UpdateStyles();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Paints the base background first, then each side whose width is above zero and whose
        /// color is not Color.Empty. This puts the borders over the fill, and child controls paint
        /// over them.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs args)
        {
            base.OnPaintBackground(args);

            if (this.BorderLeftWidth > 0 && Color.Empty != this.BorderLeftColor)
            {
                using (Pen borderLeftPen = new Pen(this.BorderLeftColor, this.BorderLeftWidth))
                {
                    borderLeftPen.Alignment = System.Drawing.Drawing2D.PenAlignment.Right;
                    // ClientRectangle.Bottom is one past the last pixel row, so the line stops at
                    // Bottom - 1. For a 50-pixel-high panel it runs from y 0 to y 49.
                    args.Graphics.DrawLine(borderLeftPen, this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Left, this.ClientRectangle.Bottom - 1); // Left
                }
            }

            if (this.BorderRightWidth > 0 && Color.Empty != this.BorderRightColor)
            {
                using (Pen borderRightPen = new Pen(this.BorderRightColor, this.BorderRightWidth))
                {
                    borderRightPen.Alignment = System.Drawing.Drawing2D.PenAlignment.Left;
                    // Right is also exclusive, so the right border sits at Right - 1: x 99 in a
                    // 100-pixel-wide panel.
                    args.Graphics.DrawLine(borderRightPen, this.ClientRectangle.Right - 1, this.ClientRectangle.Top, this.ClientRectangle.Right - 1, this.ClientRectangle.Bottom - 1); // Right
                }
            }

            if (this.BorderTopWidth > 0 && Color.Empty != this.BorderTopColor)
            {
                using (Pen borderTopPen = new Pen(this.BorderTopColor, this.BorderTopWidth))
                {
                    borderTopPen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                    args.Graphics.DrawLine(borderTopPen, this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Right - 1, this.ClientRectangle.Top); // Top
                }
            }

            if (this.BorderBottomWidth > 0 && Color.Empty != this.BorderBottomColor)
            {
                using (Pen borderBottomPen = new Pen(this.BorderBottomColor, this.BorderBottomWidth))
                {
                    borderBottomPen.Alignment = System.Drawing.Drawing2D.PenAlignment.Outset;
                    // The bottom border runs along row Bottom - 1, from Left to Right.
                    args.Graphics.DrawLine(borderBottomPen, this.ClientRectangle.Left, this.ClientRectangle.Bottom - 1, this.ClientRectangle.Right, this.ClientRectangle.Bottom - 1); // Bottom
                }
            }
        }

        #endregion
    }
}
