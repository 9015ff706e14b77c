/*
 * A flat, owner-drawn button face whose look is driven by a single state field. The mouse handlers
 * move that field between Normal, Hot and Pressed and call Invalidate, and OnPaint then draws a
 * background chosen from that state, the centred image and the border sides in that order.
 * Left-button presses capture the mouse, so the pressed look follows the pointer in and out of the
 * bounds until release. Hot and Normal can fall back to a flat fill of the background colour
 * through HotTracking and IsTransparent.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using VisualStyles = System.Windows.Forms.VisualStyles;
using Drawing2D = System.Drawing.Drawing2D;

namespace Bentley.EC.Controls
{
    internal class TransparentButton : Control
    {
        #region Construction
        public TransparentButton()
        {
            // UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint, and
            // ResizeRedraw repaints the whole face on resize so the gradient and centred image
            // stay aligned.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            // Lets BackColor be Color.Transparent; DrawBackground then fills with the parent's
            // colour instead.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // Double buffering keeps the frequent Invalidate calls from the mouse handlers from
            // flickering.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            m_toolTip = new ToolTip();
            m_toolTip.Active = true;

            // All four sides start enabled; these auto-properties do not invalidate, so a change
            // shows on the next repaint.
            DrawLeftBorder = true;
            DrawTopBorder = true;
            DrawRightBorder = true;
            DrawBottomBorder = true;
        }

        #endregion

        #region Data
        ToolTip m_toolTip;
        bool m_transparent;
        /// <summary>
        /// True from a left-button press until any mouse-up; tells the move and leave handlers that
        /// a press is in progress.
        /// </summary>
        bool m_isCapturingMouse;

        private bool m_hotTracking = true;
        private BorderStyle m_borderStyle = BorderStyle.FixedSingle;
        private Image m_image = null;

        /// <summary>
        /// Serves only as a state marker compared in DrawBackground and the mouse handlers; it
        /// picks the colours painted.
        /// </summary>
        private VisualStyles.VisualStyleElement m_buttonState = VisualStyles.VisualStyleElement.Button.PushButton.Normal;
        /// <summary>
        /// Colour of every border line DrawBorder draws.
        /// </summary>
        private Color m_borderColor = SystemColors.ControlDarkDark;

        #endregion

        #region Properties

        /// <summary>
        /// Gets and Sets the BorderStyle
        /// </summary>
        public new BorderStyle BorderStyle
        {
            get { return m_borderStyle; }
            set{ m_borderStyle = value; Invalidate(); }
        }

        /// <summary>
        /// Gets and Sets whether the tranparent button has a Left Border.
        /// </summary>
        public bool DrawLeftBorder { get; set; }

        /// <summary>
        /// Gets and Sets whether the transparent button has a Top Border.
        /// </summary>
        public bool DrawTopBorder { get; set; }

        /// <summary>
        /// Gets and Sets whethed the transparent button has a Right Border.
        /// </summary>
        public bool DrawRightBorder { get; set; }

        /// <summary>
        /// Gets and Sets whether the transparent buttons has a Bottom Border.
        /// </summary>
        public bool DrawBottomBorder { get; set; }

        /// <summary>
        /// Gets and Sets whether HotTracking should be enabled.
        /// </summary>
        public bool HotTracking
        {
            get { return m_hotTracking; }
            set { m_hotTracking = value; }
        }

        /// <summary>
        /// Gets and Sets the image on the transparent button.
        /// </summary>
        public Image Image
        {
            get { return m_image; }
            set{ m_image = value; Invalidate(); }
        }


        /// <summary>
        /// Gets and Sets whether the transparent button should be transparent.
        /// </summary>
        public bool IsTransparent
        {
            get { return m_transparent; }
            set
            {
                m_transparent = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets and Sets the tooltip on the button.
        /// </summary>
        public string ToolTip
        {
            // Stored in the ToolTip component against this control rather than in a field.
            get { return m_toolTip.GetToolTip(this); }
            set { m_toolTip.SetToolTip(this, value); }
        }

        #endregion
        
        #region Overriden Methods

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // Capture keeps mouse-move and mouse-up events coming here even after the pointer
                // leaves the control.
                Capture = true;
                m_isCapturingMouse = true;
        
                m_buttonState = VisualStyles.VisualStyleElement.Button.PushButton.Pressed;
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_isCapturingMouse)
            {
                // While pressed, the face shows Pressed only when the pointer is inside the
                // bounds; dragging out shows Normal and dragging back shows Pressed again.
                Rectangle rectangle = new Rectangle(0, 0, Width, Height);
                m_buttonState = VisualStyles.VisualStyleElement.Button.PushButton.Normal;
                if (rectangle.Contains(e.X, e.Y))
                {
                    m_buttonState = VisualStyles.VisualStyleElement.Button.PushButton.Pressed;
                }
                Capture = true;
                Invalidate();
            }
            else if (m_buttonState != VisualStyles.VisualStyleElement.Button.PushButton.Hot)
            {
                // Without a press, the first move sets Hot; later moves skip the repaint because
                // the state is already Hot.
                m_buttonState = VisualStyles.VisualStyleElement.Button.PushButton.Hot;
                Invalidate();
            }
        }
           
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            
            // Resets for any button, ending a press and dropping the capture.
            m_buttonState = VisualStyles.VisualStyleElement.Button.PushButton.Normal;
            Invalidate();

            m_isCapturingMouse = false;
            Capture = false;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // During a captured press, leaving keeps the current state so OnMouseMove can still
            // switch it back.
            if (!m_isCapturingMouse)
            {
                m_buttonState = VisualStyles.VisualStyleElement.Button.PushButton.Normal;
                Invalidate();
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            // A disabled control keeps its state on focus loss.
            if (Enabled)
                m_buttonState = VisualStyles.VisualStyleElement.Button.PushButton.Normal;
            
            Invalidate();
        }

        /// <summary>
        /// Handles the control paint which draws the border and the custom background.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Order matters: the background is painted first, then the image over it, then the
            // border on top.
            DrawBackground(e);
            DrawImage(e);
            DrawBorder(e);
        }

        #endregion

        #region Helper Methods
        
        /// <summary>
        /// Draws the border.
        /// </summary>
        private void DrawBorder(PaintEventArgs e)
        {
            if (BorderStyle != BorderStyle.None)
            {
                // Each side is drawn independently, so a button can share edges with neighbours by
                // turning some sides off.
                using (Pen pen = new Pen(m_borderColor))
                {
                    if (DrawLeftBorder)
                        e.Graphics.DrawLine(pen, this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Left, Height - 1);

                    if (DrawTopBorder)
                        e.Graphics.DrawLine(pen, this.ClientRectangle.Left, this.ClientRectangle.Top, Width - 1, this.ClientRectangle.Top);

                    if (DrawRightBorder)
                        e.Graphics.DrawLine(pen, Width - 1, this.ClientRectangle.Top, Width - 1, Height - 1);

                    if (DrawBottomBorder)
                        e.Graphics.DrawLine(pen, this.ClientRectangle.Left, Height - 1, Width - 1, Height - 1);
                }
            }
        }

        private void DrawImage(PaintEventArgs e)
        {
            if (m_image != null)
            {
                // Image size is scaled before centring, so a 16-pixel image keeps its place in the
                // middle at any scale.
                int width = ScalingHelper.GetScaledInt(m_image.Width);
                int height = ScalingHelper.GetScaledInt(m_image.Height);
                // Centres in the client area: with Left 0, Right 40 and a width of 16, left = (0 +
                // 40 - 16) / 2 = 12.
                int left = (this.ClientRectangle.Left + this.ClientRectangle.Right - width) / 2;
                int top = (this.ClientRectangle.Top + this.ClientRectangle.Bottom - height) / 2;
                e.Graphics.DrawImage(m_image, left, top, width, height);
            }
        }

        private void DrawBackground(PaintEventArgs e)
        {
            Rectangle rect;
            // With a border the fill starts at 1,1 so it does not cover the top and left frame
            // pixels.
            if (BorderStyle == BorderStyle.None)
                rect = new Rectangle(0, 0, Width, Height);
            else
                rect = new Rectangle(1, 1, Width - 1, Height - 1);

            Color topColor = Color.FromArgb(227, 239, 255);
            Color bottomColor = Color.FromArgb(191, 219, 255);

            // A Disabled state skips all branches and paints the default blue gradient set just
            // above.
            if (m_buttonState != VisualStyles.VisualStyleElement.Button.PushButton.Disabled)
            {
                if (m_buttonState == VisualStyles.VisualStyleElement.Button.PushButton.Hot)
                {
                    // Hot without HotTracking looks like an idle transparent face: a flat fill,
                    // then an early return that skips the gradient.
                    if (!HotTracking)
                    {
                        // When BackColor is Transparent the colour comes from Parent, so this path
                        // needs the control to have a parent.
                        Color backColor = (BackColor == Color.Transparent) ? Parent.BackColor : BackColor;
                        using (Brush brush = new SolidBrush(backColor))
                        {
                            e.Graphics.FillRectangle(brush, rect);
                        }
                        return;
                    }
                    else
                    {
                        topColor = Color.FromArgb(255, 255, 222);
                        bottomColor = Color.FromArgb(255, 203, 136);
                    }
                }
                else if (m_buttonState == VisualStyles.VisualStyleElement.Button.PushButton.Pressed)
                {
                    topColor = Color.FromArgb(248, 181, 106);
                    bottomColor = Color.FromArgb(255, 208, 134);
                }
                else
                {
                    // The Normal state can be flat only when IsTransparent is set; otherwise it
                    // gets the blue gradient.
                    if (IsTransparent)
                    {
                        Color backColor = (BackColor == Color.Transparent) ? Parent.BackColor : BackColor;
                        using (Brush brush = new SolidBrush(backColor))
                        {
                            e.Graphics.FillRectangle(brush, rect);
                        }
                        return;
                    }
                    else
                    {
                        topColor = Color.FromArgb(227, 239, 255);
                        bottomColor = Color.FromArgb(191, 219, 255);
                    }
                }
            }
            
            // Vertical mode runs topColor at the top edge of rect to bottomColor at the bottom.
            using (Brush brush = new Drawing2D.LinearGradientBrush(rect, topColor, bottomColor, Drawing2D.LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, rect);
            }
        }
        #endregion
    }
}
