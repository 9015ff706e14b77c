/*
 * Tree view whose window procedure drops left-button double-click messages before base handling.
 */
using System.Windows.Forms;

namespace Bentley.Structural.Ism.Engine
{
    class CustomTreeView : TreeView
    {
        /// <summary>
        /// All other messages pass through unchanged.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Suppress WM_LBUTTONDBLCLK
            if (m.Msg != 0x203)
                base.WndProc(ref m);
        }
    }
}
