namespace Bentley.UI.Controls.WinForms
{
    #region Namespace Imports

    using System;
    using System.Windows.Forms;
    using System.Diagnostics;

    #endregion

    #region Using Declarations

    using System.Collections;

    #endregion


	/// <summary>
	/// Class is used as the EventArgs structure in the events that can be raised by this control.
	/// </summary>
	public class DataGridRowSelectEventArgs : EventArgs 
	{
        /// <summary>
        /// Holds the collection it is given. For the clear and range-add events this is the grid's
        /// own selection, so handlers see later changes to it.
        /// </summary>
        private SelectedRowCollection m_rows;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="rowsIn">Row collection for this event</param>
        public DataGridRowSelectEventArgs(SelectedRowCollection rowsIn) 
		    : base()
		{
            m_rows = rowsIn;
        }

        /// <summary>
        /// Rows that are the subject of the event
        /// </summary>
        public SelectedRowCollection Rows
        {
            get
            {
                return m_rows;
            }
        }
    }

	
    /// <summary>
	/// Summary description for DataGridControl.
	/// </summary>
	public class BDataGrid : System.Windows.Forms.DataGrid
	{
        /// <summary>
        /// True only during base.OnMouseDown; see OnMouseDown.
        /// </summary>
        private bool              m_mouseDownDetected;
        private bool              m_selectRowsOnlyIfHeaderSelected;
        /// <summary>
        /// -1 means no anchor row has been set yet.
        /// </summary>
        private int               m_baseShiftModifierRowIndex;
        private int               m_baseShiftModifierColumnIndex;
        private SelectedRowCollection m_selectedRows;
       


		/// <summary>
		/// Constructor
		/// </summary>
		public BDataGrid()
		{
            m_mouseDownDetected = false;
            m_selectRowsOnlyIfHeaderSelected = false;
            m_baseShiftModifierRowIndex = -1;
            m_baseShiftModifierColumnIndex = -1;
            m_selectedRows = new SelectedRowCollection(this);
		}


        /// <summary>
        /// Method to help in the debugging process.
        /// </summary>
        private void TraceRowSelections()
        {
            // This runs after every selection change and casts each entry to int.
            Console.WriteLine("============ Starting Row Selections Trace =============");

            if (null == m_selectedRows)
            {
                Console.WriteLine("============ Ending Row Selections Trace =============");
                return;
            }
            IEnumerator retrieveSelectedRowsEnum = m_selectedRows.GetEnumerator();
            while (retrieveSelectedRowsEnum.MoveNext())
            {
                Console.WriteLine(string.Format("Selected Row {0}", (int)retrieveSelectedRowsEnum.Current));
            }
            Console.WriteLine("============ Ending Row Selections Trace =============");
        }

        /// <summary>
        /// Responsible for doing the proper row selection.
        /// </summary>
        /// <param name="rowHeaderSelectedIn">True if the row head was selected</param>
        private void HandleMouseBasedSelection(bool rowHeaderSelectedIn)
        {

            // Save off the indexes
            m_baseShiftModifierColumnIndex = CurrentCell.ColumnNumber;
            // The column is saved before the header-only check so a later keyboard shift-range can
            // compare against the last clicked column.
            int rowIndex = CurrentCell.RowNumber;

            // If we only support selecting rows when the header is selected
            if ((false == rowHeaderSelectedIn)
                && (true == m_selectRowsOnlyIfHeaderSelected))
            {
                // In header-only mode a click off the header clears the selection without raising
                // RowSelectClear, and makes the clicked row the anchor.
                m_selectedRows.Clear();
                m_baseShiftModifierRowIndex = rowIndex;

                TraceRowSelections();
                return;
            }

            // Note the state of the modifiers
            bool ctrlPressed = (Control.ModifierKeys == Keys.Control);
            // These are exact comparisons, so Ctrl+Shift matches neither flag and is handled as a
            // plain click.
            bool shiftPressed = (Control.ModifierKeys == Keys.Shift);

            // If we're control (add only) or absolutely selected
            if (ctrlPressed)
            {
                // Ctrl toggles one row. The event carries a new collection holding only that row,
                // not the whole selection.
                if (m_selectedRows.Contains(rowIndex))
                {
                    DataGridRowSelectEventArgs args;

                    // If we're just control, this is just a quick add/subtract
                    m_selectedRows.Remove(rowIndex);

                    /// Fire off the remove
                    args = new DataGridRowSelectEventArgs(new SelectedRowCollection(this, rowIndex));
                    OnRowSelectRemove(args);
                }
                else
                {
                    DataGridRowSelectEventArgs args;

                    // If we're just control, this is just a quick add/subtract
                    m_selectedRows.Add(rowIndex);

                    // Fire off the add
                    args = new DataGridRowSelectEventArgs(new SelectedRowCollection(this, rowIndex));
                    OnRowSelectAdd(args);
                }

                // Do a reselect
                m_selectedRows.Reselect();

                // Store the index for a potential modifer key operation next
                m_baseShiftModifierRowIndex = rowIndex;
            }
            else
            {
                // A plain click moves the anchor to the clicked row, so the range is that single
                // row. A shift-click keeps the anchor and selects from it to the clicked row.
                DataGridRowSelectEventArgs args1, args2;

                // If they're not doing a shift, then assume that they're
                // moving the base index with this selection.
                if (false == shiftPressed)
                    m_baseShiftModifierRowIndex = rowIndex;

                // First clear the existing selections
                args1 = new DataGridRowSelectEventArgs(m_selectedRows);
                // The clear event is raised before Clear so handlers still see the outgoing rows.
                OnRowSelectClear(args1);
                m_selectedRows.Clear();

                // Do the add range
                m_selectedRows.AddRange(m_baseShiftModifierRowIndex, rowIndex);

                // Set the values
                args2 = new DataGridRowSelectEventArgs(m_selectedRows);
                // args1 and args2 wrap the same collection, so after AddRange args1.Rows also
                // shows the new selection.
                OnRowSelectAdd(args2);
            }

            // Trace rows (debugging only)
            TraceRowSelections();
        }


        /// <summary>
        /// Method responsible for handling keyboard based selection.
        /// </summary>
        private void HandleKeyboardBasedSelection()
        {
            int rowIndex, columnIndex;
            bool shiftPressed;
            DataGridRowSelectEventArgs args1;

            // Get the current cell
            System.Windows.Forms.DataGridCell dgCell = CurrentCell;

            // Save off the index, hate using DotNet properties
            rowIndex    = dgCell.RowNumber;
            columnIndex = CurrentCell.ColumnNumber;

            // Just some code to clean up what comes next
            shiftPressed = (Control.ModifierKeys == Keys.Shift);

            // First clear, hopefully not too late
            args1 = new DataGridRowSelectEventArgs(m_selectedRows);
            // Every keyboard cell change clears the selection, raising the clear event first with
            // the old rows.
            OnRowSelectClear(args1);

            m_selectedRows.Clear();

            // Is this a shift range operation and is the column the same as the last
            if ((true == shiftPressed)
                && (columnIndex == m_baseShiftModifierColumnIndex))
            {
                DataGridRowSelectEventArgs args2;

                // Do the add range
                m_selectedRows.AddRange(m_baseShiftModifierRowIndex, rowIndex );

                // Fire off the event
                args2 = new DataGridRowSelectEventArgs(m_selectedRows);
                OnRowSelectAdd(args2);
            }
            else
            {
                // Make sure if it's not a shift or a column change that we
                // just save off the index
                m_baseShiftModifierRowIndex = rowIndex;
                // A plain move or a column change resets the anchor row and column to the current
                // cell and leaves the selection empty, with no add event.
                m_baseShiftModifierColumnIndex = columnIndex;
            }

            // Trace rows (debugging only)
            TraceRowSelections();
        }


        /// <summary>
        /// Method overloaded from the base class. Ultimately
        /// we will be using this to do our selection logic everywhere
        /// </summary>
        /// <param name="eventArgsIn">Event args for the mouse</param>
        protected override void OnMouseUp(MouseEventArgs eventArgsIn)
        {
            // Call our base first
            base.OnMouseUp(eventArgsIn);

            // Get the hit test. Don't use the args, for some reason
            // they seem only be be in "cell" terms, not control terms
            HitTestInfo hitInfo = HitTest(eventArgsIn.X, eventArgsIn.Y);

            // Might be all off the grid area
            if (hitInfo.Equals(HitTestInfo.Nowhere))
                return;

            // If it's the parent row, skip this, we can't select the parent string
            if (hitInfo.Row < 0)
                return;

            // Do the selection based off what part of the grid got selected here
            HandleMouseBasedSelection(HitTestType.RowHeader == hitInfo.Type);

        }


        /// <summary>
        /// Hook down MouseDown because our base doesn't appear to fire
        /// off the events for this kind of change, or at least not in a
        /// public way
        /// </summary>
        /// <param name="eventArgsIn">Event args for this change</param>
        protected override void OnMouseDown(MouseEventArgs eventArgsIn)
        {
            // Let the event bubble up
            m_mouseDownDetected = true;
            // The flag is true only while the base handler runs, so a current-cell change raised
            // inside it skips the keyboard path. OnMouseUp then does the selection.
            base.OnMouseDown (eventArgsIn);
            m_mouseDownDetected = false;
        }


        /// <summary>
        /// Method overloaded from the base class. Ultimately
        /// we will be using this to do our selection logic everywhere
        /// </summary>
        /// <param name="eventArgsIn">Event args for the keyboard</param>
        protected override void OnCurrentCellChanged(EventArgs eventArgsIn)
        {
            // Hook down into the keyboard handler if this isn't a mouse action
            base.OnCurrentCellChanged(eventArgsIn);

            // Now do the keyboard handling
            if (false == m_mouseDownDetected)
                HandleKeyboardBasedSelection();
        }


        /// <summary>
        /// Allows derived version to add rows to the selected row collection
        /// </summary>
        /// <param name="eventArgsIn">Event args with the row collection being added</param>
        protected virtual void OnRowSelectAdd(DataGridRowSelectEventArgs eventArgsIn) 
        {
            // Derived overrides must call the base method or the public event is not raised. The
            // same holds for remove and clear.
            if (RowSelectAdd != null) 
                RowSelectAdd(this, eventArgsIn);
        }


        /// <summary>
        /// Allows derived version to remove rows from the selected row collection
        /// </summary>
        /// <param name="eventArgsIn">Event args with the row collection begin removed</param>
        protected virtual void OnRowSelectRemove(DataGridRowSelectEventArgs eventArgsIn) 
        {
            if (RowSelectRemove != null) 
                RowSelectRemove(this, eventArgsIn);
        }


        /// <summary>
        /// Allows derived version to clear the selected row collection
        /// </summary>
        /// <param name="eventArgsIn">Event args with the row collection to clear the display on</param>
        protected virtual void OnRowSelectClear(DataGridRowSelectEventArgs eventArgsIn) 
        {
            if (RowSelectClear != null) 
                RowSelectClear(this, eventArgsIn);
        }


        /// <summary>
        /// Expose the currently selected rows
        /// </summary>
        public SelectedRowCollection SelectedRows
        {
            get
            {
                // This is the live collection; it changes on every selection change.
                return m_selectedRows;
            }
        }


        /// <summary>
        /// Allows user to specify rows can only be selected if row header clicked
        /// </summary>
        public bool SelectRowsOnlyIfHeaderSelected
        {
            get
            {
                return m_selectRowsOnlyIfHeaderSelected;
            }
            set
            {
                // Only the mouse path reads this; keyboard selection ignores it.
                m_selectRowsOnlyIfHeaderSelected = value;
            }
        }

        /// <summary>
        /// Allows users to manipulate the shift base row
        /// </summary>
        public int BaseShiftModifierRowIndex
        {
            get
            {
                return m_baseShiftModifierRowIndex;
            }
            set
            {
                // The value is not range-checked. It becomes the start of the next shift range.
                m_baseShiftModifierRowIndex = value;
            }
        }

        /// <summary>
        /// Raised when rows are added to the selection
        /// </summary>
        public event DataGridRowSelectEventHandler RowSelectAdd;

        /// <summary>
        /// Raised when rows are removed from the selection
        /// </summary>
        public event DataGridRowSelectEventHandler RowSelectRemove;

        /// <summary>
        /// Raised when the selection is cleared
        /// </summary>
        public event DataGridRowSelectEventHandler RowSelectClear;
    }
}
