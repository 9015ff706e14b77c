/*
 * Hosts a FlowLayoutPanel in a tool strip and fills it with one plain control per color, whose
 * BackColor is the color itself. Each swatch paints a two-pixel frame and a filled interior. Mouse
 * enter and leave redraw only the frame and record the hovered swatch, so later Paint calls draw
 * the same highlight. A click stores the swatch's BackColor as Color and raises ColorChanged. When
 * the bounds change, swatches shrink to 18x18 and are centred across the parent strip's thickness.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Provides a grouped list of colors using FlowLayout panel in a host control.
    /// </summary>
    public class ColorPicker : ToolStripControlHost
    {
        /// <summary>
        /// Last clicked color; stays Color.Empty until a swatch is clicked or Color is set.
        /// </summary>
        Color                               m_color = Color.Empty;
        /// <summary>
        /// Swatch under the mouse, or null; Color_Paint compares against it to choose the
        /// highlighted frame.
        /// </summary>
        Control                             m_hoverControl = null;
        FlowLayoutPanel                     m_flowLayout;                                  
        /// <summary>
        /// Public delegate field raised only from Color_Click; setting Color directly never raises
        /// it.
        /// </summary>
        public EventHandler                 ColorChanged = null;

        /// <summary>
        /// Initializes a new instance of the ColorPicker class.
        /// </summary>
        /// <remarks>
        /// The default ColorPicker constructor initializes an instance of a FlowLayoutPanel class.
        /// </remarks>
        public ColorPicker() : base (new FlowLayoutPanel())
        {
            // The base class hosts the panel passed to it, so Control is that FlowLayoutPanel.
            m_flowLayout = Control as FlowLayoutPanel;
            m_flowLayout.BackColor  = Color.Transparent;
            m_flowLayout.AutoSize   = true;
        }

        /// <summary>
        /// Chains to the default constructor so the panel exists before the Colors setter adds
        /// swatches.
        /// </summary>
        public ColorPicker(Color[] colors) : this ()
        {
            this.Colors             = colors;
        }

        /// <summary>
        /// The getter builds a new list from the swatch BackColors, so changing the returned list
        /// does not change the picker.
        /// </summary>
        public IList<Color> Colors
        {
            get
            {
                IList<Color> colors = new List<Color>();
                foreach (Control control in m_flowLayout.Controls)
                {
                    colors.Add(control.BackColor);
                }
                return colors;
            }

            set
            {
                m_flowLayout.Controls.Clear();

                // An empty list leaves the panel empty; a null value throws here.
                for (int i = 0; i < value.Count; i++)
                {
                    Control colorHolder     = new Control();
                    colorHolder.BackColor   = value[i];
                    colorHolder.Margin      = new Padding(0);
                    // Swatches start at 22x22, and OnBoundsChanged resizes them to 18x18 later.
                    colorHolder.Size        = new Size(22, 22);

                    // Hook up some events
                    colorHolder.Click       += new EventHandler(Color_Click);
                    colorHolder.Paint       += new PaintEventHandler(Color_Paint);
                    colorHolder.MouseEnter  += new EventHandler(Color_MouseEnter);
                    colorHolder.MouseLeave  += new EventHandler(Color_MouseLeave);

                    // Add the control to the flow layout
                    m_flowLayout.Controls.Add(colorHolder);
                }
            }
        }
        public Color Color
        {
            set
            {
                m_color = value;
            }

            get
            {
                return m_color;
            }
        }

        protected override void OnBoundsChanged()
        {
            base.OnBoundsChanged();

            // Parent is the owning ToolStrip, and it is null until the item is placed on one.
            ToolStrip parentToolStrip = Parent;
            if ( parentToolStrip != null )
            {
                if (parentToolStrip.LayoutStyle == ToolStripLayoutStyle.VerticalStackWithOverflow)
                {
                    m_flowLayout.FlowDirection = FlowDirection.TopDown;
                    foreach (Control color in m_flowLayout.Controls)
                    {
                        color.Size = new Size(18, 18);
                        // Centres the swatch across a vertical strip, e.g. width 25 gives (25 - 18
                        // - 1) / 2 = 3 pixels of left margin.
                        int alignmentMargin = (parentToolStrip.Width - color.Width - 1) / 2;
                        color.Margin = new Padding(alignmentMargin, 0, 0, 2);
                    }
                }
                else
                {
                    m_flowLayout.FlowDirection = FlowDirection.LeftToRight;
                    foreach (Control color in m_flowLayout.Controls)
                    {
                        color.Size = new Size(18, 18);
                        // Same centring across the strip height, e.g. height 25 gives a top margin
                        // of 3; the right margin of 2 spaces the swatches apart.
                        int alignmentMargin = (parentToolStrip.Height - color.Height - 1) / 2;
                        color.Margin = new Padding(0, alignmentMargin, 2, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Each inflate by -1 shrinks the rectangle one pixel per side, so a 22x22 swatch gets two
        /// frames and an 18x18 fill.
        /// </summary>
        private void Color_Paint(object sender, PaintEventArgs e)
        {
            Control control = sender as Control;
            Rectangle colorBounds = control.ClientRectangle;

            // outer "winner" rectangle
            if (control == m_hoverControl)
            {
                // Width - 1 and Height - 1 keep the one-pixel outline inside the client area.
                e.Graphics.DrawRectangle(new Pen(Color.FromArgb(255, 213, 103)), colorBounds.Left, colorBounds.Top, colorBounds.Width - 1, colorBounds.Height - 1);

                // winner rectangle
                colorBounds.Inflate(-1, -1);
                e.Graphics.DrawRectangle(new Pen(Color.FromArgb(255, 235, 166)), colorBounds.Left, colorBounds.Top, colorBounds.Width - 1, colorBounds.Height - 1);
            }
            else
            {
                // outer rectangle
                e.Graphics.DrawRectangle(new Pen(SystemColors.ControlDark), colorBounds.Left, colorBounds.Top, colorBounds.Width - 1, colorBounds.Height - 1);

                // inner rectangle
                colorBounds.Inflate(-1, -1);
                e.Graphics.DrawRectangle(new Pen(SystemColors.Window), colorBounds.Left, colorBounds.Top, colorBounds.Width - 1, colorBounds.Height - 1);
            }

            // Redraws the frame from the full client rectangle, while the fill below goes on from
            // this method's already shrunk rectangle.
            DrawFocus(e.Graphics, control, control == m_hoverControl);

            colorBounds.Inflate(-1, -1);
            e.Graphics.FillRectangle(new SolidBrush(control.BackColor), colorBounds);
        }

        /// <summary>
        /// Draws two nested one-pixel frames: an amber pair when focused, otherwise ControlDark
        /// outside and Window inside.
        /// </summary>
        private static void DrawFocus(Graphics graphics, Control control, bool focused)
        {
            Rectangle colorBounds = control.ClientRectangle;

            // outer "winner" rectangle
            if (focused)
            {
                graphics.DrawRectangle(new Pen(Color.FromArgb(255, 213, 103)), colorBounds.Left, colorBounds.Top, colorBounds.Width - 1, colorBounds.Height - 1);

                // winner rectangle
                colorBounds.Inflate(-1, -1);
                graphics.DrawRectangle(new Pen(Color.FromArgb(255, 235, 166)), colorBounds.Left, colorBounds.Top, colorBounds.Width - 1, colorBounds.Height - 1);
            }
            else
            {
                // outer rectangle
                graphics.DrawRectangle(new Pen(SystemColors.ControlDark), colorBounds.Left, colorBounds.Top, colorBounds.Width - 1, colorBounds.Height - 1);

                // inner rectangle
                colorBounds.Inflate(-1, -1);
                graphics.DrawRectangle(new Pen(SystemColors.Window), colorBounds.Left, colorBounds.Top, colorBounds.Width - 1, colorBounds.Height - 1);
            }
        }

        /// <summary>
        /// Lets the mouse handlers repaint just the frame at once on a graphics object taken from
        /// the control, then releases it.
        /// </summary>
        private static void DrawFocus(Control control, bool focused)
        {
            Graphics graphics = control.CreateGraphics();
            DrawFocus(graphics, control, focused);
            graphics.Dispose();
        }

        private void Color_MouseEnter(object sender, EventArgs e)
        {
            // Set before drawing, so any Paint that follows also shows the highlight.
            m_hoverControl = sender as Control;
            DrawFocus(m_hoverControl, true);
        }

        private void Color_MouseLeave(object sender, EventArgs e)
        {
            // Erases the highlight before clearing the hover state.
            DrawFocus(sender as Control, false);
            m_hoverControl = null;
        }

        private void Color_Click(object sender, EventArgs e)
        {
            Control colorControl = sender as Control;
            // Goes through the Color property, so the stored value is in place before listeners
            // run.
            Color = colorControl.BackColor;

            // The field is null when nothing has subscribed.
            if (ColorChanged != null)
                ColorChanged(this, EventArgs.Empty);
        }

    }
}
