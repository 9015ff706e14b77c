using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// A Yes / No / Cancel question about pending changes (yes commits, no reverts, cancel keeps
    /// editing), read right to left where the culture is.
    /// </summary>
    public class CustomMessageBox
        {
        private readonly string m_message;
        private readonly string m_title;

        public CustomMessageBox (string message, string title)
            {
            m_message = message;
            m_title = title;
            }

        public DialogResult ShowDialog ()
            {
            return Bentley.UI.Controls.WinForms.RightToLeftAwareMessageBox.Show(m_message, m_title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            }
        }
    }
