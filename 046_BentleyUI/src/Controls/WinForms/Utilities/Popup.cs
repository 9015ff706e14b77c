using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms.Utilities
    {
    /// <summary>
    /// A drop-down window that hosts one control at its current size and closes on a click outside it.
    /// </summary>
    public class Popup : ToolStripDropDown
        {
        /// <summary>
        /// Creates a popup holding the given control.
        /// </summary>
        public Popup (Control content)
            {
            AutoSize = false;
            Padding = Padding.Empty;
            ToolStripControlHost host = new ToolStripControlHost (content) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
            host.Size = content.Size;
            Size = content.Size;
            Items.Add (host);
            }
        }
    }
