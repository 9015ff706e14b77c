/*
 * A list box that shows a tooltip with an item's full text when the mouse is over an item too
 * narrow to show it. Mouse moves and wheel scrolls find the item under the cursor and pass it to
 * ShowToolTip. A 500 ms timer starts with each shown tooltip and hides it once the cursor leaves
 * the control. m_lastIndex remembers the item last handled, so moving within that item does
 * nothing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Bentley.DgnNavigator
    {
    internal class HoverListBox : ListBox
        {
        ToolTip m_toolTip = new ToolTip();
        /// <summary>
        /// Index of the item last passed to ShowToolTip, or -1 after HideToolTip; OnMouseMove
        /// compares against it so each item is measured only once per entry.
        /// </summary>
        int m_lastIndex = -1;
        Timer m_timer = new Timer();

        public HoverListBox()
            {
            m_timer.Interval = 500;
            m_timer.Tick += new EventHandler(Timer_Tick);
            Font = new Font(Font, FontStyle.Regular);
            }

        protected override void Dispose(bool disposing)
            {
            if ( disposing )
                {
                m_timer.Dispose();
                m_toolTip.Dispose();
                }
            
            base.Dispose (disposing);
            }
        #region overrides

        protected override void OnMouseMove(MouseEventArgs e)
            {
            int index = IndexFromPoint(e.X, e.Y);
            if ( index != -1 )
                {
                if ( m_lastIndex != index )
                    ShowToolTip(index);
                }
                else
                {
                HideToolTip();
                }
            }

        protected override void OnMouseWheel(MouseEventArgs e)
            {
            base.OnMouseWheel(e);

            // The wheel scrolls the list under a still cursor, so the item is looked up again and
            // shown even when its index equals m_lastIndex.
            int index = IndexFromPoint(e.X, e.Y);
            if ( index != -1 )
                ShowToolTip(index);
            else
                HideToolTip();
            }

        void Timer_Tick(object sender, EventArgs e)
            {
            // Polls the cursor position, converted from screen to client coordinates; no hide
            // happens while the cursor stays over the list.
            bool mouseInBounds = this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition));
            if ( !mouseInBounds )
                HideToolTip();
            }

        #endregion

        #region helpers
        private void ShowToolTip(int index)
            {
            string tooltipText = Items[index].ToString();
            Size proposedSize = TextRenderer.MeasureText(tooltipText, Font);
            Rectangle itemRect = GetItemRectangle(index);

            // Only text wider than its row gets a tooltip, e.g. a row 100 px wide with text
            // measuring 140 px; it is placed at the row's corner, offset by 1 and 2 px, so it
            // covers the clipped text.
            if ( itemRect.Width < proposedSize.Width )
                {
                m_toolTip.Show(tooltipText, this, itemRect.X + 1, itemRect.Y + 2);
                m_timer.Start();
                }
            else
                {
                m_toolTip.Hide(this);
                }
            // Recorded even when no tooltip is shown, so an item that fits is not measured again
            // until the cursor leaves it.
            m_lastIndex = index;
            }

        private void HideToolTip()
            {
            m_timer.Stop();
            m_toolTip.Hide(this);
            m_lastIndex = -1;
            }
        #endregion
        }
    }
