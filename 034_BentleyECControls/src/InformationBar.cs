/*
 * Windows Forms control that shows a message bar with a drawn close cross, wrapping its text and
 * resizing its own height to fit. When it becomes visible it can beep and starts a 500 ms timer
 * that swaps the info and highlight colors until five ticks pass or the mouse is over it; mouse
 * enter and leave set the colors directly. A click in the top-right close area hides the bar and
 * raises CloseClick, while any other click opens the assigned context menu at the cursor. The
 * visibility handler and the timer handler share the flash counter and timer fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Media;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// This class draws an information bar that beeps and flashes when it is shown.
    /// </summary>
    internal class InformationBar : Control
    {
        #region Class members

        /// <summary>
        /// Set by mouse enter and leave, and read by the timer tick to end flashing early and pick
        /// the final colors.
        /// </summary>
        bool m_isMouseOver = false;
        /// <summary>
        /// Non-zero only while flashing; OnVisibleChanged starts a new timer only when it is zero
        /// or less, so showing the bar again mid-flash does not start a second timer.
        /// </summary>
        int m_flashCounter = 0;
        /// <summary>
        /// The size and padding define the close area used by drawing, text layout and the click
        /// hit test alike.
        /// </summary>
        Size m_closeButtonSize = new Size(20, 20);
        int m_closeButtonPadding = 6;
        /// <summary>
        /// Null whenever no flash is running.
        /// </summary>
        Timer m_flashTimer = null;
        bool m_beepOnShow = true;

        ContextMenuStrip m_clickMenu;

        #endregion

        #region Constructor

        public InformationBar(string text, ContextMenuStrip clickMenu)
        {
            m_clickMenu = clickMenu;
            base.Text = text;
            BackColor = SystemColors.Info;
            ForeColor = SystemColors.InfoText;
            // ResizeRedraw repaints the whole bar on resize, so the text rewraps and the cross
            // moves with the right edge.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        #endregion

        #region Public functions and properties

        /// <summary>
        /// Get/set the context menu that pops up when this bar is clicked.
        /// </summary>
        public ContextMenuStrip ClickMenu
        {
            get { return m_clickMenu; }
            set { m_clickMenu = value; }
        }

        /// <summary>
        /// Text displayed in the Bar, no way to use HTML.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; 
                Invalidate();
            }
        }

        /// <summary>
        /// If set TRUE (default), make a sound when this bar appears.
        /// </summary>
        public bool BeepOnShow
        {
            get { return m_beepOnShow; }
            set { m_beepOnShow = value; }
        }

        /// <summary>
        /// Event handler for clicking on the close button.
        /// </summary>
        public event EventHandler CloseClick = null;

        #endregion

        #region Private functions and overrides

        private void m_flashTimer_Tick(object sender, EventArgs e)
        {
            // A tick can still arrive after the timer has been disposed and cleared, so it is
            // ignored.
            if (null == m_flashTimer)
                return;

            m_flashCounter++;

            // Flashing ends on the fifth tick or at once under the mouse; ticks one to four toggle
            // the colors, e.g. Info, Highlight, Info, Highlight, Info, then the final colors.
            if (m_isMouseOver == true || m_flashCounter >= 5)
            {
                m_flashCounter = 0;
                m_flashTimer.Stop();
                m_flashTimer.Dispose();
                m_flashTimer = null;

                // Leaves the hover colors in place if the mouse is over the bar, matching what
                // OnMouseEnter sets.
                if (m_isMouseOver == true)
                {
                    BackColor = SystemColors.Highlight;
                    ForeColor = SystemColors.HighlightText;
                }
                else
                {
                    BackColor = SystemColors.Info;
                    ForeColor = SystemColors.InfoText;
                }
            }
            else
            {
                // Each color is swapped on its own, so the pair alternates between the info and
                // highlight schemes.
                if (SystemColors.Highlight != BackColor)
                    BackColor = SystemColors.Highlight;
                else
                    BackColor = SystemColors.Info;

                if (SystemColors.HighlightText != ForeColor)
                    ForeColor = SystemColors.HighlightText;
                else
                    ForeColor = SystemColors.InfoText;
            }
        }

        /// <summary>
        /// Write text to the information bar
        /// </summary>
        /// <param name="e"></param>
        protected void DrawText(PaintEventArgs e)
        {
            const int top = 1;
            Size sz = TextRenderer.MeasureText(e.Graphics, Text, Font);

            // Line count is estimated from the single-line text width, e.g. Width 232 leaves 200
            // px, and a 500 px string gives 500 / 200 + 1 = 3 lines.
            int widthToUse = Width - (m_closeButtonSize.Width + m_closeButtonPadding * 2);
            int actualHeight = sz.Height + 2;
            int multipleLines = 1;
            if (sz.Width > widthToUse)
                multipleLines = (sz.Width / widthToUse) + 1;

            Rectangle textLocation = new Rectangle();
            textLocation.Width = Width - (m_closeButtonSize.Width + m_closeButtonPadding) - top;
            textLocation.Height = multipleLines * actualHeight;
            textLocation.X = top;
            textLocation.Y = 5;

            // The control sets its own height from the estimated line count while painting, e.g. 3
            // lines of 14 px text give 3 * 16 + 5 = 53.
            Height = multipleLines * actualHeight + 5;
            TextRenderer.DrawText(e.Graphics, Text, Font, textLocation, ForeColor, TextFormatFlags.WordBreak);
        }

        /// <summary>
        /// Draw the "x" button used to close the information bar.
        /// </summary>
        /// <param name="e"></param>
        protected void DrawCloseButton(PaintEventArgs e)
        {
            Color foreColor = ForeColor;
            Pen pen = new Pen(foreColor, 2.0f);
            // With the default sizes the cross spans from (Width - 14, 6) to (Width - 6, 14),
            // drawn as two diagonals in the fore color.
            Point p1 = new Point(Width - (m_closeButtonSize.Width - m_closeButtonPadding), m_closeButtonPadding);
            Point p2 = new Point(Width - m_closeButtonPadding, m_closeButtonSize.Height - m_closeButtonPadding);
            Point p3 = new Point(Width - m_closeButtonPadding, m_closeButtonPadding);
            Point p4 = new Point(Width - (m_closeButtonSize.Width - m_closeButtonPadding), m_closeButtonSize.Height - m_closeButtonPadding);
            e.Graphics.DrawLine(pen, p1, p2);
            e.Graphics.DrawLine(pen, p3, p4);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawText(e);
            DrawCloseButton(e);
            base.OnPaint(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            BackColor = SystemColors.Highlight;
            ForeColor = SystemColors.HighlightText;
            m_isMouseOver = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            BackColor = SystemColors.Info;
            ForeColor = SystemColors.InfoText;
            m_isMouseOver = false;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // The close area is the right 26 px of the top 12 px; the bar is hidden before
            // CloseClick is raised, so handlers see it already invisible.
            if (e.X >= Width - (m_closeButtonSize.Width + m_closeButtonPadding) && e.Y <= 12)
            {
                Hide();
                if (null != CloseClick)
                    CloseClick(this, EventArgs.Empty);
            }
            else if (null != m_clickMenu)
                m_clickMenu.Show(this, e.Location);
        }

        /// <summary>
        /// Because this bar is pretty intrusive we draw attentino to it when we show it.  We beep and flash.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                if (m_beepOnShow)
                    SystemSounds.Beep.Play();
                // The beep sounds on every show, but a new timer is created only when no flash is
                // in progress.
                if (m_flashCounter <= 0)
                {
                    m_flashTimer = new Timer();
                    m_flashTimer.Interval = 500;
                    m_flashTimer.Tick += new EventHandler(m_flashTimer_Tick);
                    m_flashTimer.Start();
                }
            }
            base.OnVisibleChanged(e);
        }

        #endregion
    }
}
