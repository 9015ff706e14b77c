/*
 * Draws a one-pixel border in a settable colour around the panel's edge and repaints whenever that
 * colour changes.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Bentley.EC.Controls
{
    public class BorderPanel : Panel
    {
        private Color m_borderColor = SystemColors.ControlDark;

        public BorderPanel()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        public Color BorderColor
        {
            get { return m_borderColor; }
            set
            {
                m_borderColor = value;
                // Invalidate queues a repaint so the new colour appears.
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // DrawRectangle covers width+1 pixels, so a 100x50 panel draws columns 0–99 and rows
            // 0–49.
            Rectangle rc = new Rectangle(0, 0, Width - 1, Height - 1);
            using (Pen pen = new Pen(m_borderColor))
                e.Graphics.DrawRectangle(pen, rc);
        }
    }
}
