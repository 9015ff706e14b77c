using System.Drawing;
using System.Windows.Forms;

namespace Bentley.RSS.Common.Controls
{
    /// <summary>
    /// The reader's search box: a text box drawn with its own border colour, which turns to the hot colour while the
    /// mouse is over it or it has the focus (when HotTrack is set).
    /// </summary>
    public class TextBoxEx : TextBox
    {
        private const int WM_PAINT = 0x0F;
        private const int WM_NCPAINT = 0x85;

        private Color m_borderColor = SystemColors.ControlDark;
        private Color m_hotColor = SystemColors.Highlight;
        private bool m_hotTrack;
        private bool m_isHot;

        public Color BorderColor
        {
            get { return m_borderColor; }
            set { m_borderColor = value; Invalidate(); }
        }

        public Color HotColor
        {
            get { return m_hotColor; }
            set { m_hotColor = value; Invalidate(); }
        }

        public bool HotTrack
        {
            get { return m_hotTrack; }
            set { m_hotTrack = value; Invalidate(); }
        }

        protected override void OnMouseEnter(System.EventArgs e) { SetHot(true); base.OnMouseEnter(e); }

        protected override void OnMouseLeave(System.EventArgs e) { SetHot(Focused); base.OnMouseLeave(e); }

        protected override void OnGotFocus(System.EventArgs e) { SetHot(true); base.OnGotFocus(e); }

        protected override void OnLostFocus(System.EventArgs e) { SetHot(false); base.OnLostFocus(e); }

        private void SetHot(bool hot)
        {
            m_isHot = hot;
            Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if ((m.Msg == WM_PAINT || m.Msg == WM_NCPAINT) && BorderStyle == BorderStyle.FixedSingle && IsHandleCreated)
            {
                using (Graphics g = Graphics.FromHwnd(Handle))
                using (Pen pen = new Pen(m_hotTrack && m_isHot ? m_hotColor : m_borderColor))
                {
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
        }
    }
}
