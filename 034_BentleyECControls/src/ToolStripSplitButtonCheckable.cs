using System.Drawing;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// A tool strip split button that can show a checked state, drawn as a highlight frame
    /// around the button.
    /// </summary>
    public class ToolStripSplitButtonCheckable : ToolStripSplitButton
    {
        private bool m_checked;

        public bool Checked
        {
            get { return m_checked; }
            set
            {
                if (m_checked == value)
                    return;
                m_checked = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_checked)
                e.Graphics.DrawRectangle(SystemPens.Highlight, 0, 0, ButtonBounds.Width - 1, ButtonBounds.Height - 1);
        }
    }
}
