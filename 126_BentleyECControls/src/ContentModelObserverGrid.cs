/*
 * Shows the content of a ContentModelAdapter in a virtual-mode ECGridControl and adds grid
 * behaviour on top of the base observer: find and replace, plain and "special" copy and paste,
 * bulk editing, checkbox state, column filtering, sorting and memory checks. Filtering either runs
 * per row as the cache fills (CheckItemAgainstFilter via OnAddItemToCache) or is pushed into the
 * first query as where-criteria by ApplyFilters. Selection is saved by instance index in
 * OnPreModelSorted and restored by row in OnPostModelSorted. OnModelLoaded, AfterFilter and
 * OnPostModelSorted set a one-shot flag that the next Grid_Painting uses to select rows named in
 * the content group. OnCopySelectedCells fills m_copiedProperties, and OnPasteSpecialSelectedCells
 * reads it back by position.
 */
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime;
using System.Text.RegularExpressions;
using Bentley.FilterExpressions;
using Bentley.ECObjects.UI;
using Bentley.UI.Controls.WinForms;
using Query = Bentley.EC.Persistence.Query;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Observes a ContentModelAdapter and displays its content in an ECGridControl
    /// </summary>
    public class ContentModelObserverGrid : ContentModelObserver, IDisposable
        {
        /// <summary>
        /// The wrapped grid control. Every other member reaches it through the Grid property, which
        /// returns it typed as FlexGridControl, so most calls read Grid.Grid to get the inner
        /// DataGridView.
        /// </summary>
        private ECGridControl m_grid;

        /// <summary>
        /// Snapshot of the checked instances, taken by BeforeFilter and written back by
        /// AfterFilter, so checkbox state carries across a sort or filter pass of the table model.
        /// </summary>
        private IList<IECInstance> m_checkedInstances;
        /// <summary>
        /// Text drawn in cells that hold an array or struct value. The constructor sets it from a
        /// localized string, and the StructArrayCue setter repaints the grid.
        /// </summary>
        private string m_structArrayCue;
        private bool m_singleClickSorting;
        /// <summary>
        /// One-shot request read by Grid_Painting. When true, the next paint selects the rows
        /// listed in the content group's IndexesOfInstancesToSelect attribute and then clears the
        /// flag.
        /// </summary>
        private bool m_setSelectionFromContentGroup;
        /// <summary>
        /// Partly selected rows saved across a sort, keyed by CacheItem.Index (the instance index,
        /// which does not change with sorting) and mapped to the selected column names.
        /// </summary>
        private SortedDictionary<int, List<string>> m_selectedInstancesAndProperties;
        /// <summary>
        /// Fully selected rows saved across a sort, also by CacheItem.Index. Both fields are null
        /// outside a sort that keeps its selection.
        /// </summary>
        private List<int> m_selectedInstances;
        private ReturnedSelectionMode m_returnedSelectionMode = ReturnedSelectionMode.CellSelection;
        private bool m_keepSelectionOnSort;

        /// <summary>
        /// Parsed filters keyed by their filter text, so CheckItemAgainstFilter parses each
        /// distinct text once and reuses it for every row it tests. The number and time caches work
        /// the same way.
        /// </summary>
        private Dictionary<string, StringFilter> m_stringFiltersUsed = new Dictionary<string, StringFilter>();
        private Dictionary<string, NumberFilter> m_numberFiltersUsed = new Dictionary<string, NumberFilter>();
        private Dictionary<string, TimeFilter> m_timeFiltersUsed = new Dictionary<string, TimeFilter>();
        /// <summary>
        /// Cache of GetTypeCodeForFiltering results per property, used by CheckItemAgainstFilter.
        /// OnModelLoaded clears it because a new model can bring different properties.
        /// </summary>
        private Dictionary<IECProperty, TypeCode> m_typeCodeCache = new Dictionary<IECProperty, TypeCode>();

        /// <summary>
        /// Property values taken by the last OnCopySelectedCells, in the order of its sorted cell
        /// list. A null entry keeps a slot for a cell whose value could not be found.
        /// </summary>
        private List<IECPropertyValue> m_copiedProperties = new List<IECPropertyValue>();

        /// <summary>
        /// Type converter and context cached by GetTypeConverter under schema + class name +
        /// property name. A lookup that found no converter is cached too, and OnModelLoaded clears
        /// the whole cache.
        /// </summary>
        private Dictionary<string, TypeConverterContext> m_typeConverters = new Dictionary<string, TypeConverterContext>();


        #region Constructors
        /// <summary>
        /// ContentModelObserverGrid constructor.
        /// </summary>
        /// <param name="adapter">ObjectModel providing this model the data it works with.</param>
        /// <param name="grid">gridControl this model serves</param>
        protected ContentModelObserverGrid(ContentModelAdapter adapter, ECGridControl grid, string[] fileFilter)
            : this(adapter, grid, fileFilter, null, null)
            {
            }
        /// <summary>
        /// Checks both required arguments, switches the grid to virtual mode so cell values come
        /// from the table model rather than from stored rows, hooks grid events, and only then
        /// assigns the adapter.
        /// </summary>
        private ContentModelObserverGrid(ContentModelAdapter adapter, ECGridControl grid, string[] fileFilter,
                        EventHandler<CancelEventArgs> memoryValidating, EventHandler<MemoryValidatedEventArgs> memoryValidated)
            : base(fileFilter)
            {
            if (null == adapter)
                {
                // ThrowingPolicy.Apply returns the exception to throw, so the throw keyword here
                // still ends construction with no handlers attached.
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("adapter"));
                }
            if (null == grid)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("grid"));
                }
            m_grid = grid;
            // Virtual mode means the DataGridView holds no cell values; each value is requested
            // when a cell is drawn, which is why ItemCount can simply report RowCount.
            m_grid.Grid.VirtualMode = true;

            // These handlers keep the FindReplaceForm's visibility, column width and frozen state,
            // selection mode, highlight and the one-shot selection in step with the grid.
            m_grid.ParentFormVisibleChanged += new EventHandler(Grid_ParentFormVisibleChanged);
            m_grid.Grid.ColumnWidthChanged += ColumnWidthChanged;
            m_grid.Grid.ColumnStateChanged += ColumnStateChanged;
            m_grid.Grid.MouseDown += MouseDown;
            m_grid.Grid.SelectionChanged += new EventHandler(Grid_SelectionChanged);
            m_grid.Grid.Painting += new EventHandler(Grid_Painting);
            // A grid data error disposes the model rather than the observer. The observer itself
            // is disposed when the grid is (see GridDisposed).
            m_grid.DataError += Grid_DataError;
            m_grid.Disposed += GridDisposed;

            // The memory callbacks may be null; adding a null delegate to an event changes
            // nothing, so the shorter Observe overloads can pass null.
            MemoryValidating += memoryValidating;
            MemoryValidated += memoryValidated;

            m_structArrayCue = LocalizedStrings.ContentModelObserver_StructArrayVisualCue;

            // The adapter is assigned last, after the grid is configured and every handler is
            // attached, so whatever the assignment starts works with a fully set-up observer.
            ModelAdapter = adapter;
            }

        /// <summary>
        /// Creates a ContentModelObserverGrid and associates it with the specified ContentModelAdapter and ECGridControl
        /// </summary>
        /// <param name="adapter"></param>
        /// <param name="grid"></param>
        /// <returns></returns>
        public static ContentModelObserverGrid Observe(ContentModelAdapter adapter, ECGridControl grid)
            {
            // No file filter is passed; the protected constructor then forwards null memory
            // callbacks as well.
            return new ContentModelObserverGrid(adapter, grid, null);
            }

        /// <summary>
        /// Creates a ContentModelObserverGrid and associates it with the specified ContentModelAdapter and ECGridControl
        /// </summary>
        /// <param name="adapter"></param>
        /// <param name="grid"></param>
        /// <returns></returns>
        public static ContentModelObserverGrid Observe(ContentModelAdapter adapter, ECGridControl grid, string[] fileFilter)
            {
            return new ContentModelObserverGrid(adapter, grid, fileFilter);
            }

        /// <summary>
        /// Creates a ContentModelObserverGrid and associates it with the specified ContentModelAdapter and ECGridControl
        /// </summary>
        /// <param name="adapter"></param>
        /// <param name="grid"></param>
        /// <param name="memoryValidating">a callback that's raised before memory is validated</param>
        /// <param name="memoryValidated">a callback that's raised after memory is validated</param>
        /// <returns></returns>
        public static ContentModelObserverGrid Observe(ContentModelAdapter adapter, ECGridControl grid, string[] fileFilter,
                            EventHandler<CancelEventArgs> memoryValidating, EventHandler<MemoryValidatedEventArgs> memoryValidated)
            {
            return new ContentModelObserverGrid(adapter, grid, fileFilter, memoryValidating, memoryValidated);
            }

        /// <summary>
        /// test if sufficient memory is available to handle the specified rows and columns.
        /// </summary>
        /// <param name="rowCount">the number of rows of data</param>
        /// <param name="columnCount">the number of columns of data</param>
        /// <returns>returns true if enough memory is available; false otherwise</returns>
        public static bool IsSufficientMemoryAvailable(int rowCount, int columnCount)
            {
            // Memory is estimated at 100 bytes per cell. For example, 50,000 rows × 40 columns ×
            // 100 = 200,000,000 bytes ≈ 190.7 MB, so 191 MB is requested below.
            double bytesPerCell = 100;
            var bytesNeeded = rowCount * columnCount * bytesPerCell; // in bytes
            // Dividing by 2^20 turns bytes into mebibytes, which is the unit MemoryFailPoint
            // takes.
            var mbNeeded = bytesNeeded / Math.Pow(2, 20);//in MB
            try
                {
                // Requests of 10 MB or less are not probed; for example 1,000 rows × 50 columns
                // gives 5,000,000 bytes ≈ 4.8 MB and returns true at once.
                if (mbNeeded > 10)//if it's already less than 10MB don't bother checking
                    {
                    // MemoryFailPoint throws InsufficientMemoryException when it cannot reserve
                    // the amount. The using block releases the reservation at once, so this is
                    // only a probe: nothing stays reserved.
                    using (new MemoryFailPoint((int)Math.Ceiling(mbNeeded))) { };
                    }
                }
            catch (InsufficientMemoryException e)
                {
                // The failure is logged with the requested size and the dimensions, and then
                // reported to the caller as false rather than thrown.
                Logger.Instance.error("InsufficientMemoryException thrown.  Requesting " + (int)Math.Ceiling(mbNeeded) + "MB, for " + rowCount + " rows and " + columnCount + " columns.  Message: " + e.Message);
                return false;
                }

            return true;
            }
        #endregion
        #region IDisposable


        #endregion
        #region Public properties

        /// <summary>
        /// The number of item in the model when not filtering.
        /// </summary>
        protected override int ItemCount
            {
            // With a virtual grid the row count is the only item count, so this returns the rows
            // currently in the grid.
            get { return Grid.Grid.RowCount; }
            }

        /// <summary>
        /// Get or set the text shown when a cell contains an array or structure type
        /// </summary>
        public string StructArrayCue
            {
            get { return m_structArrayCue; }
            set
                {
                m_structArrayCue = value;
                // Repaints at once so struct and array cells show the new cue.
                Grid.Refresh();
                }
            }

        /// <summary>
        /// This property disables the functionality for exporting from the grid, disabling by default will stop the context menu from appearing 
        /// on right click for the grid, this property is useful if the host application is already using the context menu for other purposes
        /// and in this case the context menu would have taken priority.
        /// </summary>
        public override bool DisableExportFunctionality
            {
            get
                {
                return base.DisableExportFunctionality;
                }
            set
                {
                base.DisableExportFunctionality = value;
                // Copying through the grid's own clipboard support is turned off and on together
                // with the export feature; when enabled, header text is included automatically as
                // needed.
                if (DisableExportFunctionality)
                    {
                    m_grid.Grid.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
                    }
                else
                    {
                    m_grid.Grid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithAutoHeaderText;
                    }
                }
            }
        /// <summary>
        /// Returns the selected rows or cells, depending on this property
        /// </summary>
        public ReturnedSelectionMode ReturnedSelectionMode
            {
            get { return m_returnedSelectionMode; }
            set { m_returnedSelectionMode = value; }
            }

        /// <summary>
        /// Gets the grid control
        /// </summary>
        public FlexGridControl Grid
            {
            get { return m_grid; }
            }

        /// <summary>
        /// Gets or sets whether the row selector is visible.
        /// </summary>
        public bool RowSelectorVisible
            {
            // The row selector visibility is held entirely by the grid's paging control flag; this
            // observer keeps no copy of its own.
            get { return m_grid.PagingControlVisible; }
            set { m_grid.PagingControlVisible = value; }
            }

        /// <summary>
        /// Gets or sets the readonly flag
        /// </summary>
        public override bool IsReadOnly
            {
            get
                {
                // The observer counts as read-only if either its own flag or the grid's ReadOnly
                // flag is set.
                return base.IsReadOnly || Grid.Grid.ReadOnly;
                }
            set
                {
                base.IsReadOnly = value;
                // The setter changes only the base flag; the grid's ReadOnly is left as is, so the
                // getter keeps returning true while the grid is read-only. The refresh redraws
                // cells with the new state.
                Grid.Refresh();
                }
            }

        /// <summary>
        /// Enables or disables allowing sorting with a single click in column header.
        /// </summary>
        public bool AllowSingleClickSorting
            {
            get { return m_singleClickSorting; }
            set { m_singleClickSorting = value; }
            }

        /// <summary>
        /// Enables or disables preserving the selection when sorting  (default is false)
        /// </summary>
        public bool KeepSelectionOnSort
            {
            get { return m_keepSelectionOnSort; }
            set { m_keepSelectionOnSort = value; }
            }

        #endregion

        /// <summary>
        /// set the row's readonly checkbox
        /// </summary>
        /// <param name="row">the row of the grid to modify</param>
        /// <param name="enable">true to enable, false to disable</param>
        public void EnableCheckBox(int row, bool enable)
            {
            // This does nothing unless checkboxes are shown and the row index is in range.
            if (!ShowCheckBoxes)
                {
                return;
                }
            if (row < 0 || row >= Grid.Grid.RowCount)
                {
                return;
                }
            // Only the first checkbox column is changed; the break after it stops the loop whether
            // or not a cache item was found.
            foreach (DataGridViewColumn column in Grid.Grid.Columns)
                {
                if (column is DataGridViewCheckBoxColumn)
                    {
                    CacheItem item = GetItemFromCache(row);
                    if (item == null)
                        {
                        break;
                        }
                    // The read-only state is stored both on the cache item and on the cell, so the
                    // value drawn from the cache and the cell's edit state agree; the invalidate
                    // repaints the cell.
                    item.CheckedReadOnly = !enable;
                    Grid.Grid[column.Index, row].ReadOnly = !enable;
                    Grid.Grid.InvalidateCell(column.Index, row);
                    // Listeners receive the row with the cached checked state and the new
                    // read-only state.
                    OnCheckBoxStateChanged(new CheckBoxEventArgs(row, item.Checked, item.CheckedReadOnly));
                    break;
                    }
                }
            }


        /// <summary>
        /// returns the readonly state of the checkbox for the desired row
        /// </summary>
        /// <param name="row">row to check the status of</param>
        /// <returns>true if enabled, false if not</returns>
        public bool IsCheckBoxEnabled(int row)
            {
            // Hidden checkboxes and rows with no cache item both report false, the same answer as
            // a disabled checkbox.
            if (!ShowCheckBoxes)
                {
                return false;
                }
            CacheItem item = GetItemFromCache(row);
            if (item == null)
                {
                return false;
                }
            return !item.CheckedReadOnly;
            }

        /// <summary>
        /// set the desired column to freeze or unfreeze.
        /// </summary>
        /// <param name="columnName">the column to change</param>
        /// <param name="freeze">true to freeze, false to unfreeze</param>
        public void FreezeColumn(string columnName, bool freeze)
            {
            // The column is looked up by name; if none is found an ArgumentException is thrown
            // rather than ignoring the request.
            DataGridViewColumn column = Grid.Grid.Columns[columnName];
            if (column == null)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentException("Column not found.", "column"));
                }
            column.Frozen = freeze;
            }

        /// <summary>
        /// Rename a column
        /// </summary>
        /// <param name="oldColumnName">the name of the old column to rename</param>
        /// <param name="newColumnName">the new name of the column</param>
        public override void RenameColumn(string oldColumnName, string newColumnName)
            {
            // The label in the content group's FieldDisplayInfo changes for any column found by
            // the old name, while the header text is changed only on property-value columns.
            DataGridViewColumn column = Grid.Grid.Columns[oldColumnName];
            Bentley.EC.Presentation.View.FieldDisplayInfo fieldDisplayInfo = FindFieldDisplayInfo(ModelAdapter.ContentGroup.FieldDisplayInfos, oldColumnName);

            // Only name on PropertyValueColumn will change
            if (column == null || fieldDisplayInfo == null)
                {
                // Both the grid column and its display info must exist; without either, nothing is
                // changed.
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentException("Column not found.", "column"));
                }
            fieldDisplayInfo.Label = newColumnName;
            if (column is PropertyValueColumn)
                {
                column.HeaderText = newColumnName;
                }
            }
        /// <summary>
        /// show the find and replace dialog
        /// </summary>
        /// <param name="findMode">true if find mode required; false for replace mode</param>
        /// <param name="columnName">the column clicked on at time of menu selection; used to preselect Get from field</param>
        public override void ShowFindDialog(bool findMode, int columnName)
            {
            // The top-level form is cached on first use and passed to the base overload.
            if (Grid.TopLevelForm == null)
                {
                Grid.CacheTopLevelForm();
                }
            ShowFindDialog(findMode, columnName, Grid.TopLevelForm);
            }
        /// <summary>
        /// Finds the first cell since startingCell that contains findString in 
        /// either its value or its displayed value, starting with the DisplayString.
        /// </summary>
        /// <param name="startingCell">the cell where to begin the search</param>
        /// <param name="findString">the string to compare</param>
        /// <param name="searchSelectedCells">if true, search is limited to the selected cells</param>
        /// <param name="ignoreCase">if true, case-insensitive search</param>
        /// <param name="searchEntireCellContents">if true, search the entire cell contents for the match string.</param>
        /// <returns>DataGridViewCell with the matched string; otherwise returns null if no match found</returns>
        public DataGridViewCell FindCell(DataGridViewCell startingCell, string findString, bool searchSelectedCells, bool ignoreCase, bool searchEntireCellContents)
            {
            // An empty grid or basic-operations mode always gives null, without searching.
            if (0 == Grid.Grid.RowCount)
                {
                return null;
                }
            if (EnableBasicOperationsOnly)
                {
                return null;
                }

            // When Find First button is clicked, startingCell is null
            if (startingCell == null)
                {
                // A null start cell (the Find First case) starts the search at the first displayed
                // cell.
                startingCell = Grid.Grid.FirstDisplayedCell;
                }

            StringFilter filter = GetSearchFilter(findString, ignoreCase, searchEntireCellContents);

            // The loop walks the grid in the order set by GetNextCell: down a column, then to the
            // top of the next column, wrapping around. It stops when it comes back to the start
            // cell, so each cell is tested at most once. For example, with 3 rows and 2 columns,
            // starting at (col 0, row 1) the order is (0,1), (0,2), (1,0), (1,1), (1,2), (0,0).
            DataGridViewCell cell = startingCell;
            ECPropertyValueDisplayStringGetter sg = new ECPropertyValueDisplayStringGetter();

            do
                {
                // With searchSelectedCells set, unselected cells are passed over but still advance
                // the walk.
                if (searchSelectedCells && !cell.Selected)
                    {
                    ;//skip this cell
                    }
                else if (cell is DataGridViewImageCell)
                    {
                    // search through non-image cells only
                    }
                else
                    {
                    // Only visible property-value columns with a field definition are searched.
                    // The text tested is the property's display string from
                    // ECPropertyValueDisplayStringGetter, not the cell's Value.
                    PropertyValueColumn pvc = Grid.Grid.Columns[cell.ColumnIndex] as PropertyValueColumn;
                    if (pvc != null && pvc.Visible && pvc.FieldDefinition != null)
                        {
                        IECPropertyValue pv = pvc.FieldDefinition.GetPropertyValue(cell.RowIndex);
                        string textToCheck = sg.GetDisplayString(pv);
                        if (filter.Pass(textToCheck))
                            {
                            return cell;
                            }
                        }
                    }

                DataGridViewCell nextCell = GetNextCell(cell);
                cell = nextCell;
                } while (cell != startingCell);

            return null;
            }

        /// <summary>
        /// Replaces the specified cell's property value with the given string
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="searchString"></param>
        /// <param name="replaceString"></param>
        /// <param name="ignoreCase"></param>
        /// <returns>True if the property was replaced; false otherwise</returns>
        public bool ReplaceCell(DataGridViewCell cell, string searchString, string replaceString, bool ignoreCase)
            {
            return ReplaceCellEx(cell, searchString, replaceString, ignoreCase, false);
            }

        /// <summary>
        /// Replaces text in one cell and, on success, moves to the next match. It returns false
        /// after showing a message when the cell is null, the mode is basic operations only, the
        /// search string is empty, the cell is read-only, the filter uses logical operators, or the
        /// value cannot be converted or is read-only.
        /// </summary>
        bool ReplaceCellEx(DataGridViewCell cell, string searchString, string replaceString, bool ignoreCase, bool searchEntireCellContents)
            {
            if (null == cell)
                return false;
            if (EnableBasicOperationsOnly)
                return false;

            // Empty find string.
            if (string.IsNullOrEmpty(searchString))
                {
                // An empty search string is refused with an error box before any filter is built.
                string titleText = LocalizedStrings.FindReplaceForm_Title;
                string msgText = LocalizedStrings.FindReplaceForm_EmptySearchString;
                RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
                }
            // Can't edit the cell.
            if (cell.ReadOnly)
                {
                string titleText = LocalizedStrings.FindReplaceForm_Title;
                string msgText = LocalizedStrings.FindReplaceForm_ReadOnly;
                RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return false;
                }

            bool ok = true;
            bool wereChanges = false;
            try
                {
                StringFilter filter = GetSearchFilter(searchString, ignoreCase, searchEntireCellContents);

                // A filter that cannot replace (it holds logical operators) is refused, because no
                // single piece of text could be substituted.
                if (!filter.CanReplace())
                    {
                    string titleText = LocalizedStrings.FindReplaceForm_Title;
                    string msgText = LocalizedStrings.FindReplaceForm_LogicalOperatorsNotAllowed;
                    RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return false;
                    }

                // check if xString matches the cell, if so, replace the value
                if (wereChanges = filter.Pass(cell.Value.ToString()))
                    {
                    // The cell's current Value text is tested, and the filter's replacement is
                    // written back through SetPropertyValue. wereChanges records whether there was
                    // a match at all.
                    SetPropertyValue(cell, filter.Replace(cell.Value.ToString(), replaceString));
                    }
                }
            catch (ECObjectsException.CantConvert cantConvert)
                {
                // A value the property cannot convert is reported with the conversion exception's
                // own message.
                string titleText = LocalizedStrings.FindReplaceForm_Title;
                string msgText = cantConvert.Message;
                RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ok = false;
                }
            catch (ECObjectsException.ReadOnly)
                {
                string titleText = LocalizedStrings.FindReplaceForm_Title;
                string msgText = LocalizedStrings.FindReplaceForm_ReadOnly;
                RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ok = false;
                }
            catch (Exception exc)
                {
                // Any other exception is passed to the LastChance handling policy and ends the
                // method without moving to the next match.
                Bentley.Exceptions.HandlingPolicy.Apply(LocalizedStrings.FindReplaceForm_ReplaceError, exc, Bentley.Exceptions.HandlingPolicy.Names.LastChance);
                return false;
                }
            if (ok)
                {
                // After a successful call the search moves on. The not-found message is shown only
                // when nothing was replaced, so a replacement of the last match ends quietly.
                FindNext(searchString, false, ignoreCase, searchEntireCellContents, !wereChanges);
                }
            return ok;
            }

        /// <summary>
        /// Performs a replace all on all the selected cells
        /// </summary>
        /// <param name="searchString"></param>
        /// <param name="replaceString"></param>
        /// <param name="searchSelectedCells"></param>
        /// <param name="ignoreCase"></param>
        /// <returns>the number of cells replaced</returns>
        public int ReplaceAll(string searchString, string replaceString, bool searchSelectedCells, bool ignoreCase, bool searchEntireCellContents)
            {
            // Every refusal returns -1, which OnReplaceAll reads as "already reported, show no
            // summary"; a count of 0 means the search ran and found nothing.
            if (EnableBasicOperationsOnly)
                {
                return -1;
                }

            int totalReplaced = 0;
            bool readOnlyCells = false;
            bool cantConvertCells = false;

            // Empty find string.
            if (string.IsNullOrEmpty(searchString))
                {
                string titleText = LocalizedStrings.FindReplaceForm_Title;
                string msgText = LocalizedStrings.FindReplaceForm_EmptySearchString;
                RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
                }

            // The filter is built once and reused for every cell in the loop below.
            StringFilter filter = GetSearchFilter(searchString, ignoreCase, searchEntireCellContents);

            if (!filter.CanReplace())
                {
                string titleText = LocalizedStrings.FindReplaceForm_Title;
                string msgText = LocalizedStrings.FindReplaceForm_LogicalOperatorsNotAllowed;
                RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return -1;
                }

            // filter by xString, if it matches, replace the value.
            foreach (DataGridViewRow row in Grid.Grid.Rows)
                {
                // Unlike FindCell, this walks the grid row by row, left to right, and takes hidden
                // cells out first.
                foreach (DataGridViewCell cell in row.Cells)
                    {
                    if (!cell.Visible)
                        continue;
                    if (searchSelectedCells && !cell.Selected)
                        {
                        //skip this one
                        }
                    else if (cell is DataGridViewImageCell)
                        {
                        // search through non-image cells only
                        }
                    else
                        {
                        // Matching uses the trimmed cell text, while the replacement is applied to
                        // the untrimmed value.
                        if (filter.Pass(cell.Value.ToString().Trim()))
                            {
                            // Read-only and unconvertible cells only set flags here, so one
                            // warning per kind is shown after the loop instead of one per cell.
                            if (cell.ReadOnly)
                                {
                                readOnlyCells = true;
                                }
                            else
                                {
                                try
                                    {
                                    SetPropertyValue(cell, filter.Replace(cell.Value.ToString(), replaceString));
                                    ++totalReplaced;
                                    }
                                catch (ECObjectsException.CantConvert)
                                    {
                                    cantConvertCells = true;
                                    }
                                catch (ECObjectsException.ReadOnly)
                                    {
                                    readOnlyCells = true;
                                    }
                                catch (Exception exc)
                                    {
                                    // An unexpected exception stops the whole pass; the count so
                                    // far is returned and the read-only and conversion warnings
                                    // are not shown.
                                    Bentley.Exceptions.HandlingPolicy.Apply(LocalizedStrings.FindReplaceForm_ReplaceError, exc, Bentley.Exceptions.HandlingPolicy.Names.LastChance);
                                    return totalReplaced;
                                    }
                                }
                            }
                        }
                    }
                }

            if (readOnlyCells)
                {
                string titleText = LocalizedStrings.FindReplaceForm_Title;
                string msgText = LocalizedStrings.FindReplaceForm_ReadOnlyCells;

                RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            if (cantConvertCells)
                {
                string titleText = LocalizedStrings.FindReplaceForm_Title;
                string msgText = LocalizedStrings.FindReplaceForm_CantConvertCells;

                RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            return totalReplaced;
            }

        /// <summary>
        /// clear the filter on the grid by attribute name
        /// </summary>
        /// <param name="columnName">the column name</param>
        public override void ClearFilter(string columnName)
            {
            // Without any active filter there is nothing to clear and the table model is not
            // re-sorted.
            if (FilterContext.Count == 0)
                {
                return;
                }

            // The order is base filter context, then the grid's filter row, then a re-run of sort
            // and filter on the table model, so the rows shown match the reduced filter set.
            base.ClearFilter(columnName);
            Grid.ClearFilter(columnName);
            (Grid.TableModel as ContentGroupTableEditorModel).ApplySortFilter();
            }

        /// <summary>
        /// Clear filters
        /// </summary>
        /// <param name="refresh">set to true to refresh display</param>
        public override void ClearFilters(bool refresh)
            {
            // The filter row is hidden even when no filter is active; the rest runs only if
            // filters exist.
            Grid.FilterVisible = false;
            if (FilterContext.Count == 0)
                {
                return;
                }

            base.ClearFilters(refresh);
            Grid.ClearFilters();
            // The table model is re-sorted and re-filtered only when the caller asks for a
            // refresh.
            if (refresh)
                (Grid.TableModel as ContentGroupTableEditorModel).ApplySortFilter();
            }

        /// <summary>
        /// Maps a property to the TypeCode that decides how it is filtered; TypeCode.Empty means
        /// the property cannot be filtered. Arrays, structs and properties with a StandardValues
        /// attribute filter as strings. A primitive property gives the TypeCode of its native CLR
        /// type, for example Double for a double property.
        /// </summary>
        internal static TypeCode GetTypeCodeForFiltering(IECProperty ecProperty)
            {
            if (ecProperty == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("ecProperty"));

            // Arrays and structs have no single scalar value, so they are compared as text.
            if (ecProperty.Type.IsArray() || ecProperty.Type.IsStruct())
                {
                // TFS# 31057 
                return TypeCode.String;
                }

            IECPrimitiveType primitiveType = ecProperty.Type as IECPrimitiveType;
            // A StandardValues custom attribute sends the property down the string path at the
            // end, whatever its primitive type.
            IECInstance standardValues = ecProperty.GetCustomAttributes("StandardValues");
            if (null == standardValues)
                {
                if (null == primitiveType)
                    {
                    // String values are always filtered, no matter if they're lightweight or not
                    // The native clr type is also a string, TFS#47667
                    if (!(ecProperty.ClassDefinition is Bentley.ECObjects.Lightweight.LightweightClass))
                        {
                        // Filtering lightweight properties will be fast so we don't need to test their converters
                        // and type codes (to see if they're filterable)
                        IECInstance instance = ecProperty.ClassDefinition.CreateInstance();
                        // For a non-primitive property of a heavyweight class, a fresh instance of
                        // the class is created only to obtain a property value, whose type
                        // converter must be able to produce a string; otherwise Empty is returned.
                        // Lightweight classes skip this test and filter as strings.
                        IECPropertyValue value = instance[ecProperty.Name];
                        if (null != value)
                            {
                            ITypeDescriptorContext context = null;
                            TypeConverter typeConverter = ECMultiInstancePropertyAdapter.GetTypeConverter(value, out context);
                            if (null == typeConverter || false == typeConverter.CanConvertTo(typeof(string)))
                                return TypeCode.Empty;
                            }
                        }
                    return TypeCode.String;
                    }
                // For example, a primitive whose native CLR type is Int32 gives TypeCode.Int32,
                // which later selects the numeric filters.
                return Type.GetTypeCode(primitiveType.NativeCLRType);
                }
            return TypeCode.String;
            }

        #region Events

        /// <summary>
        /// Raised by OnCheckBoxStateChanged, which EnableCheckBox calls after a checkbox's
        /// read-only state changes.
        /// </summary>
        public event EventHandler<CheckBoxEventArgs> CheckBoxStateChanged;

        /// <summary>
        /// This event is fired just before the EditSelectedCells method is called
        /// </summary>
        public event EventHandler<EventArgs> BeforeSelectedCellsEdit;

        /// <summary>
        /// This event is fired just after the EditSelectedCells method is called
        /// </summary>
        public event EventHandler<EventArgs> AfterSelectedCellsEdit;

        /// <summary>
        /// Fired after there has been a change to the selection and selected items need to be set.
        /// </summary>
        public event EventHandler<EventArgs> SuspendSelectionChangeEvents;

        /// <summary>
        /// Fired before the selection changes... Restore selection and all that good stuff should happen here...
        /// </summary>
        public event EventHandler<EventArgs> ResumeSelectionChangeEvents;
        #endregion

        #region Event Handlers

        /// <summary>
        /// Sets the DataGridView selection mode for the coming click. A hit with column index -1
        /// (row header or top-left corner) selects by row. A left click on a column header selects
        /// the column, unless single-click sorting is on, in which case row-header mode is kept so
        /// that the header click sorts instead.
        /// </summary>
        private void MouseDown(object sender, MouseEventArgs e)
            {
            System.Windows.Forms.DataGridView.HitTestInfo clickPos = Grid.Grid.HitTest(e.X, e.Y);
            // HitTest gives -1 for the column index outside any column and -1 for the row index on
            // column headers.
            if (clickPos.ColumnIndex == -1)  // on a cell not in a column
                {
                Grid.Grid.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                }
            else if (clickPos.RowIndex == -1 && e.Button == MouseButtons.Left) // on a column header cell with a left click
                {
                if (AllowSingleClickSorting)
                    {
                    Grid.Grid.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                    }
                else
                    {
                    Grid.Grid.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
                    }
                }
            }

        /// <summary>
        /// A grid data error disposes the model, so the grid stops reading values from it.
        /// </summary>
        private void Grid_DataError(object sender, EventArgs e)
            {
            DisposeModel();
            }
        /// <summary>
        /// Disposing the grid disposes the observer as well, so the observer does not outlive the
        /// control it serves.
        /// </summary>
        private void GridDisposed(object sender, EventArgs e)
            {
            Dispose();
            }

        private void ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
            {
            // Only property-value columns are persisted. The new width is written into their
            // FieldDisplayInfo, which must be an AUIColumn or the cast throws.
            PropertyValueColumn column = e.Column as PropertyValueColumn;
            if (null != column)
                ((Bentley.EC.AbstractUI.AUIColumn)column.FieldDisplayInfo).Width = column.Width;
            }
        private void ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
            {
            // Of all column state changes, only Frozen is copied into the column's
            // FieldDisplayInfo.
            if (e.StateChanged == DataGridViewElementStates.Frozen)
                {
                PropertyValueColumn column = e.Column as PropertyValueColumn;
                if (null != column)
                    ((Bentley.EC.AbstractUI.AUIColumn)column.FieldDisplayInfo).Frozen = column.Frozen;
                }
            }

        #endregion

        /// <summary>
        /// can paste special be done?
        /// </summary>
        public override bool CanPasteSpecial()
            {
            // Paste special is possible whenever the last copy recorded at least one entry, even
            // if those entries are null.
            return m_copiedProperties.Count > 0;
            }
        /// <summary>
        /// This is the callback handler which is invoked when the checkbox for a row is changed 
        /// By default it will do nothing, extend this to add a checkbox column.
        /// </summary>
        /// <param name="row">the row of the data grid</param>
        /// <param name="check">the new state of the check box</param>
        protected override void OnCheckBoxChanged(int row, bool check)
            {
            // The base handles the check state; the row is then repainted so the checkbox shows
            // the new state.
            base.OnCheckBoxChanged(row, check);
            Grid.Grid.InvalidateRow(row);
            }

        /// <summary>
        /// raises the checkbox state changed event
        /// </summary>
        /// <param name="e">the args supplied to the event</param>
        protected virtual void OnCheckBoxStateChanged(CheckBoxEventArgs e)
            {
            // Raised only when someone is subscribed.
            if (null != CheckBoxStateChanged)
                {
                CheckBoxStateChanged(this, e);
                }
            }

        /// <summary>
        /// mark the row which is associated to this changeSet and propValue as modified in the grid. 
        /// </summary>
        /// <param name="changeSet">the changeSet associated with a row</param>
        /// <param name="propValue">the property value in the changeSet</param>
        protected internal override void ChangeSetModified(ChangeSet changeSet, IECPropertyValue propValue)
            {
            // The arguments are not used. Only the displayed rows are scanned and each modified
            // row is repainted; for example, with the first displayed row at 120 and 25 rows
            // shown, rows 120 to 144 are checked.
            int visibleRowCount = Grid.Grid.DisplayedRowCount(true);
            for (int i = 0; i < visibleRowCount; i++)
                {
                int rowIndex = Grid.Grid.FirstDisplayedScrollingRowIndex + i;
                if (IsRowModified(rowIndex))
                    {
                    Grid.Grid.InvalidateRow(rowIndex);
                    }
                }
            }

        #region Unhandled clipboard interactions
        /// <summary>
        /// Paste a copy of the specified value in place of the one that is there.
        /// </summary>
        public override void OnPasteSpecialSelectedCells()
            {
            // Pastes the property values recorded by the last copy onto the selected cells,
            // matched by position.
            if (EnableBasicOperationsOnly)
                {
                return;
                }

            int numSelectedCells = 0;
            // With no selected cells there is nothing to paste and the grid is not repainted.
            if ((numSelectedCells = Grid.Grid.GetCellCount(DataGridViewElementStates.Selected)) == 0)
                return;

            DataGridViewCell[] selectedCells = new DataGridViewCell[numSelectedCells];
            Grid.Grid.SelectedCells.CopyTo(selectedCells, 0);
            // Cells are sorted with the same comparer as OnCopySelectedCells, so the nth target
            // lines up with the nth copied value.
            Array.Sort<DataGridViewCell>(selectedCells, new DataGridViewCellRowColumnIndexComparer());

            // loopIndex moves only when a target is a primitive property value and copies remain;
            // targets that are skipped before that check use up no copied value.
            int loopIndex = 0;
            foreach (DataGridViewCell cell in selectedCells)
                {
                if (cell.RowIndex < 0 || cell.ColumnIndex < 0)
                    continue;
                PropertyValueColumn pvc = cell.OwningColumn as PropertyValueColumn;
                if (null != pvc)
                    {
                    FeaturePropertyFieldDefinition fpfd = pvc.FieldDefinition;
                    CacheItem cacheItem = GetItemFromCache(cell.RowIndex);
                    if (null != cacheItem)
                        {
                        IECPropertyValue pv = fpfd.GetPropertyValue(cacheItem);
                        // Only primitive targets receive values; arrays and structs are left as
                        // they are.
                        if (null != pv && pv.Type as IECPrimitiveType != null && m_copiedProperties.Count > loopIndex)
                            {
                            IECPropertyValue pvToPaste = m_copiedProperties[loopIndex];
                            ++loopIndex;

                            // A null or IsNull copied value uses up its slot but leaves the target
                            // unchanged.
                            if (null != pvToPaste)
                                {
                                if (!pvToPaste.IsNull)
                                    {
                                    TypeConverterContext pvTCC = GetTypeConverter(pv);
                                    TypeConverterContext pvToPasteTCC = GetTypeConverter(pvToPaste);

                                    // full custom type converter? Likely a unit type converter of some kind
                                    if (null != pvTCC.TypeConverter && null != pvToPasteTCC.TypeConverter)
                                        {
                                        if (pvTCC.TypeConverter == pvToPasteTCC.TypeConverter)
                                            {
                                            // A read-only target still uses up its copied value
                                            // and is skipped.
                                            if (pv.IsReadOnly)
                                                continue;
                                            pv.NativeValue = pvToPaste.NativeValue;
                                            OnPropertyValueChanged(pv);
                                            continue;
                                            }
                                        return;
                                        }
                                    // No converters, just primitive types
                                    else if (null == pvTCC.TypeConverter && null == pvToPasteTCC.TypeConverter)
                                        {
                                        // Without converters, the two native CLR TypeCodes must
                                        // match. For example, Double to Double pastes, while
                                        // Double to String stops the paste.
                                        if (Type.GetTypeCode(((IECPrimitiveType)pv.Type).NativeCLRType) == Type.GetTypeCode(((IECPrimitiveType)pvToPaste.Type).NativeCLRType))
                                            {
                                            if (pv.IsReadOnly)
                                                continue;
                                            pv.NativeValue = pvToPaste.NativeValue;
                                            OnPropertyValueChanged(pv);
                                            continue;
                                            }
                                        return;
                                        }
                                    // One side with a converter and the other without stops the
                                    // paste.
                                    return;
                                    }
                                }
                            }
                        }
                    }
                }
            // The repaint runs only when the loop finishes without an early return.
            Grid.Grid.Invalidate();
            }

        /// <summary>
        /// Copy the selected cells.
        /// </summary>
        public override void OnCopySelectedCells()
            {
            // Copies the selection to the clipboard as text and also records the underlying
            // property values for paste special.
            if (EnableBasicOperationsOnly)
                {
                return;
                }

            // The clipboard is cleared first, so a copy with no selected cells leaves it empty.
            Clipboard.Clear();
            int numSelectedCells = 0;
            if ((numSelectedCells = Grid.Grid.GetCellCount(DataGridViewElementStates.Selected)) == 0)
                return;

            DataObject copiedToClipboard = new DataObject();
            // The grid builds the clipboard content itself in its supported formats; the
            // DataObject created on the line above is replaced.
            copiedToClipboard = Grid.Grid.GetClipboardContent();
            Clipboard.SetDataObject(copiedToClipboard);

            // The recorded values are reset on every copy, so paste special always uses the latest
            // copy.
            m_copiedProperties.Clear();

            // We need to do this AFTER we've copied the clipboard content because the current cell could be left in edit mode
            // If this blank string is in the cell it can ruin the copy operation. TFS# 17063
            DataGridViewCell[] selectedCells = new DataGridViewCell[numSelectedCells];
            Grid.Grid.SelectedCells.CopyTo(selectedCells, 0);
            // Sorted with the same comparer as paste special uses, which is what lets the two pair
            // up by position.
            Array.Sort<DataGridViewCell>(selectedCells, new DataGridViewCellRowColumnIndexComparer());

            foreach (DataGridViewCell cell in selectedCells)
                {
                if (cell.RowIndex < 0 || cell.ColumnIndex < 0)
                    continue;
                // Header cells (negative indices) are skipped. The property is looked up on the
                // row's lightweight instance by the column's name, and whatever FindPropertyValue
                // returns, including null, is recorded.
                IECInstance instance = GetLightweightInstanceFromRowIndex(cell.RowIndex);
                if (null != instance)
                    {
                    string propertyName = cell.OwningColumn.Name;
                    m_copiedProperties.Add(instance.FindPropertyValue(propertyName, false, false, false));
                    }
                }
            }

        /// <summary>
        /// Paste the specified values in the clipboard to the selected cells
        /// </summary>
        public override void OnPasteSelectedCells()
            {
            // Pastes tab-separated clipboard text into the grid, anchored at the top-left selected
            // cell and running as far as the text and the grid reach.
            if (EnableBasicOperationsOnly)
                {
                return;
                }

            if (Grid.Grid.GetCellCount(DataGridViewElementStates.Selected) == 0)
                return;

            char[] charsToSplitRows = new char[] { '\r', '\n' };
            char[] charsToSplitCols = new char[] { '\t' };

            DataObject clipboardContents = (DataObject)Clipboard.GetDataObject();

            // Without text on the clipboard nothing is pasted.
            if (!clipboardContents.GetDataPresent(DataFormats.Text))
            {
              return;
            }

            string clipboardData = string.Empty;

            // Prefer the Unicode text format when it is present
            if (clipboardContents.GetDataPresent(System.Windows.Forms.DataFormats.UnicodeText))
              clipboardData = (string)clipboardContents.GetData(System.Windows.Forms.DataFormats.UnicodeText);
            else
              clipboardData = (string)clipboardContents.GetData(System.Windows.Forms.DataFormats.Text);

            //if visual studio is put at the top of the copied text that ruins the process..
            if (clipboardData.Split(charsToSplitRows).Length > Grid.Grid.RowCount)
                {
                // When the raw split count is larger than the grid's row count, everything up to
                // and including the first CRLF is dropped, treating the first line as a header; a
                // first line with nothing after it is kept.
                int newIndex = clipboardData.IndexOf("\r\n", StringComparison.CurrentCulture);
                if (newIndex >= 0 && clipboardData.Length > newIndex + 2)
                    clipboardData = clipboardData.Substring(newIndex + 2);
                }

            //must use this option because we don't copy the \r in the copy
            string[] lines = clipboardData.Split(charsToSplitRows, StringSplitOptions.RemoveEmptyEntries);

            // The anchor is the smallest row and the smallest column among the selected cells,
            // which need not be the same cell. For example, selected cells (col 3,row 4) and (col
            // 2,row 6) give the anchor column 2, row 4. The blank lines that Split makes between
            // \r and \n are dropped before this, so each kept line is one grid row.
            int selectionMin_Row = Int32.MaxValue;
            int selectionMin_Col = Int32.MaxValue;

            foreach (DataGridViewCell cell in Grid.Grid.SelectedCells)
                {
                if (cell.RowIndex < selectionMin_Row)
                    {
                    selectionMin_Row = cell.RowIndex;
                    }
                if (cell.ColumnIndex < selectionMin_Col)
                    {
                    selectionMin_Col = cell.ColumnIndex;
                    }
                }

            // Line k of the clipboard goes to row anchor + k, and entry j to column anchor + j.
            // Rows and columns past the end of the grid, or past the supplied lines and entries,
            // are ignored.
            for (int row = selectionMin_Row; row < Grid.Grid.RowCount; ++row)
                {
                if (lines.Length <= row - selectionMin_Row)
                    break;

                string line = lines[row - selectionMin_Row];
                string[] entries = line.Split(charsToSplitCols);

                //entries.Length will often be one more than expected because of an empty extra one added to the end..
                if (entries.Length > Grid.Grid.ColumnCount)
                    {
                    // A line with more tab-separated entries than the grid has columns loses its
                    // first entry. For example, a 5-column grid and a 6-entry line leave entries 2
                    // to 6.
                    string[] temp = new string[entries.Length - 1];
                    Array.Copy(entries, 1, temp, 0, entries.Length - 1);
                    entries = temp;
                    }

                for (int col = selectionMin_Col; col < Grid.Grid.ColumnCount; ++col)
                    {
                    if (entries.Length <= col - selectionMin_Col)
                        break;

                    if (entries[col - selectionMin_Col] == null)
                        continue;

                    PropertyValueColumn pvc = Grid.Grid[col, row].OwningColumn as PropertyValueColumn;

                    if (null == pvc)
                        {
                        // Write checkbox values. Ignore others
                        if (Grid.Grid[col, row].OwningColumn is DataGridViewCheckBoxColumn && bool.TryParse(entries[col - selectionMin_Col], out bool bResult))
                            {
                            // Cells outside property-value columns accept only checkbox values
                            // that parse as true or false; every other such cell is skipped.
                            SetCheck(row, bResult);
                            }
                        continue;
                        }

                    FeaturePropertyFieldDefinition fpfd = pvc.FieldDefinition;
                    // Rows without a cache item, non-primitive values and read-only values are
                    // skipped without any message.
                    CacheItem cacheItem = GetItemFromCache(row);
                    if (null == cacheItem)
                        continue;

                    IECPropertyValue pv = fpfd.GetPropertyValue(cacheItem);
                    if (null == pv || pv.Type as IECPrimitiveType == null) // Arrays and structures will never be enumerable or editable
                        continue;

                    if (pv.IsReadOnly)
                        continue;

                    TypeConverterContext tcc = GetTypeConverter(pv);
                    TypeConverter tc = tcc.TypeConverter;

                    // Conversion runs in this order: the EC custom format converter (which
                    // receives the property value), then any other type converter, then the
                    // property's StringValue setter. Each attempt swallows exceptions, so an
                    // unparsable entry leaves the old value in place.
                    if (tc is ECCustomFormatTypeConverter typeConverter)
                        { 
                        try
                        {
                        pv.NativeValue = typeConverter.ConvertFromString(pv, null, 0, CultureInfo.CurrentCulture,
                                                                         entries[col - selectionMin_Col]);
                        OnPropertyValueChanged(pv);
                        }
                        catch// Don't throw error messages/exceptions
                        {//if an exception is thrown, just leave the property the way it was...
                        }
                        }
                    else if (null != tc)
                        {
                        try
                        {
                        pv.NativeValue = tc.ConvertFromString( null, CultureInfo.CurrentCulture,
                                                                     entries[col - selectionMin_Col]);
                        OnPropertyValueChanged( pv);
                        }
                        catch {//if an exception is thrown, just leave the property the way it was...
                        }
                        }
                    else
                        {
                        try
                        {
                        //there's no type converter, so just do it by the configured PresentationUnitSystem...
                        pv.StringValue = entries[col - selectionMin_Col];
                        OnPropertyValueChanged(pv);
                        }
                        catch {//if an exception is thrown, just leave the property the way it was...
                        }
                        }
                    }
                }
            // The grid is repainted once after all cells are written, not per cell.
            Grid.Grid.Invalidate();
            }
        #endregion
        #region Overrides
        /// <summary>
        /// Gets an instance of <See cref="IComparer{T}"/> which is used to sort the data.
        /// This comparer calls GetValues on the model and compares on the appropriate value.
        /// </summary>
        /// <returns></returns>
        public override IComparer<CacheItem> GetComparer()
            {
            // A new comparer bound to this observer is returned on every call.
            return new GridViewTypeComparer(this);
            }


        /// <summary>
        /// Edit the selected property values
        /// </summary>
        public override void OnEditSelectedCells()
            {
            // In basic-operations mode neither the before nor the after event is raised, because
            // this return comes before the try.
            if (EnableBasicOperationsOnly)
                {
                return;
                }

            // Raised before any checks, and matched by AfterSelectedCellsEdit in the finally, so
            // the two are raised as a pair even when a check below returns early.
            if (null != BeforeSelectedCellsEdit)
                {
                BeforeSelectedCellsEdit(this, EventArgs.Empty);
                }
            try
                {
                if (Grid.Grid.GetCellCount(DataGridViewElementStates.Selected) == 0)
                    return;

                DataGridViewCell firstCell = Grid.Grid.SelectedCells[0];

                //extra checks before we start editing.
                foreach (DataGridViewCell selectedCell in Grid.Grid.SelectedCells)
                    {
                    // Bulk editing needs every selected cell in the first cell's column and none
                    // read-only; the first failing cell shows an error and ends the edit.
                    if (selectedCell.ColumnIndex != firstCell.ColumnIndex)
                        {
                        string titleText = LocalizedStrings.EditPropertyValueForm_Title;
                        string msgText = LocalizedStrings.EditPropertyValueForm_ErrorCells;
                        RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                        }

                    if (selectedCell.ReadOnly)
                        {
                        string titleText = LocalizedStrings.EditPropertyValueForm_Title;
                        string msgText = LocalizedStrings.EditPropertyValueForm_ReadOnlyCell;
                        RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                        }
                    }

                DataGridViewSelectedCellCollection selectedCells = Grid.Grid.SelectedCells;
                int cellCount = selectedCells.Count;
                IECInstance[] instances = new IECInstance[cellCount];
                IECPropertyValue[] PropertyValues = new IECPropertyValue[instances.Length];

                // The first cell's column supplies the field display info, the session and the
                // field definition used for every selected cell.
                PropertyValueColumn firstCol = firstCell.OwningColumn as PropertyValueColumn;
                Bentley.EC.Presentation.View.FieldDisplayInfo firstColFDI = firstCol.FieldDisplayInfo;
                Bentley.ECSystem.Session.ECSession session = firstCol.Observer.PageableContainer.Session;


                // instances and PropertyValues are parallel arrays by selected-cell index. A row
                // without a cache item still gets its heavyweight instance, but its property value
                // slot stays null.
                for (int i = 0; i < cellCount; i++)
                    {
                    DataGridViewCell cell = selectedCells[i];
                    CacheItem ci = GetItemFromCache(cell.RowIndex);

                    instances[i] = GetHeavyweightInstanceFromRowIndex(cell.RowIndex);
                    if (null != ci)
                        {
                        PropertyValues[i] = firstCol.FieldDefinition.GetPropertyValue(ci);
                        }

                    }

                // Since we're editing, we're definitely modifying instances so add them to the query instance collection
                EditPropertyValueForm editPropertyValueForm = null;
                // A failure while building the form goes through the LastChance handling policy
                // and ends the edit; the finally still raises the after event.
                try
                {
                editPropertyValueForm = new EditPropertyValueForm(PropertyValues, session, firstColFDI, instances);
                }
                catch (System.Exception e)
                {
                  Bentley.Exceptions.HandlingPolicy.Apply
                      (LocalizedStrings.ContentModelObserverGrid_EditFormError, e, Bentley.Exceptions.HandlingPolicy.Names.LastChance);
                  return;
                }
                // Instances are added to the change set only when the form reports a valid
                // context, and before the dialog opens, so edits made in it are tracked when
                // change tracking is on.
                if (editPropertyValueForm.ValidContext)
                    {
                    foreach (IECInstance ci in instances)
                        {
                        // This will add the instance to the changeset if ChangeTrackingEnabled == true              
                        PageableContainer.AddToChangeSet(ci);
                        }
                    editPropertyValueForm.ShowDialog();
                    }
                else
                    {
                    // An invalid context, for example values that cannot be edited together, shows
                    // a bulk-edit error instead of opening the dialog.
                    string titleText = LocalizedStrings.EditPropertyValueForm_Title;
                    string msgText = LocalizedStrings.EditPropertyValueForm_ErrorBulkEdit;
                    RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            finally
                {
                if (null != AfterSelectedCellsEdit)
                    {
                    AfterSelectedCellsEdit(this, EventArgs.Empty);
                    }
                }
            }

        /// <summary>
        /// To be implemented to take action when the 'Find First' button is clicked
        /// </summary>
        /// <param name="findExpression"></param>
        /// <param name="searchSelectedCells"></param>
        /// <param name="ignoreCase"></param>
        protected override void OnFindNext(string findExpression, bool searchSelectedCells, bool ignoreCase, bool searchEntireCellContents)
            {
            // The dialog's find button always shows a message when nothing is found; replace calls
            // use the private overload and pass their own choice.
            FindNext(findExpression, searchSelectedCells, ignoreCase, searchEntireCellContents, true);
            }
        /// <summary>
        /// Searches from the cell after the current one (or from the first displayed cell when
        /// there is no current cell). It moves the current cell to the match, or shows a not-found
        /// message when asked to.
        /// </summary>
        private void FindNext(string findString, bool searchSelectedCells, bool ignoreCase, bool searchEntireCellContents, bool showNotFoundMessage)
            {
            DataGridViewCell nextCell = FindCell(GetNextCell(Grid.Grid.CurrentCell), findString, searchSelectedCells, ignoreCase, searchEntireCellContents);
            if (null != nextCell)
                {
                if (searchSelectedCells)
                    {
                    // The selection is captured before CurrentCell moves, because assigning
                    // CurrentCell can change which cells are selected; the captured cells are
                    // reselected afterwards so the searched range stays selected.
                    DataGridViewSelectedCellCollection cellColl = Grid.Grid.SelectedCells;
                    nextCell.Selected = true;
                    Grid.Grid.CurrentCell = nextCell;
                    foreach (DataGridViewCell cell in cellColl)
                        {
                        cell.Selected = true;
                        }
                    }
                else
                    {
                    // Outside selected-cell searching, the old selection is dropped and only the
                    // found cell becomes current.
                    Grid.Grid.ClearSelection();
                    Grid.Grid.CurrentCell = nextCell;
                    }
                }
            else if (showNotFoundMessage)
                {
                string titleText = LocalizedStrings.FindReplaceForm_Title;
                string msgText = LocalizedStrings.FindReplaceForm_NotFound;
                RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

        /// <summary>
        /// To be implemented to take action when the 'Replace' button is clicked
        /// </summary>
        /// <param name="searchString"></param>
        /// <param name="replaceString"></param>
        /// <param name="ignoreCase"></param>
        protected override void OnReplaceString(string searchString, string replaceString, bool ignoreCase, bool searchEntireCellContents)
            {
            // The Replace button will always just replace the currently selected cell
            ReplaceCellEx(Grid.Grid.CurrentCell, searchString, replaceString, ignoreCase, searchEntireCellContents);
            }

        /// <summary>
        /// To be implemented to take action when the 'Replace All' button is clicked
        /// </summary>
        /// <param name="searchString"></param>
        /// <param name="replaceString"></param>
        /// <param name="searchSelectedCells"></param>
        /// <param name="ignoreCase"></param>
        /// <param name="searchEntireCellContents"></param>
        protected override void OnReplaceAll(string searchString, string replaceString, bool searchSelectedCells, bool ignoreCase, bool searchEntireCellContents)
            {
            // See TFS# 56113 - Replacing an empty string always generates invalid index
            int totalReplaced = ReplaceAll(searchString, replaceString, searchSelectedCells, ignoreCase, searchEntireCellContents);

            // -1 means ReplaceAll refused the request and already showed why, so no summary is
            // shown; 0 still gets a summary.
            if (-1 != totalReplaced)
                {
                string titleText = LocalizedStrings.FindReplaceForm_Title;
                string msgText = string.Format(LocalizedStrings.FindReplaceForm_TotalReplaced, totalReplaced);

                RightToLeftAwareMessageBox.Show(msgText, titleText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

        /// <summary>
        /// Gets the selected indices
        /// </summary>
        public override IEnumerable<int> SelectedIndices
            {
            // This is an iterator, so the selection is read as it is enumerated, not when the
            // property is read. Modes other than RowSelection and CellSelection yield nothing.
            get
                {
                // In row mode every selected row is yielded, except rows whose element is gone
                // (see IsEmptyRow).
                if (ReturnedSelectionMode == Bentley.EC.Controls.ReturnedSelectionMode.RowSelection) // return all rows
                    {
                    foreach (DataGridViewRow row in Grid.Grid.SelectedRows)
                        {
                        if (IsEmptyRow(row.Index))
                            continue;
                        yield return row.Index;
                        }
                    }
                else if (ReturnedSelectionMode == Bentley.EC.Controls.ReturnedSelectionMode.CellSelection)
                    {
                    // In cell mode each row is yielded once, in SelectedCells order; the
                    // dictionary is used only as a set of row indices already yielded.
                    Dictionary<String, String> dataRowsIndexIncluded = new Dictionary<String, String>();
                    foreach (DataGridViewCell cell in Grid.Grid.SelectedCells)
                        {
                        String rowIndex = cell.RowIndex.ToString();
                        if (dataRowsIndexIncluded.ContainsKey(rowIndex) || IsEmptyRow(cell.RowIndex))
                            {
                            continue;
                            }
                        dataRowsIndexIncluded.Add(rowIndex, rowIndex);
                        yield return cell.RowIndex;
                        }
                    }
                }
            }

        /// <summary>
        /// Overrides base OnReadOnlyTextColorChanged method to refresh the grid display.
        /// </summary>
        protected override void OnReadOnlyTextColorChanged()
            {
            Grid.Grid.Refresh();
            }

        /// <summary>
        /// Rebuilds the data for the current filters and returns the number of items. Local
        /// filtering, a content group with no queries, or a first query with other than exactly one
        /// search class fall back to refilling the cache from all results. Otherwise the filters
        /// become where-criteria on the first query and a new pageable container is fetched.
        /// </summary>
        internal override int ApplyFilters()
            {
            if (IsLocalFiltering || ModelAdapter.ContentGroup.Queries.Count == 0 || ModelAdapter.ContentGroup.Queries[0].SearchClasses.Count != 1)
                {
                // Local filtering, or the GroupingNodeContentModelAdapter doesn're benefit from persistence filtering (it might have multiple queries to contact anyway)
                return this.PopulateCacheWithAllResults(true);
                }

            // If the user does not agree to drop unsaved edits, nothing is re-queried and the
            // current container's count is returned.
            if (!HandleUnsavedEdits(LocalizedStrings.ContentModelControllerGrid_RefreshPrompt, LocalizedStrings.ContentModelControllerGrid_ECGrid))
                {
                return PageableContainer.Count;
                }

            // Persistence filtering. Use visible columns with criteria to further restrict the search
            // even if the filtering control has to filter it further anyway.
            Query.ECQuery query = ModelAdapter.ContentGroup.Queries[0];
            // The try/finally calls RemoveFiltersFromQuery on the same query again on every exit,
            // including failures and the early returns below.
            try
                {
                ContentModelObserver.RemoveFiltersFromQuery(query);

                // Each filtered column adds criteria only if it is a visible property-value column
                // with a field definition and its property exists on the single search class.
                foreach (var pair in this.FilterContext)
                    {
                    PropertyValueColumn pvc = Grid.Grid.Columns[pair.Key] as PropertyValueColumn;
                    if (null == pvc || null == pvc.FieldDefinition || !pvc.Visible)
                        {
                        continue;
                        }
                    // The property is looked up on the search class through the field's
                    // PropertyAccessor.
                    IECProperty ecProperty = query.SearchClasses[0].Class[pvc.FieldDefinition.FieldDisplayInfo.PropertyAccessor];
                    if (null == ecProperty)
                        continue;
                    // The filter value is the text the user typed; GetTypeCodeForFiltering decides
                    // whether it becomes string criteria or numeric/date criteria, and Empty types
                    // are left out.
                    String stringValue = pair.Value.Value.ToString();
                    TypeCode typeCode = GetTypeCodeForFiltering(ecProperty);
                    // Skip unsupported types
                    if (typeCode == TypeCode.Empty)
                        continue;

                    switch (typeCode)
                        {
                        case TypeCode.Object: // Handled lightweight and heavyweight arrays and instances
                        case TypeCode.Boolean: // Boolean.ToString() != string.Empty, we have to handle this differently
                        case TypeCode.String:
                            {
                            // String, Boolean and Object types use the shared string-filter
                            // helper; a filter that gives no criteria adds nothing.
                            Query.WhereCriteria criteria = Query.QueryHelper.CreateWhereCriteriaForStringFilter(ecProperty, stringValue);
                            if (0 == criteria.Count)
                                {
                                continue;
                                }
                            int index = query.WhereClause.Add(criteria);
                            // The first group (index 0) gets no operator before it; each later
                            // group is joined to the one before it with AND, so all column filters
                            // must hold together.
                            if (0 != index && index < query.WhereClause.Count)
                                {
                                query.WhereClause.SetLogicalOperatorBefore(index, Query.LogicalOperator.And);
                                }
                            }
                            break;

                        // Numbers + DateTime
                        case TypeCode.SByte:
                        case TypeCode.Int16:
                        case TypeCode.UInt16:
                        case TypeCode.Int32:
                        case TypeCode.UInt32:
                        case TypeCode.Int64:
                        case TypeCode.UInt64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                        case TypeCode.DateTime:
                            {
                            // DateTime uses the time-filter parser, and every other type in this
                            // group uses the number parser. TypeCodes not listed, such as Byte or
                            // Char, fall to the default branch and add no criteria.
                            bool isNumeric = TypeCode.DateTime != typeCode;
                            Query.WhereCriteria criteria = CreateWhereCriteriaForNonStringFilter(ecProperty, stringValue, isNumeric);
                            if (0 == criteria.Count)
                                {
                                continue;
                                }
                            int index = query.WhereClause.Add(criteria);
                            if (0 != index && index < query.WhereClause.Count)
                                {
                                query.WhereClause.SetLogicalOperatorBefore(index, Query.LogicalOperator.And);
                                }
                            }
                            break;
                        default:
                            // These types are not handled, and also not supported
                            continue;
                        }
                    }
                // Do the cached query
                Bentley.EC.Presentation.Content.ContentServicePageableContainer newContainer = this.GetModel();
                // A null container from the query means no results, and 0 is returned without
                // changing the current container.
                if (null == newContainer)
                    {
                    return 0;
                    }

                // Make sure there's sufficient memory
                if (!PerformMemoryValidation(newContainer))
                    {
                    // If memory validation fails, the new container is disposed and the current
                    // one stays in use, so the grid keeps showing the old data.
                    newContainer.Dispose();
                    return 0;
                    }

                // Only change the pageable container if memory is available
                PageableContainer = newContainer;
                // The cache is rebuilt only after the new container is in place, so cache items
                // refer to the new results.
                this.InitializeCache();
                }
            finally
                {
                // Restore query and filters
                RemoveFiltersFromQuery(query);
                }
            // A null container counts as zero items.
            return null == PageableContainer ? 0 : PageableContainer.Count;
            }
        public override int SelectedIndicesCount
            {
            // Row mode counts the selected rows directly, skipping empty ones; any other mode
            // counts what SelectedIndices yields, so the two always agree.
            get
                {
                if (ReturnedSelectionMode == Bentley.EC.Controls.ReturnedSelectionMode.RowSelection) // return total selected rows
                    {
                    int totalSelectedRows = 0;
                    foreach (DataGridViewRow row in Grid.Grid.SelectedRows)
                        {
                        if (IsEmptyRow(row.Index))
                            continue;
                        ++totalSelectedRows;
                        }
                    return totalSelectedRows;
                    }
                else
                    {
                    return Bentley.General.CollectionHelper.CountEnumerator(SelectedIndices.GetEnumerator());
                    }
                }
            }
        protected override void SelectRow(int rowIndex)
            {
            // A single row goes through SelectRows, which clears the old selection first.
            List<int> indices = new List<int>();
            indices.Add(rowIndex);
            SelectRows(indices);
            }
        /// <summary>
        /// Replaces the selection with the given rows and scrolls to the lowest one if it is not
        /// displayed. For example, {7, 3, 12} selects three rows and scrolls to row 3 when it is
        /// off screen. A null or empty collection just clears the selection.
        /// </summary>
        protected override void SelectRows(ICollection<int> indexesToSelect)
            {
            Grid.Grid.ClearSelection();
            if (null == indexesToSelect || 0 >= indexesToSelect.Count)
                {
                return;
                }

            int nsidx = -1;
            DataGridViewRow nsrow;

            foreach (int i in indexesToSelect)
                {
                // nsidx starts at -1 and keeps the smallest index seen.
                if ((-1 == nsidx) || (nsidx > i))
                    nsidx = i;

                nsrow = Grid.Grid.Rows[i];
                nsrow.Selected = true;
                }

            if (0 <= nsidx)
                {
                nsrow = Grid.Grid.Rows[nsidx];
                if (!nsrow.Displayed)
                    Grid.Grid.FirstDisplayedScrollingRowIndex = nsidx;
                }
            }

        /// <summary>
        /// Sets up all the fields at once
        /// </summary>
        /// <param name="fieldDisplayInfos">the list to set</param>
        public override void SetFields(List<Bentley.EC.Presentation.View.FieldDisplayInfo> fieldDisplayInfos)
            {
            // Rebuilds the fields while keeping the selection. Row indices and column names are
            // captured before base.SetFields and reapplied after it, with the suspend and resume
            // events raised around the whole step, the resume in a finally.
            try
                {
                if (SuspendSelectionChangeEvents != null)
                    {
                    SuspendSelectionChangeEvents(this, EventArgs.Empty);
                    }

                // Both start null; GetSelection always replaces nulls with empty collections, so
                // the Count checks below are safe.
                List<int> selectionIndexes = null;
                SortedDictionary<int, List<string>> SelectionRowsAndCols = null;

                // Get current selection
                GetSelection(ref SelectionRowsAndCols, ref selectionIndexes);

                // Rebuilding the fields can change or clear the grid's columns and selection,
                // which is why the selection was captured first.
                base.SetFields(fieldDisplayInfos);

                // If there's nothing to re-select, just return.
                if (0 >= SelectionRowsAndCols.Count && 0 >= selectionIndexes.Count)
                    {
                    return;
                    }

                SetSelection(SelectionRowsAndCols, selectionIndexes);
                }
            finally
                {
                if (ResumeSelectionChangeEvents != null)
                    {
                    ResumeSelectionChangeEvents(this, EventArgs.Empty);
                    }
                }
            }
        #endregion

        /// <summary>
        /// Captures the current selection as row indices. Row mode records every selected row. Cell
        /// mode puts rows whose whole row is selected in selectedRows and, for other rows, lists
        /// the selected column names. Existing collections are added to rather than replaced.
        /// </summary>
        private void GetSelection(ref SortedDictionary<int, List<string>> selectedRowsAndCells, ref List<int> selectedRows)
            {
            // initialize output parameters
            if (selectedRowsAndCells == null)
                {
                selectedRowsAndCells = new SortedDictionary<int, List<string>>();
                }
            if (selectedRows == null)
                {
                selectedRows = new List<int>();
                }

            if (ReturnedSelectionMode == Bentley.EC.Controls.ReturnedSelectionMode.RowSelection)
                {
                foreach (DataGridViewRow row in Grid.Grid.SelectedRows)
                    {
                    selectedRows.Add(row.Index);
                    }
                }
            else
                {
                // Each cell is looked at only while its row is not yet recorded as fully selected.
                foreach (DataGridViewCell cell in Grid.Grid.SelectedCells)
                    {
                    if (!selectedRows.Contains(cell.RowIndex))
                        {
                        if (cell.OwningRow.Selected)
                            {
                            selectedRows.Add(cell.RowIndex);
                            }
                        else
                            {
                            if (!selectedRowsAndCells.ContainsKey(cell.RowIndex))
                                {
                                selectedRowsAndCells.Add(cell.RowIndex, new List<string>());
                                }
                            selectedRowsAndCells[cell.RowIndex].Add(cell.OwningColumn.Name);
                            }
                        }
                    }

                // Clean up the selectedRowsAndCells list if its entire row is marked as selected.
                foreach (int selectedRow in selectedRows)
                    {
                    // Per-cell entries are removed for any row that is also in selectedRows, so
                    // each row ends up in only one of the two outputs.
                    if (selectedRowsAndCells.ContainsKey(selectedRow))
                        {
                        selectedRowsAndCells.Remove(selectedRow);
                        }
                    }
                }
            }

        /// <summary>
        /// Applies a selection made of whole rows and of named cells in rows, and chooses the
        /// current cell. Nothing happens when both inputs are null or empty.
        /// </summary>
        private void SetSelection(SortedDictionary<int, List<string>> selectedRowsAndCells, List<int> selectedRows)
            {
            if ((null == selectedRowsAndCells || 0 >= selectedRowsAndCells.Count) &&
                (null == selectedRows || 0 >= selectedRows.Count))
                {
                return;
                }

            if (null == selectedRowsAndCells)
                {
                selectedRowsAndCells = new SortedDictionary<int, List<string>>();
                }
            if (null == selectedRows)
                {
                selectedRows = new List<int>();
                }

            // Sorting makes selectedRows[0] the lowest fully selected row, which is compared with
            // the candidate current cell below.
            selectedRows.Sort();

            // The current cell is cleared first and set again before the selection flags are
            // written, because assigning CurrentCell can change which cells are selected.
            Grid.Grid.CurrentCell = null;
            DataGridViewCell firstCell = null;

            // The candidate current cell comes from the lowest partly selected row (the dictionary
            // is sorted by key), in the column whose name sorts first, if that column exists. The
            // loop stops at the first row that gives a cell.
            if (0 < selectedRowsAndCells.Count)
                {
                foreach (KeyValuePair<int, List<string>> kvp in selectedRowsAndCells)
                    {
                    if (0 < kvp.Value.Count)
                        {
                        DataGridViewRow row = Grid.Grid.Rows[kvp.Key];
                        kvp.Value.Sort();
                        if (Grid.Grid.Columns.Contains(kvp.Value[0]))
                            {
                            firstCell = row.Cells[kvp.Value[0]];
                            }
                        }
                    if (null != firstCell)
                        {
                        break;
                        }
                    }
                }

            // A fully selected row that lies above the candidate takes precedence, and its first
            // cell becomes current. For example, partial {5: ["Width","Area"]} and rows [8, 2]
            // give row 2's first cell rather than (Area, row 5).
            if (0 < selectedRows.Count)
                {
                if (null == firstCell || selectedRows[0] < firstCell.RowIndex)
                    {
                    DataGridViewRow row = Grid.Grid.Rows[selectedRows[0]];
                    if (0 < row.Cells.Count)
                        {
                        firstCell = row.Cells[0];
                        }
                    }
                }

            if (null != firstCell)
                {
                Grid.Grid.CurrentCell = firstCell;
                }

            // Whole rows are selected first; cells are then selected only in rows that are not
            // already fully selected, and only in columns that still exist.
            foreach (int i in selectedRows)
                {
                Grid.Grid.Rows[i].Selected = true;
                }
            foreach (KeyValuePair<int, List<string>> kvp in selectedRowsAndCells)
                {
                if (0 <= kvp.Key)
                    {
                    DataGridViewRow row = Grid.Grid.Rows[kvp.Key];
                    if (!row.Selected)
                        {
                        foreach (string propertyName in kvp.Value)
                            {
                            if (Grid.Grid.Columns.Contains(propertyName))
                                {
                                row.Cells[propertyName].Selected = true;
                                }
                            }
                        }
                    }
                }
            // Scrolls so the current cell's row is the first displayed row when it is off screen.
            if (null != firstCell && 0 <= firstCell.RowIndex)
                {
                //Won't throw exception when a cell is current cell. Just making sure here.
                if ((null != firstCell.OwningRow) && !firstCell.OwningRow.Displayed)
                    {
                    Grid.Grid.FirstDisplayedScrollingRowIndex = firstCell.RowIndex;
                    }
                }
            }

        /// <summary>
        /// Same capture as GetSelection, but keyed by CacheItem.Index instead of row number, so the
        /// selection can be found again after a sort moves the rows. Rows without a cache item are
        /// left out.
        /// </summary>
        private void GetSelectedInstancesAndProperties(ref SortedDictionary<int, List<string>> selectedInstancesAndProperties, ref List<int> selectedInstances)
            {
            // initialize output parameters
            if (selectedInstancesAndProperties == null)
                {
                selectedInstancesAndProperties = new SortedDictionary<int, List<string>>();
                }
            if (selectedInstances == null)
                {
                selectedInstances = new List<int>();
                }
            // In row mode each selected row with a cache item adds its instance index.
            if (ReturnedSelectionMode == Bentley.EC.Controls.ReturnedSelectionMode.RowSelection)
                {
                foreach (DataGridViewRow row in Grid.Grid.SelectedRows)
                    {
                    CacheItem cacheItem = GetItemFromCache(row.Index);
                    if (null != cacheItem)
                        {
                        selectedInstances.Add(cacheItem.Index);
                        }
                    }
                }
            else
                {
                // In cell mode, instances whose row is fully selected go in the list, and for
                // other rows their selected column names are recorded.
                foreach (DataGridViewCell cell in Grid.Grid.SelectedCells)
                    {
                    CacheItem cacheItem = GetItemFromCache(cell.RowIndex);
                    if (null != cacheItem && !selectedInstances.Contains(cacheItem.Index))
                        {
                        if (cell.OwningRow.Selected)
                            {
                            selectedInstances.Add(cacheItem.Index);
                            }
                        else
                            {
                            if (!selectedInstancesAndProperties.ContainsKey(cacheItem.Index))
                                {
                                selectedInstancesAndProperties.Add(cacheItem.Index, new List<string>());
                                }
                            selectedInstancesAndProperties[cacheItem.Index].Add(cell.OwningColumn.Name);
                            }
                        }
                    }

                // Clean up the selectedInstancesAndProperties list if its entire row is marked as selected.
                foreach (int selectedInstance in selectedInstances)
                    {
                    // An instance recorded as a whole row loses any per-cell entry, so each
                    // instance is in only one output.
                    if (selectedInstancesAndProperties.ContainsKey(selectedInstance))
                        {
                        selectedInstancesAndProperties.Remove(selectedInstance);
                        }
                    }
                }
            }

        /// <summary>
        /// Does the row contain an element that was removed from the database (as opposed to modified)?
        /// </summary>
        /// <param name="rowIndexToCheck">The row index.</param>
        /// <returns>TRUE or FALSE</returns>
        private bool IsEmptyRow(int rowIndexToCheck)
            {
            // A row counts as empty when it has no cache item or when the pageable container no
            // longer has an element at its cache index. Such rows are left out of SelectedIndices
            // and SelectedIndicesCount.
            CacheItem cacheItem = GetItemFromCache(rowIndexToCheck);
            if (null == cacheItem)
                {
                return true;
                }

            Presentation.Content.ContentServiceElement elemByIndex = PageableContainer.GetElement(cacheItem.Index);
            if (null == elemByIndex)
                {
                return true;
                }

            return false;
            }

        #region Filter routines

        /// <summary>
        /// Check the CacheItem against any applicable filters
        /// </summary>
        /// <param name="cacheItem"></param>
        /// <returns>True if the row passes the filters</returns>
        protected override bool OnAddItemToCache(ref CacheItem cacheItem)
            {
            // Every item is accepted unless local filtering is on; then only items that pass every
            // active column filter are added to the cache.
            if (!IsLocalFiltering || CheckItemAgainstFilter(cacheItem))
                return true;
            return false;
            }

        #endregion

        #region State Handling
        /// <summary>
        /// Closes the current FindAndReplace window if any, and hides the FilterControl.
        /// </summary>
        protected override void OnColumnLayoutChanging()
            {
            // The filter row is hidden while the column layout changes, after the base has done
            // its part.
            base.OnColumnLayoutChanging();
            this.Grid.FilterVisible = false;
            }

        /// <summary>
        /// forces a refresh.
        /// </summary>
        protected override void OnChangeSetCommitted()
            {
            // Repaints so cells drop any modified marking after the commit.
            base.OnChangeSetCommitted();
            this.Grid.Grid.Invalidate();
            }

        /// <summary>
        /// forces a refresh.
        /// </summary>
        protected override void OnChangeSetReverted()
            {
            // Repaints so reverted values and markers are drawn again.
            base.OnChangeSetReverted();
            this.Grid.Grid.Invalidate();
            }

        /// <summary>
        /// Invoked when the model is loading
        /// </summary>
        protected override void OnBeforeModelLoaded()
            {
            // The base runs first; then the grid loses its old columns and rows, hides its filter
            // row, leaves its error state and hides the information bar, so a new model starts on
            // an empty grid.
            base.OnBeforeModelLoaded();

            // We're resetting the model here, so these values must be reset
            this.Grid.Grid.Columns.Clear();
            this.Grid.Grid.Rows.Clear();
            this.Grid.FilterVisible = false;
            this.Grid.Grid.IsError = false;
            this.Grid.HideInformationBar();
            }

        private void BeforeFilter(object sender, EventArgs e)
            {
            // Runs before the table model sorts or filters and stores the checked instances, so
            // AfterFilter can check them again.
            m_checkedInstances = CheckedIECInstances;
            }

        private void AfterFilter(object sender, EventArgs e)
            {
            // After a sort or filter the next paint selects rows from the content group again. The
            // saved checked instances are set back, and the snapshot list is then emptied.
            m_setSelectionFromContentGroup = true;
            if (null == m_checkedInstances)
                {
                return;
                }
            CheckedIECInstances = m_checkedInstances;
            m_checkedInstances.Clear();
            }

        /// <summary>
        /// This function called after the ContentModelObserver is done loading a new model
        /// </summary>
        protected override void OnModelLoaded()
            {
            // Each load creates a new table model for the grid and hooks its before/after
            // sort-and-filter events to the checkbox snapshot handlers.
            base.OnModelLoaded();
            Grid.TableModel = new ContentGroupTableEditorModel(Grid.Grid, this);
            ((ISelectableTableEditorModel)Grid.TableModel).BeforeSortAndFilter += BeforeFilter;
            ((ISelectableTableEditorModel)Grid.TableModel).AfterSortAndFilter += AfterFilter;

            // Sort glyphs are drawn from the current sort order, and any active filters are pushed
            // to the grid's filter row.
            SetSortGlyphs();
            if (FilterContext.Count != 0)
                {
                Grid.Filters = FilterContext;
                }

            // The selection is cleared and the type-code and converter caches are emptied, since
            // the new model's rows and properties may differ.
            this.Grid.Grid.ClearSelection();
            m_typeCodeCache.Clear();
            m_typeConverters.Clear();

            // if not a valid content group to display in grid - hide the first data column and display row headers
            if (!IsValidContentGroup(ModelAdapter.ContentGroup.FieldDisplayInfos))
                {
                // When the field display infos do not form a valid content group for the grid, row
                // headers are shown and the first column is hidden.
                this.Grid.Grid.RowHeadersVisible = true;
                if (this.Grid.Grid.Columns.Count > 0)
                    {
                    this.Grid.Grid.Columns[0].Visible = false;
                    }
                }
            // Asks the next paint to apply the content group's selection to the new rows.
            m_setSelectionFromContentGroup = true;
            }
        /// <summary>
        /// When memory is short, this first builds an options menu with a "modify search" item,
        /// used only when the adapter has a connection and at least one query. The base then
        /// validates; if the result is still insufficient and not handled, the error is shown
        /// either inside the grid or in an information bar.
        /// </summary>
        protected override void OnMemoryValidated(MemoryValidatedEventArgs args)
            {
            if (!args.MemorySufficient)
                {
                ContextMenuStrip optionsMenu = new ContextMenuStrip();
                // The ?. makes a null Queries list give a null count, and 0 < null is false, so no
                // item is added in that case.
                if (null != ModelAdapter.Connection && 0 < ModelAdapter.ContentGroup.Queries?.Count)
                    {
                    // Simplest resolution is to modify the search
                    var menuText = LocalizedStrings.ModifySearch;
                    ToolStripMenuItem modifySearchItem = new ToolStripMenuItem(menuText);
                    modifySearchItem.Name = "ModifySearch";
                    modifySearchItem.Image = Resource.Search;
                    modifySearchItem.ToolTipText = LocalizedStrings.ModifySearchMenuTooltip;
                    modifySearchItem.Click += infoBar_ModifySearchMenuItem_Click;
                    optionsMenu.Items.Add(modifySearchItem);
                    }
                // An empty menu is still attached when no option applies.
                args.InsufficientMemoryOptionsMenu = optionsMenu;
                }

            base.OnMemoryValidated(args);

            // Special code since ContentModelObserverGrid only validates mem when in a valid state (unlike ContentModelObserverTree)
            if (!args.MemorySufficient && !args.Handled)
                {
                // Configure the grid to display the error descriptions.
                if (!EnableBasicOperationsOnly)
                    {
                    // In full mode the grid itself goes into its error state and shows the error
                    // message.
                    this.Grid.Grid.IsError = true;
                    this.Grid.Grid.ErrorMessage = args.ErrorMessage;
                    }
                else
                    {
                    // In basic-operations mode a message given by the event args wins; otherwise
                    // the message depends on whether the options menu has any items to offer.
                    String msg = args.InsufficientMemoryMessage;
                    if (String.IsNullOrEmpty(msg))
                        {
                        if (null == args.InsufficientMemoryOptionsMenu || 0 == args.InsufficientMemoryOptionsMenu.Items.Count)
                            {
                            msg = LocalizedStrings.ContentModelObserverGrid_TooManyResults_NoOptions;
                            }
                        else
                            {
                            msg = LocalizedStrings.ContentModelObserverGrid_TooManyResults;
                            }
                        }
                    Grid.ShowInformationBar
                        (msg, args.InsufficientMemoryOptionsMenu);
                    }
                }
            }

        /// <summary>
        /// Lets the user edit the first query and reloads the grid with the result; cancelling the
        /// dialog changes nothing.
        /// </summary>
        private void infoBar_ModifySearchMenuItem_Click(object sender, EventArgs e)
            {
            // The query form lists only classes that have instances and shows schema labels where
            // class names clash.
            QueryForm queryForm = new QueryForm(ModelAdapter.Connection, ModelAdapter.ContentGroup.Queries[0]);
            queryForm.ShowOnlyClassesWithInstances = true;
            queryForm.ShowSchemaDisplayLabelForConflicts = true;
            if (DialogResult.OK != queryForm.ShowDialog())
                {
                return;
                }

            // This copies the extended params and passes it to the new ContentModelAdapter
            Bentley.EC.Presentation.View.ContentGroup newContent = new Bentley.EC.Presentation.View.ContentGroup();
            // The new content group holds only the edited query; other queries and settings of the
            // old content group are not carried over.
            newContent.Queries = new List<Query.ECQuery>();
            newContent.Queries.Add(queryForm.Query);
            Collections.IExtendedParameters extendedParams = null;
            // Extended parameters are carried over only when the current adapter exposes them;
            // otherwise null is passed.
            if (ModelAdapter is IContainExtendedParameters)
                {
                extendedParams = ((IContainExtendedParameters)ModelAdapter).ExtendedParameters;
                }

            // Assigning a new adapter is what reloads the grid; the connection and page size are
            // those of the current adapter.
            this.ModelAdapter = new PersistenceServiceContentModelAdapter(newContent, ModelAdapter.Connection, ModelAdapter.PageSize, extendedParams);
            }
        #endregion

        protected override bool IsMemorySufficient(int rowCount, int columnCount)
            {
            // The check is the static estimate above: about 100 bytes per cell.
            return ContentModelObserverGrid.IsSufficientMemoryAvailable(rowCount, columnCount);
            }

        // Since we're using a virtual grid, handle sorts via the data model (ContentServicePageableContainer)
        // and simulate the native behavior by setting the SortOrder of the columns

        #region Sorting

        private void SetSortGlyphs()
            {
            // In basic-operations mode with local sorting no glyphs are set, because the cache is
            // already sorted.
            if (this.EnableBasicOperationsOnly && IsLocalSorting) // Don't sort local cache, the cache is already sorted
                {
                return;
                }

            // Set the SortGlyphDirection
            foreach (Query.SortField sf in SortOrder)
                {
                // Sort fields are matched to columns by name; missing columns and checkbox columns
                // get no glyph, since setting one on a checkbox column throws in DataGridView.
                DataGridViewColumn column = Grid.Grid.Columns[sf.Name];
                // Checkbox will perform NotImplemented exception at DataGridView.SortedColumn_Set method 
                if (null != column && false == column is DataGridViewCheckBoxColumn)
                    {
                    // The glyph only shows the sort; with a virtual grid the sorting itself is
                    // done by the data model.
                    Grid.Grid.Columns[sf.Name].HeaderCell.SortGlyphDirection = sf.SortAscending
                        ? System.Windows.Forms.SortOrder.Ascending
                        : System.Windows.Forms.SortOrder.Descending;
                    }
                }
            }

        /// <summary>
        /// Before sorting, the selection is saved by instance index when it is to be kept, and
        /// every column's glyph and paint cache are reset.
        /// </summary>
        protected override void OnPreModelSorted()
            {
            base.OnPreModelSorted(); // Refreshes the cache if necessary

            // The saved selection is always cleared first, so a sort without KeepSelectionOnSort
            // cannot restore an older one.
            m_selectedInstancesAndProperties = null;
            m_selectedInstances = null;
            if (m_keepSelectionOnSort)
                {
                GetSelectedInstancesAndProperties(ref m_selectedInstancesAndProperties, ref m_selectedInstances);
                }
            foreach (DataGridViewColumn column in Grid.Grid.Columns)
                {
                // Clear sort glyphs
                column.HeaderCell.SortGlyphDirection = System.Windows.Forms.SortOrder.None;

                // Clear paint cache
                PropertyValueColumn pvc = column as PropertyValueColumn;
                if (null != pvc)
                    {
                    // Marks the column's cached paint values as stale so cells are drawn again in
                    // the new order.
                    pvc.IsPaintValueInitialized = false;
                    }
                }
            }

        #endregion

        #region New filter methods

        /// <summary>
        /// Keeps the FindReplaceForm in step with the grid's top-level form: hidden while that form
        /// is hidden or minimized, shown otherwise. Nothing happens if the dialog is missing or
        /// disposed.
        /// </summary>
        private void Grid_ParentFormVisibleChanged(object sender, EventArgs e)
            {
            if (null != this.FindReplaceForm &&
                !this.FindReplaceForm.IsDisposed &&
                null != this.Grid.TopLevelForm)
                {
                if (!this.Grid.TopLevelForm.Visible || FormWindowState.Minimized == this.Grid.TopLevelForm.WindowState)
                    this.FindReplaceForm.Visible = false;
                else
                    this.FindReplaceForm.Visible = true;
                }
            }

        private void Grid_SelectionChanged(object sender, EventArgs e)
            {
            // Every grid selection change is forwarded as a highlight of the selected items.
            OnHighlight();
            }

        /// <summary>
        /// Runs the selection request from the content group once per request. The
        /// IndexesOfInstancesToSelect attribute lists instance indices; each is matched to the row
        /// whose cache item has that index, and the lowest matching row is scrolled into view.
        /// </summary>
        void Grid_Painting(object sender, EventArgs e)
            {
            if (!m_setSelectionFromContentGroup)
                {
                return;
                }

            // The flag is cleared before any work, so the selection is applied only once per
            // request even though Painting fires on every repaint.
            m_setSelectionFromContentGroup = false;
            if (ModelAdapter.ContentGroup.CustomAttributes.ContainsKey(IndexesOfInstancesToSelect))
                {
                // A value that is not an IEnumerable<int> is ignored.
                IEnumerable<int> indexesToSelect = ModelAdapter.ContentGroup.CustomAttributes[IndexesOfInstancesToSelect] as IEnumerable<int>;
                if (indexesToSelect != null)
                    {
                    // nsidx starts at the last row and drops to the lowest matched row; with an
                    // empty grid it is -1 and no scrolling is done.
                    int nsidx = Grid.Grid.RowCount - 1;
                    foreach (int index in indexesToSelect)
                        {
                        // Each requested index scans the rows from the top until it finds its row,
                        // so the work grows with requested indices × rows. For example, indices
                        // {40, 10} found at rows 40 and 10 select both and leave nsidx at 10.
                        for (int i = 0; i < Grid.Grid.RowCount; ++i)
                            {
                            CacheItem cacheItem = GetItemFromCache(i);
                            if ((null != cacheItem) && (index == cacheItem.Index))
                                {
                                Grid.Grid.Rows[i].Selected = true;

                                if (nsidx <= i)
                                     break;

                                nsidx = i;
                                break;
                                }
                            }
                        }

                    if (-1 != nsidx)
                        {
                        Grid.Grid.FirstDisplayedScrollingRowIndex = nsidx;
                        }
                    }
                }
            }

        #endregion

        #region async methods

        /// <summary>
        /// After the base finishes sorting, the saved selection is restored if needed, then the
        /// sort glyphs are redrawn, the grid refreshed, and the content-group selection is
        /// requested again for the next paint.
        /// </summary>
        protected override void OnPostModelSorted()
            {
            base.OnPostModelSorted();

            if (m_keepSelectionOnSort)
                {
                // Restoring runs only when something was saved; the selection events are suspended
                // around it and resumed in the finally.
                if ((null != m_selectedInstancesAndProperties && 0 < m_selectedInstancesAndProperties.Count) ||
                    (null != m_selectedInstances && 0 < m_selectedInstances.Count))
                    {
                    try
                        {
                        if (SuspendSelectionChangeEvents != null)
                            {
                            SuspendSelectionChangeEvents(this, EventArgs.Empty);
                            }
                        Grid.Grid.ClearSelection();
                        SortedDictionary<int, List<string>> selectedRowsAndCells = new SortedDictionary<int, List<string>>();
                        List<int> selectedRows = new List<int>();
                        if (null == m_selectedInstancesAndProperties)
                            {
                            m_selectedInstancesAndProperties = new SortedDictionary<int, List<string>>();
                            }
                        if (null == m_selectedInstances)
                            {
                            m_selectedInstances = new List<int>();
                            }

                        // Each row's instance index is looked up in the saved sets; a match is
                        // removed as it is found, and the scan stops early once both sets are
                        // empty. For example, saved instances {12, 30} found at rows 0 and 7 end
                        // the scan after row 7.
                        for (int i = 0; i < Grid.Grid.RowCount; ++i)
                            {
                            CacheItem cacheItem = GetItemFromCache(i);
                            if (null != cacheItem)
                                {
                                // An instance saved as a whole row is restored as a row; otherwise
                                // its saved column names are restored for the new row.
                                if (m_selectedInstances.Contains(cacheItem.Index))
                                    {
                                    selectedRows.Add(i);
                                    m_selectedInstances.Remove(cacheItem.Index);
                                    }
                                else if (m_selectedInstancesAndProperties.ContainsKey(cacheItem.Index))
                                    {
                                    selectedRowsAndCells.Add(i, m_selectedInstancesAndProperties[cacheItem.Index]);
                                    m_selectedInstancesAndProperties.Remove(cacheItem.Index);
                                    }
                                if (0 == m_selectedInstances.Count && 0 == m_selectedInstancesAndProperties.Count)
                                    {
                                    break;
                                    }
                                }
                            }
                        // SetSelection runs only if at least one saved instance was still in the
                        // grid.
                        if (0 != selectedRowsAndCells.Count || 0 != selectedRows.Count)
                            {
                            SetSelection(selectedRowsAndCells, selectedRows);
                            }
                        }
                    finally
                        {
                        if (ResumeSelectionChangeEvents != null)
                            {
                            ResumeSelectionChangeEvents(this, EventArgs.Empty);
                            }
                        // The saved selection is dropped even after an exception, so a later sort
                        // cannot reuse it.
                        m_selectedInstancesAndProperties = null;
                        m_selectedInstances = null;
                        }
                    }
                }
            SetSortGlyphs();
            Grid.Refresh();
            m_setSelectionFromContentGroup = true;
            }

        /// <summary>
        /// When both external change tracking and change tracking are on, every item is added to
        /// the change set. Either way the grid shows modified images only while change tracking is
        /// on.
        /// </summary>
        protected override void OnChangeTrackingChanged()
            {
            if (this.TrackExternalChangesEnabled && this.ChangeTrackingEnabled)
                {
                this.PageableContainer.AddAllToChangeSet();
                }

            // Configure the cells in the grid to display the status of changes
            ((ECGridControl)Grid).ShowModifiedImage = ChangeTrackingEnabled;
            }

        #endregion

        /// <summary>
        /// Turns a numeric or date filter text into where-criteria that can match more rows than
        /// the filter does; the local filter then narrows the result. A between filter becomes a
        /// nested group (&gt;= low AND &lt;= high), and every other operator becomes one comparison
        /// on the first filter value.
        /// </summary>
        private static Query.WhereCriteria CreateWhereCriteriaForNonStringFilter(IECProperty property, String filterValue, bool isNumeric)
            {
            Query.WhereCriteria result = new Query.WhereCriteria();
            // Since WhereCriteriaForStringFilter can't work, we have to use our own logic to add where clauses that retrieve more than are required
            // Then the app can try to use the filtering system to examine the columns for the matching values
            // Values can be numeric or date/time, both of which require different logic.
            ICollection<Filter> filters = null;
            // The same parsers as the local filters are used, NumberFilter for numbers and
            // TimeFilter for dates, so both sides read the text the same way.
            if (isNumeric)
                {
                NumberFilter numFilter = new NumberFilter(filterValue);
                filters = numFilter.Filters;
                }
            else
                {
                TimeFilter timeFilter = new TimeFilter(filterValue);
                filters = timeFilter.Filters;
                }
            if (null != filters && 0 < filters.Count)
                {

                // Rely on the filtering control to reduce the list
                foreach (Filter filter in filters)
                    {
                    // A between filter needs exactly two values; otherwise it adds nothing.
                    if (FilterOperatorsEnum.InclusiveBetween == filter.FilterOperator)
                        {
                        // Add two criteria, GreaterThanOrEqualTo and LessThanOrEqualTo
                        if (2 == ((Object[])filter.FilterValues).Length)
                            {
                            Object filterValue1 = null;
                            Object filterValue2 = null;
                            if (isNumeric)
                                {
                                // The bounds are put in order, so a range typed high-to-low still
                                // works: values 10 and 5 give >= 5 AND <= 10. Dates are ordered by
                                // ticks the same way.
                                double value1 = Convert.ToDouble(((Object[])filter.FilterValues)[0], CultureInfo.CurrentUICulture);
                                double value2 = Convert.ToDouble(((Object[])filter.FilterValues)[1], CultureInfo.CurrentUICulture);
                                filterValue1 = Math.Min(value1, value2);
                                filterValue2 = Math.Max(value1, value2);
                                }
                            else
                                {
                                DateTime date1 = Convert.ToDateTime(((Object[])filter.FilterValues)[0], CultureInfo.CurrentUICulture);
                                DateTime date2 = Convert.ToDateTime(((Object[])filter.FilterValues)[1], CultureInfo.CurrentUICulture);
                                filterValue1 = (date1.Ticks < date2.Ticks) ? date1 : date2;
                                filterValue2 = (date1.Ticks > date2.Ticks) ? date1 : date2;
                                }
                            Query.WhereCriteria critCrit = new Query.WhereCriteria();

                            Query.FilterExpression crit1 = new Query.FilterExpression(Query.RelationalOperator.GreaterThanOrEqualTo, property, filterValue1);
                            critCrit.Add(crit1);
                            Query.FilterExpression crit2 = new Query.FilterExpression(Query.RelationalOperator.LessThanOrEqualTo, property, filterValue2);
                            critCrit.Add(crit2);
                            // AND joins the two bounds inside the nested group (the second
                            // expression is at index 1).
                            critCrit.SetLogicalOperatorBefore(1, Query.LogicalOperator.And);

                            result.Add(critCrit);
                            }
                        }
                    else
                        {
                        // The comparison takes the first filter value and the mapped relational
                        // operator; any operator not mapped becomes EqualTo.
                        Query.FilterExpression critPair = new Query.FilterExpression(GetRelationalOperatorFromFilterOperator(filter.FilterOperator), property, ((Object[])filter.FilterValues)[0]);
                        int index = result.Add(critPair);
                        // The operator before each later expression depends on that expression's
                        // own operator: AND for not-equal, so several exclusions must all hold,
                        // and OR for the others, so any listed value matches.
                        if (0 != index && index < result.Count)
                            {
                            if (FilterOperatorsEnum.DoesNotEqual == filter.FilterOperator)
                                {
                                result.SetLogicalOperatorBefore(index, Query.LogicalOperator.And);
                                }
                            else
                                {
                                result.SetLogicalOperatorBefore(index, Query.LogicalOperator.Or);
                                }
                            }
                        }
                    }
                }
            return result;
            }
        /// <summary>
        /// Maps the filter control's operators to query operators; Like, the four comparisons and
        /// not-equal map one to one, and everything else becomes EqualTo.
        /// </summary>
        private static Query.RelationalOperator GetRelationalOperatorFromFilterOperator(FilterOperatorsEnum filterOperator)
            {
            switch (filterOperator)
                {
                case FilterOperatorsEnum.Like:
                    return Query.RelationalOperator.Like;
                case FilterOperatorsEnum.GreaterThan:
                    return Query.RelationalOperator.GreaterThan;
                case FilterOperatorsEnum.GreaterThanOrEqualTo:
                    return Query.RelationalOperator.GreaterThanOrEqualTo;
                case FilterOperatorsEnum.LesserThan:
                    return Query.RelationalOperator.LessThan;
                case FilterOperatorsEnum.LesserThanOrEqualTo:
                    return Query.RelationalOperator.LessThanOrEqualTo;
                case FilterOperatorsEnum.DoesNotEqual:
                    return Query.RelationalOperator.NotEqualTo;
                default:
                    return Query.RelationalOperator.EqualTo;
                }
            }
        /// <summary>
        /// Gives the next cell in column order: one row down, and past the last row to row 0 of the
        /// next column, with the last column wrapping to column 0. For example, in a 3-row,
        /// 4-column grid, (col 1,row 2) gives (col 2,row 0) and (col 3,row 2) gives (col 0,row 0).
        /// Hidden columns are included; FindCell filters them out.
        /// </summary>
        private DataGridViewCell GetNextCell(DataGridViewCell cell)
            {
            // A null cell gives the first displayed cell, which is how searches start when there
            // is no current cell.
            if (cell == null)
                return Grid.Grid.FirstDisplayedCell;
            int newRow = cell.RowIndex + 1;
            int newCol = cell.ColumnIndex;

            if (newRow >= Grid.Grid.RowCount)
                {
                newRow = 0;
                newCol = (cell.ColumnIndex == this.Grid.Grid.ColumnCount - 1) ? 0 : cell.ColumnIndex + 1;
                }

            return Grid.Grid[newCol, newRow];
            }
        /// <summary>
        /// Determines the type of string search.
        /// </summary>
        /// <param name="searchString"></param>
        /// <param name="ignoreCase"></param>
        /// <returns>the filter used for the search</returns>
        private StringFilter GetSearchFilter(string searchString, bool ignoreCase, bool searchEntireCellContents)
            {
            // For an entire-cell search the text is wrapped in double quotes before parsing, so
            // abc becomes "abc".
            if (searchEntireCellContents)
                {
                searchString = "\"" + searchString + "\"";//if search entire cell doesn't contain wrapped quote...
                }
            // IgnoreCase is passed as a regex option; without it matching is case-sensitive.
            return new StringFilter(searchString, ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
            }

        /// <summary>
        /// Sets the IECPropertyValue of the specified cell to the given text.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="text"></param>
        private void SetPropertyValue(DataGridViewCell cell, string text)
            {
            // Resolves the property value through the row's cache item and the column's field
            // definition, and sets it from text. Conversion or read-only failures from the
            // StringValue setter go to the callers, which catch them.
            PropertyValueColumn pvc = cell.OwningColumn as PropertyValueColumn;
            CacheItem cacheItem = GetItemFromCache(cell.RowIndex);
            IECPropertyValue pv = null;
            if (null != cacheItem)
                {
                pv = pvc.FieldDefinition.GetPropertyValue(cacheItem);
                }
            pv.StringValue = text;

            // Raises the change notification after the assignment, the same way the paste paths
            // do.
            OnPropertyValueChanged(pv);
            }
        private TypeConverterContext GetTypeConverter(IECPropertyValue propVal)
            {
            // The key is the schema, class name and property name concatenated, so all instances
            // of a class share one cache entry per property.
            string key = propVal.Instance.ClassDefinition.Schema +
                         propVal.Instance.ClassDefinition.Name +
                         propVal.Property.Name;
            // On the first request the converter and its context are fetched and cached together;
            // a null converter is cached too, so the lookup is not repeated.
            if (!m_typeConverters.ContainsKey(key))
                {
                TypeConverter typeConverter = null;
                ITypeDescriptorContext context = null;
                typeConverter = ECMultiInstancePropertyAdapter.GetTypeConverter(propVal, out context);
                TypeConverterContext tcc = new TypeConverterContext();
                tcc.Context = context;
                tcc.TypeConverter = typeConverter;
                m_typeConverters.Add(key, tcc);
                }
            return m_typeConverters[key];
            }
        internal string GetDefaultDisplayString(IECPropertyValue pv)
            {
            TypeConverterContext tcc;
            return GetDefaultDisplayString(pv, out tcc);
            }
        /// <summary>
        /// Builds the display text the filters compare against. Without a converter the property's
        /// own string value is used; with one, the native value is converted with the cached
        /// context. Either lookup failing gives an empty string rather than null or an exception.
        /// </summary>
        internal string GetDefaultDisplayString(IECPropertyValue pv, out TypeConverterContext tcc)
            {
            tcc = GetTypeConverter(pv);
            bool result = false;
            String defaultString = null;

            if (null == tcc.TypeConverter)
                {
                result = pv.TryGetStringValue(out defaultString);
                }
            else
                {
                Object nativeValue;
                result = pv.TryGetNativeValue(out nativeValue);
                if (result)
                    {
                    defaultString = tcc.TypeConverter.ConvertToString(tcc.Context, nativeValue);
                    }
                }
            if (!result)
                {
                return String.Empty;
                }
            else
                {
                return defaultString;
                }
            }
        // Return TRUE if the row is displayable
        private bool CheckItemAgainstFilter(CacheItem cacheItem)
            {
            // Decides whether a cache item passes every active column filter, joined by AND. Null
            // items and data-set mode always pass. Only visible property-value columns with a
            // field definition are checked, and the first failing filter ends the check with
            // false.
            if (null == cacheItem || DataSetMode)
                return true;

            bool result = true;
            foreach (var pair in this.FilterContext)
                {
                PropertyValueColumn pvc = Grid.Grid.Columns[pair.Key] as PropertyValueColumn;
                if (null == pvc || null == pvc.FieldDefinition || !pvc.Visible)
                    {
                    continue;
                    }

                IECPropertyValue pv = pvc.FieldDefinition.GetPropertyValue(cacheItem);
                // A null or IsNull value hides the row at once, whatever the filter text is.
                if (null == pv || pv.IsNull)
                    {
                    // Don't show the row, value was removed after a search was done
                    return false;
                    }

                TypeCode filterType = TypeCode.String;
                // A column marked FIELD_FILTERBYSTRING is always filtered as a string; otherwise
                // the property's filter TypeCode is cached per property.
                if (!pvc.FieldDisplayInfo.CustomAttributes.Contains(Bentley.EC.Presentation.PresentationConstants.FIELD_FILTERBYSTRING))
                    {
                    // Attempt to get the TypeCode from the PresentationRule's FieldDisplayInfo
                    if (m_typeCodeCache.ContainsKey(pv.Property))
                        {
                        filterType = m_typeCodeCache[pv.Property];
                        }
                    else
                        {
                        filterType = GetTypeCodeForFiltering(pv.Property);
                        m_typeCodeCache.Add(pv.Property, filterType);
                        }
                    }
                // Don't do any comparisons with empty type codes, either they have no displayed value
                // or they're an array, etc, and we don't want them. Whatever, they're out of here.
                if (filterType == TypeCode.Empty)
                    {
                    // An Empty type code means the value cannot be filtered, so the row is hidden.
                    return false;
                    }

                String filterString = pair.Value.Value.ToString();

                // The filter is tested against the display string, so the user filters what the
                // grid shows, such as converted or formatted values.
                String defaultString = GetDefaultDisplayString(pv, out TypeConverterContext tcc);
                TypeConverter typeConverter = tcc.TypeConverter;
                ECCustomFormatTypeConverter lowLevelFormatConverter = typeConverter as ECCustomFormatTypeConverter;
                Object nativeValue = null;

                // For numeric and date types, the display string is turned back into a native
                // value through the same converter, so numeric and time filters compare the value
                // as shown. Without a converter the string itself is used, and Convert parses it
                // below.
                if (TypeCode.String != filterType && TypeCode.Boolean != filterType && TypeCode.Object != filterType)
                    {
                    if (null != lowLevelFormatConverter)
                        {
                        // A converter that cannot parse strings hides the row rather than
                        // comparing a value it cannot rebuild.
                        if (!lowLevelFormatConverter.CanConvertFrom(typeof(String)))
                            {
                            return false;
                            }
                        nativeValue = lowLevelFormatConverter.ConvertFromString(pv, null, 0, CultureInfo.CurrentCulture, defaultString);
                        }
                    else if (null != typeConverter)
                        {
                        if (!typeConverter.CanConvertFrom(typeof(string)))
                            {
                            return false;
                            }
                        nativeValue = typeConverter.ConvertFromString(null, CultureInfo.CurrentCulture, defaultString);
                        }
                    else
                        {
                        nativeValue = defaultString;
                        }
                    }

                // NOTE: We don't check the native values of the value if it's actually a string type
                bool useStringFilter;
                // String, Boolean and Object always use the text filter; numeric and date types
                // switch to it only when OverrideWithStringFilter accepts the filter text.
                switch (filterType)
                    {
                    case TypeCode.Object:
                    case TypeCode.Boolean:
                    case TypeCode.String:
                        // The filter string is included in the primary query, so don't
                        // throw it away just because there's a custom converter
                        useStringFilter = true;
                        break;
                    default:
                        // Check to see if the filter string overrides custom converter/numeric/time filter
                        useStringFilter = OverrideWithStringFilter(filterType, filterString);
                        break;
                    }

                if (useStringFilter)
                    {
                    // Each distinct filter text is parsed once and reused for every row.
                    if (!m_stringFiltersUsed.ContainsKey(filterString))
                        {
                        StringFilter stringFilter = new StringFilter(filterString);
                        m_stringFiltersUsed.Add(filterString, stringFilter);
                        }
                    StringFilter stringFilterInstance = m_stringFiltersUsed[filterString];
                    result = result && stringFilterInstance.Pass(defaultString);
                    }
                else if (IsNumericType(filterType))
                    {
                    if (!m_numberFiltersUsed.ContainsKey(filterString))
                        {
                        NumberFilter numberFilter = new NumberFilter(filterString);
                        m_numberFiltersUsed.Add(filterString, numberFilter);
                        }
                    NumberFilter numberFilterInstance = m_numberFiltersUsed[filterString];

                    double num;
                    try
                        {
                        num = Convert.ToDouble(nativeValue);//handles System.Single, System.Decimal, etc.
                        }
                    catch
                        {
                        return false;
                        }

                    result = result && numberFilterInstance.Pass(num);
                    }
                else if (filterType == TypeCode.DateTime)
                    {
                    if (!m_timeFiltersUsed.ContainsKey(filterString))
                        {
                        IECProperty ecProp = pv.Property;

                        // The typeConverter will be replaced with the lightweight host as soon as it is
                        // needed, but let's make the call convert here anyway.
                        if (ecProp is Bentley.ECObjects.Lightweight.LightweightProperty)
                            {
                            // A lightweight property is swapped for its heavyweight one before the
                            // time filter is built with the converter. If no heavyweight property
                            // is found, a plain TypeConverterTimeFilter on the text alone is used.
                            ecProp = Bentley.EC.Presentation.Content.LightweightHelper.GetHeavyweightProperty(ecProp);
                            }

                        TimeFilter timeFilter;
                        if (null != ecProp)
                            {
                            timeFilter = new TypeConverterTimeFilter(filterString, typeConverter, ecProp);
                            }
                        else
                            {
                            timeFilter = new TypeConverterTimeFilter(filterString);
                            }
                        m_timeFiltersUsed.Add(filterString, timeFilter);
                        }
                    TimeFilter timeFilterInstance = m_timeFiltersUsed[filterString];
                    DateTime dtm;
                    try
                        {
                        // A value that is not a date hides the row.
                        dtm = Convert.ToDateTime(nativeValue);
                        }
                    catch
                        {
                        return false;
                        }

                    result = result && timeFilterInstance.Pass(dtm);
                    }
                else
                    {
                    // Any other type code, such as Byte or Char, hides the row.
                    return false;
                    }

                if (!result)
                    {
                    return false;
                    }
                }
            return result;
            }

        private static bool IsNumericType(TypeCode typeCode)
            {
            // Exactly ten codes count as numeric; Byte, Char, Boolean, DateTime and String do not.
            return typeCode == TypeCode.Double ||
                typeCode == TypeCode.SByte ||
                typeCode == TypeCode.Int16 ||
                typeCode == TypeCode.UInt16 ||
                typeCode == TypeCode.Int32 ||
                typeCode == TypeCode.UInt32 ||
                typeCode == TypeCode.Int64 ||
                typeCode == TypeCode.UInt64 ||
                typeCode == TypeCode.Single ||
                typeCode == TypeCode.Decimal;
            }
        /// <summary>
        /// Lets a numeric column be filtered by its text when the filter contains a * or ? wildcard
        /// and no [ or ]. For example, 12* gives true, [1*] gives false and 12 gives false.
        /// Non-numeric types always give false.
        /// </summary>
        private static bool OverrideWithStringFilter(TypeCode typeCode, string filter)
            {
            if (IsNumericType(typeCode))
                {
                if (filter.IndexOfAny(new char[] { '*', '?' }) > -1)
                    {
                    if (filter.IndexOfAny(new char[] { '[', ']' }) == -1)
                        {
                        return true;
                        }
                    }
                }
            return false;
            }
        }

    }
