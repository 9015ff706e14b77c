using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// This class encapsulates a TextBox and exposes a way to show a
    /// watermark text when the edit box is empty. This watermark allows
    /// the user to see different messages when the edit box is empty and
    /// when it is not.
    /// </summary>
    internal class WatermarkTextBox : TextBox
        {
        /// <summary>
        /// Win32 edit-control message that sets the cue banner; wParam selects whether it stays
        /// visible while the box has focus.
        /// </summary>
        private const int EM_SETCUEBANNER = 0x1501;
        string m_watermarkText;

        /// <summary>
        /// This is the method that sends the watermark text to the Windows API.
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="Msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        [DllImport("user32", CharSet = CharSet.Unicode)]
        static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, String lParam);

        /// <summary>
        /// Get/Sets the text used for the Watermark.
        /// </summary>
        public string WatermarkText
            {
            get
                {
                return m_watermarkText;
                }
            set
                {
                m_watermarkText = value;
                // Reading Handle here creates the native window if it does not exist yet, so the
                // banner is sent even before the control is shown.
                SetWatermark(m_watermarkText);
                }
            }

        bool m_hideWaterMarkOnFocus = true;
        /// <summary>
        /// When set to true the watermark will vanish when the control has focus. Else itll
        /// remain grayed behind the text.
        /// </summary>
        public bool HideWaterMarkOnFocus
            {
            get
                {
                return m_hideWaterMarkOnFocus;
                }
            set
                {
                m_hideWaterMarkOnFocus = value;
                // The banner is resent because the focus behaviour is only passed along with the
                // text in the same message.
                SetWatermark(m_watermarkText);
                }
            }

        private void SetWatermark(string watermarkText)
            {
            // wParam 0 hides the banner once the box has focus, 1 keeps it shown until text is
            // typed.
            IntPtr param = (IntPtr)(m_hideWaterMarkOnFocus ? 0 : 1);
            SendMessage(this.Handle, EM_SETCUEBANNER, param, watermarkText);
            }

        /// <summary>
        /// A static method to set the watermark text.
        /// </summary>
        /// <param name="textBox"></param>
        /// <param name="watermarkText"></param>
        public static void SetWatermark(TextBox textBox, string watermarkText)
            {
            // Always passes zero, so a banner set this way disappears when the box gets focus.
            SendMessage(textBox.Handle, EM_SETCUEBANNER, IntPtr.Zero, watermarkText);
            }

        /// <summary>
        /// A static method to clear the watermark text.
        /// </summary>
        /// <param name="textBox"></param>
        public static void ClearWatermark(TextBox textBox)
            {
            // Sending an empty string replaces the banner text, so no hint is shown.
            SendMessage(textBox.Handle, EM_SETCUEBANNER, IntPtr.Zero, String.Empty);
            }
        }
    }
