using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;
using static Bentley.UI.Controls.WinForms.ListViewEx;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.View;
using Bentley.ECSystem;
using Bentley.EC.Presentation;
using Bentley.EC.Persistence;
using System.Drawing;
using Bentley.Exceptions;

namespace Bentley.EC.Controls
{

    /// <summary>
    /// Represents the model controller of the list control.
    /// <remarks>
    /// The list model controller is responseble for communication 
    /// between the list control usable in the program and the list widget.
    /// </remarks>
    /// </summary>
    public class ContentModelControllerList : ContentModelController
    {
        private ContentModelControllerList(ContentModelObserverList observer, bool allowNewQuery)
            : base(observer, allowNewQuery)
        {
            // This check runs after the base constructor has already received the observer.
            if (null == observer)
                throw ThrowingPolicy.Apply(new ArgumentNullException("observer"));

            List.ColumnRightClick += new ListViewExRightClickEventHandler(ListViewColumnRightClick);
            List.ColumnClick += new ColumnClickEventHandler(ListViewColumnClicked);
            List.MouseUp += new MouseEventHandler(ListViewMouseUp);
            List.KeyUp += new KeyEventHandler(ListViewKeyUp);
            List.Disposed += new EventHandler(ListDisposed);
            List.ItemChecked += new ItemCheckedEventHandler(ListViewItemChecked);

        }

        /// <summary>
        /// Removes every handler added in the constructor, so a disposed list no longer holds
        /// references to this controller.
        /// </summary>
        void ListDisposed(object sender, EventArgs e)
        {
            List.ColumnRightClick -= new ListViewExRightClickEventHandler(ListViewColumnRightClick);
            List.ColumnClick -= new ColumnClickEventHandler(ListViewColumnClicked);
            List.MouseUp -= new MouseEventHandler(ListViewMouseUp);
            List.KeyUp -= new KeyEventHandler(ListViewKeyUp);
            List.Disposed -= new EventHandler(ListDisposed);
            List.ItemChecked -= new ItemCheckedEventHandler(ListViewItemChecked);
        }

        /// <summary>
        /// Create a new instance of this model controller
        /// </summary>
        /// <param name="observer">The list observer object</param>
        /// <param name="allowNewQuery">Indication whether this control is allowed to launch new queries</param>
        /// <returns></returns>
        public static ContentModelControllerList Control(ContentModelObserverList observer, bool allowNewQuery)
        {
            return new ContentModelControllerList(observer, allowNewQuery);
        }

        /// <summary>
        /// Exports the data from the list control (the ListViewEx widgets contents)
        /// and exports it to the clipboard. The caller issuing the copy to 
        /// clipboard can decide whether the data will be column by column 
        /// separated or cell by cell separated by TAB's.
        /// </summary>
        /// <param name="includeColumnHeaderText">Indicates whether the result will use a column separated
        /// format or will use a cell by cell separation format</param>
        public override void CopyContentsToClipboard(bool includeColumnHeaderText)
        {
            // When export is disabled, nothing is done and the clipboard is left unchanged.
            if (Observer.DisableExportFunctionality)
                return;

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            StringBuilder builder = new StringBuilder();

            // Add any column names if requested:
            if (includeColumnHeaderText)
            {
                // Every column, including the last, is followed by a tab, so each line ends with a
                // trailing tab before its CRLF.
                foreach (ColumnHeader header in List.Columns)
                {
                    builder.Append(header.Text);
                    builder.Append(MultipleValuesDelim);
                }

                builder.Append("\r\n");
            }
            // Loop over rows - exporting them if selected
            ListView.SelectedIndexCollection selIndexCollection = List.SelectedIndices;
            // Rows are written in SelectedIndices order, one line per selected row. With no
            // selection and no header, the text is empty.
            foreach (int rowIndex in selIndexCollection)
            {
                for (int columnIndex = 0; columnIndex < List.Columns.Count; ++columnIndex)
                {
                    // Reads one subitem per column, so each item needs at least List.Columns.Count
                    // subitems.
                    builder.Append(List.Items[rowIndex].SubItems[columnIndex].Text);
                    builder.Append(MultipleValuesDelim);
                }
                builder.Append("\r\n");
            }
            if (builder.Length > 0)
                Clipboard.SetText(builder.ToString());
            Cursor.Current = oldCursor;
        }

        private const string MultipleValuesDelim = "\t";


        /// <summary>
        /// The observer's check state is updated before OnCheckBoxClicked is raised, so handlers of
        /// that event see the new state.
        /// </summary>
        private void ListViewItemChecked(object sender, ItemCheckedEventArgs e)
        {
            Observer.SetCheck(e.Item.Index, e.Item.Checked);
            OnCheckBoxClicked(e.Item.Index, e.Item.Checked);
        }

        #region ColumnMenu

        /// <summary>
        /// The alignment of the column header changed. Update the FieldDisplayInfo and redraw the list view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AlignColumn(object sender, EventArgs e)
        {
            // Each item's Tag holds a HorizontalAlignment, and its Name holds the column name set
            // in AddAlignmentMenuItems.
            ToolStripMenuItem menu = sender as ToolStripMenuItem;

            HorizontalAlignment align = (HorizontalAlignment)menu.Tag;
            ColumnHeader columnHeader = List.Columns[menu.Name];
            columnHeader.TextAlign = align;


            // The header's Tag is expected to be a FieldDisplayInfo, so the chosen alignment is
            // stored in it as well as on the header.
            FieldDisplayInfo info = columnHeader.Tag as FieldDisplayInfo;
            switch (align)
            {
                case HorizontalAlignment.Left:
                    info.Align = ECAlign.Left;
                    break;

                case HorizontalAlignment.Right:
                    info.Align = ECAlign.Right;
                    break;

                case HorizontalAlignment.Center:
                    info.Align = ECAlign.Center;
                    break;
            }
        }

        #endregion

        #region ListViewContextMenu


        /// <summary>
        /// The header's DisplayIndex, not its collection index, is what is passed on, so columns
        /// the user has reordered map to the position shown on screen. An index of -1 means no
        /// header was hit and is passed through unchanged.
        /// </summary>
        private void ListViewColumnRightClick(object senderIn, RightClickEventArgs e)
        {
            int columnIndex = -1;
            if (e.Index != -1)
                columnIndex = List.Columns[e.Index].DisplayIndex;

            ContextMenuStrip menu = CreateColumnContextMenu(columnIndex);
            OnColumnMenuRequested(this, new MenuEventArgs(menu, -1, columnIndex));
            // The menu is attached rather than shown here, and the next mouse-up or key-up clears
            // it.
            List.ContextMenuStrip = menu;
        }

        /// <summary>
        /// Each mouse-up first clears the menu and then, on a right button release only, attaches a
        /// new one. So the menu left on the list always matches the latest click, and a left click
        /// leaves none.
        /// </summary>
        private void ListViewMouseUp(object sender, MouseEventArgs e)
        {
            // Make sure the context menu event doesn't hit the context menu again when it's invoked.
            List.ContextMenuStrip = null;

            if (e.Button == MouseButtons.Right)
            {
                int rowIndex = -1;
                int columnIndex = -1;

                // Calculate row and column indicies based on the coordinate of the right click.
                List.PointToRowColumn(new Point(e.X, e.Y), out rowIndex, out columnIndex);

                ContextMenuStrip menu = CreateContextMenu(rowIndex, columnIndex);
                List.ContextMenuStrip = menu;
            }
        }

        /// <summary>
        /// As in ListViewMouseUp, the menu is cleared first so only a menu built for this key press
        /// can appear.
        /// </summary>
        private void ListViewKeyUp(object sender, KeyEventArgs e)
        {
            // Make sure the context menu event doesn't hit the context menu again when it's invoked.
            List.ContextMenuStrip = null;

            if (Keys.Apps == e.KeyData)
            {
                int rowIndex = -1;
                int columnIndex = -1;

                // With a selection, the menu is built for the first selected item and not for the
                // mouse position. With no selection, both indices stay -1 and the view-mode menu
                // is offered.
                if (List.SelectedIndices.Count > 0)
                {
                    // Calculate row and column indicies based on the coordinate of the selected item.
                    List.PointToRowColumn(List.Items[List.SelectedIndices[0]].Position, out rowIndex, out columnIndex);
                }

                ContextMenuStrip menu = CreateContextMenu(rowIndex, columnIndex);

                // Stop here when no menu is built, so the Show call and the ContextMenuStrip
                // assignment below are skipped.
                if (menu == null)
                    return;

                if (List.SelectedIndices.Count > 0)
                {
                    // derive the coordinates of the center of the selected item.
                    Rectangle r = List.Items[List.SelectedIndices[0]].GetBounds(ItemBoundsPortion.Entire);
                    // Half the item's size, added to its Position below, gives the item's centre
                    // in list coordinates; e.g. bounds 200x20 at (10,40) give (110,50), which is
                    // then converted to screen coordinates for the menu.
                    int xCoordinate = r.Width / 2;
                    int yCoordinate = r.Height / 2;

                    Point p = new Point(xCoordinate + List.Items[List.SelectedIndices[0]].Position.X, yCoordinate + List.Items[List.SelectedIndices[0]].Position.Y);
                    // The menu is shown directly at the item's centre, because a menu assigned to
                    // ContextMenuStrip would open at the mouse position instead.
                    menu.Show(List.PointToScreen(p));
                }
                else
                {
                    //Display the context menu
                    List.ContextMenuStrip = menu;
                }
            }

            // F5 is checked on its own, after the menu key, so a refresh runs whatever key was
            // handled above.
            if (Keys.F5 == e.KeyData)
            {
                Observer.ReloadModel();
            }
        }

        private ContextMenuStrip CreateContextMenu(int rowIndex, int columnIndex)
        {
            ContextMenuStrip menu = new ContextMenuStrip();

            // Add the menu items based on the derived rowIndex and columnIndex
            if ((-1 == rowIndex) && (-1 == columnIndex))
            {
                AddListViewMenuItems(menu);
            }

            // Always put cell-specific stuff in the bottom of the list.
            AddCellCustomMenuItems(menu, rowIndex);

            // Raise an event for information/context-menu-items display
            OnCellMenuRequested(this, new MenuEventArgs(menu, rowIndex, columnIndex));

            return menu;
        }



        /// <summary>
        /// A column already sorted ascending is re-sorted descending. Any other column, or one
        /// sorted descending, is sorted ascending. Only the first SortField with a matching name
        /// counts.
        /// </summary>
        private void ListViewColumnClicked(object sender, ColumnClickEventArgs e)
        {
            //Toggle the sorting
            string columnName = (sender as ListView).Columns[e.Column].Name;

            //Get the sorting direction first, if there is any
            ListSortDirection sortDirection = ListSortDirection.Ascending;
            foreach (SortField sf in Observer.SortOrder)
            {
                if (sf.Name == columnName)
                {
                    if (sf.SortAscending)
                        sortDirection = ListSortDirection.Descending;
                    break;
                }
            }

            // Perform the sort and record the new sort direction
            Observer.SortColumn(columnName, sortDirection);
        }

        /// <summary>
        /// The Tag of each view-mode item holds the View enum value to switch to.
        /// </summary>
        private void ViewMenu(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = sender as ToolStripMenuItem;
            List.View = (View)menu.Tag;
        }

        #endregion
        #region ContextMenu



        /// <summary>
        /// Creates an EC list control column header context menu, for the specified column.
        /// <param name="columnIndex">The column for which to create the context menu.</param>
        /// </summary>
        private ContextMenuStrip CreateColumnContextMenu(int columnIndex)
        {
            ContextMenuStrip headerContextMenu = new ContextMenuStrip();

            // Sort column ascending
            AddSortMenuItems(headerContextMenu, columnIndex);

            // Renaming the column
            AddRenameMenuItem(headerContextMenu, columnIndex);

            // Show/Hide columns
            AddShowHideMenuItems(headerContextMenu, columnIndex);

            // Alignment of text in the column.
            AddAlignmentMenuItems(headerContextMenu, columnIndex);

            // Modify Search
            AddModifySearchMenuItem(headerContextMenu, columnIndex);

            // Class filter
            AddClassFilterMenuItems(headerContextMenu, columnIndex);

            // Export content
            AddExportMenuItem(headerContextMenu);

            return headerContextMenu;
        }


        /// <summary>
        /// Creates an EC list view menu, for when no items are selected.
        /// </summary>
        private void AddListViewMenuItems(ContextMenuStrip contextMenu)
        {
            // Large icon view
            ToolStripMenuItem viewLargeStripMenuItem = new ToolStripMenuItem(LocalizedStrings.LVMode_LargeIconView);
            // Each item is named by its localized caption and checked when it matches the current
            // List.View.
            viewLargeStripMenuItem.Name = LocalizedStrings.LVMode_LargeIconView;
            viewLargeStripMenuItem.Tag = View.LargeIcon;
            viewLargeStripMenuItem.Click += ViewMenu;
            if (List.View == View.LargeIcon)
            {
                viewLargeStripMenuItem.Checked = true;
            }
            contextMenu.Items.Add(viewLargeStripMenuItem);

            // Small icon view
            ToolStripMenuItem viewSmallStripMenuItem = new ToolStripMenuItem(LocalizedStrings.LVMode_SmallIconView);
            viewSmallStripMenuItem.Name = LocalizedStrings.LVMode_SmallIconView;
            viewSmallStripMenuItem.Tag = View.SmallIcon;
            viewSmallStripMenuItem.Click += ViewMenu;
            if (List.View == View.SmallIcon)
            {
                viewSmallStripMenuItem.Checked = true;
            }
            contextMenu.Items.Add(viewSmallStripMenuItem);

            // List view
            ToolStripMenuItem viewListToolStripMenuItem = new ToolStripMenuItem(LocalizedStrings.LVMode_ListView);
            viewListToolStripMenuItem.Name = LocalizedStrings.LVMode_ListView;
            viewListToolStripMenuItem.Tag = View.List;
            viewListToolStripMenuItem.Click += ViewMenu;
            if (List.View == View.List)
            {
                viewListToolStripMenuItem.Checked = true;
            }
            contextMenu.Items.Add(viewListToolStripMenuItem);

            // Detail view
            ToolStripMenuItem viewDetailToolStripMenuItem = new ToolStripMenuItem(LocalizedStrings.LVMode_DetailView);
            viewDetailToolStripMenuItem.Name = LocalizedStrings.LVMode_DetailView;
            viewDetailToolStripMenuItem.Tag = View.Details;
            viewDetailToolStripMenuItem.Click += ViewMenu;
            if (List.View == View.Details)
            {
                viewDetailToolStripMenuItem.Checked = true;
            }
            contextMenu.Items.Add(viewDetailToolStripMenuItem);
        }

        private void AddAlignmentMenuItems(ContextMenuStrip menuStrip, int columnIndex)
        {
            // Alignment is not offered for column 0 or when no column was hit.
            if (-1 == columnIndex || 0 == columnIndex)
                return;

            // columnIndex came from DisplayIndex in ListViewColumnRightClick, so the header is
            // found by its DisplayIndex.
            ColumnHeader columnHeader = null;
            foreach (ColumnHeader header in List.Columns)
            {
                if (header.DisplayIndex == columnIndex)
                    columnHeader = header;
            }
            if (null == columnHeader)
                return;

            // Alignment
            ToolStripMenuItem alignmentMenu = new ToolStripMenuItem(LocalizedStrings.ColumnCustomize_Alignment);
            alignmentMenu.Tag = columnIndex;


            ToolStripMenuItem left = new ToolStripMenuItem(LocalizedStrings.ColumnCustomize_AlignLeft);
            if (columnHeader.TextAlign == HorizontalAlignment.Left)
            {
                left.Checked = true;
            }
            // Every alignment item carries the column's Name, so AlignColumn can find the header
            // again with List.Columns[menu.Name].
            left.Name = columnHeader.Name;
            left.Click += AlignColumn;
            left.CheckOnClick = true;
            left.Image = Resource.AlignLeft.ToBitmap();
            left.Tag = HorizontalAlignment.Left;
            alignmentMenu.DropDownItems.Add(left);

            left = new ToolStripMenuItem(LocalizedStrings.ColumnCustomize_AlignRight);
            if (columnHeader.TextAlign == HorizontalAlignment.Right)
            {
                left.Checked = true;
            }
            left.Name = columnHeader.Name;
            left.Click += AlignColumn;
            left.CheckOnClick = true;
            left.Tag = HorizontalAlignment.Right;
            left.Image = Resource.AlignRight.ToBitmap();
            alignmentMenu.DropDownItems.Add(left);

            left = new ToolStripMenuItem(LocalizedStrings.ColumnCustomize_AlignCenter);
            left.Name = columnHeader.Name;
            left.CheckOnClick = true;
            left.Tag = HorizontalAlignment.Center;
            if (columnHeader.TextAlign == HorizontalAlignment.Center)
            {
                left.Checked = true;
            }
            left.Click += AlignColumn;
            left.Image = Resource.Center.ToBitmap();
            alignmentMenu.DropDownItems.Add(left);

            menuStrip.Items.Add(alignmentMenu);
        }
       
        #endregion

        /// <summary>
        /// Observer is expected to be a ContentModelObserverList; the constructor only accepts that
        /// type.
        /// </summary>
        private ListViewEx List
        {
            get
            {
                return (Observer as ContentModelObserverList).List;
            }
        }
    }
}
