/*
 * Every shorter Show overload fills in the missing arguments and forwards to the full overload: no
 * owner, an empty caption, OK, no icon, the first default button and no options. The full overload
 * adds right-to-left options when the current UI culture needs them, then calls MessageBox.Show
 * with or without an owner.
 */
using System.Globalization;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// The framework message box, read right to left (right aligned, RTL reading) when the
    /// current UI culture is written right to left.
    /// </summary>
    public static class RightToLeftAwareMessageBox
    {
        /// <summary>
        /// The caption defaults to string.Empty, so the box appears with an empty title.
        /// </summary>
        public static DialogResult Show(string text) { return Show(null, text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0); }
        public static DialogResult Show(string text, string caption) { return Show(null, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return Show(null, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return Show(null, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, 0); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) { return Show(null, text, caption, buttons, icon, defaultButton, 0); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options) { return Show(null, text, caption, buttons, icon, defaultButton, options); }
        public static DialogResult Show(IWin32Window owner, string text) { return Show(owner, text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0); }
        public static DialogResult Show(IWin32Window owner, string text, string caption) { return Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) { return Show(owner, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, 0); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, 0); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) { return Show(owner, text, caption, buttons, icon, defaultButton, 0); }

        /// <summary>
        /// The right-to-left flags are OR-ed into the caller's options, so flags passed in are kept
        /// and setting them twice changes nothing.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options)
        {
            // Read on every call from the calling thread's UI culture, so a culture change takes
            // effect on the next box.
            if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                options |= MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
            // A null owner goes to the overload without an owner rather than passing null on.
            return owner == null
                ? MessageBox.Show(text, caption, buttons, icon, defaultButton, options)
                : MessageBox.Show(owner, text, caption, buttons, icon, defaultButton, options);
        }
    }
}
