using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using Bentley.DesignSync.Interfaces;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;
using Bentley.Logging;

using Ani = Bentley.DesignSync.Controls.Differencing;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// Telerik grid version of DifferencingControl
    /// </summary>
    public partial class DifferencingControl2 : IDifferencingControlBase
        {
        #region Get filtered rows methods
        /// <summary>
        /// Enumerate keys of rows that are removed by the active filter.
        /// </summary>
        /// <returns></returns>
        private HashSet<IECKey> GetFilteredECKeys()
            {
            // The result is every key in the active list minus the keys of rows still visible.
            // With no filter descriptors nothing can be hidden, so an empty set is returned
            // without walking the grid.
            HashSet<IECKey> filtered = new HashSet<IECKey>();
            if (ObjectsRadGrid.FilterDescriptors.Count == 0)
                return filtered;

            foreach (ObjectGridDataItem gridDataItem in m_gridRowManager.ActiveList)
                {
                filtered.Add(gridDataItem.ObjectSetInfo.ObjectStatusInstance.ECKey);
                }
            // The visible rows are collected once and then removed from the full key set. For
            // example, 10 active items with 3 visible leaves 7 filtered keys.
            IEnumerable<ObjectGridDataItem> visibleItems = GetUnfilteredObjectGridDataItems();
            foreach (ObjectGridDataItem gridDataItem in visibleItems)
                filtered.Remove(gridDataItem.ObjectSetInfo.ObjectStatusInstance.ECKey);
            
            return filtered;
            }

        /// <summary>
        /// Enumerate ObjectGridDataItems for rows currently visible in the grid (i.e. those not filtered out)
        /// </summary>
        /// <returns></returns>
        private IEnumerable<ObjectGridDataItem> GetUnfilteredObjectGridDataItems()
            {
            // With no filter descriptors every active item is visible, so the active list itself
            // is returned rather than a copy. Callers must not change it.
            if (ObjectsRadGrid.FilterDescriptors.Count == 0)
                return m_gridRowManager.ActiveList;

            // The capacity is only a starting size taken from the top-level rows. The list grows
            // if grouping nests data rows deeper.
            List<ObjectGridDataItem> unfilteredRows = new List<ObjectGridDataItem>(ObjectsRadGrid.MasterTemplate.ChildRows.Count);
            UtilitiesTelerik.IterateUnfilteredGridDataItems(ObjectsRadGrid.MasterTemplate.ChildRows, unfilteredRows);
            return unfilteredRows;
            }

        /// <summary>
        /// Get the GridViewDataRowInfo for the first row in the grid whose IECKey matches ecKey.  
        /// Only visible rows are considered (i.e. those which are not hidden by a filter).  
        /// If a matching row is not found, null is returned.
        /// </summary>
        /// <param name="ecKey"></param>
        /// <returns></returns>
        private GridViewDataRowInfo FindUnfilteredGridRow(IECKey ecKey)
            {
            // Returns null for a null key so the recursive search never calls Compare on null.
            if (null == ecKey)
                return null;
            
            //Search all visible data rows in the grid
            GridViewDataRowInfo row = FindUnfilteredGridRow(ObjectsRadGrid.MasterTemplate.ChildRows, ecKey);  
            return row;
            }

        /// <summary>
        /// (Recurisive) Get the GridViewDataRowInfo for the first row whose IECKey matches ecKey.  
        /// Only rows which are not hidden by a filter are searched.  If not found, null is returned.
        /// </summary>
        /// <param name="rowsCollection"></param>
        /// <param name="ecKey"></param>
        /// <returns></returns>
        private static GridViewDataRowInfo FindUnfilteredGridRow(IEnumerable<GridViewRowInfo> rowsCollection, IECKey ecKey)
            {
            GridViewDataRowInfo row = null;
            foreach (var thisRow in rowsCollection)
                {
                ObjectGridDataItem thisRowDataItem = thisRow.DataBoundItem as ObjectGridDataItem;
                // Group header rows carry no ObjectGridDataItem and are passed over by this test.
                // A key match whose row is not a data row does not end the search.
                if (null != thisRowDataItem && ecKey.Compare(thisRowDataItem.ObjectSetInfo.ObjectStatusInstance.ECKey))
                    {
                    row = thisRow as GridViewDataRowInfo;
                    if (null != row)
                        break;
                    }
                // With grouping on, data rows sit under group rows in ChildRows. The search goes
                // depth-first, so the first match in display order wins.
                if (thisRow.HasChildRows())
                    {
                    row = FindUnfilteredGridRow(thisRow.ChildRows, ecKey);
                    if (null != row)
                        break;
                    }
                }
            return row;
            }

        #endregion

        #region Grid manipulation methods

        /// <summary>
        /// Force the grid to redraw all visible rows.  This is useful for forcing cells to redraw after applying custom cell formatting.
        /// </summary>
        void RefreshVisibleRows()
            {
            foreach (GridRowElement visibleRow in ObjectsRadGrid.TableElement.VisualRows)
                visibleRow.RowInfo.InvalidateRow();
            }

        /// <summary>
        /// Toggle display of the search row in the grid
        /// </summary>
        void ToggleSearchRow()
            {
            ObjectsRadGrid.AllowSearchRow = toolStripSearchRow.Checked;
            }

        /// <summary>
        /// Toggle display of the group panel in the grid
        /// </summary>
        void ToggleGroupPanel()
            {
            ObjectsRadGrid.ShowGroupPanel = toolStripGroupBy.Checked;
            }

        /// <summary>
        /// Set up the initial state of the grid.  Should only be called once after the control is created 
        /// (not once per grid repopulation call).  Contents will be cleared and column headers added.
        /// </summary>
        private void ObjectsRadGridSetup()
            {
            // Reset grid
            ObjectsRadGrid.TableElement.BeginUpdate();
            // Columns are cleared first so the fixed set below is never added twice.
            ObjectsRadGrid.MasterTemplate.Columns.Clear();

            // Add columns
            ObjectsRadGrid.MasterTemplate.Columns.Add(new Telerik.WinControls.UI.GridViewTextBoxColumn(INDEX_COLUMNNAME));
            ObjectsRadGrid.MasterTemplate.Columns.Add(new Telerik.WinControls.UI.GridViewTextBoxColumn(PARENTINDEX_COLUMNNAME));
            ObjectsRadGrid.MasterTemplate.Columns.Add(new Telerik.WinControls.UI.GridViewCheckBoxColumn(OBJECT_SELECTEDDISPLAY_COLUMNNAME));

            // The data member paths bind to nested properties of each ObjectGridDataItem. Changing
            // a property name there breaks the column silently.
            ObjectsRadGrid.MasterTemplate.Columns.Add(new Telerik.WinControls.UI.GridViewTextBoxColumn(OBJECT_TYPE_COLUMNNAME, "ObjectSetInfo.ObjectType"));
            ObjectsRadGrid.MasterTemplate.Columns.Add(new Telerik.WinControls.UI.GridViewTextBoxColumn(OBJECT_LABEL_COLUMNNAME, "ObjectSetInfo.ObjectLabel"));
            ObjectsRadGrid.MasterTemplate.Columns.Add(new Telerik.WinControls.UI.GridViewTextBoxColumn(DIFFSTATUS_COLUMNNAME, "ObjectSetInfo.DifferencingStatusDisplay"));
            ObjectsRadGrid.MasterTemplate.Columns.Add(new Telerik.WinControls.UI.GridViewComboBoxColumn(ACCEPTED_STATE_COLUMNNAME, "ObjectSetInfo.ObjectStatusInstance.AcceptedState"));

            ObjectsRadGrid.MasterTemplate.Columns[OBJECT_SELECTEDDISPLAY_COLUMNNAME].HeaderText = "";                    // can't set it blank in designer, so set it via code
            ObjectsRadGrid.MasterTemplate.Columns[OBJECT_TYPE_COLUMNNAME].HeaderText = Ani.DiffResources.TYPE_STRING;
            ObjectsRadGrid.MasterTemplate.Columns[OBJECT_LABEL_COLUMNNAME].HeaderText = Ani.DiffResources.LABEL_STRING;
            ObjectsRadGrid.MasterTemplate.Columns[DIFFSTATUS_COLUMNNAME].HeaderText = Ani.DiffResources.STATUS_STRING;
            ObjectsRadGrid.MasterTemplate.Columns[ACCEPTED_STATE_COLUMNNAME].HeaderText = Ani.DiffResources.CHANGE_STRING;

            ObjectsRadGrid.MasterTemplate.Columns[OBJECT_TYPE_COLUMNNAME].ReadOnly = true;
            ObjectsRadGrid.MasterTemplate.Columns[OBJECT_LABEL_COLUMNNAME].ReadOnly = true;
            ObjectsRadGrid.MasterTemplate.Columns[DIFFSTATUS_COLUMNNAME].ReadOnly = true;

            ObjectsRadGrid.MasterTemplate.Columns[INDEX_COLUMNNAME].IsVisible = false;
            ObjectsRadGrid.MasterTemplate.Columns[PARENTINDEX_COLUMNNAME].IsVisible = false;
            
            ObjectsRadGrid.MasterTemplate.Columns[OBJECT_TYPE_COLUMNNAME].IsVisible = this.ShowObjectsGridTypeColumn;
            ObjectsRadGrid.MasterTemplate.Columns[OBJECT_LABEL_COLUMNNAME].IsVisible = this.ShowObjectsGridLabelColumn;

            ObjectsRadGrid.MasterTemplate.Columns[DIFFSTATUS_COLUMNNAME].AllowFiltering = false;

            // The cast cannot yield null because this column was just added as a
            // GridViewCheckBoxColumn.
            GridViewCheckBoxColumn checkBoxColumn = ObjectsRadGrid.MasterTemplate.Columns[OBJECT_SELECTEDDISPLAY_COLUMNNAME] as GridViewCheckBoxColumn;
            checkBoxColumn.TextAlignment = ContentAlignment.MiddleCenter;
            checkBoxColumn.HeaderTextAlignment = ContentAlignment.MiddleCenter;
            checkBoxColumn.ThreeState = false;
            // OnValueChange commits a tick as soon as it is clicked, so CellValueChanged fires
            // without the cell leaving edit mode.
            checkBoxColumn.EditMode = EditMode.OnValueChange;
            checkBoxColumn.Width = OBJECT_SELECTED_MAX_COLUMN_WIDTH;
            checkBoxColumn.AllowResize = false;
            checkBoxColumn.AllowFiltering = true;
            checkBoxColumn.EnableHeaderCheckBox = true;
            //do not automatically select/deselect child rows when the header checkbox is clicked.
            checkBoxColumn.ShouldCheckDataRows = false;

            // This closes the BeginUpdate batch opened before the columns were cleared.
            ObjectsRadGrid.TableElement.EndUpdate(false);
           

            ObjectsRadGrid.AllowAddNewRow = false;
            ObjectsRadGrid.AllowDeleteRow = false;
            ObjectsRadGrid.ReadOnly = false;
            ObjectsRadGrid.MasterTemplate.AutoSizeColumnsMode = Telerik.WinControls.UI.GridViewAutoSizeColumnsMode.Fill;
            ObjectsRadGrid.ShowRowHeaderColumn = false;
            ObjectsRadGrid.ShowGroupedColumns = true;
            ObjectsRadGrid.AutoGenerateColumns = false;
            ObjectsRadGrid.AllowColumnChooser = false;
            ObjectsRadGrid.ShowGroupPanel = toolStripGroupBy.Checked;
            ObjectsRadGrid.AllowSearchRow = toolStripSearchRow.Checked;
            ObjectsRadGrid.EnableFiltering = true;
            ObjectsRadGrid.MasterTemplate.ShowHeaderCellButtons = true;
            ObjectsRadGrid.MasterTemplate.ShowFilteringRow = false;
            ObjectsRadGrid.AllowSearchRow = false;
            Telerik.WinControls.Localization.LocalizationProvider<Telerik.WinControls.UI.Localization.RadGridLocalizationProvider>.
                CurrentProvider = new TelerikGridLocalizationProvider();

            }

        /// <summary>
        /// Called during loading to apply saved user settings to grid control.
        /// </summary>
        private void SetApplicationSettings()
            {
            // The cast to object makes this a reference null test, whatever equality operator the
            // settings type defines.
            if (null == (object)m_hostApplication.Settings)
                {
                return;
                }

            if (m_hostApplication.Settings.ContainsKey("DifferencingControl2.SplitContainer.SplitterDistance"))
                splitContainer1.SplitterDistance = (int)(m_hostApplication.Settings["DifferencingControl2.SplitContainer.SplitterDistance"]);

            // Order is applied before widths. Widths are matched by column name, so they land on
            // the right column wherever it was moved.
            SetColumnsOrder();

            if (m_hostApplication.Settings.ContainsKey(APPSETTINGS_COLUMN_WIDTH))
                {
                // The stored format is "name|width" pairs separated by '/', for example
                // "Type|120/Label|200". Empty segments, such as one left by a trailing '/', are
                // skipped. Each non-empty segment must contain a '|'.
                string widthsString = (string)(m_hostApplication.Settings[APPSETTINGS_COLUMN_WIDTH]);
                string[] colWidths = widthsString.Split('/');
                int iWidth = 0;
                foreach (string colWidth in colWidths)
                    {
                    iWidth = 0;
                    if (colWidth.Length > 0)
                        {
                        String colName = colWidth.Split('|')[0];
                        // The tick column keeps its fixed width and cannot be resized, so any
                        // saved width for it is ignored.
                        if (OBJECT_SELECTEDDISPLAY_COLUMNNAME == colName)
                            continue;

                        // Widths are parsed with the invariant culture so saved settings read the
                        // same under any regional format.
                        iWidth = Convert.ToInt32(colWidth.Split('|')[1], System.Globalization.CultureInfo.InvariantCulture);
                        // Names no longer present in the grid are ignored.
                        if (ObjectsRadGrid.Columns.Contains(colName))
                            ObjectsRadGrid.Columns[colName].Width = iWidth;
                        }
                    }
                }
            }

        /// <summary>
        /// Called during loading to apply column order.  If no column order is defined in control, 
        /// will use host application's defined order.  If no column order is defined in host application,
        /// will use default order.
        /// </summary>
        private void SetColumnsOrder()
            {
            //set local column order
            string columnOrderKey = "DifferencingControl2.ObjectsGrid.ColumnOrder.FlatView";
            // Flat and hierarchical views keep separate saved orders because their default layouts
            // differ.
            if (HierarchicalView)
                columnOrderKey = "DifferencingControl2.ObjectsGrid.ColumnOrder.HierarchicalView";

            if (null != (object)m_hostApplication.Settings && m_hostApplication.Settings.ContainsKey(columnOrderKey))
                {
                string columnOrderString = (string)(m_hostApplication.Settings[columnOrderKey]);
                // The saved order is column names separated by '|'. Unknown names are dropped, and
                // columns not listed keep their relative places after the listed ones.
                string[] columnsNames = columnOrderString.Split('|');

                //get all columns
                List<GridViewDataColumn> temporaryColumnOrder = new List<GridViewDataColumn>();
                GridViewDataColumn column;
                foreach (string columnName in columnsNames)
                    {
                    if (ObjectsRadGrid.Columns.Contains(columnName))
                        {
                        column = ObjectsRadGrid.Columns[columnName];
                        temporaryColumnOrder.Add(column);
                        }
                    }

                //set the column order of the grid
                foreach (GridViewDataColumn col in temporaryColumnOrder)
                    {
                    // Each listed column is moved to its position in the saved list, in list
                    // order. Columns already placed at lower indices therefore stay put. For
                    // example, the saved order "Label|Type" moves Label to 0 and then Type to 1.
                    ObjectsRadGrid.Columns.Move(col.Index, temporaryColumnOrder.IndexOf(col));
                    }
                }
            else
                {
                SetInitialColumnOrder();
                }

            // This runs after the local or default order, so a host-defined order overrides both
            // whenever the host returns one.
            GetHostAppColumnOrder();
            }

        /// <summary>
        /// Gets column order from host application, if the host application has defined one
        /// and the control does not have one already.
        /// </summary>
        private void GetHostAppColumnOrder()
            {
            if (null == m_hostApplication)
                return;

            //create a list of visible column names
            List<string> names = new List<string>();

            // Iterate in order.
            for (int i = 0; i < ObjectsRadGrid.Columns.Count; i++)
                {
                // Only visible columns are offered to the host, so hidden index columns never
                // appear in its list.
                if (ObjectsRadGrid.Columns[i].IsVisible)
                    {
                    names.Add(ObjectsRadGrid.Columns[i].Name);
                    }
                }

            //get the column order defined by host application
            IList<string> hostAppColumnOrder = null;
            hostAppColumnOrder = m_hostApplication.GetObjectGridColumnOrder(names, HierarchicalView);

            // A null result means the host defines no order, and the order set above is kept.
            if (null == hostAppColumnOrder)
                return;

            //set the column order of the grid
            foreach (string columnName in hostAppColumnOrder)
                {
                GridViewDataColumn column = null;
                if (ObjectsRadGrid.Columns.Contains(columnName))
                    column = ObjectsRadGrid.Columns[columnName];

                if (null != column)
                    ObjectsRadGrid.Columns.Move(column.Index, hostAppColumnOrder.IndexOf(columnName));
                }
            }

        /// <summary>
        /// Called during loading when control does not have a defined column order and host application does not
        /// have a defined column order.
        /// </summary>
        private void SetInitialColumnOrder()
            {
            // In the hierarchical view the type column leads. In the flat view the tick column
            // leads, but only when it is visible.
            if (HierarchicalView)
                {
                // "Move" the grid column with the Name OBJECT_TYPE_COLUMNNAME to column index 0.
                ObjectsRadGrid.Columns.Move(ObjectsRadGrid.Columns[OBJECT_TYPE_COLUMNNAME].Index, 0);
                }
            else
                {
                // "Move" OBJECT_SELECTEDDISPLAY_COLUMNNAME column to the first position
                if (ObjectsRadGrid.Columns[OBJECT_SELECTEDDISPLAY_COLUMNNAME].IsVisible)
                    ObjectsRadGrid.Columns.Move(ObjectsRadGrid.Columns[OBJECT_SELECTEDDISPLAY_COLUMNNAME].Index, 0);
                }
            }
        #endregion

        #region Event handlers
        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
            {
            // The splitter position is saved on every move, under the same key
            // SetApplicationSettings reads back.
            if (null != (object)m_hostApplication.Settings)
                m_hostApplication.Settings["DifferencingControl2.SplitContainer.SplitterDistance"] = splitContainer1.SplitterDistance;
            }

        private void DifferencingControl_Load(object sender, EventArgs e)
            {
            if (m_autoInitialize)
                {
                // When hosted in a form, the first refresh waits until the form is shown. Without
                // a parent form it runs immediately.
                m_hostingForm = this.ParentForm;
                if (null != m_hostingForm)
                    {
                    m_hostingForm.Shown += new EventHandler(DifferencingControl_Shown);
                    }
                else
                    RefreshView();
                }
            }

        private void DifferencingControl_Shown(object sender, EventArgs e)
            {
            // Layout is suspended so the rebuild lays out once on resume.
            this.SuspendLayout();
            
            // Fix for crash in UI designer.  Don't want to process this during IDE design mode.
            if (!m_designMode) 
                RefreshView();

            this.ResumeLayout(true);
            }
        #endregion

        #region button methods
        private void SetPreviewButtonVisibleState()
            {
            // The button is hidden unless a host exists, a component view handler is available,
            // the mode is ObjectsInDiffOperationObjectSet and the preview option is on.
            PreviewButton.Visible = false;
            if (null == m_hostApplication)
                return;

            if (null != m_hostApplication.GetComponentViewHandler() && DifferencingControlDisplayMode.Default == m_displayMode && m_showPreviewButton)
                {
                PreviewButton.Visible = true;
                }
            }
        #endregion

        #region Populate grid view methods
        /// <summary>
        /// Populate the objects grid with targeted keys.
        /// </summary>
        /// <param name="keys"></param>
        internal override void PopulateObjectsGridView(ICollection<IECKey> keys, ObjectGridListSource gridListSource)
            {
            // No change is made unless there is a source object set and a key collection. An empty
            // collection still proceeds.
            if (null == m_sourceObjectSet || null == keys)
                return;

            m_pluginManager.SelectionCleared();
            // A copy of the keys is kept, so later changes to the caller's collection do not alter
            // this list.
            m_objectsGridViewKeysList = new HashSet<IECKey>(keys);
            m_objectGridListSource = gridListSource;

            // Filters are switched off while a key list is shown. The current descriptors are
            // stashed, only if none are stashed already, so repeated key-list calls never
            // overwrite them with an empty set. The parameterless overload restores them.
            ObjectsRadGrid.EnableFiltering = false;

            if (null == m_filterDescriptorCollection)
                {
                m_filterDescriptorCollection = new FilterDescriptorCollection();
                m_filterDescriptorCollection.AddRange(ObjectsRadGrid.FilterDescriptors);
                ObjectsRadGrid.FilterDescriptors.Clear();
                }

            FilterButtonsSetEnabled(false);
            NavigationButtonsSetEnabled(true);

            // The grid state is stored only once, so the full view's ticks and selected row
            // survive several key-list steps.
            if (null == m_checkedRowSavedList) // StoreObjectGridState() may be called elsewhere so leave it alone if it's not null
                StoreObjectGridState();

            // Each shown list is pushed as its own copy so back navigation can replay it.
            m_objectsGridListHistory.Push(new List<IECKey>(keys));

            if (0 == keys.Count) // Clear stored selections if we're population the grid with an empty selection
                ClearDependPartSelections();

            string searchText = "";
            // The search text is cleared before rebinding and reapplied afterwards, so it applies
            // to the new rows.
            GridViewSearchRowInfo searchRow = ObjectsRadGrid.MasterView.TableSearchRow;
            if (null != searchRow)
                {
                searchText = searchRow.SearchCriteria;
                searchRow.Search("");
                }            
            
            // The data source is detached before the list is cleared, so the grid does not react
            // to each removal.
            ObjectsRadGrid.DataSource = null;
            m_gridRowManager.ActiveGridRowSourceType = GridRowDataSourceType.ECKeyList;
            m_gridRowManager.ActiveList.Clear();

            // The flag is reset in finally so a failing add never leaves value-change events
            // ignored.
            m_ignoreGridViewCellValueChangeEvent = true; // Ignore the CellValueChanged events while in here
                                                         // There will be a lot of them all due to changing text on the first column during the Add()
            try
                {
                foreach (IECKey key in keys)
                    {
                    PushToActiveGridRowList((ECKey)key);
                    }
                }
                catch (Exception e)
                    {
                    throw;
                    }
                finally
                {
                m_ignoreGridViewCellValueChangeEvent = false;
                }

            PushDataToGrid();

            if (ObjectsRadGrid.Rows.Count > 0)
                {
                SelectGridRow(ObjectsRadGrid.Rows[0]);
                }

            // The host decides whether every row of this list starts ticked.
            if (m_hostApplication.SelectObjectGridInstances(keys, gridListSource))
                {
                SetAllRowsCheckboxState(true);
                }

            UpdateDisplayStatusColors();

            if (!string.IsNullOrEmpty(searchText) && null != searchRow)
                {
                searchRow.Search(searchText);
                }
            }

        /// <summary>
        /// Perform common UI state tasks needed after a mutation on the contents of ActiveList
        /// </summary>
        void PushDataToGrid()
            {
            // Disabling sorting here is to work around a bug in Telerik grid (v2013 Q3) which causes an invalid cast exception in a very specific circumstance
            // 4/8/14 got a new reported problem which appears to be a regression of this bug, this fixes that.

            this.Cursor = Cursors.WaitCursor;
            // The sorting state is restored in finally, even when attaching the data source
            // throws.
            bool sortingState = ObjectsRadGrid.EnableSorting;
            try
                {
                ObjectsRadGrid.EnableSorting = false; 
                AttachDataSource();

                UpdateUserColumns();
                }
            finally
                {
                ObjectsRadGrid.EnableSorting = sortingState;
                this.Cursor = Cursors.Default;
                }
            }

        private void PopulateObjectsGridView()
            {
            if (null == m_sourceObjectSet)
                return;

            // A null key list marks the full, unfiltered view.
            m_objectsGridViewKeysList = null;

            ObjectsRadGrid.EnableFiltering = true;
            FilterButtonsSetEnabled(true);
            toolStripButtonHome.Enabled = false;

            UpdateBackButtonEnabledState();

            if (null != m_filterDescriptorCollection)
                {
                ObjectsRadGrid.FilterDescriptors.AddRange(m_filterDescriptorCollection);
                m_filterDescriptorCollection = null;
                }

            m_selectedRowsCount = 0;
            UpdateSelectedObjectsCountDisplay();

            HashSet<IECKey> selectedInstanceKeys;
            IECKey selectedRowKey = null;
            // The state saved before entering a key list is used once and then dropped. Otherwise
            // the current ticks and selected row are captured before the grid is cleared.
            if (null != m_checkedRowSavedList)
                {
                selectedInstanceKeys = m_checkedRowSavedList;
                selectedRowKey = m_selectedRowSavedKey;
                //for unchanged instances that are selected, make sure those still show the select checkbox checked
                m_checkedRowSavedList = null;
                }
            else
                {
                // Get checkbox selection prior to clearing the grid
                selectedInstanceKeys = GetCurrentCheckBoxSelectionKeys();

                // Get row selection prior to clearing the grid
                if (ObjectsRadGrid.SelectedRows.Count > 0)
                    {
                    ObjectGridDataItem rowItem = ObjectsRadGrid.SelectedRows[0].DataBoundItem as ObjectGridDataItem;
                    if (null != rowItem)
                        selectedRowKey = rowItem.ObjectSetInfo.ObjectStatusInstance.ECKey;
                    }
                }

            string searchText = "";
            GridViewSearchRowInfo searchRow = ObjectsRadGrid.MasterView.TableSearchRow;
            searchText = searchRow.SearchCriteria;
            searchRow.Search("");
            ObjectsRadGrid.DataSource = null;

            // Default marks the active list as filled from the diff status sections, not from a
            // key list.
            m_gridRowManager.ActiveGridRowSourceType = GridRowDataSourceType.Default;
            m_gridRowManager.ActiveList.Clear();

            if (null == m_sourceObjectSet)
                return;

            m_ignoreGridViewCellValueChangeEvent = true; // Ignore the CellValueChanged events while in here
                                                         // There will be a lot of them all due to changing text on the first column during the Add()
            try
                {
                // Populate from four sections using key filter
                if (ShowDiffStatus(DiffStatus.New))
                    {
                    AddInstanceKeysWithStatus(DiffStatus.New);
                    }
                if (ShowDiffStatus(DiffStatus.Equal))
                    {
                    AddInstanceKeysWithStatus(DiffStatus.Equal);
                    }
                if (ShowDiffStatus(DiffStatus.Deleted))
                    {
                    AddInstanceKeysWithStatus(DiffStatus.Deleted);
                    }
                if (ShowDiffStatus(DiffStatus.Modified))
                    {
                    AddInstanceKeysWithStatus(DiffStatus.Modified);
                    }

                // Populate relationships into grid only when not displayed as properties
                if (!DisplayRelationshipsAsProperties)
                    {
                    if (ShowDiffStatus(DiffStatus.New))
                        {
                        AddRelationshipKeysWithStatus(DiffStatus.New);
                        }
                    if (ShowDiffStatus(DiffStatus.Equal))
                        {
                        AddRelationshipKeysWithStatus(DiffStatus.Equal);
                        }
                    if (ShowDiffStatus(DiffStatus.Deleted))
                        {
                        AddRelationshipKeysWithStatus(DiffStatus.Deleted);
                        }
                    if (ShowDiffStatus(DiffStatus.Modified))
                        {
                        AddRelationshipKeysWithStatus(DiffStatus.Modified);
                        }
                    }
                }
            catch (Exception e)
                {
                throw;
                }
            finally
                {
                m_ignoreGridViewCellValueChangeEvent = false;
                }

            PushDataToGrid();

            if (!string.IsNullOrEmpty(searchText) && null != searchRow)
                {
                //just set the search box to in memory search text 
                searchRow.Search(searchText);
                }

            // Select checkboxes for previously selected rows
            IEnumerable<ObjectGridDataItem> allVisibleRows;
            // With nothing ticked, dependent selections are cleared. Otherwise ticks are restored
            // only on rows that pass the current filter.
            if (0 == selectedInstanceKeys.Count)
                {
                ClearDependPartSelections();
                }
            else
                {
                allVisibleRows = GetUnfilteredObjectGridDataItems();
                SetRowSelectedState(selectedInstanceKeys, true, allVisibleRows);
                UpdateSelectedObjectsCountDisplay();
                }

            GridViewRowInfo rowToSelect = null;
            if (selectedRowKey != null)
                {
                rowToSelect = FindUnfilteredGridRow(selectedRowKey);
                }
            // When the previous row is gone or filtered out, the first row is selected instead. An
            // empty grid selects nothing.
            if (null == rowToSelect && ObjectsRadGrid.Rows.Count > 0)
                {
                rowToSelect = ObjectsRadGrid.Rows[0];
                }
            if (null != rowToSelect)
                {
                SelectGridRow(rowToSelect);
                }

            UpdateDisplayStatusColors();
            }

        #endregion
        }
    }
