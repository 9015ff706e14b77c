using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Bentley.UI.Controls.WinForms;

namespace Bentley.MarkupManager
{
    /// <summary>
    /// Represents the method that will handle the SubItemClicked and SubItemBeginEditing events
    /// </summary>
    /// <param name="sender">The source of the event</param>
    /// <param name="e">A SubItemEventArgs that contains the event data</param>
    public delegate void SubItemEventHandler(Object sender, SubItemEventArgs e);
    /// <summary>
    /// Represents the method that will handle the SubItemEndEditing event
    /// </summary>
    /// <param name="sender">The source of the event</param>
    /// <param name="e">A SubItemEndEditingEventArgs that contains the event data</param>
    public delegate void SubItemEndEditingEventHandler(Object sender, SubItemEndEditingEventArgs e);

    /// <summary>
    /// Provides a ListView with subitems that can be edited.
    /// Supports comboboxes, checkboxes, and in-line editing.
    /// </summary>
    public class ListViewEdit : ListViewEx
    {
        // P/Invoke constants
        private const int LVM_FIRST = 0x1000;
        /// <summary>
        /// Returns the columns' display order: wParam is the column count, and lParam points to a
        /// buffer of that many ints that the control fills with column indices.
        /// </summary>
        private const int LVM_GETCOLUMNORDERARRAY = LVM_FIRST + 59;
        private const int WM_HSCROLL = 0x0114;
        private const int WM_VSCROLL = 0x0115;
        private const int WM_SIZE = 5;
        private const int WM_KILLFOCUS = 0x0008;
        private const int WM_NOTIFY = 0x004e;
        /// <summary>
        /// Header notification codes are negative and are matched against NMHDR.code in WndProc.
        /// </summary>
        private const int HDN_FIRST = -300;
        private const int HDN_BEGINDRAG = -310;
        /// <summary>
        /// HDN_ITEMCHANGING comes in ANSI and Unicode forms, so both codes are checked.
        /// </summary>
        private const int HDN_ITEMCHANGINGA = (HDN_FIRST - 0);
        private const int HDN_ITEMCHANGINGW = (HDN_FIRST - 20);

        private System.ComponentModel.Container components;

        /// <summary>
        /// Construct new ListViewEdit.
        /// </summary>
        public ListViewEdit()
        {
            InitializeComponent();
            FullRowSelect = true;
            View = View.Details;
            AllowColumnReorder = true;
            // Owner drawing is needed so OnDrawSubItem can paint the check mark in the Display
            // column; every other cell falls back to default drawing.
            OwnerDraw = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #region Accessors

        /// <summary>
        /// Gets a value indicating whether bool whether item by double click should be activated
        /// </summary>
        public bool DoubleClickActivation
        {
            get { return m_doubleClickActivation; }
            set { m_doubleClickActivation = value; }
        }

        /// <summary>
        /// Returns column indices in on-screen left-to-right order, or null when the message fails.
        /// Example: with three columns and column 2 dragged to the front, the result is {2, 0, 1}.
        /// The unmanaged buffer is freed on both paths.
        /// </summary>
        public int[] GetColumnOrder()
        {
            
            // Get column order
            IntPtr ptrOrder = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)) * Columns.Count);
            IntPtr result = SendMessage(Handle, LVM_GETCOLUMNORDERARRAY, new IntPtr(Columns.Count), ptrOrder);
            if (result.ToInt32() == 0)
            {
                // Free memory and return no order
                Marshal.FreeHGlobal(ptrOrder);
                return null;
            }

            // Marshal from unmanaged to managed memory
            int[] order = new int[Columns.Count];
            Marshal.Copy(ptrOrder, order, 0, Columns.Count);

            // Free memory
            Marshal.FreeHGlobal(ptrOrder);
            return order;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the index of the ListView subitem for the specified x,y location.
        /// </summary>
        /// <param name="x">X position</param>
        /// <param name="y">Y position</param>
        /// <param name="item">Returns the item at x,y.</param>
        /// <returns>The index of the subitem or -1 if no subitem was found at the x,y position</returns>
        public int GetSubItemAt(int x, int y, out ListViewItem item)
        {
            // Walks the columns in display order, adding their widths from the row's left edge
            // until x falls inside one. Example: order {1, 0}, widths 80 and 50, row left 0, x =
            // 100: column 1 covers 0..80 and column 0 covers 80..130, so the result is 0. Returns
            // col.Index, not the display position.
            item = GetItemAt(x, y);
            if (item != null)
            {
                // Determine left most point of this item
                Rectangle r = item.GetBounds(ItemBoundsPortion.Entire);
                int previousLeft = r.Left;

                // Get columns order
                int[] order = GetColumnOrder();

                // Calculate subitem boundaries
                foreach (int i in order)
                {
                    ColumnHeader col = Columns[i];
                    if (x < previousLeft + col.Width)
                    {
                        return col.Index;
                    }
                    previousLeft += col.Width;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the bounding rectangle of the specified (sub) item.
        /// </summary>
        /// <param name="Item">The item for which to return the bounding rectangle.</param>
        /// <param name="SubItem">The index of the subitem for which to return the bounding rectangle.</param>
        /// <returns></returns>
        public Rectangle GetSubItemBounds(ListViewItem Item, int SubItem)
        {
            // Get column order
            int[] order = GetColumnOrder();

            Rectangle subItemRect = Rectangle.Empty;

            // SubItem is a column index into Columns and must be below the column count.
            if (SubItem >= order.Length)
                throw new IndexOutOfRangeException("SubItem " + SubItem + " out of range");

            if (Item == null)
                throw new ArgumentNullException("Item");

            // Retrieve the bounding rectangle of the entire item
            Rectangle lviBounds = Item.GetBounds(ItemBoundsPortion.Entire);
            int subItemX = lviBounds.Left;

            // Calculate the bounding rectangle of the requested subitem, if the requested index is > 0
            ColumnHeader col;
            int i;
            // Adds up the widths of the columns shown to the left of the requested one.
            for (i = 0; i < order.Length; i++)
            {
                col = Columns[order[i]];
                if (col.Index == SubItem)
                    break;
                subItemX += col.Width;
            }
            // The cell spans the requested column's width and the full row height.
            subItemRect = new Rectangle(subItemX, lviBounds.Top, Columns[order[i]].Width, lviBounds.Height);
            return subItemRect;
        }

        /// <summary>
        /// Index into Items of the row used for keyboard navigation. It is set from the last
        /// mouse-up position.
        /// </summary>
        private int m_currentItemId;
        private Point m_cursorPosition;

        /// <summary>
        /// Gets the current item's list id.
        /// </summary>
        private void GetCurrentItemId()
        {
            // The row under the last mouse-up point; 0 when the point is not on a row.
            ListViewItem viewItem = GetItemAt(m_cursorPosition.X, m_cursorPosition.Y);
            if (viewItem == null)
            {
                m_currentItemId = 0;
                return;
            }
            for(int i = 0; i < Items.Count; i++)
            {
                if(viewItem == Items[i])
                {
                    m_currentItemId = i;
                }
            }
        }

        /// <summary>
        /// Gets the next item depending on (vertical) list order.
        /// Loops back to first item after last has been reached.
        /// </summary>
        public void GetNextItem()
        {
            // Nothing happens on an empty list. The row index wraps, so with 3 rows index 2 goes
            // to 0. SubItemClicked is always raised for subitem 1, whatever column was being
            // edited.
            if(Items.Count <= 0)
                return;
            ++m_currentItemId;

            if(m_currentItemId >= Items.Count)
            {
                m_currentItemId = 0;
            }

            OnSubItemClicked(new SubItemEventArgs(Items[m_currentItemId], 1));
        }
        /// <summary>
        /// Gets the previous item depending on (vertical) list order.
        /// Loops up to last item after first has been reached.
        /// </summary>
        public void GetPreviousItem()
        {
            // Wraps the other way: index 0 goes to Items.Count - 1.
            if (Items.Count <= 0)
                return;

            --m_currentItemId;

            if (m_currentItemId < 0)
            {
                m_currentItemId = Items.Count - 1;
            }

            OnSubItemClicked(new SubItemEventArgs(Items[m_currentItemId], 1));
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (m_editItem != null)
            {
                // These keys act only while an editor is open. The current edit is committed
                // before moving, so the text lands in the old row before SubItemClicked opens the
                // next one. Returning true keeps the key from reaching the list or the editor.
                if (keyData == Keys.Tab || keyData == Keys.Return || keyData == Keys.Down)
                {
                    EndEditing(true);
                    GetNextItem();
                    return true;
                }
                if (keyData == Keys.Up)
                {
                    EndEditing(true);
                    GetPreviousItem();
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void WndProc(ref Message msg)
        {
            switch (msg.Msg)
            {
                // Focus loss is not passed on to the list view
                case WM_KILLFOCUS:
                    return;
                // The next three are needed to prevent the editcontrol keeping
                // an old position when scrolling or resizing.
                case WM_SIZE:
                case WM_VSCROLL:
                case WM_HSCROLL:
                    // Ending without accepting discards the typed text, so the editor never sits
                    // over a cell that has moved.
                    EndEditing(false);
                    break;
                // Needed for moving cross column header
                case WM_NOTIFY:
                    // Every WM_NOTIFY is read as NMHDR. Only a header drag start or a column width
                    // change closes the editor.
                    NMHDR nmhdr = (NMHDR)Marshal.PtrToStructure(msg.LParam, typeof(NMHDR));
                    if (nmhdr.code == HDN_BEGINDRAG || nmhdr.code == HDN_ITEMCHANGINGA || nmhdr.code == HDN_ITEMCHANGINGW)
                    {
                        EndEditing(false);
                    }
                    break;

            }
            base.WndProc(ref msg);
        }

        #region P/Invoke Declarations

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wPar, IntPtr lPar);

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        private static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, Int32 len, ref Int32[] order);

        [StructLayout(LayoutKind.Sequential)]
        public struct NMHDR
        {
            public IntPtr hwndFrom;
            public Int32 idFrom;
            public Int32 code;
        };
        #endregion

        /// <summary>
        /// Captured on mouse down, before base processing changes the selection. Editing therefore
        /// starts only when the pressed row was already selected: the first click selects and the
        /// second click edits.
        /// </summary>
        bool m_isItemSelected = false;
        protected override void OnMouseDown(MouseEventArgs e)
        {
            ListViewItem item = GetItemAt(e.X, e.Y);
            if (item != null && item.Selected == true)
            {
                m_isItemSelected = true;
            }
            else
            {
                m_isItemSelected = false;
            }
            base.OnMouseDown(e);
        }
  
        protected override void OnMouseUp(MouseEventArgs e)
        {            
            // The base handler runs first. An editor opens only for a left-button release that
            // began on an already selected row, and only when double-click activation is off.
            base.OnMouseUp(e);

            if (!m_isItemSelected)
                return;
            if (e.Button != MouseButtons.Left)
                return;

            if (DoubleClickActivation == true)
                return;

            Point p = new Point(e.X, e.Y);

            EditSubitemAt(p);

            // The point is stored after editing starts so that later Tab, Up and Down keys step
            // from this row.
            m_cursorPosition = p;

            GetCurrentItemId();
        }


        //needed for double click
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            if (DoubleClickActivation == false)
            {
                // Only OnMouseUp reads this flag. Clearing it makes OnMouseUp return early until
                // OnMouseDown sets the flag again.
                m_isItemSelected = false;
                return;
            }
            //Adjust the client point for the listview scrolling position
            Point p = this.PointToClient(System.Windows.Forms.Cursor.Position);
            EditSubitemAt(p);
        }

        /// <summary>
        /// Raises the SubItemClicked event for the subitem at the specified point.
        /// </summary>
        /// <param name="p">Point in client coordinates.</param>
        private void EditSubitemAt(Point p)
        {
            ListViewItem item;
            int subItem = GetSubItemAt(p.X, p.Y, out item);
            // No event when the point is off every row or to the right of the last column.
            if (subItem >= 0)
            {
                OnSubItemClicked(new SubItemEventArgs(item, subItem));
            }
        }

        public event SubItemEventHandler SubItemClicked;
        private bool m_doubleClickActivation = false;

        ListViewItem m_editItem;
        Control m_editControl;
        int m_editSubItem;
        /// <summary>
        /// Gets the editing control.
        /// </summary>
        public Control EditingControl
        {
            get
            {
                // Null whenever no cell is being edited.
                Control ctrl = m_editControl;
                return ctrl;
            }
        }

        /// <summary>
        /// Raises the SubItemBeginEditing event.
        /// </summary>
        /// <param name="e">A SubItemEventArgs that contains the event data.</param>
        protected virtual void OnSubItemBeginEditing(SubItemEventArgs e)
        {
            // Raise the event
            if (SubItemBeginEditing != null)
                SubItemBeginEditing(this, e);
        }

        /// <summary>
        /// Raises the SubItemEndEditing event.
        /// </summary>
        /// <param name="e">A SubItemEndEditingEventArgs that contains the event data.</param>
        protected virtual void OnSubItemEndEditing(SubItemEndEditingEventArgs e)
        {
            // Raise the event
            if (SubItemEndEditing != null)
                SubItemEndEditing(this, e);
        }

        /// <summary>
        /// Raises the SubItemClicked event.
        /// </summary>
        /// <param name="e">A SubItemEventArgs that contains the event data.</param>
        protected virtual void OnSubItemClicked(SubItemEventArgs e)
        {
            // Raise the event
            if (SubItemClicked != null)
                SubItemClicked(this, e);
        }


        /// <summary>
        /// Occurs before a cell becomes editable.
        /// </summary>
        public event SubItemEventHandler SubItemBeginEditing;

        public event SubItemEndEditingEventHandler SubItemEndEditing;

        /// <summary>
        /// Starts editing the specified item's subitem.
        /// </summary>
        /// <param name="c">The control to edit the subitem with.</param>
        /// <param name="Item">The item to edit.</param>
        /// <param name="SubItem">The subitem index of the item to edit.</param>
        public void StartEditing(Control c, ListViewItem Item, int SubItem)
        {
            // Fire Begin Edit event
            OnSubItemBeginEditing(new SubItemEventArgs(Item, SubItem));
            // Calculate bounding rectangle for the subitem.
            Rectangle r = GetSubItemBounds(Item, SubItem);
            // Deflate the height a little bit, so our edit control fits.
            r.Inflate(-1, -1);
            // Clips the editor to the list's visible width when the list is scrolled horizontally.
            // Example: X = -20, Width = 100 gives X = 0, Width = 80.
            if (r.X < 0)
            {
                r.Width += r.X;
                r.X = 0;
            }
            if (r.X + r.Width > Width)
            {
                r.Width = Width - r.Left;
            }

            // Adjust rectangle to also consider scrolled position
            r.Offset(this.Left, this.Top);
            // Converts from the list parent's coordinates to the editor parent's coordinates, so
            // the editor may live in a different container. Both Parent properties must be set.
            System.Drawing.Point p = new Point(0, 0);
            System.Drawing.Point p2 = this.Parent.PointToScreen(p);
            System.Drawing.Point p1 = c.Parent.PointToScreen(p);
            r.Offset(p2.X - p1.X, p2.Y - p1.Y);

            c.Bounds = r;

            // The editor starts with the cell's current text.
            c.Text = Item.SubItems[SubItem].Text;
            // Show the edit control
            c.Visible = true;
            c.BringToFront();
            // Set focus to edit control
            c.Focus();
            // Keep track of edit control and edit item and subitem index
            m_editControl = c;
            // These subscriptions are removed in EndEditing. The control is only hidden there,
            // never disposed, so callers can reuse it.
            m_editControl.LostFocus += new EventHandler(OnEditControlLostFocus);
            m_editControl.KeyPress += new KeyPressEventHandler(OnEditControlKeyPress);
            // m_editControl must already be assigned, because the DateTimePicker test reads the
            // field rather than the argument.
            this.RegisterSpecialEditControlHandlers(m_editControl, true);
            m_editItem = Item;
            m_editSubItem = SubItem;
        }

        /// <summary>
        /// A DateTimePicker commits when its dropdown closes, and also when its check box is
        /// cleared. An auto-complete TextBox also commits on Return through KeyDown. Removal with a
        /// new delegate works because delegates compare by target and method.
        /// </summary>
        private void RegisterSpecialEditControlHandlers(Control control, bool registerEvents)
        {
            // If focus is lost to child elements of the dropdowns, the focus will still be in the edit controls
            // but the dropdowns will be visible still. Call EndEditing() now.
            DateTimePicker datetimePicker = m_editControl as DateTimePicker;
            if (datetimePicker != null)
            {
                if (registerEvents)
                {
                    datetimePicker.CloseUp += new EventHandler(OnEditControlLostFocus);
                    datetimePicker.ValueChanged += new EventHandler(OnDateTimePickerValueChanged);
                }
                else
                {
                    datetimePicker.CloseUp -= OnEditControlLostFocus;
                    datetimePicker.ValueChanged -= OnDateTimePickerValueChanged;
                }
            }
            else 
            {
                TextBox textBox = control as TextBox;
                if (textBox != null && textBox.AutoCompleteMode != AutoCompleteMode.None)
                {
                    if (registerEvents)
                        textBox.KeyDown += new KeyEventHandler(OnAutoCompleteEditControlKeyDown);
                    else
                        textBox.KeyDown -= new KeyEventHandler(OnAutoCompleteEditControlKeyDown);
                }
            }
        }

        private void OnEditControlLostFocus(object sender, EventArgs e)
        {
            EndEditing(true);
        }

        private void OnDateTimePickerValueChanged(object sender, EventArgs e)
        {
            DateTimePicker datetimePicker = (DateTimePicker)sender;
            // A cleared check box means an empty value, which is committed at once.
            if (!datetimePicker.Checked)
                this.EndEditing(true);
        }

        private void OnEditControlKeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case (char)27:
                    EndEditing(false);   //escape
                    break;
                case (char)13:
                    EndEditing(true);   //enter
                    break;
            }
        }

        private void OnAutoCompleteEditControlKeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Return == e.KeyCode)
            {
                this.EndEditing(true);
            }
        }
        
        /// <summary>
        /// Gets the edited control's text value
        /// </summary>
        private string EditControlText
        {
            get
            {
                // For a ComboBox, a selected item with non-empty text wins over the typed text. An
                // unchecked DateTimePicker yields an empty string.
                string returnValue = m_editControl.Text;
                if (m_editControl is ComboBox)
                {
                    ComboBox cb = m_editControl as ComboBox;
                    if (cb.SelectedItem != null && !string.IsNullOrEmpty(cb.SelectedItem.ToString()))
                        returnValue = cb.SelectedItem.ToString();
                }
                else if (m_editControl is DateTimePicker)
                {
                    DateTimePicker datePicker = m_editControl as DateTimePicker;
                    if (datePicker.Checked == false)
                        returnValue = string.Empty;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Ends editing of the cell.
        /// </summary>
        /// <param name="AcceptChanges">Whether the change should be accepted as the cell's value.</param>
        public void EndEditing(bool AcceptChanges)
        {
            // Close the edit control
            if (m_editControl == null)
                return;

            // The event data is built while m_editControl is still set, because EditControlText
            // reads it. On cancel, DisplayText is the cell's unchanged text and Cancel is true.
            SubItemEndEditingEventArgs e = new SubItemEndEditingEventArgs(m_editItem, m_editSubItem, AcceptChanges ? EditControlText : m_editItem.SubItems[this.m_editSubItem].Text, !AcceptChanges);
            // Handlers are detached and the field is nulled before the event is raised, so any
            // re-entrant EndEditing call stops at the null check.
            m_editControl.LostFocus -= new EventHandler(OnEditControlLostFocus);
            m_editControl.KeyPress -= new KeyPressEventHandler(OnEditControlKeyPress);
            this.RegisterSpecialEditControlHandlers(m_editControl, false);
            m_editControl.Visible = false;
            m_editControl = null;

            // Trigger EndEdit Event
            OnSubItemEndEditing(e);
            // Get out of edit mode
            if (!e.Cancel && m_editItem != null)
            {
                // A handler may replace DisplayText or set Cancel before the text is written back
                // to the cell.
                m_editItem.SubItems[m_editSubItem].Text = e.DisplayText;
            }
            // Remove references to item and subitem index
            m_editItem = null;
            // -1 marks that no subitem is being edited.
            m_editSubItem = -1;
        }

        /// <summary>
        /// Draw listview items.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            base.OnDrawItem(e);
            // Rows are drawn cell by cell in OnDrawSubItem.
            e.DrawDefault = false;
        }

        /// <summary>
        /// Draw listview column header.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;

            base.OnDrawColumnHeader(e);
        }

        /// <summary>
        /// Draw listview subitems.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            // The Display column is found by its key, which Initialize sets to the column Id.
            int m_ColumnIndex_Display = Columns.IndexOfKey(ColumnId.Display.ToString());
            if (e.ColumnIndex == m_ColumnIndex_Display)
            {
                if (e.Item.Selected)
                {
                    System.Drawing.Color colorHighlight = SystemColors.Highlight;
                    e.Graphics.FillRectangle(new SolidBrush(colorHighlight), e.Bounds);
                }
                else
                {
                    e.DrawBackground();
                }

                // Cells in this column must be ListViewEditSubItem; any other type gives null
                // here.
                ListViewEditSubItem item = e.Item.SubItems[m_ColumnIndex_Display] as ListViewEditSubItem;
                if (item.GetImageIndex() == 1)
                {
                    System.Drawing.Image checkImage = MarkupManagerAddIn.GetIconBitmapByName("Check", new System.Drawing.Size(16, 16));
                    // Centres the icon in the cell. Example: a 60-pixel-wide cell and a 16-pixel
                    // image give an offset of 22.
                    e.Graphics.DrawImage(checkImage, e.Bounds.Left + (e.Bounds.Width - checkImage.Width) / 2, e.Bounds.Top + (e.Bounds.Height - checkImage.Height) / 2);
                }
            }
            else
            {
                e.DrawDefault = true;
            }

            base.OnDrawSubItem(e);
        }

        #endregion
    }
}
