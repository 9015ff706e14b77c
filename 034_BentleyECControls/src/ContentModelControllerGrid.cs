using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    using Bentley.EC.Persistence.Query;
    using Presentation.View;
    using Bentley.UI.Controls.WinForms;
    using Bentley.Exceptions;

    /// <summary>
    /// Handles all user-interactions for a <see cref="FlexGridControl"/>.
    /// </summary>
    public class ContentModelControllerGrid : ContentModelController
    {
        #region Private Data

        // set in GridSuspendSelectionChangeEvents handler to true if SelectionChanged events should be suspended
        // set in GridResumeSelectionChangeEvents handler to false if SelectionChanged events should no longer be suspended
        private bool m_suspendSelectionChangeEvents;

        // set in DataGridSelectionChanged handler to true when SelectionChanged event arrives while suspending
        private bool m_selectionChangeEventSuspended;

        #endregion

        #region Constructor

        /// <summary>
        /// Private because <see cref="Control"/> is the factory to create these objects.
        /// Subscribes to events on the grid of the specified observer.
        /// </summary>
        /// <param name="observer">Observer (data source) for this control.</param>
        /// <param name="allowNewQuery">true, if query is executable.  false, if query points at relationship class.</param>
        private ContentModelControllerGrid (ContentModelObserverGrid observer, bool allowNewQuery)
            : base (observer, allowNewQuery)
        {
            if (null == observer)
            {
                throw ThrowingPolicy.Apply (new ArgumentNullException ("observer"));
            }

            // Selection-change events from the grid can be held back while the observer changes
            // rows in bulk; these two handlers bracket that period.
            observer.SuspendSelectionChangeEvents += new EventHandler<EventArgs> (GridSuspendSelectionChangeEvents);

            observer.ResumeSelectionChangeEvents += new EventHandler<EventArgs> (GridResumeSelectionChangeEvents);

            Grid.Grid.MouseDown += new MouseEventHandler (DataGridMouseDown);
            Grid.Grid.KeyUp += new KeyEventHandler (DataGridKeyUp);
            Grid.Grid.ShortcutKeyPress += new KeyEventHandler (DataGridShortcutKeyPress);
            Grid.Grid.SelectionChanged += new EventHandler (DataGridSelectionChanged);
            Grid.Grid.CellMouseClick += new DataGridViewCellMouseEventHandler (DataGridCellMouseClick);
            Grid.Grid.CellContentClick += new DataGridViewCellEventHandler (CellContentClick);

            // The shortcut keys are added only when missing, so the grid's list gets no duplicates
            // when the same grid is shared.
            if (!Grid.Grid.ShortcutKeys.Contains (Keys.F | Keys.Control))
            {
                Grid.Grid.ShortcutKeys.Add (Keys.F | Keys.Control);
            }

            if (!Grid.Grid.ShortcutKeys.Contains (Keys.H | Keys.Control))
            {
                Grid.Grid.ShortcutKeys.Add (Keys.H | Keys.Control);
            }
        }

        /// <summary>
        /// An factory function to create new <see cref="ContentModelControllerGrid"/> object.
        /// </summary>
        /// <param name="observer">The new content model controller's observer.</param>
        /// <param name="allowNewQuery">Whether a new query may create this controller.</param>
        /// <returns>The new ContentModelControllerGrid.</returns>
        public static ContentModelControllerGrid Control (ContentModelObserverGrid observer, bool allowNewQuery)
        {
            return new ContentModelControllerGrid (observer, allowNewQuery);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Copy contents to clipboard.
        /// </summary>
        /// <param name="includeColumnHeaderText">Whether to include column header in text that gets put on clipboard.</param>
        public override void CopyContentsToClipboard (bool includeColumnHeaderText)
        {
            // Copy is blocked entirely when export is disabled or only basic operations are
            // allowed, and the cursor is never touched in that case.
            if (this.Observer.DisableExportFunctionality || this.Observer.EnableBasicOperationsOnly)
                return;
            Cursor origCursor = Cursor.Current;		// save original cursor
            Cursor.Current = Cursors.WaitCursor;

            // With nothing selected the clipboard keeps its old contents.
            if (Grid.Grid.GetCellCount (DataGridViewElementStates.Selected) > 0)
            {

                //Add selected cells into DataObject 
                if (includeColumnHeaderText)
                {
                    // The grid builds the clipboard text from ClipboardCopyMode, so the mode must
                    // be set before GetClipboardContent.
                    Grid.Grid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
                }
                else
                {
                    Grid.Grid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
                }
                Clipboard.SetDataObject (Grid.Grid.GetClipboardContent ());
            }
            // The cursor is not restored if GetClipboardContent or SetDataObject throws.
            Cursor.Current = origCursor;		// restore Cursor
        }


		#endregion

		#region Data grid events

		/// <summary>
		/// Handles SuspendSelectionChangeEvents events, starting suspension.
		/// </summary>
		/// <param name="sender">the sender.</param>
		/// <param name="e">event parameters.</param>
		private void GridSuspendSelectionChangeEvents (object sender, EventArgs e)
        {
            m_suspendSelectionChangeEvents = true;
        }

        /// <summary>
        /// Handles ResumeSelectionChange.  Stops suspension.  If a selection change event
        /// happened while suspended, calls for a selection change.
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="e">event parameters.</param>
        private void GridResumeSelectionChangeEvents (object sender, EventArgs e)
        {
            // Suspension is a plain flag, not a counter: nested suspend/resume pairs end at the
            // first resume.
            m_suspendSelectionChangeEvents = false;

            if (m_selectionChangeEventSuspended)
            {
                // The flag is cleared before raising the event, so a handler that suspends and
                // resumes again starts from a clean state.
                m_selectionChangeEventSuspended = false;

                OnSelectionChanged ();
            }
        }

        private void DataGridSelectionChanged (object sender, EventArgs e)
        {
            // While suspended, only one pending flag is kept, so a burst of grid selection changes
            // collapses into a single OnSelectionChanged call on resume.
            if (m_suspendSelectionChangeEvents)
            {
                m_selectionChangeEventSuspended = true;
                return;
            }

            OnSelectionChanged ();
        }

        private void CellContentClick (object sender, DataGridViewCellEventArgs e)
        {
            // Negative indexes mean a header cell was clicked, and those have no content to
            // toggle.
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            // Only disable-able checkbox cells are handled here; other cell content clicks are
            // ignored.
            DataGridViewDisableCheckBoxCell cell = Grid.Grid[e.ColumnIndex, e.RowIndex] as DataGridViewDisableCheckBoxCell;
            if (null != cell)
            {
                if (!cell.ReadOnly)
                {
                    // The observer is given the toggled value, and OnCheckBoxClicked then reads
                    // cell.Checked, which the observer may already have updated.
                    Observer.SetCheck(e.RowIndex, !cell.Checked);
                    OnCheckBoxClicked(e.RowIndex, cell.Checked);
                }
            }
        }

        private void DataGridCellMouseClick (object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                // we are in the header row
                if (ObserverGrid.AllowSingleClickSorting && e.ColumnIndex != -1 && e.Button == MouseButtons.Left)
                {
                    //retrieve and sort in the opposite order of the column
                    DataGridViewColumn column = Grid.Grid.Columns[e.ColumnIndex];
                    ListSortDirection newSortDirection = ListSortDirection.Ascending;
                    // Default when the column is not in the sort order yet, or is currently sorted
                    // descending: clicking sorts it ascending. Only a column already sorted
                    // ascending flips to descending, so repeated clicks toggle between the two.
                    for (int i = 0; i < Observer.SortOrder.Count; i++)
                    {
                        // Only the first sort-order entry with this column's name counts; the loop
                        // stops at the match whichever direction it holds.
                        if (Observer.SortOrder[i].Name == column.Name)
                        {
                            if (!Observer.SortOrder[i].SortAscending)
                            {
                                break;
                            }
                            newSortDirection = ListSortDirection.Descending;
                            break;
                        }
                    }
                    // The sort goes through the observer, not the grid's own sort, so the new
                    // order lands in the observer's SortOrder and the next click toggles from it.
                    Observer.SortColumn(column.Name, newSortDirection);
                }
                // Header clicks are always reported, also when single-click sorting is off or
                // another mouse button was used.
                OnColumnClick(e.ColumnIndex, e);
            }
            else // ignore "-1" which is for the top-left header (when it is not possible to select a cell)
                if (e.ColumnIndex == -1)  // this is for the row headers field
                    OnRowHeaderClick(e.RowIndex, e.ColumnIndex, e);
                else
                    OnCellClick(e.RowIndex, e.ColumnIndex, e);
        }

		private void DataGridMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				DataGridView.HitTestInfo htInfo = Grid.Grid.HitTest(e.X, e.Y);

				int nRow = htInfo.RowIndex;
				int nColumn = htInfo.ColumnIndex;

                if (DataGridViewHitTestType.Cell == htInfo.Type)
                {
                    DataGridViewCell cell = Grid.Grid.Rows[nRow].Cells[nColumn];

                    //if the cell right-clicked on is not already selected
                    //make it the only selected cell
                    //else keep the selection
                    if (!Grid.Grid.SelectedCells.Contains(cell))
                    {
                        Grid.Grid.ClearSelection();
                        Grid.Grid.CurrentCell = cell;
                    }
                }

				// The grid's context menu is replaced on every right-click, so it always matches
				// the spot that was clicked, headers included.
				Grid.Grid.ContextMenuStrip = this.GetContextMenuForCell(nColumn, nRow);
			}
		}

		private void DataGridKeyUp(object sender, KeyEventArgs e)
		{
            if (Keys.Apps == e.KeyData)
            {
                if (Grid.Grid.SelectedCells.Count > 0)
                {
                    // The Apps key opens the menu for the first selected cell, centered on that
                    // cell's displayed rectangle in screen coordinates.
                    int row = Grid.Grid.SelectedCells[0].RowIndex;
                    int column = Grid.Grid.SelectedCells[0].ColumnIndex;
                    ContextMenuStrip contextMenu = GetContextMenuForCell(column, row);
                    if (null != contextMenu)
                    {
                        Rectangle rect = Grid.Grid.GetCellDisplayRectangle(column, row, true);
                        Point p = rect.Location;
                        int offsetX = rect.Width / 2;
                        int offsetY = rect.Height / 2;
                        p = Grid.Grid.PointToScreen(new Point(p.X + offsetX, p.Y + offsetY));
                        contextMenu.Show(p);
                    }
                }
            }
            if (Keys.F5 == e.KeyData)
            {
                // Refresh is skipped when the user declines to drop unsaved edits.
                if (!Observer.HandleUnsavedEdits(LocalizedStrings.ContentModelControllerGrid_RefreshPrompt, LocalizedStrings.ContentModelControllerGrid_ECGrid))
                {
                    return;
                }
                Observer.ReloadModel();
            }
		}

		private void DataGridShortcutKeyPress(object sender, KeyEventArgs e)
		{
			if((Keys.F | Keys.Control) == e.KeyData)
			{
				// Ctrl+F opens the find dialog in find mode and Ctrl+H in replace mode; both start
				// at index 0.
				Observer.ShowFindDialog(true, 0);
			}
			else if ((Keys.H | Keys.Control) == e.KeyData)
			{
				Observer.ShowFindDialog(false, 0);
			}
		}

		#endregion

		#region Context menu

		/// <summary>
		/// Gets the context menu by field name.
		/// </summary>
		/// <param name="columnIndex">The column index.</param>
		/// <param name="rowIndex">The row index.</param>
		/// <returns>The menu.</returns>
		ContextMenuStrip GetContextMenuForCell (int columnIndex, int rowIndex)
		{
			ContextMenuStrip menu = new ContextMenuStrip ();

			// this is a column header
			if (rowIndex == -1)
			{
				if(columnIndex == -1)
				{
					// Row -1 with column -1 is the top-left corner, which gets the column menu
					// built for column -1.
					menu = CreateColumnContextMenu(columnIndex);

					MenuEventArgs e = new MenuEventArgs(menu, rowIndex, columnIndex);
					OnColumnMenuRequested(this, e);
				}
				else if(Observer.ShowCheckBoxes && (Grid.Grid.Columns[columnIndex] is DataGridViewCheckBoxColumn))
				{
					// if we had no previous property and we are not on the second column,
					// then we are on the checkbox area.  This column has no context menu
				}
				else
				{
                    // With no columns the empty menu is still passed to handlers, so they can add
                    // their own items.
                    if (Grid.Grid.Columns.Count > 0)
                        menu = CreateColumnContextMenu(columnIndex);

					MenuEventArgs e = new MenuEventArgs( menu, rowIndex, columnIndex );
					OnColumnMenuRequested(this, e);
				}
			}
			else
			{
				// this is a row header
				if (columnIndex == -1)
				{
					MenuEventArgs e = new MenuEventArgs(menu, rowIndex, columnIndex);
					OnRowHeaderMenuRequested(this, e);
                    // The row header returns right away, so OnCellMenuRequested is never raised
                    // for it.
                    return menu;
				}
				else if (Grid.Grid.GetCellCount(DataGridViewElementStates.Selected) > 0)
				{
					// With no selected cells the menu stays empty, but cell menu handlers are
					// still given the chance to fill it.
					menu = CreateCellContextMenu(columnIndex, rowIndex);
				}
				MenuEventArgs e2 = new MenuEventArgs(menu, rowIndex, columnIndex);
				OnCellMenuRequested(this, e2);
			}

			return menu;
		}

		void AlignColumn (object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
			// The item's Tag holds the alignment and its Name holds the column name; both are set
			// in AddAlignmentMenuItems.
			DataGridViewContentAlignment alignment = (DataGridViewContentAlignment)menuItem.Tag;
            
            // go through the selected column first
            foreach (DataGridViewColumn col in Grid.Grid.SelectedColumns)
            {
                // Every selected column is aligned, and then the right-clicked column as well,
                // even when it is not selected.
                AlignColumn(col, alignment);
            }
            // then apply the chosen and save it
            AlignColumn(Grid.Grid.Columns[menuItem.Name], alignment);
		}

        private static void AlignColumn(DataGridViewColumn column, DataGridViewContentAlignment alignment)
        {
            // All columns of type PropertyValueColumn are handled by the ECPersistence layer and
            // are dependent on the name of the column.  As such, we need to check if any column
            // is using this DefaultCellStyle and change it to match the one that we will be changing.
            // Again, this does not work for columns of type ImageColumn as we don't use them.
            PropertyValueColumn propValueColumn = column as PropertyValueColumn;
            // Columns that are not PropertyValueColumn are left as they are.
            if (null != propValueColumn)
            {
                propValueColumn.DefaultCellStyle.Alignment = alignment;
                // Only the three middle alignments are mapped to the field display info; any other
                // alignment changes only the cell style.
                switch (propValueColumn.DefaultCellStyle.Alignment)
                {
                    case DataGridViewContentAlignment.MiddleLeft:
                        propValueColumn.FieldDisplayInfo.Align = ECAlign.Left;
                        break;
                    case DataGridViewContentAlignment.MiddleRight:
                        propValueColumn.FieldDisplayInfo.Align = ECAlign.Right;
                        break;
                    case DataGridViewContentAlignment.MiddleCenter:
                        propValueColumn.FieldDisplayInfo.Align = ECAlign.Center;
                        break;
                }
            }
        }

		void ShowBasicFilter (object sender, EventArgs e)
		{
			Grid.FilterVisible = !Grid.FilterVisible;
		}

		void ClearFilter (object sender, EventArgs e)
		{
			ToolStripMenuItem menu = sender as ToolStripMenuItem;
			string name = menu.Tag as string;
			Observer.ClearFilter (name);
		}

		void ClearAllFilters (object sender, EventArgs e)
		{
			Observer.ClearFilters (true);
		}

		void FreezeColumn (object sender, EventArgs e)
		{
            DataGridViewColumn column = (sender as ToolStripMenuItem).Tag as DataGridViewColumn;

            //this is the value stored in query so if it is true we want to unfreeze, otherwise freeze
            if (column.Frozen)
            {
                //retrieve next column
                DataGridViewColumn nextColumn = ObserverGrid.Grid.Grid.Columns.GetNextColumn(column, DataGridViewElementStates.Visible, DataGridViewElementStates.None);
                //if this is frozen too, then ask to unfreeze all columns after it
                if (null != nextColumn && nextColumn.Frozen && RightToLeftAwareMessageBox.Show(LocalizedStrings.UnfreezeColumnMessage, LocalizedStrings.UnfreezeColumnTitle, MessageBoxButtons.YesNo, MessageBoxIcon.None) == DialogResult.No)
                {
                    return;
                }
            }
            else
            {
                //retrieve previous column
                DataGridViewColumn prevColumn = ObserverGrid.Grid.Grid.Columns.GetPreviousColumn(column, DataGridViewElementStates.Visible, DataGridViewElementStates.None);
                //if this column is not frozen, then ask to freeze all below
                if (null != prevColumn && !prevColumn.Frozen && RightToLeftAwareMessageBox.Show(LocalizedStrings.FreezeColumnMessage, LocalizedStrings.FreezeColumnTitle, MessageBoxButtons.YesNo, MessageBoxIcon.None) == DialogResult.No)
                {
                    return;
                }
            }
            // The observer freezes or unfreezes by column name with the inverted state, so the
            // frozen block stays contiguous from the left edge.
            ObserverGrid.FreezeColumn(column.Name, !column.Frozen);
		}

        void UnfreezeAllColumns(object sender, EventArgs e)
        {
            DataGridViewColumn firstColumn = Grid.Grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            // With checkboxes shown, the first visible column is the generated checkbox column, so
            // unfreezing starts at the column after it.
            if (Observer.ShowCheckBoxes)
            {
                firstColumn = Grid.Grid.Columns.GetNextColumn(firstColumn, DataGridViewElementStates.Visible, DataGridViewElementStates.None);
            }
            ObserverGrid.FreezeColumn(firstColumn.Name, false);
        }

		/// <summary>
		/// Adds -1 column parameter for a generated checkbox column
		/// </summary>
		/// <param name="columnIndex">The column index in the grid.</param>
		/// <returns>The display info of the column, or null for the checkbox column.</returns>
		protected override FieldDisplayInfo GetVisibleColumn (int columnIndex)
		{
			// With checkboxes shown, grid column 0 is the checkbox column and has no field, and
			// every later index is shifted down by one. Example: grid column 3 maps to field
			// column 2.
			if (columnIndex == 0 && Observer.ShowCheckBoxes)
				return null;

			int adjustedColumnIndex = columnIndex;

			if (Observer.ShowCheckBoxes)
				--adjustedColumnIndex;

			return base.GetVisibleColumn (adjustedColumnIndex);
		}

		ContextMenuStrip CreateColumnContextMenu (int columnIndex)
		{
            ContextMenuStrip menu = new ContextMenuStrip ();

            AddSortMenuItems(menu, columnIndex);
            AddRenameMenuItem(menu, columnIndex);
			AddShowHideMenuItems(menu, columnIndex);
            AddFreezeMenuItem(menu, columnIndex);
			AddAlignmentMenuItems(menu, columnIndex);
			AddClassFilterMenuItems(menu, columnIndex);
			AddBasicFilterMenu(menu, columnIndex);
            AddModifySearchMenuItem(menu, columnIndex);
            // Find/replace and export need at least one row and a visible first column.
            if (Grid.Grid.RowCount > 0 && Grid.Grid.ColumnCount > 0 && Grid.Grid.Columns[0].Visible)
            {
                menu.Items.Add(new ToolStripSeparator());

                AddFindReplaceMenuItems(menu, columnIndex);
                // Export is offered only from the top-left corner menu, where the column index is
                // -1.
                if (columnIndex == -1)
                {
                    AddExportMenuItem(menu);
                }
            }
			AddColumnsCustomMenuItems(menu, columnIndex);

			return menu;
		}

		ContextMenuStrip CreateCellContextMenu (int columnIndex, int rowIndex)
		{
			bool readOnlyOrCheckBox = false;

            foreach (DataGridViewCell cell in Grid.Grid.SelectedCells)
            {
                // A single read-only cell in the selection marks the whole selection as read-only
                // for this menu.
                if (cell.ReadOnly)
				{
					readOnlyOrCheckBox = true;
					break;
				}
			}

            var menu = new ContextMenuStrip();

            AddFindReplaceMenuItems(menu, columnIndex);
			
			// Edit and replace items are removed by name when some selected cell is read-only, but
			// only when the observer itself is editable.
			if ( readOnlyOrCheckBox && !Observer.IsReadOnly )
			{
				if ( menu.Items.ContainsKey("CellEdit") )
					menu.Items.RemoveByKey("CellEdit");

				if (menu.Items.ContainsKey("CellReplace")  )
					menu.Items.RemoveByKey("CellReplace");
			}

            // The observer is cast straight to the grid observer here, so a different observer
            // type throws instead of giving null.
            bool hasSelectedItems = 0 < ((ContentModelObserverGrid)(object)Observer).SelectedDisplayItemsCount;

			// The separator is added only when copy or paste items will follow it.
			if (hasSelectedItems || !readOnlyOrCheckBox)
				menu.Items.Add(new ToolStripSeparator());

			if (hasSelectedItems)	// we have data selected on the grid?
				AddCopyMenuItems(menu);

			if (!readOnlyOrCheckBox)
				AddPasteMenuItems(menu);

			AddSaveRevertMenuItems(menu);
            AddPropertiesMenuItem(menu, rowIndex);
			AddCellCustomMenuItems(menu, rowIndex);

			return menu;
		}

		void AddBasicFilterMenu(ContextMenuStrip menuStrip, int columnIndex)
		{
			if (!(columnIndex != -1))
            {
				return;
            }
			DataGridViewColumn column = Grid.Grid.Columns[columnIndex];
			menuStrip.Items.Add (new ToolStripSeparator ());

			ToolStripMenuItem menu = new ToolStripMenuItem ();
			menu.Text = LocalizedStrings.ShowFilter;
			menu.Name = "FilterShow";
			menu.Checked = Grid.FilterVisible;
			menu.Click += new EventHandler (ShowBasicFilter);

            // Showing the filter is disabled only when both basic-operations-only mode and local
            // filtering are on.
            menu.Enabled = !Observer.EnableBasicOperationsOnly || !Observer.IsLocalFiltering;

			menuStrip.Items.Add (menu);

			// The clear-column item is created only for a filtered column; otherwise the
			// show-filter item stays in menu. When other filters exist, that show-filter item is
			// then added a second time.
			if (Observer.FilterContext.ContainsKey (column.Name))
			{
				menu = new ToolStripMenuItem ();
                menu.Text = LocalizedStrings.ClearFilter;
				menu.Name = "FilterClearColumn";
				menu.Tag = column.Name;
				menu.Click += new EventHandler (ClearFilter);
			}

			if (Observer.FilterContext.Count > 0)
			{
				menuStrip.Items.Add (menu);

				menu = new ToolStripMenuItem ();
				menu.Text = LocalizedStrings.ClearFilters;
				menu.Name = "FilterClear";
				menu.Click += new EventHandler (ClearAllFilters);

				menuStrip.Items.Add (menu);
			}
		}

        void AddFreezeMenuItem(ContextMenuStrip menuStrip, int columnIndex)
        {
            if (columnIndex == -1)
            {
                return;
            }
            if (Grid.Grid.Columns[columnIndex] is DataGridViewCheckBoxColumn)
            {
                return;
            }
            // In Fill auto-size mode no freeze items are offered.
            if (Grid.Grid.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill)
            {
                return;
            }
            ToolStripMenuItem menu = new ToolStripMenuItem(Grid.Grid.Columns[columnIndex].Frozen ? LocalizedStrings.UnfreezeMenuText : LocalizedStrings.FreezeMenuText);
            menu.Name = "ColumnFreeze";
            menu.Click += new EventHandler(FreezeColumn);
            menu.Tag = Grid.Grid.Columns[columnIndex];

            menuStrip.Items.Add(menu);

            bool hasFrozen = false;
            foreach (DataGridViewColumn column in Grid.Grid.Columns)
            {
                if (column.Frozen)
                {
                    hasFrozen = true;
                    break;
                }
            }

            // Unfreeze-all is shown when any column is frozen, not only the clicked one.
            if (hasFrozen)
            {
                menu = new ToolStripMenuItem(LocalizedStrings.UnfreezeAllMenuText);
                menu.Name = "ColumnUnfreezeAll";
                menu.Click += new EventHandler(UnfreezeAllColumns);

                menuStrip.Items.Add(menu);
            }

        }

		void AddAlignmentMenuItems (ContextMenuStrip menuStrip, int columnIndex)
		{
			if (!(columnIndex != -1))
            {
				return;
            }

            DataGridViewColumn column = Grid.Grid.Columns[columnIndex];
			if (column is DataGridViewImageColumn)
            {
				return;
            }

			ToolStripMenuItem alignMenu = new ToolStripMenuItem (LocalizedStrings.ColumnCustomize_Alignment);
			alignMenu.Name = "ColumnAlignment";
			// The parent item's Tag holds the column index, while each sub-item's Tag holds its
			// alignment and its Name the column name, which AlignColumn reads.
			alignMenu.Tag = columnIndex;

			ToolStripMenuItem startMenu = new ToolStripMenuItem (LocalizedStrings.ColumnCustomize_AlignLeft);
			if (column.DefaultCellStyle.Alignment == DataGridViewContentAlignment.MiddleLeft)
            {
				startMenu.Checked = true;
            }
			startMenu.Name = column.Name;
			startMenu.Click += new EventHandler (AlignColumn);
			startMenu.CheckOnClick = true;
            startMenu.Image = Resource.AlignLeft.ToBitmap ();
			startMenu.Tag = DataGridViewContentAlignment.MiddleLeft;

			alignMenu.DropDownItems.Add (startMenu);

			startMenu = new ToolStripMenuItem (LocalizedStrings.ColumnCustomize_AlignRight);
			if (column.DefaultCellStyle.Alignment == DataGridViewContentAlignment.MiddleRight)
            {
				startMenu.Checked = true;
            }
			startMenu.Name = column.Name;
			startMenu.Click += new EventHandler (AlignColumn);
			startMenu.CheckOnClick = true;
			startMenu.Tag = DataGridViewContentAlignment.MiddleRight;
			startMenu.Image = Resource.AlignRight.ToBitmap ();

			alignMenu.DropDownItems.Add (startMenu);

			startMenu = new ToolStripMenuItem (LocalizedStrings.ColumnCustomize_AlignCenter);
			startMenu.Name = column.Name;
			startMenu.CheckOnClick = true;
			startMenu.Tag = DataGridViewContentAlignment.MiddleCenter;
			if (column.DefaultCellStyle.Alignment == DataGridViewContentAlignment.MiddleCenter)
            {
				startMenu.Checked = true;
            }
			startMenu.Click += new EventHandler (AlignColumn);
			startMenu.Image = Resource.Center.ToBitmap ();

			alignMenu.DropDownItems.Add (startMenu);

			menuStrip.Items.Add (alignMenu);
		}

		#endregion

        FlexGridControl Grid
        {
            get
            {
                return this.ObserverGrid.Grid;
            }
        }
        
		ContentModelObserverGrid ObserverGrid
		{
			get
			{
				// Returns null when the observer is not a grid observer, and Grid then throws.
				return Observer as ContentModelObserverGrid;
			} 
		}
	}
}
