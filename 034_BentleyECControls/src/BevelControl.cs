/*
 * Draws a bevelled edge in one of several layouts (box, frame, a single top, bottom, left or right
 * line, or a design-time spacer) over a label's normal painting. OnPaint picks the layout from
 * BevelType, and each drawing helper gets its two colours from GetPen, so BevelStyle decides which
 * colour goes on which side. Every pen is created per paint and disposed right after use. Each
 * property setter calls Refresh, so a change is redrawn at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace Bentley.EC.Controls
    {
    /// <summary>
    ///  This class is for bevel Control, basically adds shadow effect when in run-time
    /// </summary>
    public class BevelControl : Label
        {
        #region Data Members
        /// <summary>
        /// Any style other than Lowered is drawn as raised, because GetPen only tests for Lowered.
        /// </summary>
        private BevelStyle _bevelStyle;
        private BevelType _bevelType;
        private Color _shadowColor=System.Drawing.SystemColors.ButtonShadow;
        private Color _highlightColor=System.Drawing.SystemColors.ButtonHighlight;

        #endregion
        #region Constructor
       /// <summary>
       /// Constructs Bevel Control Class
       /// </summary>
        public BevelControl()
        :base()
            {
            // UserPaint makes OnPaint do the drawing, and ResizeRedraw repaints on every resize
            // because all coordinates come from Width and Height. SupportsTransparentBackColor
            // lets a parent set BackColor to Transparent.
            this.SetStyle(
                     ControlStyles.UserPaint |
                     ControlStyles.ResizeRedraw |
                     ControlStyles.SupportsTransparentBackColor |
                    ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
            }
        #endregion
        #region Methods
        /// <summary>
        /// Gets pen for the shadow and highlight colors
        /// </summary>
        protected virtual Pen GetPen(int index)
            {
            // Index 0 is the first-drawn edge (top/left) and any other index is the second edge.
            // For Lowered, index 0 gives the shadow colour and index 1 the highlight; any other
            // style swaps them. The caller owns the returned Pen and must dispose it.
            Color color=Color.Black;
            if(index.Equals(0))
                {
                color= (_bevelStyle.Equals(BevelStyle.Lowered))?_shadowColor :_highlightColor;
                }
            else
                {
                color=(_bevelStyle.Equals(BevelStyle.Lowered))?_highlightColor:_shadowColor;
                }
            return new Pen(color);
            }
     /// <summary>
     /// This functions draws the Box with Bevel effect
     /// </summary>
        protected virtual void BevelRect(Graphics graphics, Rectangle rect)
            {
            // The shadow-side pen draws the left and top edges, and the opposite pen draws the
            // right and bottom edges, so a Lowered box looks sunken.
            using(Pen shadowPen = GetPen(0))
            {
            graphics.DrawLine(shadowPen, rect.Left, rect.Bottom,
                    rect.Left, rect.Top);
            graphics.DrawLine(shadowPen, rect.Left, rect.Top,
                    rect.Right, rect.Top);
            }
            using(Pen highlightPen = GetPen(1))
            {
            graphics.DrawLine(highlightPen, rect.Right, rect.Top,
                    rect.Right, rect.Bottom);
            graphics.DrawLine(highlightPen, rect.Right, rect.Bottom,
                    rect.Left, rect.Bottom);
                    }
            }
        /// <summary>
        /// Draws the frame for the box
        /// </summary>
        protected virtual void FrameRect(Graphics graphics, Rectangle rect)
            {
            using(Pen highlightPen = GetPen(1))
            {
            graphics.DrawRectangle(highlightPen, rect);
            }
            // The second rectangle is the first one shifted one pixel up and left with the same
            // size. The two outlines overlap offset by a pixel, giving a two-tone engraved frame.
            rect = new Rectangle(rect.Left - 1,
                        rect.Top - 1, rect.Width, rect.Height);
            using(Pen shadowPen = GetPen(0))
            {
            graphics.DrawRectangle(shadowPen, rect);
            }
            }
        /// <summary>
        /// Draws a Bevel Line
        /// </summary>
        protected virtual void BevelLine(Pen pen, Graphics graphics, int startX, int startY, int endX, int endY)
            {
            graphics.DrawLine(pen, startX, startY, endX, endY);
            }
        /// <summary>
        /// Draws a dotted spacer rectangle
        /// </summary>
        protected virtual void SpacerRect(Graphics graphics, Rectangle rect)
            {
            // Dotted black outline used only as a visual placeholder; OnPaint calls it in design
            // mode only.
            using(Pen pen=new Pen(Color.Black))
                {
                pen.DashStyle=DashStyle.Dot;
                graphics.DrawRectangle(pen, rect);
                }
            }
        #endregion
        #region Event Handler
        protected override void OnPaint(PaintEventArgs e)
            {
            // The base Label paint runs first so text and background sit under the bevel lines.
            base.OnPaint(e);
            switch (_bevelType)
                {
                case BevelType.Box:
                    // With Padding 3,0,3,0 and Width 388, the rectangle starts at x 3 and is 382
                    // wide, so its right edge is at 385 and the line is inset from both sides.
                    // Height minus one keeps the bottom edge inside the control.
                    BevelRect(e.Graphics, new Rectangle(Padding.Left, Padding.Top, Width-Padding.Size.Width,Height -1));
                    break;
                case BevelType.Frame :
                    FrameRect(e.Graphics, new Rectangle(1, 1, Width - 2, Height - 2));
                    break;
                case BevelType.TopLine:
                    // Each line layout draws two adjacent one-pixel lines, first with pen 0 and
                    // then with pen 1, so a two-pixel-tall control shows a complete groove or
                    // ridge.
                    using (Pen pen = GetPen(0))
                        {
                        BevelLine(pen, e.Graphics, 0, 0, Width, 0);
                        }
                    using(Pen pen = GetPen(1))
                        {
                        BevelLine(pen, e.Graphics, 0, 1, Width, 1);
                        }
                    break;
                case BevelType.BottomLine:
                    using (Pen pen = GetPen(0))
                        {
                        // The two lines use the last two pixel rows, Height-2 and Height-1, so
                        // they stay inside the client area.
                        BevelLine(pen, e.Graphics, 0, Height - 2, Width, Height - 2);
                        }
                    using(Pen pen = GetPen(1))
                        {
                        BevelLine(pen, e.Graphics, 0, Height - 1, Width, Height - 1);
                        }
                    break;
                case BevelType.LeftLine:
                    using (Pen pen = GetPen(0))
                        {
                        BevelLine(pen, e.Graphics, 0, 0, 0, Height);
                        }
                    using(Pen pen = GetPen(1))
                        {
                        BevelLine(pen, e.Graphics, 1, 0, 1, Height);
                        }
                    break;
                case BevelType.RightLine:
                    using (Pen pen = GetPen(0))
                        {
                        // The two lines use the last two pixel columns, Width-2 and Width-1.
                        BevelLine(pen, e.Graphics, Width - 2, 0, Width - 2, Height);
                        }
                    using(Pen pen = GetPen(1))
                        {
                        BevelLine(pen, e.Graphics, Width - 1, 0, Width - 1, Height);
                        }
                    break;
                case BevelType.Spacer:
                {
                // At run time a Spacer paints nothing beyond the base label, so it only takes up
                // space.
                if(DesignMode)
                    {
                    SpacerRect(e.Graphics, new Rectangle(0, 0, Width - 1, Height - 1));
                    }
                }
                    break;
                default: break;
                }
            }
        #endregion
        #region Properties
        [Category("Bevel"),
        Description("How to draw edge")]
        public BevelStyle BevelStyle
            {
            get { return _bevelStyle; }
            // Refresh invalidates the control and repaints it at once so the new setting shows
            // immediately.
            set { _bevelStyle = value; Refresh(); }
            }

        [Category("Bevel"),
        Description("Where to draw edge")]
        public BevelType BevelType
            {
            get { return _bevelType; }
            set { _bevelType = value; Refresh(); }
            }
        [Browsable(true),
        Category("Bevel")]
        public Color HighlightColor
            {
            get { return _highlightColor; }
            set { _highlightColor = value; Refresh(); }
            }

        [Browsable(true),
        Category("Bevel")]
        public Color ShadowColor
            {
            get { return _shadowColor; }
            set { _shadowColor = value; Refresh(); }
            }
        #endregion
        }
    }
