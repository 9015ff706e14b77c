using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Bentley.UI.Controls;
using Bentley.UI.Controls.WinForms;

namespace Bentley.UI.Controls.WinForms
{
	/// <summary>
    /// An extension of WinForms ListView control.
	/// </summary>
	/// <remarks>
    /// This control modifies ListView behavior to extend or resolve throughout issues, like sorting arrows.
	/// </remarks>
    public class ListViewEx : ListView
    {
        /// <summary>
        /// Keys for the two arrow images in HeaderImageList; SetColumnImage finds the images by
        /// these keys, so they must match what AddSortIndicatorImages adds.
        /// </summary>
        private const String SORT_INDICATOR_UP_KEY = "sort-indicator-up";
        private const String SORT_INDICATOR_DOWN_KEY = "sort-indicator-down";
        /// <summary>
        /// Pixel size of the arrow bitmaps and of the header image list; both must agree or the
        /// images are scaled.
        /// </summary>
        private const int m_arrowWidth = 10;
        private bool m_showSortIndicators = true;
        /// <summary>
        /// -1 means no column is marked as sorted.
        /// </summary>
        private int m_columnSorted = -1;
        private ImageList m_imageList;
        private Timer m_headerToolTipTimer;
        private ToolTip m_headerToolTip;
        /// <summary>
        /// Column whose tooltip is showing, or -1. It keeps the same tooltip from being shown again
        /// while the cursor stays on that column.
        /// </summary>
        private int m_headerToolTipIndex = -1;
        private ListViewExRightClickEventHandler cl;
        private IContainer components;

        #region Constructors Code

        /// <summary>
        /// Initializes a new instance of the <see cref="ListViewEx"/> class.
        /// </summary>
        public ListViewEx()
        {
            this.InitializeComponent();
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            // Column headers exist only in Details view, and the header features below depend on
            // them.
            this.View = View.Details;
            m_headerToolTip = new ToolTip();
            m_headerToolTipTimer = new Timer();
            // The timer checks the cursor position once a second and hides the header tooltip when
            // the cursor has left that column.
            m_headerToolTipTimer.Interval = 1000;
            m_headerToolTipTimer.Tick += new EventHandler(HeaderToolTipTimer_Tick);
        }
        #endregion Constructors

        #region Public Properties Code
        /// <summary>
        /// Get/Set to show or not the check boxes
        /// </summary>
        public new bool CheckBoxes
        {
            get
            {
                return base.CheckBoxes;
            }
            set
            {
                // Turning check boxes off leaves OwnerDraw as it was.
                if (value)
                {
                    OwnerDraw = true;
                }
                // VirtualMode takes the new value only while base.CheckBoxes is assigned, then
                // goes back to what the caller had set.
                bool tem = VirtualMode;
                if (tem || Items.Count == 0)
                {
                    VirtualMode = value;
                }
                base.CheckBoxes = value;
                VirtualMode = tem;
            }
        }

        /// <summary>
        /// Get/Set to show or not the sort indicators
        /// </summary>
        public bool ShowSortIndicators
        {
            get
            {
                return m_showSortIndicators;
            }
            set
            {
                m_showSortIndicators = value;
            }
        }

        /// <summary>
        /// Gets or sets the column sorted
        /// </summary>
        public int ColumnSorted
        {
            get
            {
                return m_columnSorted;
            }
            // The setter only stores the index. ShowSortIndicator draws the arrow and does not
            // update this value.
            set
            {
                m_columnSorted = value;
            }
        }

        /// <summary>
        /// Gets the image list for the header.
        /// </summary>
        public ImageList HeaderImageList
        {
            get
            {
                // Created on first use, which includes OnHandleCreated, so the header always gets
                // a valid image list handle.
                if (m_imageList == null)
                {
                    m_imageList = new ImageList();
                    m_imageList.ImageSize = new Size(m_arrowWidth, m_arrowWidth);
                    m_imageList.TransparentColor = System.Drawing.Color.Transparent;
                }
                return m_imageList;
            }
        }
        #endregion Public Properties

        #region Public methods

        /// <summary>
        /// Determines the row and column (similar to spreadsheet) given a point in client coordinates
        /// </summary>
        /// <param name="point">Point in client coordinates</param>
        /// <param name="rowIndex">Row with ListView</param>
        /// <param name="columnIndex">Column with ListView</param>
        public void PointToRowColumn(Point point, out int rowIndex, out int columnIndex)
        {
            // Both stay -1 when the point is not over an item. columnIndex is also -1 when no
            // sub-item was hit.
            rowIndex = -1;
            columnIndex = -1;
            ListViewHitTestInfo info = this.HitTest(point);

            if (info.Item != null)
            {
                rowIndex = info.Item.Index;
                columnIndex = info.Item.SubItems.IndexOf(info.SubItem);
            }
        }

        /// <summary>
        /// Sets the sort indicator
        /// </summary>
        /// <param name="columnIndex">index of the column header to display the sort indicator</param>
        /// <param name="sortOrder">The sort order to add to the column header</param>
        public void ShowSortIndicator(int columnIndex, SortOrder sortOrder)
        {
            // The images are added before the ShowSortIndicators check, so they exist even when
            // indicators are off. Turning indicators off does not clear an arrow that is already
            // shown.
            AddSortIndicatorImages();

            if (!this.ShowSortIndicators)
                return;

            SetColumnImage(columnIndex, sortOrder);
        }
        #endregion Public methods

        #region public events code
        /// <summary>
        /// Occurs when the column header is right clicked.
        /// </summary>
        public event ListViewExRightClickEventHandler ColumnRightClick
        {
            add
            {
                // Lock-free add: if another thread changed the handler list between the read and
                // the swap, CompareExchange returns the newer list and the loop retries with it.
                ListViewExRightClickEventHandler EihTemp = this.cl;
                ListViewExRightClickEventHandler EihOld;
                do
                {
                    EihOld = EihTemp;
                    ListViewExRightClickEventHandler EihNew = (ListViewExRightClickEventHandler)System.Delegate.Combine(EihOld, value);
                    EihTemp = System.Threading.Interlocked.CompareExchange(ref this.cl, EihNew, EihOld);
                }
                while ((object)EihTemp != (object)EihOld);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove.
                ListViewExRightClickEventHandler EihTemp = this.cl;
                ListViewExRightClickEventHandler EihOld;
                do
                {
                    EihOld = EihTemp;
                    ListViewExRightClickEventHandler EihNew = (ListViewExRightClickEventHandler)System.Delegate.Remove(EihOld, value);
                    EihTemp = System.Threading.Interlocked.CompareExchange(ref this.cl, EihNew, EihOld);
                }
                while ((object)EihTemp != (object)EihOld);
            }
        }

        #endregion events

        #region Overriden Code
        /// <summary>
        /// Handles the HandleCreated event of the ListView control.
        /// Assigns the image list to the header control.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // This runs on every handle creation, so the header keeps the arrow images after the
            // window is recreated.
            IntPtr hWndHeader = User32.SendMessage(this.Handle, Enums.ListViewMessages.GETHEADER, IntPtr.Zero, IntPtr.Zero);
            User32.SendMessage(hWndHeader, Enums.HeaderControlMessages.SETIMAGELIST, IntPtr.Zero, this.HeaderImageList.Handle);
        }
		/// <summary>
        /// Handles window message i.e. notify and Vscroll and notifies if a right click occurs on a header item.
		/// </summary>
		/// <param name="m">
        /// Message created by Windows and passed to ListViewEx.
		/// </param>
        protected override void WndProc(ref Message m)
        {

            switch ((Enums.WindowMessages)m.Msg)
            {
                case Enums.WindowMessages.NOTIFY:
                    Structs.NMHDREX nmhdrEx = (Structs.NMHDREX)m.GetLParam(typeof(Structs.NMHDREX));

                    // This notification code returns before base.WndProc, so the base ListView
                    // never sees it.
                    if (nmhdrEx.code == -530)
                    {
                        return;
                    }
                    if (nmhdrEx.code == -5)
                    {
                        //column rightclick
                        OnColumnRightClick(MousePosition);
                    }
                    else if (nmhdrEx.code == -12)
                    {
                        // Cursor.Position is in screen coordinates, which GetHeaderItem expects.
                        int columnIndex = GetHeaderItem(Cursor.Position);
                        if (columnIndex != -1)
                            ShowHeaderToolTip(columnIndex);
                    }
                    break;

                case Enums.WindowMessages.VSCROLL:
                    // With grid lines on, scrolling repaints the whole control.
                    if (GridLines) Refresh();
                    break;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// column click event handler
        /// </summary>
        /// <param name="e"></param>
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);            
        }

        /// <summary>
        /// Hide the tooltip once timer is expired
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void HeaderToolTipTimer_Tick(object sender, EventArgs args)
        {
            int columnIndex = GetHeaderItem(Cursor.Position);

            // The tooltip is hidden and the timer stopped as soon as the cursor is over a
            // different column or off the header (-1).
            if (columnIndex != m_headerToolTipIndex)
            {
                m_headerToolTipTimer.Stop();
                m_headerToolTip.Hide(this);
                m_headerToolTipIndex = -1;
            }
        }

        /// <summary>
        /// Show tooltip near the column header item
        /// </summary>
        /// <param name="index">index of the column header</param>
        private void ShowHeaderToolTip(int index)
        {
            if (index == m_headerToolTipIndex)
            {
                return;
            }

            string column = Columns[index].Text;
            Size width = TextRenderer.MeasureText(column, Font);
            Rectangle rc = GetHeaderItemRect(index);

            // The tooltip shows only for cut-off text. For example, a header 80 px wide with text
            // measuring 120 px shows one. A zero width means no rectangle was returned for that
            // item.
            if ((rc.Width != 0) && (rc.Width < width.Width))
            {
                m_headerToolTipIndex = index;

                m_headerToolTip.Show(column, this, rc.X + 1, rc.Y + 2);
                m_headerToolTipTimer.Start();
            }
            else
            {
                // If the tooltip is not shown, m_headerToolTipIndex keeps its old value.
                m_headerToolTip.Hide(this);
            }
        }

        /// <summary>
        /// Handler for when a column header has been right clicked.
        /// </summary>
        protected virtual void OnColumnRightClick(Point mousePosition)
        {
            // Index is -1 when the right-click is not over a header item. The point passed in is
            // in screen coordinates.
            if (cl!=null)
            cl(this, new RightClickEventArgs(GetHeaderItem(mousePosition), mousePosition));
        }

        /// <summary>
        /// Gets the header item that is at the specified point.
        /// </summary>
        /// <param name="point">
        /// The point to check for a header item.
        /// </param>
        /// <returns>
        /// The index of the header item at the given point if any, otherwise -1.
        /// </returns>
        protected int GetHeaderItem(Point point)
        {
            // The point must be in screen coordinates; it is converted to header client
            // coordinates before the hit test.
            IntPtr hwndHeader = User32.GetDlgItem(this.Handle, 0);

            Structs.HD_HITTESTINFO hitTest = new Structs.HD_HITTESTINFO();
            hitTest.pt = new Structs.POINTAPI(point);

            User32.ScreenToClient(hwndHeader, ref hitTest.pt);
            User32.SendMessage(hwndHeader, Enums.HeaderControlMessages.HITTEST, (IntPtr)0, ref hitTest);

            // -1 when the point is not over a header item.
            return hitTest.iItem;
        }

        /// <summary>
        /// Gets the rectangle associated with the specified header item.
        /// </summary>
        /// <param name="index">
        /// The index of the header item.
        /// </param>
        /// <returns>
        /// The rectangle associated with the given header item.
        /// </returns>
        protected Rectangle GetHeaderItemRect(int index)
        {
            Structs.RECT nativeRect = new Structs.RECT();

            IntPtr hwndHeader = User32.GetDlgItem(this.Handle, 0);
            // The result is in header client coordinates.
            User32.SendMessage(hwndHeader, 0x1200 + 7, index, ref nativeRect);

            // Left/top/right/bottom become x/y/width/height. For example, left 100 and right 180
            // give width 80.
            return new Rectangle(nativeRect.left, nativeRect.top, (nativeRect.right - nativeRect.left), (nativeRect.bottom - nativeRect.top));
        }

        /// <summary>
        /// Gets the display sequence of the list view columns.
        /// </summary>
        /// <returns>An int array of the Column Indexs.</returns>
        /// <exception cref="InvalidOperationException">
        /// Occurs when the ListView control has not yet been created.
        /// </exception>
        public int[] GetListViewColumnDisplaySequence()
        {
            // The order is read from the native control, so the handle must exist.
            if (!this.IsHandleCreated)
                throw new InvalidOperationException("ListView not yet created. Method GetListViewColumnDisplaySequence.");

            // One entry per column, filled in place in display order. For example, {2, 0, 1} means
            // the third column is shown first. With no columns the array is empty.
            int[] columns = new int[this.Columns.Count];

            User32.SendMessage(this.Handle, 0x1000 + 59, (IntPtr)this.Columns.Count, columns);

            return columns;
        }

        /// <summary>
        /// Sets the display sequence of the list view columns.
        /// </summary>
        /// <param name="columns">A int array of the colunm indexs.</param>
        /// <exception cref="InvalidOperationException">
        /// Occurs when the ListView control has not yet been created.
        /// </exception>
        public void SetListViewColumnDisplaySequence(int[] columns)
        {
            if (!this.IsHandleCreated)
                throw new InvalidOperationException("ListView not yet created. Method SetListViewColumnDisplaySequence.");

            // The array length sets how many entries are sent; a null array throws before the
            // message is sent.
            User32.SendMessage(this.Handle, 0x1000 + 58, (IntPtr)(columns.Length), columns);
            Invalidate();
        }

        /// <summary>
        /// Sets the column image.
        /// </summary>
        /// <param name="columnIndex">
        /// The column index.
        /// </param>
        /// <param name="sortOrder">
        /// The sort order.
        /// </param>
        private void SetColumnImage(int columnIndex, SortOrder sortOrder)
        {
            // An out-of-range index throws from the Columns indexer before any message is sent.
            ColumnHeader column = this.Columns[columnIndex];

            // Create the column format
            Structs.HDITEMEX columnInfo = new Structs.HDITEMEX();

            columnInfo.mask = Enums.HeaderItemFlags.FORMAT;

            // The format is rebuilt from TextAlign on every call, so the header text keeps its
            // alignment when the image changes.
            HorizontalAlignment hdf = column.TextAlign;
            switch (hdf)
            {
                case HorizontalAlignment.Left:
                    columnInfo.fmt = Enums.HeaderFlags.LEFT | Enums.HeaderFlags.STRING | Enums.HeaderFlags.BITMAP_ON_RIGHT;
                    break;
                case HorizontalAlignment.Center:
                    columnInfo.fmt = Enums.HeaderFlags.CENTER | Enums.HeaderFlags.STRING | Enums.HeaderFlags.BITMAP_ON_RIGHT;
                    break;
                default:
                    columnInfo.fmt = Enums.HeaderFlags.RIGHT | Enums.HeaderFlags.STRING | Enums.HeaderFlags.BITMAP_ON_RIGHT;
                    break;
            }

            // The image mask is always set, so SortOrder.None clears the arrow by sending iImage
            // -1.
            columnInfo.mask |= Enums.HeaderItemFlags.IMAGE;
            if (sortOrder != SortOrder.None)
            {
                columnInfo.fmt |= Enums.HeaderFlags.IMAGE;
            }

            columnInfo.iImage = -1;

            if (sortOrder == SortOrder.Ascending)
            {
                // IndexOfKey returns -1 if AddSortIndicatorImages has not run, which leaves no
                // arrow shown.
                columnInfo.iImage = this.HeaderImageList.Images.IndexOfKey(SORT_INDICATOR_UP_KEY);
            }
            else if (sortOrder == SortOrder.Descending)
            {
                columnInfo.iImage = this.HeaderImageList.Images.IndexOfKey(SORT_INDICATOR_DOWN_KEY);
            }

            IntPtr hHeader = User32.SendMessage(this.Handle, Enums.ListViewMessages.GETHEADER, IntPtr.Zero, IntPtr.Zero);
            User32.SendMessage(hHeader, Enums.HeaderControlMessages.SETITEM, new IntPtr(columnIndex), ref columnInfo);
        }

        /// <summary>
        /// Adds sort indicator images to the image list.
        /// </summary>
        protected void AddSortIndicatorImages()
        {
            // Keyed checks make this safe to call repeatedly without adding duplicate images.
            if (this.HeaderImageList.Images.IndexOfKey(SORT_INDICATOR_UP_KEY) == -1)
            {
                this.HeaderImageList.Images.Add(SORT_INDICATOR_UP_KEY, GetSortArrow(SortOrder.Ascending));
            }

            if (this.HeaderImageList.Images.IndexOfKey(SORT_INDICATOR_DOWN_KEY) == -1)
            {
                this.HeaderImageList.Images.Add(SORT_INDICATOR_DOWN_KEY, GetSortArrow(SortOrder.Descending));
            }
        }

        /// <summary>
        /// Gets the sort image.
        /// </summary>
        /// <param name="sortOrder">
        /// The sort order.
        /// </param>
        /// <returns>
        /// A bitmap containing a sort arrow for the given sort order.
        /// </returns>
        protected Bitmap GetSortArrow(SortOrder sortOrder)
        {

            // Create a bitmap to paint into
            Bitmap arrow = new Bitmap(m_arrowWidth, m_arrowWidth);
            Graphics g = Graphics.FromImage(arrow);

            // Fill this with a transparent color;
            g.FillRectangle(Brushes.Transparent, 0, 0, arrow.Width, arrow.Height);

            // Figure out where to draw
            Rectangle bounds = new Rectangle(0, 0, m_arrowWidth, m_arrowWidth);

            // None draws the same up arrow as Ascending.
            if (sortOrder == SortOrder.Ascending || sortOrder == SortOrder.None)
            {
                // Draw a little up pointing arrow
                int middle = (bounds.Left + (bounds.Width / 2));
                // With width 10: middle 5, top 1, so the points are (5,1), (0,7) and (11,7).
                int top = bounds.Top + (((bounds.Height - 5) / 2) - 1);
                int leftx = middle - 5;
                int lefty = top + 5 + 1;
                int rightx = middle + 5 + 1;
                int righty = top + 5 + 1;
                g.FillPolygon(
                    SystemBrushes.ControlDark,
                    new Point[] {
						new Point(middle, top),
						new Point(leftx, lefty),
						new Point(rightx, righty)
					});
            }
            else
                if (sortOrder == SortOrder.Descending)
                {
                    // Draw a little down pointing arrow
                    int middle = (bounds.Left + (bounds.Width / 2));
                    int leftx = (middle - 5) + 1;
                    // With width 10: middle 5, so the points are (1,2), (5,7) and (10,2).
                    int lefty = bounds.Top + (((bounds.Height - 5) / 2));
                    int rightx = middle + 5;
                    int righty = bounds.Top + (((bounds.Height - 5) / 2));
                    int bottomx = middle;
                    int bottomy = righty + 5;
                    g.FillPolygon(
                        SystemBrushes.ControlDark,
                        new Point[] {
                            new Point(leftx, lefty),
                            new Point(bottomx, bottomy),
                            new Point(rightx, righty)
                        });
                }

            g.Dispose();

            return arrow;
        }

        /// <summary>
        /// Handles the OnDrawColumnHeader event of the listview control. sets the DrawDefault property to true
        /// </summary>
        /// <param name="e">DrawListViewColumnHeaderEventArgs</param>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            base.OnDrawColumnHeader(e);
            // DrawDefault makes the native control draw the header, including the sort image, even
            // though OwnerDraw is on.
            e.DrawDefault = true;
        }

        /// <summary>
        /// DrawItem event handler
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            base.OnDrawItem(e);
            e.DrawDefault = true;

            // For every unchecked item, each draw sets Checked to true and then back to false. The
            // item ends unchecked, and this repeats on every paint.
            if (CheckBoxes && !e.Item.Checked)
            {
                e.Item.Checked = true;
                e.Item.Checked = false;
            }
        }

        /// <summary>
        /// MouseClick event handler
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (CheckBoxes && e.Button == MouseButtons.Left)
            {
                ListViewHitTestInfo info = this.HitTest(e.X, e.Y);
                // Only a left click on the check box of the first sub-item changes the check state
                // here.
                if (info != null && info.Item !=null && info.SubItem !=null && info.Item.SubItems.IndexOf(info.SubItem) == 0)
                {
                    if (info.Location == ListViewHitTestLocations.StateImage)
                    {
                        info.Item.Checked = !info.Item.Checked;
                        this.Invalidate(info.Item.Bounds);
                        // Changing Checked raises ItemChecked.
                    }

                }
            }
        }

        /// <summary>
        /// MouseDoubleClick event handler
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (CheckBoxes)
            {
                // A double click does not change Checked here. It only repaints the item and
                // raises ItemChecked.
                ListViewItem item = this.GetItemAt(e.X, e.Y);
                if (item != null)
                {
                    this.Invalidate(item.Bounds);
                    this.OnItemChecked(new ItemCheckedEventArgs(item));
                }
            }
        }
        #endregion Overriden Code

        #region OtherMethods Code
        /// <summary>
        /// Disposes of resources associated with this object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_headerToolTip.Dispose();
                m_headerToolTipTimer.Dispose();
                // components is null unless a designer container was created.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
        #endregion other methods

        #region event arguments classes

        public class RightClickEventArgs : EventArgs
        {
            private int m_index;
            private Point m_point;

            public RightClickEventArgs(int index, Point point)
            {
                m_index = index;
                m_point = point;
            }

            /// <summary>
            /// -1 when the click was not over a header item.
            /// </summary>
            public int Index
            {
                get
                {
                    return m_index;
                }
            }

            /// <summary>
            /// The point is in screen coordinates, as taken from MousePosition.
            /// </summary>
            public Point Point
            {
                get
                {
                    return m_point;
                }
            }
        }
        public delegate void ListViewExRightClickEventHandler(object senderIn, RightClickEventArgs eventArgsIn);

        #endregion event argument classes
    }
}
