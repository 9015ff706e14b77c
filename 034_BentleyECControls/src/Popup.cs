using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>How a popup appears or disappears.</summary>
    public enum PopupAnimations
        {
        None,
        Blend,
        }

    /// <summary>
    /// A drop-down window around one content control, optionally resizable by its owner, that
    /// closes on a click outside it.
    /// </summary>
    public class Popup : Bentley.UI.Controls.WinForms.Utilities.Popup
        {
        public Popup (Control content) : base(content)
            {
            Content = content;
            }

        /// <summary>The hosted control.</summary>
        public Control Content { get; private set; }

        /// <summary>Whether the content may resize the popup (see ProcessResizing).</summary>
        public bool Resizable { get; set; }

        /// <summary>Whether the Alt key is passed to the popup rather than closing it.</summary>
        public bool AcceptAlt { get; set; } = true;

        public PopupAnimations ShowingAnimation { get; set; }

        public PopupAnimations HidingAnimation { get; set; }

        /// <summary>Shows the popup under the control.</summary>
        public void Show (Control control)
            {
            Show(control, new System.Drawing.Point(0, control.Height));
            }

        /// <summary>Shows the popup under an area given in the control's coordinates.</summary>
        public void Show (Control control, System.Drawing.Rectangle area)
            {
            Show(control, new System.Drawing.Point(area.Left, area.Bottom));
            }

        /// <summary>Shows the popup at a point given in the owner's coordinates.</summary>
        public void Show (System.Drawing.Point location, Control owner)
            {
            Show(owner, location);
            }

        /// <summary>Whether the popup takes the focus when shown (the framework drop-down's AutoClose focus rule).</summary>
        public bool FocusOnOpen { get; set; } = true;

        protected override void OnOpened (System.EventArgs e)
            {
            base.OnOpened(e);
            if (FocusOnOpen)
                Content.Focus();
            }

        /// <summary>
        /// Lets a resizable popup be resized from its lower-right corner: answers the content's
        /// hit test there as the sizing grip. Returns true when the message was handled.
        /// </summary>
        public bool ProcessResizing (ref Message m)
            {
            const int WM_NCHITTEST = 0x0084, HTTRANSPARENT = -1, HTBOTTOMRIGHT = 17;
            if (!Resizable || m.Msg != WM_NCHITTEST)
                return false;
            System.Drawing.Point p = Content.PointToClient(new System.Drawing.Point(unchecked((short)(long)m.LParam), unchecked((short)((long)m.LParam >> 16))));
            if (p.X < Content.ClientSize.Width - 16 || p.Y < Content.ClientSize.Height - 16)
                return false;
            m.Result = (System.IntPtr)HTTRANSPARENT;
            WndProcResult = HTBOTTOMRIGHT;
            return true;
            }

        private int WndProcResult;

        protected override void WndProc (ref Message m)
            {
            const int WM_NCHITTEST = 0x0084;
            if (m.Msg == WM_NCHITTEST && WndProcResult != 0)
                {
                m.Result = (System.IntPtr)WndProcResult;
                WndProcResult = 0;
                return;
                }
            base.WndProc(ref m);
            }
        }
    }
