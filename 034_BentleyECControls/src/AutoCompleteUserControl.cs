using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// The content of the auto-complete drop-down: one auto-complete list box filling the
    /// control. Resize messages go to the hosting popup first.
    /// </summary>
    internal class AutoCompleteUserControl : UserControl
        {
        private readonly AutoCompleteListBox m_listBox = new AutoCompleteListBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, IntegralHeight = false };

        public AutoCompleteUserControl ()
            {
            BorderStyle = BorderStyle.FixedSingle;
            Size = new System.Drawing.Size(251, 150);
            Controls.Add(m_listBox);
            }

        public AutoCompleteListBox ListBox
            {
            get { return m_listBox; }
            }

        protected override void WndProc (ref Message m)
            {
            Popup popup = Parent as Popup;
            if (popup != null && popup.ProcessResizing(ref m))
                return;
            base.WndProc(ref m);
            }
        }
    }
