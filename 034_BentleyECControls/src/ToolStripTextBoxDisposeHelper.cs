using System;
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Disposes the text boxes of a tool strip together with the strip, so their hosted controls
    /// (which stay subscribed to system events) are not kept alive after it.
    /// </summary>
    internal static class ToolStripTextBoxDisposeHelper
        {
        public static void CreateToolStripDisposeHelpers (ToolStrip toolStrip)
            {
            toolStrip.Disposed += (sender, e) =>
                {
                foreach (ToolStripItem item in toolStrip.Items)
                    {
                    ToolStripTextBox textBox = item as ToolStripTextBox;
                    if (textBox != null)
                        textBox.Control.Dispose();
                    }
                };
            }
        }
    }
