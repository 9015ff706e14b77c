/*
 * Shows a dropdown of matching auto-complete entries under a ComboBox while the user types, and
 * writes the chosen entry back into it. Each text change refills the list from AutoCompleteItems
 * and opens or closes the popup. Keys typed in the ComboBox are passed to the list, and Enter or a
 * double-click selects the highlighted entry, which raises ItemSelected. While the popup is open,
 * a nested NativeWindow hook on the owner's form closes it on clicks outside it, on form moves or
 * resizes, and when focus leaves both controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Popup window class for the <see cref="AutoCompleteControl" />
    /// </summary>
    /// <remarks>This class uses the existing popup logic from the user control to create a dropdown window that can be used to
    /// search and auto complete the entries.
    /// </remarks>
    internal class AutoCompletePopup : Popup
        {
        /// <summary>
        /// Set once in the constructor; every handler reads its text and FindForm() from it.
        /// </summary>
        private ComboBox m_owner = null;
        /// <summary>
        /// Created lazily by AutoCompleteItems, so it stays null until first read.
        /// </summary>
        private AutoCompleteEntryCollection m_allItems = null;
        private ImageList m_imageList;
        /// <summary>
        /// Non-null only while the popup is open: created in Popup_Opened and released and cleared
        /// in Popup_Closed.
        /// </summary>
        private WinHook m_hook = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">The owner (a ComboBox)</param>
        public AutoCompletePopup(ComboBox owner) : base(new AutoCompleteUserControl())
            {
            m_owner = owner;
            // The images come from the assembly's resources and are shared with the list through
            // ListBox.ImageList.
            m_imageList = new ImageList();
            m_imageList.ColorDepth = ColorDepth.Depth8Bit;
            m_imageList.TransparentColor = System.Drawing.Color.Transparent;
            m_imageList.ImageStream = (ImageListStreamer)Resource.ResourceManager.GetObject("imageList.ImageStream");
            ListBox.ImageList = m_imageList;
            ListBox.ItemHeight = 18;
            // With AutoClose off and FocusOnOpen off, keyboard focus stays in the ComboBox so
            // typing continues, and closing is left to the key handlers and the WinHook in this
            // class.
            this.AutoClose = false;
            this.FocusOnOpen = false;
            this.Resizable = false;
            this.DropShadowEnabled = false;

            this.Closed += Popup_Closed;
            this.Opened += Popup_Opened;
            ListBox.DoubleClick += ListBox_DoubleClick;
            Owner.KeyDown += Owner_KeyDown;
            Owner.KeyPress += Owner_KeyPress;

            if (Owner is ComboBox)
                ((ComboBox)Owner).TextChanged += Owner_TextChanged;
            }

        /// <summary>
        /// Returns the value of the Control (Text property)
        /// </summary>
        public string Value
            {
            get
                {
                return m_owner.Text;
                }
            }

        /// <summary>
        /// Returns the owner Control
        /// </summary>
        public Control Owner
            {
            get
                {
                return m_owner;
                }
            }

        /// <summary>
        /// The collection of AutoCompleteEntries
        /// </summary>
        public AutoCompleteEntryCollection AutoCompleteItems
            {
            get
                {
                if (m_allItems == null)
                    m_allItems = new AutoCompleteEntryCollection();
                return m_allItems;
                }
            }

        /// <summary>
        /// Use this handler to perform any functions when an Item is selected.
        /// </summary>
        public event ItemSelectedEventHandler ItemSelected = null;

        /// <summary>
        /// Use this property to get the ImageList for the drop-down portion of the popup.  This is set in the Constructor.
        /// </summary>
        public ImageList ImageList
            {
            get
                {
                return ListBox.ImageList;
                }
            }

        // Helper property to get the ListBox used inside the AutoCompleteUserControl
        private AutoCompleteListBox ListBox
            {
            get
                {
                return (Content as AutoCompleteUserControl).ListBox;
                }
            }

        /// <summary>
        /// Rebuilds the list from the current text. Text that is empty or only whitespace gives an
        /// empty list, which closes the popup instead of showing every entry.
        /// </summary>
        private void Owner_TextChanged(object sender, EventArgs e)
            {
            ListBox.Items.Clear();
            AutoCompleteEntryCollection col;

            if (m_owner.Text.Trim().Length > 0)
                {
                // MatchText is set before the items are added, so the list has it when it draws
                // them.
                ListBox.MatchText = m_owner.Text;
                col = AutoCompleteItems.FindAll(m_owner.Text);
                ListBox.Items.AddRange(col.ToObjectArray());
                }

            if (ListBox.Items.Count == 0)
                {
                Close();
                return;
                }
            // For example, a display rectangle of (0, 0, 100, 20) becomes (4, -2, 100, 20) after
            // the offset, relative to the owner.
            System.Drawing.Rectangle rect = m_owner.DisplayRectangle;
            rect.Offset(4, -2);
            Show(m_owner, rect);
            }

        private void ListBox_DoubleClick(object sender, EventArgs e)
            {
            OnItemSelected();
            }

        /// <summary>
        /// Arrow and similar keys reach the list through ProcessKeys even though focus stays in the
        /// ComboBox. Alt with any key closes the popup.
        /// </summary>
        private void Owner_KeyDown(object sender, KeyEventArgs e)
            {
            ListBox.ProcessKeys(e);
            if (e.Alt)
                Close();
            }

        private void Owner_KeyPress(object sender, KeyPressEventArgs e)
            {
            // Keys.Escape and Keys.Return convert to characters 27 and 13, the characters KeyPress
            // gives for those keys. Setting Handled stops the ComboBox from also acting on them.
            if (e.KeyChar == Convert.ToChar(Keys.Escape, System.Globalization.CultureInfo.InvariantCulture))
                {
                Close();
                e.Handled = true;
                }

            if (e.KeyChar == Convert.ToChar(Keys.Return, System.Globalization.CultureInfo.InvariantCulture))
                {
                OnItemSelected();
                e.Handled = true;
                }
            }

        /// <summary>
        /// Popup_Closed clears the hook, so each open attaches a new one to the form holding the
        /// owner.
        /// </summary>
        private void Popup_Opened(object sender, EventArgs e)
            {
            if (m_hook == null)
                {
                m_hook = new WinHook(this);
                m_hook.AssignHandle(m_owner.FindForm().Handle);
                }
            }

        /// <summary>
        /// Releasing the handle also unsubscribes the hook's LostFocus handler, so a closed popup
        /// no longer reacts to the owner's focus.
        /// </summary>
        private void Popup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
            {
            if (m_hook != null)
                m_hook.ReleaseHandle();
            m_hook = null;

            ListBox.HideToolTip();
            }

        /// <summary>
        /// Call this function when an item is to be selected.  Raises the ItemSelected event.
        /// </summary>
        protected void OnItemSelected()
            {
            // Nothing happens unless an item is highlighted and that entry is marked Selectable.
            int newIndex = ListBox.SelectedIndex;
            if (newIndex == -1)
                return;

            AutoCompleteEntry entry = ListBox.SelectedItem as AutoCompleteEntry;
            if (!entry.Selectable)
                return;

            // Setting the text raises Owner_TextChanged, which refills the list and can show the
            // popup again. The Close below runs after that, so the popup ends up closed after a
            // selection.
            Owner.Text = entry.Label;

            // The event is raised after the owner's text is updated, so handlers see the chosen
            // label in the ComboBox.
            if (ItemSelected != null)
                ItemSelected(this, new ItemSelectedEventArgs(entry));

            Close();
            }

        /// <summary>
        /// Private class for hooking into parent Forms windows procedure to see when the mouse is clicked outside the popup
        /// or the Form is moved or resized.  When this happens we need to close our popup window.
        /// </summary>
        private class WinHook : NativeWindow
            {
            private const int WM_MOVE = 0x0003;
            private const int WM_SIZE = 0x0005;
            private const int WM_NCLBUTTONDOWN = 0x00A1;
            private const int WM_NCRBUTTONDOWN = 0x00A4;
            private const int WM_NCMBUTTONDOWN = 0x00A7;
            private const int WM_LBUTTONDOWN = 0x0201;
            private const int WM_LBUTTONDBLCLK = 0x0203;
            private const int WM_RBUTTONDOWN = 0x0204;
            private const int WM_RBUTTONDBLCLK = 0x0206;
            private const int WM_MBUTTONDOWN = 0x0207;
            private const int WM_MBUTTONDBLCLK = 0x0209;
            private const int WM_PARENTNOTIFY = 0x0210;

            private AutoCompletePopup m_popup = null;

            /// <summary>
            /// The LostFocus subscription lasts only as long as the hook, and ReleaseHandle removes
            /// it.
            /// </summary>
            public WinHook(AutoCompletePopup popup)
                {
                m_popup = popup;
                m_popup.Owner.LostFocus += Owner_LostFocus;
                }

            public override void ReleaseHandle()
                {
                m_popup.Owner.LostFocus -= Owner_LostFocus;
                base.ReleaseHandle();
                }

            /// <summary>
            /// Focus moving between the ComboBox and the popup leaves it open. The popup closes
            /// only when neither of them contains focus.
            /// </summary>
            private void Owner_LostFocus(object sender, EventArgs e)
                {
                if (m_popup.Owner.ContainsFocus || m_popup.ContainsFocus)
                    return;
                m_popup.Close();
                }

            /// <summary>
            /// Watches messages sent to the owner's form window. Mouse presses close the popup
            /// unless they land inside its screen rectangle, and a move or resize always closes it.
            /// Every message still goes on to base.WndProc, so the form keeps working as normal.
            /// </summary>
            protected override void WndProc(ref Message m)
                {
                switch (m.Msg)
                    {
                    case WM_NCLBUTTONDOWN:
                    case WM_NCRBUTTONDOWN:
                    case WM_NCMBUTTONDOWN:
                    case WM_LBUTTONDOWN:
                    case WM_LBUTTONDBLCLK:
                    case WM_RBUTTONDOWN:
                    case WM_RBUTTONDBLCLK:
                    case WM_MBUTTONDOWN:
                    case WM_MBUTTONDBLCLK:
                        {
                        Form form2 = m_popup.Owner.FindForm();
                        // Casting LParam to int uses the Point(int) constructor, which takes x
                        // from the low 16 bits and y from the high 16 bits. The point is then
                        // turned into screen coordinates from the form's client area.
                        System.Drawing.Point p2 = form2.PointToScreen(new System.Drawing.Point((int)m.LParam));
                        // The popup's top-left corner in screen coordinates plus its Size gives
                        // the rectangle tested against the click.
                        System.Drawing.Point p1 = m_popup.PointToScreen(new System.Drawing.Point(0, 0));
                        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(p1, m_popup.Size);
                        if (!rect.Contains(p2)) m_popup.Close();

                        break;
                        }
                    case WM_PARENTNOTIFY:
                        {
                        // Clicks on child controls of the form arrive as WM_PARENTNOTIFY, with the
                        // child's message in WParam, so the same inside-the-popup test is applied
                        // to them.
                        switch ((int)m.WParam)
                            {
                            case WM_NCLBUTTONDOWN:
                            case WM_NCRBUTTONDOWN:
                            case WM_NCMBUTTONDOWN:
                            case WM_LBUTTONDOWN:
                            case WM_LBUTTONDBLCLK:
                            case WM_RBUTTONDOWN:
                            case WM_RBUTTONDBLCLK:
                            case WM_MBUTTONDOWN:
                            case WM_MBUTTONDBLCLK:
                                {
                                Form form2 = m_popup.Owner.FindForm();
                                System.Drawing.Point p2 = form2.PointToScreen(new System.Drawing.Point((int)m.LParam));
                                System.Drawing.Point p1 = m_popup.PointToScreen(new System.Drawing.Point(0, 0));
                                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(p1, m_popup.Size);
                                if (!rect.Contains(p2)) m_popup.Close();

                                break;
                                }
                            }
                        break;
                        }
                    // The popup is placed relative to the owner, so it closes rather than staying
                    // where it was when the form moves or changes size.
                    case WM_MOVE:
                    case WM_SIZE:
                        m_popup.Close();
                        break;
                    }
                base.WndProc(ref m);
                }
            }
        }
    }
