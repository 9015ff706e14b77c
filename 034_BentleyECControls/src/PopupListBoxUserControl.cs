/*
 * Hosts a borderless GroupListBox that fills the control and serves as PopupEx's content, exposing
 * the list through ListBox.
 */
using System.Windows.Forms;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls
{
    internal partial class PopupListBoxUserControl : UserControl
    {
        public PopupListBoxUserControl()
        {
            InitializeComponent();
        }

        public GroupListBox ListBox
        {
            get
            {
                return m_listBox;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Each message is first offered to the parent Popup's ProcessResizing, and it is not
            // processed further here when that reports it handled.
            if ((this.Parent as Popup).ProcessResizing(ref m))
            {
                return;
            }

            base.WndProc(ref m);
        }
    }
}
