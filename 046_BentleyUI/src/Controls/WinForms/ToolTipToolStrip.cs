using System;
using System.Linq;

using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// This is a ToolStrip which supports showing quick tooltips when hovering over buttons in the ToolStrip.
    /// Hovering over the various items in the toolstrip that have different tooltip text will change the tooltip text with minimal hovering time (500ms);
    /// </summary>
    public class ToolTipToolStrip : ToolStrip
        {
        #region Instance fields
        /// <summary>
        /// Item last found under the pointer, or null. It is compared by reference, so moves within
        /// the same item change nothing.
        /// </summary>
        private ToolTip m_toolTip;
        private ToolStripItem m_toolStripItem;
        private bool m_delayBetweenItems = true;
        /// <summary>
        /// Milliseconds before the tooltip first appears.
        /// </summary>
        private int INITIAL_INTERVAL_TIME = 500;
        #endregion

        #region constructor
        /// <summary>
        /// Simple constructor, but, we must turn off "ShowItemToolTips" in here or we get the same kind of ugly behavior that ToolStrip has by default where it stacks tooltips
        /// when you hover over several buttons in a row.
        /// </summary>
        public ToolTipToolStrip()
            {
            // Item tooltips are turned off. One ToolTip set on the strip itself shows the text of
            // whichever item is under the pointer.
            ShowItemToolTips = false;
            m_toolTip = new ToolTip();
            // ShowAlways lets the tooltip appear while the owning form is inactive, which is the
            // usual state for a window that refuses activation.
            m_toolTip.ShowAlways = true;
            m_toolTip.InitialDelay = INITIAL_INTERVAL_TIME;
            }
        #endregion

        #region properties
        /// <summary>
        /// Normally, this control will "hide" and "show" the tooltip when you transition from one component to another
        /// which serves the purpose of delaying the display of the tooltip. This is the behavior you would want
        /// for a mini-toolsetting windowed control that is over other parts of the Windows UI.
        /// <para/>
        /// If you set this to false, the tooltip will just be updated, and the behavior when transitioning from one component to another
        /// will be immediate until the hover event has expired.
        /// </summary>
        public bool DelayBetweenToolStripItems { get {return m_delayBetweenItems; } set { m_delayBetweenItems = value; } }
        #endregion

        #region override methods
        protected override void Dispose(bool disposing)
            {
            if (disposing && m_toolTip != null)
                {
                m_toolTip.Dispose();
                }

            base.Dispose(disposing);
            }

        /// <summary>
        /// Hide tooltip when mouse leaves.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
            {
            base.OnMouseLeave(e);
            m_toolTip.Hide(this);
            // Clearing the item makes the next move over any item, including the same one, count
            // as a change.
            m_toolStripItem = null;
            }

        /// <summary>
        /// Manually handle this event so that we get smooth behavior when hovering among items that require different tooltip text.
        /// ToolTips by default will hide then show after 500ms.
        /// <para/>
        /// This implementation lets you hit items that are of the same tooltip text, and just sit there while showing that one tooltip.
        /// And, as soon as you go to another toolstrip item that has different tooltip text, it immediate shows that tooltip instead of sitting
        /// for 500ms of hidden tooltip then showing, which leads to cluttered looking UIs.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
            {
            base.OnMouseMove(e);

            // GetItemAt gives null over empty strip space, which sets empty tooltip text.
            ToolStripItem item = GetItemAt(e.Location);
            if (item == m_toolStripItem)
                {
                return;
                }

            m_toolStripItem = item;
            if (m_delayBetweenItems)
                m_toolTip.Hide(this);
            m_toolTip.SetToolTip(this, m_toolStripItem == null ? string.Empty : m_toolStripItem.ToolTipText);
            }

        /// <summary>
        /// Override WndProc so we don't activate the parent.
        /// </summary>
        protected override void WndProc(ref Message m)
            {
            // MA_NOACTIVATE keeps the parent inactive but, unlike MA_NOACTIVATEANDEAT, still
            // delivers the click, so the buttons keep working.
            const int WM_MOUSEACTIVATE = 0x21, MA_NOACTIVATE = 0x0003;
            if (m.Msg == WM_MOUSEACTIVATE)
                m.Result = (IntPtr)MA_NOACTIVATE;
            else
                base.WndProc(ref m);
            }
        #endregion
        }
    }
