using System.Windows.Forms;

namespace Bentley.RSS.Common.Controls
{
    /// <summary>
    /// The reader's tool strip: a tool strip whose buttons answer the first click even while the panel that holds it is
    /// not the active window.
    /// </summary>
    public class ToolStripEx : ToolStrip
    {
        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_ACTIVATEANDEAT = 2;
        private const int MA_ACTIVATE = 1;

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_MOUSEACTIVATE && m.Result == (System.IntPtr)MA_ACTIVATEANDEAT)
            {
                m.Result = (System.IntPtr)MA_ACTIVATE;
            }
        }
    }
}
