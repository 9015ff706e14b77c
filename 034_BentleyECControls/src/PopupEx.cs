/*
 * Provides an autocomplete drop-down list that opens under a ComboBox while the user types in it.
 * Every change to the combo's text clears the list and refills it from AutoCompleteItems, then
 * shows the popup, or closes it when the list is empty. The popup never takes keyboard focus, so
 * arrow and page keys are caught on the combo and move the list selection, skipping group rows.
 * Return or a double-click commits the selected row through OnItemSelected, which writes it back
 * to the combo, raises ItemSelected and closes. While the popup is open, a WinHook listens to the
 * owner's form messages and closes the popup on clicks outside it, on move or resize, or when
 * focus leaves. Opened creates the hook and Closed releases it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Keeps the owning ComboBox and a typed handle to the list inside the popup content, and wires
    /// all event handlers once, in the constructor.
    /// </summary>
    internal class PopupEx : Popup
    {
        public PopupEx(ComboBox owner)
            : base(new PopupListBoxUserControl())
        {
            m_owner = owner;

            m_toolTip = new ToolTip();
            m_toolTip.UseFading = false;

            m_imageList = new ImageList();
            m_imageList.ColorDepth = ColorDepth.Depth8Bit;
            m_imageList.TransparentColor = Color.Transparent;

            // Rows use the combo's item height and font so that they line up with it;
            // GetVisibleCount also divides by this height.
            ListBox.ItemHeight = owner.ItemHeight;
            // Together with FocusOnOpen below, keyboard focus stays in the combo so that typing
            // goes on; all key handling therefore runs through the owner's events.
            ListBox.FocusOnMouseClick = false;
            ListBox.Font = owner.Font;

            // The popup does not close itself; it closes only from WinHook, the key handlers, the
            // text handler and OnItemSelected.
            AutoClose = false;
            FocusOnOpen = false;
            Resizable = false;
            DropShadowEnabled = false;

            Closed += new ToolStripDropDownClosedEventHandler(Popup_Closed);
            Opened += new EventHandler(Popup_Opened);
            ListBox.SelectedIndexChanged += new EventHandler(ListBox_SelectedIndexChanged);
            ListBox.DoubleClick += new EventHandler(ListBox_DoubleClick);
            ListBox.Scroll += new EventHandler( ListBox_Scroll );

            Owner.KeyDown += new KeyEventHandler(Owner_KeyDown);
            Owner.KeyPress += new KeyPressEventHandler(Owner_KeyPress);
            Owner.KeyUp += new KeyEventHandler(Owner_KeyUp);

            // m_owner is typed as ComboBox, so this test fails only when the owner is null.
            if (Owner is ComboBox)
            {
                (Owner as ComboBox).TextChanged += new EventHandler(Owner_TextChanged);
            }
        }

        /// <summary>
        /// Returns the combo's current text, which is not necessarily the selected list row.
        /// </summary>
        public string Value
        {
            get
            {
                return m_owner.Text;
            }
        }

        public System.Windows.Forms.Control Owner
        {
            get
            {
                return m_owner;
            }
        }

        /// <summary>
        /// Created lazily. Each text change re-adds the whole collection, so changes made here show
        /// up on the next keystroke.
        /// </summary>
        public IconGroupDisplayItemCollection AutoCompleteItems
        {
            get
            {
                if (m_allItems == null)
                {
                    m_allItems = new IconGroupDisplayItemCollection();
                }

                return m_allItems;
            }
        }

        public event ItemSelectedEventHandler ItemSelected;

        public delegate void ItemSelectedEventHandler(object sender, ItemSelectedEventArgs e);

        public class ItemSelectedEventArgs : EventArgs
        {
            GroupDisplayItem m_item;
            public ItemSelectedEventArgs(GroupDisplayItem item)
            {
                m_item = item;
            }

            public GroupDisplayItem GroupDisplayItem
            {
                get
                {
                    return m_item;
                }
            }
        }
        #region Helper methods

        /// <summary>
        /// Subclasses the owner's top-level form window through NativeWindow, so it sees that
        /// form's messages while the popup is open.
        /// </summary>
        private class WinHook : NativeWindow
        {
            PopupEx m_popup;

            public WinHook(PopupEx popup)
            {
                m_popup = popup;
                m_popup.Owner.LostFocus += new EventHandler(Owner_LostFocus);
            }

            /// <summary>
            /// Closes only when focus has left both the combo and the popup, so moving focus into
            /// the popup does not close it.
            /// </summary>
            void Owner_LostFocus(object sender, EventArgs e)
            {
                if (!m_popup.Owner.ContainsFocus && !m_popup.ContainsFocus)
                {
                    m_popup.Close();
                }
            }

            /// <summary>
            /// Every message still reaches base.WndProc at the end, so the form behaves as before;
            /// the hook only decides whether to close the popup.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                switch (m.Msg)
                {
                    // these message needs some checking
                    case 0xA1:  // NCLBUTTONDOWN 
                    case 0xA4:  // NCRBUTTONDOWN 
                    case 0xA7:  // NCMBUTTONDOWN 
                    case 0x201: // LBUTTONDOWN 
                    case 0x203: // LBUTTONDBLCLK 
                    case 0x204: // RBUTTONDOWN 
                    case 0x206: // RBUTTONDBLCLK 
                    case 0x207: // MBUTTONDOWN 
                    case 0x209: // MBUTTONDBLCLK 
                        {
                            // the client area is always the same
                            Form topLevelWindow = m_popup.Owner.FindForm(); ;
                            // Point(int) takes x from the low 16 bits and y from the high 16 bits,
                            // so an LParam of 0x00320064 gives the client point (100, 50), which
                            // is then converted to screen coordinates through the form.
                            Point mousePosInWindowCoord = topLevelWindow.PointToScreen(new Point(m.LParam.ToInt32()));

                            Point mousePos = m_popup.PointToScreen(new Point(0, 0));
                            // The popup's screen rectangle; a press inside it leaves the popup
                            // open.
                            Rectangle popupRect = new Rectangle(mousePos, m_popup.Size);

                            if (!popupRect.Contains(mousePosInWindowCoord))
                            {
                                m_popup.Close();
                            }
                        }
                        break;

                    // these message will cause the focus to club so close immediately
                    case 0x3: // MOVE
                    // The popup is placed relative to the owner, so moving or resizing the form
                    // closes it at once rather than leaving it in the wrong place.
                    case 0x05: // SIZE
                        m_popup.Close();
                        break;


                    // Clicks on child controls of the form arrive here, with the original mouse
                    // message in WParam, and get the same outside-the-popup test.
                    case 0x0210: // PARENTNOTIFY
                        switch (m.WParam.ToInt32())
                        {
                            // these message needs some checking
                            case 0xA1:  // NCLBUTTONDOWN 
                            case 0xA4:  // NCRBUTTONDOWN 
                            case 0xA7:  // NCMBUTTONDOWN 
                            case 0x201: // LBUTTONDOWN 
                            case 0x203: // LBUTTONDBLCLK 
                            case 0x204: // RBUTTONDOWN 
                            case 0x206: // RBUTTONDBLCLK 
                            case 0x207: // MBUTTONDOWN 
                            case 0x209: // MBUTTONDBLCLK 
                                {
                                    // the client area is always the same
                                    Form topLevelWindow = m_popup.Owner.FindForm(); ;
                                    Point mousePosInWindowCoord = topLevelWindow.PointToScreen(new Point(m.LParam.ToInt32()));

                                    Point mousePos = m_popup.PointToScreen(new Point(0, 0));
                                    Rectangle popupRect = new Rectangle(mousePos, m_popup.Size);

                                    if (!popupRect.Contains(mousePosInWindowCoord))
                                    {
                                        m_popup.Close();
                                    }
                                }
                                break;
                        }
                        break;
                }

                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Both callers pass SelectedIndex, and the tooltip text comes from the selected item. It
        /// is drawn just past the popup's right edge, level with the row's top.
        /// </summary>
        private void DisplayToolTip(int index)
        {
            if (ShowItemToolTips)
            {
                if (index != -1)
                {
                    // With TopIndex 5 and 8 visible rows, indices 5 to 12 qualify; a row scrolled
                    // out of view hides the tooltip.
                    if ((index >= ListBox.TopIndex) && (index < (ListBox.TopIndex + GetVisibleCount())))
                    {
                        GroupDisplayItem item = ListBox.SelectedItem as GroupDisplayItem;

                        if (item != null && item.ToolTip.Trim().Length > 0)
                        {
                            Rectangle bounds = ListBox.GetItemRectangle(index);
                            m_toolTip.Show(item.ToolTip, this, Bounds.Width + 1, bounds.Top);
                            return;
                        }
                    }
                }

                // Reached when nothing is selected, the row is out of view or the item has no
                // tooltip text.
                m_toolTip.Hide(this);
            }
        }

        private int GetVisibleCount()
        {
            // Integer division counts only whole rows: a height of 100 with 16-pixel items gives
            // 6.
            return ListBox.ClientRectangle.Height / ListBox.ItemHeight;
        }


        private GroupListBox ListBox
        {
            get
            {
                // Content is the PopupListBoxUserControl passed to the base constructor.
                return (Content as PopupListBoxUserControl).ListBox;
            }
        }

        #endregion

        #region Event handlers

        private void Owner_TextChanged(object sender, EventArgs e)
        {
            // The list is rebuilt from scratch on every change; text that is blank or only
            // whitespace leaves it empty.
            ListBox.Items.Clear();

            if (m_owner.Text.Trim().Length != 0)
            {
                ListBox.MatchText = m_owner.Text;

                IconGroupDisplayItemCollection collection = AutoCompleteItems;

                ListBox.Items.AddRange(collection.ToObjectArray());
            }

            // An empty list, from blank text or an empty collection, closes the popup instead of
            // showing it.
            if (ListBox.Items.Count == 0)
            {
                Close();
                return;
            }

            Rectangle bounds = m_owner.DisplayRectangle;
            bounds.Offset(4, -2);

            Show(m_owner, bounds);
        }

        private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplayToolTip(ListBox.SelectedIndex);
        }

        private void ListBox_Scroll( object sender, EventArgs args )
        {
            DisplayToolTip( ListBox.SelectedIndex );
        }

        private void ListBox_DoubleClick(object sender, EventArgs e)
        {
            OnItemSelected();
        }

        /// <summary>
        /// Navigation applies only while the popup is shown; Handled stops the combo from also
        /// acting on these keys.
        /// </summary>
        private void Owner_KeyDown(object sender, KeyEventArgs e)
        {
            if (!Visible)
            {
                return;
            }

            switch (e.KeyCode)
            {
                case Keys.Up:
                    ListBox.SelectedIndex = GetPreviousItem(ListBox.SelectedIndex);
                    e.Handled = true;
                    break;

                case Keys.Down:
                    ListBox.SelectedIndex = GetNextItem(ListBox.SelectedIndex);
                    e.Handled = true;
                    break;

                case Keys.PageDown:
                    ListBox.SelectedIndex = GetNextPageItem(ListBox.SelectedIndex);
                    e.Handled = true;
                    break;

                case Keys.PageUp:
                    ListBox.SelectedIndex = GetPreviousPageItem(ListBox.SelectedIndex);
                    e.Handled = true;
                    break;

                default:
                    // Any other key pressed with Alt or Ctrl closes the popup.
                    if (e.Alt || e.Control)
                    {
                        Close();
                    }
                    break;
            }
        }

        private void Owner_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                Close();
                e.Handled = true;
            }

            // Return commits the row; if nothing is selected, OnItemSelected returns early.
            if (e.KeyChar == (char)Keys.Return)
            {
                OnItemSelected();
                e.Handled = true;
            }
        }

        private void Owner_KeyUp(object sender, KeyEventArgs e)
        {
            // Return is also handled on KeyPress, where the commit closes the popup, so the
            // Visible check stops a second commit here.
            if (e.KeyCode == Keys.Return && Visible)
            {
                OnItemSelected();
                e.Handled = true;
            }
        }

        private void Popup_Opened(object sender, EventArgs e)
        {
            // The hook exists only while the popup is open; Popup_Closed clears it, so each
            // opening attaches a new one to the owner's form.
            if (m_hook == null)
            {
                m_hook = new WinHook(this);
                m_hook.AssignHandle(m_owner.FindForm().Handle);
            }
        }

        private void Popup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (m_hook != null)
            {
                // Releasing the handle stops the form's messages from passing through the hook;
                // the tooltip is also hidden, since it is shown relative to the popup.
                m_hook.ReleaseHandle();
            }

            m_hook = null;
            m_toolTip.Hide(this);
        }

        #endregion

        /// <summary>
        /// Writing Owner.Text raises the combo's TextChanged, which rebuilds the list and may show
        /// it again, so Close comes last to leave the popup shut.
        /// </summary>
        protected void OnItemSelected()
        {
            int index = ListBox.SelectedIndex;

            if (index == -1)
            {
                return;
            }

            GroupDisplayItem item = ListBox.SelectedItem as GroupDisplayItem;
            Owner.Text = item.ToString();

            if (ItemSelected != null)
            {
                ItemSelected(this, new ItemSelectedEventArgs(item));
            }

            Close();
        }

        /// <summary>
        /// Scans upward for the nearest row that is not a group. If there is none, for example rows
        /// 0 to 2 are all groups and 3 is selected, the index stays 3; from -1 it stays -1.
        /// </summary>
        private int GetPreviousItem(int index)
        {
            for (int i = index - 1; i >= 0; i--)
            {
                if (!ListBox.IsGroup(i))
                {
                    return i;
                }
            }

            return index;
        }
        /// <summary>
        /// Jumps back one page, then keeps moving up to a non-group row; if the jump goes below 0,
        /// the selection is unchanged.
        /// </summary>
        private int GetPreviousPageItem(int index)
        {
            for (int i = index - GetVisibleCount(); i >= 0; i--)
            {
                if (!ListBox.IsGroup(i))
                {
                    return i;
                }
            }

            return index;
        }

        /// <summary>
        /// From -1 the scan starts at 0, so Down with no selection picks the first non-group row.
        /// </summary>
        private int GetNextItem(int index)
        {
            for (int i = index + 1; i < ListBox.Items.Count; i++)
            {
                if (!ListBox.IsGroup(i))
                {
                    return i;
                }
            }

            return index;
        }

        /// <summary>
        /// Jumps forward one page to the next non-group row. If none exists and nothing is
        /// selected, it falls back to the first non-group row; otherwise the selection stays.
        /// </summary>
        private int GetNextPageItem(int index)
        {
            for (int i = index + GetVisibleCount(); i < ListBox.Items.Count; i++)
            {
                if (!ListBox.IsGroup(i))
                {
                    return i;
                }
            }

            if (index == -1)
            {
                index = GetNextItem(index);
            }

            return index;
        }

        private ComboBox m_owner;

        private IconGroupDisplayItemCollection m_allItems;
        private ToolTip m_toolTip;
        private ImageList m_imageList;
        /// <summary>
        /// Non-null only between Popup_Opened and Popup_Closed.
        /// </summary>
        private WinHook m_hook;
    }
}
