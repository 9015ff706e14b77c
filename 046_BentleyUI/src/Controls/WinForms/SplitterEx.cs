using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Summary description for SplitterEx.
    /// </summary>
    public class SplitterEx : Control
    {
        /// <summary>
        /// Thickness in pixels of the drag line shown while dragging; DrawReversibleLine draws this
        /// many one-pixel lines.
        /// </summary>
        private int m_height = 4;
        private int m_upperLimit;
        private int m_lowerLimit = 0;
        private Point m_cursorPos;
        private Control m_upperControl;
        private Control m_lowerControl;

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SplitterEx()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            SetStyle(
            ControlStyles.UserPaint |
            ControlStyles.ResizeRedraw |
            ControlStyles.StandardClick |
            ControlStyles.UserMouse |
            ControlStyles.SupportsTransparentBackColor |
            ControlStyles.StandardDoubleClick |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.DoubleBuffer, true);

            TabStop = false;
            Cursor = Cursors.HSplit;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the height of display
        /// </summary>
        public int DisplayHeight
        {
            get
            {
                return m_height;
            }
            set
            {
                m_height = value;
            }
        }

        /// <summary>
        /// Gets or sets the upper control.
        /// </summary>
        public Control UpperControl
        {
            get
            {
                return m_upperControl;
            }
            set
            {
                m_upperControl = value;
            }
        }

        /// <summary>
        /// Gets or sets the lower control.
        /// </summary>
        public Control LowerControl
        {
            get
            {
                return m_lowerControl;
            }
            set
            {
                m_lowerControl = value;
            }
        }

        /// <summary>
        /// Gets or sets the upper limit.
        /// </summary>
        public int UpperLimit
        {
            get
            {
                return m_upperLimit;
            }
            set
            {
                m_upperLimit = value;
            }
        }

        /// <summary>
        /// Gets or sets the lower limit
        /// </summary>
        public int LowerLimit
        {
            get
            {
                return m_lowerLimit;
            }
            set
            {
                m_lowerLimit = value;
            }
        }
        #endregion

        /// <summary>
        /// This method initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            this.MouseUp += new MouseEventHandler(Splitter_MouseUp);
            this.MouseMove += new MouseEventHandler(Splitter_MouseMove);
            this.MouseDown += new MouseEventHandler(Splitter_MouseDown);
        }

        /// <summary>
        /// Called when [paint].
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs" /> instance containing the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The grip is 115 by 8 pixels, centred horizontally along the top edge. On a control
            // narrower than 115 pixels X goes negative and the grip is clipped at both ends.
            Rectangle boundsRect = new Rectangle(ClientRectangle.X + ((ClientRectangle.Width - 115) / 2),
                                                ClientRectangle.Y,
                                                115,
                                                8);
            int x = boundsRect.X + 14;
            int y = boundsRect.Y + 3;
            int i;
            // 18 dots at a 5-pixel pitch, starting 14 pixels in: the last dot starts at 14 + 17 *
            // 5 = 99 and ends at 101, inside the 115-pixel grip.
            for (i = 0; i < 18; i++)
            {
                g.DrawRectangle(new Pen(SystemColors.ControlLight), x + (i * 5), y, 2, 2);

                g.DrawRectangle(new Pen(SystemColors.ControlLightLight), x + 1 + (i * 5), y + 1, 1, 1);

                g.DrawRectangle(new Pen(SystemColors.ControlDarkDark), x + (i * 5), y, 1, 1);
                g.DrawLine(new Pen(SystemColors.ControlDark), x + (i * 5), y, x + (i * 5) + 1, y);
                g.DrawLine(new Pen(SystemColors.ControlDark), x + (i * 5), y, x + (i * 5), y + 1);

            }

        }

        /// <summary>
        /// Splitter mouse down event handler.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Mouse Event arguments.</param>
        private void Splitter_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The point is clamped before the first line is drawn, so the drag line never
                // appears outside the limits.
                m_cursorPos = AdjustPoint(new Point(e.X, e.Y));
                // Reversible lines invert the screen, so drawing the same line a second time
                // erases it. Every line drawn here must be drawn again at the same position later.
                DrawReversibleLine(m_cursorPos);
                Capture = true;
            }
        }

        /// <summary>
        /// Splitter mouse move event handler.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Mouse Event arguments.</param>
        private void Splitter_MouseMove(object sender, MouseEventArgs e)
        {
            if (Capture)
            {
                // Erase the line at the old position before m_cursorPos moves; otherwise the old
                // line could never be found and erased.
                DrawReversibleLine(m_cursorPos);
                m_cursorPos = AdjustPoint(new Point(e.X, e.Y));
                DrawReversibleLine(m_cursorPos);
            }
        }

        /// <summary>
        /// Splitter mouse up event handler.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Mouse Event arguments.</param>
        private void Splitter_MouseUp(object sender, MouseEventArgs e)
        {
            if (Capture)
            {
                // Erase the last line before the panes move so no inverted pixels stay on screen.
                DrawReversibleLine(m_cursorPos);
                Capture = false;
                // m_cursorPos.Y is relative to the splitter's top, and subtracting its negation
                // adds it. Releasing 30 pixels below the top makes the upper pane 30 taller and
                // moves the lower pane and the splitter 30 down, and the lower pane gets 30
                // shorter. A negative Y moves everything up. Both UpperControl and LowerControl
                // must be set before a drag ends.
                UpperControl.Height -= -m_cursorPos.Y;
                LowerControl.Top -= -m_cursorPos.Y;
                LowerControl.Height += -m_cursorPos.Y;
                Top -= -m_cursorPos.Y;
            }
        }

        /// <summary>
        /// Draws the reversible line.
        /// </summary>
        /// <param name="cursorPos">The cursor pos.</param>
        private void DrawReversibleLine(Point cursorPos)
        {
            // The band is centred on the cursor. With DisplayHeight 4 and Y 10 it covers client
            // rows 8 to 11, converted to screen coordinates because ControlPaint draws on the
            // screen.
            Point start = PointToScreen(new Point(0, cursorPos.Y - (DisplayHeight / 2)));
            Point end = PointToScreen(new Point(Width, cursorPos.Y - (DisplayHeight / 2)));
            int i = 0;
            while (i < DisplayHeight)
            {
                ControlPaint.DrawReversibleLine(start, end, Color.Black);
                i++;
                start.Y += 1;
                end.Y += 1;
            }
        }

        /// <summary>
        /// Adjusts the point.
        /// </summary>
        /// <param name="cursorPos">The cursor pos.</param>
        /// <returns></returns>
        private Point AdjustPoint(Point cursorPos)
        {
            // Screen coordinates let positions from the splitter and from both panes be compared
            // directly.
            cursorPos = this.PointToScreen(cursorPos);

            Point upper = m_upperControl.PointToScreen(new Point(0, 0));
            Point lower = m_lowerControl.PointToScreen(new Point(0, m_lowerControl.Height));

            // Keep the line at least m_upperLimit pixels below the top of the upper pane.
            if (cursorPos.Y < upper.Y + m_upperLimit)
            {
                cursorPos.Y = upper.Y + m_upperLimit;
            }
            // Keep the line at least m_lowerLimit pixels above the bottom of the lower pane. This
            // check runs last, so it wins when the two limits overlap.
            if (cursorPos.Y > (lower.Y - m_lowerLimit))
            {
                cursorPos.Y = (lower.Y - m_lowerLimit);
            }
            return this.PointToClient(cursorPos);
        }
    }
}
