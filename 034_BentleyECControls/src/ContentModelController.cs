/*
 * Builds the context menus and export flow for a grid-style content view, delegating the actual
 * data work to a ContentModelObserver held for the controller's lifetime. The Add…MenuItems
 * helpers each append one group of ToolStripMenuItems to a caller-supplied strip and wire each
 * item to a private callback. Each callback reads back what the builder stored in the item's Tag,
 * Name or Text and forwards it to the observer. The builders read observer state such as
 * EnableBasicOperationsOnly, IsReadOnly, SortOrder and ClassFilters each time they are called, so
 * a menu reflects the state at the moment it is built. Column indices passed in are positions
 * among visible columns only, and -1 means no column or row was hit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.View;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.UI.Controls.WinForms;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem;
using Bentley.ECObjects.Schema;
using Bentley.General.Excel;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Derive from this class to customize the content model behavior
    /// </summary>
    public abstract class ContentModelController
    {
        /// <summary>
        /// Gates the Modify Search menu item; set from the constructor's allowNewQuery argument and
        /// changeable later through AllowQueryFormDisplay.
        /// </summary>
        private bool m_allowQueryFormDisplay;
        /// <summary>
        /// App-setting key read by AddPropertiesMenuItem; the two Properties items appear only when
        /// this setting exists and converts to true.
        /// </summary>
        private const string CONFIG_PROPERTIES = "GridShowProperties";
        /// <summary>
        /// Key under which the observer is placed in command argument sets, so executed commands
        /// can reach the grid that raised them.
        /// </summary>
        public const string OBSERVER = "Observer";

        /// <summary>
        /// Every member below dereferences this without a null check, so it must be set for the
        /// controller to work; it is assigned only in the constructor.
        /// </summary>
        private ContentModelObserver m_observer;
        /// <summary>
        /// Upper limit on the number of column entries in the Show/Hide submenu; default 15.
        /// </summary>
        private Int32 m_maxMenuItems = 15;
        /// <summary>
        /// Compared by exact, case-sensitive string to choose the preselected Save dialog filter;
        /// any unrecognised value falls back to CSV.
        /// </summary>
        private String m_defaultExportFileExtension = "csv";
        /// <summary>
        /// When false, AddClassFilterMenuItems adds nothing.
        /// </summary>
        private Boolean m_allowFilterByClass = true;

        /// <summary>
        /// Constructor a ContentModelController
        /// </summary>
        public ContentModelController(ContentModelObserver observer, bool allowNewQuery)
        {
            // Stored as given; the controller never replaces the observer, while ShowQueryForm
            // replaces the observer's ModelAdapter.
            m_observer = observer;
            m_allowQueryFormDisplay = allowNewQuery;
        }

        /// <summary>
        /// Read-only; all menu builders and callbacks route their work through this instance.
        /// </summary>
        public ContentModelObserver Observer
        {
            get { return m_observer; }
        }

        /// <summary>
        /// Caps only the Show/Hide column submenu; items skipped because they disallow show/hide do
        /// not count toward it.
        /// </summary>
        public Int32 MaxClassMenuItems
        {
            get { return m_maxMenuItems; }
            set { m_maxMenuItems = value; }
        }

        /// <summary>
        /// Checked each time the Modify Search item is built, so changing it affects the next menu
        /// only.
        /// </summary>
        public Boolean AllowQueryFormDisplay { get { return m_allowQueryFormDisplay; } set { m_allowQueryFormDisplay = value; } }

        /// <summary>
        /// Expected values are extensions without a dot, such as "xlsx"; see
        /// GetExportFileFilterIndex.
        /// </summary>
        public String DefaultExportFileExtension { get { return m_defaultExportFileExtension; } set { m_defaultExportFileExtension = value; } }

        /// <summary>
        /// Export content to a file
        /// </summary>
        public void ExportContent()
        {
            // Basic-only mode exits silently, unlike the disabled case below, which tells the user
            // why nothing happens.
            if (Observer.EnableBasicOperationsOnly)
                return;
            
            // Either flag blocks export to a file; DisableExportFunctionality also removes the
            // Copy item in AddCopyMenuItems.
            if (Observer.DisableExportFunctionality || Observer.DisableExportToFileFunctionality)
            {
                // The error box is modal, so the method returns only after the user dismisses it.
                RightToLeftAwareMessageBox.Show(LocalizedStrings.Export_Disabled, LocalizedStrings.Export, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The connection may stay null when there is no model adapter; the export event is
            // still raised with null.
            Bentley.ECSystem.Repository.RepositoryConnection repositoryConnection = null;
            if (Observer != null && Observer.ModelAdapter != null)
            {
                repositoryConnection = Observer.ModelAdapter.Connection;
            }

            // Trigger export event that other functionality can hook into.
            ExportEvent evt = new ExportEvent(repositoryConnection, this);
            // Default flags are used; the first Trigger argument is passed as false.
            Bentley.ECSystem.Extensibility.EventHookManager.TriggerEventFlags triggerFlags = new Bentley.ECSystem.Extensibility.EventHookManager.TriggerEventFlags();
            // Hooked handlers run before any dialog appears, so they can take over the export
            // completely.
            evt.Trigger(false, triggerFlags);
            // A handler that either handled or cancelled the event suppresses the built-in save
            // dialog.
            if (evt.Handled || evt.Cancel)
                return;
            
            // The dialog is created fresh on each export.
            var saveFileDialog = new SaveFileDialog();
            // The Excel filter list and a preselected entry are offered only when Excel is
            // detected; otherwise only the CSV filter is shown and FilterIndex keeps its default.
            if (ExcelApplication.IsExcelInstalled())
            {
                saveFileDialog.Filter = LocalizedStrings.Export_FileOpenFilter;
                // FilterIndex is 1-based, so the numbers from GetExportFileFilterIndex only pick
                // the intended entry if Export_FileOpenFilter lists CSV first and then the Excel
                // formats in that order.
                saveFileDialog.FilterIndex = GetExportFileFilterIndex();
            }
            else
            {
                saveFileDialog.Filter = LocalizedStrings.Export_FileOpenFilter_CSV;
            }

            

            // Nothing is written when the user cancels the dialog.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The chosen path is handed to the observer, which performs the write; the
                // controller does no file I/O itself.
                Observer.ExportContent(saveFileDialog.FileName, true);
            }
        }

        #region Events
        /// <summary>
        /// Fires when the a menu should be populated for a column.
        /// </summary>
        public event EventHandler<MenuEventArgs> ColumnMenuRequested;

        /// <summary>
        /// Fires when the a menu should be populated for a cell.
        /// </summary>
        public event EventHandler<MenuEventArgs> CellMenuRequested;

        /// <summary>
        /// Fires when the a menu should be populated for a row header.
        /// </summary>
        public event EventHandler<MenuEventArgs> RowHeaderMenuRequested;
        
        /// <summary>
        /// Raised by OnSelectionChanged with EventArgs.Empty.
        /// </summary>
        public event EventHandler<EventArgs> SelectionChanged;
        
        /// <summary>
        /// ColumnClick carries -1 as the row index, because a column header has no row.
        /// </summary>
        public event EventHandler<ClickEventArgs> ColumnClick;
        public event EventHandler<ClickEventArgs> CellClick;
        public event EventHandler<ClickEventArgs> RowHeaderClick;

        /// <summary>
        /// Raised through OnCheckBoxClicked with the row index and the new check state.
        /// </summary>
        public event EventHandler<CheckBoxEventArgs> CheckBoxClicked;

        /// <summary>
        /// SearchFormDisplaying fires before the query form is shown modally, so subscribers can
        /// adjust the form; SearchFormDisplayed fires after it closes, whatever the dialog result.
        /// </summary>
        public event EventHandler<SearchFormEventArgs> SearchFormDisplaying;
        public event EventHandler<SearchFormEventArgs> SearchFormDisplayed;

        /// <summary>
        /// Virtual so derived controllers can add behaviour; the base version does nothing when
        /// there are no subscribers.
        /// </summary>
        protected virtual void OnCheckBoxClicked(int row, bool check)
        {
            if (CheckBoxClicked != null)
                CheckBoxClicked.Invoke(this, new CheckBoxEventArgs(row, check));
        }
        #endregion

        /// <summary>
        /// Virtual so a derived controller can map grid column positions differently; the base
        /// version indexes the visible-only list, so index 2 is the third visible field, not the
        /// third defined field.
        /// </summary>
        protected virtual FieldDisplayInfo GetVisibleColumn(int columnIndex)
        {
            // VisibleColumns is rebuilt on each access, and an index past its end throws
            // ArgumentOutOfRangeException from the list indexer.
            return VisibleColumns[columnIndex];
        }

        #region UI Updating Methods
        /// <summary>
        /// Notifies the Controller that the selection has changed.
        /// </summary>
        protected void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// These raisers copy nothing from the event and pass the controller itself as sender.
        /// </summary>
        protected void OnColumnClick(int columnIndex, MouseEventArgs mouseArgs)
        {
            if (ColumnClick != null)
                ColumnClick(this, new ClickEventArgs(-1, columnIndex, mouseArgs));
        }

        protected void OnCellClick(int rowIndex, int columnIndex, MouseEventArgs mouseArgs)
        {
            if (CellClick != null)
                CellClick(this, new ClickEventArgs(rowIndex, columnIndex, mouseArgs));
        }

        protected void OnRowHeaderClick(int rowIndex, int columnIndex, MouseEventArgs mouseArgs)
        {
            if (RowHeaderClick != null)
                RowHeaderClick(this, new ClickEventArgs(rowIndex, columnIndex, mouseArgs));
        }

        /// <summary>
        /// Unlike the click raisers, the menu raisers forward the caller's sender and args
        /// unchanged, so subscribers can add items to the same menu.
        /// </summary>
        protected void OnColumnMenuRequested(object sender, MenuEventArgs e)
        {
            if (ColumnMenuRequested != null)
                ColumnMenuRequested(sender, e);
        }

        protected void OnCellMenuRequested(object sender, MenuEventArgs e)
        {
            if (CellMenuRequested != null)
                CellMenuRequested(sender, e);
        }

        protected void OnRowHeaderMenuRequested(object sender, MenuEventArgs e)
        {
            if (RowHeaderMenuRequested != null)
                RowHeaderMenuRequested(sender, e);
        }

        #region Menu Customization
        /// <summary>
        /// Asks the abstract-UI command manager for commands registered against the clicked
        /// column's FieldDisplayInfo and appends them to the menu.
        /// </summary>
        protected void AddColumnsCustomMenuItems(ContextMenuStrip menuStrip, int columnIndex)
        {
            // -1 means the click was not on a column, so no column commands apply.
            if (columnIndex == -1)
                return;
            FieldDisplayInfo visibleColumn = GetVisibleColumn(columnIndex);
            // Only a derived GetVisibleColumn override can yield null here; it is reported through
            // the throwing policy instead of being skipped.
            if(visibleColumn == null)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException("FieldDisplayInfo was not found."));
            // The argument set carries the observer plus the observer's own extended parameters,
            // so command providers can inspect the grid.
            Bentley.Collections.IExtendedParameters commandArgs = CreateExtendedParameters();
            AUICommandManager cmdSvc = AUICommandManager.GetInstance();
            AUICommandItemList cmdSpecs = cmdSvc.GetCommandItems(Observer.PageableContainer.Session, visibleColumn, commandArgs);
            // A null list means no commands, and the menu is left unchanged, without a separator.
            if (cmdSpecs == null)
                return;
            // The separator is added only when earlier items exist, so a menu never starts with
            // one.
            if (menuStrip.Items.Count > 0)
                menuStrip.Items.Add(new ToolStripSeparator());
            // Every generated item is routed to CommandMenuItemClick, which executes the command
            // on click.
            ECMenuHelper.AddMenuItems(menuStrip, cmdSpecs, new EventHandler(CommandMenuItemClick));
        }

        /// <summary>
        /// Chooses what the cell commands are offered for from the selection size: one selected row
        /// gives commands for that row's item, and two or more give commands for the observer as a
        /// whole.
        /// </summary>
        protected void AddCellCustomMenuItems(ContextMenuStrip menuStrip, int rowIndex)
        {            
            if (rowIndex == -1)
                return;

            // The enumerator is stepped by hand so the code can tell one selected index from
            // several without counting the whole sequence.
            IEnumerator<int> enumerator = Observer.SelectedIndices.GetEnumerator();
            int selectedItemCount = Observer.SelectedDisplayItemsCount;
            // Both the count and the enumerator must show a selection; either being empty leaves
            // the menu unchanged.
            if (selectedItemCount == 0)
                return;

            if (!enumerator.MoveNext())
                return;

            AUICommandManager cmdSvc = AUICommandManager.GetInstance();
            AUICommandItemList cmdSpecs = null;

            // The first selected index is kept; a second successful MoveNext means a multi-row
            // selection.
            int cursorIndex = enumerator.Current;
            // Example: selection {4} makes MoveNext fail here, giving the single-item branch;
            // selection {4, 7} succeeds and goes to the observer-wide branch.
            if (!enumerator.MoveNext())
            {
                // In data-set mode the item comes from the cache by the clicked rowIndex;
                // otherwise the heavyweight instance of the first selected index is used, so the
                // two branches can refer to different rows when the click was outside the
                // selection.
                if (Observer.DataSetMode)
                {
                    CacheItem item = Observer.GetItemFromCache(rowIndex);
                    // A cache miss leaves cmdSpecs null, and the method then returns without
                    // adding items.
                    if (item != null)
                        cmdSpecs = cmdSvc.GetCommandItems(Observer.PageableContainer.Session, item.NavNode, Observer.ExtendedParameters);
                }
                else
                {
                    IECInstance instance = Observer.GetHeavyweightInstanceFromRowIndex(cursorIndex);
                    cmdSpecs = cmdSvc.GetCommandItems(Observer.PageableContainer.Session, new InstanceDisplayItem(instance), Observer.ExtendedParameters);
                }
            }
            else
            {
                // With several rows selected, the observer itself is the command target, so
                // commands operate on the whole selection.
                cmdSpecs = cmdSvc.GetCommandItems(Observer.PageableContainer.Session, Observer, Observer.ExtendedParameters);
            }

            if (cmdSpecs == null)
                return;

            if (menuStrip.Items.Count > 0)
                menuStrip.Items.Add(new ToolStripSeparator());
            ECMenuHelper.AddMenuItems(menuStrip, cmdSpecs, new EventHandler(CommandMenuItemClick));
        }

        /// <summary>
        /// The clicked column's FieldDisplayInfo is stored in Tag so RenameColumn can read its
        /// current label and name.
        /// </summary>
        protected void AddRenameMenuItem(ContextMenuStrip menuStrip, int columnIndex)
        {
            if (columnIndex == -1)
                return;
            ToolStripMenuItem itemRename = new ToolStripMenuItem(LocalizedStrings.RenameColumnMenuText);
            itemRename.Name = "ColumnRename";
            itemRename.Tag = GetVisibleColumn(columnIndex);
            itemRename.Click += new EventHandler(RenameColumn);
            menuStrip.Items.Add(itemRename);
        }

        /// <summary>
        /// Lists every field the observer could show, not only visible ones, as checkable items
        /// whose check marks mirror current visibility.
        /// </summary>
        protected void AddShowHideMenuItems(ContextMenuStrip menuStrip, int columnIndex)
        {
            ToolStripMenuItem itemShowHide = new ToolStripMenuItem(LocalizedStrings.ShowHideMenuText);
            itemShowHide.Name = "ColumnShow";
            // A single DropDownItemClicked handler on the parent serves every child, including the
            // More entry, which ShowHideColumn recognises by its Name.
            itemShowHide.DropDownItemClicked += new ToolStripItemClickedEventHandler(ShowHideColumn);
            menuStrip.Items.Add(itemShowHide);
            List<Bentley.EC.Presentation.View.FieldDisplayInfo> fieldInfo = Observer.GetPotentialFieldDisplayInfo();

            foreach (Bentley.EC.Presentation.View.FieldDisplayInfo fieldDisplayInfo in fieldInfo)
            {
                // The limit is checked before adding, so at most MaxClassMenuItems field entries
                // appear; fields beyond that are reachable only through More.
                if (itemShowHide.DropDownItems.Count >= MaxClassMenuItems)
                    break;

                // Fields that disallow show/hide are skipped and leave room for later fields.
                if (fieldDisplayInfo.AllowShowHide)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(fieldDisplayInfo.Label);
                    item.Name = fieldDisplayInfo.Name;
                    item.Checked = fieldDisplayInfo.Visible;
                    item.CheckOnClick = true;
                    item.Tag = fieldDisplayInfo;
                    itemShowHide.DropDownItems.Add(item);
                }
            }

            // The separator and More entry are added only when at least one field entry exists, so
            // an empty submenu stays empty.
            if (itemShowHide.DropDownItems.Count > 0)
            {
                itemShowHide.DropDownItems.Add(new ToolStripSeparator());
                ToolStripMenuItem moreItem = new ToolStripMenuItem(LocalizedStrings.ColumnCustomize_More);
                moreItem.Name = "More";
                itemShowHide.DropDownItems.Add(moreItem);
            }
        }

        /// <summary>
        /// Adds ascending, descending and custom-sort items for the clicked column, with a check
        /// mark showing the column's current sort direction.
        /// </summary>
        protected void AddSortMenuItems(ContextMenuStrip menuStrip, int columnIndex)
        {
            if (columnIndex == -1)
                return;
            
            // With sorting disallowed, no sort items or trailing separator are added.
            if (!Observer.AllowSorting)
                return;

            FieldDisplayInfo visibleDisplayInfo = GetVisibleColumn(columnIndex);
            // The field name, not the column index, identifies the column both in SortOrder and in
            // the sort callbacks through Tag.
            string name = visibleDisplayInfo.Name;

            SortField sortField = null;
            // Linear scan of the current sort order; the first field with a matching name wins.
            for (int i = 0; i < Observer.SortOrder.Count; i++)
            {
                if (Observer.SortOrder[i].Name == name)
                {
                    sortField = Observer.SortOrder[i];
                    break;
                }
            }

            ToolStripMenuItem itemSortAscending = new ToolStripMenuItem(LocalizedStrings.SortAscending);
            itemSortAscending.Name = "SortAscending";
            itemSortAscending.Click += new EventHandler(SortAscending);
            itemSortAscending.Image = Resource.SortAscending.ToBitmap();
            itemSortAscending.Tag = name;
            // The items are disabled only when basic-only mode and local sorting are both on;
            // either one alone leaves them enabled.
            itemSortAscending.Enabled = !Observer.EnableBasicOperationsOnly || !Observer.IsLocalSorting;           
            // Check marks are set only on enabled items, so a disabled sort item never shows the
            // current direction.
            if (itemSortAscending.Enabled)
            {
                // Example: SortOrder holds this column with SortAscending true, so Ascending is
                // checked and Descending, which tests the negation, is not; a column absent from
                // SortOrder checks neither.
                itemSortAscending.Checked = (sortField != null) && (sortField.Name == name) && (sortField.SortAscending);
            }
            menuStrip.Items.Add(itemSortAscending);

            ToolStripMenuItem itemSortDescending = new ToolStripMenuItem(LocalizedStrings.SortDescending);
            itemSortDescending.Name = "SortDescending";
            itemSortDescending.Image = Resource.SortDescending.ToBitmap();
            itemSortDescending.Tag = name;
            itemSortDescending.Enabled = !Observer.EnableBasicOperationsOnly || !Observer.IsLocalSorting;
            if (itemSortDescending.Enabled)
            {
                itemSortDescending.Checked = (sortField != null) && (sortField.Name == name) && (!sortField.SortAscending);
            }
            itemSortDescending.Click += new EventHandler(SortDescending);
            menuStrip.Items.Add(itemSortDescending);

            ToolStripMenuItem itemCustomSort = new ToolStripMenuItem(LocalizedStrings.CustomSorting);
            itemCustomSort.Name = "SortMultiColumn";
            itemCustomSort.Click += new EventHandler(CustomSorting);
            itemCustomSort.Enabled = !Observer.EnableBasicOperationsOnly || !Observer.IsLocalSorting;
            menuStrip.Items.Add(itemCustomSort);
            
            // This trailing separator is always added after the sort group, even if no items
            // follow.
            menuStrip.Items.Add(new ToolStripSeparator());
        }

        /// <summary>
        /// Offers reopening the query form on the current search; the item only appears when query
        /// display is allowed and the model adapter has a connection, which ShowQueryForm needs.
        /// </summary>
        protected void AddModifySearchMenuItem(ContextMenuStrip menuStrip, int columnIndex)
        {
            if (columnIndex == -1)
                return;

            // ModelAdapter is dereferenced without a null check, so a model adapter must be
            // present for this builder.
            if (!AllowQueryFormDisplay || Observer.ModelAdapter.Connection == null)
                return;

            // This builder puts its separator before the item without checking whether the menu is
            // empty.
            menuStrip.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem itemModifySearch = new ToolStripMenuItem(LocalizedStrings.ModifySearch);
            itemModifySearch.Name = "ModifySearch";
            itemModifySearch.Image = Resource.Search;
            itemModifySearch.ToolTipText = LocalizedStrings.ModifySearchMenuTooltip;
            itemModifySearch.Click += new EventHandler(ShowQueryForm);
            menuStrip.Items.Add(itemModifySearch);
        }

        /// <summary>
        /// Copy is left out entirely when export is disabled, but only greyed out in basic-only
        /// mode.
        /// </summary>
        protected void AddCopyMenuItems(ContextMenuStrip menuStrip)
        {
            if (Observer.DisableExportFunctionality)
                return;
            
            ToolStripMenuItem itemCopyCells = new ToolStripMenuItem(LocalizedStrings.Copy);
            itemCopyCells.Name = "CellCopy";
            itemCopyCells.Click += new EventHandler(CopyCells);
            itemCopyCells.Image = Resource.Copy;
            menuStrip.Items.Add(itemCopyCells);
            itemCopyCells.Enabled = !Observer.EnableBasicOperationsOnly;
        }

        /// <summary>
        /// Takes a ToolStrip rather than a ContextMenuStrip, so it can also be used with toolbars
        /// or other strips.
        /// </summary>
        protected void AddExportMenuItem(ToolStrip menuStrip)
        {
            if (menuStrip.Items.Count > 0)
                menuStrip.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem itemExport = new ToolStripMenuItem(LocalizedStrings.Export);
            itemExport.Name = "CellExport";
            // Routes through the private ExportContent overload, which runs the whole
            // ExportContent flow including its disabled checks and export event.
            itemExport.Click += new EventHandler(ExportContent);
            menuStrip.Items.Add(itemExport);
            itemExport.Enabled = !Observer.EnableBasicOperationsOnly;
        }

        /// <summary>
        /// Paste items appear only for editable grids; plain Paste additionally requires text on
        /// the clipboard at menu-build time.
        /// </summary>
        protected void AddPasteMenuItems(ContextMenuStrip menuStrip)
        {
            if (Observer.IsReadOnly)
                return;

            // The clipboard is checked when the menu is built; its contents may change before the
            // user clicks.
            if (Clipboard.ContainsText())
            {
                ToolStripMenuItem itemPasteCells = new ToolStripMenuItem(LocalizedStrings.Paste);
                itemPasteCells.Name = "CellPaste";
                itemPasteCells.Click += new EventHandler(PasteCells);
                itemPasteCells.Image = Resource.Paste;
                menuStrip.Items.Add(itemPasteCells);
                itemPasteCells.Enabled = !Observer.EnableBasicOperationsOnly;
            }

            // Whether paste special applies is decided by the observer.
            if (Observer.CanPasteSpecial())
            {
                ToolStripMenuItem itemPasteSpecial = new ToolStripMenuItem(LocalizedStrings.PasteSpecial);
                itemPasteSpecial.Name = "CellPasteSpeical";
                itemPasteSpecial.Click += new EventHandler (PasteCellsSpecial);
                menuStrip.Items.Add(itemPasteSpecial);
                itemPasteSpecial.Enabled = !Observer.EnableBasicOperationsOnly;
            }
        }

        private void PasteCellsSpecial(object sender, EventArgs e)
        {
            Observer.OnPasteSpecialSelectedCells();
        }

        private void CopyCells(object sender, EventArgs e)
        {
            Observer.OnCopySelectedCells();
        }

        private void PasteCells(object sender, EventArgs e)
        {
            Observer.OnPasteSelectedCells();
        }

        private void ExportContent(object sender, EventArgs e)
        {
            ExportContent();
        }

        /// <summary>
        /// Save and Revert appear only for editable grids with change tracking on, and both share
        /// one enabled rule: pending changes exist and basic-only mode is off.
        /// </summary>
        protected void AddSaveRevertMenuItems(ContextMenuStrip menuStrip)
        {
            if ((!Observer.IsReadOnly) && Observer.ChangeTrackingEnabled)
            {
                menuStrip.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem itemGridSave = new ToolStripMenuItem(LocalizedStrings.ContentControl_Save);
                itemGridSave.Name = "GridSave";
                itemGridSave.Click += new EventHandler(SaveChangeSet);
                itemGridSave.Image = Resource.Save;

                // The change set is fetched once and reused for both items so they agree.
                Bentley.EC.Persistence.ChangeSet unresolvedChanges = Observer.PageableContainer.GetPersistenceChangeSet();
                // A null change set counts as no changes, leaving both items disabled.
                bool enabled = (!Observer.EnableBasicOperationsOnly) && (unresolvedChanges!=null) && (unresolvedChanges.HasChanges);
                itemGridSave.Enabled = enabled;
                menuStrip.Items.Add(itemGridSave);

                ToolStripMenuItem itemGridRevert = new ToolStripMenuItem(LocalizedStrings.ContentControl_Undo);
                itemGridRevert.Name = "GridRevert";
                itemGridRevert.Enabled = (!Observer.EnableBasicOperationsOnly) && (unresolvedChanges != null) && (unresolvedChanges.HasChanges);
                itemGridRevert.Image = Resource.Undo;
                itemGridRevert.Click += new EventHandler(RevertChangeSet);
                menuStrip.Items.Add(itemGridRevert);
            }
        }

        /// <summary>
        /// Find is always added; Edit and Replace appear only for editable grids.
        /// </summary>
        protected void AddFindReplaceMenuItems(ContextMenuStrip menuStrip, int columnIndex)
        {            
            if (!Observer.IsReadOnly)
            {
                ToolStripMenuItem itemEdit = new ToolStripMenuItem(LocalizedStrings.EditMenuItem);
                itemEdit.Name = "CellEdit";
                itemEdit.Click += new System.EventHandler(EditCell);
                menuStrip.Items.Add(itemEdit);
                itemEdit.Enabled = !Observer.EnableBasicOperationsOnly;
            }

            ToolStripMenuItem itemFind = new ToolStripMenuItem(LocalizedStrings.FindMenuItem);
            itemFind.Name = "CellFind";
            itemFind.Image = Resource.Find;
            // The column index is boxed into Tag and cast back to int in FindCell and ReplaceCell,
            // so this Tag must stay an int.
            itemFind.Tag = columnIndex;
            itemFind.Click += new EventHandler(FindCell);
            itemFind.Enabled = !Observer.EnableBasicOperationsOnly;
            menuStrip.Items.Add(itemFind);

            if (!Observer.IsReadOnly)
            {
                ToolStripMenuItem itemReplace = new ToolStripMenuItem(LocalizedStrings.ReplaceMenuItem);
                itemReplace.Name = "CellReplace";
                itemReplace.Image = Resource.Replace;
                itemReplace.Tag = columnIndex;
                itemReplace.Click += new EventHandler(ReplaceCell);
                menuStrip.Items.Add(itemReplace);
                itemReplace.Enabled = !Observer.EnableBasicOperationsOnly;
            }
        }

        /// <summary>
        /// Both items store rowIndex in Tag, but the Properties callback tells them apart only by
        /// their Text.
        /// </summary>
        protected void AddPropertiesMenuItem(ContextMenuStrip menuStrip, int rowIndex)
        {
            // The setting must exist and convert to true; a value Convert.ToBoolean cannot parse
            // throws instead of hiding the items.
            if (Bentley.ECSystem.Configuration.ConfigurationRoot.GetAppSetting(ContentModelController.CONFIG_PROPERTIES) != null && Convert.ToBoolean(Bentley.ECSystem.Configuration.ConfigurationRoot.GetAppSetting(ContentModelController.CONFIG_PROPERTIES)))
            {
                menuStrip.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem itemPropeties = new ToolStripMenuItem(LocalizedStrings.ContentControl_Properties);
                itemPropeties.Name = "CellProperties";
                itemPropeties.Click += new System.EventHandler(Properties);
                itemPropeties.Tag = rowIndex;
                menuStrip.Items.Add(itemPropeties);

                ToolStripMenuItem itemPropetiesHeavyweight = new ToolStripMenuItem(LocalizedStrings.ContentControl_Properties_Heavyweight);
                itemPropetiesHeavyweight.Name = "CellProperties";
                itemPropetiesHeavyweight.Click += new System.EventHandler(Properties);
                itemPropetiesHeavyweight.Tag = rowIndex;
                menuStrip.Items.Add(itemPropetiesHeavyweight);
            }
        }

        /// <summary>
        /// Checked at the start of AddClassFilterMenuItems on each menu build.
        /// </summary>
        public Boolean AllowFilterByClass { get { return m_allowFilterByClass; } set { m_allowFilterByClass = value; } }

        /// <summary>
        /// Builds a submenu for filtering the grid by EC class. It appears only when every searched
        /// schema is supported by the connection and filtering is in effect or there is a real
        /// choice to make.
        /// </summary>
        protected void AddClassFilterMenuItems(ContextMenuStrip menuStrip, int columnIndex)
        {
            if (!AllowFilterByClass)
                return;

            // Queries is dereferenced through ContentGroup, so a model adapter and content group
            // must exist.
            if (Observer.ModelAdapter.ContentGroup.Queries == null)
                return;

            List<SearchClass> searchClasses = new List<SearchClass>();
            // Collects distinct search classes across all queries, so a class named by two queries
            // counts once.
            foreach (ECQuery query in Observer.ModelAdapter.ContentGroup.Queries)
            {
                foreach (SearchClass searchClass in query.SearchClasses)
                {
                    if (!searchClasses.Contains(searchClass))
                    {
                        searchClasses.Add(searchClass);
                    }
                }
            }

            // Schema support can only be asked through a connection; without one the menu is
            // omitted.
            if (Observer.ModelAdapter.Connection == null)
                return;

            PersistenceService srv = PersistenceServiceFactory.GetService();
            foreach (SearchClass searchClass in searchClasses)
            {
                // Each class's schema is checked against the connection's plugin for the latest
                // compatible version; a null result means unsupported.
                bool bSupportsSchema = srv.SupportsSchema(Observer.ModelAdapter.Connection, Observer.ModelAdapter.Connection.RepositoryIdentifier.ECPluginID, searchClass.Class.Schema.Name, searchClass.Class.Schema.VersionMajor, searchClass.Class.Schema.VersionMinor, Bentley.ECObjects.Schema.SchemaMatchType.LatestCompatible) != null;
                // A single unsupported schema drops the whole submenu, not just that class.
                if (!bSupportsSchema)
                    return;
            }

            // The menu shows when a filter is already applied, so it can be changed or cleared, or
            // when there are several classes and at least one row; one class or an empty grid
            // offers nothing to filter.
            if (Observer.IsClassFiltered || (searchClasses.Count > 1 && Observer.PageableContainer.Count > 0))
            {
                List<IECClass> allClasses = Observer.OriginalSearchClasses;
                // Equal counts mean every original class is still searched, which counts as
                // showing all. Example: 3 original classes and 3 distinct search classes leave
                // every class unchecked and Show All checked.
                bool isShowAllClassesChecked = (searchClasses.Count == allClasses.Count);

                menuStrip.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem parentItem = new ToolStripMenuItem(LocalizedStrings.ClassFilterMenuText);
                parentItem.Name = "FilterClass";
                parentItem.ToolTipText = LocalizedStrings.ClassFilterMenuTooltip;
                menuStrip.Items.Add(parentItem);

                // Entries come from OriginalSearchClasses, not the current search classes, so
                // previously filtered-out classes can be chosen again.
                foreach (IECClass eachClass in allClasses)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(eachClass.DisplayLabel);
                    item.Name  = eachClass.DisplayLabel;
                    // The class object in Tag is what FilterOnClass reads back to build the new
                    // filter.
                    item.Tag = eachClass;

                    if (!isShowAllClassesChecked && Observer.ClassFilters.Contains(eachClass))
                        item.Checked = true;
                    parentItem.DropDownItems.Add(item);
                }

                parentItem.DropDownItems.Add(new ToolStripSeparator());
                ToolStripMenuItem itemShowAll = new ToolStripMenuItem(LocalizedStrings.ShowAllClasses);
                // Show All and Show Multiple are named by their localized text, and FilterOnClass
                // recognises Show Multiple by comparing Name with that text.
                itemShowAll.Name = LocalizedStrings.ShowAllClasses; 
                // A null Tag makes FilterOnClass produce an empty filter list for Show All.
                itemShowAll.Tag = null;
                itemShowAll.ToolTipText = LocalizedStrings.ShowAllClassesTooltip;

                // Show All is checked when all classes are searched or no class filter is active.
                if (isShowAllClassesChecked || !Observer.IsClassFiltered)
                    itemShowAll.Checked = true;
                parentItem.DropDownItems.Add(itemShowAll);

                ToolStripMenuItem itemShowMultiple = new ToolStripMenuItem(LocalizedStrings.ShowMultipleClasses);
                itemShowMultiple.Name = LocalizedStrings.ShowMultipleClasses;
                itemShowMultiple.Tag = null;
                itemShowMultiple.ToolTipText = LocalizedStrings.ShowMultipleClassesTooltip;
                parentItem.DropDownItems.Add(itemShowMultiple);

                // One handler on the parent receives clicks on every class entry and on the two
                // fixed entries.
                parentItem.DropDownItemClicked += new ToolStripItemClickedEventHandler(FilterOnClass);
            }
        }
        #endregion

        /// <summary>
        /// The visible columns of the current content group.
        /// </summary>
        protected IList<FieldDisplayInfo> VisibleColumns
        {
            get
            {
                // A new list is built on every access, so callers get a snapshot and repeated
                // calls repeat the scan.
                List<FieldDisplayInfo> visibleColumns = new List<FieldDisplayInfo>();
                List<FieldDisplayInfo> fieldDisplayInfos = Observer.ModelAdapter.ContentGroup.FieldDisplayInfos;
                // Null field infos give an empty list rather than an exception.
                if (fieldDisplayInfos != null)
                {
                    foreach (FieldDisplayInfo fieldDisplayInfo in fieldDisplayInfos)
                    {
                        // Visible order follows the content group's order, which is what makes
                        // column indices line up with grid positions.
                        if (fieldDisplayInfo.Visible)
                            visibleColumns.Add(fieldDisplayInfo);
                    }
                }
                return visibleColumns;
            }
        }

        #region Menu Callbacks
        /// <summary>
        /// Executes the abstract-UI command behind a generated menu item, giving it this grid's
        /// context.
        /// </summary>
        private void CommandMenuItemClick(object sender, EventArgs e)
        {
            // The sender must be a ContextMenuItem; the ECMenuHelper-generated items wired in the
            // builders are the ones routed here.
            ContextMenuItem ecMenuItem = sender as ContextMenuItem;

            Bentley.EC.AbstractUI.AUICommandExecutor cmdSvc = AUICommandExecutor.GetInstance();
            
            // The command's arguments are copied into a new parameter set before they are changed,
            // so the command item's stored arguments stay as they were.
            Bentley.Collections.IExtendedParameters commandArgs = Bentley.Collections.ExtendedParameters.Create(ecMenuItem.CommandItem.CommandArgs);
            if (commandArgs != null)
            {
                // Existing Observer and SelectionControlKey entries are removed first because Add
                // is called for both keys next, and both are set to the observer.
                if (commandArgs.ContainsKey(OBSERVER))
                    commandArgs.Remove(OBSERVER);
                if (commandArgs.ContainsKey("SelectionControlKey"))
                    commandArgs.Remove("SelectionControlKey");
                commandArgs.Add(OBSERVER, Observer);
                commandArgs.Add("SelectionControlKey", Observer);

                // Observer extended parameters fill only keys the command did not define, so the
                // command's own arguments take precedence.
                foreach (KeyValuePair<string, object> item in Observer.ExtendedParameters)
                {
                    if(!commandArgs.ContainsKey(item.Key))
                        commandArgs.Add(item.Key, item.Value);
                }
            }

            // Without a connection the command runs through the connection-less overload;
            // otherwise the connection is passed along.
            if(Observer.ModelAdapter.Connection == null)
                cmdSvc.ExecuteCommand(ecMenuItem.CommandItem.CommandId, commandArgs);
            else
                cmdSvc.ExecuteCommand(Observer.ModelAdapter.Connection, ecMenuItem.CommandItem.CommandId, commandArgs);            
        }

        protected void EditCell(object sender, EventArgs e)
        {
            Observer.OnEditSelectedCells();
        }

        /// <summary>
        /// The bool passed to ShowFindDialog is true here for find and false in ReplaceCell for
        /// replace, with the column index read from Tag.
        /// </summary>
        protected void FindCell(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            int tagValue = (int)(item.Tag);
            Observer.ShowFindDialog(true, tagValue);
        }

        protected void ReplaceCell(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            int tagValue = (int)(item.Tag);
            Observer.ShowFindDialog(false, tagValue);
        }

        /// <summary>
        /// Renames using the FieldDisplayInfo stored in Tag by AddRenameMenuItem: its Label seeds
        /// the form, and its Name identifies the column to the observer.
        /// </summary>
        private void RenameColumn(object sender, EventArgs e)
        {
            ToolStripMenuItem itemRename = sender as ToolStripMenuItem;
            FieldDisplayInfo fieldDisplayInfo = itemRename.Tag as FieldDisplayInfo;

            ColumnRenameForm renameForm = new ColumnRenameForm();
            renameForm.ColumnName = fieldDisplayInfo.Label;

            // Cancelling the form leaves the column name unchanged.
            if (renameForm.ShowDialog() != DialogResult.OK)
                return;
            m_observer.RenameColumn(fieldDisplayInfo.Name, renameForm.ColumnName);
        }

        private void SortAscending(object sender, EventArgs e)
        {
            ToolStripMenuItem itemSortAscending = sender as ToolStripMenuItem;
            // The column name comes from Tag as set in AddSortMenuItems; the observer applies the
            // direction.
            string name = itemSortAscending.Tag as string;
            m_observer.SortColumn(name, ListSortDirection.Ascending);
        }

        private void SortDescending(object sender, EventArgs e)
        {
            ToolStripMenuItem itemSortDescending = sender as ToolStripMenuItem;
            string name = itemSortDescending.Tag as string;
            m_observer.SortColumn(name, ListSortDirection.Descending);
        }

        private void CustomSorting(object sender, EventArgs e)
        {
            m_observer.ShowCustomSortingForm();
        }

        /// <summary>
        /// Replaces the observer's class filter with the clicked choice: one class for a class
        /// entry, the form's selection for Show Multiple, or an empty list for Show All.
        /// </summary>
        private void FilterOnClass(object sender, ToolStripItemClickedEventArgs e)
        {
            List<IECClass> newClassFilters = new List<IECClass>();
            if (LocalizedStrings.ShowMultipleClasses == e.ClickedItem.Name)
            {
                // Cancelling the multi-class form keeps the existing filter.
                if (!ShowSelectClassesForm(ref newClassFilters))
                    return;
            }
            else
            {
                IECClass eachClass = e.ClickedItem.Tag as IECClass;
                // Entries with no class Tag, such as Show All, leave the list empty, and that
                // empty list is assigned below.
                if (eachClass != null)
                    newClassFilters.Add(eachClass);
            }

            Observer.ClassFilters = newClassFilters;
        }

        /// <summary>
        /// Fills ecClasses with the classes checked in a modal selection form and returns true on
        /// OK; the list is cleared first, and a null argument is replaced, so the result never
        /// mixes with earlier contents.
        /// </summary>
        private bool ShowSelectClassesForm(ref List<IECClass> ecClasses)
        {
            if (ecClasses == null)
                ecClasses = new List<IECClass>();
            else
                ecClasses.Clear();

            AUIQueryBuilder helper = null;
            // The query builder is created only when a connection is available; otherwise the form
            // receives null.
            if (Observer.PageableContainer != null && Observer.PageableContainer.Connection != null)
            {
                helper = new AUIQueryBuilder(Observer.PageableContainer.Connection);
            }

            SelectClassesForm form = new SelectClassesForm(helper);
            form.AllowNoSelectedProperties = true;
            form.Description = LocalizedStrings.ShowMultipleClassesFormDescription;

            ICollection<IECClass> selected = Observer.ClassFilters;
            List<IECClass> all = Observer.OriginalSearchClasses;

            foreach (IECClass ecClass in all)
            {
                // Without an active filter every class starts checked; with one, only the
                // currently filtered classes do.
                if (!Observer.IsClassFiltered || selected.Contains(ecClass))
                    form.AddClass(ecClass, true);
                else
                    form.AddClass(ecClass, false);
            }

            if (form.ShowDialog() == DialogResult.OK)
            {
                // On OK every checked class is added, and AllowNoSelectedProperties permits an
                // empty result, which FilterOnClass then assigns as the filter.
                ecClasses.AddRange(form.CheckedClasses);
                return true;
            }

            return false;
        }

        private void ShowQueryForm(object sender, EventArgs e)
        {
            ShowQueryForm();
        }

        /// <summary>
        /// Handles clicks in the Show/Hide submenu: More opens the observer's customize form, and
        /// any field entry toggles that column's visibility.
        /// </summary>
        private void ShowHideColumn(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripMenuItem itemClicked = e.ClickedItem as ToolStripMenuItem;
            if (itemClicked != null)
            {
                if (itemClicked.Name == "More")
                {
                    m_observer.ShowCustomizeForm();
                }
                else
                {
                    FieldDisplayInfo fieldDisplayInfo = itemClicked.Tag as FieldDisplayInfo;
                    // Checked is read now, at event time, and the lambda captures this value for
                    // use after the menu closes.
                    bool bNewChecked = itemClicked.Checked;
                    
                    // Callback, so user can set value again after context menu has closed.
                    ContextMenuStrip contextMenuStrip = (sender as ToolStripMenuItem).Owner as ContextMenuStrip;
                    if (contextMenuStrip != null)
                    {
                        // BeginInvoke queues the change on the context menu's UI thread so it runs
                        // after the current menu click processing completes; if the owner is not a
                        // ContextMenuStrip, nothing is changed.
                        contextMenuStrip.BeginInvoke(new MethodInvoker(() => 
                        {
                            // The observer receives the negation of the Checked value read above.
                            m_observer.ShowColumn(fieldDisplayInfo.Name, !bNewChecked);
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Both Properties items share this handler: matching the lightweight label shows
        /// lightweight instances, and any other text shows backing instances.
        /// </summary>
        protected void Properties(object sender, EventArgs e)
        {
            ToolStripMenuItem itemClicked = sender as ToolStripMenuItem;
            if (LocalizedStrings.ContentControl_Properties == itemClicked.Text)
                ShowProperties(true);
            else
                ShowProperties(false);
        }

        protected void SaveChangeSet(object sender, EventArgs e)
        {
            Observer.CommitChangeSet();
        }

        protected void RevertChangeSet(object sender, EventArgs e)
        {
            Observer.RevertChangeSet();
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Opens the query form on the first query of the current content group and, on OK, swaps
        /// the observer's model adapter for one built from the edited query.
        /// </summary>
        private void ShowQueryForm()
        {
            // Queries[0] is indexed directly, so the content group must hold at least one query.
            QueryForm form = new QueryForm(m_observer.ModelAdapter.Connection, m_observer.ModelAdapter.ContentGroup.Queries[0]);
            form.ShowOnlyClassesWithInstances = true;
            form.ShowSchemaDisplayLabelForConflicts = true;

            if (SearchFormDisplaying != null)
            {
                SearchFormDisplaying(this, new SearchFormEventArgs(form));
            }

            // The form is modal; the Displayed event below fires whether or not the user accepted.
            DialogResult result = form.ShowDialog();

            if (SearchFormDisplayed != null)
            {
                SearchFormDisplayed(this, new SearchFormEventArgs(form));
            }

            if (result != DialogResult.OK)
                return;

            // The new content group holds only the edited query, so any further queries of the old
            // group are not carried over.
            ContentGroup query = new ContentGroup();
            query.Queries = new List<ECQuery>();
            query.Queries.Add(form.Query);
            
            Bentley.Collections.IExtendedParameters columnArgs = null;
            // Extended parameters are carried over only when the current adapter exposes them;
            // otherwise the new adapter gets null.
            IContainExtendedParameters container = m_observer.ModelAdapter as IContainExtendedParameters;
            if (container != null)
                columnArgs = container.ExtendedParameters;

            // The new adapter keeps the old connection and page size, and assigning it to the
            // observer replaces the data source for the grid.
            m_observer.ModelAdapter = new PersistenceServiceContentModelAdapter(query, m_observer.ModelAdapter.Connection, m_observer.ModelAdapter.PageSize, columnArgs);
        }

        /// <summary>
        /// Collects an instance for each selected row that yields one, lightweight or backing
        /// depending on the flag, and shows them in a modeless property pane window.
        /// </summary>
        private void ShowProperties(bool lightweight)
        {
            ECInstanceListSet ecInstanceListSet = new ECInstanceListSet();
            if (lightweight)
            {
                 foreach (int index in Observer.SelectedIndices)
                 {
                     IECInstance instance = Observer.GetLightweightInstanceFromRowIndex(index);

                     if (instance != null)
                     {
                         // Each instance gets its own ECInstanceList, so the pane receives one
                         // list per row instead of one combined list.
                         ECInstanceList ecInstanceList = new ECInstanceList();
                         ecInstanceList.Add(instance);
                         ecInstanceListSet.Add(ecInstanceList);
                     } 
                 }   
            }
            else
            {
                foreach (int index in Observer.SelectedIndices)
                {
                    IECInstance instance = Observer.GetBackingInstanceFromRowIndex(index);

                    if (instance != null)
                    {
                        ECInstanceList ecInstanceList = new ECInstanceList();
                        ecInstanceList.Add(instance);
                        ecInstanceListSet.Add(ecInstanceList);
                    } 
                }   
            }

            // With no instances collected, no window opens.
            if (ecInstanceListSet.Count != 0)
            {
                Form form = new Form();
                form.Text = LocalizedStrings.ContentModelController_PropertiesFormText;

                Bentley.ECObjects.UI.ECMenuProviderList menuProviders = new Bentley.ECObjects.UI.ECMenuProviderList();
                
                menuProviders.Add(new TestArrayContextMenuProviderForECPropertyPane());

                Bentley.ECObjects.UI.ECFilterList filters = new Bentley.ECObjects.UI.ECFilterList();
                filters.Add(new ECPropertyPanePropertyValueFilter());

                Bentley.ECObjects.UI.ECPropertyPane ecPropertyPane = new Bentley.ECObjects.UI.ECPropertyPane(ecInstanceListSet, filters, menuProviders, string.Empty, true, true, true, string.Empty, 1000);
                ecPropertyPane.ShowHeaderToolTips = true;
                ecPropertyPane.Dock = DockStyle.Fill;
                form.Controls.Add(ecPropertyPane);

                // Show, not ShowDialog, so the window stays open independently of the grid.
                form.Show();
            }           
        }

        /// <summary>
        /// Places the observer under the Observer key first, so a same-named key in the observer's
        /// own extended parameters cannot replace it.
        /// </summary>
        private IExtendedParameters CreateExtendedParameters()
        {
            IExtendedParameters parameters = ExtendedParameters.Create(OBSERVER, Observer);

            // copy observer's properties (if they don't already exist)
            foreach (KeyValuePair<string, object> entry in Observer.ExtendedParameters)
            {
                if (!parameters.ContainsKey(entry.Key))
                    parameters.Add(entry.Key, entry.Value);
            }
            return parameters;
        }

        /// <summary>
        /// Maps the default extension to a 1-based filter position: xlsx gives 2, xls 3, xlsb 4,
        /// xlsm 5, and anything else, including csv, gives 1.
        /// </summary>
        private int GetExportFileFilterIndex()
        {
            if ("xlsx" == m_defaultExportFileExtension)
                return 2;
            if ("xls" == m_defaultExportFileExtension)
                return 3;
            if ("xlsb" == m_defaultExportFileExtension)
                return 4;
            if ("xlsm" == m_defaultExportFileExtension)
                return 5;

            // default to CSV
            return 1;
        }
        #endregion

        /// <summary>
        /// Derived controllers must supply clipboard copying; the flag says whether column header
        /// text is included.
        /// </summary>
        public abstract void CopyContentsToClipboard(bool includeColumnHeaderText);      
    }
}
