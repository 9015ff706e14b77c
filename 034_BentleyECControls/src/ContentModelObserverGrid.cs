using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Lightweight;
using Bentley.ECObjects.Schema;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects.UI;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.FilterExpressions;
using Bentley.General;
using Bentley.UI.Controls.WinForms;
using Bentley.EC.AbstractUI;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Binds a ContentModelAdapter to an ECGridControl in virtual mode, adding local and
    /// server-side column filtering, find/replace, copy/paste, bulk editing, change tracking with
    /// auto-save, and selection kept across sorts and field changes.
    /// </summary>
    public class ContentModelObserverGrid : ContentModelObserver, IDisposable
    {
        ReturnedSelectionMode m_returnedSelectionMode = ReturnedSelectionMode.CellSelection;
        ECGridControl m_grid;
        Dictionary<string, StringFilter> m_stringFiltersUsed = new Dictionary<string, StringFilter>();
        Dictionary<string, NumberFilter> m_numberFiltersUsed = new Dictionary<string, NumberFilter>();
        Dictionary<string, TimeFilter> m_timeFiltersUsed = new Dictionary<string, TimeFilter>();
        IList<IECInstance> m_checkedInstances;
        string m_structArrayCue;
        bool m_singleClickSorting;
        bool m_setSelectionFromContentGroup = false;
        SortedDictionary<int, List<string>> m_selectedInstancesAndProperties;
        List<int> m_selectedInstances;
        bool m_keepSelectionOnSort;

        /// <summary>
        /// Cached version of selected row indexes
        /// </summary>
        ICollection<int> m_selectedRowIndexes;

        /// <summary>
        /// When set to True, the RowSelectionChanged event is suppressed
        /// </summary>
        bool m_suppressRowSelectionChangedEvent;

        /// <summary>
        /// Cache of the type codes for this property.  Frequently, multiple properties will have 
        /// the same type value. We want to do the property value binding as fast as possible 
        /// when loading slow networks.  This will help.
        /// </summary>
        Dictionary<IECProperty, TypeCode> m_typeCodeCache = new Dictionary<IECProperty, TypeCode>();

        /// <summary>
        /// The collection of properties that were copied to the clipboard.
        /// </summary>
        List<IECPropertyValue> m_copiedProperties = new List<IECPropertyValue>();

        bool m_isAutoSaveEnbled;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="adapter"></param>
        /// <param name="grid"></param>
        /// <param name="fileFilter"></param>
        protected ContentModelObserverGrid(ContentModelAdapter adapter, ECGridControl grid, string[] fileFilter)
            : this(adapter, grid, fileFilter, null, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="adapter"></param>
        /// <param name="grid"></param>
        /// <param name="fileFilter"></param>
        private ContentModelObserverGrid(ContentModelAdapter adapter, ECGridControl grid, string[] fileFilter, System.EventHandler<CancelEventArgs> memoryValidating, System.EventHandler<MemoryValidatedEventArgs> memoryValidated)
            : base(fileFilter)
        {
            if (null == adapter)
                throw ThrowingPolicy.Apply(new ArgumentNullException("adapter"));
            if (null == grid)
                throw ThrowingPolicy.Apply(new ArgumentNullException("grid"));

            m_grid = grid;
            // Virtual mode is set before ModelAdapter is assigned, so the rows that loading the
            // adapter produces are pulled from the cache on demand instead of being stored in the
            // grid.
            m_grid.Grid.VirtualMode = true;
            m_grid.ParentFormVisibleChanged += new EventHandler(Grid_ParentFormVisibleChanged);
            m_grid.Grid.ColumnWidthChanged += new DataGridViewColumnEventHandler(ColumnWidthChanged);
            m_grid.Grid.ColumnStateChanged += new DataGridViewColumnStateChangedEventHandler(ColumnStateChanged);
            m_grid.Grid.MouseDown += new MouseEventHandler(MouseDown);
            m_grid.Grid.MouseUp += new MouseEventHandler(MouseUp);
            m_grid.Grid.SelectionChanged += new EventHandler(Grid_SelectionChanged);
            m_grid.Grid.Painting += new EventHandler(Grid_Painting);
            m_grid.DataError += new EventHandler(Grid_DataError);
            // Disposing the grid also disposes this observer, so the observer never outlives the
            // control it subscribes to.
            m_grid.Disposed += new EventHandler(GridDisposed);
            MemoryValidating += memoryValidating;
            MemoryValidated += memoryValidated;
            m_structArrayCue = LocalizedStrings.ContentModelObserver_StructArrayVisualCue;
            // ModelAdapter is assigned after every grid handler is attached, so events raised
            // while the model loads reach them. IsAutoSaveEnabled is set last because its setter
            // reads ChangeTrackingEnabled and writes m_grid.
            ModelAdapter = adapter;
            IsAutoSaveEnabled = true;
        }

        /// <summary>
        /// Creates a new instance of <see cref="ContentModelObserverGrid"/>
        /// </summary>
        /// <param name="adapter">The <see cref="ContentModelAdapter"/> that will populate the grid</param>
        /// <param name="grid">The grid to which data will be binded</param>
        /// <returns>A new instance of <see cref="ContentModelObserverGrid"/></returns>
        public static ContentModelObserverGrid Observe(ContentModelAdapter adapter, ECGridControl grid)
        {
            return new ContentModelObserverGrid(adapter, grid, null);
        }

        /// <summary>
        /// Creates a new instance of <see cref="ContentModelObserverGrid"/>
        /// </summary>
        /// <param name="adapter">The <see cref="ContentModelAdapter"/> that will populate the grid</param>
        /// <param name="grid">The <see cref="ECGridControl" /> to which data will be binded</param>
        /// <param name="fileFilter">Restricts the ability to select columns corresponding to property values in a file with an extension in the filter</param>
        /// <returns>A new instance of <see cref="ContentModelObserverGrid"/></returns>
        public static ContentModelObserverGrid Observe(ContentModelAdapter adapter, ECGridControl grid, string[] fileFilter)
        {
            return new ContentModelObserverGrid(adapter, grid, fileFilter);
        }

        /// <summary>
        /// Creates a new instance of <see cref="ContentModelObserverGrid"/>
        /// </summary>
        /// <param name="adapter">The <see cref="ContentModelAdapter"/> that will populate the grid</param>
        /// <param name="grid">The <see cref="ECGridControl" /> to which data will be binded</param>
        /// <param name="fileFilter">Restricts the ability to select columns corresponding to property values in a file with an extension in the filter</param>
        /// <param name="memoryValidating">The delegate to invoke when validating whether sufficient memory exists to handle the projected number of rows from a query request</param>
        /// <param name="memoryValidated">The delegate to invoke after validating whether sufficient memory exists to handle the projected number of rows from a query request</param>
        /// <returns>A new instance of <see cref="ContentModelObserverGrid"/></returns>
        public static ContentModelObserverGrid Observe(ContentModelAdapter adapter, ECGridControl grid, string[] fileFilter, System.EventHandler<CancelEventArgs> memoryValidating, System.EventHandler<MemoryValidatedEventArgs> memoryValidated)
        {
            return new ContentModelObserverGrid(adapter, grid, fileFilter, memoryValidating, memoryValidated);
        }

        /// <summary>
        /// Determines whether sufficient memory exists to handle the given number of rows and columns
        /// </summary>
        /// <param name="rowCount">The number of rows to check</param>
        /// <param name="columnCount">The number of columns to check</param>
        /// <returns>True if sufficient memory exists; false otherwise</returns>
        public static bool IsSufficientMemoryAvailable(int rowCount, int columnCount)
        {
            double memoryPerCell = 100;
            // Estimated memory in megabytes at 100 bytes per cell: 20,000 rows by 10 columns gives
            // 20,000,000 bytes, about 19.07 MB, which rounds up to a 20 MB MemoryFailPoint
            // request. The row and column product is computed in int and can overflow before it is
            // widened to double.
            double memoryBurden = (rowCount * columnCount * memoryPerCell) / (1024 * 1024);
            try
            {
                //only bother going any where near this if it is actually going to be a significant number
                if (memoryBurden > 10)
                {
                    // Check that the system is loaded and actually has this much physical/pagefile space.
                    using (MemoryFailPoint hardQuery = new MemoryFailPoint((int)Math.Ceiling(memoryBurden))) { }
                }
            }
            catch (InsufficientMemoryException ex)
            {
                Logger.Instance.error("InsufficientMemoryException thrown.  Requesting " + (int)Math.Ceiling(memoryBurden) + "MB, for " + rowCount + " rows and " + columnCount + " columns.  Message: " + ex.Message);
                return false;
            }
            return true;
        }

        #region User Interface Events

        /// <summary>
        /// Raised when the state of a check box in the grid changes
        /// </summary>
        /// <remarks>
        /// <para>
        /// This event is only raised when the check boxes are enabled.  Therefore,
        /// clients should use this event in favor of checking whether ShowCheckBoxes
        /// is true.
        /// </para>
        /// </remarks>
        public event EventHandler<CheckBoxEventArgs> CheckBoxStateChanged;

        /// <summary>
        /// Raised before properties within a selected cell are changed
        /// </summary>
        public event EventHandler<EventArgs> BeforeSelectedCellsEdit;

        /// <summary>
        /// Raised after properties within a selected cell are changed
        /// </summary>
        public event EventHandler<EventArgs> AfterSelectedCellsEdit;

        /// <summary>
        /// Raised when the grid selection changes and immediately before changing the selection
        /// </summary>
        public event EventHandler<EventArgs> SuspendSelectionChangeEvents;

        /// <summary>
        /// Raised when the grid selection changes and immediately after changing the selection
        /// </summary>
        public event EventHandler<EventArgs> ResumeSelectionChangeEvents;

        /// <summary>
        /// Raised when the row selection changes
        /// </summary>
        public event EventHandler<EventArgs> RowSelectionChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether or not change tracking is automatically enabled with adding instances to the 
        /// content model's changeset, cloning objects, creating new instances or adding new properties.  By
        /// default, the value of this property is true.
        /// </summary>
        /// <remarks>
        /// The observer's updates grid and committed columns are kept in sync during regular usage.  However,
        /// if the client manually modifies the content model or the observer's <see cref="ChangeSet" />, clients 
        /// should call <see cref="ContentModelObserver.UpdateChanges()" /> to ensure the observer is in sync with the model.
        /// </remarks>
        public bool IsAutoSaveEnabled
        {
            get
            {
                return m_isAutoSaveEnbled;
            }
            set
            {
                m_isAutoSaveEnbled = value;
                // The modified-row image is only useful when edits wait for an explicit save, so
                // it shows only while change tracking is on and auto-save is off.
                m_grid.ShowModifiedImage = !m_isAutoSaveEnbled && ChangeTrackingEnabled;
            }
        }

        /// <summary>
        /// Returns the count of items in cache.
        /// </summary>
        protected override int ItemCount
        {
            get
            {
                return Grid.Grid.RowCount;
            }
        }

        /// <summary>
        /// Gets/sets the text that is used to indicate a visual cue that there are struct arrays
        /// </summary>
        public string StructArrayCue
        {
            get { return m_structArrayCue; }
            set
            {
                m_structArrayCue = value;
                Grid.Refresh();
            }
        }

        /// <summary>
        /// Disables export functionality.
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
        /// Gets/Sets the returned selection mode.
        /// </summary>
        public ReturnedSelectionMode ReturnedSelectionMode
        {
            get
            {
                return m_returnedSelectionMode;
            }
            set
            {
                m_returnedSelectionMode = value;
            }
        }

        /// <summary>
        /// Gets the grid control.
        /// </summary>
        public FlexGridControl Grid
        {
            get { return m_grid; }
        }

        /// <summary>
        /// Gets/sets whether a row selector is visible for each row in the grid (defaults to true).
        /// </summary>
        /// <remarks>
        /// This supports magnification feature of the grid.
        /// </remarks>
        public bool RowSelectorVisible
        {
            get
            {
                return m_grid.PagingControlVisible;
            }
            set
            {
                m_grid.PagingControlVisible = value;
            }
        }

        /// <summary>
        /// Gets/Sets whether or not values in the grid are read only.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return base.IsReadOnly || m_grid.Grid.ReadOnly;
            }
            set
            {
                base.IsReadOnly = value;
                m_grid.Refresh();
            }
        }

        /// <summary>
        /// Gets/sets whether or not column sorting occurs on a single click vs. double click.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The default behavior is as a result of a double click.
        /// </para>
        /// </remarks>
        public bool AllowSingleClickSorting
        {
            get
            {
                return m_singleClickSorting;
            }
            set
            {
                m_singleClickSorting = value;
            }
        }

        /// <summary>
        /// Gets/sets whether or not the current selection will be kept when re-sorting the columns
        /// </summary>
        public bool KeepSelectionOnSort
        {
            get
            {
                return m_keepSelectionOnSort;
            }
            set
            {
                m_keepSelectionOnSort = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Enables or disables the checkboxes in the row at the given index
        /// </summary>
        /// <param name="row">The index of the row to enable or disable checkboxes in</param>
        /// <param name="enable">Enables (true) or disables (false) checkboxes in the given row</param>
        public void EnableCheckBox(int row, bool enable)
        {
            if (!ShowCheckBoxes)
                return;

            // Out-of-range rows are ignored rather than rejected, so callers may pass any index.
            if (row < 0 || row >= Grid.Grid.RowCount)
                return;

            // Only the first check box column is updated, and the loop returns right after it.
            foreach (DataGridViewColumn column in Grid.Grid.Columns)
            {
                if (column is DataGridViewCheckBoxColumn)
                {
                    CacheItem cacheItem = GetItemFromCache(row);
                    if (null == cacheItem)
                        return;

                    cacheItem.CheckedReadOnly = !enable;
                    Grid.Grid[column.Index, row].ReadOnly = !enable;
                    Grid.Grid.InvalidateCell(column.Index, row);
                    OnCheckBoxStateChanged(new CheckBoxEventArgs(row, cacheItem.Checked, cacheItem.CheckedReadOnly));
                    return;
                }
            }
        }

        /// <summary>
        /// Determines if the row's checkbox has been enabled
        /// </summary>
        /// <param name="row">The index of the row to query</param>
        /// <returns></returns>
        public bool IsCheckBoxEnabled(int row)
        {
            if (!ShowCheckBoxes)
                return false;

            CacheItem item = GetItemFromCache(row);
            if (null == item)
                return false;

            return !item.CheckedReadOnly;
        }

        /// <summary>
        /// Freezes the given column or unfreezes the given column
        /// </summary>
        /// <param name="columnName">The column to freeze or unfreeze</param>
        /// <param name="freeze">Freezes the column (true) or unfreezes the column (false)</param>
        public void FreezeColumn(string columnName, bool freeze)
        {
            DataGridViewColumn column = Grid.Grid.Columns[columnName];
            if (null == column)
                throw ThrowingPolicy.Apply(new ArgumentException("Column not found.", "column"));

            column.Frozen = freeze;
        }

        /// <summary>
        /// Renames the given column
        /// </summary>
        /// <param name="oldColumnName">The current name of the column to rename</param>
        /// <param name="newColumnName">The new name for the column</param>
        public override void RenameColumn(string oldColumnName, string newColumnName)
        {
            DataGridViewColumn column = Grid.Grid.Columns[oldColumnName];
            FieldDisplayInfo info = FindFieldDisplayInfo(ModelAdapter.ContentGroup.FieldDisplayInfos, oldColumnName);
            if (null == column || null == info)
            {
                throw ThrowingPolicy.Apply(new ArgumentException("Column not found.", "column"));
            }

            info.Label = newColumnName;

            // The FieldDisplayInfo label is always renamed, but the visible header changes only
            // for property value columns.
            if (column is PropertyValueColumn)
                column.HeaderText = newColumnName;
        }

        /// <summary>
        /// Show the find dialog box.
        /// </summary>
        /// <param name="findMode">Whether the dialog should be shown in find mode (true) or replace mode (false)</param>
        /// <param name="columnName">The name of the column to search within or empty string to search all cells</param>
        public override void ShowFindDialog(bool findMode, int columnName)
        {
            // The top-level form is cached on first use so the find dialog has an owner even when
            // it is opened before the form reference was captured.
            if (m_grid.TopLevelForm == null)
            {
                m_grid.CacheTopLevelForm();
            }

            ShowFindDialog(findMode, columnName, m_grid.TopLevelForm);
        }

        /// <summary>
        /// Finds a cell in the grid containing the specified text.
        /// </summary>
        /// <param name="startingCell">The cell to start the search or null if starting with the first cell</param>
        /// <param name="findString">The text to find</param>
        /// <param name="searchSelectedCells">Whether only the selected cells should be searched</param>
        /// <param name="ignoreCase">Whether to ignore case in the search</param>
        /// <param name="searchEntireCellContents">Whether the cell contents must exactly match the <paramref name="findString"/>;
        /// if true, the search string is modified internally to enforce this</param>
        /// <returns>The cell containing the string or null if not found</returns>
        public DataGridViewCell FindCell(DataGridViewCell startingCell, string findString, bool searchSelectedCells, bool ignoreCase, bool searchEntireCellContents)
        {
            if (Grid.Grid.RowCount == 0)
                return null;

            if (EnableBasicOperationsOnly)
            {
                return null;
            }

            // With no starting cell the search begins at the first displayed cell, not at the
            // top-left of the grid.
            if (null == startingCell)
                startingCell = Grid.Grid.FirstDisplayedCell;

            StringFilter sf = GetSearchFilter(findString, ignoreCase, searchEntireCellContents);

            DataGridViewCell cell = startingCell;

            ECPropertyValueDisplayStringGetter displayStringGetter = new ECPropertyValueDisplayStringGetter();
            // Walks column by column with wraparound until it is back at the starting cell, so
            // every cell is visited at most once. If the starting cell is not reachable from
            // itself the loop can only stop on a match.
            do
            {
                if (!searchSelectedCells || cell.Selected)
                {
                    if (!(cell is DataGridViewImageCell))
                    {
                        PropertyValueColumn column = Grid.Grid.Columns[cell.ColumnIndex] as PropertyValueColumn;
                        // Cells in hidden columns or in columns without a field definition are
                        // skipped, so matches are only made against visible property values.
                        if (column != null && column.Visible && column.FieldDefinition != null)
                        {
                            IECPropertyValue pv = column.FieldDefinition.GetPropertyValue(cell.RowIndex);
                            // Matches against the display string, the same text the user sees, not
                            // the raw stored value.
                            string displayString = displayStringGetter.GetDisplayString(pv);
                            if (sf.Pass(displayString))
                            {
                                return cell;
                            }
                        }
                    }
                }

                cell = GetNextCell(cell);
            } while (cell != startingCell);

            return null;
        }

        /// <summary>
        /// Replaces the string currently selected within the search bar with the replacement string.
        /// </summary>
        /// <param name="cell">The cell containing the string</param>
        /// <param name="searchString">The text to be replaced</param>
        /// <param name="replaceString">The text to replace with</param>
        /// <param name="ignoreCase">Whether to ignore case</param>
        /// <returns>The resulting replaced string</returns>
        public bool ReplaceCell(DataGridViewCell cell, string searchString, string replaceString, bool ignoreCase)
        {
            return ReplaceCellEx(cell, searchString, replaceString, ignoreCase, false);
        }

        /// <summary>
        /// Replaces the string currently selected within the search bar with the replacement string.
        /// </summary>
        /// <param name="cell">The cell containing the string</param>
        /// <param name="searchString">The text to be replaced</param>
        /// <param name="replaceString">The text to replace with</param>
        /// <param name="ignoreCase">Whether to ignore case</param>
        /// <param name="searchEntireCellContents">Whether the cell contents must exactly match the <paramref name="searchString"/>;
        /// if true, the search string is modified internally to enforce this</param>
        /// <returns>The resulting replaced string</returns>
        private bool ReplaceCellEx(DataGridViewCell cell, string searchString, string replaceString, bool ignoreCase, bool searchEntireCellContents)
        {
            if (null == cell)
                return false;

            if (EnableBasicOperationsOnly)
            {
                return false;
            }

            if (String.IsNullOrEmpty(searchString))
            {
                string caption = LocalizedStrings.FindReplaceForm_Title;
                string message = LocalizedStrings.FindReplaceForm_EmptySearchString;
                RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            if (cell.ReadOnly)
            {
                string caption = LocalizedStrings.FindReplaceForm_Title;
                string message = LocalizedStrings.FindReplaceForm_ReadOnly;
                RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            // replacementOccurred stays true when the cell simply did not match, so the search
            // still moves on to the next occurrence.
            bool replacementOccurred = true;
            bool replacedValueMatches = false;
            try
            {
                StringFilter stringFilter = GetSearchFilter(searchString, ignoreCase, searchEntireCellContents);
                // If the user chose to use any logical operators, then we don't want to proceed.
                // The user can't use these with the find/replace form anyway.
                if (!stringFilter.CanReplace())
                {
                    string caption = LocalizedStrings.FindReplaceForm_Title;
                    string message = LocalizedStrings.FindReplaceForm_LogicalOperatorsNotAllowed;
                    RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                // cell.Value is dereferenced without a null check; a null cell value ends up in
                // the generic catch below.
                string originalValue = cell.Value.ToString();
                // An assignment, not a comparison: it records whether the current cell matched so
                // the not-found message is shown only when nothing was replaced.
                if (replacedValueMatches = stringFilter.Pass(originalValue))
                {
                    SetPropertyValue(cell, stringFilter.Replace(originalValue, replaceString));
                }
            }
            catch (ECObjectsException.CantConvert ex)
            {
                string caption = LocalizedStrings.FindReplaceForm_Title;
                string message = ex.Message;
                RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                replacementOccurred = false;
            }
            catch (ECObjectsException.ReadOnly)
            {
                string caption = LocalizedStrings.FindReplaceForm_Title;
                string message = LocalizedStrings.FindReplaceForm_ReadOnly;
                RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                replacementOccurred = false;
            }
            catch (Exception ex)
            {
                HandlingPolicy.Apply(LocalizedStrings.FindReplaceForm_ReplaceError, ex, HandlingPolicy.Names.LastChance);
                return false;
            }

            //Proceed to find next occurrence, showing the message box if not found
            if (replacementOccurred)
                FindNext(searchString, false, ignoreCase, searchEntireCellContents, !replacedValueMatches);

            return replacementOccurred;
        }

        /// <summary>
        /// Replaces all occurences of the searchString with the replaceString.
        /// </summary>
        /// <param name="searchString">The search string.</param>
        /// <param name="replaceString">The replacement text.</param>
        /// <param name="searchSelectedCells">Whether only the selected cells should be searched</param>
        /// <param name="ignoreCase">Whether to ignore the case in the search and replace operation</param>
        /// <param name="searchEntireCellContents">Whether the cell contents must exactly match the <paramref name="searchString"/>;
        /// if true, the search string is modified internally to enforce this</param>
        /// <returns>The number of times it replaced the searchString with rplaceString</returns>
        public int ReplaceAll(string searchString, string replaceString, bool searchSelectedCells, bool ignoreCase, bool searchEntireCellContents)
        {
            if (EnableBasicOperationsOnly)
            {
                // -1 means no replace pass ran at all, and OnReplaceAll uses it to skip the
                // summary message.
                return -1;
            }

            int replaceCount = 0;
            bool readOnlyCells = false;
            bool cantConvertCells = false;

            if (String.IsNullOrEmpty(searchString))
            {
                string caption = LocalizedStrings.FindReplaceForm_Title;
                string message = LocalizedStrings.FindReplaceForm_EmptySearchString;
                RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return -1;
            }

            StringFilter stringFilter = GetSearchFilter(searchString, ignoreCase, searchEntireCellContents);

            // If the user gave us any wild card characters that we can't support with replacements, don't allow the replace to happen.
            // There are too many cases where the string could exceed its maximum allowed length.
            if (!stringFilter.CanReplace())
            {
                string caption = LocalizedStrings.FindReplaceForm_Title;
                string message = LocalizedStrings.FindReplaceForm_LogicalOperatorsNotAllowed;
                RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return -1;
            }

            foreach (DataGridViewRow row in Grid.Grid.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (cell.Visible && (!searchSelectedCells || cell.Selected) && !(cell is DataGridViewImageCell) && null != cell.Value)
                    {
                        // The match test trims the cell text but the replacement works on the
                        // untrimmed value, so leading and trailing spaces survive the replace.
                        if (stringFilter.Pass(cell.Value.ToString().Trim()))
                        {
                            if (cell.ReadOnly)
                            {
                                readOnlyCells = true;
                            }
                            else
                            {
                                try
                                {
                                    SetPropertyValue(cell, stringFilter.Replace(cell.Value.ToString(), replaceString));
                                    replaceCount++;
                                }
                                catch (ECObjectsException.CantConvert)
                                {
                                    cantConvertCells = true;
                                }
                                catch (ECObjectsException.ReadOnly)
                                {
                                    readOnlyCells = true;
                                }
                                catch (Exception ex)
                                {
                                    HandlingPolicy.Apply(LocalizedStrings.FindReplaceForm_ReplaceError, ex, HandlingPolicy.Names.LastChance);
                                    // An unexpected error stops the whole pass and returns the
                                    // count made so far; the read-only and conversion warnings
                                    // below are not shown in that case.
                                    return replaceCount;
                                }
                            }
                        }
                    }
                }
            }

            //Show a warning if any read-only cells were found
            if (readOnlyCells)
            {
                string caption = LocalizedStrings.FindReplaceForm_Title;
                string message = LocalizedStrings.FindReplaceForm_ReadOnlyCells;
                RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            //Show a warning if any cells are not convertible to strings
            if (cantConvertCells)
            {
                string caption = LocalizedStrings.FindReplaceForm_Title;
                string message = LocalizedStrings.FindReplaceForm_CantConvertCells;
                RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return replaceCount;
        }

        /// <summary>
        /// Clears the specified column's filter expression.
        /// </summary>
        public override void ClearFilter(string columnName)
        {
            // Nothing is cleared, and no re-sort or re-filter runs, when no filters are active.
            if (FilterContext.Count > 0)
            {
                base.ClearFilter(columnName);

                Grid.ClearFilter(columnName);

                (Grid.TableModel as ContentGroupTableEditorModel).ApplySortFilter();
            }
        }

        /// <summary>
        /// Clears all the column filter expressions.
        /// </summary>
        public override void ClearFilters(bool refresh)
        {
            // The filter row is hidden even when no filters exist to clear.
            Grid.FilterVisible = false;
            if (FilterContext.Count > 0)
            {
                base.ClearFilters(refresh);

                Grid.ClearFilters();

                if (refresh)
                {
                    (Grid.TableModel as ContentGroupTableEditorModel).ApplySortFilter();
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="TypeCode" /> appropriate for the given <see cref="IECProperty"/> when applying a filter.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <see cref="TypeCode" /> returned by this method does not nessecarily reflect the actual type code of the given <see cref="IECProperty"/> 
        /// but gets translated to another value to ensure the property type is filtered in an appropriate way.
        /// For example, Doubles are converted to <see cref="TypeCode.String" /> since filtering is done using string functions and rules.
        /// </para>
        /// </remarks>
        /// <param name="ecProperty">The <see cref="IECProperty"/> for which to get the <see cref="TypeCode" /> to filter with.</param>
        /// <returns>The <see cref="TypeCode" /> translated to reflect the type used when filtering the given <see cref="IECProperty"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the given <see cref="IECProperty"/> is null.</exception>
        internal static TypeCode GetTypeCodeForFiltering(IECProperty ecProperty)
        {
            if (null == ecProperty)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecProperty"));
            }

            // Arrays and structs are filtered by their string form.
            if (ECTypeHelper.IsArray(ecProperty.Type) || ECTypeHelper.IsStruct(ecProperty.Type))
            {
                return TypeCode.String;
            }

            IECPrimitiveType prim = ecProperty.Type as IECPrimitiveType;

            // Properties with StandardValues are filtered as strings, so the displayed choice text
            // is what gets matched.
            IECInstance standValues = ecProperty.GetCustomAttributes("StandardValues");
            if (standValues == null) //just use the string type since there are more comprehensive ways to convert the 
            {                        //value to as string, as most *TypeConverters are smart about converting their native 
                if (prim == null)    //value to a string.
                {
                    // Lightweight classes are not instantiated to probe for a converter; they
                    // always fall back to string filtering.
                    if (ecProperty.ClassDefinition is LightweightClass)
                    {
                        return TypeCode.String;
                    }
                    // Creates a throwaway instance only to find out whether this property's type
                    // converter can produce a string.
                    IECInstance inst = ecProperty.ClassDefinition.CreateInstance(); //do at least one type converter check
                    IECPropertyValue pv = inst[ecProperty.Name];                    //to be sure if this plugin uses a custom
                    if (pv != null)                                                 //converter for this type code
                    {
                        ITypeDescriptorContext dummy = null;
                        TypeConverter typeConverter = ECMultiInstancePropertyAdapter.GetTypeConverter(pv, out dummy);
                        if (typeConverter == null || !typeConverter.CanConvertTo(typeof(string)))
                        {
                            // TypeCode.Empty marks the property as unfilterable;
                            // CheckItemAgainstFilter then rejects the row and ApplyFilters skips
                            // the column.
                            return TypeCode.Empty;
                        }
                    }
                    return TypeCode.String;
                }
                // Primitive types without StandardValues are filtered by their native CLR type
                // code, which picks the number or time filter later.
                return Type.GetTypeCode(prim.NativeCLRType);
            }
            else
            {
                return TypeCode.String;
            }
        }

        /// <summary>
        /// Determines whether sufficient memory exists to handle the given number of rows and columns
        /// </summary>
        /// <param name="rowCount">The number of rows to check</param>
        /// <param name="columnCount">The number of columns to check</param>
        /// <returns>True if sufficient memory exists; false otherwise</returns>
        protected override bool IsMemorySufficient(int rowCount, int columnCount)
        {
            return IsSufficientMemoryAvailable(rowCount, columnCount);
        }

        /// <summary>
        /// Sets the glyph direction for all of the columns currently being sorted
        /// </summary>
        private void SetSortGlyphs()
        {
            // Glyphs are skipped only when both basic-operations mode and local sorting are on.
            if (EnableBasicOperationsOnly && this.IsLocalSorting)
            {
                return;
            }

            foreach (Bentley.EC.Persistence.Query.SortField sortField in this.SortOrder)
            {
                DataGridViewColumn column = m_grid.Grid.Columns[sortField.Name];
                // Check box columns never get a sort glyph, even when they appear in the sort
                // order.
                if (null != column && !(column is DataGridViewCheckBoxColumn))
                    m_grid.Grid.Columns[sortField.Name].HeaderCell.SortGlyphDirection = sortField.SortAscending ? System.Windows.Forms.SortOrder.Ascending : System.Windows.Forms.SortOrder.Descending;
            }
        }

        /// <summary>
        /// Event is raised before the observer sorts its content.
        /// </summary>
        protected override void OnPreModelSorted()
        {
            base.OnPreModelSorted();

            // Both caches are cleared before capture so a selection from an earlier sort cannot be
            // restored by mistake.
            m_selectedInstancesAndProperties = null;
            m_selectedInstances = null;
            if (m_keepSelectionOnSort)
            {
                // Selection is saved by instance index, not by row, because rows move during the
                // sort.
                GetSelectedInstancesAndProperties(ref m_selectedInstancesAndProperties, ref m_selectedInstances);
            }

            foreach (DataGridViewColumn column in Grid.Grid.Columns)
            {
                column.HeaderCell.SortGlyphDirection = System.Windows.Forms.SortOrder.None; //clear out everything
                PropertyValueColumn pvColumn = column as PropertyValueColumn;
                if (null != pvColumn)
                {
                    // Forces each property column to recompute its paint values after the reorder.
                    pvColumn.IsPaintValueInitialized = false;
                }
            }
        }

        void Grid_ParentFormVisibleChanged( object sender, EventArgs e )
        {
            // On Minimize, the find/replace form should be hidden and on Restore it should be shown again.
            if((this.FindReplaceForm != null) && (!this.FindReplaceForm.IsDisposed) && (m_grid.TopLevelForm != null))
            { 
                // A hidden or minimized owner form hides the find/replace form, and restoring the
                // owner shows it again.
                if(!m_grid.TopLevelForm.Visible || FormWindowState.Minimized == m_grid.TopLevelForm.WindowState)
                {
                    this.FindReplaceForm.Visible = false;
                }
                else
                {
                    this.FindReplaceForm.Visible = true;
                }    
            }
        }

        void Grid_SelectionChanged(object sender, EventArgs e)
        {
            OnHighlight(); //notify object in the model to highlight
            OnRowSelectionChanged(e);
        }

        void Grid_Painting(object sender, EventArgs e )
        {
            // Runs only on the first paint after a load, sort or filter, once rows exist in the
            // cache to match against.
            if (!m_setSelectionFromContentGroup) //occurs when ContentGroup.CustomAttributes.ContainsKey(ContentModelObserver.IndexesOfInstancesToSelect)
                return;

            m_setSelectionFromContentGroup = false; //set this so only do this once during the first Paint event

            if (!ModelAdapter.ContentGroup.CustomAttributes.ContainsKey(IndexesOfInstancesToSelect))
                return;

            IEnumerable<int> indexesToSelect = ModelAdapter.ContentGroup.CustomAttributes[IndexesOfInstancesToSelect] as IEnumerable<int>;
            if (null == indexesToSelect)
                return;

            // Starts at the last row so the smallest matching row ends up as the scroll target.
            // With no rows this is -1, and the scroll below is skipped.
            int firstRowToDisplayIndex = m_grid.Grid.RowCount - 1;

            foreach (int indexToSelect in indexesToSelect)
            {
                // Each requested instance index is found by a linear scan of the rows, so the cost
                // is the number of requested indexes times the row count.
                for (int i = 0; i < m_grid.Grid.RowCount; i++)
                {
                    CacheItem row = GetItemFromCache(i);
                    if (null != row && indexToSelect == row.Index)
                    {
                        m_grid.Grid.Rows[i].Selected = true;
                        if (firstRowToDisplayIndex <= i)
                            break;
                        else
                        {
                            firstRowToDisplayIndex = i;
                            break;
                        }
                    }
                }
            }

            if (-1 != firstRowToDisplayIndex)
                m_grid.Grid.FirstDisplayedScrollingRowIndex = firstRowToDisplayIndex;
        }

        /// <summary>
        /// Event is raised after the observer sorts its content.
        /// </summary>
        protected override void OnPostModelSorted()
        {
            base.OnPostModelSorted();

            // Restores only when keeping selection is on and something was saved before the sort.
            if (m_keepSelectionOnSort && ((null != m_selectedInstancesAndProperties && 0 < m_selectedInstancesAndProperties.Count) ||
                                          (null != m_selectedInstances && 0 < m_selectedInstances.Count)))
            {
                try
                {
                    // Outside listeners are told to pause, because clearing and rebuilding the
                    // selection raises many SelectionChanged events.
                    if (null != this.SuspendSelectionChangeEvents)
                        this.SuspendSelectionChangeEvents(this, EventArgs.Empty);

                    m_grid.Grid.ClearSelection();

                    SortedDictionary<int, List<string>> selectedRowAndCellIndexes = new SortedDictionary<int, List<string>>();
                    List<int> selectedRowIndexes = new List<int>();

                    if (null == m_selectedInstancesAndProperties)
                        m_selectedInstancesAndProperties = new SortedDictionary<int, List<string>>();

                    if (null == m_selectedInstances)
                        m_selectedInstances = new List<int>();

                    //Get the new indexes of the instances
                    for (int newRowIndex = 0; newRowIndex < m_grid.Grid.RowCount; newRowIndex++)
                    {
                        CacheItem item = GetItemFromCache(newRowIndex);
                        if (null != item)
                        {
                            // A whole-row selection takes precedence over a cell selection for the
                            // same instance.
                            if (m_selectedInstances.Contains(item.Index))
                            {
                                selectedRowIndexes.Add(newRowIndex);
                                m_selectedInstances.Remove(item.Index);
                            }
                            else if (m_selectedInstancesAndProperties.ContainsKey(item.Index))
                            {
                                selectedRowAndCellIndexes.Add(newRowIndex, m_selectedInstancesAndProperties[item.Index]);
                                m_selectedInstancesAndProperties.Remove(item.Index);
                            }

                            // Stops early once every saved instance has been placed; the saved
                            // collections are consumed as they are matched.
                            if (0 == m_selectedInstances.Count && 0 == m_selectedInstancesAndProperties.Count)
                                break;//No need to iterate through all old instances...if all those instances have new indexes
                        }
                    }

                    if (0 != selectedRowAndCellIndexes.Count || 0 != selectedRowIndexes.Count)
                    {
                        SetSelection(selectedRowAndCellIndexes, selectedRowIndexes);
                    }
                }
                finally
                {
                    if (null != this.ResumeSelectionChangeEvents)
                        this.ResumeSelectionChangeEvents(this, EventArgs.Empty);

                    // The saved state is dropped even if restoring fails, so it cannot leak into
                    // the next sort.
                    m_selectedInstancesAndProperties = null;
                    m_selectedInstances = null;
                }
            }

            SetSortGlyphs();
            // Refreshed even when nothing changed, because an identical query would otherwise
            // leave stale painting.
            m_grid.Refresh(); //we must refresh the grid in case the queries were the same as currently being used

            // Lets the next paint apply any instance indexes stored on the content group.
            m_setSelectionFromContentGroup = true; //set this so will process ContentGroup.CustomAttributes.ContainsKey(ContentModelObserver.IndexesOfInstancesToSelect) again ... if needed
        }

        /// <summary>
        /// This method is called whenever the <see cref="ContentModelObserver.ChangeTrackingEnabled"/> changes.
        /// </summary>
        /// <remarks>
        /// This method determines if the blue arrow modified indicator is shown in the grid.
        /// </remarks>
        protected override void OnChangeTrackingChanged()
        {
            if (TrackExternalChangesEnabled && ChangeTrackingEnabled)
                PageableContainer.AddAllToChangeSet();

            m_grid.ShowModifiedImage = !m_isAutoSaveEnbled && ChangeTrackingEnabled;
        }

        /// <summary>
        /// Create a WhereCriteria from a query for a non string filter
        /// </summary>
        /// <param name="property">The property whose name will be used on the left hand side of each comparison.</param>
        /// <param name="filterValue">The filter value.</param>
        /// <param name="isNumeric">True for a numeric filter, false for a date filter.</param>
        private static WhereCriteria CreateWhereCriteriaForNonStringFilter(IECProperty property, string filterValue, bool isNumeric)
        {
            WhereCriteria retCriteria = new WhereCriteria();

            System.Collections.Generic.ICollection<Filter> filters = null;
            if (isNumeric)
            {
                NumberFilter numberFilter = new NumberFilter(filterValue);

                filters = numberFilter.Filters;
            }
            else
            {
                TimeFilter timeFilter = new TimeFilter(filterValue);

                filters = timeFilter.Filters;
            }

            if (null != filters && 0 < filters.Count)
            {
                foreach (Filter filter in filters)
                {
                    // A range filter becomes a single grouped criterion with >= on the low end and
                    // <= on the high end, whichever order the user typed the ends in.
                    if (FilterOperatorsEnum.BetweenInclusive == filter.FilterOperator) //this must be "bound" on both sides
                    {
                        // A range with a value count other than two is silently dropped.
                        if (2 == filter.FilterValues.Length)
                        {
                            //Notes that FilterExpressions may be numeric or time and need to convert to the same type as provided in expression
                            //For example: "100..90" should be "bound" on the lower end by 90 and on the upper by 100
                            //For example: "3/27/2007..1/29/2007" should be "bound" on the lower and by 1/29/2007 and on the upper by 3/27/2007
                            object firstBoundValue = null;
                            object secondBoundValue = null;
                            if (isNumeric)
                            {
                                // "100..90" becomes >= 90 and <= 100. Values are parsed with the
                                // current culture, the same as the filter text.
                                double firstLocation = Convert.ToDouble(filter.FilterValues[0], CultureInfo.CurrentCulture);
                                double secondLocation = Convert.ToDouble(filter.FilterValues[1], CultureInfo.CurrentCulture);

                                firstBoundValue = Math.Min(firstLocation, secondLocation);
                                secondBoundValue = Math.Max(firstLocation, secondLocation);
                            }
                            else
                            {
                                DateTime firstLocation = Convert.ToDateTime(filter.FilterValues[0], CultureInfo.CurrentCulture);
                                DateTime secondLocation = Convert.ToDateTime(filter.FilterValues[1], CultureInfo.CurrentCulture);

                                // Dates are ordered by Ticks; "3/27/2007..1/29/2007" gives a lower
                                // bound of 1/29/2007 and an upper bound of 3/27/2007.
                                firstBoundValue = (firstLocation.Ticks < secondLocation.Ticks) ? firstLocation : secondLocation;
                                secondBoundValue = (firstLocation.Ticks > secondLocation.Ticks) ? firstLocation : secondLocation;
                            }

                            WhereCriteria boundCriteria = new WhereCriteria();

                            //Add the first bound filter value
                            FilterExpression firstBoundCriteria = new FilterExpression(RelationalOperator.GTEQ, property, firstBoundValue);
                            boundCriteria.Add(firstBoundCriteria);

                            //Add the second bound filter value
                            FilterExpression secondBoundCriteria = new FilterExpression(RelationalOperator.LTEQ, property, secondBoundValue);
                            boundCriteria.Add(secondBoundCriteria);

                            //Ensure the second bound is applied as an "and" and is not applied to the first bound
                            boundCriteria.SetLogicalOperatorBefore(1/*0-based index of second item in collection*/, LogicalOperator.AND);

                            retCriteria.Add(boundCriteria);
                        }
                    }
                    else
                    {
                        //Going to have to parse to see if it contains a RelationalOperator.  I cannot depend upon an instance of Filter 
                        //exposing the NumberFilter.CompareOperators.  (This class is internal.)  Therefore, this object exposes a Format that
                        //I can parse out a compare operator and/or value.

                        FilterExpression retFilter = new FilterExpression(GetRelationalOperatorFromFilterOperator(filter.FilterOperator), property, filter.FilterValues[0]);

                        int addedIndex = retCriteria.Add(retFilter);
                        // Joining operators are set only on the second and later terms; the first
                        // term has nothing before it to join to.
                        if (0 != addedIndex && addedIndex < retCriteria.Count)
                        {
                            // Not-equal terms are ANDed, so "not 5, not 6" excludes both. Every
                            // other term is ORed with what came before.
                            if ((int)FilterOperatorsEnum.Not == (int)filter.FilterOperator)
                            {
                                retCriteria.SetLogicalOperatorBefore(addedIndex, LogicalOperator.AND); //it does not have a negation operator here, must "and" with previous value(s)
                            }
                            else
                            {
                                retCriteria.SetLogicalOperatorBefore(addedIndex, LogicalOperator.OR); //assume the user wanted this "or"ed here
                            }
                        }
                    }
                }
            }

            return retCriteria;
        }

        /// <summary>
        /// Determine the <see cref="RelationalOperator"/> from the filterOperator.
        /// </summary>
        private static RelationalOperator GetRelationalOperatorFromFilterOperator(FilterOperatorsEnum filterOperator)
        {
            switch (filterOperator)
            {
                case FilterOperatorsEnum.Equal:
                    return RelationalOperator.EQ;
                case FilterOperatorsEnum.Great:
                    return RelationalOperator.GT;
                case FilterOperatorsEnum.GreatEqual:
                    return RelationalOperator.GTEQ;
                case FilterOperatorsEnum.Less:
                    return RelationalOperator.LT;
                case FilterOperatorsEnum.LessEqual:
                    return RelationalOperator.LTEQ;
                case FilterOperatorsEnum.Not:
                    return RelationalOperator.NE;
                default:
                    // Unknown operators fall back to Equal in release builds.
                    Debug.Assert(false, "Operator Unknown for filter.");
                    return RelationalOperator.EQ;
            }
        }

        /// <summary>
        /// Gets the next cell in the grid.
        /// </summary>
        /// <param name="cell">The cell whose next cell is desired.</param>
        /// <returns>The next cell in the grid.</returns>
        private DataGridViewCell GetNextCell(DataGridViewCell cell)
        {
            if (null == cell) //return the first index
            {
                return Grid.Grid.FirstDisplayedCell;
            }

            // Moves down the current column first; past the last row it wraps to row 0 of the next
            // column, and past the last column back to column 0.
            int rowIndex = cell.RowIndex + 1;
            int colIndex = cell.ColumnIndex;
            //See if we are at the bottom of the grid
            if (rowIndex >= Grid.Grid.RowCount)
            {
                rowIndex = 0;
                colIndex = (cell.ColumnIndex == (Grid.Grid.ColumnCount - 1)) ? 0 : cell.ColumnIndex + 1;
            }

            return Grid.Grid[colIndex, rowIndex];
        }

        /// <summary>
        /// Gets the string filter with the specified settings.
        /// </summary>
        /// <param name="searchString">The search string.</param>
        /// <param name="ignoreCase">If true, the search will be case insensitive.</param>
        /// <param name="searchEntireCellContents">Whether the cell contents must exactly match the <paramref name="searchString"/>;
        /// if true, the search string is modified internally to enforce this</param>
        /// <returns>The string filter with the specified settings.</returns>
        private StringFilter GetSearchFilter(string searchString, bool ignoreCase, bool searchEntireCellContents)
        {
            //If an entire search match is required, add quotes to the search string
            if (searchEntireCellContents)
                searchString = "\"" + searchString + "\"";

            return new StringFilter(searchString, ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
        }

        /// <summary>
        /// Sets the cell to the specified text.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="text">The text to set to.</param>
        private void SetPropertyValue(DataGridViewCell cell, string text)
        {
            PropertyValueColumn pvCol = cell.OwningColumn as PropertyValueColumn;
            CacheItem cacheItem = GetItemFromCache(cell.RowIndex);
            IECPropertyValue propVal = null;
            if (cacheItem != null)
            {
                // With no cache item propVal stays null and the following assignment throws;
                // ReplaceCellEx and ReplaceAll catch that in their generic handler.
                propVal = pvCol.FieldDefinition.GetPropertyValue(cacheItem);
            }
            propVal.StringValue = text;
            OnPropertyValueChanged(propVal);
        }

        /// <summary>
        /// Returns the <see cref="TypeConverter"/> and <see cref="ITypeDescriptorContext"/> for the specified <see cref="IECPropertyValue" />.
        /// </summary>
        /// <param name="propVal">The property value to get the type descriptor for.</param>
        /// <returns>The <see cref="TypeConverter"/> and <see cref="ITypeDescriptorContext"/> for the specified <see cref="IECPropertyValue" />.</returns>
        private static TypeConverterContext GetTypeConverter(IECPropertyValue propVal)
        {
            ITypeDescriptorContext context = null;
            TypeConverter converter = ECMultiInstancePropertyAdapter.GetTypeConverter(propVal, out context);
            return new TypeConverterContext() { TypeConverter = converter, Context = context };
        }

        /// <summary>
        /// Returns the default string representation for the given <see cref="IECPropertyValue"/>
        /// </summary>
        /// <param name="pv">The <see cref="IECPropertyValue"/> to get the string representation of</param>
        /// <returns>The string representation of the given <see cref="IECPropertyValue"/></returns>
        /// <remarks>
        /// If the <see cref="IECPropertyValue"/> has a custom <see cref="TypeConverter"/> and the value exists, the value
        /// is converted to a string representation using the <see cref="TypeConverter"/>; otherwise, an attempt is
        /// made to get the string representation of the <see cref="IECPropertyValue"/>.  If the value does not exist
        /// or cannot be converted to a string, an empty string is returned; otherwise, the string representation 
        /// is returned.
        /// </remarks>
        internal static string GetDefaultDisplayString(IECPropertyValue pv)
        {
            TypeConverterContext tcc;
            return GetDefaultDisplayString(pv, out tcc);
        }

        /// <summary>
        /// Returns the default string representation for the given <see cref="IECPropertyValue"/>
        /// </summary>
        /// <param name="pv">The <see cref="IECPropertyValue"/> to get the string representation of</param>
        /// <param name="tcc">The <see cref="TypeConverterContext"/> returned from getting the type converter for this property value</param>
        /// <returns>The string representation of the given <see cref="IECPropertyValue"/></returns>
        /// <remarks>
        /// If the <see cref="IECPropertyValue"/> has a custom <see cref="TypeConverter"/> and the value exists, the value
        /// is converted to a string representation using the <see cref="TypeConverter"/>; otherwise, an attempt is
        /// made to get the string representation of the <see cref="IECPropertyValue"/>.  If the value does not exist
        /// or cannot be converted to a string, an empty string is returned; otherwise, the string representation 
        /// is returned.
        /// </remarks>
        internal static string GetDefaultDisplayString(IECPropertyValue pv, out TypeConverterContext tcc)
        {
            tcc = GetTypeConverter(pv);

            bool bConvertSuccess = false;
            string s = null;

            // With no converter the stored string value is used. This avoids the standard-values
            // converter, which returns the whole value list for every call.
            if (tcc.TypeConverter == null)
            {
                //TFS# 11248 Verified that this is identical to legacy. It is being kept as is to avoid redoing refactoring
                //short-term fix for drawing large lists in grid - removed standard value typeconvertor, which hands back large collection of strings
                //  each time 'ConvertToString' is call, return only current value.
                bConvertSuccess = pv.TryGetStringValue(out s);
            }
            else
            {
                object v;
                if (pv.TryGetNativeValue(out v))
                {
                    //Bug TFS#9549: Candidate value or Source value type is not a supported type
                    s = tcc.TypeConverter.ConvertToString(tcc.Context, v);
                    bConvertSuccess = true;
                }

            }

            // Both a missing value and a failed conversion come back as an empty string, never
            // null.
            return bConvertSuccess ? s : string.Empty;
        }

        /// <summary>
        /// Creates a number filter for the given property value and filter string.  If the specified <see cref="ECCustomFormatTypeConverter"/>
        /// is null, a new filter is returned using the specified filter's value; otherwise, the <see cref="ECCustomFormatTypeConverter"/>
        /// will be used when attempting to parse a number.
        /// </summary>
        /// <param name="ecTypeConverter">The typeconverter for the property value.</param>
        /// <param name="pv">The property value to create the filter with.</param>
        /// <param filter="filterValue">The string representation of the value to fitler the property value to.</param>
        /// <returns>A number filter, parsed given the custom format TypeConverter of the given property value.</returns>
        private static NumberFilter CreateNumberFilter(ECCustomFormatTypeConverter ecTypeConverter, IECPropertyValue pv, string filterValue)
        {
            // With no custom format converter, the filter text is parsed with NumberFilter's own
            // rules.
            if (ecTypeConverter == null)
                return new NumberFilter(filterValue);

            return new NumberFilter(filterValue, delegate(string unformattedValue)
            {
                double? res = null;
                // Filter text such as "10 in" is parsed by the property's own converter, so it
                // matches how the cells are formatted.
                object convertedValue = ecTypeConverter.ConvertFromString(pv, null, 0, System.Globalization.CultureInfo.CurrentCulture, unformattedValue);
                if (convertedValue == null)
                    return res;

                try
                {
                    res = Convert.ToDouble(convertedValue, System.Globalization.CultureInfo.CurrentCulture);
                }
                catch (FormatException)
                {
                    return null;
                }
                catch (OverflowException)
                {
                    return null;
                }

                return res;
            });
        }

        /// <summary>
        /// Returns true if item passes the local filters; false, otherwise.
        /// </summary>
        /// <param name="cacheItem">The cache item to check against the filter.</param>
        private bool CheckItemAgainstFilter(CacheItem cacheItem)
        {
            // Every row passes when there is no cache item or when the observer is in data set
            // mode.
            if (null == cacheItem || ( true == this.DataSetMode ))
                return true;

            bool result = true;

            foreach (KeyValuePair<string, TableEditorFilterContext> column in FilterContext)
            {
                PropertyValueColumn pvCol = Grid.Grid.Columns[column.Key] as PropertyValueColumn;
                if (pvCol == null || pvCol.FieldDefinition == null || !pvCol.Visible)
                {
                    continue;//if can't get PropertyValue, don't filter...just add this to the table
                }

                IECPropertyValue pv = pvCol.FieldDefinition.GetPropertyValue(cacheItem);
                // Rows whose filtered property is missing or null never pass an active filter.
                if (null == pv || pv.IsNull)//Bentley TFS #12625: filter - item check err
                {
                    return false;
                }
                TypeCode typeCode = TypeCode.String; //default to String

                //the extended property may already be set in the manifest to be filtered by its string representation
                //and should not do its own work to figure out how it should be filtered....the GetTypeCodeForFiltering
                //is expensive and may take 2-3 minutes if this many property values need this information
                if (!pvCol.FieldDisplayInfo.CustomAttributes.Contains(PresentationConstants.FIELD_FILTERBYSTRING))
                {
                    if (m_typeCodeCache.ContainsKey(pv.Property))
                    {
                        typeCode = m_typeCodeCache[pv.Property];
                    }
                    else
                    {
                        typeCode = ContentModelObserverGrid.GetTypeCodeForFiltering(pv.Property);
                        m_typeCodeCache.Add(pv.Property, typeCode);
                    }
                }

                //For all TypeConverter code, we need to use the same GetDisplayString()
                //value as what's used to set  the cell's DisplayText during ECEditableFormattingDataGridView::RetrieveFormattedValue
                //This call is somewhat expensive.
                if (TypeCode.Empty == typeCode)
                {
                    return false;
                }

                string filterValue = column.Value.Value.ToString();

                // get the string representation
                TypeConverterContext tcc;
                string filterableString = ContentModelObserverGrid.GetDefaultDisplayString(pv, out tcc);
                TypeConverter converter = tcc.TypeConverter;


                // Try to use the TypeConverter's ConvertFrom (a slow way to convert but accounts for custom TypeConverters, like the CurrentUICulture for some).
                ECCustomFormatTypeConverter ecTypeConverter = converter as ECCustomFormatTypeConverter;
                object objToConvert = null;
                // Only number and time comparisons need the display string converted back to a
                // native value; the display string is what the user filters on.
                if (TypeCode.String != typeCode && TypeCode.Boolean != typeCode && TypeCode.Object != typeCode)
                {
                    if (ecTypeConverter != null)
                    {
                        if (!ecTypeConverter.CanConvertFrom(typeof(string)))
                        {
                            return false;
                        }
                        objToConvert = ecTypeConverter.ConvertFromString(pv, null, 0, System.Globalization.CultureInfo.CurrentCulture, filterableString);
                    }
                    else if (converter != null)
                    {
                        if (!converter.CanConvertFrom(typeof(string)))
                        {
                            return false;
                        }
                        objToConvert = converter.ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, filterableString);
                    }
                    else
                    {
                        objToConvert = filterableString;
                    }
                }

                switch (typeCode) //FilterExpressions/StringFilter.cs ... shipped as part of Desktop Platform
                {
                    case TypeCode.Object: //fall through
                    case TypeCode.Boolean: //fall through
                    case TypeCode.String:
                        break;
                    default:
                        // Numeric columns with * or ? wildcards and no [ or ] are filtered as
                        // text, so "12*" matches any value whose display starts with 12.
                        if (OverrideWithStringFilter(typeCode, filterValue))
                            typeCode = TypeCode.String;
                        break;
                }

                //In the switch/case statements above, it was determined that the string filter shall be used over number or time filter
                //before converting the property value string to a type code.
                //Use all the "*Filter"s to test for this String, DateTime or Number representation... shipped as part of Desktop Platform
                switch (typeCode)
                {
                    case TypeCode.Object:
                        //fall through
                    case TypeCode.Boolean:
                        //fall through
                    case TypeCode.String:                        
                        // Parsed filters are cached by filter text and shared across rows. The
                        // number filter captures the converter of the first row that creates it.
                        if (!m_stringFiltersUsed.ContainsKey(filterValue))
                        {
                            StringFilter sf = new StringFilter(filterValue);
                            m_stringFiltersUsed.Add(filterValue, sf);
                        }

                        StringFilter s = m_stringFiltersUsed[filterValue];
                        result = result && s.Pass(filterableString);
                        break;                    
                    default:
                        if (ContentModelObserverGrid.IsNumericType(typeCode))
                        {
                            if (!m_numberFiltersUsed.ContainsKey(filterValue))
                            {
                                NumberFilter nf = CreateNumberFilter(ecTypeConverter, pv, filterValue);

                                m_numberFiltersUsed.Add(filterValue, nf);
                            }

                            NumberFilter n = m_numberFiltersUsed[filterValue];
                            double objToConvertDouble;
                            try
                            {
                                objToConvertDouble = Convert.ToDouble(objToConvert);
                            }
                            catch
                            {
                                return false;
                            }
                            result = result && n.Pass(objToConvertDouble);
                        }
                        else if (typeCode == TypeCode.DateTime)
                        {
                            if (!m_timeFiltersUsed.ContainsKey(filterValue))
                            {
                                TimeFilter tf;
                                IECProperty ecProp = pv.Property;
                                // Lightweight properties are swapped for their heavyweight
                                // property so the time filter can use its converter and
                                // attributes.
                                if (ecProp is LightweightProperty)
                                    ecProp = LightweightHelper.GetHeavyweightProperty(ecProp);
                                if (null != ecProp) //use any dynamically created ECProperties
                                    tf = new TypeConverterTimeFilter(filterValue, converter, ecProp );
                                else //must use filter as built-in in  Time.cs or Factories.cs
                                    tf = new TypeConverterTimeFilter(filterValue);

                                m_timeFiltersUsed.Add(filterValue, tf);
                            }

                            TimeFilter t = m_timeFiltersUsed[filterValue];
                            DateTime objToConvertDateTime;
                            try
                            {
                                objToConvertDateTime = Convert.ToDateTime(objToConvert);
                            }
                            catch
                            {
                                return false;
                            }
                            result = result && t.Pass(objToConvertDateTime);
                        }
                        else
                        {
                            return false;
                        }
                        break;
                }
                // Every column filter is ANDed, so the first failure ends the check.
                if (!result)//if it already failed, no need to check the rest of the filters, the grid
                {           //is only allowing "and"ed filtering
                    return false;
                }
            }
            return result;
        }

        /// <summary>
        /// Determines whether or not the given TypeCode represents a numeric type
        /// </summary>
        /// <param name="typeCode">The type code to test</param>
        /// <returns>True if the type code identifies a numeric type; false otherwise</returns>
        private static bool IsNumericType(TypeCode typeCode)
        {
            return (typeCode == TypeCode.Double) ||
                   (typeCode == TypeCode.SByte) ||
                   (typeCode == TypeCode.Int16) ||
                   (typeCode == TypeCode.UInt16) ||
                   (typeCode == TypeCode.Int32) ||
                   (typeCode == TypeCode.UInt32) ||
                   (typeCode == TypeCode.Int64) ||
                   (typeCode == TypeCode.UInt64) ||
                   (typeCode == TypeCode.Single) ||
                   (typeCode == TypeCode.Decimal);
        }

        /// <summary>
        /// When pass through <see cref="TypeCode"/> is numeric, and the filter has format "[text]*" or "[text]?" or "[text]*[text]" or "[text]?[text]", use stringFilter.
        /// This is to suppor the following cases:
        /// 1. M/Q
        /// 2. Currency.
        /// </summary>
        /// <param name="typeCode">The passthrough <see cref="TypeCode"/> for a property.</param>
        /// <param name="filter">The filter specified.</param>
        /// <returns>True is indicated the filter should be overriden to be a <see cref="TypeCode.String"/> otherwise, false.</returns>
        private static bool OverrideWithStringFilter(TypeCode typeCode, string filter)
        {
            if (IsNumericType(typeCode))
            {
                // For example "1*5" becomes a string filter, while "[1-5]*" stays numeric.
                if (filter.IndexOfAny(new char[] { '*', '?' }) > -1)
                {
                    if (filter.IndexOfAny(new char[] { '[', ']' }) == -1)
                        return true;
                }
            }

            return false;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Gets an enumerable collection of all currently selected indices, which are the index of
        /// the instances/rows in this observer.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<int> SelectedIndices
        {
            get
            {
                if (ReturnedSelectionMode == ReturnedSelectionMode.RowSelection)
                {
                    // Selected rows with no cache item or content element are left out of the
                    // result.
                    foreach (DataGridViewRow row in m_grid.Grid.SelectedRows)
                    {
                        if (!IsEmptyRow(row.Index))
                        {
                            yield return row.Index;
                        }
                    }
                }
                //now check the specific cells
                else if (ReturnedSelectionMode == ReturnedSelectionMode.CellSelection)
                {
                    // Rows are kept unique: a row with several selected cells is yielded once, in
                    // order of first appearance.
                    Dictionary<string, string> rows = new Dictionary<string, string>();
                    foreach (DataGridViewCell cell in m_grid.Grid.SelectedCells)
                    {
                        string index = cell.RowIndex.ToString();
                        if (rows.ContainsKey(index) || IsEmptyRow(cell.RowIndex))
                        {
                            continue;
                        }
                        rows.Add(index, index);
                        yield return cell.RowIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the given row has any property values
        /// </summary>
        /// <param name="rowIndexToCheck">The row index to check</param>
        /// <returns>True if no property values exist in the cache item; False otherwise</returns>
        private bool IsEmptyRow(int rowIndexToCheck)
        {
            CacheItem cacheItem = GetItemFromCache(rowIndexToCheck);
            if (cacheItem == null)
                return true;

            // A row counts as empty when its cache item has no matching element in the pageable
            // container.
            ContentServiceElement element = this.PageableContainer.GetElement(cacheItem.Index);
            if (element == null)
                return true;

            return false;
        }

        /// <summary>
        /// Applies local filters the cache.
        /// </summary>
        /// <param name="cacheItem">The cache item to apply filter to.</param>
        /// <returns>true if add to cache should continue, otherwise false.</returns>
        protected override bool OnAddItemToCache(ref CacheItem cacheItem)
        {
            // Cache items are added without checks when local filtering is off.
            if (!IsLocalFiltering || CheckItemAgainstFilter(cacheItem))
            {
                return true;
            }

            return false;
        }

        protected override void OnColumnLayoutChanging()
        {
            base.OnColumnLayoutChanging();
            this.Grid.FilterVisible = false;
        }

        protected override void OnChangeSetCommitted()
        {
            base.OnChangeSetCommitted();
            m_grid.Grid.Invalidate();
        }

        protected override void OnChangeSetReverted()
        {
            base.OnChangeSetReverted();
            m_grid.Grid.Invalidate();
        }

        protected override void OnBeforeModelLoaded()
        {
            base.OnBeforeModelLoaded();

            // Columns and rows are cleared before a new model loads, together with any earlier
            // error or information bar.
            m_grid.ClearColumns();
            m_grid.ClearRows();
            m_grid.FilterVisible = false;
            m_grid.Grid.IsError = false;
            m_grid.HideInformationBar();
        }

        private void BeforeFilter(object sender, EventArgs e)
        {
            // Checked instances are captured before sort or filter so they can be restored after
            // the grid rebuilds.
            m_checkedInstances = this.CheckedIECInstances;
        }

        private void AfterFilter(object sender, EventArgs e)
        {
            m_setSelectionFromContentGroup = true;

            if (m_checkedInstances == null) return;

            // Restored, then the saved list is emptied so a later restore cannot reapply it. This
            // clears the same list object the setter was given.
            this.CheckedIECInstances = m_checkedInstances;
            m_checkedInstances.Clear();
        }

        protected override void OnCheckBoxChanged(int row, bool check)
        {
            base.OnCheckBoxChanged(row, check);
            m_grid.Grid.InvalidateRow(row);
        }

        protected override void OnModelLoaded()
        {
            base.OnModelLoaded();
            // A new table model is created for every load, so the sort and filter handlers attach
            // to that model only.
            m_grid.TableModel = new ContentGroupTableEditorModel(m_grid.Grid, this);
            (m_grid.TableModel as ISelectableTableEditorModel).BeforeSortAndFilter += new EventHandler(BeforeFilter);
            (m_grid.TableModel as ISelectableTableEditorModel).AfterSortAndFilter += new EventHandler(AfterFilter);
            SetSortGlyphs();
            if (FilterContext.Count > 0)
            {
                m_grid.Filters = FilterContext;
            }
            m_grid.Grid.ClearSelection();
            // Property objects can change between loads, so type codes cached for the old model
            // are dropped.
            m_typeCodeCache.Clear();

            if (!IsValidContentGroup(ModelAdapter.ContentGroup.FieldDisplayInfos))
            {
                // Without valid fields, the row header is shown so the caption in the top-left
                // cell is visible, and the first column is hidden so it cannot cover it.
                m_grid.Grid.RowHeadersVisible = true; //display the character at 0,0 - result of DataGridView.TopLeftHeaderCell.Value
                //avoid having a blank column that covers up the TopLeftHeaderCell caption
                if (m_grid.Grid.Columns.Count > 0)
                    m_grid.Grid.Columns[0].Visible = false;
            }

            //initialize the grid to select the rows corresponding to the indexes of the element in the model (when processing the grid paint event)
            m_setSelectionFromContentGroup = true;
        }

        /// <summary>
        /// Handles when the given count of rows exceeds the amount of memory available
        /// </summary>
        /// <param name="args">The memory validated event arguments</param>
        protected override void OnMemoryValidated(MemoryValidatedEventArgs args)
        {
            //catch some more before-the-base cases;
            if (!args.MemorySufficient)
            {
                // The options menu is built before the base handler runs so it can be reported or
                // replaced by listeners.
                ContextMenuStrip optionsMenu = new ContextMenuStrip();

                //we want to keep the cancel option
                if (null != this.ModelAdapter.Connection && null != this.ModelAdapter.ContentGroup.Queries && 0 < this.ModelAdapter.ContentGroup.Queries.Count)
                {
                    ToolStripMenuItem menuItemModify = new ToolStripMenuItem(LocalizedStrings.ModifySearch);
                    menuItemModify.Name = "ModifySearch";
                    menuItemModify.Image = Resource.Search;
                    menuItemModify.ToolTipText = LocalizedStrings.ModifySearchMenuTooltip;
                    menuItemModify.Click += new EventHandler(infoBar_ModifySearchMenuItem_Click);
                    optionsMenu.Items.Add(menuItemModify);
                }

                args.InsufficientMemoryOptionsMenu = optionsMenu;
            }

            base.OnMemoryValidated(args);

            if (!args.MemorySufficient && !args.Handled)
            {
                // Outside basic-operations mode the grid shows an error state; in that mode an
                // information bar with the options is shown instead.
                if (!EnableBasicOperationsOnly)
                {
                    m_grid.Grid.IsError = true;
                    m_grid.Grid.ErrorMessage = args.ErrorMessage;
                }
                else
                {
                    string message = args.InsufficientMemoryMessage;
                    if (string.IsNullOrEmpty(message))
                    {
                        message = LocalizedStrings.ContentModelObserverGrid_TooManyResults;
                        // The no-options wording is used when the menu is missing or empty, so the
                        // bar does not point to choices that are not there.
                        if (null == args.InsufficientMemoryOptionsMenu || 0 >= args.InsufficientMemoryOptionsMenu.Items.Count)
                        {
                            message = LocalizedStrings.ContentModelObserverGrid_TooManyResults_NoOptions;
                        }
                    }

                    m_grid.ShowInformationBar(message, args.InsufficientMemoryOptionsMenu);
                }
            }
        }

        private void infoBar_ModifySearchMenuItem_Click(object sender, EventArgs e)
        {
            QueryForm qf = new QueryForm(ModelAdapter.Connection, ModelAdapter.ContentGroup.Queries[0]);
            qf.ShowOnlyClassesWithInstances = true;
            qf.ShowSchemaDisplayLabelForConflicts = true;    
            if (DialogResult.OK != qf.ShowDialog())
                return;

            ContentGroup cgNew = new ContentGroup();
            cgNew.Queries = new List<Bentley.EC.Persistence.Query.ECQuery>();
            cgNew.Queries.Add(qf.Query);

            Bentley.Collections.IExtendedParameters extendedParameters = null;
            IContainExtendedParameters icep = ModelAdapter as IContainExtendedParameters;
            if (null != icep)
                extendedParameters = icep.ExtendedParameters;

            // Assigning a new adapter reloads the observer with the edited first query, keeping
            // the page size and extended parameters.
            this.ModelAdapter = new PersistenceServiceContentModelAdapter(cgNew, ModelAdapter.Connection, this.ModelAdapter.PageSize, extendedParameters);
        }

        #endregion

        #region Event Handlers
        void MouseDown(object sender, MouseEventArgs e)
        {
            // Row-selection events are held back between mouse down and mouse up, so a single
            // click raises one event instead of one per intermediate selection change.
            m_suppressRowSelectionChangedEvent = true; //this is to ensure after col header single click, all other selections are removed and do not raised the event

            //set focus so implement a selection (without focus, selection is not displayed without moving the scroll bar around)
            //when shift+click scrolling list, no row header is highlighted ... only a single column is highlighted (and message is as if user dragged mouse pointer over multiple columns)
            m_grid.Grid.Focus();

            DataGridView.HitTestInfo hi = m_grid.Grid.HitTest(e.X, e.Y);

            // Index -1 in the hit test means the row header.
            if (-1 == hi.ColumnIndex) //is a row header
                m_grid.Grid.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            else
            {
                // A left click on a column header, not on a resize edge, picks the selection mode
                // that matches single-click or double-click sorting.
                if (-1 == hi.RowIndex && MouseButtons.Left == e.Button && (sender as DataGridView).Cursor != Cursors.SizeWE)
                {
                    if (AllowSingleClickSorting)
                        m_grid.Grid.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect; //single click sorting, do not want to select an entire column ... false selection event handled
                    else
                        m_grid.Grid.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect; //mouse down/up sorting, select an entire column
                }
            }
        }

        void MouseUp(object sender, MouseEventArgs e)
        {
            m_suppressRowSelectionChangedEvent = false; //done suppressing the row selection changed event
            // If there is no cell selected and if a cell is mouse clicked then
            // set the mouse clicked cell as selected cell.
            // After this change when user selects 'Copy' from context menu,
            // 'Copy will be enabled even if no cell is selected as mouse over another cell instead of mouse clicked cell.
            if ((this.Grid.Grid.SelectedCells.Count == 0) && (this.Grid.Grid.CurrentCell != null))
            {
                // A clicked cell with nothing selected becomes selected, so Copy acts on the cell
                // the user clicked.
                this.Grid.Grid.CurrentCell.Selected = true;
            }
            OnRowSelectionChanged(null); //raises the RowSelectionChanged event
        }

        void Grid_DataError(object sender, EventArgs e)
        {
            // On a grid data error the model is disposed rather than left half-bound.
            this.DisposeModel();
        }

        void GridDisposed(object sender, EventArgs e)
        {
            this.Dispose();
        }

        void ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            PropertyValueColumn propertyValueColumn = e.Column as PropertyValueColumn;
            if (null != propertyValueColumn)
            {
                // Width and frozen state are written back to the field display info so they are
                // kept through later layout changes.
                propertyValueColumn.FieldDisplayInfo.Width = propertyValueColumn.Width;
            }
        }

        void ColumnStateChanged(object sender, DataGridViewColumnStateChangedEventArgs e)
        {
            if (e.StateChanged == DataGridViewElementStates.Frozen)
            {
                PropertyValueColumn propertyValueColumn = e.Column as PropertyValueColumn;
                if (null != propertyValueColumn)
                {
                    propertyValueColumn.FieldDisplayInfo.Frozen = propertyValueColumn.Frozen;
                }
            }
        }

        /// <summary>
        /// This overload of the method returns true if the previously copied string contained any IECProperty.  It
        /// does not return false if an ECProperty cannot be found.
        /// </summary>
        /// <returns>True if any IECProperty exists on the clipboard</returns>
        public override bool CanPasteSpecial()
        {
            return m_copiedProperties.Count > 0;
        }

        /// <summary>
        /// Raises the CheckBoxStateChanged event
        /// </summary>
        /// <param name="e">The CheckBoxEventArgs argument to pass to event listeners</param>
        protected virtual void OnCheckBoxStateChanged(CheckBoxEventArgs e)
        {
            if (null != CheckBoxStateChanged)
            {
                CheckBoxStateChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the RowSelectionChanged event
        /// </summary>
        /// <param name="e">The argument to pass to event listeners</param>
        /// <remarks>
        /// The RowSelectionChanged event is raised only if the observer is not suppressing changed events and the
        ///     number of selected rows changes
        /// </remarks>
        protected virtual void OnRowSelectionChanged(System.EventArgs e)
        {
            //do not even process if this is suppressed
            if (m_suppressRowSelectionChangedEvent)
                return;

            //0:
            //If no cahced version, create and return
            if (null == m_selectedRowIndexes)
            {
                m_selectedRowIndexes = new List<int>();
                return; //we have not initialized the row indexes to our cache
                        //so there has been no true "change to the row selections" and this is the first time
                        //we are updating our cached row indexes
            }

            else
            {
                IDictionary<int, bool> selectedRowIndexes = new Dictionary<int, bool>();
                // A row counts as selected when any of its cells is selected, which also covers
                // whole-row selections.
                foreach (DataGridViewCell selectedCell in m_grid.Grid.SelectedCells)
                {
                    selectedRowIndexes[selectedCell.RowIndex] = true;
                }

                //1:
                //if the number of rows are the same, make sure a selected row is exactly the same
                if (selectedRowIndexes.Count == m_selectedRowIndexes.Count && selectedRowIndexes.Count > 1)
                {
                    //this code is necessary since the user is allowed to select diffent cells within the exact same two rows
                    bool same = true;
                    foreach (int index in m_selectedRowIndexes)
                    {
                        if (!selectedRowIndexes.ContainsKey(index))
                        {
                            same = false;
                            break;
                        }
                    }
                    if (same)//no need to continue...the selection is exactly the same
                        return;
                }

                //2:
                m_selectedRowIndexes = selectedRowIndexes.Keys; //cache these indexes

                if (null != RowSelectionChanged)
                {
                    RowSelectionChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Called by the <see cref="ContentModelObserver.ChangeSetModified"/> method.
        /// </summary>
        /// <remarks>
        /// This updates the grid's rows' modified state which causes the grid to re-paint with
        /// the BentleyKnowledgeModifiedIcon - blue arrow until saved.
        /// </remarks>
        protected internal override void ChangeSetModified(ChangeSet changeSet, IECPropertyValue propValue)
        {
            base.ChangeSetModified(changeSet, propValue);

            // With auto-save and a live connection, every change is committed immediately.
            if (IsAutoSaveEnabled && null != this.ModelAdapter.Connection)
                CommitChangeSet();

            // Only visible rows are repainted, to update the modified marker without redrawing the
            // whole grid.
            for (int itemsDisplayedCount = Grid.Grid.DisplayedRowCount(true), count = 0; count < itemsDisplayedCount; count++)
            {
                int idx = Grid.Grid.FirstDisplayedScrollingRowIndex + count;
                if (IsRowModified(idx) )
                    Grid.Grid.InvalidateRow(idx);
            }
        }

        /// <summary>
        /// Pastes the contents of the clipboard into the selected cells of the controller.
        /// </summary>
        public override void OnPasteSpecialSelectedCells()
        {
            if (EnableBasicOperationsOnly)
            {
                return;
            }

            int numSelectCells = 0;
            if (0 == (numSelectCells = Grid.Grid.GetCellCount(DataGridViewElementStates.Selected)))
                return;

            DataGridViewCell[] selectedCells = new DataGridViewCell[numSelectCells];
            Grid.Grid.SelectedCells.CopyTo(selectedCells, 0);    //Copy currently selected cells into a buffer.
            // Both copy and paste sort the selected cells by row and column, so the Nth pasted
            // cell receives the Nth copied value whatever order the user selected them in.
            Array.Sort(selectedCells, new DataGridViewCellRowColumnIndexComparer()); //Sort cells in the array by location in the grid.

            int copiedPropertyIndex = 0; //use this bookkeeping variable to offset into the properties vector of properties to copy

            foreach (DataGridViewCell cell in selectedCells)//Iterate through each cell.
            {
                //Get corresponding contentItem.

                if (cell.RowIndex < 0 || cell.ColumnIndex < 0)
                    continue;

                if (!(cell.OwningColumn is PropertyValueColumn))
                    continue;

                FeaturePropertyFieldDefinition propFieldDef = (cell.OwningColumn as PropertyValueColumn).FieldDefinition;

                CacheItem item = GetItemFromCache(cell.RowIndex);
                if (null == item)
                    continue;

                IECPropertyValue propVal = propFieldDef.GetPropertyValue(item);
                if (null == propVal || !(propVal.Type is IECPrimitiveType) )
                    continue;


                // Once the copied values run out, the remaining selected cells are left unchanged.
                if(m_copiedProperties.Count <= copiedPropertyIndex)
                    continue;

                //get the right piece of information from the copied properties
                IECPropertyValue copiedPropVal = m_copiedProperties[copiedPropertyIndex];
                copiedPropertyIndex++;  //go the next copied property

                if(null == copiedPropVal || copiedPropVal.IsNull)
                    continue;

                //Get the type this cell expects, and the type of the next element on the clipboard.
                TypeConverterContext ctx1 = GetTypeConverter(propVal);
                TypeConverterContext ctx2 = GetTypeConverter(copiedPropVal);

                // Values are pasted only when both sides use the same type converter instance, or
                // when both have none and share a CLR type code. A single mismatch stops the whole
                // paste; cells already pasted keep their new values.
                if (null == ctx1.TypeConverter || null == ctx2.TypeConverter)
                {
                    if (null == ctx1.TypeConverter && null == ctx2.TypeConverter)
                    {
                        //Just compare if each is a primitive, do comparison is very narrow by NativeType
                        if (!(Type.GetTypeCode((propVal.Type as IECPrimitiveType).NativeCLRType) == Type.GetTypeCode((copiedPropVal.Type as IECPrimitiveType).NativeCLRType)))
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;//do not support pasting if both underlying types do not support TypeConverters
                    }
                }
                else if (ctx1.TypeConverter != ctx2.TypeConverter)
                {
                    return;//do not support pasting if the types do not match
                }

                // A read-only target has still used up one copied value, so later cells stay
                // aligned with the copy order.
                if (propVal.IsReadOnly) //the property is readonly - not much can be done so forget it
                    continue;

                propVal.NativeValue = copiedPropVal.NativeValue;
                OnPropertyValueChanged(propVal);
            }

            Grid.Grid.Invalidate(); //update the grid with the new value...the blue arrow is up since there is one or more new value in changeset
        }

        /// <summary>
        /// Copies the selected cells within the grid into the clipboard.
        /// </summary>
        public override void OnCopySelectedCells()
        {
            if (EnableBasicOperationsOnly)
            {
                return;
            }

            // The clipboard is cleared before the selection check, so copying with nothing
            // selected empties it.
            Clipboard.Clear();
            int numSelectCells = 0;
            if (0 == (numSelectCells = Grid.Grid.GetCellCount(DataGridViewElementStates.Selected)))
                return;

            DataObject d = new DataObject();
            d = Grid.Grid.GetClipboardContent();
            // Text goes to the system clipboard while the typed property values are kept in
            // m_copiedProperties for Paste Special.
            Clipboard.SetDataObject(d);

            //Add IECProperties to the cache to be allowed to be pasted back into the grid
            m_copiedProperties.Clear();

            DataGridViewCell[] selectedCells = new DataGridViewCell[numSelectCells];
            Grid.Grid.SelectedCells.CopyTo(selectedCells, 0);    //Copy currently selected cells into a buffer.
            Array.Sort(selectedCells, new DataGridViewCellRowColumnIndexComparer()); //Sort cells in the array by location in the grid.

            foreach (DataGridViewCell cell in selectedCells)//Iterate through each cell.
            {
                //Get corresponding contentItem.

                if (cell.RowIndex < 0 || cell.ColumnIndex < 0)
                    continue;

                IECInstance lightweightInstance = GetLightweightInstanceFromRowIndex(cell.RowIndex);

                if (null == lightweightInstance)
                    continue;

                string name = cell.OwningColumn.Name;
                // A property missing from the lightweight instance adds null, which keeps the list
                // positions matched to the cells; paste skips null entries.
                m_copiedProperties.Add(lightweightInstance.FindPropertyValue(name, false, false, false));
            }
        }

        /// <summary>
        /// Pastes the contents of the clipboard into the cells which are selected.
        /// </summary>
        public override void OnPasteSelectedCells()
        {
            if (EnableBasicOperationsOnly)
            {
                return;
            }

            if (0 == this.Grid.Grid.GetCellCount(DataGridViewElementStates.Selected))
                return;

            char[] splitToken = { '\r', '\n' };
            char[] quoteToken = { '\t' };

            DataObject d = (DataObject)Clipboard.GetDataObject();
            //First ensure that there is text in the clipboard.
            if (!d.GetDataPresent(DataFormats.Text))
                return;

            //Try to force into a single string.
            string s = String.Empty;
            if (d.GetDataPresent(DataFormats.UnicodeText))
                s = (String)d.GetData(DataFormats.UnicodeText);
            else
                s = (String)d.GetData(DataFormats.Text);

            //Header text is usually included so strip that off.
            if (s.Split(splitToken).Length > this.Grid.Grid.RowCount)
            {
                int header = s.IndexOf("\r\n", System.StringComparison.CurrentCulture);
                if (header >= 0 && s.Length > header + 2)
                    s = s.Substring(header + 2);
            }

            // Blank lines are dropped, so pasted rows map to consecutive grid rows starting at the
            // top-left selected cell.
            string[] rows = s.Split(splitToken, StringSplitOptions.RemoveEmptyEntries);

            //Find the start location keyed off the first highlighted cell.
            int startRow = int.MaxValue;
            int startColumn = int.MaxValue;
            // The paste anchor uses the smallest selected row and the smallest selected column
            // separately, so it can be a cell that is not itself selected.
            foreach (DataGridViewCell cell in Grid.Grid.SelectedCells)
            {
                // Selects the least cell value in selected cells as startrow value.
                if (cell.RowIndex < startRow)
                {
                    startRow = cell.RowIndex;
                }
                if (cell.ColumnIndex < startColumn)
                {
                    startColumn = cell.ColumnIndex;
                }
            }
            //Loop through the exploded rows.
            for (int ri = startRow; ri < Grid.Grid.RowCount; ri++)
            {
                if (rows.Length <= ri - startRow)
                    break;
                string[] strCells = rows[ri - startRow].Split(quoteToken);

                //Obey grid dimensions in case clipboard data is larger.
                if (strCells.Length > this.Grid.Grid.ColumnCount)
                {
                    string[] newCells = new string[strCells.Length - 1];
                    Array.Copy(strCells, 1, newCells, 0, strCells.Length - 1);
                    strCells = newCells;
                }
                //Loop through exploded columns.
                for (int cj = startColumn; cj < Grid.Grid.ColumnCount; cj++)
                {
                    //Bentley TFS#12934 : Do not paste cells if there is no data to paste
                    if (strCells.Length <= cj - startColumn)
                        break;
                    //Bentley TFS#12934 : NULL handling
                    if (null == strCells[cj - startColumn])
                        continue;

                    PropertyValueColumn col = this.Grid.Grid[cj, ri].OwningColumn as PropertyValueColumn;
                    if (null == col)
                    {
                        if (this.Grid.Grid[cj, ri].OwningColumn is DataGridViewCheckBoxColumn)
                        {
                            bool isChecked;
                            // Check box columns accept only "True" or "False" text; anything else
                            // leaves the box unchanged.
                            if (bool.TryParse(strCells[cj - startColumn], out isChecked))
                            {
                                SetCheck(ri, isChecked);
                            }
                        }
                        continue;
                    }

                    FeaturePropertyFieldDefinition propFieldDef = col.FieldDefinition;

                    CacheItem item = GetItemFromCache(ri);
                    if (null == item)
                        continue;

                    IECPropertyValue propVal = propFieldDef.GetPropertyValue(item);
                    if (null == propVal || !(propVal.Type is IECPrimitiveType))
                        continue;

                    if (propVal.IsReadOnly)
                        continue;

                    //Retrieve the cell's converter and use it for conversion (Desktop Platform) (TFS#11192)
                    //The cell could be of a multi-part property type with "units" custom attribute
                    //       int               value( with min/max attribute) 10
                    //       your-defined type value (with text and unit)     10 in          <====
                    TypeConverterContext converterContext = GetTypeConverter(propVal);
                    TypeConverter cellConverter = converterContext.TypeConverter;

                    ECCustomFormatTypeConverter ecTypeConverter = cellConverter as ECCustomFormatTypeConverter;
                    try
                    {
                        if (null != ecTypeConverter)
                        {
                            propVal.NativeValue = ecTypeConverter.ConvertFromString(propVal, null, 0, System.Globalization.CultureInfo.CurrentCulture, strCells[cj - startColumn]);
                            OnPropertyValueChanged(propVal);
                        }
                        else if (null != cellConverter)
                        {
                            propVal.NativeValue = cellConverter.ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, strCells[cj - startColumn]);
                            OnPropertyValueChanged(propVal);
                        }
                        else
                        {
                            propVal.StringValue = strCells[cj - startColumn];
                            OnPropertyValueChanged(propVal);
                        }
                    }
                    catch
                    {
                        //just ignore when a value cell fails to be set due to a bad value shall not affect operations on other cells
                    }
                }
            }

            Grid.Grid.Invalidate(); //update the grid
        }

        /// <summary>
        /// Returns the comparer for the grid sort.
        /// </summary>
        /// <returns>The IComparer.</returns>
        public override IComparer<CacheItem> GetComparer()
        {
            return new GridViewTypeComparer(this);
        }

        /// <summary>
        /// Edits the cells in the grid.
        /// </summary>
        public override void OnEditSelectedCells()
        {
            if (EnableBasicOperationsOnly)
            {
                return;
            }

            if (null != this.BeforeSelectedCellsEdit)
            {
                this.BeforeSelectedCellsEdit(this, EventArgs.Empty);
            }

            try
            {
                if (0 == this.Grid.Grid.GetCellCount(DataGridViewElementStates.Selected))
                    return;

                DataGridViewCell firstCell = Grid.Grid.SelectedCells[0];

                //Ensure all selected cells are from the same column and no selected read only cells
                foreach (DataGridViewCell cell in Grid.Grid.SelectedCells)
                {
                    // Bulk edit needs a single column with no read-only cells; one such cell
                    // cancels the whole edit.
                    if (cell.ColumnIndex != firstCell.ColumnIndex)
                    {
                        string caption = LocalizedStrings.EditPropertyValueForm_Title;
                        string message = LocalizedStrings.EditPropertyValueForm_ErrorCells;
                        RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    if (cell.ReadOnly)
                    {
                        string caption = LocalizedStrings.EditPropertyValueForm_Title;
                        string message = LocalizedStrings.EditPropertyValueForm_ReadOnlyCell;
                        RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }


                DataGridViewSelectedCellCollection selectedCells = Grid.Grid.SelectedCells;
                int numCells = selectedCells.Count;

                //These may not get created on demand.
                //By reference they can be empty and require Add(Count) before setting.
                IECInstance[] instances = new IECInstance[numCells];
                IECPropertyValue[] propertyValues = new IECPropertyValue[instances.Length];
                PropertyValueColumn column = firstCell.OwningColumn as PropertyValueColumn;
                if (null == column)
                {
                    RightToLeftAwareMessageBox.Show(LocalizedStrings.EditPropertyValueForm_ErrorBulkEdit, LocalizedStrings.EditPropertyValueForm_Title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                FieldDisplayInfo field = column.FieldDisplayInfo;
                // Instances are loaded heavyweight, while property values come from cache items;
                // with no cache item that slot stays null.
                ECSession session = column.Observer.PageableContainer.Session;
                for (int i = 0; i < numCells; i++)
                {
                    DataGridViewCell cell = selectedCells[i];
                    CacheItem item = GetItemFromCache(cell.RowIndex);

                    instances[i] = GetHeavyweightInstanceFromRowIndex(cell.RowIndex);
                    if (null != item)
                        propertyValues[i] = column.FieldDefinition.GetPropertyValue(item);
                }

                EditPropertyValueForm form = null;
                // Building the form throws when an instance indexer gives back null, so the edit
                // is abandoned with a message instead.
                try
                {
                    form = new EditPropertyValueForm(propertyValues, session, field, instances);
                }
                catch (Exception ex)
                {
                    //Handle an instance where the
                    //"instance[prop] = null" out of an indexer is returned.
                    HandlingPolicy.Apply(LocalizedStrings.ContentModelObserverGrid_EditFormError, ex, HandlingPolicy.Names.LastChance);
                    return;
                }

                if (form.ValidContext)
                {
                    // Saves the auto-save setting to put back after the dialog closes.
                    bool dataIsLoaded = this.IsAutoSaveEnabled;
                    //0:
                    foreach (IECInstance instance in instances)
                        this.PageableContainer.AddToChangeSet(instance);

                    //1:
                    //Auto save causes the change set to get reset, hence the modified values (that are edited) would not be the
                    //modified values in the EditFormToMultiInstancePropertyCollection grid and the user can no longer discard changes from that grid UI.
                    if (!this.IsAutoSaveEnabled)
                    {
                        form.ShowClose();
                    }
                    // Auto-save is off while the dialog is open, because committing would reset
                    // the change set and the form could no longer discard edits.
                    this.IsAutoSaveEnabled = false;

                    //2:
                    DialogResult dialogResult = form.ShowDialog();
                    this.IsAutoSaveEnabled = dataIsLoaded;

                    if (DialogResult.OK == dialogResult)
                    {
                        // With auto-save on, OK commits and cancel reverts; without it, the edits
                        // stay pending for an explicit save or discard.
                        if (this.IsAutoSaveEnabled)//CommitChanges() will automatically get called when AutoSaving. Specifically, this handles when 
                            CommitChangeSet();//the edit form was invoked by right click to modify grid
                    }
                    else //shall only revert when  the form was invoked by UI and is yet cool for discarding
                    {
                        if (this.IsAutoSaveEnabled)
                            this.RevertChangeSet();
                    }

                }
                else
                {
                    string caption = LocalizedStrings.EditPropertyValueForm_Title;
                    string message = LocalizedStrings.EditPropertyValueForm_ErrorBulkEdit;
                    RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            finally
            {
                // AfterSelectedCellsEdit is raised on every path, including early returns, so it
                // always pairs with BeforeSelectedCellsEdit.
                if (null != this.AfterSelectedCellsEdit)
                {
                    this.AfterSelectedCellsEdit(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Finds a string occurence in the grid.
        /// </summary>
        /// <param name="findExpression">The string to find.</param>
        /// <param name="searchSelectedCells">Whether only the selected cells should be searched</param>
        /// <param name="ignoreCase">Whether to ignore case in the search</param>
        /// <param name="searchEntireCellContents">True if no search hit is allowed that does not occur at the start of the cell's value, always false when <paramref name="searchSeletedCells"/> is true</param>
        protected override void OnFindNext(string findExpression, bool searchSelectedCells, bool ignoreCase, bool searchEntireCellContents)
        {
            FindNext(findExpression, searchSelectedCells, ignoreCase, searchEntireCellContents, true);
        }

        private void FindNext(string findExpression, bool searchSelectedCells, bool ignoreCase, bool searchEntireCellContents, bool showNotFoundMessage)
        {
            // The search starts after the current cell, so repeating a find moves on instead of
            // finding the same cell again.
            DataGridViewCell cell = FindCell(GetNextCell(Grid.Grid.CurrentCell), findExpression, searchSelectedCells, ignoreCase, searchEntireCellContents);
            if (null != cell) //found
            {
                if (searchSelectedCells) //preserve prior selection and adding
                {
                    //Selection mode forces row selection ... make into a build in matrix selector (set multiple cells--not rows)
                    DataGridViewSelectedCellCollection prevSelectedCells = this.Grid.Grid.SelectedCells;

                    cell.Selected = true;
                    // Setting CurrentCell scrolls the match into view and can change the
                    // selection, so the earlier cells are reselected afterwards.
                    Grid.Grid.CurrentCell = cell; //forces the scroll to occur

                    foreach (DataGridViewCell selCell in prevSelectedCells)
                    {
                        selCell.Selected = true;
                    }
                }
                else
                {
                    //Selection mode forces row selection ... make into a build in matrix selector (no rows, just cells)
                    //so that any multiple selections are reserved
                    Grid.Grid.ClearSelection();
                    Grid.Grid.CurrentCell = cell; //forces the scroll to occur
                }
            }
            else
            {
                if (showNotFoundMessage)
                {
                    string caption = LocalizedStrings.FindReplaceForm_Title;
                    string message = LocalizedStrings.FindReplaceForm_NotFound;
                    RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Replaces a string occurence in the grid.
        /// </summary>
        /// <param name="searchString">The search string.</param>
        /// <param name="replaceString">The replacement string.</param>
        /// <param name="ignoreCase">Whether to ignore case in the search and text replace.</param>
        /// <param name="searchEntireCellContents">Whether the cell contents must exactly match the <paramref name="searchString"/>;
        /// if true, the search string is modified internally to enforce this</param>
        protected override void OnReplaceString(string searchString, string replaceString, bool ignoreCase, bool searchEntireCellContents)
        {
            ReplaceCellEx(Grid.Grid.CurrentCell, searchString, replaceString, ignoreCase, searchEntireCellContents);
        }

        /// <summary>
        /// Replaces all occurences of a search string with the specified replacement string.
        /// </summary>
        /// <param name="searchString">The string to find.</param>
        /// <param name="replaceString">The text to replace with.</param>
        /// <param name="searchSelectedCells">Whether only the selected cells should be searched</param>
        /// <param name="ignoreCase">Whether to ignore case in the search and text replace.</param>
        /// <param name="searchEntireCellContents">Whether the cell contents must exactly match the <paramref name="searchString"/>;
        /// if true, the search string is modified internally to enforce this</param>
        protected override void OnReplaceAll(string searchString, string replaceString, bool searchSelectedCells, bool ignoreCase, bool searchEntireCellContents)
        {
            int replaceCount = ReplaceAll(searchString, replaceString, searchSelectedCells, ignoreCase, searchEntireCellContents);
            if (-1 != replaceCount)
            {
                string caption = LocalizedStrings.FindReplaceForm_Title;
                string message = string.Format(LocalizedStrings.FindReplaceForm_TotalReplaced, replaceCount);
                RightToLeftAwareMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// This method is called when the observer wants to change the selected row.
        /// </summary>
        /// <param name="rowIndex">The index of the row to select</param>
        protected override void SelectRow(int rowIndex)
        {
            List<int> indexesToSelect = new List<int>();
            indexesToSelect.Add(rowIndex);
            SelectRows(indexesToSelect);
        }

        /// <summary>
        /// This method is called when the observer wants to change the selected rows.
        /// </summary>
        /// <remarks>
        /// This is a very special use case for <see cref="ContentModelObserverGrid"/> as it is meant
        /// to intentionally select ONLY the very first column, and ONLY the specified rows when setting rows.  
        /// The intention is so that the <see cref="ContentModelObserver.SelectedIndicesCount"/> will return this correct
        /// number of rows when the user click on a checkbox manually.  Hence, In the model this observer is bound to
        /// there will be exactly ONE column header that is selected and the row indexes selected.
        /// </remarks>
        /// <param name="indexesToSelect">The indexes that should be selected</param>
        protected override void SelectRows(ICollection<int> indexesToSelect)
        {
            //for this grid, select only the first column's header and the intersecting selected rows
            //Need to maintain the check box so always show the appropriate rows selected
            m_grid.Grid.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;

            m_grid.Grid.ClearSelection();
            if (null == indexesToSelect || 0 >= indexesToSelect.Count)
                return;

            // The current cell moves to the first cell of the top requested row, which also
            // scrolls it into view. Each index must be a valid row or the indexer throws.
            DataGridViewRow topRow = m_grid.Grid.Rows[indexesToSelect.Min()];
            if (null != topRow.Cells && 0 < topRow.Cells.Count)
                m_grid.Grid.CurrentCell = topRow.Cells[0];

            foreach (int indexToSelect in indexesToSelect)
            {
                m_grid.Grid.Rows[indexToSelect].Selected = true;
            }
        }

        public override void SetFields(List<FieldDisplayInfo> fieldDisplayInfos)
        {
            try
            {
                if (null != this.SuspendSelectionChangeEvents)
                    this.SuspendSelectionChangeEvents(this, EventArgs.Empty);

                List<int> selectedRows = null;
                SortedDictionary<int, List<string>> selectedRowsAndCells = null;
                // Selection is saved by row index and column name, so cells are restored by name
                // after the columns are rebuilt.
                GetSelection(ref selectedRowsAndCells, ref selectedRows);

                base.SetFields(fieldDisplayInfos); //The observer sets its fields to the given collection

                // When neither rows nor cells were selected, only the resume event runs, from the
                // finally block.
                if (0 >= selectedRowsAndCells.Count && 0 >= selectedRows.Count)
                    return;//Nothing to do, no selection

                //We would like to resume the selection as it was before the new set of fields was created
                SetSelection(selectedRowsAndCells, selectedRows); //The observer needs to reset the selection
            }
            finally
            {
                if (null != this.ResumeSelectionChangeEvents)
                    this.ResumeSelectionChangeEvents(this, EventArgs.Empty);
            }
        }

        private void GetSelection(ref SortedDictionary<int, List<string>> selectedRowsAndCells, ref List<int> selectedRows)
        {
            if (null == selectedRowsAndCells)
                selectedRowsAndCells = new SortedDictionary<int, List<string>>();

            if (null == selectedRows)
                selectedRows = new List<int>();

            if (this.ReturnedSelectionMode == ReturnedSelectionMode.RowSelection)
            {
                foreach (DataGridViewRow row in m_grid.Grid.SelectedRows)
                {
                    selectedRows.Add(row.Index);
                }
            }
            else //ReturnedSelectionMode.CellSelection != this.ReturnedSelectionMode
            {
                //Interleafing signlar row indexes with row indexes that contain selected cells not as a result of row index selection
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
                            //Cell selected but no row (header) selected ... this cell may not be in other rows
                            if (!selectedRowsAndCells.ContainsKey(cell.RowIndex))
                            {
                                selectedRowsAndCells.Add(cell.RowIndex, new List<string>());
                            }
                            selectedRowsAndCells[cell.RowIndex].Add(cell.OwningColumn.Name);
                        }
                    }
                }

                //The same set of rows selected and rows with selected cells may be interleafed and overlap
                foreach (int selectedRow in selectedRows)
                {
                    if (selectedRowsAndCells.ContainsKey(selectedRow))
                        selectedRowsAndCells.Remove(selectedRow);//remove more general selection information (i.e. completely selected rows)
                }
            }
        }

        private void SetSelection(SortedDictionary<int, List<string>> selectedRowsAndCells, List<int> selectedRows)
        {
            //2-3:
            if (null == selectedRowsAndCells || 0 >= selectedRowsAndCells.Count)
            {
                if (null == selectedRows || 0 >= selectedRows.Count)//If we get here, this line should not be hit!
                    return;
            }

            if (null == selectedRowsAndCells)
                selectedRowsAndCells = new SortedDictionary<int, List<string>>();

            if (null == selectedRows)
                selectedRows = new List<int>();

            // Rows are sorted so the first entry is the topmost selected row.
            selectedRows.Sort();

            //0:
            m_grid.Grid.CurrentCell = null;

            //1:
            DataGridViewCell firstcell = null;
            
            if (0 < selectedRowsAndCells.Count)
            {
                foreach (KeyValuePair<int, List<string>> indexAndStrings in selectedRowsAndCells)
                {
                    if (0 < indexAndStrings.Value.Count)
                    {
                        DataGridViewRow firstrow= Grid.Grid.Rows[indexAndStrings.Key];
                        // Column names are sorted by text, so the anchor is the alphabetically
                        // first of the saved columns, not the leftmost on screen.
                        indexAndStrings.Value.Sort();
                        if (m_grid.Grid.Columns.Contains(indexAndStrings.Value[0]))
                            firstcell = firstrow.Cells[ indexAndStrings.Value[0]];
                    }
                    if (null != firstcell)
                        break;
                }
            }

            //2:
            if (0 < selectedRows.Count)
            {
                // The anchor is whichever comes first in the grid: the top fully selected row or
                // the row of the first cell entry.
                if (null == firstcell || selectedRows[0] < firstcell.RowIndex)
                {
                    DataGridViewRow firstrow = m_grid.Grid.Rows[ selectedRows[0]];
                    if (0 < firstrow.Cells.Count)
                        firstcell = firstrow.Cells[0];
                }
            }

            //3:
            if(null != firstcell)
                m_grid.Grid.CurrentCell = firstcell;

            //4:
            foreach (int selectedRow in selectedRows)
            {
                m_grid.Grid.Rows[selectedRow].Selected = true;
            }

            //5:
            foreach (KeyValuePair<int, List<string>> idStr in selectedRowsAndCells)
            {
                if (0 <= idStr.Key)
                {
                    DataGridViewRow row = Grid.Grid.Rows[idStr.Key];

                    // Rows that are already fully selected skip the per-cell pass.
                    if (!row.Selected)
                    {
                        foreach (string strCellName in idStr.Value)
                        {
                            if (Grid.Grid.Columns.Contains(strCellName))
                                row.Cells[strCellName].Selected = true;
                        }
                    }
                }
            }

            //6:
            if (null != firstcell && 0 <= firstcell.RowIndex && null != firstcell.OwningRow && !firstcell.OwningRow.Displayed)
            {
                m_grid.Grid.FirstDisplayedScrollingRowIndex = firstcell.RowIndex;
            }
        }

        private void GetSelectedInstancesAndProperties(ref SortedDictionary<int, List<string>> selectedInstancesAndProperties, ref List<int> selectedInstances)
        {
            if (null == selectedInstancesAndProperties)
                selectedInstancesAndProperties = new SortedDictionary<int, List<string>>();

            if (null == selectedInstances)
                selectedInstances = new List<int>();

            if (this.ReturnedSelectionMode == ReturnedSelectionMode.RowSelection)
            {
                foreach (DataGridViewRow row in m_grid.Grid.SelectedRows)
                {
                    CacheItem item = GetItemFromCache(row.Index);
                    if (null != item)
                    {
                        // Unlike GetSelection, these entries use instance indexes from the cache,
                        // so they survive a reorder by the sort.
                        selectedInstances.Add(item.Index);
                    }
                }
            }
            else //ReturnedSelectionMode.CellSelection != this.ReturnedSelectionMode
            {
                //Interleafing signlar row indexes with row indexes that contain selected cells not as a result of row index selection
                foreach (DataGridViewCell cell in Grid.Grid.SelectedCells)
                {
                    CacheItem item = GetItemFromCache(cell.RowIndex);
                    if (null != item)
                    {
                        if (!selectedInstances.Contains(item.Index))
                        {
                            if (cell.OwningRow.Selected)
                            {
                                selectedInstances.Add(item.Index);
                            }
                            else
                            {
                                //Cell selected but no row (header) selected ... this cell may not be in other rows
                                if (!selectedInstancesAndProperties.ContainsKey(item.Index))
                                {
                                    selectedInstancesAndProperties.Add(item.Index, new List<string>());
                                }
                                selectedInstancesAndProperties[item.Index].Add(cell.OwningColumn.Name);
                            }
                        }
                    }
                }

                //The same set of rows selected and rows with selected cells may be interleafed and overlap
                foreach (int index in selectedInstances)
                {
                    if (selectedInstancesAndProperties.ContainsKey(index))
                        selectedInstancesAndProperties.Remove(index);//remove more general selection information (i.e. completely selected rows)
                }
            }
        }

        protected override void OnReadOnlyTextColorChanged()
        {
            Grid.Grid.Refresh();
        }
        #endregion

        internal override int ApplyFilters()
        {
            // Local filtering is NOT the same as having a single search class that can be filtered
            // on the server side using where criteria. One filter and no classes in the search
            // need to be checked at run time... nothing can be done now since they may be 
            // dynamically added after the observer is already bound.
            if (this.IsLocalFiltering || 0 == ModelAdapter.ContentGroup.Queries.Count || 1 != ModelAdapter.ContentGroup.Queries[0].SearchClasses.Count)
            {
                return this.PopulateCacheWithAllResults(true);
            }

            //Check to see if the unsaved edits should be preserved
            if (!this.HandleUnsavedEdits(LocalizedStrings.ContentModelControllerGrid_RefreshPrompt, LocalizedStrings.ContentModelControllerGrid_ECGrid))
            {
                //Return the observer's original count
                return PageableContainer.Count;
            }

            ECQuery query = ModelAdapter.ContentGroup.Queries[0];

            try
            {
                //Remove any filters previously applied to the query
                ContentModelObserver.RemoveFiltersFromQuery(query);

                foreach (KeyValuePair<string, TableEditorFilterContext> column in FilterContext)
                {
                    PropertyValueColumn pvCol = Grid.Grid.Columns[column.Key] as PropertyValueColumn;
                    if (pvCol == null ||
                        pvCol.FieldDefinition == null ||
                        !pvCol.Visible)
                    {
                        continue;  //there are entirely open columns which can not be filtered and some columns that only contain property values for derived class instances which should be ignored
                    }

                    // The property is looked up on the single search class by the column's
                    // accessor; columns not on that class are skipped.
                    IECProperty property = query.SearchClasses[0].Class[pvCol.FieldDefinition.FieldDisplayInfo.PropertyAccessor];
                    if (null == property)
                        continue;

                    string filterValue = column.Value.Value.ToString();
                    TypeCode typeCode = ContentModelObserverGrid.GetTypeCodeForFiltering(property);

                    if (TypeCode.Empty == typeCode)
                        continue;

                    //Pass the effective type code TO ECObjects.TABLE
                    switch (typeCode)
                    {
                        case TypeCode.Object: //shouldn't this be forbidden in GetTypeCodeForFiltering
                        case TypeCode.Boolean:
                        case TypeCode.String:
                            WhereCriteria whereCriteriaForString = QueryHelper.CreateWhereCriteriaForStringFilter(property, filterValue);
                            //The filter wildcard may have resulted in a complete match being provided and a new where clause was not
                            //necessary to use to filter ... do not need to bother to append a where clause to produce an identical query
                            if (0 == whereCriteriaForString.Count)
                                break;

                            //Otherwise, there was something filtering that will limit the result set so add this new where criterion
                            int addedIndex = query.WhereClause.Add(whereCriteriaForString);

                            //As long as we were able to add this criterion and it was not added directly to the front
                            if (0 != addedIndex && addedIndex < query.WhereClause.Count)
                            {
                                //We "and" it since the default behavior for where clauses when parsing a query is to "or" each additional where clause and "and" after any ';'
                                query.WhereClause.SetLogicalOperatorBefore(addedIndex, LogicalOperator.AND);
                            }

                            break;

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
                            // A DateTime column builds a time filter; every other type code in
                            // this group builds a numeric one.
                            WhereCriteria whereCriteriaForNonString = ContentModelObserverGrid.CreateWhereCriteriaForNonStringFilter(property, filterValue, !(TypeCode.DateTime == typeCode));

                            //The filter wildcard may have resulted in a complete match being provided and a new where clause was not
                            //necessary to use to filter ... do not need to bother to append a where clause to produce an identical query
                            if (0 == whereCriteriaForNonString.Count)
                                break;

                            //Otherwise, there was something filtering that will limit the result set so add this new where criterion
                            int addedNonStringIndex = query.WhereClause.Add(whereCriteriaForNonString);

                            //As long as we were able to add this criterion and it was not added directly to the front
                            if (0 != addedNonStringIndex && addedNonStringIndex < query.WhereClause.Count)
                            {
                                //We "and" it since the default behavior for where clauses when parsing a query is to "or" each additional where clause and "and" after any ';'
                                query.WhereClause.SetLogicalOperatorBefore(addedNonStringIndex, LogicalOperator.AND);
                            }
                            break;

                        default:
                            break;
                    }
                }
                ContentServicePageableContainer model = GetModel();
                if(null != model)
                {
                    // When memory is not enough for the new results, the new model is disposed and
                    // 0 is returned; the previous container stays in place.
                    if (false == PerformMemoryValidation(model))
                    {
                        model.Dispose();
                        return 0;
                    }
                    this.PageableContainer = model;
                    this.InitializeCache();
                }
                else
                {
                    return 0;
                }
            }
            finally
            {
                // Filter terms are always removed from the shared query so later loads start
                // unfiltered.
                ContentModelObserver.RemoveFiltersFromQuery(query);
            }
            return (null == this.PageableContainer) ? 0 : this.PageableContainer.Count;
        }

        #region ISelectFields

        /// <summary>
        /// gets the default count of the number of rows selected
        /// </summary>
        public override int SelectedIndicesCount
        {
            get
            {
                if (ReturnedSelectionMode.RowSelection == this.ReturnedSelectionMode)
                {
                    //Call base method to get indexes
                    int count = 0;
                    // Fully selected rows that have no content element are not counted.
                    foreach (DataGridViewRow row in m_grid.Grid.SelectedRows)
                    {
                        if (!IsEmptyRow(row.Index))//TFS# 11185 PerformanceImprovement:
                        {                          //Even though there is a selected whole row, this row has no valid data
                            count++;               //(at content level, this has an approximate equivalent in the query level)
                        }
                    }
                    return count;
                }
                else
                    return General.CollectionHelper.CountEnumerator(SelectedIndices.GetEnumerator());
            }
        }
        #endregion

    }
}
