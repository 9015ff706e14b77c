#region Using Directives

using System.Windows.Forms;
#endregion

namespace Bentley.ECObjects.UI
{
    /// <summary>
    /// Provides a TextBox that handles Ctrl-Z, Ctrl-C, Ctrl-V and Ctrl-X itself.
    /// </summary>
    public class ECUndoableTextBox : TextBox
        {
        #region WM_KeyDown
        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="msg">The message.</param>
        /// <param name="keyData">The key data.</param>
        /// <returns>true if the key was processed by the control; otherwise, false.</returns>
        protected override bool ProcessCmdKey (ref Message msg, Keys keyData)
            {
            // Only key-down messages, including Alt-modified ones, are intercepted. Key-up and
            // character messages always go to the base handling.
            if ((msg.Msg == Win32PInvoke.WM_KEYDOWN) || (msg.Msg == Win32PInvoke.WM_SYSKEYDOWN))
                {
                Keys keys = keyData;
                // keyData carries modifiers, so each case matches only the exact combination. For
                // example, Ctrl+Shift+Z is not Ctrl+Z and falls through to the base.
                switch ((keys))
                    {
                    // Ctrl+W and Ctrl+Y are not consumed here. They break out to the base
                    // ProcessCmdKey below.
                    case Keys.W | Keys.Control:
                        {
                        break;
                        }
                    case Keys.Y | Keys.Control:
                        {
                        break;
                        }
                    case Keys.Z | Keys.Control: //Undo
                        {
                        Undo();
                        // Returning true stops the key from reaching the form or the base TextBox,
                        // so the undo is not applied twice.
                        return true; // Indicate that we processed this key.
                        }
                    case Keys.C | Keys.Control: //Copy
                        {
                        Copy();
                        return true; // Indicate that we processed this key.
                        }
                    case Keys.V | Keys.Control:
                        {
                        // Pastes through the TextBox's own Paste and marks the key as handled.
                        base.Paste();
                        return true;
                        }
                    case Keys.X | Keys.Control:
                        {
                        Cut();
                        return true; // Indicate that we processed this key.
                        }
                    default:
                        {
                        break;
                        }
                    }
                }

            // Call the default ProcessCmdKey to ensure remaining keys that are unhandled
            // are processed in the usual fashion
            return base.ProcessCmdKey (ref msg, keyData);
            }
        #endregion
        }
    }
