using System.Drawing;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// The cursor query the controls make. Read through WinForms (which asks the window system), so it works
    /// where the Win32 GetCursorPos call is missing.
    /// </summary>
    internal static class NativeMethods
        {
        /// <summary>The cursor position in screen coordinates.</summary>
        public static Point GetCursorPos ()
            {
            return Control.MousePosition;
            }
        }

    /// <summary>
    /// An item that supplies its own tool tip text (HoverComboBox shows it instead of the clipped text).
    /// </summary>
    public interface IToolTip
        {
        string ToolTip { get; }
        }
    }
